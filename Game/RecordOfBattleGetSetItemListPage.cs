/*
 * Fills item list rows. SetListDataOne copies an item number and derives its item type.
 * SetUIRadioButtonFromListDataOne draws the name and icon through the item utilities, treating
 * item number 0 as an empty slot. SearchItemInList scans every page for a given item number and
 * reports where it sits. SetItemData stores a buffer that both getters index directly.
 */
using UnityEngine;

public class RecordOfBattleGetSetItemListPage : AbstractGetSetListPage
{
  private RecordOfBattleItemListData[] pItemBuf;

  /// <summary>
  /// アイテムデータバッファのセット
  /// </summary>
  public void SetItemData( RecordOfBattleItemListData[] orgBuf )
  {
      this.pItemBuf = orgBuf;
  }

  /// <summary>
  /// 持ち物リストでのアイテムを取得
  /// </summary>
  public RecordOfBattleItemListData GetBagItemData( int index )
  {
      return this.pItemBuf[index];
  }

  /// <summary>
  /// 装備しているアイテムを取得
  /// </summary>
  public object GetPersonItemData( int index )
  {
      return this.pItemBuf[index];
  }

  /// <summary>
  /// リストにアイテムをコピーするインターフェース
  /// </summary>
  public override bool SetListDataOne( ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex )
  {
    bool ret = false;

    RecordOfBattleItemListData target = orginalDat as RecordOfBattleItemListData;
    if (target != null)
    {
        //　実データの取得
        RecordOfBattleItemListData srcOri = getDat(getDatIndex) as RecordOfBattleItemListData;

        // エラーチェック
        Debug.Assert(srcOri != null);

        target.item_no = srcOri.item_no;
        // Unlike the other lists, itemType is derived from the item number through itemdata rather
        // than copied.
        target.itemType			= itemdata.GetItemType( srcOri.item_no );
        target.optValue			= srcOri.item_no;
        target.optIndex			= currentIndex;

        ret = true;
    }

    return ret;
  }


  /// <summary>
  /// リストにアイテム無しの状態を描画
  /// </summary>
  public override bool SetListDataNone( ListDataOne orginalDat )
  {
    orginalDat.Init();

    return true;
  }



  /// <summary>
  /// リストにある情報をラジオボタンの各ボタンにセットする
  /// </summary>
  public override bool SetUIRadioButtonFromListDataOne( UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex )
  {
    bool ret = false;

    // ラジオボタンへの登録
    if (listItemTag == null)
    {
        // With no tag to draw into, the method returns false before the tap action or any array is
        // set.
        return ret;
    }

    // カーソル操作系の設定
    setArea.tapDecideAction = AreaItemTAPACTIVE.TWICE;

    RecordOfBattleItemListData src = null;

    // データの取得
    if (dat != null)
    {
        src = dat.GetData(dataIndex) as RecordOfBattleItemListData;
    }

    if (src != null)
    {
      // The option and index arrays are written only when data exists. Empty rows keep their
      // previous values in those slots.
      setArea.listItemsOpt[dataIndex] = src.item_no;
      setArea.listItemsIndex[dataIndex] = src.optIndex;
    }

    // 名前の登録
    UILabel listNameLabel = listItemTag.textList[0] as UILabel;

    // アイコンの登録
    UISprite listIconSprite = listItemTag.spriteList[0] as UISprite;

    int item_num = 0;
    if (src != null)
    {
        item_num = src.item_no;
    }

    // Item number 0, which is also the value when there is no data, is treated as an empty slot.
    // Filled slots are re-enabled here.
    if (item_num != 0)
    {
        setArea.ListItemEnable(dataIndex, true);
        string str = MsgUtility.GetNameStringForItem(item_num);

        listNameLabel.text = str;

        // The icon lookup takes a short, so the item number is narrowed here.
        string iconName = ItemUtility.GetIconNameByItemNo((short)item_num);
        listIconSprite.spriteName = iconName;
        listIconSprite.enabled = true;
    }
    else
    {

        // 名前の登録
        listNameLabel.text = string.Empty;

        // アイコンの登録
        listIconSprite.enabled = false;
        setArea.ListItemEnable(dataIndex, false);
    }

    // This runs after the branch above. When no page is given, slot 0 also has its label colour
    // reset to white.
    if ( dat == null && dataIndex == 0){
    	listNameLabel.text = string.Empty;
    	listNameLabel.color = Color.white;
    }
    ret = true;

    return ret;
  }

	/// <summary>
	/// アイテムリストの中から検索
	/// </summary>
	public bool SearchItemInList(ref int existpage, ref int existindex, ListPageData dat, int itemID )
	{
        bool ret = false;
        int tmp_pg = -1;
        int tmp_idx = -1;

        // Both loops stop on the first match, so the result is the earliest page and then the
        // earliest index within it.
        for( int i=0; i < dat.totalPageNum && !ret; i++ ){
        	ListPageOne mon_pg = dat.GetPage(i);
        	for( int j=0; j < mon_pg.totalDataNum && !ret; j++ ){
		    	RecordOfBattleItemListData rdat = mon_pg.GetData( j ) as RecordOfBattleItemListData;
        		if( rdat != null ){
        			if( rdat.item_no == itemID ){
        				tmp_pg = i;
        				tmp_idx = j;
        				ret = true;
        			}
        		}
        	}
        }

		// Both outputs are always written. When nothing is found they are -1 and the method
		// returns false.
		existpage = tmp_pg;
		existindex = tmp_idx;
        return ret;
	}

}
//  end of file
