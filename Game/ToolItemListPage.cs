/*
 * Fills one page of an item list. SetListDataOne copies a held item (its number, type, place in
 * the holdings and equipped flag) from the source into a ListItemOne, and
 * SetUIRadioButtonFromListDataOne shows that row's name and icon and stores its item number and
 * place on the radio button area. A row with no item, or with item number 0 or less, is drawn
 * blank and is touchable or not according to canTouchEmptyToolItem.
 */
using UnityEngine;

/// <summary>
/// 道具リストの1ページ：各行は仲間（または袋）の持ち物1つ（PICKUP_ITEMINFO）で、
/// 名前と種類アイコン（装備中は装備アイコン）を出す。空欄は canTouchEmptyToolItem でタッチ可否が決まる。
/// </summary>
public class ToolItemListPage : AbstractGetSetListPage
{
	// 空欄もタッチできるか
	protected bool canTouchEmptyToolItem = true;

	// 空データを1つ設定したか（継承先で使う）
	protected bool setInvalidData = false;

	public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
	{
		ListItemOne listItemOne = orginalDat as ListItemOne;
		PICKUP_ITEMINFO pickupItemInfo = getDat(getDatIndex) as PICKUP_ITEMINFO;
		// When the source entry is not a PICKUP_ITEMINFO, or the target is not a ListItemOne, the
		// target is left as it was and false is returned.
		if (listItemOne == null || pickupItemInfo == null)
		{
			return false;
		}
		listItemOne.Init();
		listItemOne.item_no = pickupItemInfo.item_no;
		listItemOne.itemType = itemdata.GetItemType(pickupItemInfo.item_no);
		listItemOne.optValue = pickupItemInfo.item_no;		// 選択したアイテムナンバー
		listItemOne.optIndex = pickupItemInfo.list_pos;	// 持ち物の中の場所
		// Only an equip value of exactly 1 counts as equipped.
		listItemOne.equip = pickupItemInfo.equip == 1;
		return true;
	}

	public override bool SetListDataNone(ListDataOne orginalDat)
	{
		orginalDat.Init();
		return true;
	}

	public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
	{
		if (listItemTag == null)
		{
			return false;
		}
		UILabel textNameLabel = listItemTag.textList[0];
		UISprite spriteIcon = listItemTag.spriteList[0];
		ListItemOne listItemOne = (dat != null) ? dat.GetData(dataIndex) as ListItemOne : null;
		// A missing row and an item number of 0 or less are both handled as an empty slot by the
		// branches below.
		if (listItemOne != null && listItemOne.item_no > 0)
		{
			setArea.listItemsOpt[dataIndex] = listItemOne.item_no;
			setArea.listItemsIndex[dataIndex] = listItemOne.optIndex;
			textNameLabel.text = MsgUtility.GetNameStringForItem(listItemOne.item_no);
			// An equipped item shows the equip icon in place of its item-type icon.
			spriteIcon.spriteName = listItemOne.equip ? ItemUtility.GetEquipIconName() : ItemUtility.GetIconNameByItemType((ITEMTYPE)listItemOne.itemType);
			spriteIcon.enabled = true;
			setArea.ListItemEnable(dataIndex, true);
		}
		else if (canTouchEmptyToolItem)
		{
			SetValidSpace(ref textNameLabel, ref spriteIcon, ref setArea, dataIndex);
		}
		else
		{
			SetInvalidSpace(ref textNameLabel, ref spriteIcon, ref setArea, dataIndex);
		}
		return true;
	}

	// 選べる空欄
	protected void SetValidSpace(ref UILabel label, ref UISprite icon, ref UIAreaItemPanelRadioButton setArea, int dataIndex)
	{
		label.text = string.Empty;
		icon.enabled = false;
		setArea.listItemsOpt[dataIndex] = 0;
		// This differs from SetInvalidSpace only here: the blank row stays enabled for touch.
		setArea.ListItemEnable(dataIndex, true);
	}

	// 選べない空欄
	protected void SetInvalidSpace(ref UILabel label, ref UISprite icon, ref UIAreaItemPanelRadioButton setArea, int dataIndex)
	{
		label.text = string.Empty;
		icon.enabled = false;
		setArea.listItemsOpt[dataIndex] = 0;
		setArea.ListItemEnable(dataIndex, false);
	}
}
