/*
 * Base for list windows that pair a paged item list with a row of action buttons. InitItemList
 * wires the circular page manager and item panels, so selecting an item calls ActiveItemItem and a
 * second tap calls TwiceTapItem. ActiveItemItem rebuilds the buttons through SetButtonStyle and
 * records page and cursor in cursorRecordList. Subclasses supply the button set and layout through
 * GetButtonStyle, SetButtonArrangement and GetButtonSettingIndex, and must call
 * SetButtonSettingTargetList so the label and invoke arrays exist. With action history on, the
 * chosen button type is recorded in cursorRecordAction with GetCharIndex and preselected when the
 * buttons are next built.
 */
using UnityEngine;

public class ListWindowBase : GUIDelayWindow, IUICursorRecordList 
{

    protected const int INVALID_INDEX = -1;

    protected ListPageData listPageData;

    protected UIAreaItemPanelRadioButton areaItemPanel;

    protected DescriptionTag descTag;

    protected UILabel	descriptionText;

    /// <summary>
    /// Pairs the message id used for a button's label with the name of the method that button
    /// invokes on this window.
    /// </summary>
    protected struct ActionButotnSetting //if you want to change button message text, you change this sirial number
    {
        public int buttonMsgID;
        public string invokeString;

        public ActionButotnSetting (int msgID , string invStr)
        {
            this.buttonMsgID = msgID;
            this.invokeString = invStr;
        }
    }


    /// <summary>
    /// Filled by the subclass in GetButtonStyle. Position i holds the type shown on the i-th
    /// button, and the array is also searched to map a selected radio button back to its position.
    /// </summary>
    private ToolMethod.ButtonType[] setButtonType = new ToolMethod.ButtonType[0];

    /// <summary>
    /// Indexed by casting a ToolMethod.ButtonType to int, so the entry order has to follow the
    /// enum's numeric values; a new button type needs its entry at the matching position.
    /// </summary>
    private ActionButotnSetting[] defaultActBtnTBL = 
    {
        new ActionButotnSetting ( 61301 , string.Empty ) ,
        new ActionButotnSetting ( 60300 , "PressUse" ),
        new ActionButotnSetting ( 60301 , "PressEquip" ),
        new ActionButotnSetting ( 60302 , "PressUnEquip" ),
        new ActionButotnSetting ( 60304 , "PressPass" ),
        new ActionButotnSetting ( 60309 , "PressThrough" ),
    };
    private UILabel[] buttonTextList;
    private UIButtonInvoke[] buttonInvokeList;

    protected int currentButtonNum;

    protected UIAreaItemPanelUtility itemListItem;

    /// <summary>
    /// Maps a button count to the buttonInvokeList slot of the left-most button: 1 button uses slot
    /// 0, 2 buttons use slot 1, 3 buttons use slot 4.
    /// </summary>
    private readonly int[] leftButtonIndex = { 0,1,4 };
    
    
    private bool useActionValue;

    protected ListUtility utility;
    protected NGUICircularListManager circularManager;

    protected UITweener descButtonTweener;


    /// <summary>
    /// Separate from cursorRecordList: this record keeps the last action button type chosen, not
    /// the list page and cursor.
    /// </summary>
    protected CursorRecordAction cursorRecordAction = new CursorRecordAction();

    /// <summary>
    /// These index windowPrefabTag.tweenList; -1 makes the matching Show method do nothing.
    /// </summary>
    protected int whatTweenIndex = -1;
    protected int whoTweenIndex = -1;
    protected int whichTweenIndex = -1;
    


	public ListWindowBase()
	{

	}

	public override void Dispose()
	{
		base.Dispose();
		listPageData = null;
	}

    
    public ListPageOne GetListPageOne(int pageNo)
    {
        // Requires listPageData to be set; Dispose sets it back to null.
        return	listPageData.GetPage(pageNo);
    }

    public ListDataOne GetListDataOne(int pageNo, int dataIndex)
    {
        return listPageData.GetPage(pageNo).GetData(dataIndex);
    }


    public virtual void ChangeList(int opt)
    {
        
    }

    public virtual void SetItemList(int opt)
    {
        
    }

    public virtual int GetCharIndex()
    {

        return INVALID_INDEX;
    }



    /// <summary>
    /// Does nothing until a panel has been assigned through ChangeCurrentUIAreaItemPanel.
    /// </summary>
    public virtual void EnableList(bool sw)
    {
        if (areaItemPanel != null)
        {
            areaItemPanel.ListSelectEnable(sw);
            areaItemPanel.EnableListItems(sw);
        }
    }

    /// <summary>
    /// Unlike EnableList, these methods assume areaItemPanel is already assigned.
    /// </summary>
    public virtual void ResetListDecision()
    {
        areaItemPanel.ResetAlreadyTwiceTaped();
    }

    public virtual void SetOnTriggerOnceTapAction(UIAreaItemPanelRadioButton.OnActiveDelegate dlg)
    {
        areaItemPanel.SetOnceTapDelegate(dlg);
    }

    public virtual void SetOnTriggerTwiceTapAction(UIAreaItemPanelRadioButton.OnActiveDelegate dlg)
    {
        areaItemPanel.SetTwiceTapDelegate(dlg);
    }

    protected virtual void ChangeCurrentUIAreaItemPanel(UIAreaItemPanelRadioButton targetPanel, int descTextIndex = 0)
    {
        areaItemPanel = null;
        descTag = null;
        areaItemPanel = targetPanel;

        if (areaItemPanel != null)
            descTag = areaItemPanel.descriptionTag;

        // The description label changes only when the index falls inside the tag's textList.
        // Otherwise the previous descriptionText stays, even though descTag already points at the
        // new panel's tag.
        if (descTag!=null && 0 <= descTextIndex && descTextIndex < descTag.textList.Length)
            descriptionText = descTag.textList[descTextIndex];
    }

    public void TwichInfoClear()
    {
        if (areaItemPanel != null)
            areaItemPanel.ResetNowTouchButtonFromOutside(false);
    }

    protected virtual void SetDescriptionText()
    {
    }

    //ここで文字列設定をする
    //override先ではbase.SetButtonStyleより後に書くと、base.SetButtonStyleで設定した文字列が無視される
    protected virtual void SetButtonStyle()
    {
        // Nothing is rebuilt while no list item is selected (selectBtnIndex is negative).
        if(areaItemPanel.selectBtnIndex >= 0)
        {
            // The subclass fills setButtonType and returns how many buttons to show. That count,
            // kept in currentButtonNum, drives every later slot lookup.
            currentButtonNum = GetButtonStyle(ref setButtonType);

            SetButtonArrangement(currentButtonNum);


            // The button type to preselect is the cursor of the last action record, or the first
            // displayed type when no record is set.
            int currentActionHistory = 0;

            if (UseActionHistory)
            {
                CursorRecordData lastData = GetLastActionCursorRecordData();

                if (lastData != null && lastData.IsSet())
                {
                    currentActionHistory = lastData.GetCursor();
                }
                else
                {
                    currentActionHistory = (int)setButtonType[0];
                }
            }

            int	buttonSettingIndex = 0;
            UIButtonInvoke setButtonInvoke = null;
            UIRadioButton setRadioButton;

            bool hasDone = false;

            //normal button
            for (int i = 0; i < currentButtonNum; ++i)
            {
                SetButtonOne(i, ref buttonSettingIndex, ref setButtonInvoke);

                setRadioButton = setButtonInvoke.GetComponent<UIRadioButton>();
                if (setRadioButton != null)
                {
                    setRadioButton.Data = (int)setButtonType[i];

                    if (UseActionHistory)
                    {
						// The change handler is detached while Value is set from history, so the
						// programmatic selection is not recorded as a user choice; it is
						// reattached below.
						setRadioButton.SetValueChangedDelegate(null);

						// Only the first matching button is selected; hasDone stops later buttons
						// from also claiming the remembered type.
						if (!hasDone)
						{
                             switch (currentActionHistory)
                             {
                                case (int)ToolMethod.ButtonType.None :
                                        break;

                                // TRICK and Use count as the same choice, so a remembered Use
                                // selects a TRICK button and the reverse.
                                case (int)ToolMethod.ButtonType.TRICK :
                                case (int)ToolMethod.ButtonType.Use :
                                    if(setRadioButton.Data == (int)ToolMethod.ButtonType.TRICK || setRadioButton.Data == (int)ToolMethod.ButtonType.Use)
                                             {
                                                 setRadioButton.Value = true;
                                                 hasDone = true;
                                             }
                                        break;

                                default:
                                    if (currentActionHistory == setRadioButton.Data)
                                    {
                                        setRadioButton.Value = true;
                                        hasDone = true;
                                    }
                                    break;
                             }
                        }

                        setRadioButton.SetValueChangedDelegate(WhenChangedActionButton);
                    }
                }
            }

			// If the remembered type is not among the current buttons, the button at position 0 is
			// selected instead, again with the handler detached during the change.
			if(UseActionHistory && !hasDone)
			{
				int defaultIndex = 0;
				buttonSettingIndex = GetButtonSettingIndex(currentButtonNum, defaultIndex, 1);
				setButtonInvoke = buttonInvokeList[buttonSettingIndex];
				setRadioButton = setButtonInvoke.GetComponent<UIRadioButton>();
				if(setRadioButton != null)
				{
					setRadioButton.SetValueChangedDelegate(null);
					setRadioButton.Value = true;
					setRadioButton.SetValueChangedDelegate(WhenChangedActionButton);
				}
			}
        }
    }

    protected void SetButtonOne(int i, ref int tagIndex, ref UIButtonInvoke targetInvoke)
    {
        // The third argument of GetButtonSettingIndex is 0 when the result indexes buttonTextList
        // and 1 when it indexes buttonInvokeList. The invoke slot and component are handed back to
        // the caller through tagIndex and targetInvoke.
        SetActionButtonText(buttonTextList[GetButtonSettingIndex(currentButtonNum, i, 0)],
                                    defaultActBtnTBL[(int)setButtonType[i]].buttonMsgID);
        tagIndex = GetButtonSettingIndex(currentButtonNum, i, 1);
        targetInvoke = buttonInvokeList[tagIndex];
        UIButtonInvoke.SetInvokeParameter(targetInvoke, this, defaultActBtnTBL[(int)setButtonType[i]].invokeString, 0f);
    }


    protected virtual int GetButtonStyle(ref ToolMethod.ButtonType[] setButtons)
    {
        return 0;
    }



    protected virtual void SetButtonArrangement(int num)
    {
    }
    protected virtual int GetButtonSettingIndex(int x, int y, int z)
    {
        return 0;
    }

    protected virtual void SetButtonSettingTargetList(UILabel[] textList, UIButtonInvoke[] invokeList)
    {
        buttonTextList = textList;
        buttonInvokeList = invokeList;
    }

    protected virtual void SetActionButtonText(UILabel label, int msgID)
    {
        label.text = MessageManager.GetCommonMsgBody(msgID, true);
    }

    protected virtual void SetActionButtonLabel(UILabel label, int msgID)
    {
        LabelMsgDic.SetText(label, msgID);
    }



    protected void InitItemListItem(UIAreaItemPanelRadioButton[] targetAreaItemPanel)
    {
        itemListItem = new UIAreaItemPanelUtility();

		// Each panel gets the same named callbacks and has its first item activated. After the
		// loop the first panel is passed to SetUIAreaItemPanel again, so it is the last one set.
		for (int i = 0; i < targetAreaItemPanel.Length; ++i)
        {
			itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[i], 0);

            itemListItem.SetActiveInvoke(this, "ActiveItemItem");
            itemListItem.SetTwiceTapInvoke(this, "TwiceTapItem");

                itemListItem.SetFirstActiveItem();
        }

		if(targetAreaItemPanel .Length >= 1)
        itemListItem.SetUIAreaItemPanel(targetAreaItemPanel[0], 0);
    }


    /// <summary>
    /// Reached by name through itemListItem when an item becomes active. The buttons are rebuilt
    /// first, then the circular manager's page and the panel's selection are backed up and marked
    /// as the last touched item.
    /// </summary>
    protected virtual void ActiveItemItem()
    {
        UIDebug.Log("ListWindow ActiveItemItem");
        SetButtonStyle();

        //カーソル位置を覚える用の処理
        BackupCursor(GetCurrentPageNo(), GetCurrentSelectIndex());
        SetLastTouchListItem(GetCurrentSelectIndex());
        
    }

    protected virtual void TwiceTapItem()
    {
        UIDebug.Log("ListWindow TwiceTapItem BtnNum=" + currentButtonNum);
        // A second tap on an item fires the action button currently selected, as if that button
        // had been pressed.
        int index = GetActiveButtonIndex(currentButtonNum);
        if (index >= 0)
        {
            buttonInvokeList[index].PlayInvoke();
        }
    }

    /// <summary>
    /// Example: btnNum 3 reads leftButtonIndex[2] and gives slot 4; btnNum 0 gives INVALID_INDEX.
    /// </summary>
    protected virtual int GetLeftButtonIndex(int btnNum)
    {
        int	result = INVALID_INDEX;
        int tmp = btnNum - 1;

        if(tmp >= 0)
            result = leftButtonIndex[tmp];

        return	result;
    }


    /// <summary>
    /// 現在、シーケンス再生すべきボタンを返す
    /// </summary>
    /// <returns></returns>
    protected virtual int GetActiveButtonIndex(int btnNum)
    {
        int	result = INVALID_INDEX;
        // The left-most button is used only to reach the radio group. The selected member's Data
        // is a button type, which is found in setButtonType and mapped from its position to an
        // invoke slot. Returns INVALID_INDEX when there are no buttons, nothing is selected, or
        // the type is not displayed.
        int tmp = GetLeftButtonIndex(btnNum);
        if (tmp >= 0)
        {
            UIRadioButton radioButton = buttonInvokeList[tmp].GetComponent<UIRadioButton>();
            if (radioButton != null)
            {
                IRadioButton sel = RadioButtonGroup.GetSelected(radioButton.radioGroup);
                if (sel != null)
                {
                    int idInDispButton = -1;
                    for (int i = 0; i < setButtonType.Length; i++)
                    {
                        if ((int)setButtonType[i] == sel.Data)
                        {
                            idInDispButton = i;
                            break;
                        }
                    }
                    if (idInDispButton >= 0)
                    {
                        result = GetButtonSettingIndex(currentButtonNum, idInDispButton, 1);
                    }
                }
            }
        }
        return result;
    }

	
    

	public virtual void SetPageOne(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{
	}

    /// <summary>
    /// Both directions fall back to SetPageOne; override SetPageBack or SetPageNext only when the
    /// direction matters.
    /// </summary>
    public virtual void SetPageBack(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
    {
        SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
    }

	public virtual void SetPageNext(int current, int num, int setPhysicalPageIndex, int currentLogicalPageIndex)
	{	
        SetPageOne(current, num, setPhysicalPageIndex, currentLogicalPageIndex);
	}

    
    /// <summary>
    /// When the shared field-menu buffer exists, its record 0 seeds the action history; otherwise
    /// null is passed to SetActionCursorRecordData.
    /// </summary>
    protected void EnableActionCommandHistroy(bool sw)
    {
        if (sw)
        {
            UseActionHistory = true;

            CursorRecordData getBuf = null;
            if (FieldMenuCursorRecordBuffer.Get() != null)
                getBuf = FieldMenuCursorRecordBuffer.Get().GetCursorRecordData(0);

            InitActionCusrorRecord();
            SetActionCursorRecordData(getBuf);
        }
        else
        {
            UseActionHistory = false;
        }
    }

    protected void EnableActionCommandHistroy(bool sw, CursorRecordData getBuf)
    {
        if (sw)
        {
            UseActionHistory = true;
            InitActionCusrorRecord();
            SetActionCursorRecordData(getBuf);
        }
        else
        {
            UseActionHistory = false;
        }
    }


    public bool UseActionHistory
    {
        get { return useActionValue; }
        set
        {
            if (useActionValue != value)
            {
                useActionValue = value;
            }
        }
    }

    /// <summary>
    /// Only a button becoming selected is recorded. Its Data (button type) is stored as the cursor
    /// and GetCharIndex as the page; GetCharIndex returns INVALID_INDEX unless a subclass overrides
    /// it.
    /// </summary>
    void WhenChangedActionButton(UIRadioButton obj)
    {
        if (obj.Value)
        {
            int currentCharIndex = GetCharIndex();
            BackupActionCursor(currentCharIndex, obj.Data);
            UIDebug.Log("I select " + obj.Data);
            
        }
    }

    public void InitActionCusrorRecord()
    {
        cursorRecordAction.InitCusrorRecord(this.BackupCursorOnActionCmd, null, null);
    }

    public CursorRecordData SetActionCursorRecordData(CursorRecordData dat)
    {
        return cursorRecordAction.SetCursorRecordData(dat);
    }

    public CursorRecordData GetLastActionCursorRecordData()
    {
        return cursorRecordAction.GetLastCursorRecordData();
    }

    public void BackupActionCursor(int lastPage, int lastCursor)
    {
        cursorRecordAction.BackupCursor(lastPage, lastCursor);
    }

    /// <summary>
    /// Callback given to cursorRecordAction. It overwrites the page and cursor of the last record
    /// and does nothing when there is none.
    /// </summary>
    void BackupCursorOnActionCmd(int lastPage, int lastCursor)
    {
        CursorRecordData lastData = GetLastActionCursorRecordData();
        if (lastData != null)
        {
            lastData.Set(lastPage, lastCursor);

        }
    }



    protected virtual void InitItemList(NGUICircularListManager targetListManager, params UIAreaItemPanelRadioButton[] targetAreaItemPanel)
    {
        utility = new ListUtility();

        circularManager = targetListManager;

        if (circularManager != null)
        {
            FlickArea flick = circularManager.GetComponent<FlickArea>();

            if (flick != null)
            {
                // Flicking on the list is switched off, and a warning names the window's game
                // object.
                flick.disableUseFlick = true;
                Debug.LogWarning("Disable Flick Area:" + this.gameObject.name);
            }
        }

        InitItemListItem(targetAreaItemPanel);
    }

    protected virtual void InitItemList(NGUICircularListManager targetListManager, UIAreaItemPanelRadioButton targetAreaItemPanel)
    {
        InitItemList(targetListManager, new UIAreaItemPanelRadioButton[] { targetAreaItemPanel });
    }

    /// <summary>
    /// Both getters return INVALID_INDEX when the circular manager or the panel has not been
    /// assigned.
    /// </summary>
    public virtual int GetCurrentPageNo()
    {
        int lastPage = INVALID_INDEX;

        if (circularManager != null)
        {
            lastPage = circularManager.currentPanelIndex;
        }
        return lastPage;
    }

    public virtual int GetCurrentSelectIndex()
    {
        int lastCursor = INVALID_INDEX;

        if (areaItemPanel != null)
        {
            lastCursor = areaItemPanel.selectBtnIndex;
        }
        return lastCursor;
    }


    public virtual ListPageData GetCurrentListPageData()
    {
        return listPageData;
    }


    /// <summary>
    /// 直前の説明文表示状態を取得
    /// </summary>
    public bool lastShowDescription { get; protected set; }

    /// <summary>
    /// 直前の説明文ボタン表示状態を取得
    /// </summary>
    public bool lastShowButtons { get; protected set; }

    /// <summary>
    /// 現在の説明文表示状態を取得
    /// </summary>
    public bool onShowDescription { get; protected set; }

    /// <summary>
    /// 現在の説明文ボタン表示状態を取得
    /// </summary>
    public bool onShowButtons { get; protected set; }

    
    protected virtual void InitDisplayTagIndex()
    {

    }

    public virtual void ResetShowDescriptionInfo()
    {
        lastShowDescription = false;
        onShowDescription = false;
    }

    public virtual void ResetShowButtonsInfo()
    {
        lastShowButtons = false;
        onShowButtons = false;
    }

    public virtual void SettingItemPanelDefault()
    { 
        
    }
	
	
	
    public virtual void ShowWhat(bool show)
    {
        if (whatTweenIndex != INVALID_INDEX)
        {
			windowPrefabTag.tweenList[whatTweenIndex].Play(!show);
        }
    }

    public virtual void ShowHow(bool show)
    {
        if (whoTweenIndex != INVALID_INDEX)
        {
			windowPrefabTag.tweenList[whoTweenIndex].Play(show);
        }

    }

    public virtual void ShowWho(bool show)
    {
        if (whichTweenIndex != INVALID_INDEX)
        {
			windowPrefabTag.tweenList[whichTweenIndex].Play(show);
        }
		
    }


    public virtual void ShowDescriptionWindow(bool show)
    {
        if (areaItemPanel != null)
        {
            areaItemPanel.MoveDescriptionWindow(show);


            // lastShowDescription follows the latest request. onShowDescription only becomes true
            // here and returns to false through ResetShowDescriptionInfo, so it tells whether the
            // description was shown since the last reset. Both stay unchanged when there is no
            // panel.
            if (lastShowDescription != show)
            {
                lastShowDescription = show;
            }

            if (show)
            {
                if (onShowDescription == false)
                {
                    onShowDescription = true;
                }
            }
        }
    }


    public virtual void ShowButtonsWindow(bool show)
    {
        if (descButtonTweener != null)
        {
            // UITweener.Play with false runs the tween in reverse, so showing the buttons plays it
            // backward and hiding plays it forward.
            descButtonTweener.Play(!show);

            if (lastShowButtons != show)
            {
                lastShowButtons = show;
            }

            if (show)
            {
                if (onShowButtons == false)
                {
                    onShowButtons = true;
                }
            }
        }
    }

    public virtual void StopAnimation(bool stopColorFrom = false)
    {
		if (areaItemPanel != null && areaItemPanel.selectBtnIndex >= 0)
		{
			UIRadioButton listItem = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
			listItem.targetTweenColor.enabled = false;
            // stopColorFrom picks which end of the selected item's trueColor tween the colour
            // freezes on: false keeps the to colour, true the from colour.
            listItem.SetColor(!stopColorFrom ? listItem.trueColor.to : listItem.trueColor.from);
		}
		if (circularManager != null)
		{
			// Page counting stays paused until RestartAnimation resumes it.
			circularManager.PausePageCountManager(true);
		}

        if (descTag != null && currentButtonNum >= 1 && buttonInvokeList != null)
        {
			//動いてる所を止める
            UIRadioButton tmpRB = GetTrueActionCommandRadioButton();
			if(tmpRB != null)
			{
            tmpRB.targetTweenColor.enabled = false;
			// The selected action button's colour tween is stopped and its colour set to clear;
			// RestartAnimation turns the tween back on and resets the colour to white.
			tmpRB.SetColor(Color.clear);
			}
		}
    }

    public virtual void RestartAnimation()
    {
		if (areaItemPanel != null && areaItemPanel.selectBtnIndex >= 0)
		{
			UIRadioButton listItem = areaItemPanel.listItems[areaItemPanel.selectBtnIndex];
			listItem.targetTweenColor.enabled = true;
			listItem.SetColor(Color.white);
		}
		if (circularManager != null)
		{
			circularManager.PausePageCountManager(false);
		}

        if (descTag != null && currentButtonNum >= 1 && buttonInvokeList != null)
        {
            UIRadioButton tmpRB = GetTrueActionCommandRadioButton();
			if(tmpRB != null)
			{
            tmpRB.targetTweenColor.enabled = true;
			tmpRB.SetColor(Color.white);
			}
		}

    }

    /// <summary>
    /// The slot of the button at position 0 is used only to reach its radio group. The result is
    /// whichever member of that group is selected, or null.
    /// </summary>
    public virtual UIRadioButton GetTrueActionCommandRadioButton()
    {
        UIRadioButton result = null;
        int defaultIndex = 0;
        int buttonSettingIndex = GetButtonSettingIndex(currentButtonNum, defaultIndex, 1);
        UIButtonInvoke setButtonInvoke = buttonInvokeList[buttonSettingIndex];
        if (setButtonInvoke != null)
        {
            UIRadioButton radioButton = setButtonInvoke.GetComponent<UIRadioButton>();
            if (radioButton != null)
            {
                result = RadioButtonGroup.GetSelected(radioButton.radioGroup) as UIRadioButton;
            }
        }
        return result;
    }

    public virtual void EnableActionCommandRadioButton(bool sw)
    {
        int buttonSettingIndex = 0;
        UIButtonInvoke tmpInvoke = null;
        for (int i = 0; i < currentButtonNum; ++i)
        {
            GetButtonInvoke(i, ref buttonSettingIndex, ref tmpInvoke);
            // With the colliders off, the buttons stay visible but stop receiving touches.
            if(tmpInvoke != null && tmpInvoke.collider != null)tmpInvoke.collider.enabled = sw;
        }
    }

    protected void GetButtonInvoke(int index, ref int tagIndex, ref UIButtonInvoke targetInvoke)
    {
        tagIndex = GetButtonSettingIndex(currentButtonNum, index, 1);
        targetInvoke = buttonInvokeList[tagIndex];
    }


    /// <summary>
    /// Set by ActiveItemItem through SetLastTouchListItem and cleared by ResetLastTouchListItem,
    /// which stores INVALID_INDEX.
    /// </summary>
    private bool isTouchListItem;
    private int lastTouchListItemIndex;

    public virtual void ResetLastTouchListItem()
    {
        isTouchListItem = false;
        lastTouchListItemIndex = INVALID_INDEX;
    }


    public virtual void SetLastTouchListItem(int index)
    {
        isTouchListItem = true;
        lastTouchListItemIndex = index;
    }
    public virtual bool IsTouchListItem() { return isTouchListItem; }
    public virtual int GetLastTouchListItemIndex(){ return lastTouchListItemIndex; }



    protected CursorRecordList cursorRecordList = new CursorRecordList();



	public virtual void InitCusrorRecord()
	{
        cursorRecordList.InitCusrorRecord(this.BackupCursorOnList, null, RestoreCursorOnList);
	}

	public virtual CursorRecordData SetCursorRecordData(CursorRecordData dat)
	{
		return cursorRecordList.SetCursorRecordData(dat);
	}

	public virtual CursorRecordData GetLastCursorRecordData()
	{
		return cursorRecordList.GetLastCursorRecordData();
	}

	public virtual void BackupCursor(int lastPage, int lastCursor)
	{
		cursorRecordList.BackupCursor(lastPage, lastCursor);
	}

	public virtual void RestorePage(int lastPage)
	{
		cursorRecordList.RestorePage(lastPage);
	}

	public virtual void RestoreCursor(int lastCursor)
	{
		cursorRecordList.RestoreCursor(lastCursor);
	}

	protected void BackupCursorOnList(int lastPage, int lastCursor)
	{
		CursorRecordData lastRecordData = cursorRecordList.GetLastCursorRecordData();
		if (lastRecordData != null)
		{
			lastRecordData.SetPage(lastPage);
			lastRecordData.SetCursor(lastCursor);
		}
	}
	
	protected void RestoreCursorOnList(int lastCursor)
	{
        // Negative cursors such as INVALID_INDEX are ignored. Otherwise the panel's selection is
        // set and that radio button activated, which requires areaItemPanel to be assigned.
        if (0 <= lastCursor)
        {
            UIDebug.LogWarning("RestoreCursorOnList:areaItemPanel active is " + areaItemPanel.gameObject.activeSelf + ":" + areaItemPanel.gameObject.activeInHierarchy);
			areaItemPanel.selectBtnIndex = lastCursor;
			areaItemPanel.SetFirstActiveRadioButton(areaItemPanel.selectBtnIndex);
		}
    }

}
