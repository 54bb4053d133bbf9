/*
 * Base class for field item list windows. Each Press method forwards one sub-command to the
 * FieldTool state flow. The getters read the current selection from the inherited areaItemPanel,
 * and the restore methods write a saved index back into it and can move touch focus to that row.
 * EnableList and EnableListCollider control touch on the list and on the page changer. The font
 * methods tint the panel text by a rate through a UICommonSpecification03 helper, so
 * InitFontColorByRate has to run before SetFontColorByRate or ResetFontColorByRate.
 */
using System.Collections.Generic;

public class FieldToolWindowBase : ListPartySelectWindowBase, IUICommonSpecification03
{
    public bool isPageNoItem { get; protected set; }

    protected ToolMethod toolMethod;
    public bool requestShowWindow;

    public virtual void ResetListTouch() { ResetLastTouchListItem(); }

    /// <summary>
    /// The helper is created only on the first call, so later calls keep the same instance and
    /// whatever state it holds.
    /// </summary>
    protected void CreateToolMethod()
    {
        if (toolMethod == null)
        {
            toolMethod = new ToolMethod();
        }
    }

    /// <summary>
    /// Each Press method calls FieldTool's Get() without a null check, so the FieldTool flow has to
    /// exist when a button is pressed.
    /// </summary>
    protected void PressUse()
    {
        StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool(FieldMenuCommand.Sub.Use);
    }

    protected void PressPass()
    {
        StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool(FieldMenuCommand.Sub.Transfer);
    }

    protected void PressEquip()
    {
        StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool(FieldMenuCommand.Sub.Equip);
    }

    protected void PressUnEquip()
    {
        StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool(FieldMenuCommand.Sub.Remove);
    }

    protected void PressThrough()
    {
        StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().InvokeFieldTool(FieldMenuCommand.Sub.Through);
    }

    /// <summary>
    /// Returns -1 when there is no panel; otherwise it returns the raw selectBtnIndex, which can
    /// itself be -1 when nothing is selected. GetLastIndex returns the same value.
    /// </summary>
    public int GetSelectedCarryItemIndex()
    {
        int ret = -1;
        if (areaItemPanel != null)
        {
            ret = areaItemPanel.selectBtnIndex;
        }
        return ret;
    }

    /// <summary>
    /// Returns 0 when there is no panel or no selection; otherwise it returns the value stored in
    /// listItemsOpt at the selected row, e.g. selectBtnIndex 2 returns listItemsOpt[2].
    /// </summary>
    public int GetSelectedCarryItemID()
    {
        int ret = 0;
        if (areaItemPanel != null &&
            0 <= areaItemPanel.selectBtnIndex)
        {
            ret = areaItemPanel.listItemsOpt[areaItemPanel.selectBtnIndex];
        }
        return ret;
    }

    /// <summary>
    /// Uses the same guard as GetSelectedCarryItemID but returns -1 on failure, and reads the
    /// parallel listItemsIndex array at the selected row.
    /// </summary>
    public int GetSelectedCarryItemInsideIndex()
    {
        int ret = -1;
        if (areaItemPanel != null &&
            0 <= areaItemPanel.selectBtnIndex)
        {
            ret = areaItemPanel.listItemsIndex[areaItemPanel.selectBtnIndex];
        }
        return ret;
    }

    public int GetLastIndex()
    {
        int ret = -1;

        if (areaItemPanel != null)
        {
            ret = areaItemPanel.selectBtnIndex;
        }

        return ret;
    }

    /// <summary>
    /// The button at lastIndex is selected again (-1: none); the travel-spell shortcut chooses its
    /// spell's row this way.
    /// </summary>
    public void RestoreLastIndex(int lastIndex, bool forceTakeOver = true)
    {
        // The index is written before TakeOverLastIndex runs, so the focus move reads the restored
        // value rather than the old one.
        if (lastIndex != -1)
        {
            if (areaItemPanel != null) areaItemPanel.selectBtnIndex = lastIndex;
            TakeOverLastIndex(forceTakeOver);
        }
    }

    /// <summary>
    /// This overload writes no index; when the flag is true it only re-focuses the panel's current
    /// selection.
    /// </summary>
    public void RestoreLastIndex(bool isLastItemTouch, bool forceTakeOver = true)
    {
        if (isLastItemTouch)
        {
            TakeOverLastIndex(forceTakeOver);
        }
    }

    /// <summary>
    /// Focus moves only when a row is selected and either the caller forces it or some button is
    /// already being touched.
    /// </summary>
    private void TakeOverLastIndex(bool forceTakeOver)
    {
        if (areaItemPanel != null &&
            areaItemPanel.selectBtnIndex != -1)
        {
            if (forceTakeOver ||
                areaItemPanel.nowTouchButton != null)
            {
                areaItemPanel.SetNowTouchButtonFromOutside(areaItemPanel.selectBtnIndex);
            }
        }
    }

    /// <summary>
    /// The circular manager's page changer follows the same switch, so page flipping is blocked
    /// whenever the list is disabled.
    /// </summary>
    public override void EnableList(bool sw)
    {
        base.EnableList(sw);

        if (circularManager != null)
        {
            IUICommonSpecification09 iUI09 = circularManager.GetUICommonSpecification09();
            if (iUI09 != null)
            {
                iUI09.EnablePageChanger(sw);
            }
        }
    }

    public void SetEnable(bool enable)
    {
        GUIUtility.EnableObject(gameObject, enable);
    }

    /// <summary>
    /// Needs a non-null areaItemPanel. Each existing row follows sw only if the current page's data
    /// at that row has item_no &gt;= 0. Rows with a negative item_no are forced off, and so is
    /// every row when the current page is missing.
    /// </summary>
    public void EnableListCollider(bool sw)
    {
        UIRadioButton[] listItems = areaItemPanel.listItems;
        ListPageOne listPage = GetListPageOne(GetCurrentPageNo());
        ListItemOne item = null;
        for (int i = 0; i < listItems.Length; ++i)
        {
            if (listItems[i] != null)
            {
                item = null;
                if (listPage != null)
                {
                    item = listPage.GetData(i) as ListItemOne;
                    if (item.item_no >= 0)
                    {
                        //ターゲットリストアイテムが配置済みアイテムであるなら指定通りの状態へ
                        areaItemPanel.ListItemEnable(i, sw);
                    }
                    else
                    {
                        //配置済みでないアイテムなら、コライダー停止でタッチ不可にする
                        areaItemPanel.ListItemEnable(i, false);
                    }
                }
                else
                {
                    //ページ無しならタッチ不可にする
                    areaItemPanel.ListItemEnable(i, false);
                }
            }
        }
    }
    
    public void InitFontColorByRate()
    {
        commonSpec03 = new UICommonSpecification03();
    }

    public void SetFontColorByRate(float rate)
    {
        if (areaItemPanel != null)
        {
            // The panel is set as the target again on every call before the colour is applied.
            commonSpec03.SetTarget(areaItemPanel);
            commonSpec03.SetFontColorByRate(rate);
        }
    }

    /// <summary>
    /// Resets the colour by sending the default HP rate through the same path.
    /// </summary>
    public void ResetFontColorByRate()
    {
        SetFontColorByRate(NGUIGlobalSetting.HP_RATE_DEFAULT);
    }

    private UICommonSpecification03 commonSpec03;
}
