/*
 * Fills a paged party bag list. SetListDataOne copies one source item into a list entry, and
 * SetUIRadioButtonFromListDataOne draws an entry's name, count and icon, enabling the button only
 * for a nonzero item number. Empty slots are reset by SetListDataNone and drawn blank and
 * disabled. SearchItemInList finds the page and slot that hold an item.
 * GetPartyBagNarrowDownItemData needs SetNarrowDownItemData to be called first.
 */
using UnityEngine;

/// <summary>
/// パーティーぶくろ一覧ページ
/// </summary>
public class PartyBagListPage : AbstractGetSetListPage
{
	/// <summary>
	/// 表示個数
	/// （１ページの１行においてのボタン個数と同じ。）
	/// </summary>
    public const int NumPerPage = 6;
	
	// タグのインデックス
	protected enum PartyBagTagIndex
	{
		Text_Name = 0,
		Text_Point = 1,
		Text_GPoint = 2,
		
		/// <summary>
		/// Sprite_Icon shares the value 0 with Text_Name because it indexes the separate
		/// spriteList, not textList.
		/// </summary>
		Sprite_Icon = 0,
	};
	
	private PARTYBAG_USER_ITEM_DATA[] narrowDownItemBuf;

    public PartyBagListPage()
    {
    }

    public void SetNarrowDownItemData( PARTYBAG_USER_ITEM_DATA[] orgBuf )
    {
        this.narrowDownItemBuf = orgBuf;
    }

    /// <summary>
    /// Returns the stored element without a cast. It throws if the array was never set or the index
    /// is out of range.
    /// </summary>
    public object GetPartyBagNarrowDownItemData( int index )
    {
        return this.narrowDownItemBuf[index];
    }

    /// <summary>
    /// 展開したリストデータから、片方をセットする
    /// </summary>
    public override bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex)
    {
        // Returns false and leaves the entry untouched when the entry is not a ListPartyBagItemOne
        // or the source at getDatIndex is not a PARTYBAG_USER_ITEM_DATA. optValue repeats the item
        // number, and optIndex records currentIndex.
        bool ret = false;

        ListPartyBagItemOne data = orginalDat as ListPartyBagItemOne;
        if (data != null)
        {
            PARTYBAG_USER_ITEM_DATA getData = getDat(getDatIndex) as PARTYBAG_USER_ITEM_DATA;
            if (getData != null)
            {
                data.item_no = getData.item_no;
                data.itemType = itemdata.GetItemType(getData.item_no);
                data.optValue = getData.item_no;
                data.optIndex = currentIndex;
                data.num = getData.num;
                data.hukuroIndex = getData.hukuroIdx;
                ret = true;
            }
        }
        return ret;
    }


    public override bool SetListDataNone(ListDataOne orginalDat)
    {
        orginalDat.Init();
        return true;
    }


    public override bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex)
    {
        bool ret = false;
        if (listItemTag == null)
        {
            return ret;
        }
        UILabel ItemName = listItemTag.textList[(int)PartyBagTagIndex.Text_Name];
        UILabel ItemPoint = listItemTag.textList[(int)PartyBagTagIndex.Text_Point];
        UISprite ItemIcon = listItemTag.spriteList[(int)PartyBagTagIndex.Sprite_Icon];

        ListPartyBagItemOne data = null;
        if (dat != null)
        {
            data = dat.GetData(dataIndex) as ListPartyBagItemOne;
        }


        if (data != null)
        {
            setArea.listItemsOpt[dataIndex] = data.item_no;
            setArea.listItemsIndex[dataIndex] = data.optIndex;
            ItemName.text = MsgUtility.GetNameStringForItem(data.item_no);
            if (data.item_no == 0)
            {
                // アイテムが０は数量表示もしない
                ItemPoint.text = string.Empty;
            }
            else
            {
                // The count is set as tag value 0 before message 60132 is applied to the label.
                guiWindow.SetTagValue(ItemPoint, 0, data.num, false);
                guiWindow.SetLabelText(ItemPoint, 60132);
            }

            ItemIcon.spriteName = ItemUtility.GetIconNameByItemType((ITEMTYPE)data.itemType);
            ItemIcon.enabled = true;
            if (data.item_no == 0)
            {
                // アイテムが無い場合ボタンを押せなくする
                setArea.ListItemEnable(dataIndex, false);
            }
            else
            {
                setArea.ListItemEnable(dataIndex, true);
            }

            ret = true;
        }
        else
        {
            // A missing entry still returns true: the slot is blanked, its icon is hidden and its
            // button is disabled.
            ItemName.text = string.Empty;
            ItemPoint.text = string.Empty;
            ItemIcon.enabled = false;
            setArea.ListItemEnable(dataIndex, false);
            ret = true;
        }
        return ret;
    }
    public bool SearchItemInList(ref int existpage, ref int existindex, ListPageData dat, int itemID)
    {
        bool ret = false;

        int tempExistpage = -1;
        int tempExistindex = -1;

        // The !ret test stops the outer loop after the inner break finds a match, so the first
        // match in page order wins. For example, item 5 at page 1, slot 3 gives existpage 1 and
        // existindex 3.
        for (int pageIndex = 0; pageIndex < dat.totalPageNum && !ret; pageIndex++)
        {
            ListPageOne page = dat.GetPage(pageIndex);

            for (int dataIndex = 0; dataIndex < page.totalDataNum; dataIndex++)
            {
                ListPartyBagItemOne data = page.GetData(dataIndex) as ListPartyBagItemOne;

                if (data != null && data.item_no == itemID)
                {
                    tempExistpage = pageIndex;
                    tempExistindex = dataIndex;
                    ret = true;
                    break;
                }
            }
        }
        // Both outputs are -1 when the item is not found.
        existpage = tempExistpage;
        existindex = tempExistindex;

        return ret;
    }
}
