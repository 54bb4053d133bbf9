// ハックス用装備リスト調整
public class ShopListUtility : ListUtility
{
	public ShopListUtility()
	{
	}

	/// <summary>
	/// Fills pDat for one party member. Equipped items come first, sorted by equip value, followed
	/// by unequipped items merged by item number into counts. It returns paged list data sized from
	/// the row count. pDat must be long enough for every row written, and numPerPage must be
	/// non-zero.
	/// </summary>
	public ListPageData ApplyItemList(ShopListItemOne[] pDat, int numPerPage, int charIndex){
		int pDatTotalNum = 0;
		int unit_id = GUIUtility.GetUnitIDByOrder(charIndex);
		
		CPartyItemData party_item_data = dq_main.SaveData.UserData.PartyItemData;
		
		// Starts as the member's item count and is lowered once for each unequipped duplicate
		// merged below.
		pDatTotalNum = party_item_data.GetItemCount(unit_id);
				
		// 装備していないアイテムを詰める
		int i;
		
		USER_PERSON_ITEM_DATA[] item_data = party_item_data.GetItemAdr(unit_id);
		
		for( i = 0; i < pDat.Length; i++ ){
			pDat[i].Init();
		}
		
		i = 0;
		int item_index = 0;
		for( int count = 0; count < item_data.Length; count++ ){
			if( party_item_data.CheckEquipListNo( unit_id, count ) != 0 ){
				int item_no = item_data[count].item_no;
				pDat[item_index].item_no = item_no;
				pDat[item_index].num = 1;
				pDat[item_index].equip = (byte)user_param.equip_type_convert2( item_no );
				item_index++;
			}
		}
		// An exchange sort puts the equipped entries in ascending equip order. Unequipped rows are
		// appended after them and are not sorted.
		for( i = 0; i < item_index; i++ ){
			for( int j = i + 1; j < item_index; j++ ){
				if( pDat[i].equip > pDat[j].equip ){
					ShopListItemOne tx = pDat[i];
					pDat[i] = pDat[j];
					pDat[j] = tx;
				}
			}
		}
		
		int new_st_pos = item_index;
		for( i = 0; i < item_data.Length; i++ ){
			// 装備していない、アイテムのみ
			if( party_item_data.CheckEquipListNo( unit_id, i ) == 0 ){
				int item_no = item_data[i].item_no;
				if( item_no > 0 ){
					
					// Searches only the unequipped range from item_index up to new_st_pos, so an
					// equipped item is not merged with a loose copy of the same item.
					int same_list = GetSameItemListPos( item_no, item_index, new_st_pos, pDat );
					
					if( same_list < 0 ){
						// 切り詰め位置に登録
						pDat[new_st_pos].item_no = item_no;
						pDat[new_st_pos].num = 1;
						new_st_pos ++;
					}else{
						// 同一アイテムが存在していた
						pDat[same_list].num ++;
						
						// 実データは一つ少ない
						pDatTotalNum--;
					}
				}
			}
		}
		
		int fullPageNum = pDatTotalNum / numPerPage;
		// Rounds the page count up. For example, 13 rows at 6 per page gives 2 full pages plus 1
		// partial page, so 3 pages.
		int restPageNum = (pDatTotalNum % numPerPage != 0)?1:0;
		int pDatTotalPageNum = fullPageNum + restPageNum;
		
		// 格納数はデータ内の初期数
		ListPageData listDat = ListPageData.Create(pDatTotalPageNum, numPerPage, new ListPageOne.CreateNewData(ShopListItemOne.Create));
		// The page object keeps the pDat reference and serves rows from it through
		// GetPersonItemData.
		ShopSellListPage getClass = new ShopSellListPage();
		
		getClass.SetItemData(pDat);
		getClass.SetListPageData(listDat, new AbstractGetSetListPage.GetSourceData(getClass.GetPersonItemData), pDatTotalNum);

		return listDat;
	}
	
	// 同名アイテムのIndex返し
	private int GetSameItemListPos( int item_no, int st, int ed, ShopListItemOne[] pDat )
	{
		// 同名攻防値装備があるかを調べる
		int result = -1;
		
		for( int i = st; i < ed; i++ ){
			if( pDat[i].item_no == item_no ){
				result = i;
				break;
			}
		}
		return result;
	}
	
	// 袋アイテム調整
	public ListPageData ApplyItemListForShopBag(PARTYBAG_USER_ITEM_DATA[] pDat, int numPerPage, ITEMTYPE[] narrowDownType)
	{
		int pDatTotalNum = 0;
		for(int i = 0; i < pDat.Length; i++){
			pDat[i].Init();
		}
		if(narrowDownType[0] != ITEMTYPE.ITEMTYPE_NONE) {
			pDatTotalNum = ItemUtility.HUKURO_SHIBORIKOMI_EXE(pDat, narrowDownType);
		} else {
			pDatTotalNum = ItemUtility.HUKURO_SHIBORIKOMI_EXE(pDat, null);
		}
		int fullPageNum = pDatTotalNum / numPerPage;
		int restPageNum = (pDatTotalNum % numPerPage != 0)?1:0;
		int pDatTotalPageNum = fullPageNum + restPageNum;
		// 格納数はデータ内の初期数
		ListPageData listDat = ListPageData.Create(pDatTotalPageNum, numPerPage, new ListPageOne.CreateNewData(ShopListItemOne.Create));
		ShopSellBagListPage getClass = new ShopSellBagListPage();
		getClass.SetItemData(pDat);
		getClass.SetListPageData(listDat, new AbstractGetSetListPage.GetSourceData(getClass.GetBagItemData), pDatTotalNum);

		return listDat;
	}
}
