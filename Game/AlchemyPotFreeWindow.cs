/*
 * Drives the alchemy pot's item-bag list and its formula panel. Init sets up the circular page
 * manager, the tabs and the sort button, then calls ChangeList, which leads to SetItemList.
 * SetItemList filters the bag into mItemBuf, splits it into pages of six items and restores or
 * corrects the recorded cursor. The button handlers mostly just record the pressed button in
 * pressBtn, which is exposed through PressBtn; several of them also disable this window's
 * colliders and lock UICamera input. The formula-panel setters depend on formula and
 * textListAlchemyPotIn, which are assigned only at the end of SetItemList when the index is not a
 * player index.
 */
using System;
using UnityEngine;

//************************************************************************************
//
//     ゲーム画面で使う
//
//****************************************************************************************
/// <summary>
/// 錬金鍋のUIを管理する。
/// </summary>
public class AlchemyPotFreeWindow : AlchemyPotFreePartyBagWindow
{
    public const int RESET_CURSOR_LINE   =  0;
    public const int TAKE_OVER_CURSOR_LINE   =  1;
    /// <summary>
    /// Passed to ChangeList, whose argument this class's override never reads.
    /// </summary>
    public const int CHANGE_LIST_ARG_DUMMY   =  0;

    /// <summary>
    /// Items per list page. ApplyItemList uses it for the page count, and GetItemCursorOn uses it
    /// to turn a page and cursor into an mItemBuf index.
    /// </summary>
    public const int ITEM_NUM_PAR_PAGE = 6;
    
    /// <summary>
    /// Used as localScale x and y for the labels: 25 for the three material labels and 20 for the
    /// result label in SetLabelAlchemyPotInWindow.
    /// </summary>
    public const float NORMAL_LABEL_SCALE = 25f;
    public const float SMALL_LAVEL_SCALE = 20f;

    /// <summary>
    /// 格納の前後の防具袋の中身を記憶する。
    /// </summary>
    private AlchemyPotBagItemData[]	mItemBuf;

    /// <summary>
    /// Fetched from slot 0 of FieldMenuCursorRecordBuffer in Init, with id and type forced to 0. It
    /// is reapplied as the active record each time SetItemList rebuilds the list.
    /// </summary>
    private ToolPartyBagTabedCursorRecordData	recordLastCursor;
    
    private bool isPutInFlg = false;
    
    /// <summary>
    /// telop is prefab child 0 and is re-fetched by SetTelop and PlayTelop. formula is prefab child
    /// 1, and its textList is cached in textListAlchemyPotIn.
    /// </summary>
    private PrefabChildTag telop = null;
    private PrefabChildTag formula = null;
    private UILabel[] textListAlchemyPotIn = null;

    /// <summary>
    /// Holds the telop text from before the latest SetTelop replaced it. Init sets it to empty.
    /// </summary>
    private string lastTelopString;
    
    /// <summary>
    /// The most recent button press. The Press* handlers and TwiceTapItem set it. Open, Close and
    /// several formula-panel setters reset it to None.
    /// </summary>
    private nsAlchemyPot.FreePressBtn pressBtn = nsAlchemyPot.FreePressBtn.None;

    //*********************************************************
    //*********************************************************
    /// <summary>
    /// キャンデイト文字列を取る(演出用
    /// </summary>
    public String	LastTelopString
    {
      get { return lastTelopString; }
    }

    /// <summary>
    /// 押されたボタンを取得・設定する
    /// </summary>
    public nsAlchemyPot.FreePressBtn PressBtn
    {
      get { return pressBtn; }
      set { pressBtn = value; }
    }

    //*********************************************************
	// *public function
    //*********************************************************
    protected override void PostCreate()
    {
        // Binds invoke slot 5 of prefab child 1 (the child later cached as formula) to
        // PressCandidateBtn by name, so that method must keep this exact name.
        UIButtonInvoke.SetInvokeParameter( windowPrefabTag.prefabChildList[ 1 ].setInvokeList[ 5 ]
          , this
          , "PressCandidateBtn"
          , 0f
          );
    }

    /// <summary>
    /// 初期化する。
    /// </summary>
    public override void Init()
    {
        base.Init();

        isPageNoItem = false;
        
        // Cursor records are initialized before the stored record is read. Its id and type are
        // then forced to 0, so every Init starts from the same record state.
        InitCusrorRecord();
        FieldMenuCursorRecordBuffer cursorBuf = FieldMenuCursorRecordBuffer.Get();
        recordLastCursor = cursorBuf.GetToolPartyBagTabedCursorRecordData( 0 );
        recordLastCursor.id   = 0;
        recordLastCursor.type = 0;
        
        // 480 entries, which matches the literal 480 used for the filter buffer and the copy loop
        // in ApplyItemList.
        mItemBuf = GUIUtility.DimCreate<AlchemyPotBagItemData>( 480 );
        
        // ItemListは3つしか設定できないため、botPaneは使わない。
        InitItemList(
          windowPrefabTag.circularList[ 0 ],
          new UIAreaItemPanelRadioButton[ 2 ] {
            windowPrefabTag.areaItemPanelList[ 0 ],
            windowPrefabTag.areaItemPanelList[ 1 ],
            }
          );
        // Makes the first of the two panels current before any list contents are built.
        ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[ 0 ], 0 );
        
        // 並び替えボタンを入れる。
        InitSortItemButton( );

        // 武器、防具、薬草を入れる
        this.InitItemBagTab();
        
        /* ------------------------------------------------------------ */
        // サークルマネージャーを初期化する。
        circularManager.SetDelegateWhenMoveBack( base.SetPageBack );
        // Flicks that can move a page go to SetPageBack and SetPageNext. Flicks past the first or
        // last page switch tabs through SetTabBack and SetTabNext.
        circularManager.SetDelegateWhenMoveForward( base.SetPageNext );
        circularManager.SetDelegateWhenNoMoveBack( SetTabBack );
        circularManager.SetDelegateWhenNoMoveForward( SetTabNext );
        
        FlickArea area = circularManager.GetComponent<FlickArea>();
        area.SetFlickAreaUpdate( true );
        
        lastTelopString = String.Empty;
        
        // 作成する。
        CreateInner( );
                                
        /* ------------------------------------------------------------ */
        // スタート時のカーソルを設定する。
        SetCursorRecordData( recordLastCursor );
        // The tab defaults to 0 unless the active cursor record reports that it has been set.
        int tabIndex = 0;
        ToolPartyBagTabedCursorRecordData pCursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
        if( pCursor.IsSet() )
        {
          tabIndex = pCursor.GetTab();
        }

        // ChangeTabで切り替わるのを防ぐため
        tabCtrl.ChangeSelectTabMethod = null;
        
        // 項目をセットする。
        // タブをセットする。
        tabCtrl.SelectIndex = tabIndex;
        // 元に戻す
        tabCtrl.ChangeSelectTabMethod = this.CallBackChangeSelectTabIndex;
        // CallBackChangeSelectTabIndex was detached when SelectIndex changed, so the field is set
        // here by hand. ChangeList then builds the list once for this tab.
        selectTabIndex = tabIndex;
        
        // OnTabを入れたため最後で更新するように変更
        /* ------------------------------------------------------------ */
        // リストを変更する。
        ChangeList( CHANGE_LIST_ARG_DUMMY );
    }

    /// <summary>
    /// リストを作り直す
    /// </summary>
    public override void ChangeList( int dummy )
    {
        // Clears the list utility before rebuilding. SettingItemPanelDefault is an empty override
        // in this class.
        itemListItem.Reset( true );
        
        //Item
        SettingItemPanelDefault();
        // Both the window's current panel and the list utility point at panel 0 before the list is
        // filled.
        ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[ 0 ], 0 );
        itemListItem.SetUIAreaItemPanel( windowPrefabTag.areaItemPanelList[ 0 ], 0 );
        
        // Index 4 is passed as the character index. SetItemList builds the list only when
        // GUIUtility.IsPlayerIndex returns false for it.
        SetItemList( 4 );
    }

    /// <summary>
    /// 袋のアイテムリストを作り直す。
    /// </summary>
    /// <param name="charIndex"></param>
    public override void SetItemList( int charIndex )
    {
        SettingItemPanelDefault();
        // プレイヤー以外を表示する。
        if( GUIUtility.IsPlayerIndex( charIndex ) == false )
        {
            // Makes recordLastCursor the active record again before GetLastCursorRecordData reads
            // it back below.
            SetCursorRecordData( recordLastCursor );
            
            // Filters the bag by the selected tab's item types, refills mItemBuf and splits the
            // result into pages of ITEM_NUM_PAR_PAGE.
            listPageData = ApplyItemList( mItemBuf, AlchemyPotFreeWindow.ITEM_NUM_PAR_PAGE, tabCtrl.GetTabITEMTYPEInfo( SelectTabIndex ) );
            
            // The logical page count is set before the page manager is reset and the page-number
            // display delegates are attached.
            circularManager.SetLogicalPageNum( listPageData.totalPageNum );
            circularManager.ResetPageManager( true, true );  // そういうこと（PageManagerをIsMovePage対応にするための処理。
            // ページ目の計算のためのデリゲートを入れる。
            circularManager.InitPageNum( SetDispSortItemButton, PageCounter.PageNumberDisp.Text, IsEnableDispPageChanger, PageCounterActiveObject );
            // This helper decides, checks and corrects cursor positions against listPageData for
            // this window.
            AlchemyPotFreeGetSetListPage itemListSetter = new AlchemyPotFreeGetSetListPage();
            itemListSetter.SetGUIWindow( this );
            
            // 現在開いているページを計算する。
            ToolPartyBagTabedCursorRecordData pCursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
            if( pCursor.IsSet() == false )
            {
                // ありえる。
                switch( pCursor.changeTab )
                {
                    case ToolPartyBagTabedCursorRecordData.TabSetStyle.PageBack:
                        // Coming from a PageBack tab change lands on the last page at row 0. For
                        // example, 13 items make 3 pages, so the cursor goes to page 2, row 0.
                        // Every other style lets DecideInitialCursorPosition choose.
                        pCursor.Set( listPageData.totalPageNum - 1, 0 );
                        break;
                    
                    case ToolPartyBagTabedCursorRecordData.TabSetStyle.PageNext:
                        itemListSetter.DecideInitialCursorPosition( listPageData, pCursor );
                        break;
                    
                    default:
                        itemListSetter.DecideInitialCursorPosition( listPageData, pCursor );
                        break;
                }
                // バックアップにずれる必要がない。
                pCursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
                pCursor.Dump();
            }
            else
            {
                // とびとびになるが、弾丸にしてバックアップ期するのもバカらしいので。
                int pageNo, cursorPosition;
                switch( pCursor.changeTab )
                {
                    // Looks for lastSelectItem in the rebuilt list. If it is not found, the cursor
                    // falls back to page 0, row 0.
                    case ToolPartyBagTabedCursorRecordData.TabSetStyle.FollowLastSelectItem:
                        pageNo = cursorPosition = 0;
                        if( !itemListSetter.SearchItemInList( ref pageNo, ref cursorPosition, listPageData, this.lastSelectItem ) )
                        {
                            UIDebug.Log( "SearchItemInList:not found." );
                            pageNo = cursorPosition = 0;
                        }
                        pCursor.Set( pageNo, cursorPosition );
                        UIDebug.Log( "->Page" + pageNo + ":" + cursorPosition );
                        break;
                    
                    default:
                        // A nonzero result means the recorded page or cursor does not fit the new
                        // list. Correction is tried with that code, and the record is reset when
                        // correction fails.
                        int ret = itemListSetter.CheckCursorPosition( listPageData, pCursor );
                        if( ret != 0 )
                        {
                            // 0 == Page, 1 == Cursor
                            UIDebug.Log( "CusorData is invald." );
                            pCursor.Dump();
                            if( !itemListSetter.CorrectCursorPosition(
                                    ret,
                                    listPageData,
                                    pCursor ) )
                            {
                                pCursor.Reset();
                            }
                            pCursor.Dump();
                        }
                        break;
                }
                // Cleared so a later rebuild does not reuse this tab-change style.
                pCursor.changeTab = ToolPartyBagTabedCursorRecordData.TabSetStyle.None;
            }
            // Fills the physical panel with the cursor's logical page and passes
            // SetNoItemPageForBag for empty pages. The result is stored in isPageNoItem, which
            // SetSelectTabIndexInner checks.
            isPageNoItem = itemListSetter.SetUIAreaItemPanelFromListPageData(
                              itemListItem.areaItemPanel,
                              this.listPageData,
                              pCursor.GetPage(),
                              new AbstractGetSetListPage.SetBlankPage( SetNoItemPageForBag ) );
            // GetPageが１ページのリストを読み込んでいる。
            RestoreCursor( pCursor.GetCursor() );
            // Refreshes the page counter and restarts circular page 0 on the cursor's logical
            // page.
            circularManager.SetPageNum( );
            circularManager.RestartInitialPanel( circularManager.GetCircularPage( 0 ), pCursor.GetPage() );
        
            // Backs up the position actually reached, which may differ from the record after a
            // correction.
            BackupCursor( GetCurrentPageNo(), GetCurrentSelectIndex() );
            // These are assigned only here. The formula-panel methods further down therefore need
            // SetItemList to have run with a non-player index first.
            formula = windowPrefabTag.prefabChildList[ 1 ];
            textListAlchemyPotIn = formula.textList;
        }
    }
    //**********************************************************************
    // *protected function
    //**********************************************************************
    /// <summary>
    /// アイテム欄がnoItemの時、ボタン０が押されたときのメッセージを変更する。
    /// </summary>
    /// <param name="sw"></param>
    /// <param name="pageNo"></param>
    private void SetNoItemPageForBag( bool sw, int pageNo )
    {
        // Prefab child 2 holds the hint text shown when the list is empty.
        PrefabChildTag nopartyPage = windowPrefabTag.prefabChildList[ 2 ];
        if( sw )
        {
            // When CountNumChara(4) returns 0, the message lookup receives -1. Otherwise it
            // receives the selected tab index.
            int ret = dq_main.SaveData.UserData.CountNumChara( 4 );
            int partyID;
            if( ret == 0 )
            {
                partyID = -1;
            }
            else
            {
                // Tab(カーソルがされているタブと同じキャラットの装備を参照する。
                partyID = this.SelectTabIndex;
            }
            int hintMssageID = MsgUtility.GetMsgIDPartyBagIsEmpty( partyID );
            LabelMsgDic.SetText( nopartyPage.textList[ 1 ], hintMssageID );
            itemListItem.areaItemPanel.ClearTouchInfo();
        }
        else
        {
            // When the page has items, the hint text is cleared.
            nopartyPage.textList[ 1 ].text = String.Empty;
        }
    }

	/// <summary>
	/// リストのアイテムをタップすると呼ばれる。
	/// </summary>
	protected override void ActiveItemItem()
	{
        base.ActiveItemItem();
        UIDebug.Log( "AlchemyPotFreeWindow:ActiveItemItem" );
    }
	/// <summary>
	/// Itemをダブルタップすると呼ばれる。
	/// </summary>
	protected override void TwiceTapItem()
	{
        UIDebug.Log( "AlchemyPotFreeWindow:TwiceTapItem" );
        // Does not call the base handler; it only records ActivateRadioBtn as the pressed button.
        pressBtn = nsAlchemyPot.FreePressBtn.ActivateRadioBtn;
	}

    /// <summary>
    /// 初期ページを作る。
    /// current, numは昔のシステム用の値。
    /// Tabに応じて、作る自分を変える。
    /// </summary>
    /// <param name="current"></param>
    /// <param name="num"></param>
    /// <param name="setPhysicalPageIndex"></param>
    /// <param name="currentLogicalPageIndex"></param>
    public override void SetPageOne( int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex )
    {
        // Only the bag layout exists in this window, so every call goes to SetPageOneBag.
        SetPageOneBag( current, num, setPhysicalPageIndex, currentLogicalPageIndex );
    }
    /// <summary>
    /// 初期ページを作る。
    /// アイテム袋の場合。
    /// </summary>
    /// <param name="current"></param>
    /// <param name="num"></param>
    /// <param name="setPhysicalPageIndex"></param>
    /// <param name="currentLogicalPageIndex"></param>
    private void SetPageOneBag( int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex )
    {
        // Selection before the page switch. A value of -1 means nothing was selected, and then the
        // new page is left without an active button.
        int pre_idx = areaItemPanel.selectBtnIndex;
        // DetailのPanelはいないので。
        // Active, curPage, to be cursor on.
        ChangeCurrentUIAreaItemPanel( windowPrefabTag.areaItemPanelList[ setPhysicalPageIndex ], 0 );
        
        itemListItem.SetUIAreaItemPanel( windowPrefabTag.areaItemPanelList[ setPhysicalPageIndex ], 0 );
        AlchemyPotFreeGetSetListPage pageOne = new AlchemyPotFreeGetSetListPage();
        pageOne.SetGUIWindow( this );
        pageOne.SetUIAreaItemPanelFromListPageData(
            itemListItem.areaItemPanel,
            this.listPageData,
            currentLogicalPageIndex,
            null );
        
        if( pre_idx != -1 )
        {
            // If a row was selected, the selection moves to the first row of the new page and
            // activeFirstButton is cleared.
            areaItemPanel.selectBtnIndex = 0;
            areaItemPanel.SetFirstActiveRadioButton( areaItemPanel.selectBtnIndex );
            areaItemPanel.activeFirstButton = null;
        }

        // Records the position reached on the new page.
        BackupCursor( GetCurrentPageNo(), GetCurrentSelectIndex() );
    }
    
    /// <summary>
    /// リスト背景パネルを初期状態に戻す（スクロールバー、キーガイド等を元に戻す)
    /// </summary>
    public override void SettingItemPanelDefault() {}
    
    protected override void CallBackChangeSelectTabIndex( int tabIndex )
    {
      SelectTabIndex = tabIndex;
      // 後はOnTabがやる。
    }

    /// <summary>
    /// These overrides report fixed prefab child indices: 2 for the item list and 0 for the tab
    /// set.
    /// </summary>
    protected override int GetChild02ItemListIndex()
    {
        return 2;
    }

    protected override int GetChildTabSetIndex()
    {
        return 0;
    }

    protected override void SetSelectTabIndexInner()
    {
        // NoItemの時にScrollが下のままだと、中途半端なスクロールが出来てしまう。
        if( selectTabIndex == 4 )
        {
          itemListItem.areaItemPanel.ClearTouchInfo();
        }

        // アイテムタブを切り替えた場合はItemListを作りなおす。
        ChangeList( CHANGE_LIST_ARG_DUMMY );

        // When the rebuilt list has no items, the color of every list row is switched off.
        if( isPageNoItem )
        {
            // カラー初期化
            SettingItemPanelDefault();
            areaItemPanel.SetAllFalseColor();
        }
    }

    protected override int GetSortItemButtonInvokeIndex()
    {
        // The sort button's invoke slot is 17.
        return 17;
    }

    /// <summary>
    /// 並び替えボタン（prefab No 17）が押されたら
    /// </summary>
    private void PressSortItem()
    {
      UIDebug.Log( "PressSortItem" );
      // Remembers the item under the cursor before sorting so it can be located again in the
      // sorted list.
      lastSelectItem = GetItemCursorOn();
      PressSortBtn();
    }
    
    /// <summary>
    /// カーソルを初期化する。
    /// </summary>
    public override void InitCusrorRecord()
    {
        // Registers the backup and restore callbacks for the list cursor. The middle callback is
        // null.
        cursorRecordList.InitCusrorRecord(
        	BackupCursorOnList,
        	null,
        	RestoreCursorAndActiveFirstButtonOnList);
    }
    
    /// <summary>
    /// リストのカーソル復元
    /// </summary>
    protected void RestoreCursorAndActiveFirstButtonOnList( int lastCursor )
	{
	    // 過去　
	    if( lastCursor >= 0 )
	    {
	        // A negative lastCursor means there is no stored cursor, and the panel is left as it
	        // is. Otherwise lastCursor must be below listItems.Length; that row becomes selected
	        // and is also stored as activeFirstButton.
	        areaItemPanel.selectBtnIndex = lastCursor;
	        areaItemPanel.SetFirstActiveRadioButton( areaItemPanel.selectBtnIndex );
			areaItemPanel.activeFirstButton = areaItemPanel.listItems[ areaItemPanel.selectBtnIndex ];
	    }
	}

    /// <summary>
    /// 格納ボタンが押された
    /// </summary>
    public void PressPutInBtn()
    {
        // PutIn, Remove and the three Material buttons only record the press and leave input open.
        pressBtn = nsAlchemyPot.FreePressBtn.PutIn;
    }
    /// <summary>
    /// 取り除くが押された
    /// </summary>
    public void PressRemoveBtn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Remove;
    }

    /// <summary>
    /// 錬金ボタンが押された
    /// </summary>
    public void PressAlchemyBtn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Alchemy;

        // Alchemy, Unfinished, Candidate and Sort also disable this window's colliders and lock
        // UICamera input under the class's full name. Open re-enables the colliders.
        GUIUtility.EnableObjectCollider( this.gameObject, false );
        UICamera.LockInput( this.GetType().FullName );
    }

    /// <summary>
    /// 未完成ボタンが押された
    /// </summary>
    public void PressUnfinishedBtn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Unfinished;

        GUIUtility.EnableObjectCollider( this.gameObject, false );
        UICamera.LockInput( this.GetType().FullName );
    }

    /// <summary>
    /// 素材1見る…ボタンが押された
    /// </summary>
    public void PressMaterial1Btn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Material1;
    }
    /// <summary>
    /// 素材2見る…ボタンが押された
    /// </summary>
    public void PressMaterial2Btn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Material2;
    }
    /// <summary>
    /// 素材3見る…ボタンが押された
    /// </summary>
    public void PressMaterial3Btn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Material3;
    }
    
    /// <summary>
    /// 候補ボタンが押された
    /// </summary>
    public void PressCandidateBtn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Candidate;

        GUIUtility.EnableObjectCollider( this.gameObject, false );
        UICamera.LockInput( this.GetType().FullName );
    }

    /// <summary>
    /// ソートが押された
    /// </summary>
    public void PressSortBtn()
    {
        pressBtn = nsAlchemyPot.FreePressBtn.Sort;

        GUIUtility.EnableObjectCollider( this.gameObject, false );
        UICamera.LockInput( this.GetType().FullName );
    }

    //-----------------------------------------
    /// <summary>
    /// アニメ中かどうかを返す。
    /// </summary>
    public bool IsMove
    {
      // Window state and lifecycle calls are forwarded to WindowUtility.
      get { return WindowUtility.IsMove; }
    }
    /// <summary>
    /// 開いているかを返す
    /// </summary>
    public bool IsOpen
    {
      get { return WindowUtility.IsOpen; }
    }
    /// <summary>
    /// 開く。
    /// </summary>
    public bool Open()
    {
      // Clears any pending button and re-enables the colliders before opening window 0.
      pressBtn = nsAlchemyPot.FreePressBtn.None;

      GUIUtility.EnableObjectCollider( this.gameObject, true );
      return WindowUtility.Open( 0 );
    }
    /// <summary>
    /// 閉じる。
    /// </summary>
    public bool Close()
    {
      pressBtn = nsAlchemyPot.FreePressBtn.None;
      // Clears the pending button before closing window 0; it does not touch the colliders.
      return WindowUtility.Close( 0 );
    }
    /// <summary>
    /// 開く通知を受け取る。
    /// </summary>
    public void MoveFinishCallback()
    {
      WindowUtility.MoveFinishCallback();
    }
    /// <summary>
    /// 破棄する。
    /// </summary>
    public void Destroy()
    {
      WindowUtility.Destroy();
    }

    /// <summary>
    /// Filters the party bag into a fresh 480-entry buffer, copies item numbers and counts into
    /// mItemBuf and builds pages over the filtered count. The copy writes mItemBuf while the page
    /// setter reads pDat; SetItemList passes mItemBuf for both.
    /// </summary>
    public ListPageData ApplyItemList( AlchemyPotBagItemData[] pDat, int numPerPage, ITEMTYPE[] narrowDownType )
    {
        int	num = 0;
        
        // 初期化は今のとこ不要みたい。
        PARTYBAG_USER_ITEM_DATA[] itemBuf = ItemUtility.DimCreate( 480 );
        // A first tab type of 0 means no narrowing, so null is passed to the filter.
        if( narrowDownType[0] != 0 )
            num = ItemUtility.HUKURO_SHIBORIKOMI_EXE( itemBuf, narrowDownType );
        else
            num = ItemUtility.HUKURO_SHIBORIKOMI_EXE( itemBuf, null );
        
        // Copies all 480 slots, not just the first num entries returned by the filter.
        for( int i = 0; i< 480; i++ )
        {
            mItemBuf[ i ].item_no = itemBuf[ i ].item_no;
            mItemBuf[ i ].item_num = itemBuf[ i ].num;
        }
        // ページ数を計算する
        int pageNum = ( num /numPerPage ) + ( 0 != ( num % numPerPage ) ? 1 : 0 );
        
        // 流し込んでいく
        ListPageData ret = ListPageData.Create(
            pageNum,
            numPerPage,
            AlchemyPotBagItemData.Create
        );
        // 流し込んでいくためのデリゲートを作る。
        AlchemyPotFreeGetSetListPage applySetter = new AlchemyPotFreeGetSetListPage();
        applySetter.SetItemData( pDat );
        // The page count is the ceiling of num / numPerPage. For example, 13 items at 6 per page
        // give 2 + 1 = 3 pages, and 0 items give 0 pages. num also limits how many source entries
        // are read through GetBagItemData.
        applySetter.SetListPageData(
            ret,
            new AbstractGetSetListPage.GetSourceData( applySetter.GetBagItemData ),
            num );
        
        return( ret );
    }

    /// <summary>
    /// 錬金鍋に合成したという窓を表示
    /// </summary>
    public void SetAlchemyPotInWindow( bool lvup )
    {
      // Plays the position tween on formula child 1, forward when lvup is true and in reverse
      // otherwise. On lvup it also plays special tween 2.
      pressBtn = nsAlchemyPot.FreePressBtn.None;
      
      PrefabChildTag prefabTag = formula.prefabChildList[ 1 ];
      prefabTag.GetComponent<TweenPosition>().Play( lvup );

      if( lvup )
      {
        windowPrefabTag.tweenSpecialPlayList[ 2 ].PlayForward();
      }
    }

    /// <summary>
    /// ラベルを上から移動させる
    /// </summary>
    public void SetLabelAlchemyPotInWindow( string[] item_name, string alchemy_item_name, int material_num )
    {
      pressBtn = nsAlchemyPot.FreePressBtn.None;

      UILabel label = null;
      UITweener tween = null;
      // 変わらない部分
      for( int i = 0 ; i < 3 ; i++ )
      {
        // Material labels 3-5 take item_name[0..2], so item_name needs at least three entries. The
        // slot equal to material_num blinks; empty slots play tween 5+i and filled slots play
        // tween 8+i. For example, material_num 1 with names {A, B, ""}: slot 0 plays tween 8, slot
        // 1 blinks with tween 12, and slot 2 plays tween 7.
        int index = 3 + i;
        label = textListAlchemyPotIn[ index ];
        label.text = item_name[ i ];
        label.gameObject.transform.localScale = new Vector3( NORMAL_LABEL_SCALE, NORMAL_LABEL_SCALE, 0f );
        
        bool is_empty = label.text == string.Empty;
        bool put = i == material_num;
        
        if( put )
        {
          LightAlchemyPotInLabel( true, i );  
        }
        else if( is_empty ){
          LightAlchemyPotInLabel( false, i );
          tween = formula.tweenList[ 5 + i ];
          tween.Play( true );
        }
        else
        {
          LightAlchemyPotInLabel( false, i );
          tween = formula.tweenList[ 8 + i ];
          tween.Play( true );
        }
      }
      // Label 6 shows the result item's name in cyan at the smaller scale.
      label = textListAlchemyPotIn[ 6 ];
      label.text = alchemy_item_name;
      label.color = Color.cyan;
      label.gameObject.transform.localScale = new Vector3( SMALL_LAVEL_SCALE, SMALL_LAVEL_SCALE, 0f );
    }
    private void LightAlchemyPotInLabel( bool enb, int i )
    {
      
      // The blink tweens are 11 + slot, so 11 to 13. Enabling switches the tween to PingPong and
      // plays it; disabling only turns the tweener off.
      UITweener tween = formula.tweenList[ 11 + i ];
      
      if( enb ){
        tween.style = UITweener.Style.PingPong;
        tween.Play( true );
      }
      else{
        tween.enabled = false;
      }
    }

    /// <summary>
    /// その素材数に対して候補ボタンを押せるようにする。止めたり
    /// </summary>
    public void SetCandidateBtn( int candidate_btn_no, int material_num_max )
    {
      pressBtn = nsAlchemyPot.FreePressBtn.None;

      bool enb = true;
      // The button is disabled when candidate_btn_no is 0 or equals material_num_max. For example,
      // with a maximum of 3, only 1 and 2 leave it enabled.
      if( candidate_btn_no == 0 || candidate_btn_no == material_num_max )
      {
        enb = false;
      }
      SetEnableCandidateBtn( enb );
    }

    /// <summary>
    /// ラベル群の位置を変える
    /// </summary>
    public void SetLabelAlchemyPotInWindowPos( bool enb )
    {
      // Plays the position tween on formula child 2, forward or in reverse depending on enb.
      PrefabChildTag prefabTag = formula.prefabChildList[ 2 ];
      prefabTag.GetComponent<TweenPosition>().Play( enb );
    }

    /// <summary>
    /// ボタンを押せないようにしたり
    /// </summary>
    public void SetEnableAlchemyBtn( bool enabled )
    {
      pressBtn = nsAlchemyPot.FreePressBtn.None;

      // 錬金ボタンをボタン判定しないようにしたり
      PrefabChildTag prefabTag = formula.prefabChildList[ 0 ];
      // Formula child 0 is the alchemy button and formula child 3 is the candidate button. Both
      // are toggled as whole GameObjects.
      GUIUtility.EnableObject( prefabTag.gameObject, enabled );
    }
    /// <summary>
    /// ボタンを押せないようにしたり
    /// </summary>
    public void SetEnableCandidateBtn( bool enabled )
    {
      // 候補ボタンをボタン判定しないようにしたり
      PrefabChildTag prefabTag = formula.prefabChildList[ 3 ];
      GUIUtility.EnableObject( prefabTag.gameObject, enabled );
    }

    /// <summary>
    /// カーソルが合っているアイテム番号を返す。
    /// </summary>
    public short GetItemCursorOn()
    {
        int pageIndex = circularManager.currentPanelIndex;
        int cursorIndex = areaItemPanel.selectBtnIndex;
        // The index is page * 6 + cursor, so page 1, cursor 4 gives 10. A negative selectBtnIndex
        // on page 0 makes the index negative, and 0 is returned instead.
        int memoryIndex = pageIndex * ITEM_NUM_PAR_PAGE + cursorIndex;

        // 調合パネルから遷移したとき用
        if( memoryIndex < 0 ) return 0;
        
        return (short)mItemBuf[memoryIndex].item_no;
    }
    
    /// <summary>
    /// 今の合成に関するアイテムにカーソルを合わせるするとき用
    /// </summary>
    public void LightCursor( bool enb, int material_num )
    {
      // On enable, the recorded cursor row is restored. On disable, a negative selection is
      // clamped to 0 and touch info is cleared.
      if( enb )
      {
        ToolPartyBagTabedCursorRecordData pCursor = GetLastCursorRecordData() as ToolPartyBagTabedCursorRecordData;
        RestoreCursor( pCursor.GetCursor() );
      }
      else
      {
        if( areaItemPanel.selectBtnIndex < 0 ) areaItemPanel.selectBtnIndex = 0;
        itemListItem.areaItemPanel.ClearTouchInfo();
      }
      
      // Material blinking applies only to slots 0 to 2.
      if( ( 0 <= material_num ) && ( 3 > material_num ) )
      {
        LightAlchemyPotInLabel( enb, material_num );
      }
    }

    /// <summary>
    /// テロップを設定する。
    /// </summary>
    public void SetTelop(string recipe_string)
    {
      // Saves the old text into lastTelopString before replacing it, rewinds tween 0 and asks
      // PlayTelop to start it. If scrolling is declined, the text is re-centred by setting x to 0.
      telop = windowPrefabTag.prefabChildList[ 0 ];
      // テロップを記録してLastTelopStringにつめて						演出で使う。
      lastTelopString = telop.textList[ 0 ].text;

      telop.textList[ 0 ].text = recipe_string;
      telop.tweenList[ 0 ].Reset();
      
      bool enb = PlayTelop( true );
      if( false == enb ){
        Vector3 pos = telop.tweenList[ 0 ].transform.localPosition;
        pos.x = 0f;
        telop.tweenList[ 0 ].transform.localPosition = pos;
      }
    }
    /// <summary>
    /// テロップを再生する。する場合にはtrueを返す。
    /// </summary>
    /// <returns>The telop.</returns>
    /// <param name="is_play">If set to <c>true</c> is_play.</param>
    public bool PlayTelop( bool is_play )
    {
      bool enb = is_play;
      telop = windowPrefabTag.prefabChildList[ 0 ];
      
      if( enb )
      {
        // Scrolling happens only when the text is longer than 36 characters, so a 30-character
        // string stays still.
        enb = 36 < telop.textList[ 0 ].text.Length;
      }

      telop.tweenList[ 0 ].SetEnable( enb );

      return enb;
    }
	
	public override void Dispose()
	{
		// Fields are nulled only when the leak-measuring flag is set. Otherwise Dispose returns
		// without calling base.Dispose.
		if( UIDebug.IsMeasuresMemoryLeak == false ) return;
		//======================================================
		mItemBuf = null;
		recordLastCursor = null;
		telop = null;
		formula = null;
		textListAlchemyPotIn = null;
		lastTelopString = null;
        //======================================================
		base.Dispose();
		//======================================================
	}
}
