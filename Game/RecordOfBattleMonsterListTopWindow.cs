/*
 * Drives the top window of the monster record list. It finds its labels by path under the prefab
 * and records the pressed menu button (all monsters, habitat or lineage) through PressBtn, whose
 * setter switches colliders. It also plays tweens for the buttons, the kill-kinds label and a
 * completion star. InitGameObjectReference must run first, because every later label method uses
 * the objects it finds. OpenTopBtn and CloseTopBtn choose their tween from the world-map setting
 * of the monster list.
 */
using UnityEngine;

public class RecordOfBattleMonsterListTopWindow :
	RecordOfBattleListWindowBase
{
	/// <summary>
	/// Full path from the prefab root; the other paths are relative to objects found through this
	/// one.
	/// </summary>
	private const string labelSetPath =
		"Clip/MonsterList_Top/Label_Set";

	// Label_Set下
	private const string titleLabelRelativePath =
		"00_Label_title";
	private const string killKindsLabelRelativePath =
		"label_item00";
	// label_item00下
	private const string killKindsNumLabelRelativePath =
		"Label_Num";

	/// <summary>
	/// Indexes into tweenSpecialPlayList: BTN_MOVE2 is 0 and BTN_MOVE3 is 1.
	/// </summary>
	private enum SpecialTweenIndex
	{
		BTN_MOVE2,
		BTN_MOVE3,
	}

	private	nsRecordOfBattle.
		MonsterListPressBtnc	pressBtn;
	private	GameObject			labelSet;
	private	GameObject			titleLabel;
	private	GameObject			killKindsLabel;
	private	GameObject			killKindsNumLabel;

	public override void Init()
	{
		base.Init();

		this.InitGameObjectReference();

		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
	}

	public void InitGameObjectReference()
	{
		Transform	tg = this.windowPrefabTag.gameObject.transform;

		RecordOfBattleUI.FindObject(ref this.labelSet,
									tg,
									RecordOfBattleMonsterListTopWindow.
										labelSetPath);

		// Label_Set下
		RecordOfBattleUI.FindObject(
									ref this.titleLabel,
									this.labelSet.transform,
									RecordOfBattleMonsterListTopWindow.
										titleLabelRelativePath);

		RecordOfBattleUI.FindObject(ref this.killKindsLabel,
									this.labelSet.transform,
									RecordOfBattleMonsterListTopWindow.
										killKindsLabelRelativePath);

		// label_item00
		RecordOfBattleUI.FindObject(ref this.killKindsNumLabel,
									this.killKindsLabel.transform,
									RecordOfBattleMonsterListTopWindow.
										killKindsNumLabelRelativePath);
	}

	public override bool Open()
	{
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		return base.Open();
	}

	public override bool Close()
	{
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		return base.Close();
	}

	public void OpenTopBtn()
	{
		mons_dic.CSudueMonsterList	tmpSudueList =
			mons_dic.SudueMonsterList;

		// mUseWorldMap true selects BTN_MOVE3 (1), otherwise BTN_MOVE2 (0); OpenTopBtn plays it in
		// reverse, and CloseTopBtn plays the same choice forward.
		int	tmpIndex = (tmpSudueList.mUseWorldMap == true)
						? (int)SpecialTweenIndex.BTN_MOVE3
						: (int)SpecialTweenIndex.BTN_MOVE2;

		this.windowPrefabTag.tweenSpecialPlayList[tmpIndex].PlayReverse();

		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
	}

	public void CloseTopBtn()
	{
		mons_dic.CSudueMonsterList	tmpSudueList =
			mons_dic.SudueMonsterList;

		int	playIndex = (tmpSudueList.mUseWorldMap == true)
						? (int)SpecialTweenIndex.BTN_MOVE3
						: (int)SpecialTweenIndex.BTN_MOVE2;

		this.windowPrefabTag.tweenSpecialPlayList[playIndex].PlayForward();

		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
	}

	public void PressAllMonsterBtn()
	{
		Debug.Log("press all monster");
		// Any value other than None or Select makes the setter disable this window's colliders.
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.AllMonster;
	}

	public void PressHabitatBtn()
	{
		Debug.Log("press habitat");
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Habitat;
	}

	public void PressLineageBtn()
	{
		Debug.Log("press lineage");
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Lineage;
	}

	public nsRecordOfBattle.MonsterListPressBtnc PressBtn
	{
		get
		{
			return this.pressBtn;
		}

		set
		{
			// The same collider rule as in the lineage window: None and Select clear the common
			// button and revert colliders, and every other value disables them.
			if (value == nsRecordOfBattle.MonsterListPressBtnc.None ||
				value == nsRecordOfBattle.MonsterListPressBtnc.Select) {
				// このウィンドウに関連する汎用ボタンの選択を解除し、
				// ヒエラルキーに記録された当たり判定情報を
				// 全て再設置、全員再生する
				StateFlowBaseTemplate<
						FieldRecordOfBattle,
						FieldRecordOfBattleStatus>.
							Get().PressBtn = PressCommonButton.None;

				WindowUtility.RevertObjectCollider();
			} else {
				// 汎用ウィンドウの全ての当たり判定を再生し、
				// 現在active状態にある
				// ヒエラルキーに記録された当たり判定情報を全員停止する
				WindowUtility.EnableObjectCollider(this.gameObject, false);
			}

			this.pressBtn = value;
		}
	}

	public void TweenKillKindsLabel(bool enb)
	{
		TweenPosition	tp_kill_kinds = this.killKindsLabel.
													GetComponent<TweenPosition>();

		// The star tween receives the opposite flag, so showing the kill-kinds label calls
		// TweenCompleteStar(false).
		tp_kill_kinds.Play(enb);
		this.TweenCompleteStar(!enb);
	}

	public void SetKillKindsNum(int num)
	{
		UILabel	label = this.killKindsNumLabel.GetComponent<UILabel>();

		// Puts num into tag value 0 before the label text is set from message 61731.
		this.SetTagValue(label, 0, num, true);
		this.SetLabelText(label, 61731);
	}

	public void TweenHabitatBtn(bool enb)
	{
		// Uses tweenList with the TopWindow index, not the special tween list.
		this.windowPrefabTag.tweenList[(int)nsRecordOfBattle.
										   TopWindow.
										   BTN_MOVE].Play(enb);
	}

	// 遷移アニメ終了後はInactive化して描画負荷・容量を軽減する
	public void ActiveTitleLabel(bool active)
	{
		this.titleLabel.SetActive(active);
	}

	private void TweenCompleteStar(bool enb)
	{
		bool	ucStar =
			dq_main.SaveData.Scenario.GetBitFlag((int)nsRecordOfBattle.
															StarBit.STAR_2nd);
		// The star plays forward only when enb is true and the STAR_2nd scenario flag is set;
		// otherwise it plays with false.
		bool	enb2   = enb && ucStar;

		this.windowPrefabTag.tweenList[(int)nsRecordOfBattle.
										   TopWindow.
										   COMPLETE_STAR].Play(enb2);
	}

	public override void Dispose()
	{
		// Clears the four label references and calls the base Dispose only while memory-leak
		// measuring is on.
		if (UIDebug.IsMeasuresMemoryLeak == true) {
			this.killKindsNumLabel	= null;
			this.killKindsLabel		= null;
			this.titleLabel			= null;
			this.labelSet			= null;

			base.Dispose();
		}
	}
}
