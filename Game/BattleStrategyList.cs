/*
 * Lists the battle tactics, disables the one already in use, and lets the player choose another.
 * Picking an item fills the description and binds the left button by name to PressButtonChange.
 * That method converts the chosen AI type to a tactic, stores it in Result and notifies the
 * strategy-menu state flow; IsDecide then blocks further input.
 */
using System;

public class BattleStrategyList : BattleListBase
{
	private BattleListButtons _buttons;

	private BattleTacticsNoTouchEmptyListPage _itemListPage;

	public override int PageMax
	{
		get
		{
			return 1;
		}
	}

	protected override void InitInner()
	{
	}

	public void InitListItemArea(BattleTactics nowTactics)
	{
		this.SetListItems(this.PlayerOrder, nowTactics);
	}

	public void InitDescriptionArea()
	{
		this.SetDescriptionArea();
	}

	public void InitButtons(BattleListButtons buttons)
	{
		this._buttons = buttons;
	}

	private void SetListItems(int charIndex, BattleTactics nowTactics)
	{
		// Entry count is the number of PLAYER_AI_TYPE values minus one; an enum with 7 values
		// gives 6 entries.
		this.listPageData = this.utility.ApplyBattleTacticsListForBattle(Enum.GetValues(typeof(PLAYER_AI_TYPE)).Length - 1);
		this.SetupCircularList(this.listPageData.totalPageNum, this.PageMax);
		this._itemListPage = new BattleTacticsNoTouchEmptyListPage();
		this._itemListPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, 0, null);
		this.ValidAreaItemNum = this.listPageData.totalValidDataNum;
		UIAreaItemPanelRadioButton panel = this.AreaItemPanels[0];
		// Tactic value n maps to row n-1, so value 3 disables row 2; MeireiSasero has no row to
		// disable, and row 0 is made active in every case.
		if (nowTactics != BattleTactics.MeireiSasero)
		{
			panel.DisableListbaseItem((int)nowTactics - 1, false);
		}
		panel.SetFirstActiveRadioButton(0);
	}

	protected override void ActiveItemItem()
	{
		if (base.Result.IsDecide)
		{
			return;
		}
		UIDebug.Log("ActiveItem");
		base.ActiveItemItem();
		// Rebinds the list item to the current panel before reading the selection, because the
		// description and buttons read its option.
		this.itemListItem.SetUIAreaItemPanel(this.CurrentAreaItemPanel, 0);
		this.SetDescriptionText();
		this.SetButtonStyle();
		base.ShowWhat(false);
		base.ShowDescriptionWindow(true);
	}

	protected override void TwiceTapItem()
	{
		if (base.Result.IsDecide)
		{
			return;
		}
		UIDebug.Log("TwiceTap");
		this.itemListItem.SetUIAreaItemPanel(this.CurrentAreaItemPanel, 0);
		int leftButtonInvokeIndex = this._buttons.GetLeftButtonInvokeIndex();
		if (leftButtonInvokeIndex != -1)
		{
			this.PrefabChildTag[2].setInvokeList[leftButtonInvokeIndex].PlayInvoke();
		}
	}

	private void PressButtonChange()
	{
		this.itemListItem.SetUIAreaItemPanel(this.CurrentAreaItemPanel, 0);
		// The item's option holds a PLAYER_AI_TYPE, converted to the tactic stored in Result.
		BattleTactics battleTactics = BattleUtility.ConvertTacticsType((PLAYER_AI_TYPE)this.itemListItem.GetListItemsOption());
		base.Result.UseStrategyId = battleTactics;
		StateFlowBaseTemplate<BattleCommandMenuStrategy, BattleCommandMenuStrategyStatus>.Get().DecidePlayerStrategy();
		base.Result.IsDecide = true;
	}

	protected override void SetDescriptionText()
	{
		if (this.itemListItem.IsValidSelect())
		{
			PLAYER_AI_TYPE aiType = (PLAYER_AI_TYPE)this.itemListItem.GetListItemsOption();
			DescriptionMsg.Tactics(base.GetDescriptionCMessageList(), aiType);
			DescriptionMsg.Tactics(base.GetDescriptionCMessagePartySelect(), aiType);
		}
	}

	protected override void SetButtonStyle()
	{
		if (this.itemListItem.IsValidSelect())
		{
			this._buttons.SetDecideButtonArrangement(BattleListButtons.Style.Button1);
			// The button is shown and bound to PressButtonChange; unlike the skill list, it is
			// never disabled.
			GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[0].gameObject, true);
			UILabel label = this.PrefabChildTag[2].textList[0];
			LabelWindow.SetLabelTextListAndChara(label, 60303);
			UIButtonInvoke.SetInvokeParameter(this.PrefabChildTag[2].setInvokeList[0], this, "PressButtonChange", 0f);
		}
	}

	public override void Dispose()
	{
		// Same leak-measuring guard as the skill list; base Dispose always runs.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this._buttons = null;
			this._itemListPage = null;
		}
		base.Dispose();
	}
}
