/*
 * Page adapter that copies bag entries into ShopListItemOne rows and draws each row into a
 * radio-button list line. ApplyItemListForShopBag passes it the buffer through SetItemData and
 * registers GetBagItemData as the source callback, so the buffer must be set before any row is
 * filled. Text slots follow the eListText order Name, Point, GPoint.
 */
using UnityEngine;

public class ShopSellBagListPage : AbstractGetSetListPage
{
	public ShopSellBagListPage()
	{
	}

	public void SetItemData(PARTYBAG_USER_ITEM_DATA[] orgBuf){
		pItemBuf = orgBuf;
	}

	private PARTYBAG_USER_ITEM_DATA[] pItemBuf;
	public object GetBagItemData(int index)
	{
		return pItemBuf[index];
	}
	/// <summary>
	/// Item type and equip value are looked up from the item number rather than copied. It returns
	/// false and leaves the row unchanged if either object has another type.
	/// </summary>
	public override bool SetListDataOne(ListDataOne orginalDat, 
								GetSourceData getDat,
								int getDatIndex,
								int currentIndex)
	{
		bool result = false;
		ShopListItemOne orgOne = orginalDat as ShopListItemOne;
		if(orgOne != null) {
			PARTYBAG_USER_ITEM_DATA getOne
				 = getDat(getDatIndex) as PARTYBAG_USER_ITEM_DATA;
			if(getOne != null) {
				orgOne.item_no = getOne.item_no;
				orgOne.itemType = itemdata.GetItemType(getOne.item_no);
				orgOne.optValue = getOne.item_no;
				orgOne.num = getOne.num;
				orgOne.equip = (byte)user_param.equip_type_convert2(getOne.item_no);
				result = true;
			}
		}
		return result;
	}
	
	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		return true;
	}
	
	/// <summary>
	/// Indices into listItemTag.textList. The order differs from the enum in ShopSellListPage, so
	/// the two cannot be swapped.
	/// </summary>
	private enum eListText {
		Name=0,
		Point,
		GPoint,
	}
	
	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea,
							ListItemTag listItemTag, 
							ListPageOne dat, 
							int dataIndex)
	{
		bool result = false;
		
		if(listItemTag == null) {
			return result;
		}
		
		ShopListItemOne lD = null;
		if(dat != null) {
			lD = dat.GetData(dataIndex) as ShopListItemOne;
		}
		
		if(lD != null) {
			setArea.listItemsOpt[dataIndex] = lD.item_no;
			setArea.listItemsIndex[dataIndex] = lD.optIndex;
			
			// Fills nameShop.sItemInfo, which the code below reads for the name, price, importance
			// flag and icon.
			nameShop.sItemInfo.GetInfo(lD.item_no, true);
		}
		
		if(lD != null
			&& lD.item_no != 0)
		{
			listItemTag.textList[(int)eListText.Name].text =
					nameShop.sItemInfo.itemName;

			// Important items get a fixed label with no price; other items show their sell price.
			if(nameShop.sItemInfo.IsImportant) {
				guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint],
						63070);
			}else{
				guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint],
						60138);
				guiWindow.SetTagValue(listItemTag.textList[(int)eListText.GPoint],
						0,
						nameShop.sItemInfo.sellMoney,
						true);
			}

			guiWindow.SetLabelText(listItemTag.textList[(int)eListText.Point],
					60144);
			guiWindow.SetTagValue(listItemTag.textList[(int)eListText.Point],
					0,
					lD.num,
					true);

			listItemTag.spriteList[(int)eListText.Name].spriteName =
					nameShop.sItemInfo.iconName;
			listItemTag.spriteList[(int)eListText.Name].enabled = true;
			
			setArea.ListItemEnable(dataIndex, true);
		}
		else
		{
			// Rows with no data or item number 0 are cleared, their icon is hidden and the line is
			// disabled.
			listItemTag.textList[(int)eListText.Name].text =
					string.Empty;
			ShopUtility.SetNullMoneyText(guiWindow
					, listItemTag.textList[(int)eListText.GPoint]);
			listItemTag.textList[(int)eListText.Point].text =
					string.Empty;
			listItemTag.spriteList[(int)eListText.Name].spriteName =
					nameShop.sItemInfo.iconName;
			listItemTag.spriteList[(int)eListText.Name].enabled = false;

			setArea.ListItemEnable(dataIndex, false);
		}
		
		// Returns true for any non-null listItemTag, including empty rows.
		result = true;
		return result;
	}
}
