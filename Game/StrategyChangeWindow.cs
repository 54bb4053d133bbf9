/// <summary>
/// Shows a list of battle tactics for a party member, restores that member's last cursor position
/// from a shared buffer and records the tactic picked. Init builds the per-member cursor records,
/// the list panel and the party-member strip. ChangeList then fills the list for a given member
/// through SetItemList and applies changeMode: One highlights only the target member and calls
/// DisableListbaseItem on that member's current tactic, while All highlights every member. Choosing
/// a tactic, by the invoke button or a double tap, stores it in decideTactics and ends the window,
/// after which the caller reads it through GetDecideTactics.
/// </summary>
public class StrategyChangeWindow : ListWindowBase, IUICommonSpecification03
{
    public enum Mode
    {
        None = 0,
        One,
        All
    }

    private enum DescIndex
    {
        DescLabel = 0,

        ButtonLabel = 1,

        Win02Label = 2,

        MoveTween = 0
    }

    private enum ListIndex
    {
        MoveTween = 0,		//!< 移動系演出。
        Action0 = 0,        //!< プレイヤー1行動種別
        Action1 = 1,        //!< プレイヤー2行動種別
        Action2 = 2,        //!< プレイヤー3行動種別
        Action3 = 3,        //!< プレイヤー4行動種別
        Name0 = 4,
        Name1 = 5,
        Name2 = 6,
        Name3 = 7,
        BtnInvoke0 = 0,     //!< 戦略変更ボタン。
        AreaItemPanel = 0,   //!< 戦略変更エリア。

        ChildMemberAction = 0
    }

    /// <summary>
    /// Selects what ChangeList sets up: One targets a single member, All marks every member, and
    /// None sets up neither.
    /// </summary>
    public StrategyChangeWindow.Mode changeMode;

    public const int TYPE_CHANGE_STRATEGY = 2336;

    /// <summary>
    /// Member index set by SetItemList and used to index both recordLastCursor and the strip
    /// sprites in memberActionWindow.spriteList.
    /// </summary>
    private int targetPlayerIndex;

    /// <summary>
    /// List slot handled by One mode, kept so the next ChangeList can pass it back with true; -1
    /// means nothing is pending.
    /// </summary>
    private int disableBattleTacticsIndex;

    private PrefabChildTag memberActionWindow;

    /// <summary>
    /// Tactic picked by DecideTactics; it is reset to NULL only in Init, so it keeps an earlier
    /// pick if the window ends with no selected button.
    /// </summary>
    private PLAYER_AI_TYPE decideTactics = PLAYER_AI_TYPE.NULL;

    /// <summary>
    /// Per-member cursor records taken from the shared buffer; a slot stays null when the buffer
    /// returns null for it.
    /// </summary>
    private CursorRecordData[] recordLastCursor;

    private UICommonSpecification03 commonSpec03;

    public override void Init()
    {
        this.InitCusrorRecord();
        this.recordLastCursor = new CursorRecordData[5];
        CursorRecordData cursorRecordData = null;
        for (int i = 0; i < this.recordLastCursor.Length; i++)
        {
            // Member i reads buffer slot i + 10, so members 0 to 4 use slots 10 to 14; each record
            // found is re-tagged with id i and TYPE_CHANGE_STRATEGY.
            cursorRecordData = FieldMenuCursorRecordBuffer.Get().GetCursorRecordData(i + 10);
            if (cursorRecordData != null)
            {
                this.recordLastCursor[i] = cursorRecordData;
                this.recordLastCursor[i].id = i;
                this.recordLastCursor[i].type = StrategyChangeWindow.TYPE_CHANGE_STRATEGY;
            }
        }
        this.disableBattleTacticsIndex = -1;
        this.decideTactics = PLAYER_AI_TYPE.NULL;
        // The first child prefab holds the member strip whose sprites InitPartyMemberAction and
        // SetPartyMemberActionWindow change.
        this.memberActionWindow = this.windowPrefabTag.prefabChildList[0];
        // commonSpec03 has to exist before SetItemList calls SetFontColorByRate, so it is created
        // here.
        this.InitFontColorByRate();
        this.InitItemList(null, new UIAreaItemPanelRadioButton[]
        {
            this.windowPrefabTag.areaItemPanelList[0]
        });
        this.ChangeCurrentUIAreaItemPanel(this.windowPrefabTag.areaItemPanelList[0], 0);
        this.InitPartyMemberAction();
    }

    public override void ChangeList(int charIndex)
    {
        this.SetItemList(charIndex);
        this.SettingItemPanelDefault();
        this.areaItemPanel.ResetNowTouchButtonFromOutside(true);
        // Hand back the slot saved by the previous One-mode call before the new mode is applied,
        // then clear it so it is passed back only once.
        if (this.disableBattleTacticsIndex != -1)
        {
            this.areaItemPanel.DisableListbaseItem(this.disableBattleTacticsIndex, true);
            this.disableBattleTacticsIndex = -1;
        }
        if (this.changeMode == StrategyChangeWindow.Mode.One)
        {
            this.InitStrategyChangeOneMode();
        }
        else if (this.changeMode == StrategyChangeWindow.Mode.All)
        {
            this.InitStrategyChangeAllMode();
        }
        // MoveDescriptionWindow(false) is called only when the panel reports that the window can
        // move.
        this.ResetDescriptionWindow();
    }

    public override void SetItemList(int charIndex)
    {
        this.targetPlayerIndex = charIndex;
        // recordLastCursor has 5 slots, so charIndex must be 0 to 4; a slot that Init left null is
        // passed on as null.
        this.SetCursorRecordData(this.recordLastCursor[this.targetPlayerIndex]);
        this.listPageData = this.utility.ApplyBattleTacticsList(6);
        if (GUIUtility.IsPlayerIndex(this.targetPlayerIndex))
        {
            PLAYER_AI_TYPE tacticsByOrder = GUIUtility.GetTacticsByOrder(this.targetPlayerIndex);
            // Gives -1 when the tactic is not among the panel's option values, and then nothing is
            // marked.
            int typeIndex = this.SearchPlayerAITypeIndex(tacticsByOrder);
            // Mark the member's current tactic (itemType 1) only if it is in the list and page 0
            // holds that many entries; for example typeIndex 3 needs totalDataNum of at least 4.
            if (typeIndex >= 0 && this.listPageData.totalPageNum >= 1)
            {
                ListPageOne page = this.listPageData.GetPage(0);
                if (page.totalDataNum >= typeIndex + 1)
                {
                    ListDataOne data = page.GetData(typeIndex);
                    data.itemType = 1;
                }
            }
        }
        if (this.circularManager != null)
        {
            this.circularManager.SetLogicalPageNum(this.listPageData.totalPageNum);
            this.circularManager.ResetPageManager(true, true);
            this.circularManager.InitPageNum(null, PageCounter.PageNumberDisp.Auto, null, null);
        }
        BattleTacticsListPage battleTacticsListPage = new BattleTacticsListPage();
        CursorRecordData lastCursorRecordData = this.GetLastCursorRecordData();
        // A record with no saved position gets a start position from the list. A saved one is
        // checked against the current list, and a non-zero result triggers a correction; if the
        // correction fails, the record is reset.
        if (!lastCursorRecordData.IsSet())
        {
            battleTacticsListPage.DecideInitialCursorPosition(this.listPageData, lastCursorRecordData);
            lastCursorRecordData.Dump();
        }
        else
        {
            int checkResult = battleTacticsListPage.CheckCursorPosition(this.listPageData, lastCursorRecordData);
            if (checkResult != 0)
            {
                UIDebug.Log("CusorData is invald.");
                lastCursorRecordData.Dump();
                if (!battleTacticsListPage.CorrectCursorPosition(checkResult, this.listPageData, lastCursorRecordData))
                {
                    lastCursorRecordData.Reset();
                }
                lastCursorRecordData.Dump();
            }
        }
        // The panel is filled from the page the checked record points to, and the cursor is then
        // restored inside that page.
        battleTacticsListPage.SetUIAreaItemPanelFromListPageData(this.itemListItem.areaItemPanel, this.listPageData, lastCursorRecordData.GetPage(), null);
        this.RestoreCursor(lastCursorRecordData.GetCursor());
        if (this.circularManager != null)
        {
            this.circularManager.SetPageNum();
        }
        // SetDescriptionText reads the panel's selected button, so it runs after RestoreCursor.
        this.SetButtonStyle();
        this.SetDescriptionText();
        if (GUIUtility.IsPlayerIndex(this.targetPlayerIndex))
        {
            // Item font colour follows the member's HP rate; without a valid player index the
            // colour is left as it was.
            this.SetFontColorByRate(GUIUtility.GetRateByHP(this.targetPlayerIndex));
        }
        if (this.circularManager != null)
        {
            this.circularManager.RestartInitialPanel();
        }
    }

    protected override void SetDescriptionText()
    {
        // With no selection (index -1) the description text is left unchanged.
        if (this.areaItemPanel.selectBtnIndex >= 0)
        {
            // listItemsOpt holds each button's tactic as an int, which is cast back to the enum
            // here.
            PLAYER_AI_TYPE decideButton = (PLAYER_AI_TYPE)(this.areaItemPanel.listItemsOpt[this.areaItemPanel.selectBtnIndex]);
            DescriptionMsg.Tactics(DescriptionMsg.AddLabel(this.descriptionText), decideButton);
        }
    }

    protected override void SetButtonStyle()
    {
        base.SetActionButtonText(this.descTag.textList[1], 60303);
        // The invoke button is bound to DecideTactics by its method name, so the string must match
        // that method.
        UIButtonInvoke.SetInvokeParameter(this.windowPrefabTag.setInvokeList[0], this, "DecideTactics", 0f);
    }

    protected override void ActiveItemItem()
    {
        // Refreshes the description for the newly active item before the base class handles it.
        this.SetDescriptionText();
        base.ActiveItemItem();
    }

    protected override void TwiceTapItem()
    {
        UIDebug.Log("TwiceTapItem");
        // A double tap decides the tactic in the same way as the invoke button.
        this.DecideTactics();
    }

    public virtual void StopAnimation()
    {
        // Stops the selected button's colour tween and sets the button to the tween's end colour.
        if (this.areaItemPanel.selectBtnIndex >= 0)
        {
            UIRadioButton radioButton = this.areaItemPanel.listItems[this.areaItemPanel.selectBtnIndex];
            radioButton.targetTweenColor.enabled = false;
            radioButton.SetColor(radioButton.trueColor.to);
        }
    }

    private void InitStrategyChangeOneMode()
    {
        // The slot found here is remembered in disableBattleTacticsIndex so the next ChangeList
        // can pass it back.
        PLAYER_AI_TYPE tacticsByOrder = GUIUtility.GetTacticsByOrder(this.targetPlayerIndex);
        this.disableBattleTacticsIndex = this.SearchPlayerAITypeIndex(tacticsByOrder);
        this.areaItemPanel.DisableListbaseItem(this.disableBattleTacticsIndex, false);
        // Every strip sprite is first set to the plain style, and then only the target's is set to
        // the _a style.
        for (int i = 0; i < this.memberActionWindow.spriteList.Length; i++)
        {
            this.SetPartyMemberActionWindow(i, false);
        }
        this.SetPartyMemberActionWindow(this.targetPlayerIndex, true);
    }

    private void InitStrategyChangeAllMode()
    {
        // All mode makes the first button active and gives every member's sprite the _a style.
        this.areaItemPanel.SetFirstActiveRadioButton(0);
        for (int i = 0; i < this.memberActionWindow.spriteList.Length; i++)
        {
            this.SetPartyMemberActionWindow(i, true);
        }
    }

    private int SearchPlayerAITypeIndex(PLAYER_AI_TYPE ai)
    {
        // Linear search for the first option equal to the tactic's int value; it returns -1 when
        // the panel is missing, has no options or has no match.
        int result = -1;
        if (this.areaItemPanel != null && this.areaItemPanel.listItemsOpt.Length > 0)
        {
            for (int i = 0; i < this.areaItemPanel.listItemsOpt.Length; i++)
            {
                if (this.areaItemPanel.listItemsOpt[i] == (int)ai)
                {
                    result = i;
                    break;
                }
            }
        }
        return result;
    }

    private void ResetDescriptionWindow()
    {
        if (this.areaItemPanel.IsEnableMoveDescriptionWindow())
        {
            this.areaItemPanel.MoveDescriptionWindow(false);
        }
    }

    private void DecideTactics()
    {
        // Input is locked before the window ends. With no selected button, decideTactics keeps its
        // earlier value.
        UICamera.LockInput("SetStrategy");
        if (this.areaItemPanel.selectBtnIndex >= 0)
        {
            this.decideTactics = (PLAYER_AI_TYPE)(this.areaItemPanel.listItemsOpt[this.areaItemPanel.selectBtnIndex]);
        }
        base.SendEndInvoke();
    }

    /// <summary>
    /// Returns NULL until a tactic is decided after Init.
    /// </summary>
    public PLAYER_AI_TYPE GetDecideTactics()
    {
        return this.decideTactics;
    }

    private void InitPartyMemberAction()
    {
        // Labels 0 to 3 hold each member's tactic and labels 4 to 7 the names. Slots past the
        // party size are blanked and their sprite is hidden; for example, with 3 members only slot
        // 3 is blank.
        UILabel[] textList = this.windowPrefabTag.textList;
        int currentPartyPlayerNum = TouchGameUtility.GetCurrentPartyPlayerNum();
        for (int i = 0; i < 4; i++)
        {
            if (i < currentPartyPlayerNum)
            {
                textList[i + 4].text = GUIUtility.GetNameByOrder(i);
                textList[i].text = GUIUtility.GetTacticsStringByOrder(i);
                this.memberActionWindow.spriteList[i].gameObject.SetActive(true);
            }
            else
            {
                textList[i + 4].text = string.Empty;
                textList[i].text = string.Empty;
                this.memberActionWindow.spriteList[i].gameObject.SetActive(false);
            }
        }
    }

    private void SetPartyMemberActionWindow(int playerIndex, bool sw)
    {
        // playerIndex must be within the strip's sprite list.
        UISprite uISprite = this.memberActionWindow.spriteList[playerIndex];
        if (sw)
        {
            uISprite.spriteName = "_windowMini_a";
        }
        else
        {
            uISprite.spriteName = "_windowMini";
        }
    }

    public void InitFontColorByRate()
    {
        // Created once in Init; SetFontColorByRate reuses it on every call.
        this.commonSpec03 = new UICommonSpecification03();
    }

    public void SetFontColorByRate(float rate)
    {
        // Re-targets the current areaItemPanel on each call before applying the rate.
        this.commonSpec03.SetTarget(this.areaItemPanel);
        this.commonSpec03.SetFontColorByRate(rate);
    }

    public void ResetFontColorByRate()
    {
        // Applies the default HP rate to restore the default font colour.
        this.SetFontColorByRate(NGUIGlobalSetting.HP_RATE_DEFAULT);
    }
}
