/// <summary>
/// Runs the field tool menu's item list, which shows either the party bag or one member's items,
/// with tabs, pages, a sort button and a party target selector. Init must run first: it fetches the
/// shared cursor record `recordLastCursor` from `FieldMenuResidentCursorRecordBuffer` and wires the
/// prefab children, panels, tabs and page callbacks. ChangeList restores the saved tab and calls
/// SetItemList. SetItemList builds the page data, settles the cursor page and index from the
/// record's `changeTab` style, fills the panel and restores the cursor. When a page move at either
/// end of the list cannot go further, it switches tabs instead.
/// </summary>
public class FieldToolCommonItemWindows : CommonItemWindow
{
	/// <summary>
	/// Init stores this value as the record's `type`.
	/// </summary>
	public const int TYPE_TOOL_PARTYBAG = 1921;

	public ToolPartyBagTabedCursorRecordData recordLastCursor;

	/// <summary>
	/// A 4×3×2 table read only through GetButtonSettingIndex, so x must be 0–3, y 0–2 and z 0–1, or
	/// the array access throws.
	/// </summary>
	private int[,,] toolBtnSettingIndex = new int[,,]
	{
		{
			{
				0,
				0
			},
			{
				0,
				0
			},
			{
				0,
				0
			}
		},
		{
			{
				1,
				2
			},
			{
				0,
				0
			},
			{
				0,
				0
			}
		},
		{
			{
				2,
				0
			},
			{
				3,
				1
			},
			{
				0,
				0
			}
		},
		{
			{
				5,
				4
			},
			{
				4,
				3
			},
			{
				6,
				5
			}
		}
	};

	public override void Init()
	{
		// Registers the backup and restore delegates before the record is fetched and configured
		// below.
		InitCusrorRecord();
		// Slot 0 of the buffer is reused on every Init, but `id` and `type` are overwritten each
		// time.
		this.recordLastCursor = FieldMenuResidentCursorRecordBuffer.Get().GetToolPartyBagTabedCursorRecordData(0);
		this.recordLastCursor.id = 0;
		this.recordLastCursor.type = TYPE_TOOL_PARTYBAG;
		this.ResetShowDescriptionInfo();
		this.ResetShowButtonsInfo();
		this.ResetShowCharacterInfo();
		this.isPageNoItem = false;
		this.ResetLastTouchListItem();
		// Child 1 holds the use buttons whose texts and invokes are wired at the end of Init;
		// child 2 becomes the selector's target button.
		this.useButtonChild = this.windowPrefabTag.prefabChildList[1];
		this.sortItemButtonObj = null;
		// The 480-entry buffer is the work area ApplyItemListForBag fills for the selected tab.
		this.narrowDownItemBuf = ItemUtility.DimCreate(480);
		this.InitFontColorByRate();
		this.CreateToolMethod();
		this.InitItemList(this.windowPrefabTag.circularList[0], new UIAreaItemPanelRadioButton[]
		{
			this.windowPrefabTag.areaItemPanelList[0],
			this.windowPrefabTag.areaItemPanelList[1]
		});
		// Panel 0 of the two passed to InitItemList is the one every list rebuild draws into.
		this.ChangeCurrentUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
		this.InitDisplayTagIndex();
		this.InitSortItemButton();
		this.CreatePartyPlayerTargetSelector();
		this.partyPlayerTargetSelector.SetUseTargetButton(this.windowPrefabTag.prefabChildList[2], this, FieldTool.Get(), "ToUseMessage");
		this.InitItemBagTab();
		this.SetButtonSettingTargetList(this.useButtonChild.textList, this.useButtonChild.setInvokeList);
		// Ordinary page moves go to the base page handlers; at the first or last page, the NoMove
		// delegates switch tabs instead.
		base.circularManager.SetDelegateWhenMoveBack(new WhenChangePage(base.SetPageBack));
		base.circularManager.SetDelegateWhenMoveForward(new WhenChangePage(base.SetPageNext));
		base.circularManager.SetDelegateWhenNoMoveBack(new WhenChangePage(this.SetTabBack));
		base.circularManager.SetDelegateWhenNoMoveForward(new WhenChangePage(this.SetTabNext));
		base.EnableActionCommandHistroy(true);
		// The action cursor record comes from a separate slot of the same buffer.
		CursorRecordData cursorRecordData = FieldMenuResidentCursorRecordBuffer.Get().GetCursorRecordData(0);
		base.SetActionCursorRecordData(cursorRecordData);
	}

	public override void ChangeList(int charIndex)
	{
		// The record is installed first so that GetLastCursorRecordData reads back this same
		// object.
		base.SetCursorRecordData(this.recordLastCursor);
		int tabIndex = 0;
		ToolPartyBagTabedCursorRecordData toolPartyBagTabedCursorRecordData = base.GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
		// An unset record leaves tab 0.
		if (toolPartyBagTabedCursorRecordData.IsSet())
		{
			tabIndex = toolPartyBagTabedCursorRecordData.GetTab();
		}
		// While the delegate is null, setting SelectIndex cannot call
		// CallBackChangeSelectTabIndex, so the list is built once, by SetItemList below.
		this.tabCtrl.ChangeSelectTabMethod = null;
		this.tabCtrl.SelectIndex = tabIndex;
		this.tabCtrl.ChangeSelectTabMethod = new TabControl.ChangeSelectTabDelegate(this.CallBackChangeSelectTabIndex);
		this.selectTabIndex = tabIndex;
		this.SetItemList(charIndex);
		base.SettingItemPanelFirst();
	}

	/// <summary>The party order of the member whose items the list shows, or the bag's index.</summary>
	public int ListOrder { get; private set; } = GUIUtility.BAG_INDEX;

	public override void SetItemList(int charIndex)
	{
		base.SetCursorRecordData(this.recordLastCursor);
		// GetButtonStyle passes this value to GetToolButtonStyle.
		this.ListOrder = charIndex;
		// The bag list is split into pages of 6 items for the selected tab's item type; a member's
		// list is his twelve places (equipped ones marked), 6 a page, or those he can equip.
		bool bag = GUIUtility.IsBagIndex(charIndex);
		this.listPageData = bag ? this.utility.ApplyItemListForBag(this.narrowDownItemBuf, 6, this.tabCtrl.GetTabITEMTYPEInfo(this.SelectTabIndex))
			: this.utility.ApplyItemList(charIndex, 6, FieldTool.Get().EquipList);
		// The page count must reach the circular manager before its reset and page-number setup.
		base.circularManager.SetLogicalPageNum(this.listPageData.totalPageNum);
		base.circularManager.ResetPageManager(true, true);
		base.circularManager.InitPageNum(new PageCounter.ControlOtherDelegate(this.SetDispSortItemButton), PageCounter.PageNumberDisp.Text, new PageCounter.IsEnableDispDelegate(this.IsEnableDispPageChanger), new PageCounter.PageCounterActiveObjectDelegate(base.PageCounterActiveObject));
		PartyBagListPage partyBagListPage = new PartyBagListPage();
		// The bag uses `partyBagListPage`; a member uses the equipable-item page when `EquipList`
		// is set, otherwise `ToolItemListPage`. `partyBagListPage` still does the cursor work in
		// every case.
		AbstractGetSetListPage listPage = bag ? partyBagListPage
			: FieldTool.Get().EquipList ? new CharacterEquipableItemNoTouchEmptyListPage() : new ToolItemListPage();
		// The window link is only needed during the cursor decisions and is cleared again at the
		// end of the method.
		partyBagListPage.SetGUIWindow(this);
		ToolPartyBagTabedCursorRecordData lastCursorRecordData = base.GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
		if (!lastCursorRecordData.IsSet())
		{
			switch (lastCursorRecordData.changeTab)
			{
			// PageBack opens the last page at cursor 0. With totalPageNum 3 the record becomes
			// page 2, cursor 0; with 0 pages it becomes page -1, cursor -1, which
			// RestoreCursorAndActiveFirstButtonOnList ignores.
			case ToolPartyBagTabedCursorRecordData.TabSetStyle.PageBack:
			{
				int cursorIndex = 0;
				int lastPage = (this.listPageData.totalPageNum - 1);
				if (lastPage < 0)
				{
					cursorIndex = -1;
				}
				lastCursorRecordData.Set(lastPage, cursorIndex);
				break;
			}
			// PageNext and every other style let the list page choose the starting position.
			case ToolPartyBagTabedCursorRecordData.TabSetStyle.PageNext:
				partyBagListPage.DecideInitialCursorPosition(this.listPageData, lastCursorRecordData);
				break;
			default:
				partyBagListPage.DecideInitialCursorPosition(this.listPageData, lastCursorRecordData);
				break;
			}
			// Clearing the style makes it apply to one rebuild only.
			lastCursorRecordData.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
			lastCursorRecordData.Dump();
		}
		else
		{
			// Searches the new pages for `lastSelectItem`, which PressSortItem records; if it is
			// missing, the cursor falls back to page 0, index 0.
			if (lastCursorRecordData.changeTab == ToolPartyBagTabedCursorRecordData.TabSetStyle.FollowLastSelectItem)
			{
				int cursorPage = 0;
				int cursorIndex = 0;
				if (!partyBagListPage.SearchItemInList(ref cursorPage, ref cursorIndex, this.listPageData, this.lastSelectItem))
				{
					UIDebug.Log("SearchItemInList:not found.");
					cursorPage = 0;
					cursorIndex = 0;
				}
				lastCursorRecordData.Set(cursorPage, cursorIndex);
				UIDebug.Log("->Page" + cursorPage + ":" + cursorIndex);
			}
			else
			{
				// A nonzero result means the saved position does not fit the new data; it is
				// corrected if possible, otherwise the record is reset.
				int errType = partyBagListPage.CheckCursorPosition(this.listPageData, lastCursorRecordData);
				if (errType != 0)
				{
					UIDebug.Log("CusorData is invald.");
					lastCursorRecordData.Dump();
					if (!partyBagListPage.CorrectCursorPosition(errType, this.listPageData, lastCursorRecordData))
					{
						lastCursorRecordData.Reset();
					}
					lastCursorRecordData.Dump();
				}
			}
			lastCursorRecordData.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
		}
		base.ChangeCurrentUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
		this.itemListItem.SetUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
		// Fills panel 0 with the record's page. SetNoItemPageForBag handles a blank page, and the
		// returned flag tells SetSelectTabIndexInner whether the page is empty.
		this.isPageNoItem = listPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, lastCursorRecordData.GetPage(), new AbstractGetSetListPage.SetBlankPage(this.SetNoItemPageForBag));
		// The cursor is restored only after the panel holds the page's items.
		this.RestoreCursor(lastCursorRecordData.GetCursor());
		base.circularManager.SetPageNum();
		this.SetButtonStyle();
		this.SetDescriptionText();
		this.ResetFontColorByRate();
		// Circular page 0 restarts on the record's page so the visible page matches the cursor.
		base.circularManager.RestartInitialPanel(base.circularManager.GetCircularPage(0), lastCursorRecordData.GetPage());
		partyBagListPage.SetGUIWindow(null);
	}

	private void SetNoItemPageForBag(bool sw, int pageNo)
	{
		// When true, the list's second label shows the empty-bag message; when false, it is
		// cleared.
		if (sw)
		{
			// With no item in the bag (CountNumChara(4) counts the items of holder 4, the bag), type -1 is passed so the empty-bag
			// message is the general one instead of the one for the selected tab.
			int bagNum = dq_main.SaveData.UserData.CountNumChara(4);
			int item_TYPE;
			if (bagNum == 0)
			{
				item_TYPE = -1;
			}
			else
			{
				item_TYPE = this.SelectTabIndex;
			}
			int msgIDPartyBagIsEmpty = MsgUtility.GetMsgIDPartyBagIsEmpty(item_TYPE);
			LabelMsgDic.SetText(this.child02ItemList.textList[1], msgIDPartyBagIsEmpty);
			// Touch info is cleared so no stale item stays touched on the empty page.
			this.itemListItem.areaItemPanel.ClearTouchInfo();
		}
		else
		{
			this.child02ItemList.textList[1].text = string.Empty;
		}
	}

	public override void EnableList(bool sw)
	{
		base.EnableList(sw);
		// Tab touches follow the list's enabled state.
		this.tabCtrl.EnableTouchTab(sw);
	}

	protected override void ActiveItemItem()
	{
		base.ActiveItemItem();
		FieldTool.Get().SettingActiveListTouch();
		this.SetDescriptionText();
	}

	private void SetDescriptionItemBag(UILabel label)
	{
		// The carried item's ID is narrowed to short for the item data and message calls.
		short itemId = (short)base.GetSelectedCarryItemID();
		CMessage cmessage = DescriptionMsg.AddLabel(label);
		// A result of 0 selects the precious-item text; any other value selects the normal bag
		// text.
		if (itemdata.IsEnableEquipItem(itemId) == 0)
		{
			DescriptionMsg.ItemPrecious(cmessage, itemId);
		}
		else
		{
			DescriptionMsg.ItemInBag(cmessage, itemId);
		}
	}

	protected override void SetDescriptionText()
	{
		this.SetDescriptionItemBag(this.descriptionText);
		if (FieldTool.Get().partySelect != null)
		{
			// The party selector reuses this method, so its description follows the same rule.
			FieldTool.Get().partySelect.DescriptionSetMethod = new PartySelect.DescriptionDelegate(this.SetDescriptionItemBag);
		}
	}

	protected override int GetButtonStyle(ref ToolMethod.ButtonType[] setButtons)
	{
		return this.toolMethod.GetToolButtonStyle(this.ListOrder, base.GetSelectedCarryItemInsideIndex(), ref setButtons);
	}

	protected override void SetButtonArrangement(int bstyle)
	{
		// Styles 1, 2 and 3 pass true to tween 2, 3 or 4 respectively and false to the other two;
		// any other style leaves the tweens untouched.
		switch (bstyle)
		{
		case 1:
			this.useButtonChild.tweenList[2].Play(true);
			this.useButtonChild.tweenList[3].Play(false);
			this.useButtonChild.tweenList[4].Play(false);
			break;
		case 2:
			this.useButtonChild.tweenList[2].Play(false);
			this.useButtonChild.tweenList[3].Play(true);
			this.useButtonChild.tweenList[4].Play(false);
			break;
		case 3:
			this.useButtonChild.tweenList[2].Play(false);
			this.useButtonChild.tweenList[3].Play(false);
			this.useButtonChild.tweenList[4].Play(true);
			break;
		}
	}

	protected override int GetButtonSettingIndex(int x, int y, int z)
	{
		return this.toolBtnSettingIndex[x, y, z];
	}

	protected override void SetSelectTabIndexInner()
	{
		// Rebuilds with index 4, the same holder number CountNumChara(4) uses for the bag, then
		// picks one of three panel states.
		this.SetItemList(4);
		UIDebug.Log("Index:" + this.areaItemPanel.selectBtnIndex);
		if (this.isPageNoItem)
		{
			base.SettingItemPanelDefault();
			this.areaItemPanel.SetAllFalseColor();
		}
		else if (base.IsTouchListItem())
		{
			this.SetButtonStyle();
			this.ShowDescriptionWindow(true);
			this.ShowCharacterWindow(false);
			this.ShowButtonsWindow(true);
			this.RestoreLastIndex(true, true);
		}
		else
		{
			base.SettingItemPanelWhenTabChange();
		}
	}

	private void PressSortItem()
	{
		UIDebug.Log("PressSortItem:FieldToolCommonItemWindows");
		// The selected item is saved before sorting so that a later FollowLastSelectItem rebuild
		// can find it again.
		this.lastSelectItem = base.GetSelectedCarryItemID();
		FieldTool.Get().InvokeFieldTool(FieldMenuCommand.Sub.Sort);
	}

	public override void InitCusrorRecord()
	{
		// Only backup and restore delegates are given; the middle delegate is null.
		base.cursorRecordList.InitCusrorRecord(new CursorRecordBase.BackupCursorDelegate(this.BackupCursorOnList), null, new CursorRecordBase.RestoreCursorDelegate(this.RestoreCursorAndActiveFirstButtonOnList));
	}

	protected void RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
	{
		// A negative cursor, such as the -1 from an empty PageBack, leaves the panel unchanged.
		if (lastCursor >= 0)
		{
			this.areaItemPanel.selectBtnIndex = lastCursor;
			this.areaItemPanel.SetFirstActiveRadioButton(this.areaItemPanel.selectBtnIndex);
			// The first-active button is taken from the same index, so `lastCursor` must be within
			// `listItems`.
			this.areaItemPanel.activeFirstButton = this.areaItemPanel.listItems[this.areaItemPanel.selectBtnIndex];
			if (base.IsTouchListItem())
			{
				this.areaItemPanel.SetNowTouchButtonFromOutside(this.areaItemPanel.selectBtnIndex);
			}
		}
	}
}
