/*
 * Variant of BattleTacticsListPage that sets canTouchEmptyToolItem to false before each slot is
 * drawn, then uses the base drawing.
 */
using UnityEngine;

public class BattleTacticsNoTouchEmptyListPage : BattleTacticsListPage {

	public  override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		// 空アイテムをタッチさせない
		canTouchEmptyToolItem = false;
		return base.SetUIRadioButtonFromListDataOne(setArea, listItemTag, dat, dataIndex);
	}

}
