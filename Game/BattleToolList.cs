/*
 * Shows the current character's carried items as a battle-menu list, paged through a circular list
 * of two physical panels, and offers use, equip, unequip or pray buttons that depend on the
 * selected item. SetListItems builds the page data and restores a cursor record kept per party
 * order. Page changes refill the panel, and each selection updates the description and the
 * buttons. The press handlers fill Result and move the BattleCommandMenuTool state flow on.
 * Equipping can start a curse sequence: SetCurseMessage prepares it, and DisplayCurseMessage,
 * called repeatedly, opens it. InitListItemArea and InitButtons must run before the page-change
 * and press handlers, which use the fields they set.
 */
using Debug = cpp.Debug;
using UnityEngine;

public class BattleToolList : BattleListBase
{
	/// <summary>
	/// The same value is written as a literal into each cursor record's type in InitListItemArea.
	/// </summary>
	public const int TYPE_BATTLE_TOOL_ONEPERSON = 5000;
	private BattleListButtons _buttons;
	private BattlePartySelect _partySelect;
	private ToolItemNoTouchEmptyListPage _itemListPage;
	/// <summary>
	/// Holds one record per party order, indexed by PlayerOrder in SetListItems, so the order must
	/// be 0 to 3.
	/// </summary>
	private CursorRecordData[] _recordLastCursor;
	/// <summary>
	/// This is the number of physical panels given to SetupCircularList; WhenPageChange indexes
	/// areaItemPanelList with a physical page in this range.
	/// </summary>
	public override int PageMax
	{
		get
		{
			return 2;
		}
	}

	/// <summary>
	/// Pauses tweens while a message window is open; the close delegates call Revert to resume
	/// them.
	/// </summary>
	private TweenPauser _tweenPauser = new TweenPauser();
	protected override void InitInner()
	{
		battle_cmd.BattleActItem(PlayerOrder);
	}
	/// <summary>
	/// The records are created only when the array is null, so a cursor position saved by one call
	/// is still there on the next call. Each record is reset and tagged with its index and type.
	/// </summary>
	public void InitListItemArea(BattlePartySelect partySelect)
	{
		this._partySelect = partySelect;
		if (this._recordLastCursor == null)
		{
			this._recordLastCursor = new CursorRecordData[4];
			for (int i = 0; i < this._recordLastCursor.Length; i++)
			{
				this._recordLastCursor[i] = new CursorRecordData();
				this._recordLastCursor[i].Reset();
				this._recordLastCursor[i].id = i;
				this._recordLastCursor[i].type = 5000;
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
		this.EnableActionCommandHistroy(true);
	}
	/// <summary>
	/// The stored record is checked against the current items. An unset record gets an initial
	/// position. If a set record no longer fits (CheckCursorPosition is nonzero),
	/// CorrectCursorPosition tries to adjust it, and the record is reset if that fails. Physical
	/// panel 0 is then filled with the record's logical page, and the circular manager restarts on
	/// that page.
	/// </summary>
	private void SetListItems(int order)
	{
		this.SetCursorRecordData(this._recordLastCursor[order]);
		// Splits the item list into pages of ItemNumInPage entries; totalPageNum drives the
		// circular list.
		this.listPageData = utility.ApplyItemList(order, this.ItemNumInPage);
		this.SetupCircularList(this.listPageData.totalPageNum, this.PageMax);
		this._itemListPage = new ToolItemNoTouchEmptyListPage();
		CursorRecordData lastCursorRecordData = this.GetLastCursorRecordData();
		if (!lastCursorRecordData.IsSet())
		{
			this._itemListPage.DecideInitialCursorPosition(this.listPageData, lastCursorRecordData);
			lastCursorRecordData.Dump();
		}
		else
		{
			int cursor_check = this._itemListPage.CheckCursorPosition(this.listPageData, lastCursorRecordData);
			if (cursor_check != 0)
			{
				UIDebug.Log("CusorData is invald.");
				lastCursorRecordData.Dump();
				if (!this._itemListPage.CorrectCursorPosition(cursor_check, this.listPageData, lastCursorRecordData))
				{
					lastCursorRecordData.Reset();
				}
				lastCursorRecordData.Dump();
			}
		}
		this.ChangeCurrentUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
		this.itemListItem.SetUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
		this._itemListPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, lastCursorRecordData.GetPage(), new AbstractGetSetListPage.SetBlankPage(this.WhenNoItemPage));
		this.RestoreCursor(lastCursorRecordData.GetCursor());
		this.circularManager.RestartInitialPanel(this.circularManager.GetCircularPage(0), lastCursorRecordData.GetPage());
		// Counts only valid entries, not the slots of the padded page.
		this.ValidAreaItemNum = this.listPageData.totalValidDataNum;
	}
	/// <summary>
	/// Passed as the blank-page callback; both parameters are ignored, and the panel shows the
	/// no-tools label with its touch state cleared.
	/// </summary>
	private void WhenNoItemPage(bool sw, int pageNo)
	{
		this.SetNoItemLabelText(BattleCommand.Tools);
		this.itemListItem.areaItemPanel.ClearTouchInfo();
	}
	/// <summary>
	/// Returns early once a command is decided, so a late selection cannot overwrite the
	/// description.
	/// </summary>
	protected override void ActiveItemItem()
	{
		if (this.Result.IsDecide)
		{
			return;
		}
		UIDebug.Log("ActiveItem");
		base.ActiveItemItem();
		this.ShowWhat(false);
		this.SetDescriptionText();
		this.ShowDescriptionWindow(true);
	}
	/// <summary>
	/// A double tap acts as a press of the left button, through the same invoke entry.
	/// GetLeftButtonInvokeIndex returns -1 when no left button exists, and an entry with option 0
	/// does nothing.
	/// </summary>
	protected override void TwiceTapItem()
	{
		if (this.Result.IsDecide)
		{
			return;
		}
		UIDebug.Log("TwiceTap");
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
	/// <summary>
	/// selectBtnIndex is read before the panel switch, because the current panel changes on the
	/// next line. If a button was selected, the cursor moves to the first slot of the new page.
	/// </summary>
	protected override void WhenPageChange(bool forward, int physicalPage, int logicalPage)
	{
		int selectBtnIndex = this.areaItemPanel.selectBtnIndex;
		this.ChangeCurrentUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[physicalPage], 0);
		this.itemListItem.SetUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[physicalPage], 0);
		this._itemListPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, logicalPage, new AbstractGetSetListPage.SetBlankPage(this.WhenNoItemPage));
		if (selectBtnIndex != -1)
		{
			this.UpdateCursorIndex(0);
		}
	}
	/// <summary>
	/// PresetForUse must run first, since the cheese check and the action lookup both read
	/// Result.UseItemId. A refused cheese returns without setting IsDecide, so the list stays
	/// active. NONE, ME and BOTH lead to ToUseParty, with NONE and ME also targeting the user. SIDE
	/// depends on range, and ENEMY opens enemy selection.
	/// </summary>
	private void PressButtonUse()
	{
		UIDebug.Log("PressButtonUse");
		this.PresetForUse();
		if (this.IsCheese(this.Result.UseItemId) && !this.CheckCanUseCheese())
		{
			return;
		}
		ACTION_LIST_E action_LIST_E = (ACTION_LIST_E)itemdata.GetActionBattleID(this.Result.UseItemId);
		TARGET_DIR direction = btl_act.bactGetActionData(action_LIST_E).direction;
		switch (direction)
		{
		case TARGET_DIR.NONE:
			this.UseNoTarget();
			break;
		case TARGET_DIR.ME:
			this.UseForMe();
			break;
		case TARGET_DIR.SIDE:
			this.UseForAllySide(action_LIST_E);
			break;
		case TARGET_DIR.ENEMY:
			this.UseForEnemySide(action_LIST_E);
			break;
		case TARGET_DIR.BOTH:
			this.UseForBothSides();
			break;
		default:
			Debug.AssertMsg(false, "invalid direction: {0}", new object[]
			{
				direction
			});
			break;
		}
		// Also reached after the assert in the default case.
		this.Result.IsDecide = true;
	}
	/// <summary>
	/// Input to the list and the use button is blocked here; the curse close delegate in
	/// DisplayCurseMessage re-enables it. IsDecide is left false when a cursed item cannot be
	/// removed, which keeps the list open.
	/// </summary>
	private void PressButtonEquip()
	{
		this.LabelWindow.SetUseButtonCollider(false);
		this.LabelWindow.SetItemListCollider(false);
		this.EquipOrUnequip(true);
		if (!this.IsNotRemove)
		{
			this.Result.IsDecide = true;
		}
	}
	private void PressButtonUnequip()
	{
		this.LabelWindow.SetUseButtonCollider(false);
		this.LabelWindow.SetItemListCollider(false);
		this.EquipOrUnequip(false);
		if (!this.IsNotRemove)
		{
			this.Result.IsDecide = true;
		}
	}
	private void PressButtonPray()
	{
		UIDebug.Log("PressButtonPray");
		this.PresetForUse();
		this.UseNoTarget();
		this.Result.IsDecide = true;
	}
	/// <summary>
	/// The list index spans all pages: with ItemNumInPage 8, current page 1 and slot 3, the index
	/// is 3 + 1 * 8 = 11.
	/// </summary>
	private void PresetForUse()
	{
		this.itemListItem.SetUIAreaItemPanel(this.CurrentAreaItemPanel, 0);
		this.Result.SetUseItemListIndex(this.PlayerOrder, this.itemListItem.index + this.GetCurrentPageNo() * this.ItemNumInPage);
		this.Result.UseItemId = (short)this.itemListItem.GetListItemsOption();
	}
	/// <summary>
	/// An action with no target is recorded as targeting the user.
	/// </summary>
	private void UseNoTarget()
	{
		this.UseForMe();
	}
	/// <summary>
	/// The target is the heroes group entry at the user's own party order.
	/// </summary>
	private void UseForMe()
	{
		this.Result.TargetGroupId = GROUP_ID.HEROES;
		this.Result.TargetGroupListId = (short)this.PlayerOrder;
		StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().ToUseParty();
	}
	/// <summary>
	/// A single-target ally action hands the item and action to the party selector first; a
	/// wider-range action goes straight to party use.
	/// </summary>
	private void UseForAllySide(ACTION_LIST_E actionId)
	{
		if (btl_act.bactGetActionData(actionId).range == TARGET_RANGE.ONE)
		{
			int useItemId = this.Result.UseItemId;
			this._partySelect.SetAction(BattleCommand.Tools, actionId, useItemId);
			StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().ToUseWithSelect();
		}
		else
		{
			StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().ToUseParty();
		}
	}
	private void UseForEnemySide(ACTION_LIST_E actionId)
	{
		StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().ToUseWithEnemySelect();
	}
	private void UseForBothSides()
	{
		StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().ToUseParty();
	}
	/// <summary>
	/// Set by EquipOrUnequip; DisplayCurseMessage acts only while it is true, and its close
	/// delegate clears it.
	/// </summary>
	public bool IsCurse
	{
		get
		{
			return this._isCurse;
		}
	}
	/// <summary>
	/// True when the player cannot take the item off; it blocks the removal and keeps the menu
	/// undecided.
	/// </summary>
	public bool IsNotRemove
	{
		get
		{
			return this._isNotRemove;
		}
	}
	private void PlayCurseSound()
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		dq_sound.CurseMePlay(scene);
	}
	/// <summary>
	/// Holds -1 until SetCurseMessage chooses a message number.
	/// </summary>
	private int _curseMsgNo = -1;
	/// <summary>
	/// The message number depends on whether the item was being equipped and whether the unit id is
	/// 0. The item name and the item tag (item number plus 10000) go into tag slot 0. The screen is
	/// captured, the background faded and tweens paused. _isDispCurseEnd is reset so
	/// DisplayCurseMessage opens the window once.
	/// </summary>
	private void SetCurseMessage(int unitId, bool equip, int itemNo)
	{
		if (equip)
		{
			if (unitId == 0)
			{
				this._curseMsgNo = 1048;
			}
			else
			{
				this._curseMsgNo = 1236;
			}
		}
		else
		{
			this._curseMsgNo = 1233;
		}
		MessageWindowUtility.SetTagString(0, MsgUtility.GetNameStringForItem(itemNo));
		MessageWindowUtility.SetTagItem(0, 10000 + itemNo);
		this._isDispCurseEnd = false;
		App.captureNGUI.Enable(App.cameraManager.GetActiveUnityCamera(), false);
		MessageWindowUtility.FadeBg(false, null);
		this._tweenPauser.SetPauseAutoSearch(true);
	}
	/// <summary>
	/// Meant to be polled. It opens the window only while a curse is pending, after the curse sound
	/// has finished, and only once per SetCurseMessage. The close delegate undoes the setup in
	/// reverse and re-enables input.
	/// </summary>
	public void DisplayCurseMessage()
	{
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		if (this._isCurse && !dq_sound.CurseSePlayNow(scene) && !this._isDispCurseEnd)
		{
			dq_sound.CurseMeEnd(scene);
			MessageWindowUtility.Open(this._curseMsgNo, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
			MessageWindowUtility.SetCloseDelegate(delegate
			{
				MessageWindowUtility.FadeBg(true, null);
				this._tweenPauser.Revert();
				App.captureNGUI.Disable();
				this._isCurse = false;
				this.LabelWindow.SetUseButtonCollider(true);
				this.LabelWindow.SetItemListCollider(true);
			});
			this._isDispCurseEnd = true;
		}
	}
	private bool _isCurse;
	private bool _isNotRemove;
	private bool _isDispCurseEnd;
	/// <summary>
	/// Both curse flags are computed before anything changes. If the slot type already holds a
	/// cursed item, the call becomes an unequip with both flags set, and listItemsOption becomes
	/// that equipped item, so the message names it. Unequip transitions state even when the removal
	/// was blocked. Equipment assets are reloaded inside a pushed Default asset group, which is
	/// popped afterward.
	/// </summary>
	private void EquipOrUnequip(bool equip)
	{
		CUserData userData = dq_main.SaveData.UserData;
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(this.PlayerOrder);
		int listItemsOption = this.itemListItem.GetListItemsOption();
		int equip_type = user_param.equip_type_convert2(listItemsOption);
		this._isCurse = dq_menu_sub.IsCheckItemCurse(dq_menu_sub.CHK_CURSE.ITEMONLY, unitIDByOrder, listItemsOption);
		this._isNotRemove = dq_menu_sub.IsCheckItemCurse(dq_menu_sub.CHK_CURSE.PLAYER, unitIDByOrder, listItemsOption);
		if (user_param.NowCurseEquip(unitIDByOrder, (EQUIP_ITEM)equip_type, 0) != 0)
		{
			equip = false;
			this._isCurse = true;
			this._isNotRemove = true;
			listItemsOption = userData.GetNowEquipNo(unitIDByOrder, equip_type);
		}
		// This position combines the circular manager's current panel index with the selected
		// button, not the logical page used in PresetForUse.
		int slot_index = this.circularManager.currentPanelIndex * this.ItemNumInPage + this.CurrentAreaItemPanel.selectBtnIndex;
		if (equip)
		{
			userData.EquipItem(unitIDByOrder, slot_index);
			BattleGUIMenu.Get().Process.CheckChangeEquip((EQUIP_ITEM)equip_type);
			StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().ToEquip();
		}
		else
		{
			if (!this._isNotRemove)
			{
				this._isCurse = false;
				userData.RemoveEquip(unitIDByOrder, slot_index, 1);
				BattleGUIMenu.Get().Process.CheckChangeEquip((EQUIP_ITEM)equip_type);
			}
			StateFlowBaseTemplate<BattleCommandMenuTool, BattleCommandMenuToolStatus>.Get().ToUnequip();
		}
		if (this._isCurse)
		{
			this.PlayCurseSound();
			this.SetCurseMessage(unitIDByOrder, equip, listItemsOption);
		}
		StateFlowBaseTemplate<BattleTopMenu_V2, BattleTopMenu_V2Status>.Get().characterTab.UpdateLvHpMp(this.PlayerOrder);
		App.assetManager.PushGroup(AssetManager.Group.Default);
		dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(unitIDByOrder);
		dq_mainchara.EquipListMan.LoadCheck(scene, charaInfoPtrScene.scene_id, (mgCStack)(object)dq_menu.GetCmdEnvInfo().getStack(), true, true);
		App.assetManager.PopGroup();
	}
	/// <summary>
	/// Runs only for a valid selection with a nonzero item. The checks are ordered: non-equippable
	/// items, equipped items, items this character can equip, and items it cannot. The last two
	/// conditions are complements, so one of the four branches applies. Each branch writes both the
	/// list and party-select messages.
	/// </summary>
	protected override void SetDescriptionText()
	{
		if (this.itemListItem.IsValidSelect())
		{
			short listItemsOption = (short)this.itemListItem.GetListItemsOption();
			if (this.CanUse())
			{
				int unitIDByOrder = GUIUtility.GetUnitIDByOrder(this.PlayerOrder);
				if (itemdata.IsEnableEquipItem(listItemsOption) == 0)
				{
					DescriptionMsg.ItemPrecious(base.GetDescriptionCMessageList(), listItemsOption);
					DescriptionMsg.ItemPrecious(base.GetDescriptionCMessagePartySelect(), listItemsOption);
				}
				else if (ItemUtility.IsEquip(unitIDByOrder, this.GetIndexInAllPage()))
				{
					DescriptionMsg.ItemHaveEquip(base.GetDescriptionCMessageList(), listItemsOption, unitIDByOrder);
					DescriptionMsg.ItemHaveEquip(base.GetDescriptionCMessagePartySelect(), listItemsOption, unitIDByOrder);
				}
				else if (itemdata.CheckEquipItemChara(listItemsOption, unitIDByOrder) != 0)
				{
					DescriptionMsg.ItemHaveCanEquip(base.GetDescriptionCMessageList(), listItemsOption, unitIDByOrder);
					DescriptionMsg.ItemHaveCanEquip(base.GetDescriptionCMessagePartySelect(), listItemsOption, unitIDByOrder);
				}
				else if (itemdata.CheckEquipItemChara(listItemsOption, unitIDByOrder) == 0)
				{
					DescriptionMsg.ItemHaveCanNotEquip(base.GetDescriptionCMessageList(), listItemsOption);
					DescriptionMsg.ItemHaveCanNotEquip(base.GetDescriptionCMessagePartySelect(), listItemsOption);
				}
			}
		}
	}
	/// <summary>
	/// Buttons are reset before each style is applied. Invoke entry 0 is the single-button slot;
	/// entries 1 and 2 form the two-button pair. Handlers are bound by method-name strings, so the
	/// Press methods must keep these names.
	/// </summary>
	protected override void SetButtonStyle()
	{
		if (this.itemListItem.IsValidSelect())
		{
			BattleListButtons.DescStyle buttonStyle = this.GetButtonStyle(this.PlayerOrder, this.GetIndexInAllPage());
			this._buttons.ResetDisp();
			switch (buttonStyle)
			{
			case BattleListButtons.DescStyle.None:
				this._buttons.SetDecideButtonArrangement(BattleListButtons.Style.None);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[0].gameObject, false);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[1].gameObject, false);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[2].gameObject, false);
				break;
			case BattleListButtons.DescStyle.Use:
			{
				this._buttons.SetDecideButtonArrangement(BattleListButtons.Style.Button1);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[0].gameObject, true);
				UILabel label = this.PrefabChildTag[2].textList[0];
				this.LabelWindow.SetLabelTextListAndChara(label, 60300);
				UIButtonInvoke.SetInvokeParameter(this.PrefabChildTag[2].setInvokeList[0], this, "PressButtonUse", 0f);
				break;
			}
			case BattleListButtons.DescStyle.Equip_Use:
			{
				this._buttons.SetDecideButtonArrangement(BattleListButtons.Style.Button2);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[1].gameObject, true);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[2].gameObject, true);
				UILabel label2 = this.PrefabChildTag[2].textList[1];
				UILabel label3 = this.PrefabChildTag[2].textList[2];
				this.LabelWindow.SetLabelTextListAndChara(label2, 60300);
				this.LabelWindow.SetLabelTextListAndChara(label3, 60301);
				UIButtonInvoke.SetInvokeParameter(this.PrefabChildTag[2].setInvokeList[1], this, "PressButtonUse", 0f);
				UIButtonInvoke.SetInvokeParameter(this.PrefabChildTag[2].setInvokeList[2], this, "PressButtonEquip", 0f);
				break;
			}
			case BattleListButtons.DescStyle.Unequip_Use:
			{
				this._buttons.SetDecideButtonArrangement(BattleListButtons.Style.Button2);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[1].gameObject, true);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[2].gameObject, true);
				UILabel label4 = this.PrefabChildTag[2].textList[1];
				UILabel label5 = this.PrefabChildTag[2].textList[2];
				this.LabelWindow.SetLabelTextListAndChara(label4, 60300);
				this.LabelWindow.SetLabelTextListAndChara(label5, 60302);
				UIButtonInvoke.SetInvokeParameter(this.PrefabChildTag[2].setInvokeList[1], this, "PressButtonUse", 0f);
				UIButtonInvoke.SetInvokeParameter(this.PrefabChildTag[2].setInvokeList[2], this, "PressButtonUnequip", 0f);
				break;
			}
			case BattleListButtons.DescStyle.Pray:
			{
				this._buttons.SetDecideButtonArrangement(BattleListButtons.Style.Button1);
				GUIUtility.SetActiveRecursively(this.PrefabChildTag[2].setInvokeList[0].gameObject, true);
				UILabel label6 = this.PrefabChildTag[2].textList[0];
				this.LabelWindow.SetLabelTextListAndChara(label6, 60315);
				UIButtonInvoke.SetInvokeParameter(this.PrefabChildTag[2].setInvokeList[0], this, "PressButtonPray", 0f);
				break;
			}
			}
			// An entry with option 0 keeps its layout, but button 1 is greyed out.
			if (!this.CanUse())
			{
				this._buttons.DisableDisp(BattleListButtons.No._1);
			}
		}
	}
	/// <summary>
	/// The check order matters. An empty slot (item 0) gives None. Pray is checked before any equip
	/// rule. An item this character cannot equip gives Use. An item already equipped
	/// (CheckEquipListNo is 1) gives Unequip_Use, and anything else gives Equip_Use.
	/// </summary>
	private BattleListButtons.DescStyle GetButtonStyle(int playerIndex, int carryItemIndex)
	{
		short playerCarryItem = GUIUtility.GetPlayerCarryItem(playerIndex, carryItemIndex);
		if (playerCarryItem == 0)
		{
			return BattleListButtons.DescStyle.None;
		}
		int unitIDByOrder = GUIUtility.GetUnitIDByOrder(playerIndex);
		if (battle_cmd.IsPrayActionCondition(playerCarryItem))
		{
			return BattleListButtons.DescStyle.Pray;
		}
		if (itemdata.CheckEquipItemChara(playerCarryItem, unitIDByOrder) == 0)
		{
			return BattleListButtons.DescStyle.Use;
		}
		if (dq_main.SaveData.UserData.CheckEquipListNo(unitIDByOrder, carryItemIndex) == 1)
		{
			return BattleListButtons.DescStyle.Unequip_Use;
		}
		return BattleListButtons.DescStyle.Equip_Use;
	}
	/// <summary>
	/// The list option is the item number; 0 means the entry holds no item.
	/// </summary>
	private bool CanUse()
	{
		short listItemsOption = (short)this.itemListItem.GetListItemsOption();
		return listItemsOption != 0;
	}
	/// <summary>
	/// Only items passing this test go through CheckCanUseCheese in PressButtonUse.
	/// </summary>
	private bool IsCheese(short itemNo)
	{
		return itemdata.GetItemType2(itemNo) == 28;
	}
	/// <summary>
	/// It fails first when one cheese cannot be consumed, and otherwise when the user is not unit
	/// 0. On failure, a click message opens with the same capture, fade and pause setup as the
	/// curse message, but input colliders are left as they are.
	/// </summary>
	private bool CheckCanUseCheese()
	{
		bool can_use = true;
		int val = 0;
		if (!dq_battle_cond.btlConditionMan.CanConsumeCheese(1))
		{
			val = 1080;
			can_use = false;
		}
		else if (GUIUtility.GetUnitIDByOrder(this.PlayerOrder) != 0)
		{
			val = 1081;
			can_use = false;
		}
		if (!can_use)
		{
			App.captureNGUI.Enable(App.cameraManager.GetActiveUnityCamera(), false);
			MessageWindowUtility.Open(val, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
			MessageWindowUtility.FadeBg(false, null);
			this._tweenPauser.SetPauseAutoSearch(true);
			MessageWindowUtility.SetCloseDelegate(delegate
			{
				MessageWindowUtility.FadeBg(true, null);
				this._tweenPauser.Revert();
				App.captureNGUI.Disable();
			});
		}
		return can_use;
	}
	/// <summary>
	/// References are cleared only while leak measuring is on; base.Dispose runs in both cases.
	/// </summary>
	public override void Dispose()
	{
		if (UIDebug.IsMeasuresMemoryLeak)
		{
			this._buttons = null;
			this._partySelect = null;
			this._itemListPage = null;
			this._tweenPauser = null;
			this._recordLastCursor = null;
		}
		base.Dispose();
	}
}
