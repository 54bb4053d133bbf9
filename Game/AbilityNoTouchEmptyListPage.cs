/// <summary>
/// 空欄をタッチできないアビリティリストページ.
/// </summary>
public class AbilityNoTouchEmptyListPage : AbilityListPage
{
    /// <summary>
    /// Clears the inherited canTouchEmptyToolItem flag before each button is built, so the base
    /// method always sees false for empty slots.
    /// </summary>
    public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
    {
        canTouchEmptyToolItem = false;
        return base.SetUIRadioButtonFromListDataOne(setArea, listItemTag, dat, dataIndex);
    }
}
