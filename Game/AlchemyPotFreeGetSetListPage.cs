/*
 * Fills paged list data and radio-button rows from AlchemyPotBagItemData for the free alchemy
 * pot's bag list. SetListDataOne copies source entries into the page's data, and
 * SetUIRadioButtonFromListDataOne draws one row from that data. The row's colour, enabled state
 * and count depend on the pot's current contents, so the list must be redrawn after the pot
 * changes. SearchItemInList finds where an item number sits in the pages.
 */
using UnityEngine;

public class AlchemyPotFreeGetSetListPage : AbstractGetSetListPage
{

	private AlchemyPotBagItemData[] pItemBuf;

	/// <summary>
	/// The array is stored by reference; GetBagItemData and GetPersonItemData index into it.
	/// </summary>
	public void SetItemData(AlchemyPotBagItemData[] orgBuf)
	{
		this.pItemBuf = orgBuf;
	}

	public AlchemyPotBagItemData GetBagItemData(int index)
	{
		return this.pItemBuf[index];
	}

	public object GetPersonItemData(int index)
	{
		return this.pItemBuf[index];
	}

	/// <summary>
	/// Returns false and changes nothing when the target is not bag item data. Otherwise it copies
	/// the number and count, sets optValue to the item number, and sets optIndex to the position in
	/// the list.
	/// </summary>
	public override bool SetListDataOne(ListDataOne orginalDat, AbstractGetSetListPage.GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		bool result = false;
		AlchemyPotBagItemData alchemyPotBagItemData = orginalDat as AlchemyPotBagItemData;
		if (alchemyPotBagItemData != null)
		{
			AlchemyPotBagItemData sourceData = getDat(getDatIndex) as AlchemyPotBagItemData;
			cpp.Debug.Assert(!(sourceData == null));
			alchemyPotBagItemData.item_no = sourceData.item_no;
			alchemyPotBagItemData.itemType = itemdata.GetItemType(sourceData.item_no);
			alchemyPotBagItemData.optValue = sourceData.item_no;
			alchemyPotBagItemData.optIndex = currentIndex;
			alchemyPotBagItemData.item_num = sourceData.item_num;
			result = true;
		}
		return result;
	}

	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		bool result = false;
		if (listItemTag == null)
		{
			return result;
		}
		// Each row is decided by a single tap.
		setArea.tapDecideAction = AreaItemTAPACTIVE.ONCE;
		AlchemyPotBagItemData alchemyPotBagItemData = null;
		if (dat != null)
		{
			alchemyPotBagItemData = (dat.GetData(dataIndex) as AlchemyPotBagItemData);
		}
		if (alchemyPotBagItemData != null)
		{
			setArea.listItemsOpt[dataIndex] = alchemyPotBagItemData.item_no;
			setArea.listItemsIndex[dataIndex] = alchemyPotBagItemData.optIndex;
		}
		int itemNo = 0;
		if (alchemyPotBagItemData != null)
		{
			itemNo = alchemyPotBagItemData.item_no;
		}
		UILabel nameLabel = listItemTag.textList[0];
		UILabel numLabel = listItemTag.textList[1];
		UISprite uisprite = listItemTag.spriteList[0];
		if (itemNo != 0)
		{
			string nameStringForItem = MsgUtility.GetNameStringForItem(itemNo);
			nameLabel.text = nameStringForItem;
			bool isInPot = CtrlAlchemyPotFree.IsExistItemInAlchemyPot((short)alchemyPotBagItemData.item_no);
			bool isRecipeItem = dq_renkin.IsCheckEnableRecipeItem(itemNo);
			// Cyan means the item is in the pot and takes priority. Gray means it is not a usable
			// recipe item, and only such rows are disabled.
			Color itemColor = Color.white;
			if (isInPot)
			{
				itemColor = Color.cyan;
			}
			else if (!isRecipeItem)
			{
				itemColor = Color.gray;
			}
			nameLabel.color = itemColor;
			numLabel.color = itemColor;
			setArea.ListItemEnable(dataIndex, isRecipeItem);
			int inPotNum = CtrlAlchemyPotFree.GetExistItemNumInAlchemyPot((short)alchemyPotBagItemData.item_no, null);
			// The displayed count excludes copies already in the pot: 5 in the bag with 2 in the
			// pot shows 3.
			int value = alchemyPotBagItemData.item_num - inPotNum;
			guiWindow.SetTagValue(numLabel, dataIndex, value, true);
			string iconNameByItemNo = ItemUtility.GetIconNameByItemNo((short)itemNo);
			uisprite.spriteName = iconNameByItemNo;
			uisprite.enabled = true;
		}
		else
		{
			nameLabel.text = string.Empty;
			numLabel.text = string.Empty;
			uisprite.enabled = false;
			setArea.ListItemEnable(dataIndex, false);
		}
		result = true;
		return result;
	}

	/// <summary>
	/// Scans pages in order and stops at the first match. If nothing matches, it returns false with
	/// both outputs set to -1.
	/// </summary>
	public bool SearchItemInList(ref int existpage, ref int existindex, ListPageData dat, int itemID)
	{
		bool result = false;
		int foundPage = -1;
		int foundIndex = -1;
		for (int i = 0; i < dat.totalPageNum && !result; i++)
		{
			ListPageOne page = dat.GetPage(i);
			for (int j = 0; j < page.totalDataNum && !result; j++)
			{
				AlchemyPotBagItemData alchemyPotBagItemData = page.GetData(j) as AlchemyPotBagItemData;
				if (alchemyPotBagItemData != null && alchemyPotBagItemData.item_no == itemID)
				{
					foundPage = i;
					foundIndex = j;
					result = true;
				}
			}
		}
		existpage = foundPage;
		existindex = foundIndex;
		return result;
	}
}
