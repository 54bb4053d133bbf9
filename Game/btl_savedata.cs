/*
 * Holds the constants the battle record code depends on: the caps each CSaveBattleData Add method
 * clamps to, the tension formula parameters, array sizes, and the selectors for the flag and score
 * helpers. It also builds g_SENREKI_SPECIAL_FUNC_INFO, the stage, type and slot table. AddBtlFlg
 * and CtrlDebugBtlFlag walk that table until the entry whose big_flag is -1, so that entry must
 * stay last.
 */
using System;

[Serializable]
public static partial class btl_savedata {
	/* 定数 */

	public const int DQ_MONSTER_ITEM_NORMAL_APPEAR = 20;
	public const int DQ_MONSTER_ITEM_RARE_APPEAR = 30;
	/// <summary>
	/// Per-monster kill cap applied by AddKillNum(unit_id, addVal).
	/// </summary>
	public const int DQ_BATTLE_MONSTER_PSL_KILL = 99999;


	/// <summary>
	/// CountupMonstersItem stops each per-monster item count at 999 using a literal of the same
	/// value.
	/// </summary>
	public const short MONS_GETITEM_CNTCHK = 999;

	/* max指定がない項目はintに収まる値としておくこと */

	public const int DQ_BATTLE_ENCOUNT_MAX = 999999;
	public const int DQ_BATTLE_KILL_MAX = 999999;
	/// <summary>
	/// Money is unsigned, and AddBattleMoney clamps the total to this value.
	/// </summary>
	public const uint DQ_BATTLE_GETMONEY_MAX = 99999999;
	public const int DQ_BATTLE_ODOKASU_MAX = 999999;
	/// <summary>
	/// The all-dead count stops at 65535, unlike the 999999 caps of the other counters.
	/// </summary>
	public const int DQ_BATTLE_ALLDEAD_MAX = 65535;
	public const int DQ_BATTLE_VICTORY_MAX = 999999;
	public const int DQ_BATTLE_ESCAPE_MAX = 999999;
	public const int DQ_BATTLE_HUSENSYOU_MAX = 999999;
	public const int DQ_BATTLE_KAISHIN_MAX = 999999;
	/* 先制攻撃成功回数 */
	public const int DQ_BATTLE_FIRST_ATTACK_MAX = 999999;
	/* 歩行距離の上限 */
	public const float DQ_FIELD_WALK_DISTANCE = 199980000f;
	/* 図鑑情報の数 */
	public const int DQ_BATTLE_MONSTER_DATA_NUM = 512;

	/// <summary>
	/// Added to the stored mother before the tension ratio is taken, so the divisor starts at 10.
	/// </summary>
	public const int DQ_BTL_TENSION_MOTHER_INIT = 10;
	/// <summary>
	/// Upper bound of the percentage returned by getTensionPerformance.
	/// </summary>
	public const int DQ_BTL_TENSION_LIMIT = 200;
	/// <summary>
	/// GetTensionLimmit returns 4 once mother + 10 reaches this value, that is, a stored mother of
	/// 90 or more.
	/// </summary>
	public const int DQ_BTL_TENSION_MOTHER_BORDER = 100;

	/// <summary>
	/// Length of CHK_BTLROUND_INFO.unit_id and item, and the number of slots AddBattleResult scans
	/// for item drops.
	/// </summary>
	public const int CHECK_BTL_ENC_NUM = 4;
	public const int DEFEAT_UNIT_TYPE_MAX = 8;   //撃破情報データの数

	/// <summary>
	/// Type selectors for SetBtlFlag and GetBtlFlag: the 16 int slots or the 64 short slots.
	/// </summary>
	public const int BTLSV_FLG_INT = 0x0;
	public const int BTLSV_FLG_SHT = 0x1;


	/* BtlScoreFlgChngの種類 */
	public enum BTLDAT {
		/// <summary>
		/// BtlScoreFlgChng compares its argument with these values cast to int.
		/// </summary>
		BTLDAT_RESET_PERSON_DEADCNT = 0,		/* 死亡数の初期化 */
		BTLDAT_PLAYTIME_BEGIN_C19,			/* 現時点のプレイ時間の秒数を格納する */
	};

	/* 戦歴特殊関数用テーブル（big_flag, 種類, フラグ番号） */
	public static SENREKI_SPECIAL_FUNC_INFO[] g_SENREKI_SPECIAL_FUNC_INFO = new SENREKI_SPECIAL_FUNC_INFO[] {
			new SENREKI_SPECIAL_FUNC_INFO(3, (int)SENREKI_SPFUNCTYPE.ESCAPE, 6),
			new SENREKI_SPECIAL_FUNC_INFO(3, (int)SENREKI_SPFUNCTYPE.OIHARAI, 5),
			new SENREKI_SPECIAL_FUNC_INFO(3, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 7),

			new SENREKI_SPECIAL_FUNC_INFO(5, (int)SENREKI_SPFUNCTYPE.ESCAPE, 3),
			new SENREKI_SPECIAL_FUNC_INFO(5, (int)SENREKI_SPFUNCTYPE.OIHARAI, 2),
			new SENREKI_SPECIAL_FUNC_INFO(5, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 4),

			new SENREKI_SPECIAL_FUNC_INFO(7, (int)SENREKI_SPFUNCTYPE.ESCAPE, 0),
			new SENREKI_SPECIAL_FUNC_INFO(7, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 1),
			new SENREKI_SPECIAL_FUNC_INFO(7, (int)SENREKI_SPFUNCTYPE.ESCAPE, 9),
			new SENREKI_SPECIAL_FUNC_INFO(7, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 8),
			new SENREKI_SPECIAL_FUNC_INFO(7, (int)SENREKI_SPFUNCTYPE.OIHARAI, 10),

			new SENREKI_SPECIAL_FUNC_INFO(13, (int)SENREKI_SPFUNCTYPE.ESCAPE, 12),
			new SENREKI_SPECIAL_FUNC_INFO(13, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 13),
			new SENREKI_SPECIAL_FUNC_INFO(13, (int)SENREKI_SPFUNCTYPE.OIHARAI, 11),
			new SENREKI_SPECIAL_FUNC_INFO(13, (int)SENREKI_SPFUNCTYPE.ENCOUNT, 14),

			new SENREKI_SPECIAL_FUNC_INFO(15, (int)SENREKI_SPFUNCTYPE.OIHARAI, 16),
			new SENREKI_SPECIAL_FUNC_INFO(15, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 15),

			new SENREKI_SPECIAL_FUNC_INFO(17, (int)SENREKI_SPFUNCTYPE.OIHARAI, 18),
			new SENREKI_SPECIAL_FUNC_INFO(17, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 17),

			new SENREKI_SPECIAL_FUNC_INFO(19, (int)SENREKI_SPFUNCTYPE.OIHARAI, 20),
			new SENREKI_SPECIAL_FUNC_INFO(19, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 19),

			new SENREKI_SPECIAL_FUNC_INFO(21, (int)SENREKI_SPFUNCTYPE.OIHARAI, 22),
			new SENREKI_SPECIAL_FUNC_INFO(21, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 21),


			new SENREKI_SPECIAL_FUNC_INFO(23, (int)SENREKI_SPFUNCTYPE.OIHARAI, 23),
			new SENREKI_SPECIAL_FUNC_INFO(23, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 24),

			new SENREKI_SPECIAL_FUNC_INFO(25, (int)SENREKI_SPFUNCTYPE.OIHARAI, 25),
			new SENREKI_SPECIAL_FUNC_INFO(25, (int)SENREKI_SPFUNCTYPE.ZENMETSU, 26),

			new SENREKI_SPECIAL_FUNC_INFO(-1, -1, -1),
	};
}
