/*
 * Bag-pass list in which every filled slot is one generic bag entry. SetListDataOne stores item_no
 * 0 without reading the source, and padding slots get -1. Drawing shows the fixed FUKURO_NO_NAKA
 * string with an item icon for item_no 0 or above, and a blank, disabled slot below 0.
 */
using UnityEngine;

public class ItemForPassToBagListPage : AbstractGetSetListPage {

	/// <remarks>
	/// ListPageで実装しなければならないのでoverride
	/// </remarks>
	public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		LisItemForPassOne	listItemOne = orginalDat as LisItemForPassOne;
		
		if( listItemOne != null ) {

			listItemOne.item_no = 0;
		}

		return true;
	}
	
	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		orginalDat.item_no = -1;

		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		bool	result = false;
		if( listItemTag == null ) {
			return result;
		}
		// Both enum members are 0, so this reads the first label and the first sprite of the tag.
		UILabel		textNameLabel = listItemTag.textList[(int)ListItemTagIndex.Text_Name];
		UISprite	spriteIcon = listItemTag.spriteList[(int)ListItemTagIndex.Sprite_Icon];
		LisItemForPassOne	listOne = dat.GetData(dataIndex) as LisItemForPassOne;
		
		setArea.listItemsOpt[dataIndex] = listOne.item_no;
		setArea.listItemsIndex[dataIndex] = listOne.optIndex;

		if( listOne.item_no >= 0 ) {
			textNameLabel.text = GUIUtility.GetStringSystem( GUIUtility.GUIUtilityString.FUKURO_NO_NAKA, 0, 0);
			spriteIcon.spriteName = ItemUtility.GetIconNameByItemType(ITEMTYPE.ITEMTYPE_ITEM);
			spriteIcon.enabled = true;
			setArea.ListItemEnable(dataIndex, true);
		}
		else {
			textNameLabel.text = string.Empty;
			spriteIcon.enabled = false;
			setArea.ListItemEnable(dataIndex, false);
		}
		
		result = true;
		
		return result;
	}
}
