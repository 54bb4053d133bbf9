/*
 * Fills lineage list rows. SetListDataOne copies a number into a row.
 * SetUIRadioButtonFromListDataOne maps that number to a monster type through mons_dic, builds the
 * name message from that type and shows a monster icon. Type 13 stays hidden until
 * IsKillDolmagesV2 finds a kill recorded in save data for monster 409. SetItemData stores a buffer
 * that both getters index directly.
 */
using UnityEngine;

public class RecordOfBattleGetSetLineageListPage : AbstractGetSetListPage
{
  private RecordOfBattleLineageListData[] pItemBuf;

  // Messageの登録済みのHEAD先
  public const int MSG_ID_LINEAGE_HEAD						= 820;

  /// <summary>
  /// アイテムデータバッファのセット
  /// </summary>
  public void SetItemData( RecordOfBattleLineageListData[] orgBuf )
  {
      this.pItemBuf = orgBuf;
  }

  /// <summary>
  /// 持ち物リストでのアイテムを取得
  /// </summary>
  public RecordOfBattleLineageListData GetBagItemData( int index )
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

    RecordOfBattleLineageListData target = orginalDat as RecordOfBattleLineageListData;
    if (target != null)
    {
        //　実データの取得
        RecordOfBattleLineageListData srcOri = getDat(getDatIndex) as RecordOfBattleLineageListData;

        // エラーチェック
        Debug.Assert(srcOri != null);

        target.item_no = srcOri.item_no;
        // itemType and optValue both hold the copied number. optIndex keeps the row position.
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
        // Returns false without drawing when there is no tag.
        return ret;
    }

	RecordOfBattleLineageListData src = null;

    // データの取得
    if ( dat != null)
    {
		src = dat.GetData(dataIndex) as RecordOfBattleLineageListData;
	}

    if (src != null)
    {
      setArea.listItemsOpt[dataIndex] = src.item_no;
      setArea.listItemsIndex[dataIndex] = src.optIndex;
    }

	int lineage_num = 0;
	if ( src != null ){
		lineage_num = src.item_no;
	}

	UILabel listNameLabel = listItemTag.textList[0];
	UISprite listIconSprite = listItemTag.spriteList[0];

    // カーソル操作系の設定
    setArea.tapDecideAction = AreaItemTAPACTIVE.TWICE;

	// Every type is selectable except type 13, which is selectable only after the kill check
	// passes. When there is no data, lineage number 0 is still looked up, because this check
	// ignores src.
	bool available_select = true;
	if ( mons_dic.GetMonsterType(lineage_num) == 13 && IsKillDolmagesV2() == false ){
		// ドルマゲスがモンスター図鑑にいる && キルフラグが立っていない
		available_select = false;
	}

	if ( available_select ){
		listNameLabel.text = string.Empty;
		// The message id is the offset plus the monster type. For example, type 3 gives 61000 +
		// 820 + 3 = 61823.
		int msg_id = 61000 + MSG_ID_LINEAGE_HEAD + mons_dic.GetMonsterType(lineage_num);
		string msg = MessageManager.GetCommonMsgBody(msg_id, true);
		listNameLabel.text = msg;

		listIconSprite.spriteName = "_iconMonster";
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

  /// <summary>
  /// Looks up the record book entry for monster 409. It then uses that entry's list_id to index the
  /// saved monster data, and returns true only when the record exists and kill_num is above 0. With
  /// no entry it returns false.
  /// </summary>
  private bool IsKillDolmagesV2()
  {
    bool ret = false;
    MONC_DIC_LISTINFO zukanInfo = mons_dic_data.GetMonsterZukanInfo( 409 );
    if( zukanInfo != null ){
      	SAVE_MONSTER_DATA monData = dq_main.SaveData.BattleData.m_monster_data[zukanInfo.list_id];
    	// 撃退回数１以上
    	if( monData && monData.kill_num > 0)
    	{
    			ret = true;
    	}
    }	
    return ret;
	}
}
//  end of file
