/*
 * Base for paged list screens. SetListPageData copies source records into the preallocated entries
 * of a ListPageData through the abstract SetListDataOne and SetListDataNone, and records how many
 * leading entries of each page are valid. SetUIAreaItemPanelFromListPageData then draws one page
 * onto a radio-button panel, slot by slot, through SetUIRadioButtonFromListDataOne. It then
 * reports through the stored blank-page callback whether that page is empty. The cursor methods
 * read those valid counts, so they give meaningful results only after the data has been filled:
 * CheckCursorPosition classifies a stored cursor, and CorrectCursorPosition uses that code to
 * reset it or walk back to the nearest earlier entry.
 */
using UnityEngine;

/// <summary>
/// 非抽象のメソッドは最低限のことのみする
/// 使用するクラスでメソッドをオーバーライドして使用するかしないか判断して対応していただきたい 
/// </summary>
public abstract class AbstractGetSetListPage
{
	public enum ERR_CURSOR{
		SUCCESS	=	0,	///< 正常
		NODATA, 			///< データが存在していない状態
		PAGE_OUT_OF_RANGE, 	///< ページ範囲外
		CURSOR_OUT_OF_RANGE,///< ページ内の有効なデータ範囲外
	}


	/// <summary>
	/// Text_Name and Sprite_Icon both equal 0 because they index different lists, textList and
	/// spriteList, so each selects the first element of its own list.
	/// </summary>
	protected enum ListItemTagIndex {
		Text_Name = 0,
		Sprite_Icon = 0,
	}
	
	/// <summary>
	/// Protected so subclasses can reach the window given to SetGUIWindow.
	/// </summary>
	protected GUIWindow	guiWindow = null;

	/// <summary>
	/// Returns the source record at a global index as object; implementations cast it to the type
	/// they expect and must handle a failed cast.
	/// </summary>
	public delegate object GetSourceData(int index);

	/// <summary>
	/// 各リストページ作成時に使用するアイテム取得用に設定
	/// </summary>
	/// <param name="window">GUIウィンドウ</param>
	public void SetGUIWindow(GUIWindow window) { guiWindow = window; }

	/// <summary>
	/// ListDataOneの情報をUIAreaItemPanelに設定
	/// </summary>
	/// <returns>true=空ページ</returns>
	/// <param name="area">設定先エリア</param>
	/// <param name="dat">ページデータ</param>
	/// <param name="pageNo">Page I.</param>
	/// <param name="blankMethod">空ページの際のコールバック（なければnull)</param>
	public bool SetUIAreaItemPanelFromListPageData(UIAreaItemPanelRadioButton area,ListPageData dat, int pageNo, SetBlankPage blankMethod = null)
	{
		// A negative page number is clamped to 0, e.g. -1 draws page 0, and the blank-page
		// callback also receives 0.
		int	pageIndex = pageNo >= 0 ? pageNo : 0;

		// 空ページコールバック登録
		blankPageSetMethod = blankMethod;

		if( !area.gameObject.activeInHierarchy ) {
			area.gameObject.SetActive(true);
		}

		// The option and index arrays are allocated only when empty, with one element per radio
		// button, because subclasses write each slot's item_no and optIndex into them by slot
		// position.
		int	itemabPanelNum = area.listItems.Length;

		if( area.listItemsOpt.Length == 0 ) {
			area.listItemsOpt = new int[itemabPanelNum];
		}

		if( area.listItemsIndex.Length == 0 ) {
			area.listItemsIndex = new int[itemabPanelNum];
		}

		area.DisableListbaseItem(true);
		area.Reset();

		UIRadioButton[]	areaItems = area.listItems;

		ListItemTag		listItemTag;
		
		// GetPage returns null for a page index at or past totalPageNum; the null page is still
		// passed for every slot so the subclass decides how to draw it.
		ListPageOne		pageOne = dat.GetPage(pageIndex);

		for( int i = 0; i < itemabPanelNum; i++ ) {
			// Buttons without a ListItemTag component are skipped.
			listItemTag = areaItems[i].gameObject.GetComponent<ListItemTag>();

			if( listItemTag != null ) {
				SetUIRadioButtonFromListDataOne(area, listItemTag, pageOne, i);
			}
		}


		bool	isBlank = false;
		// A page counts as blank when it does not exist or has no valid entries, even though its
		// slots may have been drawn as empty spaces.
		if( pageOne == null || pageOne.totalDataNum == 0 ) {
			isBlank = true;
		}

		// The callback is invoked for blank and non-blank pages alike, so it receives both states.
		CallBlankPageDelegate(isBlank, pageIndex);


		return isBlank;
	}

	/// <summary>
	/// リストページの内容を設定（データ分取得）
	/// </summary>
	/// <param name="dat">ページデータ</param>
	/// <param name="getDat">データ取得用デリゲート</param>
	/// <param name="count">項目整数</param>
	public virtual void SetListPageData(ListPageData dat, GetSourceData getDat, int count)
	{
		// サイズ調整するかどうかは上書きして
		// BattleListではサイズ調整あり
		// CharaListではなし

		int	currentIndex = 0;
		
		// Source records are consumed in order across pages; currentIndex is the global source
		// index and j the slot within the page. Example: 2 pages of 5 slots and count 7 fill page
		// 0 from sources 0–4, fill page 1 slots 0–1 from sources 5–6 and pad slots 2–4, giving
		// totalDataNum 5 and 2 and totalValidDataNum 7. With count above the slot total, the
		// surplus is never read and totalValidDataNum stops at the slot total.
		for( int i = 0; i < dat.totalPageNum; i++ ) {
			
			ListPageOne pageOne = dat.GetPage(i);
			
			int	totalIndex = 0;
			for( int j = 0; j < dat.dataNumPerPage; j++ ) {
				
				ListDataOne orginalDat = pageOne.GetData(j);
				
				// Once the source is exhausted, each remaining slot goes through SetListDataNone,
				// so padding slots are rewritten rather than left from an earlier fill.
				if( currentIndex >= count ) {
					// 存在しないデータも設定
					SetListDataNone(orginalDat);
					continue;
				}

				// The return value is not checked; the slot counts as valid even if the subclass
				// could not fill it.
				SetListDataOne(orginalDat, getDat, currentIndex, j);

				totalIndex++;
				currentIndex++;
			}
			// ページ内で有効だったデータ数

			pageOne.totalDataNum = totalIndex;
		}
		// 全体で有効だったデータ数
		dat.totalValidDataNum = currentIndex;
	}
	
	/// <summary>
	/// Draws entry dataIndex of the page, which may be null, into the matching radio button slot of
	/// setArea.
	/// </summary>
	public abstract bool SetUIRadioButtonFromListDataOne(UIAreaItemPanelRadioButton setArea, ListItemTag listItemTag, ListPageOne dat, int dataIndex);
	
	/// <summary>
	/// getDatIndex is the global source index to pass to getDat; currentIndex is the slot index
	/// within the page.
	/// </summary>
	public abstract bool SetListDataOne(ListDataOne orginalDat, GetSourceData getDat, int getDatIndex, int currentIndex);
	
	/// <summary>
	/// Resets an entry that has no source record behind it.
	/// </summary>
	public abstract bool SetListDataNone(ListDataOne orginalDat);

	/// <summary>
	/// 初期カーソル位置決定処理
	/// </summary>
	/// <returns><c>true</c>, if inizial cursor position was decideded, <c>false</c> otherwise.</returns>
	/// <param name="dat">ページデータ</param>
	/// <param name="cursorDat">カーソル記憶データ</param>
	public virtual bool DecideInitialCursorPosition(ListPageData dat, CursorRecordData cursorDat)
	{
		bool	isSuccess = false;


		// Only page 0 is examined: if it has no valid entry, the cursor is left unchanged and
		// false is returned, even when later pages hold data.
		if( dat.totalPageNum >= 1 ) {	// ページ数が１以上

			ListPageOne	pageOne = dat.GetPage(0);
			if( pageOne.totalDataNum >= 1 ) {	// ページデータ数が１以上

				cursorDat.SetPage(0);			// ページinをセット
				cursorDat.SetCursor(0);			// カーソルポジションをセット
				isSuccess = true;
			}
		}

		return isSuccess;
	}

	/// <summary>
	/// カーソル位置チェック
	/// </summary>
	/// <returns>ERR_CURSOR</returns>
	/// <param name="dat">ページデータ</param>
	/// <param name="cursorDat">カーソル記憶データ</param>
	public virtual int CheckCursorPosition(ListPageData dat, CursorRecordData cursorDat)
	{
		int result = (int)ERR_CURSOR.SUCCESS;

		if( cursorDat.IsSet() ) {
			// カーソルデータが設定されている

			int	page = cursorDat.GetPage();
			// The page is checked first because GetPage returns null for an out-of-range page; a
			// valid page then needs 0 <= cursor < totalDataNum, the count of valid entries rather
			// than the slot count.
			if( 0 > page || page >= dat.totalPageNum ) {
				// ページ数超え
				result = (int)ERR_CURSOR.PAGE_OUT_OF_RANGE;
			}
			else {
				// ページ数内

				int	cursor = cursorDat.GetCursor();

				ListPageOne	pageOne = dat.GetPage(page);

				if( 0 > cursor || cursor >= pageOne.totalDataNum ) {
					// カーソル数超え
					result = (int)ERR_CURSOR.CURSOR_OUT_OF_RANGE;
				}

			}
		}
		else {
			// まだカーソルデータは設定されていない
			result = (int)ERR_CURSOR.NODATA;
		}

		return result;
	}

	/// <summary>
	/// カーソル位置チェック結果によるカーソル位置修正処理
	/// 戻り値がfalseの場合は、修正に失敗している。
	/// </summary>
	/// <returns><c>true</c>, if cursor position was corrected, <c>false</c> otherwise.</returns>
	/// <param name="result">戻り値　ERR_CURSOR</param>
	/// <param name="dat">ページデータ</param>
	/// <param name="cursorDat">カーソル記憶データ</param>
	public virtual bool CorrectCursorPosition(int result, ListPageData dat, CursorRecordData cursorDat)
	{
		bool	isSuccess = false;

		// Nothing is corrected for SUCCESS, and isSuccess stays false, as it also does for any
		// unrecognised code.
		if( result == (int)ERR_CURSOR.SUCCESS ) {


		}
		else if( result == (int)ERR_CURSOR.PAGE_OUT_OF_RANGE ||
		    		result == (int)ERR_CURSOR.CURSOR_OUT_OF_RANGE ) {
		
			// 探す 指定ページ→ページ番号ゼロまで
			//	ポジションも指定してない場合は－１になってるから
			isSuccess = SearchListPageDataToPrevious(dat, cursorDat, true, DefaultCheckDataOne);
		}
		else if( result == (int)ERR_CURSOR.NODATA ) {
			// 探すの不可				
			isSuccess = DecideInitialCursorPosition(dat, cursorDat);
		} 



		return isSuccess;
	}

	protected delegate bool SearchListDataOne(ListDataOne oneDat);

	/// <summary>
	/// 
	/// リストページデータを後ろから探す（head側へ）
	/// ページをまたいで探す可能性を考慮
	/// </summary>
	/// <returns><c>true</c>, if ist page data to previous was searched, <c>false</c> otherwise.</returns>
	/// <param name="dat">ページデータ</param>
	/// <param name="cursorDat">カーソル記憶データ</param>
	/// <param name="overPage">探している範囲外ページを超えて探すか = true</param>
	/// <param name="chkDelegate">1データチェックデリゲート</param>
	protected virtual bool SearchListPageDataToPrevious(ListPageData dat, CursorRecordData cursorDat, bool overPage, 
	                                                    SearchListDataOne chkDelegate)
	{
		bool	isSuccess = false;


		int	page = cursorDat.GetPage();
		int	cursor = cursorDat.GetCursor();

		// Walks from the stored page down to page 0 and, within each page, from the stored cursor
		// down to entry 0, skipping indices at or past the valid count; after the first page the
		// cursor is set to -1. Example: valid counts 5, 5, 2 with stored page 2 cursor 4 skip
		// j=4..2 and settle on page 2 cursor 1. With stored page 5 and overPage true, pages 5 and
		// 4 are skipped and page 2 starts from its last valid entry. A negative stored page runs
		// no iteration and returns false.
		for( int i = page; i >= 0; i-- ) {
			
			if( i < dat.totalPageNum ) {		// スタートページが配置数以内にない場合は次ページへ
				
				ListPageOne	pageOne = dat.GetPage(i);
				
				// A negative cursor means start from the page's last valid entry; on a page with
				// no valid entries this gives -1, the inner loop does not run, and the search
				// moves to the previous page.
				if( cursor < 0 ) {	// カーソル位置が指定されていない、ないだめを探してる場合でここでカーソル指定しているのは、探す最後が途中のページにかかる場合
					cursor = pageOne.totalDataNum - 1;
				}
				ListDataOne	listItemOne = null;
				for( int j = cursor; j >= 0; j-- ) {
					
					if( j < pageOne.totalDataNum ) {	// スタートの項目数が１ページ有効の項目数以内にない場合は次ページへ
						
						listItemOne = pageOne.GetData(j);
						
						if( listItemOne != null && chkDelegate(listItemOne) == true ) {
							

							cursorDat.SetPage(i);
							cursorDat.SetCursor(j);

							isSuccess = true;
							
							break;
						}
					}
				}
				
				if( isSuccess ) {
					break;
				}

			}
			else if(overPage == false) {

				break;
			}

			// With overPage false only the stored page is examined, whether or not anything was
			// found there.
			if(overPage == false) {
				// 探す場所が配置ページ以上にあって（原因不明カーソルゴミ発生以上のページ）、次ページを探すように探している場合
				// もう一度繰り返してループのは、探す場所の指定を次のページ（一つ小さいページ番号）にして探してしまうため、O.K.がでた
				// 結果ページ番号が見つからなくて、死んだ
				
				// ループの仕方を変更して、ページ数以上の場合には、探すのやめた
				
				break;	// ページオーバーは、こっちのほうがいいか・・
				
			}
			
			// ２ページ目以降はカーソル位置を最後のところからにする
			
			cursor = -1;	// cursor = -1:最後を指定 或いは前ページから	
			
		}

		return isSuccess;
	}

	/// <summary>
	/// Accepts every entry, so a search using it stops at the first non-null valid entry at or
	/// before the start.
	/// </summary>
	protected bool DefaultCheckDataOne(ListDataOne oneDat)
	{
		return true;
	}


	public delegate void SetBlankPage(bool blankSw, int pageNo);

	/// <summary>
	/// Replaced on every SetUIAreaItemPanelFromListPageData call, including with null when no
	/// callback is passed.
	/// </summary>
	protected SetBlankPage blankPageSetMethod = null;

	/// <summary>
	/// Does nothing when no callback is stored.
	/// </summary>
	public virtual void CallBlankPageDelegate(bool sw, int setPageNo)
	{
		if( blankPageSetMethod != null ) {
			blankPageSetMethod(sw, setPageNo);
		}
	}
}
