/*
 * Keeps a party's inventory: a list of fixed length for each party member with one item per slot,
 * a shared bag whose slots hold an item number with a stack count, and a table that records, per
 * member and equip type, which list slot is equipped (-1 for none). GetItemAdr maps a member id
 * 0–3 to that member's list and returns null for any other id, and most methods turn that null
 * into a 0 or -1 result. The bag is chosen by passing GameConst.HUKURO_ID as the id. Adding,
 * deleting and sorting keep the lists packed from slot 0 by calling PackItem, which moves equip
 * records along with the items it shifts. The constructor runs Initialize, so every array exists
 * before any other call.
 */
using System;
using UnityEngine;

//
// パーティの持ち物のクラス
//

[Serializable]
public class CPartyItemData
{
	/// <summary>
	/// Indexed [member][slot]. A slot is empty when item_no is 0 or below, and apart from Init the
	/// member-list code here reads and writes only item_no.
	/// </summary>
	private USER_PERSON_ITEM_DATA[][] user_person_item_data;
	/// <summary>
	/// Bag slots. Unlike member slots, each one also carries a count in num, so one slot holds a
	/// whole stack of one item number.
	/// </summary>
	private USER_ITEM_DATA[] hukuro;
	/// <summary>
	/// Maps [member, equip type] to the list slot of the equipped item, or -1. EquipItem,
	/// RemoveEquip and PackItem keep it in step when items move.
	/// </summary>
	private Int16[,] equip_list;

	public CPartyItemData() {
		Initialize();
	}

	/// <summary>
	/// アイテムリスト初期化
	/// </summary>
	/// <param name="cid">The cid.</param>
	public void InitItemList(int cid) {
		// cid must be HUKURO_ID or 0–3. For any other value GetItemAdr gives null, and the foreach
		// then throws a NullReferenceException.
		int i;

		//-- 袋
		if ( cid == GameConst.HUKURO_ID ) {
			foreach ( USER_ITEM_DATA ud in hukuro ) {
				ud.Init();
			}
		} else {

			foreach ( USER_PERSON_ITEM_DATA ud in GetItemAdr(cid) ) {
				ud.Init();
			}
			// 装備位置の記録初期化
			for ( i = 0; i < 4; i++ ) {
				// Clearing the records keeps equip_list from pointing at slots that Init has just
				// emptied.
				equip_list[cid, i] = -1;
			}
		}
	}
	/// <summary>
	/// 個人アイテム取得
	/// </summary>
	/// <param name="unit_id">The unit_id.</param>
	/// <returns></returns>
	public USER_PERSON_ITEM_DATA[] GetItemAdr(int unit_id) {
		// Only ids 0–3 have a list. A null result here, including for HUKURO_ID, is the signal
		// most callers use to return 0 or -1.
		if ( unit_id < 0 || unit_id > 3 ) {
			return null;
		}
		return user_person_item_data[unit_id];
	}
	/// <summary>
	/// 袋アイテム取得
	/// </summary>
	/// <returns></returns>
	public USER_ITEM_DATA[] GetItemAdrHukuro() {
		return this.hukuro;
	}
	/// <summary>
	/// Gets the item list no.
	/// </summary>
	/// <param name="baseList">The base list.</param>
	/// <param name="no">The no.</param>
	/// <returns></returns>
	public USER_PERSON_ITEM_DATA GetItemListAdr(USER_PERSON_ITEM_DATA[] baseList, int no) {
		if ( baseList == null ) {
			return null;
		}

		// no is not range-checked, so an index outside baseList throws IndexOutOfRangeException.
		return baseList[no];
	}
	/// <summary>
	/// リストにアイテムがある（アイテムNoが０以上）場所にめくり直し
	/// </summary>
	/// <param name="cid">The cid.</param>
	public void PackItem(int cid) {
		int i;
		int j;

		if ( cid == GameConst.HUKURO_ID ) {
			USER_ITEM_DATA point = null;
			USER_ITEM_DATA now_item = null;
			int chk = 0;

			// Compacts the bag while keeping order: each empty slot i takes the nearest later
			// stocked slot, which is then cleared. For example, [A,-,B,-,C] becomes [A,B,C,-,-]
			// after two moves.
			for ( i = 0; i < GameConst.POSE_LENGE; i++ )	//リストの数だけループ
			{
				// itemがあるかどうかチェック
				if ( 0 < hukuro[i].item_no ) {
					// あるならポイント
					if ( chk == 1 ) {
						chk = 2;
					}

				} else {	//ないならポインタの操作
					if ( chk == 0 ) {
						// 空白位置記録
						chk = 1;
					}
					now_item = hukuro[i];

					point = null;
					for ( j = i + 1; j < GameConst.POSE_LENGE; j++ ) {

						if ( 0 < hukuro[j].item_no ) {
							// ない所をアイテムNoが０以上になるようめくる
							point = hukuro[j];
							break;
						}
					}
					// iの空白位置をjの位置と置き換え
					if ( (point != null) && (point != now_item) ) {
						// Both item_no and num move, and Init then empties the source so the scan
						// treats it as a gap later.
						now_item.item_no = point.item_no;
						now_item.num = point.num;
						point.Init();

					}
				}
			}
		} else {
			int k = 0;
			int l = 0;
			// Member branch: the same compaction over PLIST_LENGE slots, but only item_no moves
			// and the source is zeroed instead of Init-ed.
			USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
			if ( null == pdata ) {
				return;
			}

			//リストの数だけループ
			for ( k = 0; k < GameConst.PLIST_LENGE; k++ ) {
				// itemがあるかどうかチェック
				if ( 0 < pdata[k].item_no ) {
					continue;
				} else {    //ないならポインタの操作

					var now_item = pdata[k];

					//jはi（itemにアイテムがない場所）の一個うしろから
					var zv = k + 1;
					for ( l = zv; l < GameConst.PLIST_LENGE; l++ ) {
						// ない所をアイテムNoが０以上になるようめくる
						if ( pdata[l].item_no <= 0 ) {
							continue;
						}

						//装備したアイテムが移動した場合
						{
							int flg = 0;

							// If the moved item was equipped, its record is dropped before the
							// move and rebuilt afterwards by EquipItem at slot k, which works out
							// the equip type again from the item number. Without this step
							// equip_list would point at the emptied slot l.
							if ( this.CheckEquipListNo(cid, l) != 0 ) {
								this.RemoveEquip(cid, l);
								flg = 1;
							}

							now_item.item_no = pdata[l].item_no;
							pdata[l].item_no = 0;

							if ( flg != 0 ) {
								this.EquipItem(cid, k);
							}
						}
						// Only the first stocked slot after k is pulled forward. Later gaps are
						// filled as the outer loop reaches them.
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// アイテム整理(個人) item no 0のアイテムを袋に移す
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <returns></returns>
	public int SeiriItemPerson(int cid)
	{
        int i;

		//-- 個人アイテムリストを取得

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		// Moves every unequipped, sortable item from member cid into the bag and returns how many
		// items left the member. A cid outside 0–3 returns 0 and changes nothing.
		if (null == pdata) {
			return 0;
		}
		if ((cid < 0) || (cid > 3)) {
			return 0;
		}

		//-- 整理
		int obtain_num = 0;

		// Scans a fixed 12 slots. Equipped slots, and items for which itemdata.IsItemSort returns
		// 0, stay with the member.
		for (i = 0; i < 12; i++) {
			// 装備品は整理しない
			if (CheckEquipListNo(cid, i) != 0) {
				continue;
			}
			// 整理対象かどうかチェック
			int item_sort = itemdata.IsItemSort(pdata[i].item_no);

			if (item_sort == 0) {
				continue;
			}

			USER_ITEM_DATA hukuro_tmp = user_param.SearchUSER_ITEM_DATA(pdata[i].item_no, hukuro, GameConst.POSE_LENGE);
			if (null != hukuro_tmp) {
				// An existing stack grows by one, up to 999. When the stack is already at 999 the
				// item still leaves the member and is counted, but the bag count stays at 999.
				if ((hukuro_tmp.num + 1) <= 999) {
					hukuro_tmp.num++;	// 袋の方の数を＋1
					pdata[i].item_no = 0;	// キャラクターのアイテム初期化
					obtain_num++;
				} else {			// 1000以上になる場合
					pdata[i].item_no = 0;	// キャラクターのアイテム初期化
					obtain_num++;
				}
			} else {
				// With no stack yet, the item opens a new bag slot with count 1. If the bag has no
				// free slot, the item stays with the member and is not counted.
				hukuro_tmp = user_param.SpaceUSER_ITEM_DATA(hukuro, GameConst.POSE_LENGE);
				if (null != hukuro_tmp) {
					hukuro_tmp.item_no = pdata[i].item_no; // 袋の方に入れる
					hukuro_tmp.num = 1;		// 1個
					pdata[i].item_no = 0;		// キャラクターのアイテム初期化
					obtain_num++;
				}
			}
		}
		// アイテムリストにアイテムがある場所にめくり直し
		PackItem(cid);

		return obtain_num;
	}
	/// <summary>
	/// 袋整理
	/// </summary>
	/// <param name="seiri_id">什器/種類(0:種類 1:名前)</param>
	/// <returns>1件あたり　1</returns>
	public int SeiriHukuro(HUKURO_SEIRI seiri_id) {
		int seiri_num = 0;
		int i;
		int j;
		int pos;
		USER_ITEM_DATA tmp_hukuro;
		ITEM_SEIRI sort_type = ITEM_SEIRI.ITEM_SEIRI_AIUEO;

		// HUKURO_SEIRI_NAME sorts in AIUEO order; HUKURO_SEIRI_CATEGORY and any other value sort
		// by type.
		switch ( (int)seiri_id ) {
			case (int)HUKURO_SEIRI.HUKURO_SEIRI_NAME:
			sort_type = ITEM_SEIRI.ITEM_SEIRI_AIUEO;
			break;
			case (int)HUKURO_SEIRI.HUKURO_SEIRI_CATEGORY:
			default:
			sort_type = ITEM_SEIRI.ITEM_SEIRI_TYPE;
			break;
		}

		// Scratch array of fresh, emptied entries. Every sorted item is written here first, so the
		// bag can be cleared and replaced as a whole.
		USER_ITEM_DATA[] seiri_hukuro = new USER_ITEM_DATA[GameConst.POSE_LENGE];

		for ( j = 0; j < GameConst.POSE_LENGE; j++ ) {
			seiri_hukuro[j] = new USER_ITEM_DATA();
			seiri_hukuro[j].Init();
		}
		for ( j = 0; j < GameConst.POSE_LENGE; j++ ) {
			// GetItemSeitonID gives the item's index in the chosen order, and the item's number
			// and count are copied straight to that index. The scan stops at the first slot for
			// which it returns a negative value.
			pos = itemdata.GetItemSeitonID(hukuro[j].item_no, (int)sort_type);
			if ( pos < 0 ) {
				break;
			}
			tmp_hukuro = hukuro[j];
			tmp_hukuro.CopyTo(seiri_hukuro[pos]);
		}

		// The bag is cleared only after every entry has been copied out; swapping the order of
		// these two loops would lose the contents.
		for ( i = 0; i < hukuro.Length; ++i ) {
			hukuro[i].Init();
		}

		// Sort indexes can leave gaps, so this pass pulls each later entry into the first empty
		// slot and counts the moves. For example, entries at indexes 0, 3 and 5 need two moves
		// (3→1, 5→2), so the method returns 2, which counts moves and not items.
		for ( i = 0; i < GameConst.POSE_LENGE - 1; i++ ) {
			if ( 0 < seiri_hukuro[i].item_no ) {
				continue;
			} else {
				for ( j = i + 1; j < GameConst.POSE_LENGE; j++ ) {
					tmp_hukuro = seiri_hukuro[j];
					if ( tmp_hukuro.item_no < 1 ) {
						continue;
					}
	
					tmp_hukuro.CopyTo(seiri_hukuro[i]);
					tmp_hukuro.Init();
	
					seiri_num++;
					break;
				}
			}
		}
		// コピー
		ItemUtility.DimCopy(hukuro, seiri_hukuro, seiri_hukuro.Length);

		return seiri_num;
	}
	/// <summary>
	/// 個人の所持アイテム数を数える
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <returns></returns>
	public int GetItemCount(int cid) {
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		int count = 0;
		// Counts slots with a nonzero item_no. Every slot is visited, so the list need not be
		// packed.
		foreach ( USER_PERSON_ITEM_DATA ud in pdata ) {
			if ( ud.item_no != 0 ) {
				count++;
			}
		}
		return count;
	}
	/// <summary>
	/// アイテム　ゲット (受け側で個数チェック必要)
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="item_no"></param>
	/// <returns></returns>
	public int GetItem(int cid, Int16 item_no) {

		// Places one item in the first empty slot and returns 1. It returns 0 when the member's
		// list is full or cid is not 0–3, which includes the bag because CheckItemSpace gives -1
		// for it.
		int list_pos = this.CheckItemSpace(cid);
		if ( list_pos < 0 ) {
			return 0;
		}

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		pdata[list_pos].item_no = item_no;

		return 1;

	}
	/// <summary>
	/// Gets the item.
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <param name="item_no">The item_no.</param>
	/// <param name="num">The num.</param>
	/// <returns></returns>
	public int GetItem(int cid, Int16 item_no, int num) {
		int i;
		int ret = 0;

		if ( cid == GameConst.HUKURO_ID ) {
			// The bag goes through GetItemHukuro, which stacks items and caps the counts.
			return this.GetItemHukuro(item_no, num);
		}

		ret = 0;
		// Each call fills one slot, so the result is the number placed. With 3 free slots and num
		// 5 it returns 3; a num of 0 or less returns 0.
		for ( i = 0; i < num; i++ ) {
			int ret2 = this.GetItem(cid, item_no);
			if ( ret2 < 1 ) {
				break;
			} else {
				ret += ret2;
				if ( num <= ret ) {
					break;
				}
			}

		}
		return ret;
	}
	/// <summary>
	/// アイテム　追加 (受け側で個数チェック必要)　上から順に
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="item_no"></param>
	/// <param name="list_pos"></param>
	/// <returns></returns>
	public int GetItemOrder(int cid, Int16 item_no, int list_pos) {
		//-- 袋
		if ( cid == GameConst.HUKURO_ID ) {
			// For the bag the slot argument is ignored, and 1 is returned whatever GetItemHukuro
			// managed to add.
			this.GetItemHukuro(item_no, 1);
			return 1;
		}

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		if ( (list_pos < 0) || (GameConst.PLIST_LENGE <= list_pos) ) {
			return 0;
		}

		// Overwrites whatever is in list_pos without touching equip_list, so an equip record for
		// that slot would then refer to the new item.
		pdata[list_pos].item_no = item_no;

		return 1;

	}
	/// <summary>
	/// アイテム　ゲット (個数チェック入っている)
	/// </summary>
	/// <param name="item_no"></param>
	/// <param name="add_num"></param>
	/// <returns></returns>
	public int GetItemHukuro(Int16 item_no, int add_num) {
		if ( add_num < 1 ) {
			return 0;
		}

		int ret = 0;
		int i;

		// 同じ種類のヤツを探して追加
		var tmp_hukuro = user_param.SearchUSER_ITEM_DATA(item_no, hukuro, GameConst.POSE_LENGE);
		// An existing stack of item_no takes as many items as fit under DqConst.ITEM_MAXCOUNT, and
		// the result is the count actually added. For example, a stack at ITEM_MAXCOUNT-2 asked
		// for 5 takes 2 and returns 2.
		if ( null != tmp_hukuro ) {
			for ( i = 0; i < add_num; i++ ) {
				if ( DqConst.ITEM_MAXCOUNT < (tmp_hukuro.num + 1) ) {
					break;
				}
				tmp_hukuro.num++;
				ret++;

			}

		} else {
			// イナケリャ新規に追加
			USER_ITEM_DATA pospace = user_param.SpaceUSER_ITEM_DATA(hukuro, GameConst.POSE_LENGE);
			// Otherwise a free slot from SpaceUSER_ITEM_DATA is claimed at count 0 and filled the
			// same way. With no free slot nothing is added and 0 is returned.
			if ( null != pospace ) {
				pospace.item_no = item_no;
				pospace.num = 0;

				for ( i = 0; i < add_num; i++ ) {
					if ( DqConst.ITEM_MAXCOUNT < (pospace.num + 1) ) {
						break;
					}
					pospace.num++;
					ret++;

				}
			}
		}
		return ret;
	}
	/// <summary>
	/// アイテム　削除
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="item_no"></param>
	/// <param name="del_num"></param>
	/// <returns></returns>
	public int DeleteItem(int cid, int item_no, Int16 del_num = 1) {

		//-- 袋
		if ( cid == GameConst.HUKURO_ID ) {
			USER_ITEM_DATA tmp_hukuro = user_param.SearchUSER_ITEM_DATA(item_no, hukuro, GameConst.POSE_LENGE);

			// Bag: takes up to del_num from the stack and returns the shortfall. For example, a
			// stack of 3 with del_num 5 ends empty and returns 2. An item that is not in the bag
			// also returns 0.
			if ( null != tmp_hukuro ) {

				if ( tmp_hukuro.num < del_num ) {
					del_num -= tmp_hukuro.num;
					tmp_hukuro.num = 0;
				} else {
					tmp_hukuro.num -= del_num;
					del_num = 0;
				}
				if ( tmp_hukuro.num < 1 ) {
					// An emptied stack is cleared, and the bag is then packed so no gap stays
					// behind.
					tmp_hukuro.Init();
				}
				// 袋をめくり直し
				this.PackItem(GameConst.HUKURO_ID);


				return del_num;     // 削除できなかった個数
			}

			return 0;
		} else {
			int i;

			// Member: each DeleteItemOne call removes one slot, and i stops at the first failure.
			// Holding 2 and asking for 3 returns 1.
			for ( i = 0; i < del_num; i++ ) {
				if ( this.DeleteItemOne(cid, item_no) == 0 ) {
					break;      // エラーあり
				}
			}
			return del_num - i; // 削除できなかった個数

		}


	}
	/// <summary>
	/// アイテム　削除　１個
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="item_no"></param>
	/// <returns></returns>
	public int DeleteItemOne(int cid, int item_no) {
		int i;

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}
		if ( item_no < 1 ) {
			return 0;
		}

		// Searches from the last slot, so the last copy of item_no is removed. An equipped copy is
		// unequipped first so equip_list never names the cleared slot, and PackItem then shifts
		// later items up.
		for ( i = GameConst.PLIST_LENGE - 1; i >= 0; i-- ) {
			USER_PERSON_ITEM_DATA pPsl = pdata[i];

			if ( pPsl.item_no != item_no ) {
				continue;
			}

			if ( this.CheckEquipListNo(cid, i) != 0 ) {
				this.RemoveEquip(cid, i);
			}

			pPsl.item_no = 0;

			this.PackItem(cid);


			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Deletes the item order.
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <param name="listno">The listno.</param>
	/// <param name="item_num"></param>
	/// <param name="pack"></param>
	/// <returns></returns>
	public int DeleteItemOrder(int cid, int listno, int item_num, bool pack = true) {
		//-- 袋
		if ( cid == GameConst.HUKURO_ID ) {
			USER_ITEM_DATA tmp_hukuro = hukuro[listno];
			PS2MenuDebug.Log("Discard item is " + MsgUtility.GetNameStringForItem(tmp_hukuro.item_no));
			// Takes item_num from the stack. Once the count drops below 1 the slot is cleared and
			// the loop ends, so asking for more than the stack holds simply empties it. The bag
			// branch returns 1 in every case.
			while ( item_num > 0 ) {
				tmp_hukuro.num--;
                item_num--;
                if (tmp_hukuro.num < 1) {
					tmp_hukuro.Init();
					// 袋をめくり直し
					if (pack) {
						this.PackItem(GameConst.HUKURO_ID);
					}
					break;
				}
            }
			return 1;
		}
		// 個人
		USER_PERSON_ITEM_DATA[] pdata = this.GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}
		// アイテムが０以下であり得るか
		if ( pdata[listno].item_no <= 0 ) {
			return 0;
		}

		if ( this.CheckEquipListNo(cid, listno) != 0 ) {
			this.RemoveEquip(cid, listno);
		}

		// With pack false the gap stays. CountNumChara packs before it counts, but
		// SearchSameItemTopPos stops at the first empty slot and would not see items past the gap.
		pdata[listno].item_no = 0;

		// アイテムリストにアイテムがある場所にめくり直し
		if (pack) {
			this.PackItem(cid);
		}

		return 1;

	}
	/// <summary>
	/// Exchanges the item.
	/// </summary>
	/// <param name="id_s">The id_s.</param>
	/// <param name="listpos_s">The listpos_s.</param>
	/// <param name="id_d">The id_d.</param>
	/// <param name="listpos_d">The listpos_d.</param>
	/// <returns></returns>
	public int ExchangeItem(int id_s, int listpos_s, int id_d, int listpos_d) {
		int i;

		//-- 袋
		if ( (id_s == GameConst.HUKURO_ID) && (id_d == GameConst.HUKURO_ID) ) {
			// Handles only bag to bag. Slot listpos_s is swapped down step by step to slot 0, and
			// slots 0..listpos_s-1 each shift one place later: [A,B,C,D] with listpos_s 3 becomes
			// [D,A,B,C]. The method returns 0 in every case.
			for ( i = listpos_s; i > 0; i-- ) {
				user_param.SwapUSER_ITEM_DATA(hukuro[i], hukuro[i - 1]);
			}
		}
		return 0;
	}


	/// <summary>
	/// チェック　アイテム枠　空位置
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public int CheckItemSpace(int cid) {
		int i;

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return -1;
		}

		// アイテムNoが０以下なら空枠なので返す
        for ( i = 0; i < 12; i++ ) {
			// Returns the first of the first 12 slots whose item_no is 0 or below. It returns -1
			// when all of them are stocked or cid is not 0–3.
			if ( 0 < pdata[i].item_no ) {
				continue;
			}
			return i;
		}

		return -1;
	}
	/// <summary>
	/// 装備（装備した枠へ，装備できなければ-1）
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="list_no"></param>
	/// <returns></returns>
	public int EquipItem(int cid, int list_no) {
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return -1;
		}

		// The equip type comes from the item itself. A negative type means the item cannot be
		// equipped, and nothing changes.
		int ttype = user_param.equip_type_convert2(pdata[list_no].item_no);

		if ( ttype < 0 ) {
			return -1;
		}

		// Writing by type replaces whatever slot was recorded for that type, so equipping a second
		// item of the same type unequips the first.
		this.equip_list[cid, ttype] = (Int16)list_no;

		return ttype;
	}
	/// <summary>
	/// 装備品を低いほうに詰める
	/// </summary>
	/// <param name="cid">The cid.</param>
	public void CheckAfterEquip(int cid) {
		int i;
		int j;

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return;
		}

		//  とりあえず 全部の場所確認
		for ( i = 0; i < EquipUtility.EQUIP_ITEM_MAX; i++ ) {
			// First pass: for each pair of equip types, if the item recorded under the later type
			// converts to a smaller type than the item under the earlier type, the two slots are
			// swapped. Both records are removed before the swap, and EquipItem rebuilds them
			// afterwards.
			int low_pos = this.SearchNowEquip(cid, EquipUtility.EQUIP_ITEM_SHIELD + i);
			if ( low_pos < 0 ) {
				continue;
			}
			int low_no = this.GetItemListNo(cid, low_pos);
            for (j = EquipUtility.EQUIP_ITEM_SHIELD + i + 1; j < EquipUtility.EQUIP_ITEM_MAX; j++) {
				int high_pos = this.SearchNowEquip(cid, j);
				if ( high_pos < 0 ) {
					continue;
				}
				int high_no = this.GetItemListNo(cid, high_pos);
				if ( user_param.equip_type_convert2(high_no) < user_param.equip_type_convert2(low_no) ) {
					this.RemoveEquip(cid, high_pos);
					this.RemoveEquip(cid, low_pos);
					user_param.SwapUSER_PERSON_ITEM_DATA(GetItemListAdr(pdata, low_pos),
						GetItemListAdr(pdata, high_pos));

					this.EquipItem(cid, high_pos);
					this.EquipItem(cid, low_pos);

				}
			}
		}
		// Second pass: top_pos counts the equipped types seen so far in type order, so the
		// equipped items end up in slots 0, 1, 2 and on, in type order.
		int top_pos = 0;

		for ( i = 0; i < EquipUtility.EQUIP_ITEM_MAX; i++ ) {
			int now_pos = this.SearchNowEquip(cid, EquipUtility.EQUIP_ITEM_SHIELD + i);
			if ( now_pos < 0 ) {
				continue;
			}

			// An equipped item lying past top_pos is swapped up into top_pos. If the item it
			// displaces was also equipped, that item is re-registered at its new slot now_pos.
			// Example: with types 0 and 2 in slots 5 and 1, type 0 moves to slot 0, which was not
			// equipped, and type 2 already sits at slot 1.
			if ( top_pos < now_pos ) {
				bool flg = false;

				if ( this.CheckEquipListNo(cid, top_pos) != 0 ) {
					flg = true;
				}
				this.RemoveEquip(cid, now_pos);

				user_param.SwapUSER_PERSON_ITEM_DATA(GetItemListAdr(pdata, now_pos),
					GetItemListAdr(pdata, top_pos));

				this.EquipItem(cid, top_pos);
				if ( flg ) {
					this.EquipItem(cid, now_pos);
				}

				user_param.PrintNowEquipList(cid, now_pos, top_pos);

				// After each swap the whole method runs again from the start, so both passes see
				// the new layout.
				this.CheckAfterEquip(cid);
			}
			top_pos++;
		}

	}
	/// <summary>
	/// Removes the equip.
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <param name="list_no">The list_no.</param>
	/// <returns></returns>
	public int RemoveEquip(int cid, int list_no) {
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return -1;
		}

		// 先に、その場所に装備されているかどうかチェック
		int i;

		// Clears only the first type that records list_no. The result is 1 for any member, even
		// when nothing was equipped there, and -1 only when cid is not 0–3.
		for ( i = 0; i < EquipUtility.EQUIP_ITEM_MAX; i++ ) {
			if ( this.equip_list[cid, i] == list_no ) {
				this.equip_list[cid, i] = -1;
				break;
			}

		}
		return 1;
	}
	/// <summary>
	/// 指定された装備箇所の装備を解除
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="type"></param>
	/// <returns></returns>
	public int RemoveEquipType(int cid, int type) {
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		if ( (type < 0) || (EquipUtility.EQUIP_ITEM_MAX <= type) ) {
			return 0;
		}

		// Returns 1 only when a slot was actually recorded for this type.
		if ( 0 <= this.equip_list[cid, type] ) {
			this.equip_list[cid, type] = -1;
			return 1;
		}
		return 0;
	}
	/// <summary>
	/// Gets the item no アイテムNoで指定して解除
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <param name="item_no">The item_no.</param>
	/// <returns></returns>
	public int RemoveEquipItem(int cid, int item_no) {
		int i;
		int[] item_tbl = new int[EquipUtility.EQUIP_ITEM_MAX];

		//-- 指定個人の装備品アイテムリストを収集
		this.GetEquipItemNoList(cid, item_tbl);

		// item_tbl holds, for each type, the number of the equipped item (0 for none). The first
		// type holding item_no is unequipped through its slot; a result of 0 means the item was
		// not equipped.
		for ( i = 0; i < EquipUtility.EQUIP_ITEM_MAX; i++ ) {
			//装備品が何もない||指定したアイテムではない
			if ( (item_tbl[i] <= 0) || (item_tbl[i] != item_no) ) {
				continue;
			}

			int pos = this.SearchNowEquip(cid, i);

			return this.RemoveEquip(cid, pos);
		}
		return 0;
	}
	/// <summary>
	/// 装備场所に现在装备してるアイテムを探す
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="equip_item_type"></param>
	/// <returns></returns>
	public int SearchNowEquip(int cid, int equip_item_type) {
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return -1;
		}

		// Any negative record reads as not equipped and gives -1. equip_item_type is not
		// range-checked.
		if ( this.equip_list[cid, equip_item_type] <= -1 ) {
			return -1;
		}

		return this.equip_list[cid, equip_item_type];
	}
	/// <summary>
	/// Checks the equip list no.
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <param name="list_no">The list_no.</param>
	/// <returns></returns>
	public int CheckEquipListNo(int cid, int list_no) {
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		// Slots outside 0–11 are never reported as equipped.
		if ( (list_no < 0) || (12 <= list_no) ) {
			return 0;
		}

		int i;
		for ( i = 0; i < EquipUtility.EQUIP_ITEM_MAX; i++ ) {
			if ( this.equip_list[cid, i] == list_no ) {
				return 1;
			}
		}
		return 0;
	}
	/// <summary>
	/// Gets the item no list.
	/// </summary>
	/// <param name="cid">The cid.</param>
	/// <param name="item_no">The item_no.</param>
	/// <returns></returns>
	public int GetEquipItemNoList(int cid, int[] item_no) {
		int i;

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}



		// item_no must hold at least EquipUtility.EQUIP_ITEM_MAX entries. Every entry is
		// overwritten, with 0 where the type has no equipped slot. For a cid outside 0–3 the array
		// is left untouched and 0 is returned.
		for ( i = 0; i < EquipUtility.EQUIP_ITEM_MAX; i++ ) {
			int now_pos = this.SearchNowEquip(cid, EquipUtility.EQUIP_ITEM_SHIELD + i);

			item_no[i] = 0;
			if ( 0 <= now_pos ) {
				item_no[i] = pdata[now_pos].item_no;
			}
		}
		return 1;

	}
	/// <summary>
	/// 指定された個人の指定の場所の装備NOを取得
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="pos_no"></param>
	/// <returns></returns>
	public int GetItemListNo(int cid, int pos_no) {
		//-- 袋の時
		if ( cid == GameConst.HUKURO_ID ) {
			// Out-of-range positions read as 0, the same as an empty slot.
			if ( (pos_no < 0) || (GameConst.POSE_LENGE <= pos_no) ) {
				return 0;
			}
			return hukuro[pos_no].item_no;
		}
		//-- 個人
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		if ( (pos_no < 0) || (GameConst.PLIST_LENGE <= pos_no) ) {
			return 0;
		}
		return pdata[pos_no].item_no;
	}

	/// <summary>
	/// 指定された個人の持っているアイテムの個数を数える 袋なし
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="item_no"></param>
	/// <returns></returns>
	public int CountNumItemNo(int cid, int item_no) {
		int ret = 0;
		int i;

		//-- 袋指定
		if ( cid == GameConst.HUKURO_ID ) {
			// For the bag, the result is the stack count of item_no. For a member it is the number
			// of slots holding item_no, since each member slot holds one item, so two slots with
			// the same item give 2.
			var pHukuro = user_param.SearchUSER_ITEM_DATA(item_no, hukuro, GameConst.POSE_LENGE);
			if ( null != pHukuro ) {
				return pHukuro.num;
			}
			return 0;
		}

		//-- 個人で検索
		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		for ( i = 0; i < 12; i++ ) {
			if ( pdata[i].item_no != item_no ) {
				continue;
			}

			ret++;
		}

		return ret;
	}
	/// <summary>
	/// 指定された個人の持っているアイテム(種)の数を数える
	/// </summary>
	/// <param name="cid"></param>
	/// <returns></returns>
	public int CountNumChara(int cid) {
		int i;

		int ret = 0;

		//-- 袋を指定された時
		if ( cid == GameConst.HUKURO_ID ) {
			USER_ITEM_DATA pHukuro = hukuro[0];
			// Counts stocked slots among the first 396 bag entries.
			for ( i = 0; i < 396; i++ ) {
				pHukuro = hukuro[i];

				//持っているアイテムなら
				if ( 0 < pHukuro.item_no ) {
					ret++;
				}
			}
			return ret;
		}
		//-- 個人指定

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}
		// アイテムリストにアイテムがある場所にめくり直し
		this.PackItem(cid);

		// PackItem has just run, which can move items and their equip records, so the count can
		// stop at the first empty slot. Calling this method therefore changes the list even though
		// it only counts.
		for ( i = 0; i < 12; i++ ) {
			if ( pdata[i].item_no <= 0 ) {
				break;
			}
			ret++;
		}

		return ret;
	}
	/// <summary>
	/// 指定された個人の持っているアイテムを検索し先頭の場所を返す
	/// </summary>
	/// <param name="cid"></param>
	/// <param name="item_no"></param>
	/// <returns></returns>
	public int SearchSameItemTopPos(int cid, int item_no) {
		int i;

		// 個人から持ってるアイテムの場所を検索する
		// 持ってなければ-1を返す

		if ( (cid < 0) || (GameConst.HUKURO_ID <= cid) ) {
			// HUKURO_ID and negative ids give -1. An id that passes this check but has no list
			// gives 0, the same value as a hit at slot 0.
			return -1;
		}

		USER_PERSON_ITEM_DATA[] pdata = GetItemAdr(cid);
		if ( null == pdata ) {
			return 0;
		}

		// The search stops at the first empty slot, so it relies on the list being packed.
		for ( i = 0; i < GameConst.PLIST_LENGE; i++ ) {
			if ( this.GetItemListAdr(pdata, i).item_no <= 0 ) {
				break;
			}

			if ( this.GetItemListAdr(pdata, i).item_no == item_no ) {
				return i;
			}
		}
		return -1;
	}

	public int GetCursorTop(int unit_id, int mode) {
		int result = 0;

		// Returns the first stocked, unequipped slot in the 12-slot list, or 0 if there is none.
		// Empty slots are skipped, and an item for which itemdata.IsExistItem returns 0 ends the
		// scan. Example: with slots 0 and 1 equipped and slot 2 unequipped, the result is 2.
		for ( int i = 0; i < 12; i++ ) {

			int item_no = GetItemListNo(unit_id, i);
			if ( item_no < 1 ) {
				continue;
			}
			if ( itemdata.IsExistItem(item_no) == 0 ) {
				break;
			}

			if ( CheckEquipListNo(unit_id, i) == 0 ) {
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize() {
		// The first call allocates all arrays. Later calls Init the existing entries in place, so
		// arrays already returned by GetItemAdr or GetItemAdrHukuro stay the live ones.
		if ( user_person_item_data == null ) {
			user_person_item_data = new USER_PERSON_ITEM_DATA[GameConst.CHARA_PARTY_NUM][];
			for ( int i = 0; i < GameConst.CHARA_PARTY_NUM; i++ ) {
				user_person_item_data[i] = new USER_PERSON_ITEM_DATA[GameConst.PLIST_LENGE];
				for ( int j = 0; j < GameConst.PLIST_LENGE; j++ ) {
					user_person_item_data[i][j] = new USER_PERSON_ITEM_DATA();
				}
			}
			hukuro = new USER_ITEM_DATA[GameConst.HUKURO_MAX];
			for ( int i = 0; i < GameConst.HUKURO_MAX; i++ ) {
				hukuro[i] = new USER_ITEM_DATA();
			}
			this.equip_list = new Int16[GameConst.CHARA_PARTY_NUM, EquipUtility.EQUIP_ITEM_MAX];
		} else {
			for ( int i = 0; i < user_person_item_data.Length; i++ ) {
				for ( int j = 0; j < user_person_item_data[i].Length; j++ ) {
					user_person_item_data[i][j].Init();
				}
			}
			for ( int i = 0; i < hukuro.Length; i++ ) {
				hukuro[i].Init();
			}
		}

		//　装備統計の場所を初期化
		for ( int i = 0; i < GameConst.CHARA_PARTY_NUM; i++ ) {
			// Runs on both paths, because a freshly allocated Int16 array is all zeros, which
			// would read as slot 0 being equipped for every type.
			for ( int j = 0; j < EquipUtility.EQUIP_ITEM_MAX; j++ ) {
				this.equip_list[i, j] = -1;
			}
		}
	}

	public void CopyTo(CPartyItemData other) {
		// Copies entry by entry into other's existing arrays, so other must already be initialized
		// with the same sizes. equip_list is copied over with Conversion.memcpy.
		for ( int i = 0; i < user_person_item_data.Length; i++ ) {
			for ( int j = 0; j < user_person_item_data[i].Length; j++ ) {
				user_person_item_data[i][j].CopyTo(other.user_person_item_data[i][j]);
			}
		}
		for ( int i = 0; i < hukuro.Length; i++ ) {
			hukuro[i].CopyTo(other.hukuro[i]);
		}
		Conversion.memcpy(other.equip_list, this.equip_list);
	}
}
