/*
 * Holds the pieces of game state kept in a save, plus a preset routine that fills a new save.
 * savedata.SaveDataCtrl applies one preset at a time to a CDqSaveData. BEGIN resets the save, sets
 * up the starting party and then calls itself once for each of the four level presets. Other
 * presets move members' item slots back into the shared bag. CScenario keeps progress as packed
 * 32-bit flag words and bounded counters, while small serializable classes hold sound, map, casino
 * and fusion-sale data. Each of these classes has a reset method and a CopyTo that writes into an
 * existing instance, and the suspend records are reset by Init and copied by Clone.
 */
using UnityEngine;
using System;
using System.Runtime;
using System.Collections.Generic;

/// <summary>
/// セーブデータ操作
/// </summary>
public static class savedata
{
	public const int  BGMVOL_CONFIG_NUM	= 6;	///< BGMボリューム設定値の数
	public const int  SEVOL_CONFIG_NUM = 6;		///< SEボリューム設定値の数
	/// <summary>
	/// SvSoundOption.Initialize uses this as its starting BgmVol, and uses SEVOL_INIT_ID the same
	/// way for SeVol.
	/// </summary>
	public const int  BGMVOL_INIT_ID = 4;		// BGMのデフォルト設定
	public const int  SEVOL_INIT_ID = 4;		// SEのデフォルト設定
	public const int  VOICEVOL_INIT_ID = 5;		//!< 不使用

	public const int  UI_CONTROL_PANEL_NUM = 1;		// コントロールパネルの数
	public const int  UI_VIRTUALPAD_SIZE = 0;		// バーチャルパッドサイズ

	/// <summary>
	/// ワールドマップビット
	/// </summary>
	public const int ALLMAPBIT_NUM = 640;

	/// <summary>
	/// カジノでの所持コインの最大値
	/// </summary>
	public const int CASINO_COIN_MAX = 99999999;

	/// <summary>
	/// 職人街で売却する特技下着の数
	/// </summary>
	public const int FUSION_SELL_LISTNUM = 16;

	public const int SAVE_HEADER_ATR_CLEAR = 0x00000001;	///< ゲームクリアセーブ属性
	/// <summary>
	/// マップNO　オープニング
	/// </summary>
	public const int MAPNO_OPENING = 8;

	/// <summary>
	/// Applies one preset to sv and returns at once when sv is null. Every case uses the player
	/// base param and sv's user and party item data fetched below, and an unknown flag only logs an
	/// error.
	/// </summary>
	public static void	SaveDataCtrl( CDqSaveData sv, SVCTRL_PRESET flag )
	{
		if ( sv == null )
			return;

		CUserBaseParam	user	= player_grow.UserBaseParam;

		CUserData			ud	= sv.UserData;
		CPartyItemData		api	= ud.PartyItemData;

		switch ( flag )
		{
		case SVCTRL_PRESET.BEGIN:
			// The save is wiped first so that the steps below write onto a clean state.
			sv.Initialize();

			sv.SaveMapNo	= MAPNO_OPENING;				// 保存を始めるマップ番号
			sv.SetShortFlag( 10, 10 );				// マップ移動場所

			// The header is read only for the starting gold written after the party is built.
			PLAYER_GROW_PARAMDATA_HEADER	pd = player_grow.UserBaseParam.GetHeader();

			if ( ud != null )
			{
				// The party line is reset before the joins, so the joins and the leader choice
				// start from the initial lineup.
				ud.InitJoinParyChara(CUserData.PTLINE.PTLINE_INIT);

				ud.JoinPartyChara( 0 );			// 勇者を初期加入
				ud.JoinPartyChara( 1 );			// ブライを初期加入
				ud.SetPartyLineTop( 0 );		// 現在のパーティリーダーを勇者に

				// These calls re-enter this method's level cases after the joins, filling members
				// 0 to 3 in order.
				SaveDataCtrl( sv , SVCTRL_PRESET.LVSET_P1);
				SaveDataCtrl( sv , SVCTRL_PRESET.LVSET_P2);
				SaveDataCtrl( sv , SVCTRL_PRESET.LVSET_P3);
				SaveDataCtrl( sv , SVCTRL_PRESET.LVSET_P4);

				ud.Money			= pd.gold;		// 開始時の所持金
			}

			// This uses the same (index, item id, count) call shape as the level cases, here with
			// index 4.
			ud.GetItem( 4, 343, 1 );
			break;
		case SVCTRL_PRESET.LVSET_P1:
		case SVCTRL_PRESET.LVSET_P2:
		case SVCTRL_PRESET.LVSET_P3:
		case SVCTRL_PRESET.LVSET_P4:

			// The member index is the enum value minus one, so this relies on LVSET_P1..P4 having
			// values 1..4; for example LVSET_P3 (3) gives load_id 2.
			int load_id = (int)flag - 1;

			// A null config skips the whole preset, leaving that member's items and level
			// untouched.
			INIT_USER_CONFIG	init_config = user.GetDataInitCof(load_id);

			if ( init_config != null )
			{
				// The member's list is cleared first so that the running count num below matches
				// what has been added.
				ud.PartyItemData.InitItemList( load_id );

				user_param.PlayerLevelUp(load_id, init_config.lv);

				int	num = 0;

				// Five equip entries are scanned and entries of zero or below are skipped.
				// EquipItem gets the number of items added before this one, so equip {12,0,40,0,0}
				// calls it with 0 for item 12 and 1 for item 40.
				for ( int ii=0 ; ii<5 ; ii++ )
				{
					if ( init_config.equip[ii] > 0 )
					{
						ud.GetItem( load_id, init_config.equip[ii], 1 );
						ud.EquipItem( load_id , num);
						num++;
					}
				}
			}
			break;
		// Member 2's slots are emptied into the bag and the member's list is reset.
		case SVCTRL_PRESET.LVSET_P3_LEAVE_1:
			// 3人目
			for( int ii=0; ii<12; ii++ )
			{
				// Each slot's id is read first, credited to the bag with GetItemHukuro and only
				// then removed from the member's list. A value of zero or below counts as empty.
				int no = api.GetItemListNo( 2, ii );
				if( 0 < no )
				{
					api.GetItemHukuro((short)no, 1);		// 袋から取り出して所持数を増やし
					api.DeleteItemOrder( 2, ii, 1, false );
				}
			}
			api.InitItemList( 2 );

			ud.SetStatusInfo( 2, 33554432L, 0 );		// 信託の賢者　壺おわり
			break;
		// This repeats the steps of LVSET_P3_LEAVE_1 for members 1 to 3 (ii runs 1..3), so member
		// 0 keeps its items.
		case SVCTRL_PRESET.LVSET_P1_LAST:
			// 1,2,3 人目　使わないものはしまって
			for (int ii = 1; ii < 4; ii++)
			{
				for (int jj = 0; jj < 12; jj++)
				{
					int no = api.GetItemListNo(ii, jj);
					if (0 < no)
					{
						api.GetItemHukuro((short)no, 1);		// 袋から取り出して所持数を増やし
						api.DeleteItemOrder( ii, jj, 1, false );
					}
				}
				api.InitItemList( ii );
				ud.SetStatusInfo( ii, 33554432L, 0 );		// 信託の賢者　壺おわり
			}
			break;
		default:
			Debug.LogError("no case");
			break;
		}

		return;
	}

	public static int		CheckRenkinLevel()
	{
		return dq_main.SaveData.GetShortFlag( 7 );		// 錬金で作ったアイテムの品質値を引き継ぐ
	}

	/// <summary>
	/// The BGM number is stored in short flag 17 of the global save, so values must fit a short to
	/// read back unchanged through GetSaveDataBgmNo.
	/// </summary>
	public static void		SetSaveDataBgmNo( int bgm_no )
	{
		dq_main.SaveData.SetShortFlag( 17, (short)bgm_no );
	}

	public static int		GetSaveDataBgmNo(  )
	{
		return( dq_main.SaveData.GetShortFlag( 17 ) );
	}

	/// <summary>
	/// Bit flag 26 holds this value, and GetSaveDataBgmMcLoad reads it back.
	/// </summary>
	public static void		SetSaveDataBgmMcLoad( bool cancel )
	{
		dq_main.SaveData.SetBitFlag( 26, cancel );
	}

	public static bool		GetSaveDataBgmMcLoad(  )
	{
		return( dq_main.SaveData.GetBitFlag( 26 ) );
	}
}

/// <summary>
/// サウンド設定セーブデータ
/// </summary>
[System.Serializable]
public class SvSoundOption : CppClass 
{
    /// <summary>
    /// Initialize sets both switches to 1 and both volumes to the savedata default ids, and the
    /// constructor calls it.
    /// </summary>
    private int m_bgmSw;
    private int m_bgmVol;
    private int m_seSw;
    private int m_seVol;

    public SvSoundOption()
    {
        Initialize();
    }

    // プロパティ
    public int BgmSw
    {
        get { return m_bgmSw; }
        set { m_bgmSw = value; }
    }

    public int BgmVol
    {
        get { return m_bgmVol; }
        set { m_bgmVol = value; }
    }

    public int SeSw
    {
        get { return m_seSw; }
        set { m_seSw = value; }
    }

    public int SeVol
    {
        get { return m_seVol; }
        set { m_seVol = value; }
    }

    public void    Initialize()
    {
        BgmSw   = 1;
        BgmVol  = savedata.BGMVOL_INIT_ID;
        SeSw    = 1;
        SeVol   = savedata.SEVOL_INIT_ID;
    }

    /// <summary>
    /// Writes into an existing instance through its properties, so other must not be null.
    /// </summary>
    public void    CopyTo( SvSoundOption other )
    {
        other.BgmSw   = BgmSw;
        other.BgmVol  = BgmVol;
        other.SeSw    = SeSw;
        other.SeVol   = SeVol;
    }
}


/// <summary>
/// シナリオフラグ等を管理するクラス
/// </summary>
[System.Serializable]
public partial class CScenario : CppClass
{
	/// <summary>
	/// COUNT_NUM serves both as the bits in one uint word and as the number of short counters. Each
	/// flag array therefore has 2048 / 32 = 64 words.
	/// </summary>
	public const  int    CHAPTER_NUM	= 24;
	public const  int    MAP_COUNTER_NUM = 256;
	public const  int    FLAG_NUM = 2048;
	public const  int    COUNT_NUM = 32;
	public const  int    KEY_NUM   = 2048;
	public const  int    TREASURE_NUM = 2048;

    /// <summary>
    /// SetProgress keeps this within 0..CHAPTER_NUM-1.
    /// </summary>
    protected int  Progress;                         // ゲームの進行度
    protected ushort []    Chapter        = new ushort [CHAPTER_NUM];      // チャプター
    protected ushort []    MapCounter     = new ushort [MAP_COUNTER_NUM]; // マップカウンタ

	protected uint [] BitFlag   = new uint [FLAG_NUM / COUNT_NUM];
	protected uint [] KeyFlag   = new uint [KEY_NUM / COUNT_NUM];
	protected uint [] TreasureFlag   = new uint [TREASURE_NUM / COUNT_NUM];

	protected ushort [] ShortCount   = new ushort [COUNT_NUM];

    public CScenario()
    {
        Initialize();
    }

    /// <summary>
    /// データを複製する
    /// </summary>
    /// <param name="other">複製先インスタンス</param>
    public void CopyTo(CScenario other)
    {
        // Data is copied into other's existing arrays rather than replacing them. The lengths
        // match because both instances size them from the same constants.
        other.Progress	= Progress;
        Chapter.CopyTo(other.Chapter, 0);
        MapCounter.CopyTo(other.MapCounter, 0);

        BitFlag.CopyTo(other.BitFlag, 0);
        KeyFlag.CopyTo(other.KeyFlag, 0);
        TreasureFlag.CopyTo(other.TreasureFlag, 0);

        ShortCount.CopyTo(other.ShortCount, 0);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        Progress	= 0;

        Conversion.ZeroClear(Chapter);
        Conversion.ZeroClear(MapCounter);
        Conversion.ZeroClear(BitFlag);
        Conversion.ZeroClear(KeyFlag);
        Conversion.ZeroClear(TreasureFlag);
        Conversion.ZeroClear(ShortCount);
    }

    #region プロパティアクセス
    /// <summary>
    /// ゲームの進行度を設定
    /// </summary>
    /// <param name="prog">設定値</param>
    public void SetProgress(int prog)
    {
        // An out-of-range value is ignored without notice; for example, SetProgress(24) leaves
        // Progress unchanged.
        if((prog < 0) || (CHAPTER_NUM <= prog)) { return; }
        Progress = prog;
    }

    /// <summary>
    /// ゲームの進行度を取得
    /// </summary>
    /// <returns></returns>
    public int GetProgress()
    {
        return Progress;
    }

	// チャプター
	public void SetChapter( int ch, int cnt ) 
	{
		// Only ch in 0..23 and cnt in 0..65535 are stored, and anything else returns with no
		// change.
		if ((ch < 0) || (CHAPTER_NUM <= ch)) { return; }
		if (cnt < 0) { return; }
		if (65535 < cnt) { return; }
		Chapter[ch] = (ushort)cnt;

		// The chapter and count are mirrored into counters 21 and 22. SetCounter rejects values
		// above 0x7fff, so a count of, say, 40000 is stored in Chapter while counter 22 keeps its
		// old value.
		SetCounter(21, ch);
		SetCounter(22, cnt);

		// （仮）ベロニカタイトル夜くらい
		if (((GetCounter(21) == 3) && (GetCounter(22) == 14))
		 || ((GetCounter(21) == 4) && (GetCounter(22) == 6)))
		{
			// Counter 20 takes the chapter number only while it is still 0, so it records the
			// first of the two matching points. SetChapter(3,14) sets it to 3, and a later
			// SetChapter(4,6) leaves it at 3.
			if (GetCounter(20) <= 0)
			{
				SetCounter(20, GetCounter(21));
			}
		}
	}

	/// <summary>
	/// The array is indexed directly, so ch must be in 0..CHAPTER_NUM-1.
	/// </summary>
	public int GetChapter( int ch )
	{
		return( Chapter[ ch ] );
	}
    // マップカウンタ
    public void SetMapCounter(int m_id, int cnt)
    {
        // Negative ids and counts above 65535 are ignored, and m_id must be below MAP_COUNTER_NUM.
        if (m_id < 0) { return; }
        if (65535 < cnt) { return; }
        MapCounter[m_id] = (ushort)cnt;
    }

    public int GetMapCounter(int m_id)
    {
        return MapCounter[m_id];
    }

	// シナリオ用 「フラグ」
	public void SetBitFlag(int no, bool flag)
	{
		// Flag no maps to word no/32 and bit no%32; for example, flag 70 is word 2, mask 0x40.
		int				bit_no	= no / COUNT_NUM;
		UInt32	bit_data	= (1u << (no % COUNT_NUM));
		if (flag)
		{
			// フラグを立てる
			BitFlag[bit_no] = BitFlag[bit_no] | bit_data;
		}
		else
		{
			// フラグを消す
			BitFlag[bit_no] = BitFlag[bit_no] & ~bit_data;
		}
	}

	/// <summary>
	/// Uses the same word and bit mapping as SetBitFlag.
	/// </summary>
	public bool GetBitFlag(int no)
	{
		int				bit_no = no / COUNT_NUM;
		UInt32	bit_data = (1u << (no % COUNT_NUM));
		return ((BitFlag[bit_no] & bit_data) != 0);
	}

	/// <summary>
	/// Only 0..0x7fff is stored, and no must be in 0..COUNT_NUM-1.
	/// </summary>
	public void SetCounter(int no, int cnt)
	{
		if (cnt < 0) { return; }
		if (0x7fff < cnt) { return; }
		ShortCount[no] = (ushort)cnt;
	}

	public int GetCounter(int no)
	{
		return ShortCount[no];
	}

	/// <summary>
	/// Uses the same packing as SetBitFlag, applied to KeyFlag.
	/// </summary>
	public void SetKeyFlag(int no, bool flag)
	{
		int				bit_no = no / COUNT_NUM;
		UInt32	bit_data = (1u << (no % COUNT_NUM));
		if (flag)
		{
			// フラグを立てる
			KeyFlag[bit_no] = KeyFlag[bit_no] | bit_data;
		}
		else
		{
			// フラグを消す
			KeyFlag[bit_no] = KeyFlag[bit_no] & ~bit_data;
		}
	}

	public bool GetKeyFlag(int no)
	{
		int				bit_no = no / COUNT_NUM;
		UInt32	bit_data = (1u << (no % COUNT_NUM));
		return ((KeyFlag[bit_no] & bit_data) != 0);
	}

	/// <summary>
	/// Uses the same packing as SetBitFlag, applied to TreasureFlag.
	/// </summary>
	public void SetTreasureFlag(int no, bool flag)
	{
		int				bit_no = no / COUNT_NUM;
		UInt32	bit_data = (1u << (no % COUNT_NUM));
		if (flag)
		{
			// フラグを立てる
			TreasureFlag[bit_no] = TreasureFlag[bit_no] | bit_data;
		}
		else
		{
			// フラグを消す
			TreasureFlag[bit_no] = TreasureFlag[bit_no] & ~bit_data;
		}
	}

	public bool GetTreasureFlag(int no)
	{
		int				bit_no = no / COUNT_NUM;
		UInt32	bit_data = (1u << (no % COUNT_NUM));
		return ((TreasureFlag[bit_no] & bit_data) != 0);
	}
    #endregion
}


/// <summary>
/// マップ上のフラグ情報に関するメモリ内容
/// </summary>
[System.Serializable]
public class MAP_FLAG_INFO : CppClass
{
	/// <summary>
	/// The arrays below divide these counts by sizeof(UInt32), which is 4. This gives
	/// PartsOnOffFlag 4 words, drop_iflag 16 words and navi_map_flag 4 words.
	/// </summary>
	public const int MAPFLAG_ONOFF_NUM = 16;
	public const int MAPFLAG_DROPITEM_NUM	= 64;		
	public const int MAPFLAG_NAVIMAP_NUM = 16;

	/// <summary>
	/// オンオフフラグ
	/// </summary>
	public UInt32[] PartsOnOffFlag = new UInt32[MAPFLAG_ONOFF_NUM / sizeof(UInt32)];

	/// <summary>
	/// 一つのマップで落とすアイテムを一つにするフラグ
	/// </summary>
	public UInt32[] drop_iflag = new UInt32[MAPFLAG_DROPITEM_NUM / sizeof(UInt32)];

	/// <summary>
	/// ナビマップ開示フラグ
	/// </summary>
	public UInt32[] navi_map_flag = new UInt32[MAPFLAG_NAVIMAP_NUM / sizeof(UInt32)];

	/// <summary>
	/// 640 / 32 gives 20 words.
	/// </summary>
	public UInt32[] wmap_bit_data = new UInt32[savedata.ALLMAPBIT_NUM / 32];

	/// <summary>
	/// パディング
	/// </summary>
	public UInt32[] padding_2 = new UInt32[12];
	public UInt32[] area_cord = new UInt32[8];

	/// <summary>
	/// No reset is done here, so the arrays start as the zeros they were allocated with.
	/// </summary>
	public MAP_FLAG_INFO()
	{

	}

	public void ZeroClear()
	{
		Conversion.ZeroClear(PartsOnOffFlag);
		Conversion.ZeroClear(drop_iflag);
		Conversion.ZeroClear(navi_map_flag);
		Conversion.ZeroClear(wmap_bit_data);
		Conversion.ZeroClear(padding_2);
		Conversion.ZeroClear(area_cord);
	}


	/// <summary>
	/// Copies into other's existing arrays, which share lengths because both instances use the same
	/// constants.
	/// </summary>
	public void CopyTo(MAP_FLAG_INFO other)
	{
		PartsOnOffFlag.CopyTo(other.PartsOnOffFlag, 0);
		drop_iflag.CopyTo(other.drop_iflag, 0);
		navi_map_flag.CopyTo(other.navi_map_flag, 0);
		wmap_bit_data.CopyTo(other.wmap_bit_data, 0);
		padding_2.CopyTo(other.padding_2, 0);
		area_cord.CopyTo(other.area_cord, 0);
	}
}

/// <summary>
/// カジノのセーブデータ
/// </summary>
[System.Serializable]
public class CASINO_SAVE_DATA
{
    private int     coin;   // 現在のコインの枚数

    public CASINO_SAVE_DATA()
    {
        Initialize();
    }
    /// <summary>
    /// The setter clamps to 0..CASINO_COIN_MAX; for example, 100000000 becomes 99999999 and -5
    /// becomes 0. CopyTo goes through this setter, while Initialize writes the field directly.
    /// </summary>
    public int  Coin
    {
        get { return coin; }
        set
        {
            int v = value;
            if(v > savedata.CASINO_COIN_MAX) { v = savedata.CASINO_COIN_MAX; }
            if(v < 0) { v = 0; }
            coin = v;
        }
    }

    public void Initialize()
    {
        coin = 0;
    }

    public void CopyTo(CASINO_SAVE_DATA other)
    {
        other.Coin = Coin;
    }
}

/// <summary>
/// 職人街で売却する特技下着を定義したデータ
/// </summary>
[System.Serializable]
public class CFUSION_ITEM_SELL
{
    /// <summary>
    /// progress selects the current entry of exchange_num, so it must stay below
    /// FUSION_SELL_LISTNUM (16).
    /// </summary>
    private byte progress;
    private ushort[] exchange_num = new ushort[savedata.FUSION_SELL_LISTNUM];

    public CFUSION_ITEM_SELL()
    {

    }

    /// <summary>
    /// Increments, then wraps to 0 on reaching lim; with lim 3 the values run 0, 1, 2, 0.
    /// </summary>
    public void AddProgress(int lim)
    {
        progress++;
        if(lim <= progress) { progress = 0; }
    }

    public byte GetProgress()
    { 
        return progress; 
    }

    public int GetExchangeNum()
    {
        return exchange_num[progress];
    }

    public void AddExchangeNum(int prog)
    {
        // Each entry stops counting at 100.
        if(exchange_num[prog] < 100) { exchange_num[prog]++; }
    }

    public void Initialize()
    {
        Conversion.ZeroClear(exchange_num);
        progress = 0;
    }

    public void CopyTo(CFUSION_ITEM_SELL other)
    {
        exchange_num.CopyTo(other.exchange_num, 0);
        other.progress = progress;
    }
}

/// <summary>
/// サスペンド用マップ情報データ
/// </summary>
[Serializable]
public class CSuspendMapObject
{
	/// <summary>
	/// ID
	/// </summary>
	public int m_id;

	/// <summary>
	/// 名前
	/// </summary>
	public string m_name0;

	/// <summary>
	/// 名前
	/// </summary>
	public string m_name1;

	/// <summary>
	/// 種類
	/// </summary>
	public int m_type;

	/// <summary>
	/// フラグ
	/// </summary>
	public bool m_flag;

	/// <summary>
	/// 位置 X
	/// </summary>
	public float m_posx;

	/// <summary>
	/// 位置 Y
	/// </summary>
	public float m_posy;

	/// <summary>
	/// 位置 Z
	/// </summary>
	public float m_posz;

	/// <summary>
	/// 回転 X
	/// </summary>
	public float m_rotx;

	/// <summary>
	/// 回転 Y
	/// </summary>
	public float m_roty;

	/// <summary>
	/// 回転 Z
	/// </summary>
	public float m_rotz;

	/// <summary>
	/// 拡大縮小 X
	/// </summary>
	public float m_scalex;

	/// <summary>
	/// 拡大縮小 Y
	/// </summary>
	public float m_scaley;

	/// <summary>
	/// 拡大縮小 Z
	/// </summary>
	public float m_scalez;

	/// <summary>
	/// The constructor does not call Init. A new instance therefore holds C# defaults (id 0, null
	/// names, scale 0) until Init runs.
	/// </summary>
	public CSuspendMapObject()
	{
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	public void Init()
	{
		this.m_id = -1;// 不正なID値で無効化

		this.m_name0 = string.Empty;// 名前
		this.m_name1 = string.Empty;// 名前

		this.m_type = 0;// 種類
		this.m_flag = false;// フラグ

		// 位置・回転
		this.m_posx =
		this.m_posy =
		this.m_posz =
		this.m_rotx =
		this.m_roty =
		this.m_rotz = 0.0f;

		// 拡大縮小
		this.m_scalex =
		this.m_scaley =
		this.m_scalez = 1.0f;
	}

	/// <summary>
	/// 複製
	/// </summary>
	public CSuspendMapObject Clone()
	{
		// データを複製
		CSuspendMapObject info = new CSuspendMapObject();
		// Init runs first and then each field is copied over. The copy shares the same string
		// objects, which the language makes immutable.
		info.Init();

		info.m_id = this.m_id;// ID
		
		info.m_name0 = this.m_name0;// 名前
		info.m_name1 = this.m_name1;// 名前
		
		info.m_type = this.m_type;// 種類
		info.m_flag = this.m_flag;// フラグ

		// 位置・回転
		info.m_posx = this.m_posx;
		info.m_posy = this.m_posy;
		info.m_posz = this.m_posz;
		info.m_rotx = this.m_rotx;
		info.m_roty = this.m_roty;
		info.m_rotz = this.m_rotz;

		// 拡大縮小
		info.m_scalex = this.m_scalex;
		info.m_scaley = this.m_scaley;
		info.m_scalez = this.m_scalez;

		return info;
	}

	/// <summary>
	/// 設定
	/// </summary>
	public void SetPos(Vector3 pos)
	{
		// Forwards the components to the float overload.
		SetPos(pos.x, pos.y, pos.z);
	}

	/// <summary>
	/// 設定
	/// </summary>
	public void SetPos(float x, float y, float z)
	{
		this.m_posx = x;
		this.m_posy = y;
		this.m_posz = z;
	}

	/// <summary>
	/// 取得
	/// </summary>
	public void GetPos(ref Vector3 pos)
	{
		// Writes into the caller's Vector3 through the out overload.
		float x, y, z;
		GetPos(out x, out y, out z);
		pos.x = x;
		pos.y = y;
		pos.z = z;
	}

	/// <summary>
	/// 取得
	/// </summary>
	public void GetPos(out float x, out float y, out float z)
	{
		x = this.m_posx;
		y = this.m_posy;
		z = this.m_posz;
	}

	/// <summary>
	/// 回転
	/// </summary>
	public void SetRot(Vector3 rot)
	{
		SetRot(rot.x, rot.y, rot.z);
	}

	/// <summary>
	/// 回転
	/// </summary>
	public void SetRot(float x, float y, float z)
	{
		this.m_rotx = x;
		this.m_roty = y;
		this.m_rotz = z;
	}

	/// <summary>
	/// 回転
	/// </summary>
	public void GetRot(ref Vector3 rot)
	{
		float x, y, z;
		GetRot(out x, out y, out z);
		rot.x = x;
		rot.y = y;
		rot.z = z;
	}

	/// <summary>
	/// 回転
	/// </summary>
	public void GetRot(out float x, out float y, out float z)
	{
		x = this.m_rotx;
		y = this.m_roty;
		z = this.m_rotz;
	}

	/// <summary>
	/// 拡大縮小
	/// </summary>
	public void SetScale(Vector3 rot)
	{
		SetScale(rot.x, rot.y, rot.z);
	}

	/// <summary>
	/// 拡大縮小
	/// </summary>
	public void SetScale(float x, float y, float z)
	{
		this.m_scalex = x;
		this.m_scaley = y;
		this.m_scalez = z;
	}

	/// <summary>
	/// 拡大縮小
	/// </summary>
	public void GetScale(ref Vector3 sca)
	{
		float x, y, z;
		GetScale(out x, out y, out z);
		sca.x = x;
		sca.y = y;
		sca.z = z;
	}

	/// <summary>
	/// 拡大縮小
	/// </summary>
	public void GetScale(out float x, out float y, out float z)
	{
		x = this.m_scalex;
		y = this.m_scaley;
		z = this.m_scalez;
	}
}

/// <summary>
/// サスペンド用機能ポイントデータ
/// </summary>
[Serializable]
public class CSuspendFuncPoint
{
	/// <summary>
	/// ID
	/// </summary>
	public int m_id;

	/// <summary>
	/// 名前
	/// </summary>
	public string m_name0;

	/// <summary>
	/// 名前
	/// </summary>
	public string m_name1;

	/// <summary>
	/// フィールドフラグ
	/// </summary>
	public bool m_field;

	/// <summary>
	/// 有効フラグ
	/// </summary>
	public bool m_enable;

	/// <summary>
	/// As with CSuspendMapObject, the fields stay at C# defaults until Init is called.
	/// </summary>
	public CSuspendFuncPoint()
	{
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	public void Init()
	{
		this.m_id = -1;// 不正なID値で無効化

		this.m_name0 = string.Empty;// 名前1
		this.m_name1 = string.Empty;// 名前2

		this.m_field = false;// フィールドフラグ
		this.m_enable = false;// 有効フラグ
	}

	/// <summary>
	/// 複製
	/// </summary>
	public CSuspendFuncPoint Clone()
	{
		// データを複製
		CSuspendFuncPoint info = new CSuspendFuncPoint();
		// Init runs first and then each field is overwritten from this instance.
		info.Init();

		info.m_id = this.m_id;// ID

		info.m_name0 = this.m_name0;// 名前1
		info.m_name1 = this.m_name1;// 名前2

		info.m_field = this.m_field;// フィールドフラグ
		info.m_enable = this.m_enable;// 有効フラグ

		return info;
	}
}

/// <summary>
/// サスペンド用パト読み込み割り込み
/// </summary>
[Serializable]
public class CSuspendPttInterruptCode
{
	/// <summary>
	/// コード
	/// </summary>
	public int m_code;

	/// <summary>
	/// モード
	/// </summary>
	public int m_mode;

	/// <summary>
	/// 位置 X
	/// </summary>
	public float m_x;

	/// <summary>
	/// 位置 Y
	/// </summary>
	public float m_y;

	/// <summary>
	/// 位置 Z
	/// </summary>
	public float m_z;

	/// <summary>
	/// 距離
	/// </summary>
	public float m_dist;

	/// <summary>
	/// The fields stay at C# defaults until Init is called.
	/// </summary>
	public CSuspendPttInterruptCode()
	{
	}

	/// <summary>
	/// 初期設定
	/// </summary>
	public void Init()
	{
		this.m_code = -1;// 不正なコードで無効化

		this.m_mode = 0;// 割り込み通知モード

		// 位置
		this.m_x =
		this.m_y =
		this.m_z = 0.0f;

		this.m_dist = 0.0f;// 距離
	}

	/// <summary>
	/// 複製
	/// </summary>
	public CSuspendPttInterruptCode Clone()
	{
		// データを複製
		CSuspendPttInterruptCode info = new CSuspendPttInterruptCode();
		// Init runs first and then each field is copied from this instance.
		info.Init();

		info.m_code = this.m_code;// コード

		info.m_mode = this.m_mode;// モード

		// 位置
		info.m_x = this.m_x;
		info.m_y = this.m_y;
		info.m_z = this.m_z;

		info.m_dist = this.m_dist;// 距離

		return info;
	}
}
