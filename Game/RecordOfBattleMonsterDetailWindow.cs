/*
 * Fills the monster detail page of the battle record from entry putMons of
 * mons_dic.SudueMonsterList.mpDispList. Init finds each label under the window prefab by path, so
 * it must run before any setter. The button handlers only record the last press in PressBtn.
 * Another caller reads that value, and ResetDetailDispInfo clears it together with the detail
 * texts. GetItemGetState and SetDetailDispInfo read the same list entry, so both should get the
 * same index for one page.
 */
using UnityEngine;

/// <summary>
/// 戦闘記録：モンスター詳細ページ（名前・倒した数・経験値・ゴールド・豆知識・落とすアイテム・ページ送り）
/// </summary>
public class RecordOfBattleMonsterDetailWindow : RecordOfBattleWindowBase
{
	private const string nameLabelPath		= "Clip/MonsterDetail/Label_Name";
	private const string killLabelPath		= "Clip/MonsterDetail/Label_Kill";
	private const string expLabelPath		= "Clip/MonsterDetail/Label_Exp";
	private const string moneyLabelPath		= "Clip/MonsterDetail/Label_Gold";
	private const string topicLabelPath		= "Clip/MonsterDetail/Label_Topic";
	private const string pageLabelPath		= "Clip/MonsterDetail/Label_Page";
	private const string subTitleLabelPath	= "Clip/MonsterDetail/Label_SubTitle";
	private const string itemLabelPath		= "Clip/MonsterDetail/Panel_Discription/Label";

	/// <summary>
	/// 落とすアイテムを手に入れた状態。Rare は珍しい方だけ手に入れたとき。
	/// </summary>
	public enum ItemGetState
	{
		None,
		Normal,
		Rare,
		Both,
	}

	/// <summary>
	/// Holds the last button pressed until something sets it back. Init and ResetDetailDispInfo
	/// both return it to None.
	/// </summary>
	private nsRecordOfBattle.MonsterListPressBtnc pressBtn;

	private GameObject nameLabel;
	private GameObject killLabel;
	private GameObject expLabel;
	private GameObject moneyLabel;
	private GameObject topicLabel;
	private GameObject pageLabel;
	private GameObject subTitleLabel;
	private GameObject itemLabel;

	public override void Init()
	{
		base.Init();

		// Every path constant above is searched relative to this root transform.
		Transform tg = this.windowPrefabTag.gameObject.transform;
		RecordOfBattleUI.FindObject(ref this.nameLabel, tg, nameLabelPath);
		RecordOfBattleUI.FindObject(ref this.killLabel, tg, killLabelPath);
		RecordOfBattleUI.FindObject(ref this.expLabel, tg, expLabelPath);
		RecordOfBattleUI.FindObject(ref this.moneyLabel, tg, moneyLabelPath);
		RecordOfBattleUI.FindObject(ref this.topicLabel, tg, topicLabelPath);
		RecordOfBattleUI.FindObject(ref this.pageLabel, tg, pageLabelPath);
		RecordOfBattleUI.FindObject(ref this.subTitleLabel, tg, subTitleLabelPath);
		RecordOfBattleUI.FindObject(ref this.itemLabel, tg, itemLabelPath);

		this.pressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
	}

	public nsRecordOfBattle.MonsterListPressBtnc PressBtn
	{
		get { return this.pressBtn; }
		set { this.pressBtn = value; }
	}

	// ボタンから呼ばれる
	public void PressPageBackBtn()		{ this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.PageBack; }
	public void PressPageForwardBtn()	{ this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.PageForward; }
	public void PressMotionBtn()		{ this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Motion; }
	public void PressRotateLeftBtn()	{ this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.RotateLeft; }
	public void PressRotateRightBtn()	{ this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.RotateRight; }
	public void PressNormalItemBtn()	{ this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.NormalItem; }
	public void PressRareItemBtn()		{ this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.RareItem; }

	/// <summary>
	/// 表示中の一覧（mpDispList）の putMons 番目が落とすアイテムをどこまで手に入れたか。
	/// </summary>
	public ItemGetState GetItemGetState(int putMons)
	{
		mons_dic.SUBDUE_MONSTER_LIST monster = mons_dic.SudueMonsterList.mpDispList[putMons];
		// Slot 0 of get_inum counts the normal drop and slot 1 the rare drop. A null or too-short
		// array counts as not obtained. For example, {0, 2} gives Rare and {1, 2} gives Both.
		bool normal	= monster.get_inum != null && monster.get_inum.Length > 0 && monster.get_inum[0] > 0;
		bool rare	= monster.get_inum != null && monster.get_inum.Length > 1 && monster.get_inum[1] > 0;

		if (normal && rare) return ItemGetState.Both;
		if (rare) return ItemGetState.Rare;
		if (normal) return ItemGetState.Normal;
		return ItemGetState.None;
	}

	public void ResetDetailDispInfo()
	{
		// The page and subtitle labels are not cleared here, so they keep their last values
		// between monsters.
		this.SetText(this.nameLabel, string.Empty);
		this.SetText(this.killLabel, string.Empty);
		this.SetText(this.expLabel, string.Empty);
		this.SetText(this.moneyLabel, string.Empty);
		this.SetText(this.topicLabel, string.Empty);
		this.SetText(this.itemLabel, string.Empty);
		// Clearing the press here means a press made before the reset is not seen after it.
		this.PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
	}

	public void SetDetailDispInfo(int putMons)
	{
		mons_dic.SUBDUE_MONSTER_LIST monster = mons_dic.SudueMonsterList.mpDispList[putMons];

		this.SetText(this.nameLabel, monster.mons_name);
		this.SetText(this.killLabel, monster.kill.ToString());
		this.SetText(this.expLabel, monster.exp.ToString());
		this.SetText(this.moneyLabel, monster.money.ToString());
		this.SetText(this.topicLabel, monster.topic);
	}

	/// <summary>
	/// page 番目 / 倒した種類の数。
	/// </summary>
	public void SetPageNum(int page, int killNum)
	{
		// For example, page 3 of 12 kinds shows "3/12".
		this.SetText(this.pageLabel, page.ToString() + "/" + killNum.ToString());
	}

	public void SetSubTitleLabel(int msgId)
	{
		UILabel label = this.subTitleLabel.GetComponent<UILabel>();
		label.text = MessageManager.GetCommonMsgBody(msgId, true);
		// The id is kept on the label next to the text it was resolved to.
		label.messageId = msgId;
	}

	/// <summary>
	/// 落とすアイテムの説明を出す。大事なものは専用の説明を使う。
	/// </summary>
	public void SetItemDiscription(int itemId)
	{
		CMessage msg = DescriptionMsg.AddLabel(this.itemLabel.GetComponent<UILabel>());
		// When IsEnableEquipItem returns 0, the precious-item description is used; any other value
		// uses the normal item list. The id is cast to short for both calls.
		if (itemdata.IsEnableEquipItem((short)itemId) == 0)
		{
			DescriptionMsg.CollectItemListPrecious(msg, (short)itemId);
		}
		else
		{
			DescriptionMsg.CollectItemList(msg, (short)itemId);
		}
	}

	private void SetText(GameObject obj, string text)
	{
		if (obj == null) return;
		// A null text is shown as empty. A label that was not found is skipped without error.
		obj.GetComponent<UILabel>().text = text ?? string.Empty;
	}

	public override void Dispose()
	{
		// Clearing the label references and calling base.Dispose both happen only while leak
		// measurement is on. Otherwise Dispose changes nothing.
		if (UIDebug.IsMeasuresMemoryLeak == true) {
			this.nameLabel		= null;
			this.killLabel		= null;
			this.expLabel		= null;
			this.moneyLabel		= null;
			this.topicLabel		= null;
			this.pageLabel		= null;
			this.subTitleLabel	= null;
			this.itemLabel		= null;

			base.Dispose();
		}
	}
}
