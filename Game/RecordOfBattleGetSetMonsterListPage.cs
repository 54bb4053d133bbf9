/*
 * Fills monster list rows. SetListDataOne keeps both the list number and the source optValue,
 * which SearchItemInList treats as the monster id. SetUIRadioButtonFromListDataOne draws a row
 * only when its number lies inside the display list of mons_dic. Killed monsters show their parsed
 * name; others show a placeholder. SetItemData stores a buffer that both getters index directly.
 */
using UnityEngine;

public class RecordOfBattleGetSetMonsterListPage : AbstractGetSetListPage
{
  private RecordOfBattleMonsterListData[] pItemBuf;

  /// <summary>
  /// アイテムデータバッファのセット
  /// </summary>
  public void SetItemData( RecordOfBattleMonsterListData[] orgBuf )
  {
      this.pItemBuf = orgBuf;
  }

  /// <summary>
  /// 持ち物リストでのアイテムを取得
  /// </summary>
  public RecordOfBattleMonsterListData GetBagItemData( int index )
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

    RecordOfBattleMonsterListData target = orginalDat as RecordOfBattleMonsterListData;
    if (target != null)
    {
        //　実データの取得
        RecordOfBattleMonsterListData srcOri = getDat(getDatIndex) as RecordOfBattleMonsterListData;

        // エラーチェック
        Debug.Assert(srcOri != null);

        target.item_no = srcOri.item_no;
        target.itemType			= srcOri.item_no;
        // Unlike the other lists, optValue is copied from the source, not from item_no.
        // SearchItemInList matches on this value.
        target.optValue			= srcOri.optValue;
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
        return ret;
    }

	RecordOfBattleMonsterListData src = null;

    // データの取得
    if ( dat != null)
    {
		src = dat.GetData(dataIndex) as RecordOfBattleMonsterListData;
	}

    // The option and index arrays are updated only for real data.
    if (src != null)
    {
      setArea.listItemsOpt[dataIndex] = src.item_no;
      setArea.listItemsIndex[dataIndex] = src.optIndex;
    }

	int mons_num = 0;
	if ( src != null ){
		mons_num = src.item_no;
	}

    // 名前の登録
    UILabel listNameLabel = listItemTag.textList[0];

    // アイコンの登録
    UISprite listIconSprite = listItemTag.spriteList[0];

    // カーソル操作系の設定
    setArea.tapDecideAction = AreaItemTAPACTIVE.TWICE;

	mons_dic.CSudueMonsterList monsterList = mons_dic.SudueMonsterList;
	// The row is drawn only when its number is below mDispNum, data exists and optIndex is not -1.
	// For example, with mDispNum 10, number 10 falls through to the empty branch.
	if( monsterList.mDispNum > mons_num && src != null && src.optIndex != -1){
		listNameLabel.text = string.Empty;
		// Only the killed case calls ListItemEnable. An unkilled monster shows the placeholder
		// text but keeps whatever enabled state the item already had.
		if( monsterList.mpDispList[ mons_num ].kill > 0 ){
			// 出現済み
			RecordOfBattleWindowUtility pUti = new RecordOfBattleWindowUtility();
			string getts = monsterList.mpDispList[mons_num].mons_name;
			listNameLabel.text = pUti.ParseTag( getts );
			setArea.ListItemEnable( dataIndex, true );
		}else{
			// 未出現のモンスター
			listNameLabel.text = MsgUtility.GetInvalidListItemString();
		}
		listIconSprite.spriteName = "_iconMonster";
		listIconSprite.enabled = true;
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
	/// モンスターリストの中から検索
	/// </summary>
	public bool SearchItemInList(ref int existpage, ref int existindex, ListPageData dat, int monsID )
	{
        bool ret = false;
        int tmp_pg = -1;
        int tmp_idx = -1;

        // The search stops at the first optValue match. With no match both outputs are -1 and the
        // method returns false.
        for( int i=0; i < dat.totalPageNum && !ret; i++ ){
        	ListPageOne mon_pg = dat.GetPage(i);
        	for( int j=0; j < mon_pg.totalDataNum && !ret; j++ ){
		    	RecordOfBattleMonsterListData rdat = mon_pg.GetData( j ) as RecordOfBattleMonsterListData;
        		if( rdat != null ){
        			if( rdat.optValue == monsID ){	// optValueがモンスターIDと同じ
        				tmp_pg = i;
        				tmp_idx = j;
        				ret = true;
        			}
        		}
        	}
        }

		existpage = tmp_pg;
		existindex = tmp_idx;
        return ret;
	}

}
//  end of file
