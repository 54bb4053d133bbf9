public static partial class btl_savedata {
	/* 計算後の値。0～DQ_BTL_TENSION_LIMITに収まる */
	public static int getTensionPerformance(int mother, float child) {
		// The mother count is offset by DQ_BTL_TENSION_MOTHER_INIT before dividing.
		// AddTensionMother keeps mother at zero or above, so the divisor is at least 10.
		mother += DQ_BTL_TENSION_MOTHER_INIT;

		// This is the percentage of child over the offset mother, truncated toward zero by the int
		// cast. For example, mother 40 and child 25 give 25 / 50 * 100 = 50, while mother 0 and
		// child 30 give 300, which the clamp below cuts to 200.
		int tension_hosei = (int)((child / mother) * 100.0f);

		int tension = tension_hosei;
		if (tension < 0) {
			tension = 0;
		}
		if (DQ_BTL_TENSION_LIMIT < tension) {
			tension = DQ_BTL_TENSION_LIMIT;
		}

		return tension;
	}


	/* スクリプト用にまとめたグループ分け */
	public class SENREKI_SPECIAL_FUNC_INFO {
		/// <summary>
		/// big_flag is matched against a stage number from GetSenrekiBigFlag. A negative value
		/// marks the end of g_SENREKI_SPECIAL_FUNC_INFO and stops every scan of that table.
		/// </summary>
		public int big_flag;
		/// <summary>
		/// Holds a SENREKI_SPFUNCTYPE value cast to int.
		/// </summary>
		public int type;
		/// <summary>
		/// Index into flag_chk_val_s, the short slots that SetBtlFlag and GetBtlFlag reach with
		/// BTLSV_FLG_SHT.
		/// </summary>
		public int flag_no;

		public SENREKI_SPECIAL_FUNC_INFO(int flag, int tp, int fNo) {
			big_flag = flag;
			type = tp;
			flag_no = fNo;
		}

		public SENREKI_SPECIAL_FUNC_INFO() {
		}
	}

	/* 各々の条件で加算するタイプ */
	public enum SENREKI_SPFUNCTYPE {
		NONE = 0,
		ESCAPE,		/* 逃走 */
		ZENMETSU,	/* 全滅 */
		OIHARAI,	/* おいはらい */
		ENCOUNT,
	};

	/// <summary>
	/// Maps a progress value and chapter to a stage number from 0 to 28. The blocks run in order
	/// and later matches overwrite ret, so a range block such as 8 &lt;= prog sets a base that prog
	/// == 11 then refines. For example, prog 2 with chap 5 gives 6, prog 9 gives 17, and prog 16
	/// with chap 3 gives 25.
	/// </summary>
	public static int GetSenrekiBigFlag(int prog, int chap) {
		int ret = 0;

		if (prog == 1) {
			ret = 1;
			if (4 <= chap) {
				ret = 2;
			}
			if (5 <= chap) {
				ret = 3;
			}
			if (6 <= chap) {
				ret = 4;
			}
		}
		if (prog == 2) {
			ret = 4;
			if (1 <= chap) {
				ret = 5;
			}
			if (5 <= chap) {
				ret = 6;
			}
			if (11 <= chap) {
				ret = 7;
			}
		}
		if (prog == 3) {
			if (0 <= chap) {
				ret = 7;
			}
		}

		// This branch reads the saved PROGRESS and CHAPUP counters rather than the prog and chap
		// arguments. When the saved progress is 3 or 4 it replaces whatever the blocks above
		// produced, and the prog blocks below can still overwrite that result.
		CScenario scenario = dq_main.SaveData.Scenario;
		if (scenario.GetCounter(CScenario.Counter.PROGRESS) == 3) {
			int chap_up = scenario.GetCounter(CScenario.Counter.CHAPUP);

			ret = 7;
			if (1 <= chap_up) {
				ret = 8;
			}
			if (14 <= chap_up) {
				ret = 9;
			}
		} else if (scenario.GetCounter(CScenario.Counter.PROGRESS) == 4) {
			int chap_up = scenario.GetCounter(CScenario.Counter.CHAPUP);
			int half = scenario.GetCounter(CScenario.Counter.HALF_FINISH);

			ret = 7;
			// With no chapter advance yet but HALF_FINISH at 3, the stage starts at 9 instead of
			// 7.
			if ((chap_up == 0) && (half == 3)) {
				ret = 9;
			}
			if (2 <= chap_up) {
				ret = 10;
			}
			if (4 <= chap_up) {
				ret = 11;
			}
		}
		if (prog == 5) {
			// Stage 12 needs both chap 1 or more and the HALF bit. From chap 3 on, the bit no
			// longer matters.
			bool half_flag = scenario.GetBitFlag(CScenario.Flag.HALF);

			int half = scenario.GetCounter(CScenario.Counter.HALF_FINISH);
			if (half == 3) {
				ret = 11;
			} else {
				ret = 9;
			}

			if ((1 <= chap) && half_flag) {
				ret = 12;
			}
			if (3 <= chap) {
				ret = 13;
			}
			if (7 <= chap) {
				ret = 14;
			}
		}
		if (prog == 6) {
			ret = 14;
			if (2 <= chap) {
				ret = 15;
			}
			if (6 <= chap) {
				ret = 16;
			}
		}
		if (prog == 7) {
			ret = 16;
			if (1 <= chap) {
				ret = 17;
			}
		}
		if (8 <= prog) {
			ret = 17;
		}
		if (prog == 11) {
			ret = 17;
			if (2 <= chap) {
				ret = 18;
			}
			if (4 <= chap) {
				ret = 19;
			}
		}
		if (prog == 12) {
			ret = 19;
			if (2 <= chap) {
				ret = 20;
			}
			if (8 <= chap) {
				ret = 21;
			}
		}
		if (prog == 13) {
			ret = 21;
			if (2 <= chap) {
				ret = 22;
			}
			if (6 <= chap) {
				ret = 23;
			}
		}
		if (prog == 14) {
			ret = 23;
			if (2 <= chap) {
				ret = 24;
			}
			if (6 <= chap) {
				ret = 25;
			}
		}
		if (15 <= prog) {
			ret = 25;
		}
		if (prog == 16) {
			if (4 <= chap) {
				ret = 26;
			}
			if (7 <= chap) {
				ret = 27;
			}
		}
		if (prog == 17) {
			ret = 27;
			if (2 <= chap) {
				ret = 28;
			}
		}
		if (18 <= prog) {
			ret = 28;
		}
		return ret;
	}


	/* type= 0 : CSaveBattleData.flag_chk_val_i
	 * 		1 : CSaveBattleData.flag_chk_val_s */
	public static void SetBtlFlag(int type, int no, int val) {
		// These helpers all operate on dq_main.SaveData.BattleData, the battle record of the
		// current save.
		CSaveBattleData btl = dq_main.SaveData.BattleData;

		// Int slots take indices 0 to 15. An index outside the range, or a type that is neither
		// BTLSV_FLG_INT nor BTLSV_FLG_SHT, is ignored without error.
		if (type == BTLSV_FLG_INT) {
			if ((no < 0) || (15 < no)) {
				return;
			}
			btl.flag_chk_val_i[no] = val;
		}
		if (type == BTLSV_FLG_SHT) {
			if ((no < 0) || (63 < no)) {
				return;
			}
			// Only the low 16 bits of val are kept. AddBtlFlg and CtrlDebugBtlFlag clamp to
			// 0..10000 first, which fits.
			btl.flag_chk_val_s[no] = ((short)val);
		}
	}

	/* CSaveBattleData.dmy[i]の値 */
	public static void SetDummyBtlFlag(int type, int no, int val) {
		CSaveBattleData btl = dq_main.SaveData.BattleData;

		// Only type 4 is acted on; any other type writes nothing.
		if (type == 4) {
			if ((no < 0) || (15 < no)) {
				return;
			}
			btl.dmy[no] = val;
		}
	}

	/* type= 0 : CSaveBattleData.flag_chk_val_i
	 * 		1 : CSaveBattleData.flag_chk_val_s */
	public static int GetBtlFlag(int type, int no) {
		CSaveBattleData btl = dq_main.SaveData.BattleData;

		if (type == BTLSV_FLG_INT) {
			if ((no < 0) || (15 < no)) {
				return -1;
			}
			return btl.flag_chk_val_i[no];
		}
		if (type == BTLSV_FLG_SHT) {
			if ((no < 0) || (63 < no)) {
				return -1;
			}
			return btl.flag_chk_val_s[no];
		}

		// -1 is returned for an unknown type or an index outside the slot range.
		return -1;
	}
	public static int GetDummyBtlFlag(int type, int no) {
		CSaveBattleData btl = dq_main.SaveData.BattleData;

		if (type == 4) {
			if ((no < 0) || (15 < no)) {
				return -1;
			}
			return btl.dmy[no];
		}

		return -1;
	}


	/* CSaveBattleData.touch_val_i[no]の値 */
	public static void SetTouchBtlFlag(int no, int val) {
		CSaveBattleData btl = dq_main.SaveData.BattleData;

		// Slots 0 to 15 are valid. AddBattleResult writes the first-attack total into slot 0 and
		// the critical-hit total into slot 1.
		if ((no < 0) || (16 <= no)) {
			return;
		}
		btl.touch_val_i[no] = val;
	}
	public static int GetTouchBtlFlag(int no) {
		CSaveBattleData btl = dq_main.SaveData.BattleData;

		if ((no < 0) || (16 <= no)) {
			return -1;
		}
		return btl.touch_val_i[no];
	}

	/* type 0 : 死亡数を初期化、1 : 現在のプレイ時間をflag_chk_val_i[0]に格納する */
	public static void BtlScoreFlgChng(int type) {
		// Returns quietly when no save or battle record is loaded.
		if (dq_main.SaveData == null) {
			return;
		}
		CSaveBattleData btl = dq_main.SaveData.BattleData;
		if (btl == null) {
			return;
		}
		if (type == (int)BTLDAT.BTLDAT_RESET_PERSON_DEADCNT) {
			btl.ResetDeadCount();
		}
		if (type == (int)BTLDAT.BTLDAT_PLAYTIME_BEGIN_C19) {
			// Saved play seconds plus those mloop reports for the current session, stored into int
			// slot 0 after an int cast.
			ulong plustime = dq_main.SaveData.PlayTimeSec + mloop.GetPlayTimeSec();
			btl_savedata.SetBtlFlag(BTLSV_FLG_INT, 0, (int)(plustime));
		}
	}

	/* type : SENREKI_SPFUNCTYPE参照
	 * big_flagとtypeが一致する項目を探して加算 */
	public static void AddBtlFlg(int big_flag, int type, int add) {
		// A negative stage adds nothing.
		if (big_flag < 0) {
			return;
		}

		SENREKI_SPECIAL_FUNC_INFO info;
		int i = 0;
		// The scan runs until the sentinel entry and does not stop at the first match, so every
		// entry with this stage and type is updated. Stage 7 lists ESCAPE twice (slots 0 and 9)
		// and ZENMETSU twice (slots 1 and 8), so one escape at stage 7 raises two slots. Stages
		// absent from the table change nothing.
		for (; ; i++) {
			info = g_SENREKI_SPECIAL_FUNC_INFO[i];
			if (info.big_flag < 0) {
				break;
			}

			if (big_flag != info.big_flag) {
				continue;
			}
			if (type != info.type) {
				continue;
			}

			/* ここまで来ていたら加算する */
			int new_val = btl_savedata.GetBtlFlag(BTLSV_FLG_SHT, info.flag_no);
			// The result is held in 0..10000. For example, 9998 + 5 stores 10000, and 3 + (-5)
			// stores 0.
			new_val += add;
			if (new_val < 0) {
				new_val = 0;
			}
			if (10000 < new_val) {
				new_val = 10000;
			}
			btl_savedata.SetBtlFlag(BTLSV_FLG_SHT, info.flag_no, new_val);
		}
	}

	/* デバッグメニュー用、select番目の項目に加算する */
	public static void CtrlDebugBtlFlag(int select, int add) {
		SENREKI_SPECIAL_FUNC_INFO info;
		int i = 0;
		while (true) {
			info = g_SENREKI_SPECIAL_FUNC_INFO[i];
			if (info.big_flag < 0) {
				break;
			}

			// select counts table positions from 0. A negative select, or one past the sentinel,
			// matches no entry and changes nothing.
			if (select == i) {
				int new_val = btl_savedata.GetBtlFlag(BTLSV_FLG_SHT, info.flag_no);
				new_val += add;
				if (new_val < 0) {
					new_val = 0;
				}
				if (10000 < new_val) {
					new_val = 10000;
				}
				btl_savedata.SetBtlFlag(BTLSV_FLG_SHT, info.flag_no, new_val);
				break;
			}

			i++;
		}
	}

	public static int GetSenrekiBigFlagAuto() {
		// Feeds the saved PROGRESS and CHAPUP counters in as prog and chap.
		int prog = dq_main.SaveData.Scenario.GetCounter(CScenario.Counter.PROGRESS);
		int chap = dq_main.SaveData.Scenario.GetCounter(CScenario.Counter.CHAPUP);

		return GetSenrekiBigFlag(prog, chap);
	}


	/* デバッグメニュー用 */
	public static string GetDebugBtlFlagString(string src, int page, int active) {
		return null;
	}
}
