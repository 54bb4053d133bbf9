/*
 * Item-pass list that fills entries from PICKUP_ITEMINFO records and draws them with item names
 * and icons. Unfilled slots are treated by their order: the first one becomes a valid space and
 * later ones become invalid spaces. Filling tracks this with setInvalidData, and drawing tracks it
 * with setValidSpace.
 */
using UnityEngine;

public class ItemForPassListPage : ToolItemListPage {
	
	/// <summary>
	/// Set once an empty slot has been drawn as a valid space; this class does not clear it, so
	/// later empty slots, including those on later draws, get SetInvalidSpace.
	/// </summary>
	protected	bool	setValidSpace = false;
	
	/// <remarks>
	/// ToolItemListPageからオーバーライド
	/// </remarks>
	public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		// Returns false and leaves the entry untouched when the entry is not a LisItemForPassOne
		// or the source record is not a PICKUP_ITEMINFO.
		bool	result = false;
		
		
		LisItemForPassOne	listItemOne = orginalDat as LisItemForPassOne;
		
		if( listItemOne != null ) {
			
			
			PICKUP_ITEMINFO	pickupItemInfo = getDat(getDatIndex) as PICKUP_ITEMINFO;
			
			if( pickupItemInfo != null ) {
				
				
				listItemOne.item_no = pickupItemInfo.item_no;
				listItemOne.itemType = itemdata.GetItemType(pickupItemInfo.item_no);
				listItemOne.optValue = pickupItemInfo.item_no; // 選択したアイテムナンバー
				listItemOne.optIndex = pickupItemInfo.list_pos; // アイテムstructの配列中の場所
				// equip is true only for the value 1; any other value, such as 2, gives false.
				listItemOne.equip = (pickupItemInfo.equip == 1) ? true : false;
				listItemOne.num = pickupItemInfo.num;

				result = true;
				
			}
		}
		
		return result;
	}
	
	
	/// <remarks>
	/// ToolItemListPageからオーバーライド
	/// </remarks>
	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		// The first padding slot keeps Init's item_no 0 and later ones get -1, which the drawing
		// code tells apart: e.g. count 3 with 5 slots gives slot 3 item_no 0 and slot 4 item_no
		// -1.
		if( ! setInvalidData ) {
			
			orginalDat.Init();
			
			setInvalidData = true;
			
		}
		else {
			orginalDat.Init();			
			orginalDat.item_no = -1;
		}
		
		return true;
	}
	
	/// <summary>
	/// Sets the list data one.
	/// </summary>
	/// <returns><c>true</c>, if list data one was set, <c>false</c> otherwise.</returns>
	/// <param name="setArea">Area.</param>
	/// <param name="listItemTag">List item tag.</param>
	/// <param name="dat">Dat.</param>
	/// <param name="dataIndex">The index.</param>
	/// <remarks>
	/// ToolItemListPageからオーバーライド
	/// </remarks>
	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{		
		bool	result = false;
		
		// Returns false only for a missing tag; every other path returns true.
		if( listItemTag == null ) {
			return result;
		}
		
		
		UILabel		textNameLabel = listItemTag.textList[0];
		
		UISprite	spriteIcon = listItemTag.spriteList[0];
		
		
		// A null page, or an entry that is not a ListItemOne, takes the empty-slot branch below.
		ListItemOne listItemOne;
		if( dat != null ) {
			listItemOne = dat.GetData(dataIndex) as ListItemOne; // 本来は型キャスト使わないほうがいいのだが・・・
		}
		else {
			listItemOne = null;
		}
		
		if( listItemOne != null ) {
			
			// The option and index arrays are written only when an entry exists.
			setArea.listItemsOpt[dataIndex] = listItemOne.item_no;
			setArea.listItemsIndex[dataIndex] = listItemOne.optIndex;
			
			// item_no above 0 is a real item; 0 becomes the valid space unless one has already
			// been drawn; negative numbers become invalid spaces.
			if( listItemOne.item_no > 0 ) {
				
				textNameLabel.text = MsgUtility.GetNameStringForItem(listItemOne.item_no);
				
				if(listItemOne.equip) {
					spriteIcon.spriteName = ItemUtility.GetEquipIconName();
				}
				else {
					spriteIcon.spriteName = ItemUtility.GetIconNameByItemType((ITEMTYPE)listItemOne.itemType);
				}
				
				spriteIcon.enabled = true;
				
				setArea.ListItemEnable(dataIndex, true);				
			}
			else if( listItemOne.item_no >= 0 && !setValidSpace ) {
				SetValidSpace(ref textNameLabel, ref spriteIcon, ref setArea, dataIndex);
				setValidSpace = true;
			}
			else {
				SetInvalidSpace(ref textNameLabel, ref spriteIcon, ref setArea, dataIndex);
			}
			
			result = true;
		}
		else{
			if(!setValidSpace){
				SetValidSpace(ref textNameLabel, ref spriteIcon, ref setArea, dataIndex);
				setValidSpace = true;
			}else {
				SetInvalidSpace(ref textNameLabel, ref spriteIcon, ref setArea, dataIndex);
			}
			
			result = true;
		}
		return result;
	}
}
