/*
 * Shows the defeated-monster record list as pages of 12 entries in a circular page manager and
 * keeps the cursor, the description button and the sort button in step with the selection. Init
 * finds the child objects, builds the page panels and loads 58 saved cursor records.
 * SetMonsterList then reads mons_dic.SudueMonsterList, builds the page data and restores the
 * cursor for the category set in RecordCursorCategory. Button presses are reported through
 * PressBtn, whose setter also switches this window's colliders. Pressing sort stores the selected
 * monster's unique id, so the next SetMonsterList call can put the cursor back on that monster.
 */
using UnityEngine;

public class RecordOfBattleMonsterListWindow : RecordOfBattleListWindowBase
{
	public const int ITEM_NUM_PER_PAGE = 12;

	private nsRecordOfBattle.MonsterListPressBtnc pressBtn;
	private RecordOfBattleMonsterListData[] monsterListData;
	/// <summary>
	/// One saved cursor record per category. SetMonsterList picks one of them by
	/// RecordCursorCategory.
	/// </summary>
	private RecordOfBattleMonsterListCursorRecordData[] recordLastCursor;
	private int recordCursorCategory;
	
	private const string sortBtnPath 	= "Panel_CharaList_mons/Bottom/btn_11b";
	private GameObject sortBtn;
	private mons_dic.CSudueMonsterList.SORT	sortType;
	
	/// <summary>
	/// Unique id of the monster that was selected when sort was pressed. SetMonsterList searches
	/// for it when the cursor style is FollowLastSelectItem.
	/// </summary>
	private int	lastSelectItem;
	
	private const string dispBtnPath	= "Panel_CharaList_mons/Panel_Discription/btn_01blink";
	private const string dispBtnRelativePath = "Background";
	private GameObject dispBtn;
	private GameObject dispBtnbackGround;
	
	private const string subTitlePath	= "Clip/MiniTitle/Label_MiniTitle";
	private GameObject subTitle;
	
	private bool enableSortItemButton = true;

	private enum SpecialTweenIndex
	{
		MONSTER_LIST_MOVE = 0
	};
	
	public int RecordCursorCategory
	{
		get
		{
			return recordCursorCategory;
		}
		set
		{
			recordCursorCategory = value;
		}
	}
	
	public mons_dic.CSudueMonsterList.SORT SortType
	{
		get
		{
			return sortType;
		}
		set
		{
			sortType = value;
		}
	}

	public override void Init ()
	{
		base.Init ();
		// Must run before InitSortItemButton, which reads sortBtn, and before any call that
		// touches dispBtn or subTitle.
		InitGameObjectReference();
		mgCStack path_stack = new mgCStack();
		mons_dic.InitMonsterZukan( path_stack, 0, 0 );
		InitItemList (windowPrefabTag.circularList[0],new UIAreaItemPanelRadioButton[]{windowPrefabTag.areaItemPanelList[0],windowPrefabTag.areaItemPanelList[1],windowPrefabTag.areaItemPanelList[2]});
		ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[0], 0 );

		//ページ移動させるときのデリゲート
		circularManager.SetDelegateWhenMoveBack ( new WhenChangePage( OnChangePage ) );
		circularManager.SetDelegateWhenMoveForward ( new WhenChangePage( OnChangePage ) );
		
		InitSortItemButton();
		sortType = mons_dic.CSudueMonsterList.SORT.SORT_ID_SEQUENCE;
		
		InitCusrorRecord();
		FieldMenuCursorRecordBuffer recordBuffer = FieldMenuCursorRecordBuffer.Get();
		int startOffset = 0;
		int recordNum = 58;
		recordLastCursor = new RecordOfBattleMonsterListCursorRecordData[ recordNum ];
		// Takes the records from the shared FieldMenuCursorRecordBuffer rather than creating them,
		// so cursor positions persist across openings; id and type are zeroed on every Init.
		for( int i=0;i<recordLastCursor.Length;i++ )
		{
			recordLastCursor[ i ] = recordBuffer.GetRecordOfBattleMonsterListCursorRecordData(
							startOffset + i );
			recordLastCursor[ i ].id = 0;//配置時に保証すべき地形カテゴリID
			recordLastCursor[ i ].type = 0;//配置時に保証するタイプ
			
		}
		// -1 means no category yet. Callers must set a category from 0 to 57 before calling
		// SetMonsterList, because it indexes recordLastCursor with this value.
		RecordCursorCategory = -1;
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
	}
	
	public void InitGameObjectReference()
	{
		Transform parent = windowPrefabTag.gameObject.transform;
		RecordOfBattleUI.FindObject( ref sortBtn, parent, sortBtnPath );
		RecordOfBattleUI.FindObject( ref dispBtn, parent, dispBtnPath );
		RecordOfBattleUI.FindObject( ref dispBtnbackGround, dispBtn.transform, dispBtnRelativePath );
		RecordOfBattleUI.FindObject( ref subTitle, parent, subTitlePath );
	}
	
	public void OnChangePage( int current , int num, int setPhysicalPageIndex, int currentLogicalPageIndex )
	{
		// Read before the panel switch, because ChangeCurrentUIAreaItemPanel replaces
		// areaItemPanel.
		int buttonIndex = areaItemPanel.selectBtnIndex;
		ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[ setPhysicalPageIndex ], 0 );
		itemListItem.SetUIAreaItemPanel( windowPrefabTag.areaItemPanelList[ setPhysicalPageIndex ], 0 );
		RecordOfBattleGetSetMonsterListPage getSetListPage = new RecordOfBattleGetSetMonsterListPage();
		getSetListPage.SetUIAreaItemPanelFromListPageData( itemListItem.areaItemPanel, listPageData,
												currentLogicalPageIndex, null );
		// -1 means nothing was selected. Otherwise the selection moves to the first slot of the
		// new page, and the touch target is set to that slot when touch input is in use.
		if( buttonIndex != -1 )
		{
			areaItemPanel.selectBtnIndex = 0;
			areaItemPanel.SetFirstActiveRadioButton( areaItemPanel.selectBtnIndex );
			areaItemPanel.activeFirstButton = null;
			//touch確保
			if( IsTouchListItem() == true )
			{
				areaItemPanel.onEnableSetTouchButton = areaItemPanel.listItems[ areaItemPanel.selectBtnIndex ];
			}
		}
		UpdateDispBtnState();
	}
	
	//このウィンドウが初期化されて開いたときにメッセージリストを取得しデータをセット並び替えメソッドを呼ぶ
	public void SetMonsterList()
	{
		SettingItemPanelDefault();//これを忘れると色々おかしくなる。
		//キャラクタ一覧はカーソル記録カテゴリは複数

		if( RecordCursorCategory < recordLastCursor.Length )
		{
			SetCursorRecordData( recordLastCursor[ RecordCursorCategory ] );
		}
		else
		{
			UIDebug.LogWarning( "Error : RecordCursorCategory" );
		}

		mons_dic.CSudueMonsterList monsterList = mons_dic.SudueMonsterList;
		int dispNum = monsterList.mDispNum;
		
		// item_no is the display position and optValue is the monster's unique id; PressSortItem
		// reads optValue back by display index.
		monsterListData = new RecordOfBattleMonsterListData[ dispNum ];
		for( int i=0;i<dispNum;i++ )
		{
			monsterListData[ i ] = new RecordOfBattleMonsterListData();
			monsterListData[ i ].item_no = i;
			monsterListData[ i ].optValue = monsterList.mpDispList[ i ].unique_id;
		}
		
		// Rounds up to whole pages: 25 monsters give 25 % 12 = 1, so 2 + 1 = 3 pages; 24 monsters
		// give exactly 2 pages; 0 monsters give 0 pages.
		int remainder = dispNum % ITEM_NUM_PER_PAGE;
		int over;
		if( remainder > 0 ){
			over = 1;
		}else{
			over = 0;
		}
		int pageNum = dispNum / ITEM_NUM_PER_PAGE + over;
		listPageData = ListPageData.Create( pageNum,
										 ITEM_NUM_PER_PAGE,
									     RecordOfBattleMonsterListData.Create );

		//Page1へのデータのセットと無効オプションの適用
		RecordOfBattleGetSetMonsterListPage getSetListPage1 = new RecordOfBattleGetSetMonsterListPage();
		getSetListPage1.SetItemData( monsterListData );
		getSetListPage1.SetListPageData( listPageData, getSetListPage1.GetBagItemData,dispNum );
		circularManager.SetLogicalPageNum( listPageData.totalPageNum );
		circularManager.ResetPageManager( true, true );
		circularManager.InitPageNum( SetDispSortItemButton, PageCounter.PageNumberDisp.Text );

		RecordOfBattleGetSetMonsterListPage getSetListPage2 = new RecordOfBattleGetSetMonsterListPage();
		RecordOfBattleMonsterListCursorRecordData cursorData = GetLastCursorRecordData() as RecordOfBattleMonsterListCursorRecordData;
		// Three cases: a record that was never set gets an initial position; after a sort, the
		// cursor follows the remembered monster (falling back to page 0, slot 0 if it is missing);
		// otherwise the stored position is checked against the new page data, corrected, or reset
		// if correction fails.
		if( cursorData.IsSet() == false ){
			getSetListPage2.DecideInitialCursorPosition( listPageData,
														 cursorData );
			cursorData.Dump();
		}else{
			if( cursorData.Style == CursorSortRecordData.SetStyle.FollowLastSelectItem ){
				int page = 0;
				int cursor = 0;
				if( getSetListPage2.SearchItemInList( ref page, ref cursor, listPageData, this.lastSelectItem ) == false ){
					UIDebug.Log( "SearchItemInList:not found." );
					page = 0;
					cursor = 0;
				}
				cursorData.Set( page, cursor );
				UIDebug.Log( "->Page" + page + ":" + cursor );
			}else{
				int checkResult = getSetListPage2.CheckCursorPosition( listPageData, cursorData );
				if( checkResult != 0 ){
					UIDebug.Log( "CusorData is invald." );
					cursorData.Dump();
					if( getSetListPage2.CorrectCursorPosition( checkResult, listPageData, cursorData ) == false ){
						cursorData.Reset();
					}
					cursorData.Dump();
				}
			}
			// Clearing the style makes follow-after-sort happen once only; the next open uses the
			// plain stored position.
			cursorData.Style = CursorSortRecordData.SetStyle.None;
		}
		getSetListPage2.SetUIAreaItemPanelFromListPageData( itemListItem.areaItemPanel,
														    listPageData,
														    cursorData.GetPage(),
														    OnNoKillMonster );
		
		RestoreCursor( cursorData.GetCursor() );

		circularManager.SetPageNum();
		// Moves the page manager to the restored page so that it matches the panel filled just
		// above.
		circularManager.RestartInitialPanel( circularManager.CurrentPanel, cursorData.GetPage() );
		WindowUtility.ClearColliderListInfo();
	}
	private void OnNoKillMonster( bool sw, int pageNo )
	{
		if( sw == true ){
			itemListItem.areaItemPanel.ClearTouchInfo();
		}
	}
	//Windowクラス派生
	public override bool Open()
	{
		int specialTweenListIndex = (int)SpecialTweenIndex.MONSTER_LIST_MOVE;
		windowPrefabTag.tweenSpecialPlayList[ specialTweenListIndex ].PlayForward();
		
		for( int i=0;i<windowPrefabTag.areaItemPanelList.Length;i++ )
		{
			windowPrefabTag.areaItemPanelList[ i ].ResetNowTouchButtonFromOutside( false );
		}
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		
		return true;
	}
	
	public override bool Close()
	{
		int specialTweenListIndex = (int)SpecialTweenIndex.MONSTER_LIST_MOVE;
		windowPrefabTag.tweenSpecialPlayList[ specialTweenListIndex ].PlayReverse();
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.None;
		return true;
	}

	public nsRecordOfBattle.MonsterListPressBtnc PressBtn
	{
		get
		{
			return pressBtn;
		}
		set
		{
		
			// None and Select restore the colliders and clear the shared field press state. Any
			// other value, such as Disp or Sort, turns this window's colliders off until PressBtn
			// is set back to None or Select, which Open and Close both do.
			if( value == nsRecordOfBattle.MonsterListPressBtnc.None 
			 || value == nsRecordOfBattle.MonsterListPressBtnc.Select )
			{
				FieldRecordOfBattle.Get().PressBtn = PressCommonButton.None;
				WindowUtility.RevertObjectCollider();
			}else{
				WindowUtility.EnableObjectCollider( gameObject, false );
			}
			pressBtn = value;
		}
	}
	
	public void PressDispBtn()
	{
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Disp;
	}
	
	/// <summary>
	/// The description button is usable only when the selected monster's kill count is above zero.
	/// </summary>
	public void UpdateDispBtnState()
	{
		mons_dic.CSudueMonsterList monsterList = mons_dic.SudueMonsterList;
		mons_dic.SUBDUE_MONSTER_LIST data = monsterList.mpDispList[ GetSelectIndex() ];
		bool enabled = data.kill > 0;
		EnableDispBtn( enabled );
	}
	
	private void EnableDispBtn( bool enabled )
	{
		EnableObject( dispBtn, enabled );
		dispBtnbackGround.SetActive( enabled );
	}
	
	private void PressSortBtn()
	{
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Sort;
	}
	
	/// <summary>
	/// Flat list index from the page and the slot: page 2, slot 5 gives 2 * 12 + 5 = 29. With no
	/// selection on the first page, 0 * 12 - 1 = -1, which is mapped to 0.
	/// </summary>
	public int GetSelectIndex()
	{
		int page = circularManager.currentPanelIndex;
		int cursor = areaItemPanel.selectBtnIndex;
		int index = page * ITEM_NUM_PER_PAGE + cursor;
		if( index == -1 )
		{
			return 0;
		}
		return index;
	}
	
	/// <summary>
	/// Converts a flat index back to a page and slot: monsterNo 29 gives page 29 / 12 = 2 and slot
	/// 29 % 12 = 5.
	/// </summary>
	public void ChangePageAndIndex( int monsterNo )
	{
		ChangePage( monsterNo );
		ChangeIndex( monsterNo );
		UpdateDispBtnState();
	}
	
	private void ChangePage( int monsterNo )
	{
		int page = monsterNo / ITEM_NUM_PER_PAGE;
		RecordOfBattleGetSetMonsterListPage getSetListPage1 = new RecordOfBattleGetSetMonsterListPage();
		getSetListPage1.SetUIAreaItemPanelFromListPageData( itemListItem.areaItemPanel,
															    listPageData,
															    page, null );
		circularManager.RestartInitialPanel( circularManager.CurrentPanel, page );
	}
	
	private void ChangeIndex( int monsterNo )
	{
		int cursor = monsterNo % ITEM_NUM_PER_PAGE;
		areaItemPanel.SetSelectButton( cursor, true, AreaItemTAPACTIVE.TWICE );
		// Calls the base method directly, so this selection does not go through the override and
		// does not set PressBtn to Select.
		base.ActiveItemItem();
	}
	
	protected override void ActiveItemItem()
	{
		PressBtn = nsRecordOfBattle.MonsterListPressBtnc.Select;
		base.ActiveItemItem();
	}
	
	/// <summary>
	/// A double tap acts as a press of the description button, but only while that button's
	/// collider is enabled.
	/// </summary>
	protected override void TwiceTapItem()
	{
		if( IsEnableObjetCollider( dispBtn ) )
		{
			PressDispBtn();
		}
	}
	
	private void InitSortItemButton()
	{
		UIButtonInvoke uiButtonInvoke = sortBtn.GetComponent< UIButtonInvoke >();
		// UIButtonInvoke calls PressSortItem by its name string, so renaming that method breaks
		// the sort button.
		UIButtonInvoke.SetInvokeParameter( uiButtonInvoke, this, "PressSortItem", 0.0f );
		// The field already starts as true, so on first init the setter sees no change and does
		// not touch the button's active state.
		EnableSortItemButton = true;
	}
	
	public void SortedItem()
	{
		//ページをまたいでもソート状態は保持される。
		//ページを移動する際にcursorをセットするが、ソートデータの都合上
		//cursorはleft_topから見る。
		RecordOfBattleMonsterListCursorRecordData cursorData = GetLastCursorRecordData() as RecordOfBattleMonsterListCursorRecordData;
		if( cursorData != null ){
			cursorData.Style = CursorSortRecordData.SetStyle.FollowLastSelectItem;
		}
	}
	
	private void PressSortItem()
	{
		UIDebug.Log( "PressSortItem" );
		int index = this.GetSelectIndex();
		lastSelectItem = monsterListData[ index ].optValue;		
		this.PressSortBtn();
	}
	public bool EnableSortItemButton
	{
		get
		{
			return enableSortItemButton;
		}
		set
		{
			if( enableSortItemButton != value )
			{
				enableSortItemButton = value;
				if( sortBtn != null )
				{
					GUIUtility.SetActiveRecursively(sortBtn, enableSortItemButton);
				}
			}
		}
	}
	
	/// <summary>
	/// Page counter callback; only sw is used, to show or hide the sort button.
	/// </summary>
	private void SetDispSortItemButton( bool sw, int totalIndex, int currentIndex )
	{
		if( sw == true )
		{
			sortBtn.SetActive( true );
		}else{
			sortBtn.SetActive( false );
		}
	}

	public override void InitCusrorRecord()
	{
		cursorRecordList.InitCusrorRecord(
								  BackupCursorOnList
								, null
								, lastCursor => { RestoreCursorAndActiveFirstButtonOnList( lastCursor ); } 
								);
	}
	
	protected void RestoreCursorAndActiveFirstButtonOnList( int lastCursor )
	{
		// A negative lastCursor means no stored slot, and nothing is restored.
		if( lastCursor >= 0 )
		{
			areaItemPanel.selectBtnIndex = lastCursor;
			areaItemPanel.SetFirstActiveRadioButton( areaItemPanel.selectBtnIndex );
			areaItemPanel.activeFirstButton = areaItemPanel.listItems[ areaItemPanel.selectBtnIndex ];
			if( IsTouchListItem() == true )
			{
				areaItemPanel.SetNowTouchButtonFromOutside( areaItemPanel.selectBtnIndex );
			}
		}
	}

	public void ResetListTouch()
	{
		ResetLastTouchListItem();
	}
	public void SetSubTitleLabel( int msgId )
	{
		string subTitleMessage = MessageManager.GetCommonMsgBody( msgId, true );

		UILabel subTitleLabel = subTitle.GetComponent< UILabel >();
		subTitleLabel.text = subTitleMessage;
		// messageId is stored on the label along with the text, so the label keeps the id it was
		// built from.
		subTitleLabel.messageId = msgId;
	}
	public override void Dispose()
	{
		// The references are cleared and base.Dispose is called only while memory leak measurement
		// is on.
		if( UIDebug.IsMeasuresMemoryLeak == true ){
			subTitle			= null;
			dispBtnbackGround	= null;
			dispBtn				= null;
			sortBtn				= null;
			recordLastCursor	= null;
			monsterListData		= null;
			base.Dispose ();
		}
	}
}
