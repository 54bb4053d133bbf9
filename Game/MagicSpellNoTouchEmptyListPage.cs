/*
 * Magic spell list page that turns off touching empty tool items.
 */
using UnityEngine;

public class MagicSpellNoTouchEmptyListPage : MagicSpellListPage {
	
	public override bool SetUIRadioButtonFromListDataOne( UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex ) {
		// Cleared on every fill, before delegating to the base page.
		canTouchEmptyToolItem = false;
		return base.SetUIRadioButtonFromListDataOne( setArea, listItemTag, dat, dataIndex );
	}
}
