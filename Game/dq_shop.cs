/*
 * Loads the shop, inn, casino and battle-prize tables from binary files into static headers and
 * serves lookups on them by id. It also drives the inn, bank and coin-sale screens as small state
 * machines that are polled repeatedly. InitShopDataFile clears the class headers, and
 * LoadShopDataFile then parses each file as it loads. Lookups scan their records in order and
 * assert when an id is absent. The key functions share shop_menu_info.now_mode as their step
 * counter, returning 0 while the screen is pending and 1 once it has closed.
 */
using Debug = cpp.Debug;
using System;
using System.Collections.Generic;

using KeyCntrlParam = System.UInt32;
using pos_is_t = System.Int32;
using pos_js_t = System.Int16;
using pos_ws_t = System.Int16;
using pos_range_s_t = System.Int16;
using ClassMes = System.UInt16;

public static class dq_shop
{
    public const int SHOP_LIST_ITEMNUM        = 10; //リストに表示されうる、商品の数
    public const int INN_SYSTEM_MESNO         = 700; // 宿屋で音声を流す際に、共通メッセージデータの700番から始まる音声を参照
    public const int INN_TALK_START_NO        = 10000;	// 宿屋での発言の開始番号
    /// <summary>
    /// Fixed count of goods read for every casino shop record, whatever that record's own num field
    /// holds.
    /// </summary>
    public const int CASINO_GOODLIST_ITEMNUM  = 8;

	/// <summary>
	/// Filled by LoadShopDataFile and set to null by InitShopDataFile, so lookups through
	/// GetShopDataList need a successful load first.
	/// </summary>
	static SHOP_LIST_HEADER shop_header;
	static INN_DATA_HEADER inn_header;
	static CASINO_GOODLIST_HEADER casino_transitem_header;
	static SML_MEDAL_PRIZE_HEADER medal_info_header;
	/// <summary>
	/// Being a struct, it starts with num 0, so GetBtlLoadPrize returns 0 for every rank until
	/// btlload1.bin is parsed.
	/// </summary>
	static BTLLOAD_PRIZE btlload_prize_header;
    static FUSION_TABLE_HEADER	fusion_item_header;
	
	public class SHOP_MENU_INFO
	{
		public short	id;               //!< ショップID
		public short	shop_type;        //!< ショップタイプ[0:通常、1:宿屋、2:スロット、3:メダル王、4:戦場、5:合成]
		public short	now_mode;         //!< 現在の処理モード
		public short	next_mode;        //!< 次の処理モード

        public ushort	mes_offset;       //!< メッセージオフセット
        public ushort	list_num;

		public short	people;           //!< 接客AIのタイプ
		public short	se_id;            //!< 効果音
		public short	repeat_cnt;       //!< 状態情報

        public SHOP_LIST_DATA pShop_list;

		public CDQMes	pCmdMes;          //!< 最初のコマンド
		public CDQMes	pMiseMes;         //!< 店員の言葉
		public CDQMes	pYesNoMes;        //!< はい・いいえの内容
		public CDQMes	pSyojiMes;        //!< 所持金
		public CDQMes	pListMes;         //!< 左上のリスト
		public CDQMes	pListSubMes;      //!< リストの下
		public CDQMes	pHukuroMes;       //!< 袋のメッセージ
		public CDQMes[] pMes = new CDQMes[3]; //!< メッセージ

        public SHOP_MENU_INFO()
        {
        }
	};
    /// <summary>
    /// Shared instance whose now_mode is the step counter for DQCommandINNKey, DQBankKey and
    /// CasinoCoinSellKey.
    /// </summary>
    public static SHOP_MENU_INFO shop_menu_info = new SHOP_MENU_INFO();

	const int DQSHOP_BUY_KOSUU_MAX = 9;       //!< 最大買い物個数
	const int SHOP_SELLIST_MAX = 6;  //!< 売却の最大数
	const int SHOP_BUYLIST_MAX = SHOP_SELLIST_MAX;   //!< 購入の最大数
	const uint SELLLIST_YELLOW = 0x802FB0D0;
	const int WINSIZE_CELL = 18;      //!< カーソルのスクロールサイズ

	public class SHOP_LIST_DATA : CppClass
	{
		short			id;
		sbyte			type;
		sbyte			talk_type;
		short			bargain;
		short[]			list;

		public short			Id { get { return id; } }
		public sbyte			Type { get { return type; } }
		public sbyte			TalkType { get { return talk_type; } }
		public short			Bargain { get { return bargain; } }
		public short[]			List { get { return list; } }

		/// <summary>
		/// Reads one record of 32 bytes: id (2), type (1), talk_type (1), bargain (2), 6 skipped
		/// bytes, then SHOP_LIST_ITEMNUM 16-bit item numbers.
		/// </summary>
		public void Load(ref BytePtr p)
		{
            id = p.GetInt16();
			type = p.GetInt8();
            talk_type = p.GetInt8();
			bargain = p.GetInt16(); p += 2;   //ポインタの位置調整
			p += 4;                           //ポインタの位置調整
			// The list always has SHOP_LIST_ITEMNUM entries, used or not.
			list = new short[SHOP_LIST_ITEMNUM];
			for (int i = 0; i < SHOP_LIST_ITEMNUM; ++i) {
				list[i] = p.GetInt16();
			}
		}

		/// <summary>
		/// Valid indexes are 0 to SHOP_LIST_ITEMNUM-1; anything else throws
		/// IndexOutOfRangeException.
		/// </summary>
		public short GetItem(int index)
		{
			return list[index];
		}
	};

	class SHOP_LIST_HEADER : CppClass
	{
		int				num;
		CVersionInfo	Version;

		ClassList<SHOP_LIST_DATA>	data;

		/// <summary>
		/// Layout: a 32-bit record count, 12 skipped bytes, a version block, then num records back
		/// to back.
		/// </summary>
		public void Load(ref BytePtr p)
		{
			num = p.GetInt32();
			p += 12;                          //ポインタの位置調整
			Version = new CVersionInfo();
			Version.Load(ref p);
			data = new ClassList<SHOP_LIST_DATA>(num, true);

			for (int i = 0; i < num; ++i) {
				data[i].Load(ref p);
			}
		}

		/// <summary>
		/// Linear scan where the first match wins, so with ids 3, 7, 7 a call for 7 returns the
		/// record at index 1. An unknown id fails the assert and returns null.
		/// </summary>
		public SHOP_LIST_DATA GetData(int shop_id)
		{
            SHOP_LIST_DATA data = null;
			for (int i = 0; i < num; ++i) {
                if (this.data[i].Id == shop_id) {
					data = this.data[i];
					break;
				}
			}
            Debug.AssertMsg(data != null, "shop_header.data[{0}]==null", shop_id);
			return data;
		}
	};

	public class INN_DATA : CppClass
	{
		short			id;
		short			gold;

		public short	Id { get { return id; } }
		
		/// <summary>
		/// Each inn record takes 8 bytes: a 16-bit id, a 16-bit price and 4 skipped bytes.
		/// </summary>
		public void Load(ref BytePtr p)
		{
            id = p.GetInt16();
			gold = p.GetInt16();
			p += 4;                           //ポインタの位置調整
		}

		/// <summary>
		/// Widens the stored 16-bit price to int, so a negative stored value stays negative.
		/// </summary>
		public int GetGold()
		{
			return gold;
		}
	};

	class INN_DATA_HEADER : CppClass
	{
		int			num;
		CVersionInfo	Version;

		ClassList<INN_DATA>	data;

		public void Load(ref BytePtr p)
		{
			num = p.GetInt32();
			p += 12;                          //ポインタの位置調整
			Version = new CVersionInfo();
			Version.Load(ref p);
			data = new ClassList<INN_DATA>(num, true);

			for (int i = 0; i < num; ++i) {
				data[i].Load(ref p);
			}
		}

        public INN_DATA GetData(int inn_id)
		{
			INN_DATA data = null;
			for (int i = 0; i < num; ++i) {
				if (this.data[i].Id == inn_id) {
					data = this.data[i];
					break;
				}
			}
            Debug.AssertMsg(data != null, "inn_header.data[{0}]==null", inn_id);
			return data;
		}
	};

	public class CASINO_GOODLIST
	{
		int		item_no;
		int		coin_num;

		public int ItemNo { get { return item_no; } }
		public int CoinNum { get { return coin_num; } }

		public void Load(ref BytePtr p)
		{
			item_no = p.GetInt32();
			coin_num = p.GetInt32();
		}
	};

	public class CASINO_SHOPLIST
	{
		int id;
		int num;
		ClassList<CASINO_GOODLIST> data;

		public int Id { get { return id; } }

		/// <summary>
		/// Reads id and num, skips 8 bytes, then always reads CASINO_GOODLIST_ITEMNUM goods of 8
		/// bytes each, so a record takes 16 + 8×8 = 80 bytes.
		/// </summary>
		public void Load(ref BytePtr p)
		{
            id = p.GetInt32();
            num = p.GetInt32();
			p += 8;                           //ポインタの位置調整
			data = new ClassList<CASINO_GOODLIST>(CASINO_GOODLIST_ITEMNUM, true);
			for (int i = 0; i < CASINO_GOODLIST_ITEMNUM; ++i) {
				data[i].Load(ref p);
			}
		}

		/// <summary>
		/// index must lie in 0..CASINO_GOODLIST_ITEMNUM-1, the fixed slots filled by Load.
		/// </summary>
		public CASINO_GOODLIST GetData(int index)
		{
			return this.data[index];
		}
	};

	class CASINO_GOODLIST_HEADER
	{
		int				num;
		CVersionInfo	Version;

		ClassList<CASINO_SHOPLIST>	data;

		public void Load(ref BytePtr p)
		{
			num = p.GetInt32();
			p += 12;                          //ポインタの位置調整
			Version = new CVersionInfo();
			Version.Load(ref p);
			data = new ClassList<CASINO_SHOPLIST>(num, true);

			for (int i = 0; i < num; ++i) {
				data[i].Load(ref p);
			}
		}

        /// <summary>
        /// Same first-match scan as the other headers: it asserts and returns null for an unknown
        /// casino id.
        /// </summary>
        public CASINO_SHOPLIST GetData(int casino_id)
		{
			CASINO_SHOPLIST data = null;
			for (int i = 0; i < num; ++i) {
				if (this.data[i].Id == casino_id) {
					data = this.data[i];
					break;
				}
			}
            Debug.AssertMsg(data != null, "casino_transitem_header.data[{0}]==null", casino_id);
			return data;
		}

	};

	public class SML_MEDAL_PRIZE
	{
		short		medal;
		short		item_no;
	} ;

	class SML_MEDAL_PRIZE_HEADER
	{
		int num;
		int[] dmy;
		CVersionInfo Version;
		SML_MEDAL_PRIZE[] data;
	};

	struct BTLLOAD_PRIZE
	{
		public short num;
		public short dmy;
		public CVersionInfo Version;
		public short[] data;
		/// <summary>
		/// Unlike the other headers, this one has a 16-bit count and a 16-bit filler with no
		/// skipped block before the version. It is followed by num 16-bit prize values.
		/// </summary>
		public void Load(ref BytePtr p)
		{
			num = p.GetInt16();
			dmy = p.GetInt16();
			Version = new CVersionInfo();
			Version.Load(ref p);
			data = new short[num];
			p.GetInt16Array(data);
		}
	};
	
	public class FUSION_ITEM_PRIZ
	{
		public ushort	gold;
		public short	item_no;
	}

	public class FUSION_TABLE
	{
		public short						fusion_item_no;	// このリストで参照するアイテム
		public short						dmy_s;
		public FUSION_ITEM_PRIZ[]				prize;			// 景品リスト

		/// <summary>
		/// exchange_num indexes prize directly and is not checked against its length.
		/// </summary>
		public FUSION_ITEM_PRIZ get_prize_info(int exchange_num)
		{
			return prize[exchange_num];
		}
	} ;

	public class FUSION_TABLE_HEADER
	{
		public short		num;  //データ数
		public short		dmy;
		public CVersionInfo Version;
		public FUSION_TABLE[] data;
	} ;
	
	/// <summary>
	/// Forwards to the loaded shop header; an unknown id asserts and yields null.
	/// </summary>
	public static SHOP_LIST_DATA GetShopDataList(int shop_id)
	{
		return dq_shop.shop_header.GetData(shop_id);
	}

	public static INN_DATA GetInnData(int inn_id)
	{
		return dq_shop.inn_header.GetData(inn_id);
	}
	
    public static CASINO_SHOPLIST GetCasinoShopData(int casino_id)
	{
		return dq_shop.casino_transitem_header.GetData(casino_id);
	}

	public static SML_MEDAL_PRIZE GetMedalPrize(int prog)
    {
        return null;
    }

	public class SHOP_USER_ITEM_DATA
	{
		USER_ITEM_DATA	item;
		char			option;
		byte			allready_sell;
		short			sell_num;
		short			list_pos;
	};

	public enum ENUM_SHOP_TYPE
	{
		SHOP_TYPE_ITEM    = 0,
		SHOP_TYPE_WEAPON  = 1,
		SHOP_TYPE_GUARD   = 2,
		SHOP_TYPE_WEP_GUD = 3,
		SHOP_TYPE_YOROZU  = 4,
	};

	public class NOW_TORIHIKI_INFO
	{
		USER_ITEM_DATA			pUserItem;
		short					item_num;
		SHOP_USER_ITEM_DATA		pShopUserItem;
	};
	
	public static SHOP_USER_ITEM_DATA[] user_sell_data;

	public enum SHOPLIST//ショップ
	{
		SHOPLIST_NORMAL,		//!< 通常のショップ
		SHOPLIST_INN,			//!< 宿屋
		SHOPLIST_CASINO,		//!< カジノ
		SHOPLIST_MEDAL,			//!< 小さなメダル交換所
		SHOPLIST_BTLLOAD,		//!< 戦場引き換え所
		SHOPLIST_FUSION,        //!< 合成所
	};
	
	/// <summary>
	/// Polled once per call. Mode 0 or 52 opens the inn screen and advances. Mode 1 or 53 waits
	/// until the inn flow instance exists. Mode 2 or 54 returns 1 once that instance is gone. For
	/// example, 52 goes to 53, then to 54, then returns 1. Any other mode returns 0.
	/// </summary>
	public static int DQCommandINNKey(int skey, int pkey)
	{
		switch (dq_shop.shop_menu_info.now_mode) {
		case 0:
		case 52:
			FieldGUIManager.Get().OpenInn();
			// Incrementing rather than assigning keeps the two ranges apart: 0 goes to 1 and 52
			// goes to 53.
			++dq_shop.shop_menu_info.now_mode;
			break;
		case 1:
		case 53:
			// Waiting for the instance to appear keeps the next step from seeing null right away
			// and reporting the inn as closed before it ever opened.
			if (StateFlowBaseTemplate<iInnUI, eInnUIStatus>.Get() != null) {
				++dq_shop.shop_menu_info.now_mode;
			}
			break;
		case 2:
		case 54:
			if (StateFlowBaseTemplate<iInnUI, eInnUIStatus>.Get() == null) {
				return 1;
			}
			break;
		}
		return 0;
	}
	
	public static void DQBankInit()
	{
	}

	/// <summary>
	/// Same open, wait-for-appear, wait-for-close sequence for the bank screen. Modes are assigned
	/// as absolute values, so the flow starts only from 0.
	/// </summary>
	public static int DQBankKey(int selkye, int pushkey)
	{
		switch (shop_menu_info.now_mode) {
		case 0:
			FieldGUIManager.Get().OpenBank();
			shop_menu_info.now_mode = 1;
			break;
		case 1:
			if (StateFlowBaseTemplate<iBankUI, eBankUIStatus>.Get() != null) {
				shop_menu_info.now_mode = 2;
			}
			break;
		case 2:
			if (StateFlowBaseTemplate<iBankUI, eBankUIStatus>.Get() == null) {
				return 1;
			}
			break;
		}
		return 0;
	}
	
	public static void CasinoCoinSellInit()
	{
	}

	/// <summary>
	/// Same three-step sequence for the coin-sale screen, returning 1 once its flow instance has
	/// disappeared.
	/// </summary>
	public static int CasinoCoinSellKey(int selkey, int pushkey)
	{
		switch (shop_menu_info.now_mode) {
		case 0:
			FieldGUIManager.Get().OpenCoin();
			shop_menu_info.now_mode = 1;
			break;
		case 1:
			if (StateFlowBaseTemplate<iCoinUI, eCoinUIStatus>.Get() != null) {
				shop_menu_info.now_mode = 2;
			}
			break;
		case 2:
			if (StateFlowBaseTemplate<iCoinUI, eCoinUIStatus>.Get() == null) {
				return 1;
			}
			break;
		}
		return 0;
	}

    public static void CasinoCoinExchngInit()
    {
    }

    public static int CasinoCoinExchngKey(int selkey, int pushkey)
    {
        return 0;
    }

    public static void CasinoCoinExchngDraw()
    {
    }
	
	public static void InitMedalExchangeQueen()
	{
	}

	public static int KeyMedalExchangeQueen(int selkey, int pushkey)
	{
		return 0;
	}
	
	public static void InitFusionItemSellSystem()
	{
	}
	
	public static int KeyFusionItemSellSystem(int sk, int pk)
	{
		return 0;
	}
	
	/// <summary>
	/// Returns data[rank] when 0 &lt;= rank &lt; num, and 0 otherwise. With num 5, rank 4 gives
	/// data[4], while rank 5 or -1 gives 0.
	/// </summary>
	public static int GetBtlLoadPrize(int rank)
	{
		if(rank < 0 || btlload_prize_header.num <= rank) return 0;
		int coin = btlload_prize_header.data[rank];
		return coin;
	}

	/// <summary>
	/// Drops the three class headers so that a following LoadShopDataFile rebuilds them. Lookups
	/// dereference null until then.
	/// </summary>
	public static void InitShopDataFile()
	{
        shop_header = null;
        inn_header = null;
        casino_transitem_header = null;
	}

	public static bool LoadActionName(BytePtr read_buff, mgCStack stack)
    {
        return false;
    }

    /// <summary>
    /// Switches to the bin_ext/ directory and loads each table in turn. Each table is parsed right
    /// after its file loads, before the same read_buff is passed to the next LoadFile2. A file that
    /// fails to load leaves its header unchanged. The directory is restored with ChangeDir(null) at
    /// the end.
    /// </summary>
    public static void LoadShopDataFile(FileBytePtr read_buff, mgCStack stack)
	{
        if (read_buff)
        {
            @file.ChangeDir("bin_ext/");

            int size;

            if (@file.LoadFile2("shoplist1.bin", ref read_buff, out size))
            {
                shop_header = new SHOP_LIST_HEADER();
                shop_header.Load(ref read_buff.byteptr);
            }
            if (@file.LoadFile2("innlist1.bin", ref read_buff, out size))
            {
                inn_header = new INN_DATA_HEADER();
                inn_header.Load(ref read_buff.byteptr);
            }
            if (@file.LoadFile2("casinolist1.bin", ref read_buff, out size))
            {
                casino_transitem_header = new CASINO_GOODLIST_HEADER();
                casino_transitem_header.Load(ref read_buff.byteptr);
            }
            if (@file.LoadFile2("btlload1.bin", ref read_buff, out size))
            {
                btlload_prize_header = new BTLLOAD_PRIZE();
                btlload_prize_header.Load(ref read_buff.byteptr);
            }
            @file.ChangeDir(null);
        }
	}
	
    public static CVersionInfo GetVersionShopList(int type)
    {
        return null;
    }

	/// <summary>
	/// Converts a row count to a pixel height at WINSIZE_CELL per row, so 6 rows give 108.
	/// </summary>
	static int GETWINSIZE(int _o){ return (WINSIZE_CELL*(_o)); }
};
