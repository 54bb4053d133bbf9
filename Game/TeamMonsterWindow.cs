/*
 * Shows the owned-monster list in pages of four over twelve reused slot objects, with a sort
 * window that picks the list order. SetTeamInfomation must come before BeginSetting, which loads
 * and sorts the stock, saves the window's parent and binds the buttons by method name.
 * UpdateStockMonsterList rebuilds slot labels, check marks and checkbox states, then rebuilds the
 * circular pager. The shared _stockNum bounds every per-slot loop, and the static
 * StockMonsterProfile.sortCategoryProperty carries the sort choice. Callers are told about slot
 * presses and sort-window changes through two registered delegates.
 */
using System;
using UnityEngine;

/// <summary>
/// 所持モンスター画面.
/// </summary>
public class TeamMonsterWindow : ListWindowBase
{
    /// <summary>リストの数.</summary>
    private const int _perPageNum = 4;

    /// <summary>
    /// Parent saved by BeginSetting so RevertTransFormParent can undo SetTransFormParent; it stays
    /// null until BeginSetting runs.
    /// </summary>
    private Transform _defalutParent;
    /// <summary>モンスター情報.</summary>
    private TeamInfomation _teamInfo;
    /// <summary>所持数.</summary>
    private int _stockNum;
    /// <summary>ソート保存値.</summary>
    private int _lastSortCursor;

    /// <summary>モンスターを一体も所持していない状態.</summary>
    private bool _isNoExistMonster;

    /// <summary>編成モンスター.</summary>
    public bool isOrganizeWindow;
    /// <summary>編成コストのindex.</summary>
    public int teamId;

    /// <summary>
    /// Set only by ShowSortWindow; while true, SetEnableMonsterButton leaves the slots alone.
    /// </summary>
    public bool _isShowSortWindow;

    private GameObject _hideColliderObject;

    private UISprite[] _checkMarkSprite;
    private UICheckbox[] _selectedStateCheckBox;

    /// <summary>
    /// Bound by name in BeginSetting, so renaming it breaks the sort button; each press flips the
    /// window's current state.
    /// </summary>
    private void PressSortButton(){
        ShowSortWindow(!_isShowSortWindow);
    }
    /// <summary>モンスターが一体もいない状態か.</summary>
    public bool IsNoExistMonster { get {return _isNoExistMonster;} }
    public void SetTeamInfomation(TeamInfomation teamInfo){
        _teamInfo = teamInfo;
    }

    /// <summary>
    /// Both arrays are sized for the twelve slot children and must exist before the Init helpers
    /// fill them. The static sort category goes back to Default on every creation.
    /// </summary>
    protected override void PostCreate(){
        base.PostCreate();
        _checkMarkSprite = new UISprite[12];
        _selectedStateCheckBox = new UICheckbox[12];

        InitCheckMarkSprite();
        InitSelectedStateCheckBox();

        StockMonsterProfile.sortCategoryProperty = TeamInfomation.SortCategory.Default;
        Init();
    }
    public override void Dispose(){
        base.Dispose();
        _defalutParent = null;
        _teamInfo = null;
        _hideColliderObject = null;
        _checkMarkSprite = null;
        _selectedStateCheckBox = null;
        _stockMonsterListDelegate = null;
        _switchedSortWindowMethod = null;

    }
    /// <summary>
    /// Needs _teamInfo set through SetTeamInfomation first. The string names passed to
    /// SetInvokeParameter must match the handler methods in this class.
    /// </summary>
    public void BeginSetting()
    {
        _defalutParent = windowInstance.transform.parent;

        // 所持モンスターリストの取得
        _stockNum = _teamInfo.LoadStockMonsterList();

        // リストのソート
        _teamInfo.SortStockMonsterList(StockMonsterProfile.sortCategoryProperty);

        // ソートボタン
        UIButtonInvoke invoke = windowPrefabTag.setInvokeList[(int)ListIndex.ButtonSort];
        UIButtonInvoke.SetInvokeParameter(invoke, this, "PressSortButton", 0);
        descTag = windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel].descriptionTag;
        UIButtonInvoke desInvoke = descTag.setInvokeList[(int)DescIndex.ButtonDecide];
        UIButtonInvoke.SetInvokeParameter(desInvoke, this, "PressDecideButton", 0);

        // Twelve slot buttons share four handlers through i % _perPageNum; for example, button 5
        // calls PressStockList1, which adds the current panel offset.
        for(int i = 0; i < 12; i ++){
            UIButtonInvoke changeInvoke = windowPrefabTag.setInvokeList[(int)ListIndex.ButtonMonster01 + i];
            UIButtonInvoke.SetInvokeParameter(changeInvoke, this, "PressStockList" + (i % _perPageNum), 0);
        }
    }
    /// <summary>
    /// Selects the first sort entry and records it as the last sort cursor, so the first opening of
    /// the sort window shows index 0.
    /// </summary>
    public override void Init()
    {
        InitItemList(windowPrefabTag.circularList[(int)ListIndex.CircularList], windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel]);
        ChangeCurrentUIAreaItemPanel(windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel], 0);
        itemListItem.SetUIAreaItemPanel(windowPrefabTag.areaItemPanelList[(int)ListIndex.AreaItemPanel], 0);

        areaItemPanel.selectBtnIndex = 0;
        _lastSortCursor = areaItemPanel.selectBtnIndex;

        areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
        areaItemPanel.activeFirstButton = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
    }

    private PrefabChildTag GetChild(int childIndex)
    {
        PrefabChildTag child = windowPrefabTag.prefabChildList[childIndex];
        return child;
    }

    /// <summary>
    /// 画面がスライド中か取得する.
    /// </summary>
    public bool IsMove{private set; get;}

    /// <summary>
    /// IsMove stays true until the base class calls MoveFinishCallback by its string name when the
    /// slide ends.
    /// </summary>
    public override void MoveWindow(bool sw)
    {
        IsMove = true;
        base.MoveWindowAndFinished(sw, base.gameObject, "MoveFinishCallback" );
    }

    private void MoveFinishCallback()
    {
        IsMove = false;
    }

    public GameObject hideColliderObject{
        set{
            _hideColliderObject = value;
        }
        get{
            return _hideColliderObject;
        }
    }

    /// <summary>
    /// Each member indexes one of several lists (text, tween, child, invoke, circular or area
    /// panel), so equal values point into different lists. LabelNum01 is the first of twelve
    /// consecutive text indices.
    /// </summary>
    enum ListIndex{
        LabelStockNum = 0,
        LabelListName = 1,

        LabelNum01 = 2,
        LabelSort = 14,
        LabelNoMonster = 15,
        TweenNoMonster = 2,

        TweenClip = 3,
        TweenSortWindow = 4,

        ChildStock01 = 0,

        ButtonMonster01 = 0,
        ButtonSort = 12,

        CircularList = 0,
        AreaItemPanel = 3,
    }

    enum StockIndex{
        LabelName = 0,
        LabelTribeName = 1,
        LabelGroupName = 2,
        LabelHp = 3,
        LabelMp = 4,
        LabelAttack = 5,
        LabelDefence = 6,
        LabelSpeed = 7,
        TweenCheck = 1,
    };

    enum DescIndex{
        Label = 0,
        ButtonDecide = 0,
        Tween = 0,
    };

    /// <summary>
    /// On show, the panel is reset and the cursor goes back to the last chosen sort; on hide, the
    /// description tween is reversed at once.
    /// </summary>
    public void ShowSortWindow(bool isShow)
    {
        if(isShow){
            areaItemPanel.Reset();
            RestoreCursorOnList(_lastSortCursor);
        }else{
            descTag.tweenList[0].PlayImmediate(false);
        }

        UITweener sortWindowTween = windowPrefabTag.tweenList[(int)ListIndex.TweenSortWindow];
        sortWindowTween.Play(isShow);
        _isShowSortWindow = isShow;

        // Colliders are blocked on the window prefab by default, or on hideColliderObject when one
        // has been set.
        GameObject hideCollObj = windowPrefabTag.gameObject;
        if(_hideColliderObject != null){
            hideCollObj = _hideColliderObject;
        }

        if(isShow){
            GUIUtility.EnableObjectCollider(hideCollObj, false);
            // These are enabled after the broad disable, so the sort window and its toggle button
            // stay tappable even if they lie under the hidden object.
            GUIUtility.EnableObjectCollider(sortWindowTween.gameObject, true);
            GUIUtility.EnableObjectCollider(windowPrefabTag.setInvokeList[(int)ListIndex.ButtonSort].gameObject, true);
        }else{
            GUIUtility.EnableObjectCollider(hideCollObj, true);
        }

        if(_switchedSortWindowMethod != null){
            _switchedSortWindowMethod(isShow);
        }
    }

    /// <summary>
    /// Does nothing without team info. With isLoadList false, the current _stockNum is kept, and
    /// the list is only re-sorted and redrawn.
    /// </summary>
    public void UpdateStockMonsterList(bool isPageStartImmediate = false ,bool isPageStartCurrent = false, bool isLoadList = true)
    {
        if(_teamInfo == null){
            return;
        }
        if(isLoadList){
            _stockNum = _teamInfo.LoadStockMonsterList();
        }

        _teamInfo.SortStockMonsterList(StockMonsterProfile.sortCategoryProperty);
        SetAllList();
        SetStockNumLabel();
        SetSortCategoryLabel();

        // The current page is read before the pager is reset, so SetStartPage can return to it.
        int page = GetCurrentPageNo();

        // Rounds up to whole pages: 9 monsters gives 9 / 4 = 2, and since 8 < 9 the count becomes
        // 3.
        int pageNum = _stockNum / _perPageNum;
        if(pageNum * _perPageNum < _stockNum){
            pageNum ++;
        }

        circularManager.SetLogicalPageNum(pageNum);
        circularManager.SetPhysicalPageNum(pageNum);
        circularManager.ResetPageManager();

        circularManager.InitPageNum();

        SetStartPage(page, pageNum, isPageStartImmediate, isPageStartCurrent);
    }

    /// <summary>
    /// Immediate mode restarts at the first panel with no animation, and the default mode restarts
    /// it animated. Current mode keeps the previous page, or steps back one when that page no
    /// longer exists: previous page 3 with 3 pages restarts animated on page 2.
    /// </summary>
    private void SetStartPage(int previousPage, int pageNum, bool isPageStartImmediate, bool isPageStartCurrent)
    {
        if(isPageStartImmediate){
            circularManager.RestartInitialPanelImmediate();
        }else if(!isPageStartCurrent){
            circularManager.RestartInitialPanel();
        }else{
            if(previousPage >= pageNum){
                if(previousPage > 0){
                    previousPage --;
                }
                circularManager.RestartInitialPanel(circularManager.GetCircularPage(previousPage), previousPage);
            }else{
                circularManager.RestartInitialPanelImmediate(circularManager.GetCircularPage(previousPage), previousPage);
            }
        }
    }

    /// <summary>
    /// Each slot's check tween is played forward at once, and the UISprite on the tween's object is
    /// cached as that slot's check mark.
    /// </summary>
    private void InitCheckMarkSprite()
    {
        UITweener tween;
        for(int i = 0; i < 12; i ++){
            tween = GetChild(i).tweenList[(int)StockIndex.TweenCheck];
            tween.PlayImmediate(true);
            _checkMarkSprite[i] = tween.gameObject.GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// Scans only the first _stockNum stock entries for the monster id. The sprite name depends on
    /// whether this is the organize window.
    /// </summary>
    public void SetCheckMark(int monsterId, bool isCheckMark, bool pressListButton = false)
    {
        for(int i = 0; i < _stockNum; i ++){
            if(_teamInfo.GetStockMonsterProfile(i) == null){
                continue;
            }

            if(_teamInfo.GetStockMonsterProfile(i).monsterId == monsterId){
                if(_checkMarkSprite[i] != null){
                    _checkMarkSprite[i].spriteName = (isOrganizeWindow) ? "_check" : "_checkStar";
                    _checkMarkSprite[i].enabled = isCheckMark;
                }

                // キャンセルで選択色を外す.
                // ただし、溢れて消えている編成を押した場合は、_selectedStateCheckBox[i]が取得できていないので、別で処理する
                if(!isCheckMark && !pressListButton){
                    // A slot whose child is inactive in the hierarchy is reset with CheckImmediate
                    // instead of an animated change.
                    CancelSelectedButton(i, (!GetChild(i).gameObject.activeInHierarchy));
                }
            }
        }
    }

    private void InitSelectedStateCheckBox()
    {
        for(int i = 0; i < 12; i ++){
            _selectedStateCheckBox[i] = GetChild(i).gameObject.GetComponent<UICheckbox>();
        }
    }

    /// <summary>
    /// Puts the slot's checkbox into the checked state, which is what this class uses to clear the
    /// selection look; null checkboxes are skipped.
    /// </summary>
    private void CancelSelectedButton(int index, bool immediate = false)
    {
        if(_selectedStateCheckBox[index] != null){
            if(immediate){
                _selectedStateCheckBox[index].CheckImmediate(true);
            }else{
                _selectedStateCheckBox[index].isChecked = true;
            }
        }
    }

    /// <summary>
    /// Toggles only the checkbox components of the first _stockNum slots; the slot colliders are
    /// left unchanged.
    /// </summary>
    public void SetCanSelectButtonAll(bool canSelect)
    {
        for(int i = 0; i < _stockNum; i ++){
            if(_selectedStateCheckBox[i] != null){
                _selectedStateCheckBox[i].enabled = canSelect;
            }
        }
    }

    /// <summary>
    /// SetShowButton runs first because in the organize window it can replace _stockNum, and the
    /// empty check must use the new count.
    /// </summary>
    private void SetAllList(){
        SetShowButton();
        _isNoExistMonster = _stockNum <= 0;
        SetShowNoExist(_isNoExistMonster);

        if(_isNoExistMonster){
            return;
        }

        for (int index = 0; index < _stockNum; index++)
        {
            // Every shown slot is reset first; in the organize window, monsters already in a team
            // are then set unchecked at once.
            CancelSelectedButton(index, true);

            SetOneOfListLabel(index);

            if(isOrganizeWindow){
                if(_teamInfo.GetStockMonsterProfile(index).isBelongTeam){
                    _selectedStateCheckBox[index].CheckImmediate(false);
                }
            }
        }
    }
    /// <summary>
    /// With excludeSelected, slots whose check mark is showing keep color and collider enabled
    /// whatever the enable value is.
    /// </summary>
    public void SetEnableMonsterButton(bool enable, bool excludeSelected = false)
    {
        for (int i=0; i<_stockNum; i++) {
            if(GetChild(i).gameObject != null && !_isShowSortWindow){
                if(excludeSelected && _checkMarkSprite[i] != null && _checkMarkSprite[i].enabled){
                    GUIUtility.EnableObjectColor(GetChild(i).gameObject, true);
                    GUIUtility.EnableObjectCollider(GetChild(i).gameObject, true);
                }else{
                    GUIUtility.EnableObjectColor(GetChild(i).gameObject, enable);
                    GUIUtility.EnableObjectCollider(GetChild(i).gameObject, enable);
                }
            }
        }
    }
    private void SetShowButton()
    {
        // 編成可能モンスター一覧の場合は、編成モンスターを表示しない.
        if(isOrganizeWindow){
            // With teamId 0 the count comes from NoTreatStockMonster(1), and with any other teamId
            // from NoTreatStockMonster(0).
            int dispIndex = (teamId == 0) ? 1 : 0;
            _stockNum = _teamInfo.NoTreatStockMonster(dispIndex);
        }

        // Of the twelve slots, only indices below _stockNum keep their number label and child
        // object active.
        for (int i = 0; i < 12; i ++){
            bool isShowMonster = i < _stockNum;
            (windowPrefabTag.textList[(int)ListIndex.LabelNum01 + i]).enabled = isShowMonster;
            GetChild(i).gameObject.SetActive(isShowMonster);
        }
    }
    /// <summary>
    /// Called with true when there are no monsters; it plays the no-monster tween and the next
    /// tween in the list, and hides the sort label and sort button.
    /// </summary>
    private void SetShowNoExist(bool isExist){
        windowPrefabTag.tweenList[(int)ListIndex.TweenNoMonster].Play(isExist);
        windowPrefabTag.tweenList[(int)ListIndex.TweenNoMonster + 1].Play(isExist);

        (windowPrefabTag.textList[(int)ListIndex.LabelSort]).gameObject.SetActive(!isExist);
        (windowPrefabTag.setInvokeList[(int)ListIndex.ButtonSort]).gameObject.SetActive(!isExist);
    }

    private SwitchedSortWindowDelegate _switchedSortWindowMethod;
    /// <summary>ソート画面切り替えのデリゲート登録用コールバック.</summary>
    /// <remarks>ソート画面が表示されているのか知りたい時に利用する.</remarks>
    /// <param name="method">登録するメソッド.</param>
    public void SetSwitchedSortWindowMethod(SwitchedSortWindowDelegate method)
    {
        _switchedSortWindowMethod = method;
    }

    private StockMonsterListDelegate _stockMonsterListDelegate;
    /// <summary>モンスターボタンのデリゲート登録用コールバック.</summary>
    /// <param name="method">登録するメソッド.</param>
    public void SetStockMonsterListDelegate(StockMonsterListDelegate method)
    {
        _stockMonsterListDelegate = method;
    }

    private void PressStockList0(){
        PressStockList(0);
    }

    private void PressStockList1(){
        PressStockList(1);
    }

    private void PressStockList2(){
        PressStockList(2);
    }

    private void PressStockList3(){
        PressStockList(3);
    }

    /// <summary>
    /// The list index is the slot plus four per panel: slot 2 on panel 1 gives 6. The delegate
    /// receives the slot index, not the list index, and is called without a null check.
    /// </summary>
    private void PressStockList(int index){
        int pageNum = circularManager.currentPanelIndex;
        int listIndex = index + pageNum * _perPageNum;

        UIDebug.Log("PressStockMonsterList:" + "Index = " + listIndex);
        if(_teamInfo.GetStockMonsterProfile(listIndex) != null){
            _stockMonsterListDelegate(_teamInfo.GetStockMonsterProfile(listIndex).monsterId, index);
        }
    }
    /// <summary>
    /// A double tap on a sort entry acts the same as the decide button.
    /// </summary>
    protected override void TwiceTapItem(){
        UIDebug.Log("TwiceTap");
        PressDecideButton();
    }

    /// <summary>
    /// The sort id is 151 plus the selected entry index (entry 2 gives 153), cast straight to
    /// SortCategory. The list is reloaded only outside the organize window.
    /// </summary>
    private void PressDecideButton()
    {
        UIDebug.Log(GetCurrentSelectIndex().ToString());
        int MONSTER_SORT_BASE = 151;
        int sortId = MONSTER_SORT_BASE + GetCurrentSelectIndex();
        StockMonsterProfile.sortCategoryProperty = (TeamInfomation.SortCategory)sortId;

        _lastSortCursor = GetCurrentSelectIndex();

        UpdateStockMonsterList(false, false, !isOrganizeWindow);
        ShowSortWindow(false);
    }

    /// <summary>
    /// Empty profiles leave the slot untouched. Labels use the dead color when the profile found by
    /// id has hp 0.
    /// </summary>
    private void SetOneOfListLabel(int index)
    {
        if(_teamInfo.GetStockMonsterProfile(index) == null){
            return;
        }

        int monsterId = _teamInfo.GetStockMonsterProfile(index).monsterId;

        GetChild(index).spriteList[0].spriteName = TeamInfomation.GetMonsterIconNameFromMonsterId(monsterId);

        foreach(UILabel label in GetChild(index).textList){
            if(_teamInfo.GetStockMonsterProfileFromId(monsterId).hp == 0){
                label.color = NGUIGlobalSetting.COLOR_DEAD;
            }else{
                label.color = NGUIGlobalSetting.COLOR_DEFAULT;
            }
        }

        SetCheckMark(monsterId, _teamInfo.GetStockMonsterProfile(index).isBelongTeam);

        UILabel nameLabel = GetChild(index).textList[(int)StockIndex.LabelName];
        UILabel tribeNameLabel = GetChild(index).textList[(int)StockIndex.LabelTribeName];
        UILabel groupNameLabel = GetChild(index).textList[(int)StockIndex.LabelGroupName];
        SetTagString(nameLabel, 0, _teamInfo.GetStockMonsterProfile(index).name);
        SetTagString(tribeNameLabel, 1, _teamInfo.GetStockMonsterProfile(index).tribeName);
        SetTagString(groupNameLabel, 2, _teamInfo.GetStockMonsterProfile(index).groupName);

        UILabel hpLabel = GetChild(index).textList[(int)StockIndex.LabelHp];
        UILabel mpLabel = GetChild(index).textList[(int)StockIndex.LabelMp];
        UILabel attackLabel = GetChild(index).textList[(int)StockIndex.LabelAttack];
        UILabel defenceLabel = GetChild(index).textList[(int)StockIndex.LabelDefence];
        UILabel speedLabel = GetChild(index).textList[(int)StockIndex.LabelSpeed];
        // Stats come from GetMonsterProfile, whose second argument is true except in the organize
        // window.
        SetTagValue(hpLabel, 0, _teamInfo.GetMonsterProfile(monsterId, !isOrganizeWindow).hp);
        SetTagValue(mpLabel, 1, _teamInfo.GetMonsterProfile(monsterId, !isOrganizeWindow).mp);
        SetTagValue(attackLabel, 2, _teamInfo.GetMonsterProfile(monsterId, !isOrganizeWindow).attack);
        SetTagValue(defenceLabel, 3, _teamInfo.GetMonsterProfile(monsterId, !isOrganizeWindow).defence);
        SetTagValue(speedLabel, 4, _teamInfo.GetMonsterProfile(monsterId, !isOrganizeWindow).speed);
    }

    public void SetListNameIsStock(){
        SetLabelText(windowPrefabTag.textList[(int)ListIndex.LabelListName], 64075);
    }

    public void SetListNameIsAllMonster(){
        SetLabelText(windowPrefabTag.textList[(int)ListIndex.LabelListName], 64141);
    }

    public void SetListNameIsTeamMonster(){
        SetLabelText(windowPrefabTag.textList[(int)ListIndex.LabelListName], 64179);
    }

    private void SetStockNumLabel()
    {
        SetTagValue(windowPrefabTag.textList[(int)ListIndex.LabelStockNum], 0, _stockNum);
    }

    /// <summary>
    /// Default is shown with the Id label, and the message id is 64000 plus the enum value.
    /// </summary>
    private void SetSortCategoryLabel()
    {
        TeamInfomation.SortCategory disp = StockMonsterProfile.sortCategoryProperty;
        if(StockMonsterProfile.sortCategoryProperty == TeamInfomation.SortCategory.Default){
            disp = TeamInfomation.SortCategory.Id;
        }

        string str = MessageManager.GetCommonMsgBody(64000 + (int)disp);

        SetTagString(windowPrefabTag.textList[(int)ListIndex.LabelSort], 0, str);
    }

    public void SetTransFormParent(Transform parent)
    {
        windowInstance.transform.parent = parent;
    }

    /// <summary>
    /// Does nothing before BeginSetting has recorded the original parent.
    /// </summary>
    public void RevertTransFormParent()
    {
        if(_defalutParent != null){
            windowInstance.transform.parent = _defalutParent;
        }
    }

    #region CallBackDelegate

    public delegate void SwitchedSortWindowDelegate(bool sw);
    public delegate void StockMonsterListDelegate(int monsterId, int index);
    #endregion

}
