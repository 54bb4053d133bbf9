/// <summary>
/// Records defeated battle characters and turns them into the end-of-round result. Add stores each
/// defeated monster in the first free slot of a 99-entry log, and UpdateStealItem and UpdateTameHit
/// later change entries found by identification. CalcResult reads that log to total experience and
/// gold and pick item drops. It also groups the log into up to 14 summaries and chooses a primary
/// one that sets the defeat message and win type, all written into result_info, which GetResult
/// returns. Initialize empties the log, the summaries and the result, and it must run before a
/// battle's first Add because CalcResult never resets item_cnt.
/// </summary>
public class CBtlResultList : CppClass {
	public const int DEFEAT_INFO_STRNUM = 99;

	protected const int DEFEAT_INFO_SUM_NUM = 14;

	/// <summary>
	/// Summary that CalcResult chooses as primary; it is null when no summary has a positive unit
	/// id.
	/// </summary>
	protected CBtlResultList.DEFEAT_INFO_SUM defeat_info_sum_prim;

	/// <summary>
	/// Defeat log. A slot is free while its unit_id is not positive, and Add always fills the first
	/// free slot, so the used slots form an unbroken prefix.
	/// </summary>
	protected CBtlResultList.DEFEAT_INFO_STR[] defeat_info = mg_memory.NEW_TABLE<CBtlResultList.DEFEAT_INFO_STR>(null, CBtlResultList.DEFEAT_INFO_STRNUM);

	protected CHK_BTLROUND_INFO result_info = new CHK_BTLROUND_INFO();

	protected CBtlResultList.DEFEAT_INFO_SUM[] defeat_info_sum = mg_memory.NEW_TABLE<CBtlResultList.DEFEAT_INFO_SUM>(null, CBtlResultList.DEFEAT_INFO_SUM_NUM);

	protected class DEFEAT_INFO_STR : CppClass {
		public int identification;

		public short unit_id;

		public short first_unit_id;

		public sbyte group_id;

		public short appear_round;

		public byte dead_count;

		public short dead_round;

		public short dead_turn;

		public short action_chara_id;

		public short action_id;

		public bool is_exist_on_encount;

		public bool omiyage_flag;

		public bool omiyage_item_flag;

		public bool is_item_stolen;

		public DEFEAT_MESSAGE defeat_type;

		public uint exp;

		public uint gold;

		public sbyte[] tame_hit_lv = new sbyte[4];

		public DEFEAT_INFO_STR() {
		}
	}

	protected class DEFEAT_INFO_SUM : CppClass {
		public short unit_id;

		public sbyte group_id;

		public DEFEAT_MESSAGE defeat_type;

		public bool is_exist_on_encount;

		public bool omiyage_flag;

		public short defeat_unit_num;

		public DEFEAT_INFO_SUM() {
		}
	}

	public CBtlResultList() {
	}

	public bool Add(BTL_CHARA_INFO chara_info, ACTION_LIST_E cause_action_id, BTL_CHARA_INFO caused_by) {
		if (!chara_info) {
			return false;
		}
		// The character is marked dead with the current round and turn even when it is not a
		// monster and is not logged.
		int cur_round = dq_battle_cond.GetCurrentBattleRound();
		int currentTurnCnt = btl_playdata.GetCurrentTurnCnt();
		chara_info.had_been_dead = true;
		chara_info.dead_round = cur_round;
		chara_info.dead_turn = (short)currentTurnCnt;

		if (chara_info.IsSide() != GROUP_ABSID.MONSTER) {
			return false;
		}

		BTL_MONSTER_PARAM monsterParam = dq_battle_data.btlMonsterParam.GetMonsterParam(chara_info.unit_id);
		ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(cause_action_id);
		// Falls back to the data of ACTION_LIST_E.NULL when the causing action has none, so the
		// flag and message below always come from some action.
		if (!actionDataPtr) {
			actionDataPtr = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.NULL);
		}
		bool omiyage = false;
		// Bit value 2 of the action's misc flags marks a defeat that yields rewards; omiyage_item
		// always equals omiyage at this point.
		if ((actionDataPtr.misc_flags & 2u) != 0u) {
			omiyage = true;
		}

		bool omiyage_item = false;
		if (omiyage) {
			omiyage_item = true;
		}
		DEFEAT_MESSAGE defeatMessage = actionDataPtr.defeatMessage;
		// A monster whose parameters set absolutelyOmiyage always yields rewards and uses the DEAD
		// message, whatever the action says.
		if (monsterParam && monsterParam.absolutelyOmiyage != 0) {
			omiyage = true;
			omiyage_item = true;
			defeatMessage = DEFEAT_MESSAGE.DEAD;
		}

		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
			CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
			// Takes the first free slot. When all 99 slots are used, the defeat is not recorded
			// and Add returns false.
			if (defeat_INFO_STR.unit_id <= 0) {
				defeat_INFO_STR.unit_id = (short)chara_info.unit_id;
				defeat_INFO_STR.first_unit_id = (short)chara_info.first_unit_id;
				defeat_INFO_STR.group_id = (sbyte)chara_info.group_id;
				defeat_INFO_STR.identification = chara_info.identification;
				defeat_INFO_STR.appear_round = (short)chara_info.appear_round;
				defeat_INFO_STR.dead_count = 1;
				defeat_INFO_STR.dead_round = (short)cur_round;
				defeat_INFO_STR.dead_turn = (short)currentTurnCnt;
				// Stores the acting character's scene id, or the defeated character's own id when
				// no cause is given.
				if (caused_by) {
					defeat_INFO_STR.action_chara_id = caused_by.scene_id;
				} else {
					defeat_INFO_STR.action_chara_id = chara_info.scene_id;
				}
				defeat_INFO_STR.action_id = (short)cause_action_id;
				defeat_INFO_STR.omiyage_flag = omiyage;
				defeat_INFO_STR.omiyage_item_flag = omiyage_item;
				defeat_INFO_STR.is_item_stolen = chara_info.ai_params.is_stole_item;
				defeat_INFO_STR.defeat_type = defeatMessage;
				// Experience, gold and tame hit levels are copied only for rewarding defeats of
				// monsters that have parameters. CalcResult adds exp and gold only for entries
				// with omiyage_item_flag set.
				if (monsterParam && omiyage) {
					defeat_INFO_STR.exp = (uint)chara_info.sts_param.exp;
					defeat_INFO_STR.gold = (uint)chara_info.sts_param.gold;
					for (int j = 0; j < 4; j++) {
						defeat_INFO_STR.tame_hit_lv[j] = chara_info.tame_hit_lv[j];
					}
				} else {
					defeat_INFO_STR.exp = 0u;
					defeat_INFO_STR.gold = 0u;
				}
				// True only for monsters present from round 0, that is, from the encounter;
				// CalcResult rolls item drops only for these.
				defeat_INFO_STR.is_exist_on_encount = (chara_info.appear_round == 0 && 1 != 0);
				return true;
			}
		}
		return false;
	}

	public void UpdateStealItem(BTL_CHARA_INFO chara_info) {
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
			CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
			// Only the first entry with this identification is marked.
			if (defeat_INFO_STR.identification == chara_info.identification) {
				defeat_INFO_STR.is_item_stolen = true;
				break;
			}
		}
	}

	public int GetDefeatedCount() {
		// Counts the used prefix of the log and stops at the first free slot by pushing i past the
		// end.
		int count = 0;
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
			CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
			if (defeat_INFO_STR.unit_id > 0) {
				count++;
			} else {
				i = CBtlResultList.DEFEAT_INFO_STRNUM;
			}
		}
		return count;
	}

	public void UpdateTameHit(BTL_CHARA_INFO inf, int cid, int tame_level) {
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
			CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
			// Unlike UpdateStealItem, this updates every entry with the identification. cid
			// indexes the four tame_hit_lv levels, so it must be 0 to 3.
			if (defeat_INFO_STR.identification == inf.identification) {
				defeat_INFO_STR.tame_hit_lv[cid] = (sbyte)tame_level;
			}
		}
	}

	public bool CalcResult(BTL_ROUND_RESULT result) {
		// round_info and result_info name the same object, so every write through either one goes
		// into the result that GetResult returns.
		CHK_BTLROUND_INFO round_info = this.result_info;
		round_info.result = result;
		this.result_info.defeat_p_unit_id = -1;
		this.result_info.defeat_p_unit_num = 0;
		this.result_info.defeat_p_unit_num2 = 0;
		this.result_info.defeat_unit_types = 0;
		round_info.exp = 0;
		round_info.gold = 0;
		// Resets the result fields except item_cnt, which only Initialize clears, so items added
		// by an earlier call stay counted.
		for (int i = 0; i < 8; i++) {
			this.result_info.defeat_unit_id[i] = -1;
			this.result_info.defeat_unit_num[i] = 0;
		}
		for (int i = 0; i < 4; i++) {
			round_info.unit_id[i] = -1;
			round_info.item[i] = -1;
		}
		bool[] group_item_done = new bool[4];
		for (int i = 0; i < 4; i++) {
			group_item_done[i] = false;
		}

		// Rewards are collected only for a win outside battle load; otherwise exp and gold stay 0.
		bool give_rewards = false;
		if (round_info.result == BTL_ROUND_RESULT.WIN) {
			give_rewards = true;
		}
		if (dq_battle_cond.btlConditionMan.IsInBattleLoad()) {
			give_rewards = false;
		}
		
		if (give_rewards) {
			round_info.exp = 0;
			round_info.gold = 0;
			for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
				CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
				if (defeat_INFO_STR.unit_id >= 0) {
					if (defeat_INFO_STR.omiyage_item_flag) {
						round_info.exp += (int)defeat_INFO_STR.exp;
						round_info.gold += (int)defeat_INFO_STR.gold;
						for (int j = 0; j < 4; j++) {
							dq_battle.btlChrMan.GetCharaInfoPtrScene(j);
						}
						BTL_MONSTER_PARAM monsterParam = dq_battle_data.btlMonsterParam.GetMonsterParam(defeat_INFO_STR.unit_id);
						// Bit value 2 of the monster's series adds its experience to a saved
						// battle score.
						if (monsterParam && (monsterParam.series & 2) != 0) {
							dq_main.SaveData.BattleData.AddBtlScoreNum(0, (int)defeat_INFO_STR.exp);
						}
						// group_id minus 2 indexes the four per-group flags, so each group is
						// checked for an item at most once. For example, group_id 3 uses flag 1.
						int group_idx = (defeat_INFO_STR.group_id - 2);
						if (!group_item_done[group_idx] && defeat_INFO_STR.is_exist_on_encount) {
							group_item_done[group_idx] = true;
							bool special_item_given = false;
							// A MONSTER_EX unit whose special item is not yet saved gives that
							// item and records it. The normal drop roll, with 100 passed to
							// JudgeDropItem, runs only when no special item was given.
							if (btl_chrinfo.get_unit_category(defeat_INFO_STR.unit_id) == UNIT_CATEGORY.MONSTER_EX && !dq_main.SaveData.CheckSpecialItem(defeat_INFO_STR.unit_id)) {
								MONSTER_TEAM_INFO_EX battleMonsterTeamInfoEx = dq_battle_data.btlMonsterTeamInfoEx.GetBattleMonsterTeamInfoEx(defeat_INFO_STR.unit_id);
								if (battleMonsterTeamInfoEx) {
									special_item_given = true;
									round_info.item[round_info.item_cnt] = battleMonsterTeamInfoEx.GetSpecialItemID();
									round_info.unit_id[round_info.item_cnt] = defeat_INFO_STR.unit_id;
									round_info.item_cnt++;
									dq_main.SaveData.AddSpecialItem(defeat_INFO_STR.unit_id, true);
								}
							}
							if (!special_item_given && defeat_INFO_STR.is_exist_on_encount) {
								int drop_item_id = dq_battle.monsterAI.JudgeDropItem(defeat_INFO_STR.unit_id, 100, BattleDebug.DropItemConfig);
								if (drop_item_id > 0) {
									round_info.item[round_info.item_cnt] = drop_item_id;
									round_info.unit_id[round_info.item_cnt] = defeat_INFO_STR.unit_id;
									round_info.item_cnt++;
								}
							}
						}
					}
				}
			}
		}
		// Rebuilds the summaries from scratch on each call.
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_SUM_NUM; i++) {
			CBtlResultList.DEFEAT_INFO_SUM defeat_INFO_SUM = this.defeat_info_sum[i];
			defeat_INFO_SUM.unit_id = -1;
			defeat_INFO_SUM.group_id = -1;
			defeat_INFO_SUM.defeat_type = DEFEAT_MESSAGE.UNKNOWN;
			defeat_INFO_SUM.is_exist_on_encount = false;
			defeat_INFO_SUM.omiyage_flag = false;
			defeat_INFO_SUM.defeat_unit_num = 0;
		}
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
			CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
			if (defeat_INFO_STR.unit_id >= 0) {
				CBtlResultList.DEFEAT_INFO_SUM match_sum = null;
				// Matching runs before the free-slot check. An entry joins an earlier summary with
				// the same first_unit_id, group_id and defeat_type, or else opens the first free
				// summary. When all 14 are used and none matches, the entry is left out.
				for (int j = 0; j < CBtlResultList.DEFEAT_INFO_SUM_NUM; j++) {
					CBtlResultList.DEFEAT_INFO_SUM slot_sum = this.defeat_info_sum[j];
					if (slot_sum.unit_id == defeat_INFO_STR.first_unit_id && slot_sum.group_id == defeat_INFO_STR.group_id && slot_sum.defeat_type == defeat_INFO_STR.defeat_type) {
						match_sum = slot_sum;
						match_sum.defeat_unit_num += 1;
						break;
					}
					if (slot_sum.unit_id < 0) {
						match_sum = slot_sum;
						match_sum.unit_id = defeat_INFO_STR.first_unit_id;
						match_sum.group_id = defeat_INFO_STR.group_id;
						match_sum.defeat_type = defeat_INFO_STR.defeat_type;
						match_sum.defeat_unit_num = 1;
						break;
					}
				}
				// A summary counts as present at the encounter, or as rewarding, if any one of its
				// entries is.
				if (match_sum) {
					if (defeat_INFO_STR.is_exist_on_encount) {
						match_sum.is_exist_on_encount = true;
					}
					if (defeat_INFO_STR.omiyage_flag) {
						match_sum.omiyage_flag = true;
					}
				}
			}
		}
		this.defeat_info_sum_prim = null;
		// The primary summary has the lowest defeat_type; ties go to the larger defeat count, then
		// to the earlier slot. For example, a type-1 summary with 3 units and a type-0 summary
		// with 1 unit give the type-0 summary.
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_SUM_NUM; i++) {
			CBtlResultList.DEFEAT_INFO_SUM sum = this.defeat_info_sum[i];
			if (sum.unit_id > 0) {
				if (!this.defeat_info_sum_prim) {
					this.defeat_info_sum_prim = sum;
				} else if (this.defeat_info_sum_prim.defeat_type > sum.defeat_type) {
					this.defeat_info_sum_prim = sum;
				} else if (this.defeat_info_sum_prim.defeat_type == sum.defeat_type && this.defeat_info_sum_prim.defeat_unit_num < sum.defeat_unit_num) {
					this.defeat_info_sum_prim = sum;
				}
			}
		}
		if (this.defeat_info_sum_prim) {
			round_info.defeat_p_unit_id = this.defeat_info_sum_prim.unit_id;
		}
		if (this.defeat_info_sum_prim) {
			// defeat_p_unit_num totals the summaries that share the primary's type and unit id,
			// which can differ by group; defeat_p_unit_num2 totals all summaries of that type.
			for (int i = 0; i < CBtlResultList.DEFEAT_INFO_SUM_NUM; i++) {
				CBtlResultList.DEFEAT_INFO_SUM sum = this.defeat_info_sum[i];
				if (this.defeat_info_sum_prim.defeat_type == sum.defeat_type) {
					if (round_info.defeat_p_unit_id == sum.unit_id) {
						this.result_info.defeat_p_unit_num += sum.defeat_unit_num;
					}
					this.result_info.defeat_p_unit_num2 += sum.defeat_unit_num;
				}
			}
		}
		// Builds the per-unit list of DEAD summaries and merges summaries of the same unit from
		// different groups. defeat_unit_types counts distinct units and is also the next free
		// index of the eight.
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_SUM_NUM; i++) {
			CBtlResultList.DEFEAT_INFO_SUM sum = this.defeat_info_sum[i];
			if (sum.unit_id > 0) {
				if (sum.defeat_type == DEFEAT_MESSAGE.DEAD) {
					bool merged = false;
					for (int j = 0; j < 8; j++) {
						if (round_info.defeat_unit_id[j] == sum.unit_id) {
							merged = true;
							round_info.defeat_unit_num[j] += sum.defeat_unit_num;
							break;
						}
					}
					if (!merged) {
						int defeat_unit_types = this.result_info.defeat_unit_types;
						this.result_info.defeat_unit_types = defeat_unit_types + 1;
						round_info.defeat_unit_id[defeat_unit_types] = sum.unit_id;
						round_info.defeat_unit_num[defeat_unit_types] = sum.defeat_unit_num;
					}
				}
			}
		}
		// A win takes the primary summary's message. It is NORMAL only when that message is DEAD,
		// and NOTBTL when there is no primary. Any other result is DEAD and NORMAL.
		if (round_info.result == BTL_ROUND_RESULT.WIN) {
			round_info.defeat_type = DEFEAT_MESSAGE.DEAD;
			round_info.result_type = BTL_ROUND_WIN_TYPE.NOTBTL;
			if (this.defeat_info_sum_prim) {
				round_info.defeat_type = this.defeat_info_sum_prim.defeat_type;
				if (this.defeat_info_sum_prim.defeat_type == DEFEAT_MESSAGE.DEAD) {
					round_info.result_type = BTL_ROUND_WIN_TYPE.NORMAL;
				}
			}
		} else {
			round_info.defeat_type = DEFEAT_MESSAGE.DEAD;
			round_info.result_type = BTL_ROUND_WIN_TYPE.NORMAL;
		}
		// At genki outside battle load, an escape or loss always doubles and sets genki_count,
		// while a win doubles only when exp or gold is positive. For example, exp 120 and gold 40
		// become 240 and 80.
		bool genki_double = false;
		if (BattleUtility.IsAtGenki() && !dq_battle_cond.btlConditionMan.IsInBattleLoad()) {
			if (round_info.result == BTL_ROUND_RESULT.ESCAPE || round_info.result == BTL_ROUND_RESULT.LOSE) {
				genki_double = true;
			} else {
				genki_double = (round_info.exp > 0 || round_info.gold > 0);
			}
		}
		if (genki_double) {
			round_info.exp *= 2;
			round_info.gold *= 2;
			round_info.genki_count = BattleUtility.GetGenkiCount();
		} else {
			round_info.genki_count = 0;
		}
		return true;
	}

	public CHK_BTLROUND_INFO GetResult() {
		return this.result_info;
	}

	public void SetResultCode(BTL_ROUND_RESULT result) {
		this.result_info.result = result;
	}

	public BTL_ROUND_RESULT GetResultCode() {
		return this.result_info.result;
	}

	/// <summary>
	/// Returns false when an entry whose item was stolen died in the given round and turn. The scan
	/// stops at the first free slot, since used slots are contiguous.
	/// </summary>
	public bool IsEnableDropItemCheck(int _round, int _turn) {
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
			CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
			if (defeat_INFO_STR.unit_id <= 0) {
				return true;
			}
			if (defeat_INFO_STR.is_item_stolen) {
				if (defeat_INFO_STR.dead_round == _round) {
					if (defeat_INFO_STR.dead_turn == _turn) {
						return false;
					}
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Resets every log entry, summary and result field to its empty value. Ids are set to -1, so
	/// Add treats each slot as free and CalcResult skips it.
	/// </summary>
	public void Initialize() {
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_STRNUM; i++) {
			CBtlResultList.DEFEAT_INFO_STR defeat_INFO_STR = this.defeat_info[i];
			defeat_INFO_STR.unit_id = -1;
			defeat_INFO_STR.group_id = -1;
			defeat_INFO_STR.is_exist_on_encount = false;
			defeat_INFO_STR.identification = -1;
			defeat_INFO_STR.appear_round = -1;
			defeat_INFO_STR.dead_count = 0;
			defeat_INFO_STR.dead_round = -1;
			defeat_INFO_STR.dead_turn = -1;
			defeat_INFO_STR.action_chara_id = -1;
			defeat_INFO_STR.action_id = -1;
			defeat_INFO_STR.omiyage_flag = false;
			defeat_INFO_STR.omiyage_item_flag = false;
			defeat_INFO_STR.is_item_stolen = false;
			defeat_INFO_STR.defeat_type = DEFEAT_MESSAGE.DEAD;
			defeat_INFO_STR.exp = 0u;
			defeat_INFO_STR.gold = 0u;
			for (int j = 0; j < 4; j++) {
				defeat_INFO_STR.tame_hit_lv[j] = 0;
			}
		}
		for (int i = 0; i < CBtlResultList.DEFEAT_INFO_SUM_NUM; i++) {
			CBtlResultList.DEFEAT_INFO_SUM defeat_INFO_SUM = this.defeat_info_sum[i];
			defeat_INFO_SUM.unit_id = -1;
			defeat_INFO_SUM.group_id = -1;
			defeat_INFO_SUM.is_exist_on_encount = false;
			defeat_INFO_SUM.defeat_type = DEFEAT_MESSAGE.DEAD;
			defeat_INFO_SUM.defeat_unit_num = 0;
		}
		this.result_info.result = BTL_ROUND_RESULT.NONE;
		this.result_info.defeat_p_unit_id = -1;
		this.result_info.defeat_p_unit_num = 0;
		this.result_info.defeat_p_unit_num2 = 0;
		this.result_info.defeat_unit_types = 0;
		this.result_info.exp = 0;
		this.result_info.gold = 0;
		for (int i = 0; i < 8; i++) {
			this.result_info.defeat_unit_id[i] = -1;
			this.result_info.defeat_unit_num[i] = 0;
		}
		this.result_info.item_cnt = 0;
		for (int i = 0; i < 4; i++) {
			this.result_info.unit_id[i] = -1;
			this.result_info.item[i] = -1;
		}
	}
}
