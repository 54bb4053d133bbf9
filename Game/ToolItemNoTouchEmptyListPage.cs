/*
 * Draws tool item buttons like ToolItemListPage, but clears canTouchEmptyToolItem before each draw
 * and then hands the draw to the base class with that flag off.
 */
using UnityEngine;

/// <summary>
/// 継承元のページとの差分は、何も設定されていないツールアイテム(IDが0)
/// を押下できなくしている点。
/// </summary>
public class ToolItemNoTouchEmptyListPage : ToolItemListPage
{
	public ToolItemNoTouchEmptyListPage(){}
	
	public override bool SetUIRadioButtonFromListDataOne(
		UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		// 継承元のページとの差分は、何も設定されていないツールアイテム(IDが0)を押下できなくしている点のみ
		this.canTouchEmptyToolItem = false;
		return base.SetUIRadioButtonFromListDataOne(setArea, listItemTag, dat, dataIndex);
	}
}
