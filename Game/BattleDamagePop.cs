using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 戦闘のダメージ数字ポップ: the numbers that pop up over a character when it is hit or healed,
/// and the hit-point readout shown with them. Each pop lives for a fixed number of frames;
/// DQHitPointScoreCheckEnd tells the battle when every pop has run out.
/// </summary>
public class BattleDamagePop : MonoBehaviour
{
	/// <summary> 1ポップの表示フレーム数 </summary>
	public int popFrames = 45;
	/// <summary> HP表示のフレーム数 </summary>
	public int hitPointFrames = 60;

	public class DamageScore
	{
		public Vector3 pos;
		public int chr_id;
		public int vol;
		public HITSCORE attr;
		public int frame;
	}

	public class HitPointScore
	{
		public Vector3 pos;
		public int chr_id;
		public int vol;
		public int dmg;
		public DMGDISP type;
		public int frame;
	}

	/// <summary> 出ている数字 </summary>
	public List<DamageScore> damageScores = new List<DamageScore>();
	private List<HitPointScore> hitPointScores = new List<HitPointScore>();
	private bool loaded;

	public void LoadData()
	{
		loaded = true;
		ResetDamageScore();
	}

	public void ReleaseData()
	{
		ResetDamageScore();
		loaded = false;
	}

	/// <summary> ダメージ数字を出す (a character has one number at a time; a new one replaces it) </summary>
	public void DQDamageScoreSet(Vector3 pos, int chr_id, int vol, HITSCORE attr)
	{
		if (!loaded)
		{
			return;
		}
		damageScores.RemoveAll(s => s.chr_id == chr_id);
		damageScores.Add(new DamageScore { pos = pos, chr_id = chr_id, vol = vol, attr = attr, frame = popFrames });
		Debug.Log("BattleDamagePop: " + vol + " over chara " + chr_id + " (" + attr + ")");
	}

	public void InitHitPointScore()
	{
		hitPointScores.Clear();
	}

	/// <summary> HP(MP)表示: the value now and the change that led to it </summary>
	public void DQHitPointScoreDraw(Vector3 pos, int chr_id, int vol, int dmg, DMGDISP type)
	{
		if (!loaded)
		{
			return;
		}
		hitPointScores.RemoveAll(s => s.chr_id == chr_id && s.type == type);
		hitPointScores.Add(new HitPointScore { pos = pos, chr_id = chr_id, vol = vol, dmg = dmg, type = type, frame = hitPointFrames });
	}

	/// <summary> 全ての表示が終わったか </summary>
	public bool DQHitPointScoreCheckEnd()
	{
		return damageScores.Count == 0 && hitPointScores.Count == 0;
	}

	public void ResetDamageScore()
	{
		damageScores.Clear();
		hitPointScores.Clear();
	}

	private void Update()
	{
		foreach (DamageScore s in damageScores) s.frame--;
		foreach (HitPointScore s in hitPointScores) s.frame--;
		damageScores.RemoveAll(s => s.frame <= 0);
		hitPointScores.RemoveAll(s => s.frame <= 0);
	}
}
