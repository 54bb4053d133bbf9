/// <summary>
/// Names the integer indices of save-data counters and flags, grouped by prefix: SC_ for general
/// save counters, SVSHT_ and SVBIT_ for two sets of flag IDs, SCN_BITFLG_ for scenario flags, plus
/// one autosave flag. The same number recurs under different prefixes, for example 30 as both
/// SVSHT_FLG_BTLSCORE_PTTALK and SVBIT_FLG_KINSHI_CMD_BEGIN, and 10 as both SC_RESURRECTION_MAPNO
/// and SVSHT_FLG_HUKKI_ID, so the prefix, not the value, places a constant in its group. Some
/// values are derived from a base constant or computed from an id rather than written out.
/// </summary>
public static class save_def {
    // 汎用セーブカウンター
	public const int SC_MAP_JUMP_INFO = 4;			// マップ移動先情報
	public const int SC_LAST_TALK_NPCID = 5;		// 最後に話したNPCのID（サブゲーム用・希望の木のプレート）※サブゲーム→メインゲーム切換え時にフィールドのNPCを再表示するためのフラグとして使われている
	public const int SC_LAND_MASS_ID = 9;			// さいごのダーマ神殿（来た時に使ったルーラの番号）
	public const int SC_RESURRECTION_MAPNO = 10;	// 生き返るポイント
	public const int SC_MAP_JUMP_SNDID = 20;		// マップ移動SEのID（シナリオ専用）
    public const int SC_M10_MAIN_CHRID = 25;		// 操作対象キャラ( SHIPMAIN用 )

	// 愛馬系BitフラグID
	public const int SVSHT_FLG_HUKKI_ID		= 10;
	public const int SVSHT_FLG_HORSE_NONE	= 11;

	// メダル王関連BitフラグID
	public const int SVSHT_FLG_MEDALNUM			= 14;		// メダルの数フラグ
	public const int SVSHT_FLG_MEDALEXCHNG_ITEM	= 15;		// メダル交換でゲットしたアイテムナンバーフラグ
	public const int SVSHT_FLG_BGM_ORDER		= 17;		// ねこ楽団が演奏しようとしているBGMのフラグ

    public const int SVSHT_FLG_BLACKDOG_POS = 28;
	public const int SVSHT_FLG_BTLSCORE_CHEEZE = 29;
	public const int SVSHT_FLG_BTLSCORE_PTTALK = 30;
	public const int SVSHT_FLG_BTLSCORE_IZUMI_TALK = 31;
	public const int SVSHT_FLG_BTLSCORE_PAHUPAHU = 32;

	public const int SVSHT_FLG_TOX05I02 = 33;
	public const int SVSHT_FLG_X05I02_ROOT = 34;

	public const int SVSHT_FLG_RAPUSONE_WEP = 39;

	public const int SVSHT_FLG_TEAMCALL		= 40;
	public const int SVSHT_FLG_RENKIN_MIXEDCNT = 41;
	public const int SVSHT_FLG_TEAMCALL_2	= 42;
	
	// 龍神ショーフラグ
	public const int SVSHT_FLG_RYUJIN_WEP	= 56;
	/// <summary>
	/// The WEP and TURN numbers interleave: entry 1 uses 36 and 35, entry 2 uses 38 and 37, and
	/// entries 3 to 8 use 44..49 and 50..55, so look them up by name, not by arithmetic.
	/// </summary>
	public const int SVSHT_FLG_RYUJIN_1_WEP	= 36;
	public const int SVSHT_FLG_RYUJIN_2_WEP	= 38;
	public const int SVSHT_FLG_RYUJIN_3_WEP	= 44;
	public const int SVSHT_FLG_RYUJIN_4_WEP	= 45;
	public const int SVSHT_FLG_RYUJIN_5_WEP	= 46;
	public const int SVSHT_FLG_RYUJIN_6_WEP	= 47;
	public const int SVSHT_FLG_RYUJIN_7_WEP	= 48;
	public const int SVSHT_FLG_RYUJIN_8_WEP	= 49;

	public const int SVSHT_FLG_RYUJIN_1_TURN = 35;
	public const int SVSHT_FLG_RYUJIN_2_TURN = 37;
	public const int SVSHT_FLG_RYUJIN_3_TURN = 50;
	public const int SVSHT_FLG_RYUJIN_4_TURN = 51;
	public const int SVSHT_FLG_RYUJIN_5_TURN = 52;
	public const int SVSHT_FLG_RYUJIN_6_TURN = 53;
	public const int SVSHT_FLG_RYUJIN_7_TURN = 54;
	public const int SVSHT_FLG_RYUJIN_8_TURN = 55;

	// 大規模用BitフラグID
	public const int SVBIT_FLG_SUPER_HIGHTENSION = 12;	// 味方全員スーパーハイテンション発動済フラグ

	// 一部アイテム専用フラグ
	public const int SVBIT_FLG_ITEMFUSION_ONCE = 24;		// 合成アイテム使用済みフラグ(天空シリーズ)
	public const int SVBIT_FLG_MCLOAD_BGMCANCEL = 26;		// マップ読み込みでBGM止める( 以前, ピメライゾから動くモンスター取ったら、止まらなくなったので、一旦フラグに )
	public const int SVBIT_FLG_JYORO_MI_HAVE = 27;			// 情報酒場情報を手に入れたフラグ

	// 禁止コマンドビットフラグID
	public const int SVBIT_FLG_KINSHI_CMD_BEGIN = 30;
	/// <summary>
	/// Each entry here is an offset from SVBIT_FLG_KINSHI_CMD_BEGIN, so RENKIN is 30 and SENREK is
	/// 31.
	/// </summary>
	public const int SVBIT_FLG_KINSHI_RENKIN = SVBIT_FLG_KINSHI_CMD_BEGIN + 0;
	public const int SVBIT_FLG_KINSHI_SENREK = SVBIT_FLG_KINSHI_CMD_BEGIN + 1;

	// 6章用ビットフラグ
	public const int SVBIT_FLG_USE_ANKOKUTAIJYU = 35;	// 暗黒大樹のカケラを使用した

	public const int SVBIT_FLG_ENC_LAST = 42;	// 最後のエンカウントID

	// 8章用ビットフラグ
	public const int SVBIT_FLG_USE_HIKARI_KAIZU = 43; // 光の海図を使用した

	// 11章用フラグ
	public const int SVBIT_FLG_BIRDCTLR_SETSUMEI = 57;	// ジャンプ台説明済み
	public const int SVBIT_FLG_TOPO_ONOFF = 58;		// 山頂にゾンビがいるか

	public const int SVBIT_FLG_RENKIN_HAJIMETE = 63;

	/// <summary>
	/// Computes the flag from an id: id 0 gives 69, id 3 gives 72.
	/// </summary>
	public static int SVBIT_FLG_SUPERHIGHTENSION_ONCE(int _id) { return 69+_id; }

	public const int SVBIT_FLG_ENDING_ONE = 66;

    // モンスターアイテムフラグ
    public const int SVBIT_FLG_MONSTERITEM_BEGIN = 100;    // モンスターアイテム取得フラグ

    // 動物アイテム
    public const int SVBIT_FLG_ANIMALITEM_BEGIN = 500;

	// シナリオ共通ビットフラグ
	public const int SCN_BITFLG_MITHIA_TALKON = 121;
	public const int SCN_BITFLG_MORRY_MEMO_ON = 161;
	public const int SCN_BITFLG_MORRY_MEMO_RET_1 = 166;
	public const int SCN_BITFLG_MORRY_MEMO_RET_2 = 167;
	public const int SCN_BITFLG_MORRY_MEMO_RET_3 = 168;

	// 各対戦の勝利フラグ  (ローグ分を含む A-G 毎)
	public const int SCN_BITFLG_BTLLOAD_VICTORY = 175;
	/// <summary>
	/// Offsets run from G at +0 to S at +7, giving 175..182; the next flag, SCN_BITFLG_MONSTEAM_ON,
	/// is 185.
	/// </summary>
	public const int SCN_BITFLG_BTLLOAD_VICTORY_G = SCN_BITFLG_BTLLOAD_VICTORY+0;
	public const int SCN_BITFLG_BTLLOAD_VICTORY_F = SCN_BITFLG_BTLLOAD_VICTORY+1;
	public const int SCN_BITFLG_BTLLOAD_VICTORY_E = SCN_BITFLG_BTLLOAD_VICTORY+2;
	public const int SCN_BITFLG_BTLLOAD_VICTORY_D = SCN_BITFLG_BTLLOAD_VICTORY+3;
	public const int SCN_BITFLG_BTLLOAD_VICTORY_C = SCN_BITFLG_BTLLOAD_VICTORY+4;
	public const int SCN_BITFLG_BTLLOAD_VICTORY_B = SCN_BITFLG_BTLLOAD_VICTORY+5;
	public const int SCN_BITFLG_BTLLOAD_VICTORY_A = SCN_BITFLG_BTLLOAD_VICTORY+6;
	public const int SCN_BITFLG_BTLLOAD_VICTORY_S = SCN_BITFLG_BTLLOAD_VICTORY+7;

	public const int SCN_BITFLG_MONSTEAM_ON = 185;

	public const int SCN_BITFLG_D07_HASHIGO = 492;

	// シナリオを全部クリアしたかどうかのフラグ
	public const int SCN_BITFLG_DQ8_CLEAR = 601;


	// 特殊オートセーブ用
	public const int SPECIAL_AUTOSAVE_FLAG = 711;
};
