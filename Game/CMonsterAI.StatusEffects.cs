public partial class CMonsterAI : CppClass
{
	/// <summary>
	/// Resolves both ids to table rows and may swap the subeffect for a scene- or unit-dependent
	/// variant. It then drops sub rows that don't belong to the resolved effect or status and
	/// writes the status and substatus rows to the ref outputs. It returns false when the
	/// subeffect's scene bits forbid the target's scene, or when the target already holds an equal
	/// or stronger substatus of the same type; otherwise it returns true.
	/// </summary>
	public bool judgeEffect(BTL_CHARA_INFO pCharInfo, ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id, ref ACTION_STATUS ret_action_status, ref ACTION_SUBSTATUS ret_action_substatus)
	{
		bool result = true;
		// Either lookup may return null; the checks below treat a missing row as "no sub-effect"
		// rather than failing.
		ACTION_EFFECT actionEffectDataPtr = this.getActionEffectDataPtr(action_effect_id);
		ACTION_SUBEFFECT actionSubEffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
		ACTION_STATUS actionStatusDataPtr = null;
		ACTION_SUBSTATUS actionSubStatusDataPtr = null;
		if (actionEffectDataPtr != null)
		{
			actionStatusDataPtr = this.getActionStatusDataPtr(actionEffectDataPtr.action_status_id);
		}
		if (actionSubEffectDataPtr != null)
		{
			ACTION_SUBSTATUS_E actionSubStatusE = actionSubEffectDataPtr.action_substatus_id;
			ACTION_SUBEFFECT_E action_subEffect_E = actionSubEffectDataPtr.action_subeffect_id;
			// Remap rules: ODOROKI becomes ODOROKI2 for HERO units and ODOROKI3 for any other
			// category. AI_NO_MONOGATARI stays as is in scenes 0 and 3, becomes WARAI in scene 1
			// and UTTORI2 in every other scene. With no character both ids are kept.
			if (action_subEffect_E != ACTION_SUBEFFECT_E.ODOROKI)
			{
				if (action_subEffect_E == ACTION_SUBEFFECT_E.AI_NO_MONOGATARI)
				{
					if (pCharInfo != null)
					{
						switch (pCharInfo.scene_id)
						{
						case 0:
						case 3:
							break;
						case 1:
							action_subeffect_id = ACTION_SUBEFFECT_E.WARAI;
							actionSubStatusE = ACTION_SUBSTATUS_E.WARAI;
							break;
						default:
							action_subeffect_id = ACTION_SUBEFFECT_E.UTTORI2;
							actionSubStatusE = ACTION_SUBSTATUS_E.UTTORI2;
							break;
						}
						// Re-fetched so the effect-id and subeffect_type checks below use the
						// replacement row; in scenes 0 and 3 this reloads the same row.
						actionSubEffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
					}
				}
			}
			else if (pCharInfo != null)
			{
				if (pCharInfo.GetUnitCategory() == UNIT_CATEGORY.HERO)
				{
					action_subeffect_id = ACTION_SUBEFFECT_E.ODOROKI2;
					actionSubStatusE = ACTION_SUBSTATUS_E.ODOROKI2;
				}
				else
				{
					action_subeffect_id = ACTION_SUBEFFECT_E.ODOROKI3;
					actionSubStatusE = ACTION_SUBSTATUS_E.ODOROKI3;
				}
				actionSubEffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
			}
			// Uses the remapped substatus id when a remap happened, otherwise the id stored on the
			// original subeffect row.
			actionSubStatusDataPtr = this.getActionSubStatusDataPtr(actionSubStatusE);
		}
		// A subeffect counts only when it belongs to the same effect as the main row. If it
		// doesn't, or either row is missing, both sub rows are dropped and the caller gets a
		// status alone.
		if (actionEffectDataPtr != null && actionSubEffectDataPtr != null)
		{
			if (actionEffectDataPtr.action_effect_id != actionSubEffectDataPtr.action_effect_id)
			{
				actionSubEffectDataPtr = null;
				actionSubStatusDataPtr = null;
			}
		}
		else
		{
			actionSubEffectDataPtr = null;
			actionSubStatusDataPtr = null;
		}
		// The substatus must share the status row's substatus type. Without a status row it is
		// dropped too, so a substatus is never returned on its own.
		if (actionStatusDataPtr != null && actionSubStatusDataPtr != null)
		{
			if (actionStatusDataPtr.action_substatustype_id != actionSubStatusDataPtr.action_substatustype_id)
			{
				actionSubStatusDataPtr = null;
			}
		}
		else
		{
			actionSubStatusDataPtr = null;
		}
		// The outputs are written before the permission checks, so a caller receives the rows even
		// when the result is false.
		ret_action_status = actionStatusDataPtr;
		ret_action_substatus = actionSubStatusDataPtr;
		if (pCharInfo != null && actionSubEffectDataPtr != null)
		{
			// Bit 1 of subeffect_type blocks scene 0 and bit 2 blocks every other scene; with both
			// bits set the effect is refused in every scene.
			if ((actionSubEffectDataPtr.subeffect_type & 1) != 0 && pCharInfo.scene_id == 0)
			{
				result = false;
			}
			if ((actionSubEffectDataPtr.subeffect_type & 2) != 0 && pCharInfo.scene_id != 0)
			{
				result = false;
			}
		}
		if (pCharInfo != null && actionSubStatusDataPtr != null)
		{
			// Each substatus type has one slot holding the current id. For example, an existing
			// priority of 5 against a new 3 refuses, an equal priority with the same id refuses,
			// and an equal priority with a different id or a lower existing priority is allowed.
			ACTION_SUBSTATUS_E actionSubStatusE = pCharInfo.ai_params.substatus[(int)actionSubStatusDataPtr.action_substatustype_id];
			if (actionSubStatusE > ACTION_SUBSTATUS_E.NULL)
			{
				ACTION_SUBSTATUS actionSubStatusDataPtr2 = this.getActionSubStatusDataPtr(actionSubStatusE);
				if (actionSubStatusDataPtr2.priority > actionSubStatusDataPtr.priority)
				{
					result = false;
				}
				else if (actionSubStatusDataPtr2.priority == actionSubStatusDataPtr.priority && actionSubStatusDataPtr.action_substatus_id == actionSubStatusE)
				{
					result = false;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Looks up the action's effect and subeffect types and defers to the id overload. An unknown
	/// action or a missing row yields true and leaves the ref outputs untouched.
	/// </summary>
	public bool judgeEffect(BTL_CHARA_INFO pCharInfo, ACTION_LIST_E action_id, ref ACTION_STATUS ret_action_status, ref ACTION_SUBSTATUS ret_action_substatus)
	{
		ACTION_DATA actionDataPtr = this.getActionDataPtr(action_id);
		if (actionDataPtr != null)
		{
			ACTION_EFFECT actionEffectDataPtr = this.getActionEffectDataPtr(actionDataPtr.effectType);
			ACTION_SUBEFFECT actionSubEffectDataPtr = this.getActionSubEffectDataPtr(actionDataPtr.subEffectType);
			if (actionEffectDataPtr != null && actionSubEffectDataPtr != null)
			{
				return this.judgeEffect(pCharInfo, actionEffectDataPtr.action_effect_id, actionSubEffectDataPtr.action_subeffect_id, ref ret_action_status, ref ret_action_substatus);
			}
		}
		return true;
	}

	/// <summary>
	/// Compares only the bits selected by the table entry's mask against its condition. For
	/// example, with mask 0b110 and condition 0b010, a state of 0b011 gives true and 0b111 gives
	/// false.
	/// </summary>
	public bool judgeStatusOn(BTL_CHARA_INFO pCharInfo, int iStatus)
	{
		SET_STATUS_FLAGS set_STATUS_FLAGS = dq_monster_ai.g_aStatusFlags[iStatus];
		long state = pCharInfo.GetState();
		return (state & set_STATUS_FLAGS.mask) == set_STATUS_FLAGS.condition;
	}

	/// <summary>
	/// Both rows must exist, judgeEffect must allow the change, and the effect's status must
	/// currently meet its flag condition. Evaluation short-circuits in that order, so the ref
	/// outputs are filled only when both rows exist.
	/// </summary>
	public bool statIsPossibleChg(BTL_CHARA_INFO pCharInfo, ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id, ref ACTION_STATUS ret_action_status, ref ACTION_SUBSTATUS ret_action_substatus)
	{
		ACTION_EFFECT actionEffectDataPtr = this.getActionEffectDataPtr(action_effect_id);
		ACTION_SUBEFFECT actionSubEffectDataPtr = this.getActionSubEffectDataPtr(action_subeffect_id);
		return actionEffectDataPtr != null && actionSubEffectDataPtr != null && this.judgeEffect(pCharInfo, actionEffectDataPtr.action_effect_id, actionSubEffectDataPtr.action_subeffect_id, ref ret_action_status, ref ret_action_substatus) && this.judgeStatusOn(pCharInfo, (int)actionEffectDataPtr.action_status_id);
	}

	/// <summary>
	/// The flag condition is checked first and the action can only veto. A NULL or unknown action
	/// leaves the result decided by the flag condition alone and leaves the outputs unset.
	/// </summary>
	public bool statIsPossibleChg(BTL_CHARA_INFO pCharInfo, int iStatus, ACTION_LIST_E actionID, ref ACTION_STATUS ret_action_status, ref ACTION_SUBSTATUS ret_action_substatus)
	{
		bool result = false;
		if (this.judgeStatusOn(pCharInfo, iStatus))
		{
			result = true;
			if (actionID > ACTION_LIST_E.NULL)
			{
				ACTION_DATA actionDataPtr = this.getActionDataPtr(actionID);
				if (actionDataPtr != null)
				{
					ACTION_EFFECT actionEffectDataPtr = this.getActionEffectDataPtr(actionDataPtr.effectType);
					ACTION_SUBEFFECT actionSubEffectDataPtr = this.getActionSubEffectDataPtr(actionDataPtr.subEffectType);
					if (actionEffectDataPtr != null && actionSubEffectDataPtr != null && !this.judgeEffect(pCharInfo, actionEffectDataPtr.action_effect_id, actionSubEffectDataPtr.action_subeffect_id, ref ret_action_status, ref ret_action_substatus))
					{
						result = false;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Computes a duration, applies the table's off and on bits, and stores the countdown,
	/// substatus, cause and source. It then runs the stat hooks. With is_test set, nothing on the
	/// character changes and only the outputs report the would-be result. The return is false only
	/// for a null character.
	/// </summary>
	public bool statTurnOn(BTL_CHARA_INFO pCharInfo, int iStatus, ACTION_LIST_E actionID, BTL_CHARA_INFO actionChara, STATUS_EFFECT_TYPE status_effect_type, ACTION_STATUS action_status, ACTION_SUBSTATUS action_substatus, bool is_test, ref long result_status, ref ACTION_SUBSTATUS_E result_substatus)
	{
		if (pCharInfo == null)
		{
			return false;
		}
		int turn_min = 0;
		int turn_max = 0;
		// With no row supplied, iStatus is cast directly to a status id, so status indices and
		// ACTION_STATUS_E values share one numbering.
		if (action_status == null)
		{
			action_status = this.getActionStatusDataPtr((ACTION_STATUS_E)iStatus);
		}
		if (action_status != null && action_status.action_status_id > ACTION_STATUS_E.NULL)
		{
			turn_min = action_status.turn_count_min;
			turn_max = action_status.turn_count_max;
		}
		// A valid substatus replaces the status durations entirely; the two are not combined.
		if (action_substatus != null && action_substatus.action_substatus_id > ACTION_SUBSTATUS_E.NULL)
		{
			turn_min = action_substatus.turn_count_min;
			turn_max = action_substatus.turn_count_max;
		}
		int turns = turn_min;
		int turn_range = turn_max - turn_min;
		if (turn_range < 0)
		{
			turn_range = 0;
		}
		if (turn_range > 0)
		{
			// Adds a random 0..turn_range turns, so min 2 and max 4 gives 2, 3 or 4 turns. When max is
			// below min, the minimum is used unchanged.
			turns += Conversion.rand() % (turn_range + 1);
		}
		// When target and actor are the same, NORMAL adds one turn, REFLECT adds one except for
		// statuses 3, 4 and 18, and SELF adds none. For example, a self-applied NORMAL status
		// rolled at 2 lasts 3. A zero duration is never extended.
		if (turns > 0 && pCharInfo == actionChara)
		{
			switch (status_effect_type)
			{
			case STATUS_EFFECT_TYPE.NORMAL:
				turns++;
				break;
			case STATUS_EFFECT_TYPE.REFLECT:
				if (iStatus != 3 && iStatus != 4 && iStatus != 18)
				{
					turns++;
				}
				break;
			case STATUS_EFFECT_TYPE.SELF:
				break;
			}
		}
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;
		SET_STATUS_FLAGS set_flags = dq_monster_ai.g_aStatusFlags[iStatus];
		long status_flag = ai_params.status_flag;
		long new_status_flag = status_flag;
		// Off bits are cleared before on bits are set, so a bit present in both masks ends up set.
		new_status_flag &= ~set_flags.off;
		new_status_flag |= set_flags.on;
		if (!is_test)
		{
			ai_params.status_flag = new_status_flag;
			// Stored negated so that statRecover's increments count up toward zero; a 3-turn
			// status goes -3, -2, -1, 0.
			ai_params.status_timer[iStatus] = -turns;
		}
		ACTION_SUBSTATUS_E actionSubStatusE = ACTION_SUBSTATUS_E.NULL;
		// The slot is written only with a valid type and id. Otherwise the slot keeps its earlier
		// value and result_substatus reports NULL.
		if (action_substatus != null && action_substatus.action_substatustype_id > ACTION_SUBSTATUSTYPE_E.NULL && action_substatus.action_substatus_id > ACTION_SUBSTATUS_E.NULL)
		{
			actionSubStatusE = action_substatus.action_substatus_id;
			if (!is_test)
			{
				ai_params.substatus[(int)action_substatus.action_substatustype_id] = actionSubStatusE;
			}
		}
		if (!is_test)
		{
			ai_params.cause_stat_chg[iStatus] = actionID;
			ai_params.stat_chg_by[iStatus] = actionChara;
			// Each hook fires only when the applied entry contains its particular bit. The on mask
			// triggers the defence calculation, and the off mask triggers the recover and reset
			// calls.
			if ((set_flags.on & 137438953472L) != 0)
			{
				pCharInfo.CalcDefence();
			}
			if ((set_flags.off & 8388608L) != 0)
			{
				pCharInfo.RecoverDefense();
			}
			if ((set_flags.off & 16777216L) != 0)
			{
				pCharInfo.RecoverAgility();
			}
			if ((set_flags.off & 4096L) != 0)
			{
				pCharInfo.ResetTameLevel();
			}
			// Receives the flags as they were before this change, while ai_params already holds
			// the new value.
			pCharInfo.AdjustStatusAll(status_flag, false, false, false);
		}
		result_status = new_status_flag;
		result_substatus = actionSubStatusE;
		return true;
	}

	/// <summary>
	/// Applies the status for real with NORMAL handling, skipping any possibility check. The status
	/// row is looked up from iStatus and no substatus is used.
	/// </summary>
	public bool statTurnOn(BTL_CHARA_INFO pCharInfo, int iStatus, ACTION_LIST_E actionID, BTL_CHARA_INFO actionChara, STATUS_EFFECT_TYPE status_effect_type)
	{
		long result_status = 0L;
		ACTION_SUBSTATUS_E actionSubStatusE = ACTION_SUBSTATUS_E.NULL;
		return this.statTurnOn(pCharInfo, iStatus, actionID, actionChara, status_effect_type, null, null, false, ref result_status, ref actionSubStatusE);
	}

	/// <summary>
	/// Gated by the effect-based check; the status index comes from the resolved status row. It
	/// returns false, with the outputs untouched, when the check fails or yields no status row.
	/// </summary>
	public bool statTurnOn(BTL_CHARA_INFO pCharInfo, ACTION_LIST_E actionID, ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id, BTL_CHARA_INFO actionChara, STATUS_EFFECT_TYPE status_effect_type, bool is_test, ref long result_status, ref ACTION_SUBSTATUS_E result_substatus)
	{
		bool result = false;
		ACTION_STATUS action_status = null;
		ACTION_SUBSTATUS action_substatus = null;
		if (this.statIsPossibleChg(pCharInfo, action_effect_id, action_subeffect_id, ref action_status, ref action_substatus) && action_status != null)
		{
			result = this.statTurnOn(pCharInfo, (int)action_status.action_status_id, actionID, actionChara, status_effect_type, action_status, action_substatus, is_test, ref result_status, ref result_substatus);
		}
		return result;
	}

	public bool statTurnOn(BTL_CHARA_INFO pCharInfo, ACTION_LIST_E actionID, ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id, BTL_CHARA_INFO actionChara)
	{
		long result_status = 0L;
		ACTION_SUBSTATUS_E actionSubStatusE = ACTION_SUBSTATUS_E.NULL;
		return this.statTurnOn(pCharInfo, actionID, action_effect_id, action_subeffect_id, actionChara, STATUS_EFFECT_TYPE.NORMAL, false, ref result_status, ref actionSubStatusE);
	}

	public bool statTurnOn(BTL_CHARA_INFO pCharInfo, ACTION_LIST_E actionID, ACTION_EFFECT_E action_effect_id, ACTION_SUBEFFECT_E action_subeffect_id, BTL_CHARA_INFO actionChara, STATUS_EFFECT_TYPE status_effect)
	{
		long result_status = 0L;
		ACTION_SUBSTATUS_E actionSubStatusE = ACTION_SUBSTATUS_E.NULL;
		return this.statTurnOn(pCharInfo, actionID, action_effect_id, action_subeffect_id, actionChara, status_effect, false, ref result_status, ref actionSubStatusE);
	}

	/// <summary>
	/// Gated by the flag condition and the optional action veto. action_status may still be null
	/// here, in which case the inner overload looks it up by index.
	/// </summary>
	public bool statTurnOn(BTL_CHARA_INFO pCharInfo, int iStatus, ACTION_LIST_E actionID, BTL_CHARA_INFO actionChara, STATUS_EFFECT_TYPE status_effect_type, bool is_test, ref long result_status, ref ACTION_SUBSTATUS_E result_substatus)
	{
		bool result = false;
		ACTION_STATUS action_status = null;
		ACTION_SUBSTATUS action_substatus = null;
		if (this.statIsPossibleChg(pCharInfo, iStatus, actionID, ref action_status, ref action_substatus))
		{
			result = this.statTurnOn(pCharInfo, iStatus, actionID, actionChara, status_effect_type, action_status, action_substatus, is_test, ref result_status, ref result_substatus);
		}
		return result;
	}

	public bool statTurnOn(BTL_CHARA_INFO pCharInfo, int iStatus, ACTION_LIST_E actionID, BTL_CHARA_INFO actionChara)
	{
		long result_status = 0L;
		ACTION_SUBSTATUS_E actionSubStatusE = ACTION_SUBSTATUS_E.NULL;
		return this.statTurnOn(pCharInfo, iStatus, actionID, actionChara, STATUS_EFFECT_TYPE.NORMAL, false, ref result_status, ref actionSubStatusE);
	}

	/// <summary>
	/// Removes a status only if any of its table on bits are currently set, clears its substatus
	/// slot, and resets its timer, cause and source. Returns whether the flags or the substatus
	/// changed. When none of the on bits are set, nothing is altered, even if the substatus slot is
	/// occupied. is_test previews the change without writing.
	/// </summary>
	public bool statTurnOff(BTL_CHARA_INFO pCharInfo, int iStatus, bool is_test, ref long result_status, ref ACTION_SUBSTATUS_E result_substatus)
	{
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;
		SET_STATUS_FLAGS set_flags = dq_monster_ai.g_aStatusFlags[iStatus];
		long status_flag = ai_params.status_flag;
		long new_status_flag = status_flag;
		ACTION_SUBSTATUS_E old_substatus = ACTION_SUBSTATUS_E.NULL;
		ACTION_SUBSTATUS_E new_substatus = ACTION_SUBSTATUS_E.NULL;
		// Zero means the status has no substatus slot or no row exists, so the substatus array is
		// left alone.
		int substatus_type = this.convStatusToSubStatusType(iStatus);
		if (substatus_type > 0)
		{
			old_substatus = ai_params.substatus[substatus_type];
			new_substatus = old_substatus;
		}
		long on_bits = set_flags.on;
		// Any overlap triggers the removal, and then every on bit of the entry is cleared, not
		// only the overlapping ones.
		if ((new_status_flag & on_bits) != 0)
		{
			new_status_flag &= ~on_bits;
			if (substatus_type > 0)
			{
				new_substatus = ACTION_SUBSTATUS_E.NULL;
			}
			if (!is_test)
			{
				ai_params.status_flag = new_status_flag;
				// Same bit tests as the off-mask hooks in statTurnOn, applied here to the bits
				// being removed.
				if ((on_bits & 8388608L) != 0)
				{
					pCharInfo.RecoverDefense();
				}
				if ((on_bits & 16777216L) != 0)
				{
					pCharInfo.RecoverAgility();
				}
				if ((on_bits & 4096L) != 0)
				{
					pCharInfo.ResetTameLevel();
				}
				ai_params.status_timer[iStatus] = 0;
				if (substatus_type > 0)
				{
					ai_params.substatus[substatus_type] = new_substatus;
				}
				ai_params.cause_stat_chg[iStatus] = ACTION_LIST_E.NULL;
				ai_params.stat_chg_by[iStatus] = null;
				pCharInfo.AdjustStatusAll(status_flag, false, false, false);
			}
		}
		result_status = new_status_flag;
		result_substatus = new_substatus;
		return status_flag != new_status_flag || old_substatus != new_substatus;
	}

	public bool statTurnOff(BTL_CHARA_INFO pCharInfo, int iStatus)
	{
		long result_status = 0L;
		ACTION_SUBSTATUS_E actionSubStatusE = ACTION_SUBSTATUS_E.NULL;
		return this.statTurnOff(pCharInfo, iStatus, false, ref result_status, ref actionSubStatusE);
	}

	/// <summary>
	/// Advances one status's countdown by one tick and ends it when due. ETERNAL statuses are never
	/// ticked. Patterns A to C roll a chance once the timer turns positive; any other pattern,
	/// including a missing row, ends exactly when the timer reaches zero.
	/// </summary>
	public bool statRecover(BTL_CHARA_INFO pCharInfo, int iStatus, bool another_recovered = false)
	{
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;
		RECOVER_PATTERN recover_pattern = RECOVER_PATTERN.NULL;
		ACTION_STATUS actionStatusDataPtr = this.getActionStatusDataPtr((ACTION_STATUS_E)iStatus);
		if (actionStatusDataPtr != null)
		{
			recover_pattern = actionStatusDataPtr.recover_pattern_id;
		}
		if (recover_pattern == RECOVER_PATTERN.ETERNAL)
		{
			return false;
		}
		// The increment happens before the another_recovered check, so a suppressed call still
		// consumes a tick.
		int timer = ++ai_params.status_timer[iStatus];
		if (another_recovered && timer >= 0)
		{
			return false;
		}
		bool result = false;
		// Example with a duration of 2: the timer goes -2, -1, 0, 1. A pattern A to C status gets
		// its first roll on the third call, with turn_idx 0; other patterns end on the second
		// call.
		if (recover_pattern >= RECOVER_PATTERN.A && recover_pattern <= RECOVER_PATTERN.C)
		{
			if (timer > 0)
			{
				// Late turns (turn_idx of 4 or more) fall outside the rate table and use 8. Because
				// AIRandI(1, 8) never exceeds 8, recovery is then certain, assuming AIRandI
				// returns a value in 1..8. Inside the table, a rate of 4 gives a 4-in-8 chance.
				int rate = 8;
				int turn_idx = timer - 1;
				if (turn_idx < 4)
				{
					// The row is the pattern's offset from A and the column is the turn index.
					// Player-side characters read the player byte and all others read the monster
					// byte.
					BATTLE_TABLE.RECOVER_STAT_RATE stat_rate = this.getBattleTablePtr().aRecoverStatRate[(recover_pattern - RECOVER_PATTERN.A), turn_idx];
					byte b;
					if (pCharInfo.IsSide() == GROUP_ABSID.PLAYER)
					{
						b = stat_rate.player;
					}
					else
					{
						b = stat_rate.monster;
					}
					rate = b;
				}
				if (rate >= dq_monster_ai.AIRandI(1, 8))
				{
					result = true;
				}
			}
		}
		else if (timer >= 0)
		{
			result = true;
		}
		if (result)
		{
			this.statTurnOff(pCharInfo, iStatus);
		}
		return result;
	}

	/// <summary>
	/// Ticks at most one of statuses 3, 4 and 18 for the current character, in that priority order,
	/// chosen by its current-status bits. Status 18 is considered only while bit 524288 is clear.
	/// RUNAWAY_NG skips everything. Returns the bits that were set before and are clear now.
	/// </summary>
	public long checkStatusRecovery_forTurnStart()
	{
		if (this.m_pCurrent == null)
		{
			return 0L;
		}
		if (this.m_pCurrent.pCharInfo == null)
		{
			return 0L;
		}
		long cur_status = dq_monster_ai._g_getCurrentStatus(this.m_pCurrent.pCharInfo);
		BTL_AI_PARAM ai_params = this.m_pCurrent.pCharInfo.ai_params;
		long status_flag = ai_params.status_flag;
		if (ai_params.end_status == BTL_END_STAT.RUNAWAY_NG)
		{
			return 0L;
		}
		bool recovered = false;
		// The tests read _g_getCurrentStatus, while the returned difference is taken from
		// ai_params.status_flag.
		if ((cur_status & 8L) != 0)
		{
			recovered = this.statRecover(this.m_pCurrent.pCharInfo, 3, false);
		}
		else if ((cur_status & 16L) != 0)
		{
			recovered = this.statRecover(this.m_pCurrent.pCharInfo, 4, false);
		}
		else if ((cur_status & 524288L) == 0 && (cur_status & 262144L) != 0)
		{
			recovered = this.statRecover(this.m_pCurrent.pCharInfo, 18, false);
		}
		// A successful recovery has already called AdjustStatusAll through statTurnOff, so it is
		// called here only when nothing ended.
		if (!recovered)
		{
			this.m_pCurrent.pCharInfo.AdjustStatusAll(status_flag, false, false, false);
		}
		long new_status_flag = ai_params.status_flag;
		// XOR with the old value, masked by it, leaves only the cleared bits. For example, old
		// 0b1010 and new 0b0010 give 0b1000; newly set bits are excluded.
		long changed_bits = status_flag ^ new_status_flag;
		return status_flag & changed_bits;
	}

	/// <summary>
	/// Skipped entirely while bit 524288 is set. Otherwise it walks ai_prm_pair_tbl in order,
	/// ticking each status whose bs bit is present, and returns the cleared bits.
	/// </summary>
	public long checkStatusRecovery_forTurnEnd()
	{
		if (this.m_pCurrent == null)
		{
			return 0L;
		}
		if (this.m_pCurrent.pCharInfo == null)
		{
			return 0L;
		}
		long cur_status = dq_monster_ai._g_getCurrentStatus(this.m_pCurrent.pCharInfo);
		BTL_AI_PARAM ai_params = this.m_pCurrent.pCharInfo.ai_params;
		long status_flag = ai_params.status_flag;
		if ((cur_status & 524288L) != 0)
		{
			return 0L;
		}
		bool another_recovered = false;
		for (int i = 0; i < CMonsterAI.ai_prm_pair_tbl.Length; i++)
		{
			if ((cur_status & CMonsterAI.ai_prm_pair_tbl[i].bs) != 0)
			{
				// Each call's result replaces the flag instead of accumulating, so the flag
				// carries only whether the most recently ticked status recovered.
				another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, CMonsterAI.ai_prm_pair_tbl[i].si, another_recovered);
			}
		}
		long new_status_flag = ai_params.status_flag;
		long changed_bits = status_flag ^ new_status_flag;
		return status_flag & changed_bits;
	}

	/// <summary>
	/// Ticks status 19 when bit 524288 is set and, only if that did not recover, status 8 when bit
	/// 256 is set. The flag passed for status 8 is therefore always false.
	/// </summary>
	public long checkStatusRecovery_forTurnEnd2()
	{
		if (this.m_pCurrent == null)
		{
			return 0L;
		}
		if (this.m_pCurrent.pCharInfo == null)
		{
			return 0L;
		}
		long cur_status = dq_monster_ai._g_getCurrentStatus(this.m_pCurrent.pCharInfo);
		BTL_AI_PARAM ai_params = this.m_pCurrent.pCharInfo.ai_params;
		long status_flag = ai_params.status_flag;
		bool another_recovered = false;
		if ((cur_status & 524288L) != 0)
		{
			another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, 19, false);
		}
		if (!another_recovered && (cur_status & 256L) != 0)
		{
			another_recovered = this.statRecover(this.m_pCurrent.pCharInfo, 8, another_recovered);
		}
		long new_status_flag = ai_params.status_flag;
		long changed_bits = status_flag ^ new_status_flag;
		return status_flag & changed_bits;
	}

	/// <summary>
	/// If the current character was in a round-long action, this ends the status tied to that
	/// action's effect, using GUARD in place of GUARD_ATTACK's own effect. It also resets a
	/// positive tame level when bit 1 of tameBit is set. Afterwards it clears the round-action
	/// state and unconditionally turns off statuses 13, 32 and 34. Returns the cleared bits.
	/// </summary>
	public long checkStatusRecovery_forRoundEnd2()
	{
		if (this.m_pCurrent == null)
		{
			return 0L;
		}
		if (this.m_pCurrent.pCharInfo == null)
		{
			return 0L;
		}
		BTL_AI_PARAM ai_params = this.m_pCurrent.pCharInfo.ai_params;
		long status_flag = ai_params.status_flag;
		if (this.m_pCurrent.pCharInfo.ai_params.while_round_action)
		{
			ACTION_LIST_E action_id = this.m_pCurrent.pCharInfo.ai_params.action_id;
			ACTION_DATA actionDataPtr = this.getActionDataPtr(action_id);
			if (actionDataPtr != null)
			{
				ACTION_EFFECT_E effectType = actionDataPtr.effectType;
				if (action_id == ACTION_LIST_E.GUARD_ATTACK)
				{
					effectType = ACTION_EFFECT_E.GUARD;
				}
				ACTION_EFFECT actionEffectDataPtr = this.getActionEffectDataPtr(effectType);
				if (actionEffectDataPtr != null)
				{
					this.statTurnOff(this.m_pCurrent.pCharInfo, (int)actionEffectDataPtr.action_status_id);
					if ((actionDataPtr.tameBit & 1) != 0 && this.m_pCurrent.pCharInfo.GetTameLevel() > 0)
					{
						this.m_pCurrent.pCharInfo.ResetTameLevel();
					}
				}
			}
		}
		this.m_pCurrent.pCharInfo.ai_params.while_round_action = false;
		this.m_pCurrent.pCharInfo.ai_params.while_round_action_status = 0;
		this.statTurnOff(this.m_pCurrent.pCharInfo, 13);
		this.statTurnOff(this.m_pCurrent.pCharInfo, 32);
		this.statTurnOff(this.m_pCurrent.pCharInfo, 34);
		long new_status_flag = ai_params.status_flag;
		long changed_bits = status_flag ^ new_status_flag;
		return status_flag & changed_bits;
	}

	/// <summary>
	/// Resets the value that result1stAtk reports.
	/// </summary>
	public void purge_round_info()
	{
		this.m_firstAtk = FIRST_ATTACK.NG;
	}

	/// <summary>
	/// Forces statuses 4 and 18 off regardless of their timers. 262160 is 262144 + 16, the two bits
	/// tested for statuses 18 and 4 at turn start; if either was cleared, bit 256 of roundFlags is
	/// set and AdjustStatusAll runs with the old flags.
	/// </summary>
	public long sleepRecovery(BTL_CHARA_INFO pCharInfo)
	{
		if (pCharInfo == null)
		{
			return 0L;
		}
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;
		long status_flag = ai_params.status_flag;
		this.statTurnOff(pCharInfo, 4);
		this.statTurnOff(pCharInfo, 18);
		long new_status_flag = ai_params.status_flag;
		long changed_bits = status_flag ^ new_status_flag;
		long cleared_bits = status_flag & changed_bits;
		if ((cleared_bits & 262160L) != 0)
		{
			ai_params.roundFlags |= 256;
			pCharInfo.AdjustStatusAll(status_flag, false, false, false);
		}
		return cleared_bits;
	}

	/// <summary>
	/// Returns 0 when the status has no row, which callers treat as "no substatus slot".
	/// </summary>
	public int convStatusToSubStatusType(int iStatus)
	{
		int result = 0;
		ACTION_STATUS actionStatusDataPtr = this.getActionStatusDataPtr((ACTION_STATUS_E)iStatus);
		if (actionStatusDataPtr != null)
		{
			result = (int)actionStatusDataPtr.action_substatustype_id;
		}
		return result;
	}

	/// <summary>
	/// Linear search; the first matching entry wins and null means no name.
	/// </summary>
	public string GetStatusName(ACTION_STATUS_E status_id)
	{
		ACTION_STATUS_NAME[] action_status_name = dq_monster_ai.action_status_name;
		for (int i = 0; i < action_status_name.Length; i++)
		{
			ACTION_STATUS_NAME status_name = action_status_name[i];
			if (status_name.status_id == status_id)
			{
				return status_name.name;
			}
		}
		return null;
	}

	/// <summary>
	/// Walks the table backwards, so marks appear in reverse table order. A row contributes when
	/// any of its bits overlap the given flags, and a null mark concatenates as nothing.
	/// </summary>
	public string GetStatusMarkAll(long status)
	{
		string marks = string.Empty;
		ACTION_STATUS_NAME[] action_status_name = dq_monster_ai.action_status_name;
		int name_num = action_status_name.Length;
		for (int i = 0; i < name_num; i++)
		{
			ACTION_STATUS_NAME status_name = action_status_name[name_num - (i + 1)];
			if ((status_name.status & status) != 0)
			{
				marks += status_name.mark;
			}
		}
		return marks;
	}

	/// <summary>
	/// After each mark, a negative timer appends its remaining turns as a character 48 + |timer|,
	/// so -3 gives '3' and -10 gives ':'. A timer of zero or more appends the recover pattern
	/// letter instead, plus '+' and the count when positive. An unlisted pattern appends 64 + value
	/// followed by '?', so value 1 would give 'A'.
	/// </summary>
	public string GetStatusMarkAll(long status, int[] status_timer)
	{
		string marks = string.Empty;
		ACTION_STATUS_NAME[] action_status_name = dq_monster_ai.action_status_name;
		int name_num = action_status_name.Length;
		for (int i = 0; i < name_num; i++)
		{
			ACTION_STATUS_NAME status_name = action_status_name[name_num - (i + 1)];
			if ((status_name.status & status) != 0 && !string.IsNullOrEmpty(status_name.mark))
			{
				marks += status_name.mark;
				int timer = status_timer[(int)status_name.status_id];
				if (timer < 0)
				{
					marks += (char)(48 + Conversion.abs(timer));
				}
				else
				{
					ACTION_STATUS actionStatusDataPtr = this.getActionStatusDataPtr(status_name.status_id);
					RECOVER_PATTERN recover_pattern_id = actionStatusDataPtr.recover_pattern_id;
					switch (recover_pattern_id)
					{
					case RECOVER_PATTERN.NULL:
						break;
					case RECOVER_PATTERN.A:
						marks += 'A';
						break;
					case RECOVER_PATTERN.B:
						marks += 'B';
						break;
					case RECOVER_PATTERN.C:
						marks += 'C';
						break;
					case RECOVER_PATTERN.ETERNAL:
						marks += 'e';
						break;
					default:
						marks += (char)(64 + recover_pattern_id);
						marks += '?';
						break;
					}
					if (timer > 0)
					{
						marks += '+';
						marks += (char)(48 + timer);
					}
				}
			}
		}
		return marks;
	}

	public string GetSubstatusName(ACTION_STATUS_E status_id, ACTION_SUBSTATUS_E substatus_id)
	{
		// The substatus type is resolved through dq_battle.monsterAI rather than this instance.
		// The first entry matching both type and id wins, and null means none does.
		ACTION_SUBSTATUSTYPE_E substatustype_id = (ACTION_SUBSTATUSTYPE_E)dq_battle.monsterAI.convStatusToSubStatusType((int)status_id);
		ACTION_SUBSTATUS_NAME[] action_substatus_name = dq_monster_ai.action_substatus_name;
		for (int i = 0; i < action_substatus_name.Length; i++)
		{
			ACTION_SUBSTATUS_NAME substatus_name = action_substatus_name[i];
			if (substatus_name.substatustype_id == substatustype_id && substatus_name.substatus_id == substatus_id)
			{
				return substatus_name.name;
			}
		}
		return null;
	}

	public ACTION_CHAR_LIST getList()
	{
		return this.m_head;
	}

	public FIRST_ATTACK result1stAtk()
	{
		return this.m_firstAtk;
	}

	/// <summary>
	/// Returns an item id, or 0 for no drop. A non-positive adjust_rate is raised to 1 so the
	/// division below can't fail.
	/// </summary>
	public int JudgeDropItem(int unit_id, int adjust_rate = 100, int drop_item_config = 0)
	{
		if (adjust_rate <= 0)
		{
			adjust_rate = 1;
		}
		BATTLE_TABLE monsterActionTable = this.m_pMonsterParam.GetMonsterActionTable();
		BTL_MONSTER_PARAM monsterDataPtr = this.getMonsterDataPtr(unit_id);
		if (monsterActionTable && monsterDataPtr)
		{
			switch (drop_item_config)
			{
			case 1:
			{
				// Config 1: when both slots hold items a coin flip picks one; otherwise whichever
				// slot is positive is returned; with neither, the method falls through to 0.
				int item_slot1 = monsterDataPtr.aItem[1];
				int item_slot0 = monsterDataPtr.aItem[0];
				if (item_slot1 > 0 && item_slot0 > 0)
				{
					int result;
					if (Conversion.rand() % 2 == 0)
					{
						result = item_slot1;
					}
					else
					{
						result = item_slot0;
					}
					return result;
				}
				if (item_slot1 > 0)
				{
					return item_slot1;
				}
				if (item_slot0 > 0)
				{
					return item_slot0;
				}
				break;
			}
			case 2:
				// Configs 2 and 3 return the stored slot value without checking it or rolling.
				return monsterDataPtr.aItem[1];
			case 3:
				return monsterDataPtr.aItem[0];
			default:
				// Slot 0 rolls first and returns at once on success, so slot 1 rolls only after
				// slot 0 fails.
				for (int i = 0; i < 2; i++)
				{
					int item_id = monsterDataPtr.aItem[i];
					if (item_id > 0)
					{
						int prob_idx = monsterDataPtr.aItemProbability[i];
						int rate = monsterActionTable.aItemRate[prob_idx];
						// Rates outside 1 to 4095 skip the slot. The chance is 1 in
						// rate*100/adjust_rate: a rate of 32 gives 1 in 32 at adjust 100, 1 in 16
						// at adjust 200, and a certain drop once the quotient reaches 0 and is
						// raised to 1.
						if (rate > 0 && rate < 4096)
						{
							int odds = rate * 100 / adjust_rate;
							if (odds == 0)
							{
								odds = 1;
							}
							if (Conversion.rand() % odds == 0)
							{
								return item_id;
							}
						}
					}
				}
				break;
			}
		}
		return 0;
	}

	/// <summary>
	/// Scans all 32 slots without stopping, so the last matching slot wins; returns -1 when none
	/// matches.
	/// </summary>
	public int GetCharListIndex(BTL_CHARA_INFO pCharInfo)
	{
		int result = -1;
		for (int i = 0; i < 32; i++)
		{
			if (pCharInfo == this.m_aCharList[i].pCharInfo)
			{
				result = i;
			}
		}
		return result;
	}

	/// <summary>
	/// Same scan as GetCharListIndex, returning the last matching node or null.
	/// </summary>
	public ACTION_CHAR_LIST GetCharListNode(BTL_CHARA_INFO pCharInfo)
	{
		ACTION_CHAR_LIST result = null;
		for (int i = 0; i < 32; i++)
		{
			ACTION_CHAR_LIST action_CHAR_LIST = this.m_aCharList[i];
			if (pCharInfo == action_CHAR_LIST.pCharInfo)
			{
				result = action_CHAR_LIST;
			}
		}
		return result;
	}

	public BTL_CHARA_INFO getCurrentActionChara()
	{
		if (!this.m_pCurrent)
		{
			return null;
		}
		return this.m_pCurrent.pCharInfo;
	}

	/// <summary>
	/// After a rewind, the first nextActionChara call returns the entry after m_head, not m_head's
	/// own entry.
	/// </summary>
	public void rewindActionChara()
	{
		this.m_pCurrent = this.m_head;
	}

	public BTL_CHARA_INFO nextActionChara()
	{
		if (!this.m_pCurrent)
		{
			return null;
		}
		this.m_pCurrent = this.m_pCurrent.next;
		return this.getCurrentActionChara();
	}

	/// <summary>
	/// Finds the first queue node on the given side, stopping early at a node without a character.
	/// It then steps back one node so the next nextActionCharaQueue call lands on it. If the walk
	/// runs off the end, m_pCurrent stays null and the next call returns null.
	/// </summary>
	public void rewindActionCharaQueue(GROUP_ABSID side)
	{
		this.m_pCurrent = this.m_head.nextQueue;
		while (this.m_pCurrent != null && !(this.m_pCurrent.pCharInfo == null) && !(this.m_pCurrent.pCharInfo.IsSide() == side))
		{
			this.m_pCurrent = this.m_pCurrent.nextQueue;
		}
		if (this.m_pCurrent != null)
		{
			this.m_pCurrent = this.m_pCurrent.prevQueue;
		}
	}

	public BTL_CHARA_INFO nextActionCharaQueue(GROUP_ABSID side)
	{
		if (this.m_pCurrent == null)
		{
			return null;
		}
		// Always advances at least one node before filtering by side; a node without a character
		// ends the walk and yields null.
		this.m_pCurrent = this.m_pCurrent.nextQueue;
		while (this.m_pCurrent != null && !(this.m_pCurrent.pCharInfo == null) && !(this.m_pCurrent.pCharInfo.IsSide() == side))
		{
			this.m_pCurrent = this.m_pCurrent.nextQueue;
		}
		return this.getCurrentActionChara();
	}

	/// <summary>
	/// Walks the queue in order, stopping at the first node without a character. Characters of the
	/// side that pass the alive and can-act filters are numbered 1, 2 and so on. A positive
	/// order_seq selects that number, for example 2 with eligible A then B gives B; otherwise the
	/// first eligible one is returned, or null.
	/// </summary>
	public BTL_CHARA_INFO getTopChara(GROUP_ABSID side, bool is_alive = true, bool can_action = true, bool confuse_can_action = false, int order_seq = -1)
	{
		BTL_CHARA_INFO result = null;
		int num = 1;
		for (ACTION_CHAR_LIST action_CHAR_LIST = this.m_head.nextQueue; action_CHAR_LIST != null; action_CHAR_LIST = action_CHAR_LIST.nextQueue)
		{
			BTL_CHARA_INFO pCharInfo = action_CHAR_LIST.pCharInfo;
			if (pCharInfo == null)
			{
				break;
			}
			if (pCharInfo.IsSide() == side)
			{
				bool flag = true;
				if (is_alive && pCharInfo.GetHp() <= 0)
				{
					flag = false;
				}
				if (can_action && !pCharInfo.CanAction(confuse_can_action, true))
				{
					flag = false;
				}
				if (flag)
				{
					if (order_seq >= 1 && order_seq != num)
					{
						flag = false;
					}
					if (flag)
					{
						result = pCharInfo;
						break;
					}
					num++;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Accepts only action numbers 0 to 5. Sets the group's flag when the monster data marks that
	/// action, and never clears a flag here.
	/// </summary>
	public void recoverGroupControl(BTL_CHARA_INFO pCharInfo, int action_no)
	{
		if (pCharInfo == null)
		{
			return;
		}
		if (pCharInfo.ai_params.p_monster_data == null)
		{
			return;
		}
		if (action_no < 0 || action_no >= 6)
		{
			return;
		}
		GROUP_ID group_id = pCharInfo.group_id;
		if (pCharInfo.ai_params.p_monster_data.aGroup[action_no] != 0)
		{
			this.m_aGroup[(int)group_id, action_no] = true;
		}
	}
}
