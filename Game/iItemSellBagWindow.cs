/*
 * Shop sell window that lists party-bag items, six to a page, split by item-type tabs. SetItemList
 * fills narrowDownItemBuf for the selected tab and places the cursor through a ShopSellBagListPage
 * helper. It stores that cursor in recordLastCursor, one record shared by all tabs.
 * abSetEnableItemPage writes a sellable flag per item into mButtonEnable at index page*6+row;
 * ActiveItemItem, TwiceTapItem and abEnableObjectOther read that flag to decide whether the sell
 * button is usable. The sell button and a double tap only raise a flag, which is read through
 * IsPressSellBtn and cleared by ClearSellBtn or Open.
 */
using UnityEngine;

public class iItemSellBagWindow : ShopPartyBagWindow
{
	/// <summary>
	/// Rows per page, used to turn a page and row into a buffer index: page 2, row 3 gives 2*6+3 =
	/// 15.
	/// </summary>
	public const int ITEM_NUM_PAR_PAGE	= 6;
	/// <summary>
	/// Method name the sell button invokes by reflection-style lookup, so it must match
	/// PressSellBtn exactly.
	/// </summary>
	private const string BUTTON_INVOKE_FANC = "PressSellBtn";
	public const int TYPE_SHOP_PARTYBAG = 1980;
	private const int sellBtnLable = 2;

	private PrefabChildTag mpChildTagButton;
	/// <summary>
	/// Sellable flag per listed item, sized to match narrowDownItemBuf so one flat index is valid
	/// in both.
	/// </summary>
	private bool[] mButtonEnable;
	private bool pressSellBtn;
	/// <summary>
	/// Selection row saved before a page switch; -1 means nothing was selected, which makes the new
	/// page show the default empty panel.
	/// </summary>
	private int mLastIndex;

	/// <summary>
	/// Cursor record shared by every tab; it persists across Init calls, so reopening returns to
	/// the last page and row.
	/// </summary>
	public ToolPartyBagTabedCursorRecordData recordLastCursor;

	public bool IsListFirstActive()
	{
		return IsTouchListItem();
	}

	public void ListFirstActive()
	{
		SetLastTouchListItem( 0 );
	}

	public override void Init()
	{
		isPageNoItem = false;
		ResetLastTouchListItem();
		InitCusrorRecord();
		// Built only when absent, so an existing record keeps its position.
		if (recordLastCursor == null)
		{
			recordLastCursor = new ToolPartyBagTabedCursorRecordData();
			recordLastCursor.id = 0;
			recordLastCursor.type = TYPE_SHOP_PARTYBAG;
		}
		mpChildTagButton = windowPrefabTag.prefabChildList[1];

		// Both buffers hold 480 entries and are indexed identically.
		narrowDownItemBuf = ItemUtility.DimCreate(480);
		mButtonEnable = new bool[480];

		// The two area panels act as the physical pages that the circular list alternates between.
		InitItemList(windowPrefabTag.circularList[0],new UIAreaItemPanelRadioButton[]{windowPrefabTag.areaItemPanelList[0],windowPrefabTag.areaItemPanelList[1]});
		InitItemBagTab();
		base.ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		InitDisplayTagIndex();

		UnityEngine.GameObject invokeObject = windowPrefabTag.setInvokeList[2].gameObject;
		GUIUtility.SetActiveRecursively(invokeObject, false);

		mpChildTagButton.textList[1].text = MessageManager.GetCommonMsgBody(60312, true);
		mpChildTagButton.tweenList[2].Play(true);

		UnityEngine.GameObject sellButton = mpChildTagButton.setInvokeList[2].gameObject;
		UIRadioButton radio = sellButton.GetComponent<UIRadioButton>();
		radio.Value = true;
		// Binds the sell button to PressSellBtn by name.
		UIButtonInvoke.SetInvokeParameter(mpChildTagButton.setInvokeList[2], this, BUTTON_INVOKE_FANC, 0f);

		// Paging past the first or last page switches to the previous or next tab instead.
		circularManager.SetDelegateWhenMoveBack( this.SetPageBack );
		circularManager.SetDelegateWhenMoveForward( this.SetPageNext );
		circularManager.SetDelegateWhenNoMoveBack( this.SetTabBack );
		circularManager.SetDelegateWhenNoMoveForward( this.SetTabNext );

		CreateInner();
	}

	public override void ChangeList(int charIndex)
	{
		// The tab comes from the cursor record and falls back to tab 0 when the record is not set.
		SetCursorRecordData( recordLastCursor );
		int tab = 0;
		ToolPartyBagTabedCursorRecordData cur = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
		if (cur.IsSet())
		{
			tab = cur.GetTab();
		}
		// The tab delegate is detached while SelectIndex is assigned and then reattached, so this
		// assignment does not run CallBackChangeSelectTabIndex.
		tabCtrl.ChangeSelectTabMethod = null;
		tabCtrl.SelectIndex = tab;
		tabCtrl.ChangeSelectTabMethod = new TabControl.ChangeSelectTabDelegate(this.CallBackChangeSelectTabIndex);
		selectTabIndex = tab;

		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		SetItemList (charIndex);
		// A row is re-selected only when a selection exists, at least one page exists, and touch
		// listing is active; otherwise the description and buttons are hidden.
		if (areaItemPanel.selectBtnIndex != -1 && listPageData.totalPageNum > 0 && IsTouchListItem()) {
			SelectBtn (areaItemPanel.selectBtnIndex);
		} else {
			SettingItemPanelDefault ();
		}
	}

	public override void SetItemList(int charIndex)
	{
		SetCursorRecordData( recordLastCursor );
		// A player index never builds a list here; only the record is attached before returning.
		if (GUIUtility.IsPlayerIndex( charIndex))
		{
			return;
		}

		// Fills narrowDownItemBuf with the current tab's item type, six per page.
		listPageData = mSLUtility.ApplyItemListForShopBag(narrowDownItemBuf, ITEM_NUM_PAR_PAGE, tabCtrl.GetTabITEMTYPEInfo(SelectTabIndex));
		circularManager.SetLogicalPageNum(listPageData.totalPageNum);
		circularManager.ResetPageManager(true,true);

		circularManager.InitPageNum(
			null,
			PageCounter.PageNumberDisp.Text,
			new PageCounter.IsEnableDispDelegate(IsEnableDispPageChanger),
			new PageCounter.PageCounterActiveObjectDelegate(PageCounterActiveObject)
			);

		ShopSellBagListPage g = new ShopSellBagListPage();
		g.SetGUIWindow(this);

		ToolPartyBagTabedCursorRecordData cur = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
		cur.Dump();

		// With an unset record, a tab change made by paging back puts the cursor on the last page:
		// with 3 pages that is cur.Set(2, 0). Any other case lets the helper choose the position.
		if( !cur.IsSet() )
		{
			switch (cur.changeTab)
			{
			case ToolPartyBagTabedCursorRecordData.TabSetStyle.PageBack:
				cur.Set(listPageData.totalPageNum - 1, 0);
				break;
			default:
				g.DecideInitialCursorPosition( listPageData, cur);
				break;
			}
			// changeTab is cleared so the next rebuild does not repeat the page-back placement.
			cur.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
			cur.Dump();
		}
		else
		{
			// A stored cursor is checked against the new list. A nonzero error triggers
			// correction, and if correction fails the record is reset.
			int errType = g.CheckCursorPosition( listPageData, cur);
			if( errType != 0)
			{
				UIDebug.Log( "CusorData is invald.");
				cur.Dump();
				if( !g.CorrectCursorPosition( errType,listPageData, cur))
				{
					cur.Reset();
				}
				cur.Dump();
			}
			cur.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
		}
		// The result feeds isPageNoItem, which SetSelectTabIndexInner uses to grey out an empty
		// page.
		isPageNoItem = g.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel,listPageData,cur.GetPage(),new AbstractGetSetListPage.SetBlankPage(SetNoItemPageForBag));

		RestoreCursor(cur.GetCursor());
		circularManager.SetPageNum();
		circularManager.RestartInitialPanel();
		circularManager.RestartInitialPanel( circularManager.GetCircularPage(0), cur.GetPage());
	}

	/// <summary>
	/// Callback from the page helper: sw true fills the blank-page text, false clears it.
	/// </summary>
	private void SetNoItemPageForBag(bool sw, int pageNo)
	{
		if (sw)
		{
			int charaNum = dq_main.SaveData.UserData.CountNumChara(4);
			int tabIndex;
			// When the count for kind 4 is zero, -1 is passed instead of the tab, so the empty-bag
			// message does not depend on the tab.
			if (charaNum == 0)
			{
				tabIndex = -1;
			}
			else
			{
				tabIndex = SelectTabIndex;
			}
			int msgID = MsgUtility.GetMsgIDPartyBagIsEmpty(tabIndex);
			LabelMsgDic.SetText(child02ItemList.textList[1], msgID);
			// Blanks the price text of all six rows, textList[3] through textList[8].
			for (int i = 0; i < ITEM_NUM_PAR_PAGE; i++)
			{
				ShopUtility.SetNullMoneyText(this, child02ItemList.textList[3 + i]);
			}
			itemListItem.areaItemPanel.ClearTouchInfo();
		}
		else
		{
			child02ItemList.textList[1].text = string.Empty;
		}
	}

	protected override void ActiveItemItem()
	{
		UIDebug.Log("iItemSellWindow ActiveItemItem");
		base.ActiveItemItem();
		// Flat item index, e.g. panel 1 with row 2 gives 1*6+2 = 8.
		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		abEnableObjectOther(mButtonEnable[itemListIndex]);
		SetDescriptionSellBag(descriptionText);
		ShowDescriptionWindow(true);
		ShowButtonsWindow(true);
	}

	protected override void TwiceTapItem()
	{
		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		// A double tap sells only when the selection is valid and the item is flagged sellable.
		if (itemListItem.IsValidSelect() && mButtonEnable[itemListIndex])
		{
			PressSellBtn();
		}
	}

	public override void SetPageOne(int current,int num,int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		SetPageOneBag(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
	}

	private void SetPageOneBag(int current,int num,int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		// Saved before the panel changes so the new page knows whether a selection existed.
		mLastIndex = areaItemPanel.selectBtnIndex;
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex],0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex],0);

		ShopSellBagListPage g = new ShopSellBagListPage();
		g.SetGUIWindow(this);
		g.SetUIAreaItemPanelFromListPageData (itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex, new AbstractGetSetListPage.SetBlankPage (SetNoItemPageForBag));

		// A page switch with an existing selection always moves it to row 0.
		if (mLastIndex != -1 && listPageData.totalPageNum > 0) {
			SelectBtn(0);
		} else {
			SettingItemPanelDefault ();
		}

		// The page object is forced active for the updates below, and its earlier active state is
		// restored at the end.
		UnityEngine.GameObject current2 = windowPrefabTag.circularList[0].GetCircularPage(setPhysicalPageIndex).gameObject;
		bool lastActive = current2.activeSelf;
		current2.SetActive(true);

		abSetEnableItemPage(currentLogicalPageIndex, itemListItem.areaItemPanel);

		RestartCursorBlinkAll();

		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		// Bounds check, because selectBtnIndex may be -1 when nothing is selected.
		if (0 <= itemListIndex && itemListIndex < mButtonEnable.Length) {
			abEnableObjectOther(mButtonEnable[itemListIndex]);
		}
		current2.SetActive(lastActive);
	}

	private void SelectBtn(int index)
	{
		areaItemPanel.selectBtnIndex = index;
		// In touch mode the item is activated, which shows the description and buttons; otherwise
		// only the cursor is backed up.
		if (IsTouchListItem())
		{
			ActiveItemItem();
		}
		else
		{
			BackupCursor( GetCurrentPageNo(), GetCurrentSelectIndex() );
		}
		areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
		areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
		areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
	}

	protected override void InitDisplayTagIndex()
	{
		descButtonTweener = mpChildTagButton.tweenList[1];
	}

	public override void SettingItemPanelDefault()
	{
		ShowDescriptionWindow(false);
		ShowButtonsWindow(false);
	}

	private void SetDescriptionSellBag(UILabel label)
	{
		ListDataOne shopListItem = GetListDataOne (circularManager.currentPanelIndex, areaItemPanel.selectBtnIndex);
		short itemNo = ( short)shopListItem.item_no;
		CMessage m = DescriptionMsg.AddLabel (label);
		// A result of 0 from IsEnableEquipItem shows the precious-item text; any other result
		// shows the in-bag text.
		if (itemdata.IsEnableEquipItem (itemNo) == 0) {
			DescriptionMsg.ItemPrecious (m, itemNo);
		} else {
			DescriptionMsg.ItemInBag (m, itemNo);
		}
	}

	protected override void CallBackChangeSelectTabIndex(int tabIndex)
	{
		SelectTabIndex = tabIndex;
		// The description is refreshed only when a selection exists and the list has pages;
		// otherwise the panels are hidden.
		if (areaItemPanel.selectButtonIndex != -1 && listPageData.totalPageNum > 0)
		{
			SetDescriptionSellBag(descriptionText);
			if (IsTouchListItem())
			{
				SelectBtn(areaItemPanel.selectButtonIndex);
				ShowDescriptionWindow(true);
				ShowButtonsWindow(true);
			}
		}
		else
		{
			SettingItemPanelDefault();
		}
	}

	protected override void SetSelectTabIndexInner()
	{
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		// Rebuilds the list for the new tab. An empty page hides the panels and greys every row,
		// while a filled page re-enables the list.
		SetItemList(4);
		if (isPageNoItem)
		{
			SettingItemPanelDefault();
			areaItemPanel.SetAllFalseColor();
		}
		else
		{
			SetEnable(true);
		}
	}

	public override void InitCusrorRecord()
	{
		cursorRecordList.InitCusrorRecord(new CursorRecordBase.BackupCursorDelegate(BackupCursorOnList), null, new CursorRecordBase.RestoreCursorDelegate(RestoreCursorAndActiveFirstButtonOnList));
	}

	protected void RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
	{
		// A negative cursor means no saved row and leaves the selection untouched.
		if (lastCursor >= 0)
		{
			areaItemPanel.selectBtnIndex = lastCursor;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
			areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
		}
	}

	public void ClearItemComment()
	{
		GetDescriptionTag(0).textList[0].text = string.Empty;
		GetPrefabChild(2).textList[0].text = string.Empty;
	}

	public void PressSellBtn()
	{
		pressSellBtn = true;
	}

	public bool IsPressSellBtn
	{
		get { return pressSellBtn; }
	}

	public void ClearSellBtn()
	{
		pressSellBtn = false;
	}

	public ShopListItemOne GetSelectShopListItemOne()
	{
		ListDataOne shopListItem = GetListDataOne(circularManager.currentPanelIndex, areaItemPanel.selectBtnIndex);
		return shopListItem as ShopListItemOne;
	}

	public override bool Open(int move_no = 0)
	{
		// move_no is ignored; the window always opens with move 0 after clearing any pending sell.
		pressSellBtn = false;
		TwichInfoClear();
		return base.Open(0);
	}

	/// <summary>
	/// For each row, index = page*lineNum + i (page 1 with 6 rows covers 6..11). An empty or
	/// out-of-range slot is hidden, and only row 0 stays enabled. An important item is visible but
	/// unsellable, and any other item is sellable. The return value counts visible rows.
	/// </summary>
	protected override int abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area)
	{
		UIDebug.Log("Bag_abSetEnableItemPage()" + page);
		int count = 0;
		if (area != null)
		{
			int lineNum = area.listItems.Length;
			for (int i = 0; i < lineNum; i++)
			{
				int index = page * lineNum + i;
				int itemNo;
				if (narrowDownItemBuf != null && page >= 0 && 0 <= index && index < narrowDownItemBuf.Length)
				{
					itemNo = narrowDownItemBuf[index].item_no;
					// Loads sItemInfo for this item so the IsImportant test below reads the right
					// data.
					nameShop.sItemInfo.GetInfo(itemNo, false);
				}
				else
				{
					itemNo = 0;
				}
				bool enable;
				bool visible;
				if (itemNo == 0)
				{
					enable = i <= 0;
					visible = false;
				}
				else if (nameShop.sItemInfo.IsImportant)
				{
					enable = false;
					visible = true;
					count++;
				}
				else
				{
					enable = true;
					visible = true;
					count++;
				}
				SetEnableListLine(area, i, enable, visible);
				if (0 <= index && index < mButtonEnable.Length)
				{
					mButtonEnable[index] = enable;
				}
			}
		}
		return count;
	}

	protected override void abEnableObjectOther(bool enb)
	{
		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		// The sell button is enabled only when the caller allows it and the current item's stored
		// flag is true.
		bool enable = enb && itemListIndex >= 0 && mButtonEnable[itemListIndex];
		UnityEngine.GameObject sellButton = mpChildTagButton.setInvokeList[2].gameObject;
		EnableObject(sellButton, enable);
		EnableObjectTweenColor(sellButton, enable);
	}
}
