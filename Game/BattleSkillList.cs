/*
 * Shows one party member's skills in a battle list and turns the chosen skill into a targeting
 * step. InitListItemArea must run first: it stores the party-select window, creates the
 * saved-cursor records once, and fills the list for PlayerOrder. Picking an item fills the
 * description, and SetButtonStyle binds the left button to PressButtonUse by method name.
 * PressButtonUse reads the skill's target direction, records the choice in Result and moves the
 * skill-menu state flow to the matching target step. Once Result.IsDecide is set, item and tap
 * handlers return early.
 */
using Debug = cpp.Debug;
public class BattleSkillList : BattleListBase
{
	public const int TYPE_BATTLE_SKILL_ONEPERSON = 5020;

	private BattleListButtons _buttons;

	private BattlePartySelect _partySelect;

	private AbilityNoTouchEmptyListPage _itemListPage;

	/// <summary>
	/// One saved cursor per party order, indexed by PlayerOrder in SetListItems, so an order
	/// outside 0 to 3 throws IndexOutOfRangeException.
	/// </summary>
	private CursorRecordData[] _recordLastCursor;

	public override int PageMax
	{
		get
		{
			// SetupCircularList gets this page count; WhenPageChange then reports which physical
			// panel shows which logical page.
			return 2;
		}
	}

	protected override void InitInner()
	{
	}

	public void InitListItemArea(BattlePartySelect partySelect)
	{
		this._partySelect = partySelect;
		// Records are created only while the array is null, so later calls keep each member's
		// saved page and cursor; id matches the array index.
		if (this._recordLastCursor == null)
		{
			this._recordLastCursor = new CursorRecordData[4];
			for (int i = 0; i < this._recordLastCursor.Length; i++)
			{
				this._recordLastCursor[i] = new CursorRecordData();
				this._recordLastCursor[i].Reset();
				this._recordLastCursor[i].id = i;
				this._recordLastCursor[i].type = TYPE_BATTLE_SKILL_ONEPERSON;
			}
		}
		this.SetListItems(this.PlayerOrder);
	}

	public void InitDescriptionArea()
	{
		this.SetDescriptionArea();
	}

	public void InitButtons(BattleListButtons buttons)
	{
		this._buttons = buttons;
	}

	private void SetListItems(int order)
	{
		// Chooses this member's saved record before the page data is built.
		this.SetCursorRecordData(this._recordLastCursor[order]);
		this.listPageData = this.utility.ApplySkillList(ListUtility.SkillListType.Battle, order, this.ItemNumInPage);
		this.SetupCircularList(this.listPageData.totalPageNum, this.PageMax);
		this._itemListPage = new AbilityNoTouchEmptyListPage();
		CursorRecordData lastCursorRecordData = this.GetLastCursorRecordData();
		// A record that was never set gets an initial position; a set record is checked against
		// the new page data, and a nonzero check result is passed to CorrectCursorPosition, with a
		// full reset if correction fails.
		if (!lastCursorRecordData.IsSet())
		{
			this._itemListPage.DecideInitialCursorPosition(this.listPageData, lastCursorRecordData);
			lastCursorRecordData.Dump();
		}
		else
		{
			int checkResult = this._itemListPage.CheckCursorPosition(this.listPageData, lastCursorRecordData);
			if (checkResult != 0)
			{
				UIDebug.Log("CusorData is invald.");
				lastCursorRecordData.Dump();
				if (!this._itemListPage.CorrectCursorPosition(checkResult, this.listPageData, lastCursorRecordData))
				{
					lastCursorRecordData.Reset();
				}
				lastCursorRecordData.Dump();
			}
		}
		// Fills the first physical panel with the record's page, restores the cursor, then
		// restarts the circular list at that same page.
		this.ChangeCurrentUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
		this.itemListItem.SetUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
		this._itemListPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, lastCursorRecordData.GetPage(), new AbstractGetSetListPage.SetBlankPage(this.WhenNoItemPage));
		this.RestoreCursor(lastCursorRecordData.GetCursor());
		this.circularManager.RestartInitialPanel(this.circularManager.GetCircularPage(0), lastCursorRecordData.GetPage());
		this.ValidAreaItemNum = this.listPageData.totalValidDataNum;
	}

	/// <summary>
	/// Blank-page callback: sw true shows the no-item label and clears touch info; false does
	/// nothing.
	/// </summary>
	private void WhenNoItemPage(bool sw, int pageNo)
	{
		if (!sw)
		{
			return;
		}
		base.SetNoItemLabelText(BattleCommand.Ability);
		this.itemListItem.areaItemPanel.ClearTouchInfo();
	}

	protected override void ActiveItemItem()
	{
		if (base.Result.IsDecide)
		{
			return;
		}
		UIDebug.Log("ActiveItem");
		base.ActiveItemItem();
		this.SetDescriptionText();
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
		// A double tap acts as a press of the left button, but only for a usable skill; index -1
		// means no left button exists.
		if (!this.CanUse())
		{
			return;
		}
		int leftButtonInvokeIndex = this._buttons.GetLeftButtonInvokeIndex();
		if (leftButtonInvokeIndex != -1)
		{
			this.PrefabChildTag[2].setInvokeList[leftButtonInvokeIndex].PlayInvoke();
		}
	}

	protected override void WhenPageChange(bool forward, int physicalPage, int logicalPage)
	{
		// The selection is read before the panel is swapped; if something was selected, the cursor
		// moves to slot 0 of the new page.
		int selectBtnIndex = this.areaItemPanel.selectBtnIndex;
		UIAreaItemPanelRadioButton panel = this.windowPrefabTag.areaItemPanelList[physicalPage];
		this.ChangeCurrentUIAreaItemPanel(panel, 0);
		this.itemListItem.SetUIAreaItemPanel(panel, 0);
		this._itemListPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, logicalPage, new AbstractGetSetListPage.SetBlankPage(this.WhenNoItemPage));
		if (selectBtnIndex != -1)
		{
			this.UpdateCursorIndex(0);
		}
	}

	private void PressButtonUse()
	{
		this.itemListItem.SetUIAreaItemPanel(this.CurrentAreaItemPanel, 0);
		// The item's option value is the skill's action id; it is stored in Result before the
		// direction branch.
		ACTION_LIST_E actionId = (ACTION_LIST_E)this.itemListItem.GetListItemsOption();
		base.Result.UseSkillId = actionId;
		TARGET_DIR direction = btl_act.bactGetActionData(actionId).direction;
		switch (direction)
		{
		case TARGET_DIR.ME:
			this.UseForMe();
			break;
		case TARGET_DIR.ENEMY:
			this.UseForEnemySide(actionId);
			break;
		case TARGET_DIR.SIDE:
			this.UseForAllySide(actionId);
			break;
		default:
			// An unknown direction only asserts, and IsDecide is still set below.
			Debug.AssertMsg(false, "invalid direction: {0}", new object[]
			{
				direction
			});
			break;
		}
		base.Result.IsDecide = true;
	}

	private void UseForMe()
	{
		base.Result.TargetGroupId = GROUP_ID.HEROES;
		// Self-target skills aim at the heroes group, at the caster's own party order.
		base.Result.TargetGroupListId = (short)this.PlayerOrder;
		StateFlowBaseTemplate<BattleCommandMenuSkill, BattleCommandMenuSkillStatus>.Get().ToUseParty();
	}

	private void UseForAllySide(ACTION_LIST_E actionId)
	{
		// Single-target ally skills hand the action to the party-select window first; other ally
		// skills skip target choice.
		if (ListAndCharaSelectWindow.IsTargetRangeOne(actionId))
		{
			this._partySelect.SetAction(BattleCommand.Ability, actionId, 0);
			StateFlowBaseTemplate<BattleCommandMenuSkill, BattleCommandMenuSkillStatus>.Get().ToUseWithSelect();
		}
		else
		{
			StateFlowBaseTemplate<BattleCommandMenuSkill, BattleCommandMenuSkillStatus>.Get().ToUseNoTargetSelect();
		}
	}

	private void UseForEnemySide(ACTION_LIST_E actionId)
	{
		// TEAM_CALL opens monster-team selection; every other enemy skill opens ordinary enemy
		// selection.
		if (actionId == ACTION_LIST_E.TEAM_CALL)
		{
			StateFlowBaseTemplate<BattleCommandMenuSkill, BattleCommandMenuSkillStatus>.Get().ToUseWithMonsterTeamSelect();
		}
		else
		{
			StateFlowBaseTemplate<BattleCommandMenuSkill, BattleCommandMenuSkillStatus>.Get().ToUseWithEnemySelect();
		}
	}

	protected override void SetDescriptionText()
	{
		if (this.itemListItem.IsValidSelect())
		{
			ACTION_LIST_E actionId = (ACTION_LIST_E)this.itemListItem.GetListItemsOption();
			int unitIDByOrder = GUIUtility.GetUnitIDByOrder(this.PlayerOrder);
			// Three message cases, each written to both the list and party-select descriptions:
			// not usable by the CheckEquip test, MP short, or normal.
			if (this.CheckEquip())
			{
				if (this.MPIsNotEnough(actionId))
				{
					DescriptionMsg.AbilityMpNotEnough(base.GetDescriptionCMessageList(), actionId, unitIDByOrder);
					DescriptionMsg.AbilityMpNotEnough(base.GetDescriptionCMessagePartySelect(), actionId, unitIDByOrder);
				}
				else
				{
					DescriptionMsg.Ability(base.GetDescriptionCMessageList(), actionId, unitIDByOrder);
					DescriptionMsg.Ability(base.GetDescriptionCMessagePartySelect(), actionId, unitIDByOrder);
				}
			}
			else
			{
				DescriptionMsg.AbilityCatNotUse(base.GetDescriptionCMessageList(), actionId, unitIDByOrder);
				DescriptionMsg.AbilityCatNotUse(base.GetDescriptionCMessagePartySelect(), actionId, unitIDByOrder);
			}
		}
	}

	protected override void SetButtonStyle()
	{
		if (this.itemListItem.IsValidSelect())
		{
			this._buttons.ResetDisp();
			this._buttons.SetDecideButtonArrangement(BattleListButtons.Style.Button1);
			this._buttons.SetActive(true);
			// Left button label and invoke come from PrefabChildTag[2]; the button stays shown but
			// is disabled when CanUse fails.
			UILabel label = this.PrefabChildTag[2].textList[0];
			LabelWindow.SetLabelTextListAndChara(label, 60300);
			UIButtonInvoke buttonInvoke = this.PrefabChildTag[2].setInvokeList[0];
			UIButtonInvoke.SetInvokeParameter(buttonInvoke, this, "PressButtonUse", 0f);
			if (!this.CanUse())
			{
				this._buttons.DisableDisp(BattleListButtons.No._1);
			}
		}
	}

	private bool CanUse()
	{
		ACTION_LIST_E actionId = (ACTION_LIST_E)this.itemListItem.GetListItemsOption();
		// Same two tests, in the same order, as SetDescriptionText, so the button state matches
		// the message shown.
		if (!this.CheckEquip())
		{
			return false;
		}
		if (this.MPIsNotEnough(actionId))
		{
			return false;
		}
		return true;
	}

	private bool CheckEquip()
	{
		ACTION_LIST_E actionId = (ACTION_LIST_E)this.itemListItem.GetListItemsOption();
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(this.PlayerOrder);
		// A positive result from CheckEnableUseSkill means the skill cannot be used; zero or below
		// counts as usable.
		if (player_grow.CheckEnableUseSkill(unitIDByOrder, actionId, 1) > 0)
		{
			return false;
		}
		return true;
	}

	private bool MPIsNotEnough(ACTION_LIST_E actionId)
	{
		CUserData userData = dq_main.SaveData.UserData;
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(this.PlayerOrder);
		// Strict comparison: cost 8 with 8 MP left is enough, while cost 9 is not.
		return this.GetUseMp(actionId) > userData.GetMp(unitIDByOrder, GETUSER_PARAM.GETUSER_PARAM_NOW);
	}

	private int GetUseMp(ACTION_LIST_E actionId)
	{
		ACTION_DATA actionData = btl_act.bactGetActionData(actionId);
		// The action's base usedMP is adjusted for this.UnitID by MagicSpellUtility.
		return MagicSpellUtility.GetUseMp(this.UnitID, actionData.usedMP);
	}

	public override void Dispose()
	{
		// Fields are cleared only while leak measuring is on; the base Dispose always runs.
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this._buttons = null;
			this._partySelect = null;
			this._itemListPage = null;
			this._recordLastCursor = null;
		}
		base.Dispose();
	}
}
