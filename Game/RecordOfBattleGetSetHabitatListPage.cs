/*
 * Fills habitat list rows. SetListDataOne copies an area number from the source list into a row.
 * SetUIRadioButtonFromListDataOne then draws that row on a radio button, with a message looked up
 * through the monster list's conversion table and a castle or cave icon chosen by area number.
 * SetItemData stores a buffer that both getters index directly, with no bounds check.
 */
using UnityEngine;

public class RecordOfBattleGetSetHabitatListPage : AbstractGetSetListPage
{
  private RecordOfBattleHabitatListData[] pItemBuf;

  // Messageの登録済みのHEAD先
  public const int MSG_ID_HABITAT_HEAD						= 770;

  /// <summary>
  /// アイテムデータバッファのセット
  /// </summary>
  public void SetItemData( RecordOfBattleHabitatListData[] orgBuf )
  {
      this.pItemBuf = orgBuf;
  }

  /// <summary>
  /// 持ち物リストでのアイテムを取得
  /// </summary>
  public RecordOfBattleHabitatListData GetBagItemData( int index )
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

    RecordOfBattleHabitatListData target = orginalDat as RecordOfBattleHabitatListData;
    if (target != null)
    {
        //　実データの取得
        RecordOfBattleHabitatListData srcOri = getDat(getDatIndex) as RecordOfBattleHabitatListData;

        // エラーチェック
        Debug.Assert(srcOri != null);

        target.item_no = srcOri.item_no;
        // The area number also goes into itemType and optValue. optIndex keeps the row position
        // passed in as currentIndex.
        target.itemType			= srcOri.item_no;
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
        // Returns false and leaves setArea untouched when there is no tag to draw into.
        return ret;
    }

	RecordOfBattleHabitatListData src = null;

    // データの取得
    if ( dat != null)
    {
		src = dat.GetData(dataIndex) as RecordOfBattleHabitatListData;
	}

    // The option and index arrays are written only for real data, so empty rows keep whatever
    // those slots held before.
    if (src != null)
    {
      setArea.listItemsOpt[dataIndex] = src.item_no;
      setArea.listItemsIndex[dataIndex] = src.optIndex;
    }

	int habitat_num = 0;
	if ( src != null ){
		habitat_num = src.item_no;
	}

	UILabel listNameLabel = listItemTag.textList[0];
	UISprite listIconSprite = listItemTag.spriteList[0];

    // カーソル操作系の設定
    setArea.tapDecideAction = AreaItemTAPACTIVE.TWICE; 

	// A row is shown only when data exists and optIndex is not -1. Otherwise the label is cleared,
	// the icon hidden and the item disabled.
	if ( src != null && src.optIndex != -1 ){
		listNameLabel.text = string.Empty;
		// The area number is first mapped through the table, then offset. For example, a table
		// value of 5 gives 61000 + 770 + 5 = 61775.
		int msg_head = CtrlRecordOfBattleMonsterList.habitat_msg_ps2_to_touch_conv_tbl[ habitat_num ];
		int msg_id = 61000 + MSG_ID_HABITAT_HEAD + msg_head;
		listNameLabel.messageId = msg_id;
		listNameLabel.text = MessageManager.GetCommonMsgBody(msg_id, true);

		listIconSprite.spriteName = GetMapIconName(habitat_num);
		listIconSprite.enabled = true;
		setArea.ListItemEnable( dataIndex, true );
	}
	else {

		// 名前の登録
		listNameLabel.text = string.Empty;

		// アイコンの登録
		listIconSprite.enabled = false;
		setArea.ListItemEnable( dataIndex, false );
	}

    ret = true;

    return ret;
  }

  private string GetMapIconName( int areaNo )
  {
			bool isTown = false;

			// Areas 0 to 15 and area 18 get the castle icon. Every other number, including 16, 17
			// and negatives, gets the cave icon.
			if( ( areaNo >= 0 && areaNo <= 15 ) || areaNo == 18 )
			{
				// 城
				isTown = true;
			}
			else
			{
				// 洞窟
				isTown = false;
			}

			string iconName;
			if( isTown )
			{
				// 城
				iconName = "_iconCastle";
			}
			else
			{
				// 洞窟
				iconName = "_iconCave";
			}
			return iconName;
  }
}
//  end of file
