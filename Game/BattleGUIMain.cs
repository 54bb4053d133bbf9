using UnityEngine;

/// <summary>
/// 戦闘画面のUIの元締め
/// </summary>
public class BattleGUIMain : MonoBehaviour
{
	// 戦闘シーンにある1つ
	public static BattleGUIMain Instance { get; private set; }

	// モンスターを指すカーソル
	public BattleMonsterSelecter monsterSelecter;

	// このターンのコマンドメニューを始めたか
	private bool commandMenuStarted = false;

	private void Awake()
	{
		Instance = this;
	}

	// 戦闘の始め：トップメニューとコマンドメニューが使うウインドウ（戦闘後の画面の戻る・閉じるボタンも）を読み込んでおく
	private void Start()
	{
		BattleTopMenu_V2.Get().PreLoad();
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public bool IsCommandMenuStarted()
	{
		return commandMenuStarted;
	}

	// 戦闘のコマンドメニュー（トップメニュー）を始める
	public void CommandMenuStart()
	{
		commandMenuStarted = true;
		BattleTopMenu_V2.Get().StartMenu();
	}

	// ターンが終わった：次のターンにコマンドメニューを始め直す
	public void CommandMenuEnd()
	{
		commandMenuStarted = false;
	}

	// モンスター groupId の groupListId 番目にカーソルを合わせる（範囲 range は攻撃の届く広さ）
	public void EnemySetSelector(GROUP_ID groupId, short groupListId, TARGET_RANGE range)
	{
		if (monsterSelecter != null)
		{
			monsterSelecter.StartMonsterSelect(groupId, groupListId);
		}
	}

	/// <summary>
	/// 並び順 order の仲間がこのターン行動できるか（生きていて、行動できなくなる状態でない）
	/// </summary>
	public static bool CanAction(int order)
	{
		if (dq_battle.btlChrMan == null)
		{
			return false;
		}
		BTL_CHARA_INFO chara = dq_battle.btlChrMan.GetPartyCharaInfoPtrByOrder(order);
		return chara != null && chara.CanAction();
	}

	/// <summary>
	/// The on-screen rect (GUI axes) a monster takes: from its feet up to its height, as wide as
	/// the unit. An empty rect when the monster or the camera is not there.
	/// </summary>
	public static Rect GetMonsterScreenRectForGUI(GROUP_ID groupId, short groupListId, TARGET_RANGE range)
	{
		BTL_CHARA_INFO info = (dq_battle.btlChrMan != null) ? dq_battle.btlChrMan.GetCharaInfoPtrGroupList(groupId, groupListId) : null;
		CCharacter2 chr = (info != null) ? info.GetCharacter(mloop.GetMainScene()) : null;
		if (chr == null)
		{
			return new Rect(0f, 0f, 0f, 0f);
		}
		Vector3 pos = chr.GetPosition();
		float half = chr.GetWidth() * 0.5f;
		Vector3 a = Utility.WorldToScreenPointForDownResolution(Conversion.DQ8ToUnityPos(new Vector3(pos.x - half, pos.y, pos.z)));
		Vector3 b = Utility.WorldToScreenPointForDownResolution(Conversion.DQ8ToUnityPos(new Vector3(pos.x + half, pos.y + chr.GetHeight(), pos.z)));
		Rect rect = Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
		TouchInputEventBase.ConvertAxisUnityToGUI(ref rect, rect);
		return rect;
	}
}
