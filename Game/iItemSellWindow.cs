/*
 * Sell window listing the items one character holds, six per page, with one cursor record for each
 * of four character slots. SetItemList accepts only player indices and fills mItemBuf for that
 * character. It places the cursor through a ShopSellListPage helper, using the character's HP
 * color. abSetEnableItemPage stores sellability on each entry's enable field, which the sell
 * button, selection and double tap read. Paging in both directions rebuilds the page through
 * SetPageOne, and the sell request is a flag read through IsPressSellBtn.
 */
using UnityEngine;



public class iItemSellWindow : ShopListDelayWindow2
{
	public const int ITEM_NUM_PAR_PAGE	= 6;
	public const int TYPE_SHOPSELL_ONEPERSON = 1979;
	
	/// <summary>
	/// Values restart at 0 wherever "= 0" appears, because each group indexes a different list on
	/// the prefab tag: Child04UseButton is 2 in prefabChildList, while ItemListCircular and
	/// LabelNoItem are 0.
	/// </summary>
	private enum DescIndex{
		MoveTween = 0,
		DescLabel = 0,
	}
	
	private enum ListIndex{
		LabelNoItem = 0,
		MoveTween = 0,
		ListPos01 = 0,
		ListPos02,
		ListPos03,
		ListPos04,
		ListPos05,
		ListPos06,
		
		Invoke_btn_01 = 0,
		Invoke_ImgBtn_Back,
		Invoke_ImgBtn_Next,
		
		Child02ItemList = 0,
		ChildNone,
		Child04UseButton,
		
		AreaItemPanel1 = 0,
		AreaItemPanel2,
		
		ItemListCircular = 0,
		
		TweenSpecial = 0,
	}
	
	/// <summary>
	/// Tween_04UseButton evaluates to 1 and indexes tweenList.
	/// </summary>
	private enum UseButtonChildTagIndex{
		Text_Label_btn = 0,
		Tween_tittle_01 = 0,
		Tween_04UseButton,
		
		Btn_01L_Invoke = 0,
		Btn_01R_Invoke,
	}
	
	PrefabChildTag mpChildTagButton;
	
	private ShopListItemOne[] mItemBuf;
	/// <summary>
	/// Character slot set by SetItemList; page refills, HP colors, descriptions and the no-item
	/// label all read it.
	/// </summary>
	int curCharId;
	
	private bool pressSellBtn;
	private int mLastIndex;

	private bool mIsListFirstActive;

	/// <summary>
	/// One cursor record per character slot, so each character keeps its own page and row.
	/// </summary>
	private CursorRecordData[] recordLastCursor;
	
	public bool IsListFirstActive()
	{
		return IsTouchListItem();
	}
	
	public void ListFirstActive()
	{
		SetLastTouchListItem( 0 );
	}

	protected override void InitDisplayTagIndex()
	{
		descButtonTweener = mpChildTagButton.tweenList[(int)UseButtonChildTagIndex.Tween_04UseButton];
	}
	public override void SettingItemPanelDefault()
	{
		// This window has no separate buttons panel, so only the description is hidden.
		ShowDescriptionWindow (false);
	}

	public override void Init()
	{
		curCharId = 0;
		ResetLastTouchListItem();
		InitCusrorRecord();
		if (recordLastCursor == null)
		{
			// Four records, ids 0 to 3. SetItemList indexes this array by charIndex, so a player
			// index must lie in that range.
			recordLastCursor = new CursorRecordData[ 4 ];
			for (int i = 0; i < 4; i++)
			{
				recordLastCursor[ i ] = new CursorRecordData();
				recordLastCursor [i].id = i;
				recordLastCursor [i].type = TYPE_SHOPSELL_ONEPERSON;
			}
		}
		mpChildTagButton = windowPrefabTag.prefabChildList[(int)ListIndex.Child04UseButton];

		// 6 rows * 4 * 20 = 480 entries.
		mItemBuf = ShopListItemOne.DimCreate( 6 * 4 * 20);

		InitItemList(windowPrefabTag.circularList[0],new UIAreaItemPanelRadioButton[]{windowPrefabTag.areaItemPanelList[0],windowPrefabTag.areaItemPanelList[1]});
		base.ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		InitDisplayTagIndex();

		mpChildTagButton.textList[0].text = MessageManager.GetCommonMsgBody(60312, true);
		
		// Both directions rebuild through SetPageOne; there is no tab switching at the ends.
		circularManager.SetDelegateWhenMoveBack( this.SetPageOne );
		circularManager.SetDelegateWhenMoveForward( this.SetPageOne );

	}

	public override void ChangeList(int charIndex)
	{
	    UIDebug.Log("iItemSellWindow.ChangeList()");
		itemListItem.Reset (true);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0],0);
		SetItemList (charIndex);
		if (areaItemPanel.selectBtnIndex != -1 && listPageData.totalPageNum > 0 && IsTouchListItem()) {
			SelectBtn (areaItemPanel.selectBtnIndex);
		} else {
			SettingItemPanelDefault ();
		}
	}

	public override void SetItemList(int charIndex)
	{
		curCharId = charIndex;
		UIDebug.Log( "SetItemList(): charIndex=" + charIndex);
		// A non-player index only asserts and leaves listPageData and the page unchanged.
		if (GUIUtility.IsPlayerIndex( charIndex))
		{
			SetCursorRecordData( recordLastCursor[ charIndex ] );
			listPageData = mSLUtility.ApplyItemList(mItemBuf, ITEM_NUM_PAR_PAGE, charIndex);
			circularManager.SetLogicalPageNum(listPageData.totalPageNum);
			circularManager.ResetPageManager(true,true);

			circularManager.InitPageNum(
				null,
				PageCounter.PageNumberDisp.Text,
				null,
				null
				);

			ShopSellListPage g = new ShopSellListPage();
			g.SetGUIWindow(this);

			int unitId = GUIUtility.GetUnitIDByOrder (charIndex);
			// The helper receives the character's HP color for drawing the rows.
			g.HPColor = GUIUtility.GetHPColor (unitId);

			CursorRecordData cur = GetLastCursorRecordData();

			// An unset record gets an initial position. A set record is checked, corrected, or
			// reset when correction fails.
			if( !cur.IsSet() )
			{
				g.DecideInitialCursorPosition( listPageData, cur);
				cur.Dump();
			}
			else
			{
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
			}
			g.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel,listPageData,cur.GetPage(),new AbstractGetSetListPage.SetBlankPage(SetNoItemPage));

			RestoreCursor(cur.GetCursor());
			circularManager.SetPageNum();
			circularManager.RestartInitialPanel();
			circularManager.RestartInitialPanel( circularManager.GetCircularPage(0), cur.GetPage());
		}
		else
		{
			Debug.Assert( GUIUtility.IsPlayerIndex( charIndex));
		}
	}

	public override void SetPageOne(int current,int num,int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
		UIDebug.Log("iItemSellWindow.SetPageOne()");
		mLastIndex = areaItemPanel.selectBtnIndex;
		ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex],0);
		itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex],0);

		ShopSellListPage g = new ShopSellListPage();
		g.SetGUIWindow(this);
		int unitId = GUIUtility.GetUnitIDByOrder (curCharId);
		g.HPColor = GUIUtility.GetHPColor (unitId);
		g.SetUIAreaItemPanelFromListPageData (itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex, new AbstractGetSetListPage.SetBlankPage (SetNoItemPage));

		if (mLastIndex != -1 && listPageData.totalPageNum > 0) {
			SelectBtn(0);
		} else {
			SettingItemPanelDefault ();
		}

		// The page object is activated and left active.
		UnityEngine.GameObject current2 = windowPrefabTag.circularList[(int)ListIndex.ItemListCircular].GetCircularPage(setPhysicalPageIndex).gameObject;

		current2.SetActive(true);
		
		abSetEnableItemPage(currentLogicalPageIndex, itemListItem.areaItemPanel);
		
		RestartCursorBlinkAll();

		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		// Bounds check, because selectBtnIndex may be -1.
		if (0 <= itemListIndex && itemListIndex < mItemBuf.Length) {
			abEnableObjectOther(mItemBuf [itemListIndex].enable);
		}
	}
	
	private void SelectBtn(int index)
	{
		areaItemPanel.selectBtnIndex = index;
		
		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		// No bounds check here, so the index must already be valid when this is called.
		abEnableObjectOther( mItemBuf[ itemListIndex ].enable );
		SetDescriptionSellHave (descriptionText);
		
		areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
		// activeFirstButton is cleared; in touch mode the row is set as the touch button instead.
		areaItemPanel.activeFirstButton = null;
		if(IsTouchListItem())
		{
			areaItemPanel.onEnableSetTouchButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
			areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
			ShowDescriptionWindow(true);
		}
		// The cursor is backed up on every selection, touch mode or not.
		BackupCursor( GetCurrentPageNo(), GetCurrentSelectIndex() );
	}

	private void SetDescriptionSellHave (UILabel label)
	{
		ListDataOne shopListItem = GetListDataOne (circularManager.currentPanelIndex, areaItemPanel.selectBtnIndex);
		short itemNo = ( short)shopListItem.item_no;
		CUserData userData = dq_main.SaveData.UserData;

		CMessage m = DescriptionMsg.AddLabel (label);

		// Falls back to unit 0 when curCharId is not a player index.
		int unitId = 0;// player
		if (GUIUtility.IsPlayerIndex (curCharId))
			unitId = GUIUtility.GetUnitIDByOrder (curCharId);
		// For an equippable item, the message depends on whether it is equipped, equippable by
		// this unit, or not equippable. Any other item gets the precious-item text.
		if (itemdata.IsEnableEquipItem (itemNo) == 1) {
			if (userData.CheckNowEquip (unitId, itemNo) == 1) {
				DescriptionMsg.ItemHaveEquip (m, itemNo, unitId);
			} else {
				// human or monster
				if (itemdata.CheckEquipItemChara (itemNo, unitId) != 0) {
					DescriptionMsg.ItemHaveCanEquip (m, itemNo, unitId);
				} else if (itemdata.CheckEquipItemChara (itemNo, unitId) == 0) {
					DescriptionMsg.ItemHaveCanNotEquip (m, itemNo);
				}
			}
		} else {
			DescriptionMsg.ItemPrecious (m, itemNo);
		}
	}

	protected override void ActiveItemItem()
	{
		UIDebug.Log("iItemSellWindow ActiveItemItem");
		base.ActiveItemItem();
		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		abEnableObjectOther(mItemBuf[itemListIndex].enable);
		SetDescriptionSellHave(descriptionText);
		ShowDescriptionWindow(true);
	}

	protected override void TwiceTapItem()
	{
		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		if (itemListItem.IsValidSelect() && mItemBuf[itemListIndex].enable)
		{
			PressSellBtn();
		}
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
		pressSellBtn = false;
		TwichInfoClear();
		return base.Open(0);
	}

	protected override int abSetEnableItemPage(int page, UIAreaItemPanelRadioButton area)
	{
		UIDebug.Log("iItemSellWindow.abSetEnableItemPage()" + page);
		UnityEngine.Color hpColor = GUIUtility.GetHPColor(GUIUtility.GetUnitIDByOrder(curCharId));
		int count = 0;
		if (area != null)
		{
			int lineNum = area.listItems.Length;
			for (int i = 0; i < lineNum; i++)
			{
				int index = page * lineNum + i;
				int itemNo;
				if (mItemBuf != null && page >= 0 && 0 <= index && index < mItemBuf.Length)
				{
					itemNo = mItemBuf[index].item_no;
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
					// An empty or out-of-range slot is hidden, and only row 0 stays enabled.
					enable = i <= 0;
					visible = false;
				}
				else if (nameShop.sItemInfo.IsImportant)
				{
					enable = false;
					visible = true;
					count++;
				}
				else if (GUIUtility.IsPlayerIndex(curCharId) && nameShop.sItemInfo.IsCurse && mItemBuf[index].equip != 255)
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
				if (0 <= index && index < mItemBuf.Length)
				{
					// The real sellable flag is stored before the display override below, so the
					// sell button still follows it.
					mItemBuf[index].enable = enable;
				}
				// With a non-default HP color, every row is drawn enabled even if it cannot be
				// sold.
				if (hpColor != NGUIGlobalSetting.COLOR_DEFAULT)
				{
					enable = true;
				}
				SetEnableListLine(area, i, enable, visible);
			}
		}
		return count;
	}

	protected override void abEnableObjectOther(bool enb)
	{
		int itemListIndex = circularManager.currentPanelIndex*ITEM_NUM_PAR_PAGE + areaItemPanel.selectBtnIndex;
		// The button is enabled only when the caller allows it and the current entry is sellable.
		bool enable = enb && itemListIndex >= 0 && mItemBuf[itemListIndex].enable;
		UnityEngine.GameObject sellButton = GetInvoke(0).gameObject;
		GUIUtility.EnableObject(sellButton, enable);
	}

	private void SetNoItemPage(bool sw, int pageNo)
	{
		if (sw)
		{
			int unitId = GUIUtility.GetUnitIDByOrder(curCharId);
			UILabel label = windowPrefabTag.textList[(int)ListIndex.LabelNoItem];
			label.messageId = 61215;
			// Fills message 61215 with the character's name and tints it with the character's HP
			// color.
			SetTagItem(label, 0, menu_mes.GetDQCharacterNameID(unitId), true);
			label.color = GUIUtility.GetHPColor(unitId);
			itemListItem.areaItemPanel.ClearTouchInfo();
		}
		else
		{
			// messageId -1 together with empty text clears the label.
			windowPrefabTag.textList[(int)ListIndex.LabelNoItem].messageId = -1;
			windowPrefabTag.textList[(int)ListIndex.LabelNoItem].text = string.Empty;
		}
	}

	public override void InitCusrorRecord()
	{
		cursorRecordList.InitCusrorRecord(new CursorRecordBase.BackupCursorDelegate(BackupCursorOnList), null, new CursorRecordBase.RestoreCursorDelegate(RestoreCursorAndActiveFirstButtonOnList));
	}

	protected void RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
	{
		// A negative cursor means no saved row and leaves the selection unchanged.
		if (lastCursor >= 0)
		{
			areaItemPanel.selectBtnIndex = lastCursor;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
			areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
		}
	}
}
