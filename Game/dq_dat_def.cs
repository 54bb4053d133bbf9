	// -----------------------------------------------------------------------------
	// @file	dq_dat_def.cs
	// @brief	DQZ データデファイン
	// -----------------------------------------------------------------------------
	// クラス
	// -----------------------------------------------------------------------------
	public static class dq_dat_def
	{
		// @enum	古い相違点
		public enum RESERVED_RESULT_E : int
		{
			/// <summary>
			/// Values are implicit: UNKNOWN is 0, SUCCESS 1 and FAILURE 2, so a zero-initialised
			/// field reads as UNKNOWN.
			/// </summary>
			RESERVED_RESULT_UNKNOWN = 0,
			RESERVED_RESULT_SUCCESS,
			RESERVED_RESULT_FAILURE,
		};

		//		@enum	MPデファイン
		public enum DEFINE_MP : int
		{
			/// <summary>
			/// Has the same value, 255, as MP_INFINITY, so a comparison against either one matches
			/// both.
			/// </summary>
			MP_USE_ALL = 255, // Ｍｐを全部使う
			/// <summary>
			/// 1000 is above both DQ_LIMMIT_MAXMP (999) and DQ_LIMMIT_MAXMP_MONSTER (255).
			/// </summary>
			MP_USE_IMPOSSIBLE = 1000,  // 有限MP消費.行動不能
			MP_INFINITY = 255, // 無限ＢＰ消費
		};


		// 味方の固有ＩＤはここで定義する。
		public const int DQ_UNIT_ID_PLAYER	= 0; //(id_hero_srd)
		public const int DQ_UNIT_ID_YANGASU		= 1; //(id_sancho_srd)
		public const int DQ_UNIT_ID_ZESICA		= 2; //(id_zesica_srd)
		public const int DQ_UNIT_ID_KUKURU		= 3; //(id_cockle_srd)
		public const int DQ_UNIT_ID_TORODE		= 4; //(id_kizoku_srd) //誰のフラグでもない		
		/// <summary>
		/// -1 lies outside the ids 0 to 4 above, so it never matches a real unit.
		/// </summary>
		public const int DQ_UNIT_ID_NONE			= (-1); // 誰でもない。


		// 旅メンバー
		public const int DQ_PARTY_NUM			= 4;

		/// <summary>
		/// Live and dead are the only two person states defined here.
		/// </summary>
		public const int DQ_PERSON_STATUS_LIVE	= 0;
		public const int DQ_PERSON_STATUS_DEAD	= 1;

		// ステータスリミット覧。
		public const int DQ_LIMMIT_LEVEL			= 99;
		public const int DQ_LIMMIT_STATUS_MAXPOWER	= 999;
		/// <summary>
		/// Monsters get 65535 where party members are capped at 999.
		/// </summary>
		public const int DQ_LIMMIT_STATUS_MAXPOWER_MONSTER = 65535;
		public const int DQ_LIMMIT_STATUS_MAXSPEED	= 999;
		public const int DQ_LIMMIT_STATUS_MAXSPEED_MONSTER = 999;
		public const int DQ_LIMMIT_STATUS_MAXDEF	= 999;
		public const int DQ_LIMMIT_STATUS_MAXDEF_MONSTER = 65535;
		public const int DQ_LIMMIT_STATUS_MAX		= 999;
		public const int DQ_LIMMIT_STATUS_MAXHP		= 999;

		public const int DQ_LIMIT_STS_MAX			= 999;
		public const int DQ_LIMMIT_MAXHP			= 999;
		public const int DQ_LIMMIT_MAXHP_MONSTER	= 65535;
		public const int DQ_LIMMIT_MAXMP			= 999;
		/// <summary>
		/// Monster MP stops at 255, the same number as MP_USE_ALL and MP_INFINITY.
		/// </summary>
		public const int DQ_LIMMIT_MAXMP_MONSTER	= 255;	// Mpは255制限
		/// <summary>
		/// 16777215 equals 2^24 - 1.
		/// </summary>
		public const int DQ_LIMMIT_EXP				= 16777215;
		public const int DQ_LIMMIT_REMAIN_SKILL_POINT = 500;		// 最終値が500
		public const int DQ_LIMMIT_GENKI			= 10;		// 最終値が10

		public const int DQ_LIMMIT_TOHEROSU			= 255;		// 延長時間最大値
		public const int DQ_LIMMIT_SHINOBI			= 255;		// 延長時間最大値
		public const int DQ_LIMMIT_SEISUI			= 255;		// 延長時間最大値
		public const int DQ_LIMMIT_SUPER_SEISUI		= 255;		// 延長時間最大値

		// 所持金上限
		public const int LIMMIT_MONEY				= 99999999;
		/// <summary>
		/// The bank limit is the same as the carried-money limit, 99999999.
		/// </summary>
		public const int LIMMIT_BANK_MONEY			= 99999999;

		// プレイ時間制限 (999時間59分)
		public const float LIMMIT_PLAYTIME_SEC		= (999*60.0f + 59)*60;

		// 瀕死（パニック）状態判定比率
		public const float DQ_HP_PINCHI_RATE		= 0.25f;
		
		// 瀕死状態判定比率
		public const float DQ_HP_DYING_RATE			= 0.08f;

		// 死亡状態判定比率
		public const float DQ_HP_DEAD_RATE			= 0.0f;


		// プレイヤー所有アイテム数
		public const int DQ_PERSONALITEM_MAX		= 12;


		// @brief 1距離を60度あたりの広さに距離計算する。
		public const float DQ_HOHABA_DIST_ONE = 1.1080333f;
		/// <summary>
		/// Scales a distance linearly by DQ_HOHABA_DIST_ONE; for example, 10 gives about 11.080333.
		/// </summary>
		public static float DQ_HOHABA_D(float _vd) {return (DQ_HOHABA_DIST_ONE) * (_vd);}
		public const float DQ_HOHABA_D_SHIYOU = 56.0f;


		// --- バトル関係 ---

		// @brief モンスター関連定義
		public const int DQ_BATTLE_MONSTER_TOTAL_NUM_MAX	= 12; // fmon_id 配列上限
		/// <summary>
		/// Limits on monster counts per battle: 12 ids in total, 8 individuals, 4 groups (3 basic)
		/// and 16 sub ids.
		/// </summary>
		public const int DQ_BATTLE_MONSTER_GROUP_NUM_MAX	=  8; // 個別モンスター数
		public const int DQ_BATTLE_MONSTER_GROUP_MAX		=  4; // グループ最大数(grp_no)
		public const int DQ_BATTLE_MONSTER_GROUP_MAX_BASIC	=  3; // 基本グループ最大数(grp_no)
		public const int DQ_BATTLE_MONSTER_SUB_ID_MAX		= 16; // サブＩＤ最大数(sub_grp_no)

		// --- ギフトコード ---
		public const int DQ_PRESENT_CODE_MAX				=500;	// とりあえず５００個。
	};
