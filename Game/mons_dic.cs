/*
 * Builds the monster dictionary screen, with one static CSudueMonsterList, SudueMonsterList,
 * holding its state. _MOT_NUM, _MOT_INFO, GetNextMotion, CreateSortList and SearchMonsterList
 * reach that state through the static field rather than a parameter. InitMonsterZukan must run
 * first. It allocates the state, runs a config script whose MOT_NUM and MOT_INFO tags call
 * _MOT_NUM and _MOT_INFO to fill the motion table, fills mpBaseList from battle data and save
 * data, and calls CreateSortList to build mpSortList. EntryMonsterSelect copies entries into
 * mpDispList in blocks of twelve, and GetNextMotion uses the selected display entry's kill count
 * to choose which motion names may play.
 */
using UnityEngine;
using System;

public static class mons_dic
{
	public const int ENEMY_WING_INFO_NUM = (5);
	/// <summary>
	/// Serves both as the per-page stride when GetNextMotion turns mMonsCurPos and mMonsCurPage
	/// into a mpDispList index, and as the motion cap given to boss entries before that cap is cut
	/// to their listed motion count.
	/// </summary>
	public const int MONSTER_DICTIONALY_MOTION_LOAD_NUM = (16);
	public const float MODEL_DISP_X = ( -30.0f );
	public const float MODEL_DISP_Y = ( -15.0f ); // ( -19.0f ) + 4.0f
	public const float MODEL_DISP_X_WIDE = ( -45.0f );
	public const int MONSID_RAPSON2 = ( 441 );
	/// <summary>
	/// A save record showing at least one kill of this monster sets disp_dolmages in
	/// InitMonsterZukan, which unhides the question-type IDs listed in its switch.
	/// </summary>
	public const int MONSID_DOLMAGES_V2 = ( 409 );
	/// <summary>
	/// One of the four question-type unique IDs that InitMonsterZukan keeps hidden until
	/// MONSID_DOLMAGES_V2 has been killed at least once.
	/// </summary>
	public const int MONSID_DOLMAGES = ( 267 );
	/// <summary>
	/// Value of SUBDUE_MONSTER_LIST.inherited that marks question-type entries. It is also the last
	/// value in select_type_table and the type menu count used when no such entry is shown, so the
	/// 14th menu slot can be reached only when one is shown.
	/// </summary>
	public const int INHERITED_QUWSTION = ( 13 );

	/// <summary>
	/// Scenario bit that InitMonsterZukan reads, and sets when the completion event fires, so the
	/// event and its item grant run only while the bit is clear.
	/// </summary>
	public const int FLAG_GOSPELRING = ( 841 );

	private static CMessage mesDescription;
	/// <summary>
	/// Index of the next mMotionList slot that _MOT_INFO fills; _MOT_NUM and InitMonsterZukan reset
	/// it to 0 before a script run.
	/// </summary>
	private static int MotInfoLoadCnt = 0;
	/// <summary>
	/// Tag table given to the script interpreter in InitMonsterZukan: each MOT_NUM or MOT_INFO tag
	/// in mot_info2.cfg calls the paired handler with that tag's arguments.
	/// </summary>
	private static SPI_TAG_PARAM[] sml_mot_info = new SPI_TAG_PARAM[] {
		new SPI_TAG_PARAM( "MOT_NUM", new SPI_FUNC( _MOT_NUM ) ),
		new SPI_TAG_PARAM( "MOT_INFO", new SPI_FUNC( _MOT_INFO ) ),
	};

	/// <summary>
	/// One row of per-monster wing animation data. Angles are radians, so the first row's wing_lm
	/// of 0.34906587 is 20 degrees and its center_zurashi of -1.0471976 is -60 degrees.
	/// </summary>
	public class MONSTER_WING_INFO2 {

		public MONSTER_WING_INFO2( short id, short type, float offset, float limit )
		{
			unit_id = id;
			calc_type = type;
			center_zurashi = offset;
			wing_lm = limit;
		}


		public short unit_id;	// モンスターID
		public short calc_type;	// 必要な計算方法
		public float center_zurashi;// モデル中心点
		public float wing_lm;	// 一枚の翼の動作範囲(180度=3.14)
	}
	
	//********************
	//モンスター図鑑モデル位置データ
	//********************	
	public static MONSTER_WING_INFO2[] enemy_wing_info2 = new MONSTER_WING_INFO2[] {
		// birdond
		new MONSTER_WING_INFO2( 147, 0, -1.0471976f, 	0.34906587f ),
		// hamon 
		new MONSTER_WING_INFO2( 153, 1, -0.6981317f,	0.22439948f ),
		// dorosiru
		new MONSTER_WING_INFO2( 244, 1, -0.6981317f,	0.22439948f ),
		// neturumin
		new MONSTER_WING_INFO2( 243, 1, -0.6981317f,	0.22439948f ),
		// trimo
		new MONSTER_WING_INFO2( 237, 0, -1.0471976f, 	0.34906587f ),
	};
	/// <summary>
	/// Linear scan of enemy_wing_info2 for the first row whose unit_id equals the argument. It
	/// returns null when no row matches, so callers must check the result before reading the
	/// angles. With the table as shown, 153 returns a calc_type 1 row and 100 returns null.
	/// </summary>
	public static MONSTER_WING_INFO2 SearchEnemyWingInfo2( int unit_id)
	{
		int info_num = enemy_wing_info2.Length;
		for ( int loop = 0; loop < info_num; loop++ ) {
			MONSTER_WING_INFO2 info = enemy_wing_info2[loop];
			if ( info.unit_id == unit_id ) {
				return info;
			}
		}
		return null;
	}

	//*********************
	// モーション情報：モーション数
	//*********************
	public static int _MOT_NUM( SPI_STACK st, int n )
	{
		// Handler for the MOT_NUM tag. It reads one integer as the entry count, allocates
		// mMotionList at that size and restarts the fill counter, so this tag must come before any
		// MOT_INFO tag in the script.
		CSudueMonsterList SML = SudueMonsterList;
		SML.mMotionListNum = strinput.spiGetStackInt( st++ );
		SML.mMotionList = new SML_MOTION_LIST[SML.mMotionListNum];
		MotInfoLoadCnt = 0;
		return 1;
	}

	//*********************
	// モーション情報：モンスター毎のモーション
	//*********************
	public static int _MOT_INFO( SPI_STACK st, int n )
	{
		// Handler for the MOT_INFO tag, where n is the argument count. The first two arguments are
		// the unique ID and the boss flag; the remaining n - 2 are motion names, read in order by
		// advancing st, so a tag with five arguments yields three names. Each call fills the next
		// slot, so the script may hold no more MOT_INFO tags than the MOT_NUM value.
		CSudueMonsterList SML = SudueMonsterList;
		// Post-increment: this call writes slot cnt and the next call gets cnt + 1.
		int cnt = MotInfoLoadCnt++;
		// SML_MOTION_LIST is a struct, so each field is written through the array element itself;
		// copying the element into a local first would leave the array unchanged.
		SML.mMotionList[cnt].unique_id = strinput.spiGetStackInt( st++ );
		SML.mMotionList[cnt].mot_num = n - 2;
		SML.mMotionList[cnt].boss = strinput.spiGetStackInt( st++ );
		SML.mMotionList[cnt].mot_name = new string[SML.mMotionList[cnt].mot_num];
		for ( int loop = 0; loop < SML.mMotionList[cnt].mot_num; loop++ ) {
			SML.mMotionList[cnt].mot_name[loop] = strinput.spiGetStackString( st++ );
		}
		return 1;
	}

	//*********************
	// 次に再生するモーション名を返す
	//*********************
	public static string GetNextMotion( int unique_id, ref int mot_cnt )
	{
		CSudueMonsterList SML = SudueMonsterList;
		// Returns null before any motion script has been loaded, and also below when no entry
		// carries unique_id.
		if ( SML.mMotionList == null ) {
			return null;
		}

		// Index of the selected entry in mpDispList, counting 16 entries per page: cursor 3 on
		// page 2 gives 3 + 2 * 16 = 35. The kill count used below comes from this display entry,
		// not from unique_id.
		int pos = SML.mMonsCurPos + SML.mMonsCurPage * MONSTER_DICTIONALY_MOTION_LOAD_NUM;
		SUBDUE_MONSTER_LIST mlist = SML.mpDispList[pos];
		int kill = mlist.kill;

		// 倒した数で見られるモーション数が増える
		int mot_max = 2;
		// Fewer than 5 kills allow 2 motions and 5 to 9 kills allow 3. From 10 kills the limit is
		// 3 + kill / 10, so 25 kills allow 5 and the clamped maximum of 999 allows 102, before the
		// per-monster limit below applies.
		if ( kill >= 5 ) {
			mot_max = 3;
		}
		if ( kill >= 10 ) {
			mot_max = 3 + kill / 10;
		}

		for ( int loop = 0; loop < SML.mMotionListNum; loop++ ) {
			if ( SML.mMotionList[loop].unique_id == unique_id ) {
				// Boss entries lift the cap to 16 whatever the kill count; the next check then
				// cuts any cap down to the number of names the script listed.
				if ( SML.mMotionList[loop].boss != 0 ) {
					mot_max = MONSTER_DICTIONALY_MOTION_LOAD_NUM;
				}
				if ( mot_max > SML.mMotionList[loop].mot_num ) {
					mot_max = SML.mMotionList[loop].mot_num;
				}
				// mot_cnt is the caller's current motion index. It is advanced by one and wrapped,
				// so repeated calls cycle 0, 1, ... mot_max - 1, 0. Passing -1 yields index 0, and
				// any lower value is also clamped to 0.
				mot_cnt = mot_cnt + 1;
				if ( mot_cnt < 0 ) {
					mot_cnt = 0;
				}
				// Also catches a stored index that is out of range after the cap shrank: a stored
				// 4 with a cap of 3 becomes 5 and restarts at 0.
				if ( mot_cnt >= mot_max ) {
					mot_cnt = 0;
				}
				return SML.mMotionList[loop].mot_name[mot_cnt];
			}
		}
		return null;
	}

	//*********************
	// ソートリスト作成
	//*********************
	public static void CreateSortList( int sort_type )
	{
		// Insertion sort of the displayable mpBaseList entries into mpSortList. It sorts ascending
		// by id_seq for SORT_ID_SEQUENCE and by jpn_seq for any other sort_type; sort_num is the
		// length of the sorted run built so far.
		int sort_num = 0;
		for ( int loop = 0; loop < SudueMonsterList.mKindsMonster; loop++ ) {
			SUBDUE_MONSTER_LIST p = SudueMonsterList.mpBaseList[loop];
			if ( p == null ) {
				continue;
			}
			// Entries with disp 0, such as question-type monsters still hidden, are left out of
			// the sort list.
			if ( p.disp != 0 ) {
				// Defaults to appending at the end of the run; the scan below moves it earlier
				// only when it finds a larger key.
				int insert = sort_num;
				for ( int s = 0; s < sort_num; s++ ) {
					SUBDUE_MONSTER_LIST q = SudueMonsterList.mpSortList[s];
					if ( q == null ) {
						continue;
					}
					int[] key = new int[2];
					if ( sort_type == (int)CSudueMonsterList.SORT.SORT_ID_SEQUENCE ) {
						key[0] = p.id_seq;
						key[1] = q.id_seq;
					} else {
						key[0] = p.jpn_seq;
						key[1] = q.jpn_seq;
					}
					// Strict less-than places p after any entry with an equal key, so ties keep
					// their mpBaseList order. With run keys 2, 5, 9 and a key of 4 for p, the
					// first larger key is at s = 1: slots 1 to 3 shift up one and p goes into slot
					// 1, giving 2, 4, 5, 9.
					if ( key[0] < key[1] ) {
						insert = s;
						// The shift starts at slot sort_num, one past the run, and writes up to
						// slot sort_num + 1. mpSortList has monster_num + 1 slots, which keeps
						// that write in range because sort_num stays below mKindsMonster.
						for ( int m = sort_num; m >= s; m-- ) {
							SudueMonsterList.mpSortList[m + 1] = SudueMonsterList.mpSortList[m];
						}
						break;
					}
				}
				SudueMonsterList.mpSortList[insert] = p;
				sort_num++;
			}
			SudueMonsterList.mSortNum = sort_num;
			SudueMonsterList.mSortType = sort_type;
		}
	}
	
	//===============================================================
	// 型宣言
	//===============================================================

	public struct MONSTER_DIC_DRAW_POS
	{
		public int				x;
		public int				y;
	}

	public struct MONSTER_DIC_DRAW_RECT
	{
		public int				x;
		public int				y;
		public int				w;
		public int				h;
	}
	//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
	// 図鑑データ
	//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
	public class SUBDUE_MONSTER_LIST
	{
		public int				unique_id;			// ユニークID
		/// <summary>
		/// Dictionary list number. InitMonsterZukan uses it to index the save's monster records and
		/// to reject a later monster with the same value; CreateSortList sorts by it for
		/// SORT_ID_SEQUENCE.
		/// </summary>
		public int				id_seq;				// ID順序
		public int				jpn_seq;			// 五十音順序
		public string			mons_name;			// 名称
		/// <summary>
		/// Type value from the dictionary data; INHERITED_QUWSTION marks question-type entries,
		/// which stay hidden until killed.
		/// </summary>
		public int				inherited;			// 継承先
		public string			topic;				// 豆知識
		public int				exp;				// 経験値
		public int				money;				// ゴールド
		/// <summary>
		/// Clamped to 999 after mKillNum is counted, and set to 999 outright when the debug
		/// kill-all switch is on.
		/// </summary>
		public int				kill;				// 倒した数
		/// <summary>
		/// Filled from the battle parameters in swapped order: item[0] holds aItem[1] and item[1]
		/// holds aItem[0].
		/// </summary>
		public int[]			item;				// 獲得アイテム
		/// <summary>
		/// Per-item counts from the save data, in their stored order, each clamped to 99.
		/// </summary>
		public int[]			get_inum;			// 獲得アイテム倒した数
		/// <summary>
		/// Set to -1 when InitMonsterZukan starts filling a slot, then to 1 once the slot is
		/// committed, or to 0 for a question-type entry kept hidden; CreateSortList skips only 0.
		/// </summary>
		public int				disp;				// 表示フラグ
	};

	//******************************
	//モンスター図鑑用データ
	//******************************
	public class CSudueMonsterList
	{
		public const int HOME_LIST_NUM = (43);	// 家にあるマップのフィールド + 迷宮
		public const int HOME_LIST_FIELD_NUM = (21);	// 家にあるマップのフィールド
        public const int HOME_LIST_DUNGEON_NUM = ( 15 );
		public const int HOME_LIST_ONMAP_NUM = (36);	// フィールドマップに表示する数
		public const int HOME_LIST_SUB_NUM = (7);	// 地域ごとの補足小マップ
		public const int HOME_LIST_MESID_BASE = (500);	// MesIDは500から100区切りです
		public const int HOME_LIST_MESID_ARIA_OTHER_BASE = (860);	// MesIDは860から1区切りです(92以降の地域ごとのMesです)
		public const int HOME_LIST_MESID_ARIA_OTHER_INDEX = (930);	// MesIDは930から1区切りです(地方の並び順)

		public enum SORT
		{
			SORT_ID_SEQUENCE       = ( 0 ),			  // ID順
			SORT_JPN_SYLLABRY      = ( 1 ),			  // 五十音順
		};

		public enum LOADBG // キャラ読み込みの状態
		{
			LOADBG_WAITING		=	( 0 ),
			LOADBG_LOAD_WAIT	=	( 1 ),
			LOADBG_LOAD 		=	( 2 ),
			LOADBG_DELETE 		=	( 3 ),
			LOADBG_BUILD 		=	( 4 ),
			LOADBG_JUST_ENTRY	=	( 5 ),
			LOADBG_JUST_LOAD	=	( 6 ),
			LOADBG_ERROR		=	( 7 ),
		};
		public enum DISP_MODE {
			DISP_MODE_MOTION = ( 0 ),	// モーションタブ
			DISP_MODE_ITEM_SEL = ( 1 ),	// アイテムタブ・選択
			DISP_MODE_ITEM_DISP = ( 2 ),	// アイテムタブ・詳細
		};
		public enum DISP_ICON_LOAD {
			DISP_ICON_LOAD_NONE = ( 0 ),	// アイコン未使用
			DISP_ICON_LOAD_ENTRY = ( 1 ),	// アイコン使用登録
			DISP_ICON_LOAD_WAIT = ( 2 ),	// アイコン使用待ち
			DISP_ICON_LOAD_DRAW = ( 3 ),	// アイコン描画
		};
		public enum OPERATION {
			OPERATION_SORT_SELECT		= ( 0 ),	// ソート選択
			OPERATION_MONSTER_SELECT	= ( 1 ),	// モンスター選択
			OPERATION_DISPLAY			= ( 2 ),	// 図鑑表示
			OPERATION_MAP_SELECT		= ( 3 ),	// マップ選択
			OPERATION_TYPE_SELECT		= ( 4 ),	// 種別選択
			OPERATION_EVENT				= ( 5 ),	// イベント
			OPERATION_END_SML			= ( 6 ),
			OPERATION_ALLEND_SML		= ( 7 ),
		};
		public enum MAP_SEL {
			MAP_SEL_MAIN = ( 0 ),	// 通常マップ
			MAP_SEL_SUB = ( 1 ),	// 補足マップ
		};
		public mgCStack						mMainStack;	// メインスタック
		public FileBytePtr					mReadBuffer;		// 読み込みバッファアドレス

		public CMenuLight					mLight;

		public object				mMesHead;			// メッセージ群へのポインタ
		/// <summary>
		/// Number of committed slots at the front of mpBaseList; CreateSortList and
		/// SearchMonsterList scan only that many.
		/// </summary>
		public int				mKindsMonster;				// モンスターの種類数
		public SUBDUE_MONSTER_LIST[] mpBaseList;	// 図鑑データベースへのポインタ
		/// <summary>
		/// Has monster_num + 1 slots, one more than mpBaseList; the extra slot takes the write one
		/// past the sorted run that the shift in CreateSortList makes.
		/// </summary>
		public SUBDUE_MONSTER_LIST[] mpSortList;	// 図鑑データソートリストへのポインタ
		public int				mSortNum;					// モンスターソートリストの数
		/// <summary>
		/// Filled by EntryMonsterSelect in blocks of twelve; GetNextMotion indexes it with cursor +
		/// page * 16.
		/// </summary>
		public SUBDUE_MONSTER_LIST[] mpDispList;	// 図鑑データ表示リストへのポインタ
		public int				mDispNum;					// モンスター表示リストの数
		public int				mKillNum;					// 少しでも倒したモンスターの数
		public short[]			mArea;						// エリア毎への過去表示フラグ
		public short			mAreaNum;					// エリア毎への過去表示フラグ配列数
		public int				mSortType;					// ソートタイプ
		public int				mOperation;					// 図鑑の処理モード
		public int				mNextOperation;				// 図鑑の処理モード(「やだね」対応)
		public int				mEndDrawOperation;			// とりあえずここまで描く
		public mgCStack				mModelStack;	// モデル用スタック
		public CCharacter2			mModel;	// モデル
		public float			mModelDefRoty;				// モデルの初期回転値
		public float			mModelRoty;					// モデルのｙ（回転値
		public int				mModelTexb;					// モデルテクスチャブロック
		public int				mNowModelID;				// モデルID
		public int				mNowLoadModelID;			// モデルID(ロード中の)
		public int				mModelCounter;				// モデル表示のカウンター
		public int				mLoadBGInfo;				// 背景ロードの状態
		
		// 追加（翼モデル用）
		public MONSTER_WING_INFO2 pMonsterWingInfo;
		public float			mWingRot;			// 翼の回転値
		public int				mDisplayMode;		// 表示中のモード
		public int				mDisplaySelItem;	// アイテム選択中の位置
		public int				mDisplayItemIconNo;	// アイテムアイコンID
		public int				mDisplayIconLoad;	// アイテムアイコンロードモード
		/// <summary>
		/// Motion names per monster, sized by the MOT_NUM tag and filled by MOT_INFO; GetNextMotion
		/// returns null while this is null.
		/// </summary>
		public SML_MOTION_LIST[] mMotionList;
		public int				mMotionListNum;
		public int				mMotionCnt;
		public int				mNowDriveMot;	// 表示中のモーション番号

		public bool				mUseWorldMap;		// ワールドマップ使用スイッチ
		public CDQCursor mCursor;	// カーソル
		public int				mDisplyMap;			// 家マップ常駐メモリのポインタ
		public CDQMes			mMesSortSelect;		// ソート選択ウィンドウ
		public int				mSortCurPos;		// ソート選択カーソル
		public int				mSelectSortType;	// 選んだソートの状態
		public int				mSortSelectCurPos;	// 新ソート選択カーソル
		public CDQMes			mMesTypeSelect;		// モンスター種別選択ウィンドウ
		public int				mTypeCurPos;		// 種別選択カーソル
		/// <summary>
		/// Set to 14 when a question-type entry is shown and to 13 otherwise, which decides whether
		/// the last select_type_table row, INHERITED_QUWSTION, can be picked.
		/// </summary>
		public int				mTypeNum;			// 種別表示メニュー数

		public int				mMapSelectMode;		// マップのモード（通常マップ、補足マップ）
		/// <summary>
		/// One flag per home-map list entry, HOME_LIST_NUM in all. Entry 0 is always set and the
		/// rest come from the save's encounter-area checks.
		/// </summary>
		public SML_HOME_LIST[] mHomeList;	// 家マッププリントバッファの中身
		public int				mMapCurPos;			// マップの選択位置
		public int				mMapCurPage;		// マップの選択ページ
		public float			mAlpha;				// アルファ値
		public float			mAddAlpha;			// アルファ値の加算値
		public CDQMes			mMesMapName;		// マップ名（メッセージ）
		public CDQMes			mMesMapSub;			// マップ補足（メッセージ）

		public int				mSubMapCurPos;		// マップ選択位置（サブ）

		public int				mMonsCurPos;		// モンスター選択位置
		public int				mMonsCurPage;		// モンスター選択ページ
		public int				mMonsDispRetMode;	// 表示からの帰り先

		/// <summary>
		/// InitMonsterZukan points this at the same CDQMes as mMesMapSub, so settings made through
		/// either field reach the same window.
		/// </summary>
		public CDQMes			mMesEvent;				// イベントメッセージウィンドウ
		public int				mEventMsgProgress;		// イベントメッセージの進行状態
		public bool				mDrawEventMessage;
		
		/// <summary>
		/// Memo text decoded from the memo file. mMonsMemoSize is its length in chars, which is the
		/// unit that GetMessageTopPtr's srcsize and GetCharFromStr's bound count in.
		/// </summary>
		public string mMonsMemoText;
		public int mMonsMemoSize;

		public enum EVENT_MSG
		{
			EVENT_MSG_null						= ( 0 ),

			EVENT_MSG_YET						= ( 1 ),
			EVENT_MSG_1_WRITE					= ( 2 ),
			EVENT_MSG_1_ME						= ( 3 ),

			EVENT_MSG_1_BUTTON					= ( 4 ),
			EVENT_MSG_2_WRITE					= ( 5 ),
			EVENT_MSG_2_ME						= ( 6 ),

			EVENT_MSG_2_BUTTON					= ( 7 ),
			EVENT_MSG_3_WRITE					= ( 8 ),

			EVENT_MSG_3_BUTTON					= ( 9 ),

			EVENT_MSG_END						= (10),
		};
	};

	//***********************
	//モンスター図鑑タスク
	//***********************
	public static int StepMonsterZukan( int skey, int pkey )
	{
		return 0;
	}

	//*************************
	//モンスター図典　描画
	//*************************
	public static void DrawMonsterZukan(  )
	{
	}

	//*************************
	//モデル　リクエスト処理
	//*************************
	public static void SetLoadBGFile( CSudueMonsterList SML, SUBDUE_MONSTER_LIST mlist )
	{
	}

	//*********************
	//モンスター設定項目
	//*********************
	public static int EntryMonsterSelect( CSudueMonsterList SML , SUBDUE_MONSTER_LIST[] base_list, int base_num )
	{
		// Copies base_list into mpDispList in blocks of 12 and keeps a block only if at least one
		// of its entries has a kill. A block with no kills is dropped by moving disp_num back over
		// it, so the next block overwrites those slots. With 30 entries where only the middle
		// block lacks kills, disp_num goes to 12, back to 12, then 18, and the last six entries
		// land in slots 12 to 17.
		int disp_num = 0;
		for ( int n = 0; n < base_num; ) {
			bool kill_flag = false;
			int m;
			// m counts this block's copies, and is below 12 only for a short final block, so the
			// rewind removes exactly what was copied.
			for ( m = 0; m < 12 && n < base_num; m++ ){
				SML.mpDispList[disp_num] = base_list[n];

				if ( 0 < base_list[n].kill ) {
					kill_flag = true;
				}

				n++;
				disp_num++;
			}
			
			if ( kill_flag == false ) {
				disp_num -= m;
			}
			
		}
		
		// When every block lacked kills, the first 12 entries, or all of them if there are fewer,
		// are shown anyway; the list ends up empty only when base_num is 0.
		if ( disp_num <= 0 ) {
			int m;
			for ( m = 0; m < 12 && m < base_num; m++ ){
				SML.mpDispList[m] = base_list[m];

				disp_num++;
			}
		
		}

		SML.mDispNum = disp_num;

		return ( 0 );
	}

	//*********************
	// 解説文生成
	//*********************
	public static void smlDescriptionMake( CSudueMonsterList SML , SUBDUE_MONSTER_LIST mlist )
	{
	}

	//**************************
	//すべてのDQウィンドウをキャンセル
	//**************************
	public static void smlCancelAll( CSudueMonsterList SML )
	{
	}

	//**********************
	//モンスター図鑑「ソートウィンドウ」
	//**********************
	public static int smlStepSortSelect( CSudueMonsterList SML )
	{
		return 0;
	}

	//**********************
	//モンスター図鑑「モンスター選択」
	//**********************
	public static int smlStepMonsterSelect( CSudueMonsterList SML )
	{
		return 0;
	}

	//**********************
	//モンスター図鑑「図鑑モード」
	//**********************
	public static int smlStepDisplay( CSudueMonsterList SML )
	{
		return 0;
	}

	//**********************
	//モンスター図鑑「マップ選択」
	//**********************
	public static int smlStepMapSelect( CSudueMonsterList SML )
	{
		return 0;
	}

	//**********************
	//モンスター図鑑「種別表示選択」
	//**********************
	public static int smlStepTypeSelect( CSudueMonsterList SML )
	{
		return 0;
	}

	public static int GetMonsterType( int cursor )
	{
		// Maps a type-menu cursor to a type value through select_type_table. Even cursors give 0
		// to 6, odd cursors give 7 to 12, and cursor 13 gives INHERITED_QUWSTION, so cursor 3
		// returns 8. Out-of-range cursors return 0, the same value as cursor 0.
		if ( cursor < 0 || cursor >= 14 ) {	// 14 == select_type_table の要素数
			return 0;
		}
		return ( select_type_table[cursor] );
	}
	
	private static int[] select_type_table = {
		0,
		7,
		1,
		8,
		2,
		9,
		3,
		10,
		4,
		11,
		5,
		12,
		6,
		INHERITED_QUWSTION
	};

	//**********************
	//モンスター図鑑「イベント」
	//**********************
	public static int smlStepEvent( CSudueMonsterList SML )
	{
		return 0;
	}

	
	public static void smlDrawKindSymbol( int _type, int _x, int _y, ref int rgba, bool _shadow )
	{
	}

	//******************
	//コンバート(c文字列->d文字列)
	//******************
	public static void ConvertStringNumber( string buff, string num_str )
	{
	}

	//*********************
	//図鑑「ソート選択」描画
	//*********************
	public static int smlDrawSortSelect( CSudueMonsterList SML )
	{
		return 0;
	}

	//**********************
	//図鑑「モンスター選択」描画
	//**********************
	public static int smlDrawMonsterSelect( CSudueMonsterList SML )
	{
		return 0;
	}
	
	//================================================================================
	//「ID\swで始まる」メッセージの切り出し
	//================================================================================
	public static void GetMessageTopPtr( int id, string src, int srcsize, ref string dst )
	{
		// Scans src for an '@' followed by decimal digits equal to id, skips the rest of that
		// header line, then copies text into dst until the next '@' or until srcsize. For "@12
		// title\nabc\n@13" and id 12, dst becomes "abc\n". When no header matches, dst is left
		// unchanged.
		int idx = 0;
		char ch = GetCharFromStr( src, idx, srcsize );
		char ch2 = GetCharFromStr( src, idx + 1, srcsize );
		while ( idx < srcsize ) {
			if ( ch=='@' ) {
				ch = GetCharFromStr( src, ++idx, srcsize );
				ch2 = GetCharFromStr( src, idx + 1, srcsize );
				string num = string.Empty;

				// Digits are collected one at a time. At least one digit must follow each '@'
				// reached here, because Int32.Parse throws FormatException on an empty string.
				while ( '0' <= ch && ch <= '9' ) {
					num += ch;
					ch = GetCharFromStr( src, ++idx, srcsize );
					ch2 = GetCharFromStr( src, idx + 1, srcsize );
				}
				// A header that does not match falls through to the advance at the loop end, so
				// scanning resumes one char past the digits.
				if ( id == Int32.Parse( num ) ) {
					while ( ch != '\n' ) {
						ch = GetCharFromStr( src, ++idx, srcsize );
						ch2 = GetCharFromStr( src, idx + 1, srcsize );
					}
					ch = GetCharFromStr( src, ++idx, srcsize );
					ch2 = GetCharFromStr( src, idx + 1, srcsize );

					dst = string.Empty;
					while ( idx < srcsize ) {
						// A '//' pair drops everything up to its '\n'; the shared advance below
						// then steps past that newline, so neither the comment text nor its
						// newline reaches dst.
						if ( ch == '/' && ch2 == '/' ) {
							while ( ch != '\n' ) {
								ch = GetCharFromStr( src, ++idx, srcsize );
								ch2 = GetCharFromStr( src, idx + 1, srcsize );
							}
						} else if ( ( ch & 0x80 ) != 0 ) {
							// A char with bit 0x80 set is copied together with the char after it,
							// and the scan advances twice, here and at the shared step below, so
							// the two chars move as one unit.
							dst = dst + ch + ch2;
							ch = GetCharFromStr( src, ++idx, srcsize );
							ch2 = GetCharFromStr( src, idx + 1, srcsize );
						} else {
							// An '@' outside a two-char pair ends the entry, so dst never includes
							// the next header.
							if ( ch == '@' ) {
								return;
							}
							dst = dst + ch;
						}
						ch = GetCharFromStr( src, ++idx, srcsize );
						ch2 = GetCharFromStr( src, idx + 1, srcsize );
					}
				}
			}
			ch = GetCharFromStr( src, ++idx, srcsize );
			ch2 = GetCharFromStr( src, idx + 1, srcsize );
		}
	}

	/// <summary>
	/// Bounded char read: any idx at or past size yields '\0' instead of indexing, so the ch2
	/// look-ahead at the last char reads '\0' rather than throwing, as long as size does not exceed
	/// str.Length.
	/// </summary>
	private static char GetCharFromStr( string str, int idx, int size ) {
		char ch;
		if ( idx < size )
		{
			ch = str[idx];
		}
		else
		{
			ch = '\0';
		}
		return ch;
	}

	//**********************
	//図鑑「モード　表示」描画
	//**********************
	public static int smlDrawDisplay( CSudueMonsterList SML )
	{
		return 0;
	}

	//-----------------------------------------------------------------------------------
	// モンスター図鑑 低解像度用
	//-----------------------------------------------------------------------------------
	public static void PrimDrawRectApp(mgCTexture tex, int x, int y, int gx, int gy, int gw, int gh, int alpha = 128)
	{
	}

	//**********************
	//地図「主要分布地域」プリント処理
	//**********************
	public static int DrawAriaMapParts( CSudueMonsterList SML , int DisplyMap )
	{
		return 0;
	}

	//**********************
	//図鑑「エリアリスト」
	//**********************
	public static int smlDrawMapSelect( CSudueMonsterList SML )
	{
		return 0;
	}

	//**********************
	//図鑑「タイプ説明」描画
	//**********************
	public static int smlDrawTypeSelect( CSudueMonsterList SML )
	{
		return 0;
	}

	//**********************
	//図鑑「イベント」描画
	//**********************
	public static int smlDrawEvent( CSudueMonsterList SML )
	{
		return (0);
	}
	
	private delegate int SML_FUNC( CSudueMonsterList monster_list );
	
	public struct SML_HOME_LIST {
		public bool used;
	};
	
	/// <summary>
	/// Filled in place by _MOT_INFO. mot_num equals mot_name.Length, and a nonzero boss gives the
	/// entry the 16-motion cap in GetNextMotion.
	/// </summary>
	public struct SML_MOTION_LIST {
		public int unique_id;
		public int mot_num;
		public int boss;
		public string[] mot_name;
	};

	public static int smlDummy( CSudueMonsterList SML )
	{
		return (0);
	}

	//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
	// デバック
	public static void smlDebugInit(  )
	{
	}

	//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
	// デバック
	public static void smlDebugDraw(  )
	{
	}

	//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
	// 図鑑データ情報バッファのポインタを返す
	//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
	private static mons_dic.SUBDUE_MONSTER_LIST SearchMonsterList ( int list_id )
	{
		// Linear scan of the committed mpBaseList slots for one with the given id_seq, skipping
		// null slots; it returns null if none matches. InitMonsterZukan uses it to skip a monster
		// whose list number an earlier monster already took.
		for (int loop = 0; loop < SudueMonsterList.mKindsMonster; loop++) {
			mons_dic.SUBDUE_MONSTER_LIST p = SudueMonsterList.mpBaseList[loop];
			if ( p != null && p.id_seq == list_id ) {
				return p;
			}
		}
		return null;
	}
	// ------------------------------------------------------------
	// モンスター図鑑の初期化
	// ------------------------------------------------------------
	public static CSudueMonsterList SudueMonsterList;
	/// <summary>
	/// Sets up all dictionary state in one pass, and must finish before the other helpers run,
	/// because they read SudueMonsterList. It returns early, leaving later fields unset, when stack
	/// is null or an allocation fails.
	/// </summary>
	public static void InitMonsterZukan( mgCStack stack, int tex_block, int tex_num )
	{
		if ( stack == null ) {
			return;
		}

		mgCTextureManager mgtm = mglib.mgGetTextureManager();

		// VRAM解放
		for ( int loop = 0; loop < tex_num; loop++ ) {
			// Frees tex_num texture blocks starting at tex_block. mModelTexb is later set to
			// tex_block, and the menu background loads into tex_block + 2.
			mgtm.DeleteBlock( tex_block + loop );
		}

		// クラス領域作成
		SudueMonsterList = mg_memory.NEW<mons_dic.CSudueMonsterList>( stack );
		if ( SudueMonsterList == null ) {
			return;
		}

		// ワールドマップの石板の有無チェック
		CUserData pUserData = dq_main.SaveData.UserData;
		int wm_num = 0;
		// Sums how many of item 343 CountNumItemNo finds across indices 0 to 4. One or more turns
		// mUseWorldMap on, which chooses message 110 and a window three font rows tall for sort
		// selection instead of 115 and two rows.
		for ( int loop = 0; loop < 5 ; loop++ ) {
			wm_num += pUserData.CountNumItemNo( loop, 343 );
		}
		if ( 1 <= wm_num ) {
			SudueMonsterList.mUseWorldMap = true;
		} else {
			SudueMonsterList.mUseWorldMap = false;
		}

		// 図鑑情報を初期化(計算で対応できるもの以外)
		SudueMonsterList.mSortCurPos		=0;		//ソート選択カーソル
		SudueMonsterList.mSortSelectCurPos	=0;		//新ソート選択カーソル
		SudueMonsterList.mSelectSortType	=(int)CSudueMonsterList.SORT.SORT_ID_SEQUENCE;		//ソート選択状態
		SudueMonsterList.mMonsCurPos		=0;		//モンスター選択位置
		SudueMonsterList.mMonsCurPage		=0;		//モンスター選択ページ
		SudueMonsterList.mModel			=null;
		SudueMonsterList.mModelTexb		=tex_block;
		SudueMonsterList.mNowModelID		=-1;
		SudueMonsterList.mModelCounter		=0;
		SudueMonsterList.mNowLoadModelID	=-1;
		SudueMonsterList.mModelDefRoty		=0.0f;
		SudueMonsterList.mModelRoty		=0.0f;
		SudueMonsterList.mLoadBGInfo		=(int)CSudueMonsterList.LOADBG.LOADBG_WAITING;
		SudueMonsterList.mDisplayMode		=(int)CSudueMonsterList.DISP_MODE.DISP_MODE_MOTION;
		SudueMonsterList.mDisplaySelItem	=0;
		SudueMonsterList.mDisplayItemIconNo	=0;
		SudueMonsterList.mDisplayIconLoad	=(int)CSudueMonsterList.DISP_ICON_LOAD.DISP_ICON_LOAD_NONE;
		SudueMonsterList.mTypeCurPos		=0;
		SudueMonsterList.mKillNum		=0;
		SudueMonsterList.mAreaNum		=0;
		// Fixed set of 32 area flags, all zeroed; mAreaNum stays 0 here.
		SudueMonsterList.mArea = new short[32];
		Conversion.memset(SudueMonsterList.mArea, (short)(0));

		// メインスタック
		SudueMonsterList.mMainStack = new mgCStack();
		// mMainStack inherits from the caller's stack; the message text, menu background and
		// monster list binary below are loaded with it.
		menuutil.MenuInheriteStack( stack, SudueMonsterList.mMainStack );
		mgCStack pMainStack = SudueMonsterList.mMainStack;

		// バッファアドレス計算
		SudueMonsterList.mReadBuffer = default(FileBytePtr);
		// Address 134400 bytes below the end of the main stack's free space, then aligned by
		// MenuCalcBufAlignment.
		SudueMonsterList.mReadBuffer = (FileBytePtr)( pMainStack.GetAddress() +
						pMainStack.GetRemain() -
						(134400) );
		SudueMonsterList.mReadBuffer = (FileBytePtr)menuutil.MenuCalcBufAlignment( (BytePtr)SudueMonsterList.mReadBuffer );
			
		FileBytePtr pmReadBuffer = SudueMonsterList.mReadBuffer;

		// 子スタック取得
		dqCScene fp = dq_main.GetActiveScene();
		// Child stack registered for this screen. Its memory is inherited into pChildStack right
		// before the scene slot idx is released; the light data, home map image and memo text
		// below are loaded with pChildStack.
		int idx = fp.GetChildStack( "mons_dic" );
		mgCStack pTempStack = new mgCStack();
		mgCStack pChildStack = new mgCStack();

		pTempStack = fp.GetStack(idx);
		menuutil.MenuInheriteStack( pTempStack, pChildStack );

		fp.ReleaseStack(idx);
			
		// モンスター図鑑各種情報読み込み

		MotInfoLoadCnt = 0;
		int size = 0;

		pmReadBuffer = (FileBytePtr)BytePtr.Null;
		// Running the script calls _MOT_NUM and _MOT_INFO through sml_mot_info. Both write into
		// SudueMonsterList, which is why it is allocated before this point and MotInfoLoadCnt is
		// zeroed just above.
		if ( @file.LoadFile2("menu/SML/mot_info2.cfg", ref pmReadBuffer, out size) ) {
			CScriptInterpreter mg_interpreter = new CScriptInterpreter();
			mg_interpreter.SetTag( sml_mot_info );
			mg_interpreter.SetScript( (BytePtr)pmReadBuffer, size );
			mg_interpreter.Run();
		}
		
		pmReadBuffer = (FileBytePtr)BytePtr.Null;
		if ( @file.LoadFile2("map/m01/m01.map", ref pmReadBuffer, out size) ) {
			SudueMonsterList.mLight.Initialize();
			SudueMonsterList.mLight.Load( pChildStack, (BytePtr)pmReadBuffer, size );
		}

		// イメージデータ読み込み
		pmReadBuffer = (FileBytePtr)BytePtr.Null;
		if ( @file.LoadFile2("menu/SML/home_map.img", ref pmReadBuffer, out size) ) {
			pChildStack.Align64();
			BytePtr pHomeMap = pChildStack.Alloc64( (size / MONSTER_DICTIONALY_MOTION_LOAD_NUM + 1) );
			Conversion.memcpy( pHomeMap, pmReadBuffer.byteptr, size );
		}
		
		// モンスター図鑑解説文の読み込み および 文字列のコンバート 
		string filename = string.Empty;
		lang_func.ConvertLanguageFilePath("menu/SML/monster_memo.txt", out filename);
		pmReadBuffer = (FileBytePtr)BytePtr.Null;
		if ( @file.LoadFile2( filename, ref pmReadBuffer, out size ) ) {
			pChildStack.Align64();
			BytePtr buffer = pChildStack.Alloc( (size / MONSTER_DICTIONALY_MOTION_LOAD_NUM + 1) );
			if (buffer) {
				Conversion.memcpy( buffer, pmReadBuffer.byteptr, size );
				SudueMonsterList.mMonsMemoText = buffer.GetString(size, true);
				SudueMonsterList.mMonsMemoSize = SudueMonsterList.mMonsMemoText.Length;
			}
		}

		pMainStack.Align64();
		pmReadBuffer = (FileBytePtr)BytePtr.Null;
		item_collection.LoadMenuBGTex( pmReadBuffer, pMainStack, tex_block + 2,
				item_collection.MENUBG.MONSTER );

		pMainStack.Align64();
		mons_dic_data.LoadMonsterListBin( pmReadBuffer, pMainStack );

		lang_func.ConvertLanguageFilePath("menu/SML/sml.txt", out filename);
		pmReadBuffer = (FileBytePtr)BytePtr.Null;
		if ( @file.LoadFile2(  filename, ref pmReadBuffer, out size ) ) {
			SudueMonsterList.mMesHead = menu_mes.LoadIDMessageText( pMainStack, pmReadBuffer.byteptr, size, true );
		}

		//=============================================================================
		// 各種バッファ確保
		//=============================================================================
		int monster_num = dq_battle_data.btlMonsterID.GetDataNum();
		pMainStack.Align64();
		// mpBaseList gets one slot per battle monster ID, and the sort and display lists get one
		// extra slot each; any failed allocation ends setup with the later fields unset.
		SudueMonsterList.mpBaseList = mg_memory.NEW_TABLE<SUBDUE_MONSTER_LIST>( null, monster_num );
		if ( SudueMonsterList.mpBaseList == null ) {
			return;
		}
		pMainStack.Align64();
		SudueMonsterList.mpSortList = mg_memory.NEW_TABLE<SUBDUE_MONSTER_LIST>( null, monster_num + 1 );
		if ( SudueMonsterList.mpSortList == null ) {
			return;
		}
		pMainStack.Align64();
		SudueMonsterList.mpDispList = mg_memory.NEW_TABLE<SUBDUE_MONSTER_LIST>( null, monster_num + 1 );
		if ( SudueMonsterList.mpDispList == null ) {
			return;
		}

		CSaveBattleData save = dq_main.SaveData.BattleData;
		bool disp_question = false;
		bool disp_dolmages = false;
		// disp_dolmages becomes true only when the save record at that monster's dictionary list
		// number shows at least one kill.
		MONC_DIC_LISTINFO dic_info_d2 = mons_dic_data.GetMonsterZukanInfo(MONSID_DOLMAGES_V2);
		if ( dic_info_d2 != null ) {
			SAVE_MONSTER_DATA save_data = save.m_monster_data[dic_info_d2.list_id];
			if ( save_data && 0 < save_data.kill_num ) {
				disp_dolmages = true;
			}
		}

		// 図鑑の情報を列挙する
		bool perfect_killed = true;
		// list_pos is the next mpBaseList slot to fill. A skipped monster leaves it unchanged, so
		// the next monster reuses that partly written slot.
		int list_pos = 0;
		for ( int loop = 0 ; loop < monster_num; loop++ ) {
			mons_dic.SUBDUE_MONSTER_LIST pDispList = SudueMonsterList.mpBaseList[list_pos];
			// Unique IDs run from 100 upward, one per battle monster index: loop 0 checks ID 100.
			int unique_id =  100 + loop;

			BTL_MONSTER_PARAM param = new BTL_MONSTER_PARAM();
			param = dq_battle_data.btlMonsterParam.GetMonsterParam(unique_id);
			string pmMonsterName;
			pmMonsterName = lang_func.GetSystemWordMonsterName(unique_id);
			// Marks the slot as uncommitted before any of the skips below.
			pDispList.disp = -1;
			if ( param == null ) {
				continue;
			}

			// 自分の表示リストを検索する
			MONC_DIC_LISTINFO pDicData = mons_dic_data.GetMonsterZukanInfo( unique_id );
			// A monster needs battle parameters, a dictionary record with a nonzero list_id, a
			// save record and a battle ID entry; lacking any one of them, it is skipped.
			if ( pDicData == null || pDicData.list_id == 0 ) {
				continue;
			}

			// Setting the count to list_pos before SearchMonsterList limits the duplicate scan to
			// committed slots and excludes the slot being filled, so the first monster with a
			// given list_id keeps it.
			SudueMonsterList.mKindsMonster = list_pos;
			if ( SearchMonsterList( pDicData.list_id ) != null ) {
				continue; // 表示リストにあるやつはパスだ
			}

			SAVE_MONSTER_DATA save_data = save.m_monster_data[pDicData.list_id];
			if ( save_data == null ) {
				continue; // セーブデータには存在しない
			}

			if ( dq_battle_data.btlMonsterID.GetData( unique_id ) == null ) {
				continue;
			}

			pDispList.unique_id		=	unique_id;								// unique_id をセット
			pDispList.mons_name		=	pmMonsterName;								// モンスター名ポインタをセット 
			pDispList.id_seq		=	pDicData.list_id;							// id_seq をセット
			pDispList.jpn_seq		=	pDicData.sort_id_aiueo;						// 五十音順序をセット
			pDispList.inherited		=	pDicData.type;								// 継承先タイプ
			pDispList.topic			=	System.Text.Encoding.UTF8.GetString(pDicData.topic);	// 豆知識をセット
			pDispList.exp			=	param.exp;								// 経験値をセット
			pDispList.money			=	param.gold;								// ゴールドをセット
			pDispList.kill			=	save_data.kill_num;							// 倒した数をセット
			if ( DebugDefs.UI_DEBUG_SUBDUE_LIST_KILL_ALL ) {
				pDispList.kill			=	999;							// デバッグ
			}
			// mKillNum counts entries with at least one kill. Any committed entry with no kills,
			// hidden ones included, clears perfect_killed, which starts true and is cleared only
			// here.
			if ( 0 < pDispList.kill ) SudueMonsterList.mKillNum++;

			if ( pDispList.kill <= 0 ) perfect_killed = false;
			if ( 999 < pDispList.kill ) pDispList.kill = 999;

			pDispList.item			= new int[2];	// アイテムをセット
			pDispList.item[0] = param.aItem[1];
			pDispList.item[1] = param.aItem[0];
			pDispList.get_inum		= new int[2];
			pDispList.get_inum[0] = save_data.get_item_num[0];
			pDispList.get_inum[1] = save_data.get_item_num[1];

			if ( 99 < pDispList.get_inum[0] ) pDispList.get_inum[0] = 99;
			if ( 99 < pDispList.get_inum[1] ) pDispList.get_inum[1] = 99;

			pDispList.disp	=	1;								// 表示 

			// Question-type entries: one with no kills stays hidden; one of the four IDs in the
			// switch also stays hidden until disp_dolmages is true; any other shown one sets
			// disp_question, which later raises mTypeNum to 14.
			if ( pDispList.inherited == mons_dic.INHERITED_QUWSTION ) {
				bool hide = false;
				switch (unique_id) {
				case MONSID_DOLMAGES:
				case 416:
				case 427:
				case 454:
					hide = true;
					break;
				}
				
				if ( pDispList.kill <= 0 ) {
					pDispList.disp = 0;
				} else if ( hide && ! disp_dolmages ) {
					pDispList.disp = 0;
				} else {
					disp_question = true;
				}
			}

			list_pos++;
		}
		// Every committed slot is a kind of the dictionary, the last one too.
		SudueMonsterList.mKindsMonster = list_pos;
		// Default order is by id_seq. Sort selection is the starting operation unless the
		// completion event below replaces it.
		CreateSortList( (int)CSudueMonsterList.SORT.SORT_ID_SEQUENCE );

		SudueMonsterList.mOperation		=	(int)CSudueMonsterList.OPERATION.OPERATION_SORT_SELECT;
		SudueMonsterList.mNextOperation		=	-1;
		SudueMonsterList.mEndDrawOperation	=	(int)CSudueMonsterList.OPERATION.OPERATION_SORT_SELECT;

		mgCDrawManager pDraw = mglib.mgGetDrawManager();
		int[] width = new int[2];
		// width holds the screen width, then the height; only width[0] is used, to centre windows.
		width[0] = pDraw.GetScreenWidth();
		width[1] = pDraw.GetScreenHeight();

		//=============================================================================
		//	カーソル
		//=============================================================================
		SudueMonsterList.mCursor = new CDQCursor();
		SudueMonsterList.mCursor.Initialize();
		SudueMonsterList.mCursor.SetTexture( null );
		SudueMonsterList.mCursor.SetDrawFlag( false ); // カーソル表示フラグ

		//=============================================================================
		//ソート選択ウィンドウ
		//=============================================================================
		SudueMonsterList.mMesSortSelect = new CDQMes();
		CDQMes pWindowMesSortSelect = SudueMonsterList.mMesSortSelect;
		int height;
		string pMessage;
		if ( SudueMonsterList.mUseWorldMap ) {
			pMessage = menu_mes.GetMesStringData( SudueMonsterList.mMesHead, 110 );
			height = pWindowMesSortSelect.FontH*3 + 36;
		} else {
			pMessage = menu_mes.GetMesStringData( SudueMonsterList.mMesHead, 115 );
			height = pWindowMesSortSelect.FontH*2 + 36;
		}
		pWindowMesSortSelect.MakeMesWin2( pMessage, true );
		int width2 = 0;
		// Window width is the widest of the first three message lines plus 42. On a 640-wide
		// screen with a widest line of 258, width2 is 300 and the text goes to x = 170 + 25 = 195.
		// Taking AbsWinX as that position, the window starts at x = 170, 25 left of the text and
		// 18 above it.
		for ( int loop = 0; loop < 3 ; loop++ ) {
			if ( width2 < pWindowMesSortSelect.GetGyouW( loop ) ) {
				width2 = pWindowMesSortSelect.GetGyouW( loop );
			}
		}
		width2 += 42;
		menu_mes.SetMesAbs( pWindowMesSortSelect,(width[0]-width2)/2 + 25, 230 );
		pWindowMesSortSelect.DQSetWinRect( pWindowMesSortSelect.AbsWinX - 25 ,
						   pWindowMesSortSelect.AbsWinY - 18 ,
						   width2,
						   height);
		pWindowMesSortSelect.SetWindowKind( message.WINDOW_KIND.BROWN );

		//=============================================================================
		//モンスター種別選択ウィンドウ
		//=============================================================================
		const int TYPE_MES_WIDTH = (15);
		const int TYPE_MES_WIDTH_EDGE = (110);
		const int TYPE_MES_HEIGHT = (7);
		const int TYPE_MES_HEIGHT_EDGE = (45);
		const int TYPE_CUR_WIDTH_LEFT = (57);
		const int TYPE_CUR_HEIGHT_UP = (22);
		SudueMonsterList.mMesTypeSelect = new CDQMes();
		CDQMes pWindowTypeSelect = SudueMonsterList.mMesTypeSelect;
		// Text is centred on a width of 15 font cells. The window reaches 57 left of and 22 above
		// the text, and is 15 cells plus 110 wide and 7 rows plus 45 tall.
		menu_mes.SetMesAbs( pWindowTypeSelect,(width[0]-pWindowTypeSelect.FontW*15)/2,160 );
		pWindowTypeSelect.DQSetWinRect( pWindowTypeSelect.AbsWinX - TYPE_CUR_WIDTH_LEFT ,
						pWindowTypeSelect.AbsWinY - TYPE_CUR_HEIGHT_UP ,
						TYPE_MES_WIDTH*pWindowTypeSelect.FontW+TYPE_MES_WIDTH_EDGE,
						TYPE_MES_HEIGHT*pWindowTypeSelect.FontH+TYPE_MES_HEIGHT_EDGE );
		pWindowTypeSelect.MakeMesWin2( " " , false);// 後でメッセージセット
		pWindowTypeSelect.SetWindowKind( message.WINDOW_KIND.BROWN );

		//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		// マップの地名ウィンドウ
		//＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
		SudueMonsterList.mMesMapName = new CDQMes();
		CDQMes pWindowMapName = SudueMonsterList.mMesMapName;
		const int WINEDGEH = (34);
		const int WINEDGEW = (48);
		// The map name is centred on 9 font cells at y 32, framed 27 left of and 17 above the
		// text.
		menu_mes.SetMesAbs( pWindowMapName,(width[0]-pWindowMapName.FontW*9)/2,32);
		pWindowMapName.DQSetWinRect( pWindowMapName.AbsWinX - 27 ,
					     pWindowMapName.AbsWinY - 17,
					     pWindowMapName.FontW*9+WINEDGEW,
					     pWindowMapName.FontH*1+WINEDGEH );
		pWindowMapName.MakeMesWin2( " ", false);
		pWindowMapName.SetWindowKind( message.WINDOW_KIND.BROWN );
		
		//=============================================================================
		//マップの説明ウィンドウ
		//=============================================================================
		SudueMonsterList.mMesMapSub = new CDQMes();
		CDQMes pWindowAriaSub = SudueMonsterList.mMesMapSub;
		menu_mes.SetMesAbs( pWindowAriaSub,(width[0]-pWindowAriaSub.FontW*8)/2-120,170);
		pWindowAriaSub.SetWindowKind( message.WINDOW_KIND.BROWN );
		
		//=============================================================================
		//イベント処理ウィンドウ
		//=============================================================================
		SudueMonsterList.mMesEvent = SudueMonsterList.mMesMapSub;
		// Since mMesEvent is the mMesMapSub object, Preset and the draw speed below also apply to
		// the map description window.
		CDQMes pWindowEvent = SudueMonsterList.mMesEvent;
		pWindowEvent.Preset( 0 );
		pWindowEvent.SetDrawSpeed( 1.8f );

		CScenario flags = dq_main.SaveData.Scenario;
		bool gospelflag = flags.GetBitFlag(FLAG_GOSPELRING);
		SudueMonsterList.mDrawEventMessage = false;
		SudueMonsterList.mEventMsgProgress = 0;

		// 図鑑をぜんぶ埋めたら
		if ( perfect_killed && ! gospelflag ) {
			// Runs only when every committed entry has a kill and the scenario bit is still clear.
			// It switches the starting operation to the event, loads a sound pack, sets the bit so
			// this branch cannot run again while it stays set, and grants an item.
			SudueMonsterList.mModelCounter  = menu_draw_info.DEFANIMECNT_INT( 20 );
			SudueMonsterList.mOperation = (int)CSudueMonsterList.OPERATION.OPERATION_EVENT;
			SudueMonsterList.mEventMsgProgress = (int)CSudueMonsterList.EVENT_MSG.EVENT_MSG_YET;

			// SE付きのメッセージ表示
			dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
			string filename_buffer = string.Empty;
			int filesize = 0;
			scene.GetSeMeFile( out filename_buffer, 60 );
			pmReadBuffer = (FileBytePtr)BytePtr.Null;
			
			@file.LoadFile2(filename_buffer, ref pmReadBuffer, out filesize);
			scene.LoadSeMePack((BytePtr)pmReadBuffer, 
				dq_main.GetSndTempStack(1), SND_PORT.SP);
			
			flags.SetBitFlag(FLAG_GOSPELRING, true);
			
			dq_main.SaveData.UserData.GetItem(4, 231, 1); // 福音の鈴
		}

		//=============================================================================
		//プリント用マップ情報
		//=============================================================================
		SudueMonsterList.mHomeList = new mons_dic.SML_HOME_LIST[ CSudueMonsterList.HOME_LIST_NUM ];
		// Entry 0 is always marked used; entries 1 to 42 follow CheckEncountArea for the same
		// index.
		SudueMonsterList.mHomeList[0].used = true;
		for ( int loop = 1; loop < CSudueMonsterList.HOME_LIST_NUM ; loop++ ) {
			SudueMonsterList.mHomeList[loop].used = dq_main.SaveData.CheckEncountArea( loop );
		}

		//=============================================================================
		//フィールドのセットアップ
		//=============================================================================
		SudueMonsterList.mMapSelectMode	= (int)mons_dic.CSudueMonsterList.MAP_SEL.MAP_SEL_MAIN;			//マップ選択モード（通常マップ
		SudueMonsterList.mMapCurPos		= 0;			//マップ選択位置
		SudueMonsterList.mMapCurPage		= 0;			//マップ選択ページ

		if ( disp_question ) {
			SudueMonsterList.mTypeNum		=	14;			//種別表示メニュー数 - 要素数+1に気を付けること
		} else {
			SudueMonsterList.mTypeNum		=	INHERITED_QUWSTION;			//種別表示メニュー数 - 要素数+1に気を付けること
		}

		SudueMonsterList.mAlpha			=	64;			//アルファ値
		SudueMonsterList.mAddAlpha		=	2;			//アルファ値の加算値
			
		//=============================================================================
		// オートリピートを止めてメニューキー制御設定にする
		input.GamePad.AutoRepeatOff();
		menuutil.DqSetMenuKeyCtrlEnv(7);
		//=============================================================================
	}
}
