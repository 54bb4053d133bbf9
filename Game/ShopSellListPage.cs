/*
 * Page adapter for the per-member sell list built by ShopListUtility.ApplyItemList. It copies the
 * prepared ShopListItemOne rows into page rows and draws them, then tints every label and sprite
 * with HPColor. Unlike the bag page, item type, equip value and enable flag are copied as they are
 * instead of being looked up.
 */
using UnityEngine;

public class ShopSellListPage : AbstractGetSetListPage
{
	public ShopSellListPage()
	{
	}

	public void SetItemData(ShopListItemOne[] orgBuf){
		pItemBuf = orgBuf;
	}

	/// <summary>
	/// Holds Color's default value, all four channels zero, until HPColor is set. It tints every
	/// label and sprite drawn by SetUIRadioButtonFromListDataOne.
	/// </summary>
	private Color mHPColor;
	public Color HPColor{
		get{ return mHPColor; }
		set{ mHPColor = value; }
	}
	
	private ShopListItemOne[] pItemBuf;
	public object GetPersonItemData(int index)
	{
		return pItemBuf[index];
	}
	public override bool SetListDataOne(ListDataOne orginalDat, 
								GetSourceData getDat,
								int getDatIndex,
								int currentIndex)
	{
		bool result = false;
		ShopListItemOne orgOne = orginalDat as ShopListItemOne;
		if(orgOne != null) {
			// Returns false and leaves the row unchanged if the source entry is not a
			// ShopListItemOne.
			ShopListItemOne getOne = getDat(getDatIndex) as ShopListItemOne;
			if(getOne != null) {
				orgOne.item_no = getOne.item_no;
				orgOne.itemType = getOne.itemType;
				orgOne.optValue = getOne.item_no;
				orgOne.num = getOne.num;
				orgOne.equip = getOne.equip;
				orgOne.enable = getOne.enable;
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
	
	private enum eListText {
		Name=0,
		GPoint,
		Point,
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
			nameShop.sItemInfo.GetInfo(lD.item_no, true);
		}
		
		if(lD != null && lD.item_no != 0) {
			listItemTag.textList[(int)eListText.Name].text =
					nameShop.sItemInfo.itemName;

			if(nameShop.sItemInfo.IsImportant) {
				guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint],
						63070);
			}else if(nameShop.sItemInfo.IsCurse && lD.equip != 255) {
				guiWindow.SetLabelText(listItemTag.textList[(int)eListText.GPoint],
						63071);
			} else {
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

			// spriteList[0] is the same slot as eListText.Name. Rows with equip 255 show the
			// item's own icon, and the others show the shared equip icon.
			UISprite sp = listItemTag.spriteList[0];
			string spriteName;
			if(lD.equip == 255) {
				spriteName = nameShop.sItemInfo.iconName;
			}else{
				spriteName = ItemUtility.GetEquipIconName();
			}
			sp.spriteName = spriteName;
			listItemTag.spriteList[(int)eListText.Name].enabled = true;
			
			setArea.ListItemEnable(dataIndex, true);		}
		else
		{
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
		
		// The tint is applied to both filled and empty rows.
		foreach(UILabel txt in listItemTag.textList){
			txt.color = mHPColor;
		}
		
		foreach(UISprite spr in listItemTag.spriteList){
			spr.color = mHPColor;
		}
		result = true;
		return result;
	}
}
