/*
 * Shows the items collected in each of 8 categories as a paged list of 12 per page, with
 * per-category counts, completion stars, a description panel and a sort button. Category counts
 * and totals are computed into the shared item_collection.item_c_mode arrays by
 * SetItemCollectionDispNum, and SetItemCollecttionList then builds the list for
 * item_c_mode.list_type from those counts. Each category has its own cursor record, chosen by
 * selectedCategory, which is -1 after Init and must be set to 0-7 before a list is built. Every
 * category or sort button press goes through PressBtn, which locks this window's colliders until
 * the value is set back to None.
 */
using UnityEngine;

public class RecordOfBattleItemListWindow : RecordOfBattleListWindowBase
{
    /// <summary>
    /// Button pressed most recently in this window; written only through PressBtn so the collider
    /// lock stays in step with it.
    /// </summary>
    private nsRecordOfBattle.ItemListPressBtnc pressBtn;
    /// <summary>
    /// True when the current category has zero collected items; SetItemCollectionDispNum's counts
    /// decide it, and it blocks the description text and plays the empty-list tween.
    /// </summary>
    private bool isNoItemCategory;

    /// <summary>
    /// Paths are relative to the window prefab root and are resolved once in
    /// InitGameObjectReference.
    /// </summary>
    private const string CollectionNumAllLabelSetPath = "ItemList_Top/Label_Set";
    private const string SelectCategoryLabelSetPath = "ItemList_Top/Label_Set/label_item09";
    private const string SubTitlePath = "ItemList_Top/MiniTitle/Label_MiniTitle";
    private const string SortBtnPath = "Panel_CharaList_item/Bottom/btn_11b";
    private const string ItemDescriptionPath = "Panel_CharaList_item/Panel_Discription";
    private const string ItemDescriptionLabelPath = "Panel_CharaList_item/Panel_Discription/win_05/Label";
    private GameObject CollectionNumAllLabelSet;
    private GameObject SelectCategoryLabelSet;
    private GameObject SubTitle;
    private GameObject SortBtn;
    private GameObject ItemDescription;
    private GameObject ItemDescriptionLabel;

    /// <summary>
    /// Used both for the page count in SetItemCollecttionList and for page-times-slot indexing in
    /// GetItemCursorOn.
    /// </summary>
    private const int ITEM_NUM_PAR_PAGE = 12;
    /// <summary>
    /// Index into tweenSpecialPlayList; OpenItemList plays it forward and CloseItemList plays it in
    /// reverse.
    /// </summary>
    private const int ITEM_LIST_MOVE = 0;

    /// <summary>
    /// Indices into the textList of SelectCategoryLabelSet's PrefabChildTag.
    /// </summary>
    private const int SELECTED_CATEGORY_SUBJECTION_LABEL = 1;
    private const int SELECTED_CATEGORY_NUM_LABEL = 0;
    /// <summary>
    /// Category c uses star tween c + 1, so categories 0-7 map to tweens 1-8.
    /// </summary>
    private const int COMPLETE_STAR_TWEEN_HEAD = 1;

    /// <summary>
    /// Added to the head gives tween 9, which is used for the selected category whatever its
    /// number.
    /// </summary>
    private const int SELECT_CATEGORY_COMPLETE_STAR_TWEEN = 8;

    /// <summary>
    /// Item numbers of the current category in the chosen sort order; the item in slot s of page p
    /// sits at p * 12 + s.
    /// </summary>
    private int[] ItemCollectionList;
    /// <summary>
    /// One saved cursor per category, indexed by selectedCategory.
    /// </summary>
    private RecordOfBattleItemListCursorRecordData[] recordLastCursor;

    private int selectedCategory;							// 武器・盾などの分類

    /// <summary>
    /// Item number under the cursor when the sort button was pressed, looked up again after the
    /// list is rebuilt.
    /// </summary>
    private int lastSelectItem;

    /// <summary>
    /// Starts true, so the assignment of true in InitSortItemButton changes nothing and does not
    /// toggle the button.
    /// </summary>
    private bool enableSortItemButton = true;

    public int SelectedCategory
    {
        get
        {
            return selectedCategory;
        }
	
        set
        {
            selectedCategory = value;
        }
    }

    /// <summary>
    /// 初期化。
    /// </summary>
    public override void Init()
    {
        // The rest of Init reads windowPrefabTag and circularManager.
        base.Init();

        InitGameObjectReference();

        // Three physical panels are recycled by the circular list while the logical page changes.
        InitItemList(
                        windowPrefabTag.circularList[0],
                        new UIAreaItemPanelRadioButton[]{
                            windowPrefabTag.areaItemPanelList[0],
                            windowPrefabTag.areaItemPanelList[1],
                            windowPrefabTag.areaItemPanelList[2],
                        }
                    );

        // アイテムリストの初期カーソルセット
        ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[0], 0);

        InitCusrorRecord();

        FieldMenuCursorRecordBuffer fieldMenuBuffer = FieldMenuCursorRecordBuffer.Get();
        //カーソル生成
        {
            int recordAreaStart = 0;
            // Eight slots, one per category, matching the 8-category loops below.
            int recordAreaNum = 8;

            recordLastCursor = new RecordOfBattleItemListCursorRecordData[recordAreaNum];
            for (int i = 0; i < recordLastCursor.Length; i++)
            {
                recordLastCursor[i] = fieldMenuBuffer.GetRecordOfBattleItemListCursorRecordData(recordAreaStart + i);

                // Slots are taken from FieldMenuCursorRecordBuffer and have id and type zeroed on
                // every Init.
                recordLastCursor[i].id = 0;
                recordLastCursor[i].type = 0;
            }
        }

        // -1 means no category chosen; SetItemCollecttionList indexes recordLastCursor with this,
        // so it must be set first.
        selectedCategory = -1;

        // The same handler serves both directions; it redraws whichever physical panel becomes
        // current.
        circularManager.SetDelegateWhenMoveBack(OnChangePage);
        circularManager.SetDelegateWhenMoveForward(OnChangePage);

        // Runs last because it needs SortBtn, found in InitGameObjectReference.
        InitSortItemButton();
    }

    public void InitGameObjectReference()
    {
        // Every path constant is looked up under this transform.
        Transform transform = windowPrefabTag.gameObject.transform;

        RecordOfBattleUI.FindObject(
            ref CollectionNumAllLabelSet,
            transform,
            CollectionNumAllLabelSetPath
        );
        RecordOfBattleUI.FindObject(
            ref SelectCategoryLabelSet,
            transform,
            SelectCategoryLabelSetPath
        );
        RecordOfBattleUI.FindObject(
            ref SortBtn,
            transform,
            SortBtnPath
        );
        RecordOfBattleUI.FindObject(
            ref SubTitle,
            transform,
            SubTitlePath
        );
        RecordOfBattleUI.FindObject(
            ref ItemDescription,
            transform,
            ItemDescriptionPath
        );
        RecordOfBattleUI.FindObject(
            ref ItemDescriptionLabel,
            transform,
            ItemDescriptionLabelPath
        );
    }

    public void SetItemCollectionDispNum()
    {
        int i = 0;
        // For each of the 8 categories, a null buffer with ID sort stores the returned count as
        // collected_num, and the total is written through the ref argument.
        for (int max = 8, category = i; category < max; category++)
        {
            item_collection.item_c_mode.p_collected_num[category] = item_collection.get_collectred_list(category, null, ref item_collection.item_c_mode.p_collected_total[category], C_LISTMENU.MSORT.ID);
            UILabel label = CollectionNumAllLabelSet.GetComponent<PrefabChildTag>().textList[category] as UILabel;
            // Label index equals the category number.
            SetTagValue(label, category, item_collection.item_c_mode.p_collected_num[category], true);
        }
    }

    public void EnableDispCompletionStar()
    {
        int i = 0;
        for (int max = 8, category = i; category < max; category++)
        {
            // Category 0 drives tween 1 and category 7 drives tween 8.
            EnableDispCompletionStar(category, COMPLETE_STAR_TWEEN_HEAD + category);
        }
    }

    public void EnableDispCompletionStarSelect(int category_select)
    {
        EnableDispCompletionStar(category_select, COMPLETE_STAR_TWEEN_HEAD + SELECT_CATEGORY_COMPLETE_STAR_TWEEN);
    }

    public void EnableDispCompletionStar(int category_select, int tween_id)
    {
        int collected_num = item_collection.item_c_mode.p_collected_num[category_select];
        int collected_total = item_collection.item_c_mode.p_collected_total[category_select];
        // Complete means count equals total, so 5 of 5 plays the star forward and 4 of 5 plays it
        // back; a category with 0 of 0 also counts as complete.
        item_collection.item_c_mode.p_colleted_complete[category_select] = collected_num == collected_total;

        bool sw = item_collection.item_c_mode.p_colleted_complete[category_select];
        UITweener completeTween = CollectionNumAllLabelSet.GetComponent<PrefabChildTag>().tweenList[tween_id] as UITweener;
        completeTween.Play(sw);
    }

    /// <summary>
    /// msg_id goes on the category name label, and msg_id + 1 goes on the count label.
    /// </summary>
    public void SetSelectCategory(string category_subjection_select, int msg_id, int category_num_select)
    {
        UILabel categorySubjectionLabel = SelectCategoryLabelSet.GetComponent<PrefabChildTag>().textList[SELECTED_CATEGORY_SUBJECTION_LABEL] as UILabel;
        categorySubjectionLabel.messageId = msg_id;
        categorySubjectionLabel.text = category_subjection_select;

        UILabel categoryNumLabel = SelectCategoryLabelSet.GetComponent<PrefabChildTag>().textList[SELECTED_CATEGORY_NUM_LABEL] as UILabel;
        // Shows the count stored for category_num_select, so SetItemCollectionDispNum must have
        // run beforehand.
        SetTagValue(categoryNumLabel, category_num_select, item_collection.item_c_mode.p_collected_num[category_num_select], true);
        SetLabelText(categoryNumLabel, msg_id + 1);
    }

    public void SetListType(int type)
    {
        // SetItemCollecttionList builds its list from this category.
        item_collection.item_c_mode.list_type = type;
    }

    public void SetSortMode(C_LISTMENU.MSORT sort)
    {
        item_collection.item_c_mode.m_sort = sort;
    }

    /// <summary>
    /// Rebuilds the list for item_c_mode.list_type, pages it, and decides where the cursor goes,
    /// then redraws the panel at that page.
    /// </summary>
    public void SetItemCollecttionList()
    {
        // Makes the selected category's saved cursor current before the list is rebuilt.
        SetCursorRecordData(recordLastCursor[selectedCategory]);

        // The array length comes from the count stored earlier by SetItemCollectionDispNum, not
        // from a fresh query.
        int collected_list_length = item_collection.item_c_mode.p_collected_num[item_collection.item_c_mode.list_type];
        isNoItemCategory = (collected_list_length == 0);

        ItemCollectionList = new int[collected_list_length];
        // This call fills the array in the sort order set through SetSortMode.
        item_collection.get_collectred_list(item_collection.item_c_mode.list_type, ItemCollectionList, ref item_collection.item_c_mode.p_collected_total[item_collection.item_c_mode.list_type], item_collection.item_c_mode.m_sort);
        SettingItemPanelDefault();

        RecordOfBattleItemListData[] items = new RecordOfBattleItemListData[collected_list_length];
        for (int i = 0; i < collected_list_length; i++)
        {
            items[i] = new RecordOfBattleItemListData();
            items[i].item_no = ItemCollectionList[i];
        }

        UITweener tween = windowPrefabTag.prefabChildList[1].tweenList[3] as UITweener;
        // Tween 3 of child 1 plays forward for an empty category and in reverse otherwise.
        tween.Play(isNoItemCategory);

        // For 25 items, 25 % 12 is 1, so one extra page is added to 25 / 12 = 2, giving 3 pages;
        // 24 items give 2 pages and 0 items give 0.
        int extra_disp_page = (((collected_list_length % ITEM_NUM_PAR_PAGE) != 0) ? (1) : (0));		// オーバーフロー分リストを表示するか
        int disp_page = (collected_list_length / ITEM_NUM_PAR_PAGE) + extra_disp_page;

        listPageData = ListPageData.Create(disp_page, ITEM_NUM_PAR_PAGE, RecordOfBattleItemListData.Create);

        RecordOfBattleGetSetItemListPage getSetItemListPage = new RecordOfBattleGetSetItemListPage();

        getSetItemListPage.SetItemData(items);

        getSetItemListPage.SetListPageData(listPageData, getSetItemListPage.GetBagItemData, collected_list_length);

        // ページ送り設定
        circularManager.SetLogicalPageNum(listPageData.totalPageNum);
        circularManager.ResetPageManager(true, true);

        // ページ送り上下表示の設定
        circularManager.InitPageNum(SetDispSortItemButton, PageCounter.PageNumberDisp.Text, null, null);

        RecordOfBattleGetSetItemListPage refRecordOfBattleGetSetItemListPage = new RecordOfBattleGetSetItemListPage();
        RecordOfBattleItemListCursorRecordData cursorData = GetLastCursorRecordData() as RecordOfBattleItemListCursorRecordData;

        // Three cases: a cursor never set gets an initial position, a post-sort cursor follows
        // lastSelectItem, and any other cursor is range-checked.
        if (cursorData.IsSet() == false)
        {
            refRecordOfBattleGetSetItemListPage.DecideInitialCursorPosition(listPageData, cursorData);
            cursorData.Dump();
        }
        else
        {
            if (cursorData.Style == CursorSortRecordData.SetStyle.FollowLastSelectItem)
            {
                int cursorPage = 0;
                int cursorIndex = 0;
                // If the item is no longer in the list, the cursor falls back to page 0, slot 0.
                if (refRecordOfBattleGetSetItemListPage.SearchItemInList(ref cursorPage, ref cursorIndex, listPageData, lastSelectItem) == false)
                {
                    UIDebug.Log("SearchItemInList:not found.");

                    cursorPage = 0;
                    cursorIndex = 0;
                }

                cursorData.Set(cursorPage, cursorIndex);

                UIDebug.Log("->Page" + cursorPage + ":" + cursorIndex);
            }
            else
            {
                // A non-zero result marks an out-of-range position and is passed on to
                // CorrectCursorPosition.
                int isOutOfRangeCursorPosition = refRecordOfBattleGetSetItemListPage.CheckCursorPosition(listPageData, cursorData);

                if (isOutOfRangeCursorPosition != 0)
                {
                    UIDebug.Log("CusorData is invald.");
                    cursorData.Dump();

                    if (refRecordOfBattleGetSetItemListPage.CorrectCursorPosition(isOutOfRangeCursorPosition, listPageData, cursorData) == false)
                    {
                        // A position that cannot be corrected is reset.
                        cursorData.Reset();
                    }

                    cursorData.Dump();
                }
            }

            // Following the last item applies to one rebuild only; later rebuilds validate the
            // stored position instead.
            cursorData.Style = CursorSortRecordData.SetStyle.None;
        }

        // Fills the current physical panel with the cursor's page; an empty page clears touch info
        // through SetNoItemPageForBag.
        refRecordOfBattleGetSetItemListPage.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, cursorData.GetPage(), SetNoItemPageForBag);
        RestoreCursor(cursorData.GetCursor());

        circularManager.SetPageNum();
        // Restarts the circular list on the cursor's page, so the visible page and the cursor
        // agree.
        circularManager.RestartInitialPanel(circularManager.CurrentPanel, cursorData.GetPage());
    }

    private void SetNoItemPageForBag(bool sw, int pageNo)
    {
        // sw is true when the page has no items.
        if (sw)
        {	// True:empty
            itemListItem.areaItemPanel.ClearTouchInfo();
        }
    }

    public void SetSubTitleWindow(string sub_title, int msg_id)
    {
        UILabel subTitleLabel = SubTitle.GetComponent<UILabel>();
        subTitleLabel.messageId = msg_id;
        subTitleLabel.text = sub_title;
    }

    public void SetItemDescriptionLabel()
    {
        // With no items, ItemCollectionList is empty and GetItemCursorOn would have nothing to
        // index.
        if (isNoItemCategory)
        {
            return;
        }

        CMessage msg = DescriptionMsg.AddLabel(ItemDescriptionLabel.GetComponent<UILabel>());

        short item_id = GetItemCursorOn();

        // A result of 0 from IsEnableEquipItem selects the precious-item description; any other
        // value selects the normal one.
        if (itemdata.IsEnableEquipItem(item_id) == 0)
        {
            DescriptionMsg.CollectItemListPrecious(msg, item_id);
        }
        else
        {
            DescriptionMsg.CollectItemList(msg, item_id);
        }
    }


    public void CloseItemDesctiption()
    {
        // Playing the position tween in reverse slides the description panel away.
        ItemDescription.GetComponent<TweenPosition>().Play(false);
    }

    public short GetItemCursorOn()
    {
        // 表示ページ番号
        int listPageNo = circularManager.currentPanelIndex;

        // 表示リスト番号
        int listNo = areaItemPanel.selectBtnIndex;

        // Page 2, slot 5 gives 2 * 12 + 5 = 29; -1 occurs only on page 0 with no button selected
        // (selectBtnIndex -1), and it is mapped to the first item.
        int itemIndex = (listPageNo * ITEM_NUM_PAR_PAGE) + listNo;

        if (itemIndex == -1)
        {
            itemIndex = 0;
        }

        return (short)ItemCollectionList[itemIndex];
    }

    public void OpenItemList()
    {
        windowPrefabTag.tweenSpecialPlayList[ITEM_LIST_MOVE].PlayForward();
    }

    public void CloseItemList()
    {
        windowPrefabTag.tweenSpecialPlayList[ITEM_LIST_MOVE].PlayReverse();
    }

    public void OnChangePage(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
    {
        // Read before the panels are reset and switched, so the old selection state is still
        // known.
        int selectedItemIndex = areaItemPanel.selectBtnIndex;

        SettingItemPanelDefault();

        ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);
        // The physical index picks the panel, and the logical index below picks which page of data
        // fills it.
        itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[setPhysicalPageIndex], 0);

        RecordOfBattleGetSetItemListPage inRecordOfBattleGetSetItemListPage = new RecordOfBattleGetSetItemListPage();
        inRecordOfBattleGetSetItemListPage.SetUIAreaItemPanelFromListPageData(itemListItem.areaItemPanel, listPageData, currentLogicalPageIndex, null);

        // If a button was selected on the old page, the first slot of the new page becomes
        // selected; otherwise nothing is selected.
        if (selectedItemIndex != -1)
        {
            areaItemPanel.selectBtnIndex = 0;
            areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
            areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        }
    }


    /// <summary>
    /// true restores the category's saved cursor; false raises a negative selection index to 0 and
    /// clears touch info.
    /// </summary>
    public void LightCursor(bool enb, int set_cursor = -1)
    {
        RecordOfBattleItemListCursorRecordData recordData;

        if (enb)
        {
            recordData = GetLastCursorRecordData() as RecordOfBattleItemListCursorRecordData;

            RestoreCursor(recordData.GetCursor());
        }
        else
        {
            if (areaItemPanel.selectBtnIndex < 0)
            {
                areaItemPanel.selectBtnIndex = 0;
            }
            itemListItem.areaItemPanel.ClearTouchInfo();
        }
    }

    public void ChangeLabelColorBlack()
    {
        ColorChanger colorChanger = new ColorChanger();
        UIWidget[] uLab = windowPrefabTag.prefabChildList[0].gameObject.GetComponentsInChildren<UIWidget>();
        // Brightness 0 is applied to every widget under prefab child 0.
        colorChanger.ChangeBrightness(uLab, 0f, false);
    }

    public override bool Open()
    {
        // Resetting to None on open and close restores colliders and clears the field-level button
        // state.
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.None;

        return base.Open();
    }

    public override bool Close()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.None;

        return base.Close();
    }

    public nsRecordOfBattle.ItemListPressBtnc PressBtn
    {
        get
        {
            return pressBtn;
        }
        set
        {
            // None clears FieldRecordOfBattle's pressed button and restores colliders; any other
            // value disables this window's colliders, blocking further input until None is set.
            if (value == nsRecordOfBattle.ItemListPressBtnc.None)
            {
                FieldRecordOfBattle.Get().PressBtn = PressCommonButton.None;
                WindowUtility.RevertObjectCollider();
            }
            else
            {
                WindowUtility.EnableObjectCollider(gameObject, false);
            }
            pressBtn = value;
        }
    }


    /// <summary>
    /// Each press handler only records its button; acting on it is left to whatever reads PressBtn.
    /// </summary>
    public void PressAllBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.All;
    }

    public void PressWeaponBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Weapon;
    }

    public void PressArmorBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Armor;
    }

    public void PressShieldBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Shield;
    }

    public void PressHelmBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Helm;
    }

    public void PressAccessoryBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Accessory;
    }

    public void PressItemBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Item;
    }

    public void PressImportantBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Important;
    }

    public void PressSortBtn()
    {
        PressBtn = nsRecordOfBattle.ItemListPressBtnc.Sort;
    }

    // ソートボタン関連

    private void InitSortItemButton()
    {
        UIButtonInvoke uiButtonInvoke;
        uiButtonInvoke = SortBtn.GetComponent<UIButtonInvoke>();
        // The sort button calls PressSortItem by name, so renaming that method breaks the button.
        UIButtonInvoke.SetInvokeParameter(uiButtonInvoke, this, "PressSortItem", 0f);
        EnableSortItemButton = true;
        lastSelectItem = 0;
    }

    public void SortedItem()
    {
        // Marks the current cursor to follow lastSelectItem on the next SetItemCollecttionList; it
        // does nothing when there is no item-list cursor record.
        RecordOfBattleItemListCursorRecordData cursorData = GetLastCursorRecordData() as RecordOfBattleItemListCursorRecordData;

        if (cursorData != null)
        {
            cursorData.Style = CursorSortRecordData.SetStyle.FollowLastSelectItem;
        }
    }

    private void PressSortItem()
    {
        UIDebug.Log("PressSortItem");
        // Captured before the press so the item can be found again after re-sorting.
        lastSelectItem = GetItemCursorOn();
        PressSortBtn();
    }

    public bool EnableSortItemButton
    {
        get
        {
            return enableSortItemButton;
        }
        set
        {
            // Acts only on a real change, and toggles the whole button hierarchy when SortBtn
            // exists.
            if (enableSortItemButton != value)
            {
                enableSortItemButton = value;
                if (SortBtn != null)
                {
                    GUIUtility.SetActiveRecursively(SortBtn, enableSortItemButton);
                }
            }
        }

    }

    /// <summary>
    /// Called by the page counter; it sets SortBtn active directly, without touching
    /// enableSortItemButton.
    /// </summary>
    private void SetDispSortItemButton(bool sw, int totalIndex, int currentIndex)
    {
        if (sw)
        {
            SortBtn.SetActive(true);
        }
        else
        {
            SortBtn.SetActive(false);
        }
    }

    public override void InitCusrorRecord()
    {
        // Registers backup and restore callbacks with the cursor record list; the middle callback
        // is null.
        cursorRecordList.InitCusrorRecord(BackupCursorOnList, null, RestoreCursorAndActiveFirstButtonOnList);
    }

    // リストカーソル復帰
    // 「ボタン待機状態」にして復帰させる
    protected void RestoreCursorAndActiveFirstButtonOnList(int lastCursor)
    {
        // A negative index means no saved cursor, and the panel is left as it is.
        if (lastCursor >= 0)
        {
            areaItemPanel.selectBtnIndex = lastCursor;
            areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
            // The selected button becomes both the active radio button and the one waiting for
            // input.
            areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
        }
    }

    public override void Dispose()
    {
        // All of it, including base.Dispose, runs only when UIDebug.IsMeasuresMemoryLeak is set.
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            recordLastCursor = null;
            ItemCollectionList = null;

            // GameObject
            ItemDescriptionLabel = null;
            ItemDescription = null;
            SortBtn = null;
            SubTitle = null;
            SelectCategoryLabelSet = null;
            CollectionNumAllLabelSet = null;

            base.Dispose();
        }
    }
}
