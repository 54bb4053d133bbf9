/*
 * Checks and corrects the actions and targets chosen for party characters, and answers which
 * actions a hero or monster can currently use. VerifyPreTurnAction is the main entry point. It
 * returns true to reject the chosen action or false to keep it, and it may rewrite grp_id and
 * lst_id along the way, using ChooseNextOne, ChooseNextGroup or inline scoring loops when the
 * original target is gone. Per-action usability checks go through _CheckCanAction, which
 * ListAction also uses to filter an action list down to one tactic category. The Search helpers
 * walk the nextQueue chain of ACTION_CHAR_LIST nodes. All state is static: the random source and
 * PlayerAIParam that the static constructor creates.
 */
using System;

public static class dq_player_ai
{
	/// <summary>
	/// Runs once before first use of the class. It creates the shared random source with the seed
	/// argument 0U and the single shared CPlayerAIParam.
	/// </summary>
	static dq_player_ai()
	{
		dq_player_ai.s_AIRnd = new bcalcRand(0U);
		dq_player_ai.PlayerAIParam = new CPlayerAIParam();
	}

	/// <summary>
	/// Returns true when the action should not go ahead as chosen: bad arguments, an unaffordable
	/// cost, an unsuitable item or no valid target. Returns false when it can go ahead, possibly
	/// after grp_id and lst_id were redirected to a live target. chr_id is a party order index, not
	/// a scene id. The checks run in a fixed order, so an early return skips every later
	/// retargeting step.
	/// </summary>
	public static bool VerifyPreTurnAction(int chr_id, ref ACTION_LIST_E act_id, ref GROUP_ID grp_id, ref int lst_id)
	{
		BTL_CHARA_INFO qchrInfo = dq_battle.btlChrMan.GetPartyCharaInfoPtrByOrder(chr_id);
		ACTION_DATA actData = btl_act.bactGetActionData(act_id);
		// Scratch buffer that ChooseGroup and ChooseSide fill. The returned count tells how many
		// leading slots are valid, and entries past that count are left null or stale.
		BTL_CHARA_INFO[] targets = new BTL_CHARA_INFO[32];
		if (actData == null || qchrInfo == null)
		{
			BattleDebug.LogWarning(string.Format("VerifyPreTurnAction Invalid Arguments {0}, {1}\n", chr_id, act_id));
			return true;
		}
		// TEAM_CALL is always rejected and GUARD is always accepted, before any MP or target
		// check.
		if (act_id == ACTION_LIST_E.TEAM_CALL)
		{
			return true;
		}
		if (act_id == ACTION_LIST_E.GUARD)
		{
			return false;
		}
		if (act_id == ACTION_LIST_E.ACCMULATE)
		{
			// The tension cap decides the rejection threshold. With a limit of 3, a character at
			// level 3 is rejected. With a limit of 4 or more, only level 4 or higher is rejected,
			// so the action is refused once tension can no longer rise.
			if (dq_main.SaveData.BattleData.GetTensionLimmit() < 4)
			{
				return (int)qchrInfo.GetTensionLevel() >= 3;
			}
			return (int)qchrInfo.GetTensionLevel() >= 4;
		}
		// Compares the raw usedMP of the action with current MP. It does not use the GetUseMp
		// adjustment that _CheckCanAction applies.
		if (actData.usedMP > qchrInfo.GetMp())
		{
			return true;
		}
		if (actData.actionType == ACTION_TYPE_E.ITEM)
		{
			int itemNoFromActionID = itemdata.GetItemNoFromActionID(act_id);
			// An action that maps to item number 0 skips the whole item block and goes on to the
			// general checks below.
			if (itemNoFromActionID != 0)
			{
				// Any item for which IsItemSpend returns true is rejected outright, before the
				// per-number cases are considered.
				if (itemdata.IsItemSpend(itemNoFromActionID))
				{
					return true;
				}
				switch (itemNoFromActionID)
				{
				case 373:
					// Accepted only in the one event battle group named here, and only when
					// ChooseSide on the player side finds no match. Otherwise it is rejected.
					if (dq_ctrl_ext.GetEventBattleMonsterGroupID() != EV_BTL.EV_BTL_BOSS_RAPUSON_01)
					{
						return true;
					}
					if (dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, targets, targets.Length, false, true, false, -1, true) > 0)
					{
						return true;
					}
					break;
				case 301:
				case 95:
				case 385:
				case 386:
				case 93:
				case 6:
				case 45:
					// These item numbers fall through to the general magic and target checks with
					// no item-specific retargeting.
					break;
				case 88:
				{
					// Single-target item: if the original target is dead or has escaped, it is
					// redirected to the next live candidate, and rejected if none exists.
					BTL_CHARA_INFO nextOne = dq_player_ai.ChooseNextOne(grp_id, lst_id);
					if (nextOne == null)
					{
						return true;
					}
					grp_id = nextOne.group_id;
					lst_id = nextOne.group_list_id;
					break;
				}
				case 89:
				case 90:
				case 22:
				case 34:
				{
					// Group item: moves to the lowest live monster group when the current group
					// has no live members.
					GROUP_ID nextGroup = dq_player_ai.ChooseNextGroup(grp_id);
					if (nextGroup == GROUP_ID.NONE)
					{
						return true;
					}
					grp_id = nextGroup;
					break;
				}
				case 91:
				case 94:
				case 176:
				case 182:
					// These items are accepted immediately and skip every later target check.
					return false;
				default:
					return true;
				}
			}
		}
		// Magic is rejected while the user has state bit 15. _CheckCanAction applies the same
		// state bit to actions whose effect_flags has the value 2 set.
		if (actData.actionType == ACTION_TYPE_E.MAGIC && qchrInfo.CheckState(1L << 15))
		{
			return true;
		}
		// Rejected when the user has 0 MP, before the target validity check that follows.
		if (act_id == ACTION_LIST_E.MAHOAGERU && qchrInfo.GetMp() == 0)
		{
			return true;
		}
		// These single-target support actions keep their original target and are rejected when it
		// is no longer valid. Unlike attacks, they are never redirected.
		switch (act_id)
		{
		case ACTION_LIST_E.HOIMI:
		case ACTION_LIST_E.BEHOIMI:
		case ACTION_LIST_E.SUKARA:
		case ACTION_LIST_E.BIKILT:
		case ACTION_LIST_E.BEHOMA:
		case ACTION_LIST_E.KIARY:
		case ACTION_LIST_E.SYUKUHUKU_TUE:
		case ACTION_LIST_E.MAHOAGERU:
		{
			BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
			if (!dq_battle.btlChrMan.IsValidCharaInfo(target))
			{
				return true;
			}
			break;
		}
		}
		// An invalid MAHOTORA target is replaced by the candidate with the lowest group_id,
		// breaking ties by the highest MP. Candidates come from the original group, or from the
		// whole monster side when that group is empty.
		if (act_id == ACTION_LIST_E.MAHOTORA)
		{
			BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
			if (!dq_battle.btlChrMan.IsValidCharaInfo(target))
			{
				int count = dq_battle.btlChrMan.ChooseGroup(grp_id, targets, targets.Length, true, false, false, -1, true);
				BTL_CHARA_INFO best = null;
				if (count <= 0)
				{
					count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, targets, targets.Length, true, false, false, -1, true);
				}
				for (int i = 0; i < count; i++)
				{
					if (best == null)
					{
						best = targets[i];
					}
					else if (best.group_id > targets[i].group_id)
					{
						best = targets[i];
					}
					else if (best.group_id == targets[i].group_id && best.GetMp() < targets[i].GetMp())
					{
						best = targets[i];
					}
				}
				if (best == null)
				{
					return true;
				}
				grp_id = best.group_id;
				lst_id = best.group_list_id;
			}
		}
		else if (actData.effectType == ACTION_EFFECT_E.DAMAGE)
		{
			// Only ONE and GROUP ranges are retargeted here. Any other damage range passes through
			// unchanged and the method returns false.
			switch (actData.range)
			{
			case TARGET_RANGE.ONE:
			{
				// A still-valid target is kept. The scoring below runs only when it is invalid.
				BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
				if (dq_battle.btlChrMan.IsValidCharaInfo(target))
				{
					break;
				}
				int count = dq_battle.btlChrMan.ChooseGroup(grp_id, targets, targets.Length, true, false, false, -1, true);
				BTL_CHARA_INFO best = null;
				int bestHp = 0;
				bool bestKillable = false;
				if (count <= 0)
				{
					count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, targets, targets.Length, true, false, false, -1, true);
				}
				// The candidate with the lowest group_id wins. Within the best group, a candidate
				// that damage can kill beats one it cannot. Among killable candidates the lowest
				// HP wins, and among others the highest HP wins. Example: HP 30 killable, HP 80
				// not killable and HP 20 killable in one group, in that order: 30 is chosen, then
				// 80 is skipped, then 20 replaces 30.
				for (int j = 0; j < count; j++)
				{
					// Predicts the damage this user would deal to the candidate. A candidate
					// counts as killable when its HP is at most that final damage.
					CCalcDamage calcDamage = new CCalcDamage();
					calcDamage.setCharacter(qchrInfo, targets[j]);
					int hp = targets[j].GetHp();
					int damageInfo = 0;
					bool killable = hp <= calcDamage.getFinalDamage(ref damageInfo);
					if (best != null)
					{
						// A candidate from a higher group is never chosen over one from a lower
						// group. A candidate from a lower group always replaces the current best.
						if (best.group_id < targets[j].group_id)
						{
							continue;
						}
						if (best.group_id == targets[j].group_id)
						{
							if (killable)
							{
								if (bestKillable && hp >= bestHp)
								{
									continue;
								}
							}
							else if (bestKillable || hp <= bestHp)
							{
								continue;
							}
						}
					}
					best = targets[j];
					bestHp = hp;
					bestKillable = killable;
				}
				if (best == null)
				{
					return true;
				}
				grp_id = best.group_id;
				lst_id = best.group_list_id;
				break;
			}
			case TARGET_RANGE.GROUP:
			{
				GROUP_ID nextGroup = dq_player_ai.ChooseNextGroup(grp_id);
				if (nextGroup == GROUP_ID.NONE)
				{
					return true;
				}
				grp_id = nextGroup;
				break;
			}
			}
		}
		else if (actData.range == TARGET_RANGE.ALL && (actData.effectType == ACTION_EFFECT_E.SOKUSHI || dq_player_ai.ACTION_BAD_STATUS(actData)))
		{
			// Instant-death or status actions that hit everyone are rejected only when no live
			// monster remains. The target fields are left untouched.
			return dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, targets, targets.Length, true, false, false, -1, true) <= 0;
		}
		else if (actData.range == TARGET_RANGE.GROUP && (actData.effectType == ACTION_EFFECT_E.SOKUSHI || dq_player_ai.ACTION_BAD_STATUS(actData)))
		{
			GROUP_ID nextGroup = dq_player_ai.ChooseNextGroup(grp_id);
			if (nextGroup == GROUP_ID.NONE)
			{
				return true;
			}
			grp_id = nextGroup;
		}
		else if (actData.range == TARGET_RANGE.ONE && actData.effectType == ACTION_EFFECT_E.SOKUSHI)
		{
			// An invalid instant-death target is replaced by the candidate with the lowest
			// group_id, breaking ties by the highest HP.
			BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
			if (!dq_battle.btlChrMan.IsValidCharaInfo(target))
			{
				int count = dq_battle.btlChrMan.ChooseGroup(grp_id, targets, targets.Length, true, false, false, -1, true);
				BTL_CHARA_INFO best = null;
				if (count <= 0)
				{
					count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, targets, targets.Length, true, false, false, -1, true);
				}
				for (int k = 0; k < count; k++)
				{
					if (best == null)
					{
						best = targets[k];
					}
					else if (best.group_id > targets[k].group_id)
					{
						best = targets[k];
					}
					else if (best.group_id == targets[k].group_id && best.GetHp() < targets[k].GetHp())
					{
						best = targets[k];
					}
				}
				if (best == null)
				{
					return true;
				}
				grp_id = best.group_id;
				lst_id = best.group_list_id;
			}
		}
		else if (actData.range == TARGET_RANGE.ONE && dq_player_ai.ACTION_BAD_STATUS(actData))
		{
			// A null state info for the effect skips this block entirely, and the method falls
			// through to return false with no retargeting.
			NOTDMG_ACTION_RESULTINFO stateInfo = btl_playdata.get_notdmg_sts_chnginfo(actData.effectType);
			if (stateInfo != null)
			{
				BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
				BTL_CHARA_INFO best = null;
				// For the effects listed in ACTION_BAD_STATUS_ADDITIONAL, a target that already
				// has the state still qualifies. For all other effects, an affected target is
				// skipped.
				bool stackable = dq_player_ai.ACTION_BAD_STATUS_ADDITIONAL(actData);
				if (dq_battle.btlChrMan.IsValidCharaInfo(target) && (!target.CheckState(stateInfo.bit) || stackable))
				{
					best = target;
				}
				if (best == null)
				{
					int count = dq_battle.btlChrMan.ChooseGroup(grp_id, targets, targets.Length, true, false, false, -1, true);
					if (count <= 0)
					{
						count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, targets, targets.Length, true, false, false, -1, true);
					}
					// Among qualifying candidates, this loop prefers the higher group_id, breaking
					// ties by the highest HP. Its group order is the reverse of the other scoring
					// loops in this method.
					for (int l = 0; l < count; l++)
					{
						if (!targets[l].CheckState(stateInfo.bit) || stackable)
						{
							if (best == null)
							{
								best = targets[l];
							}
							else if (best.group_id < targets[l].group_id)
							{
								best = targets[l];
							}
							else if (best.group_id == targets[l].group_id && best.GetHp() < targets[l].GetHp())
							{
								best = targets[l];
							}
						}
					}
				}
				if (best == null)
				{
					return true;
				}
				grp_id = best.group_id;
				lst_id = best.group_list_id;
			}
		}
		else if (actData.effectType == ACTION_EFFECT_E.MAHOKANTA)
		{
			NOTDMG_ACTION_RESULTINFO stateInfo = btl_playdata.get_notdmg_sts_chnginfo(actData.effectType);
			BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
			// MAHOKANTA is never redirected. It is rejected when the target is invalid or already
			// has the state.
			if (!dq_battle.btlChrMan.IsValidCharaInfo(target) || target.CheckState(stateInfo.bit))
			{
				return true;
			}
		}
		else if (actData.effectType == ACTION_EFFECT_E.BAIKIRUTO || actData.effectType == ACTION_EFFECT_E.FUBAHA || actData.effectType == ACTION_EFFECT_E.MAGIC_BARRIER || actData.effectType == ACTION_EFFECT_E.FIRE_SHIELD || actData.effectType == ACTION_EFFECT_E.ICE_SHIELD)
		{
			NOTDMG_ACTION_RESULTINFO stateInfo = btl_playdata.get_notdmg_sts_chnginfo(actData.effectType);
			if (stateInfo != null)
			{
				BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
				BTL_CHARA_INFO best = null;
				// The original target is kept if it is valid and lacks the state. Otherwise the
				// first member of the same group without the state is used, in ChooseGroup order.
				if (dq_battle.btlChrMan.IsValidCharaInfo(target) && !target.CheckState(stateInfo.bit))
				{
					best = target;
				}
				else
				{
					int count = dq_battle.btlChrMan.ChooseGroup(grp_id, targets, targets.Length, true, false, false, -1, true);
					for (int m = 0; m < count; m++)
					{
						if (!targets[m].CheckState(stateInfo.bit))
						{
							best = targets[m];
							break;
						}
					}
				}
				if (best == null)
				{
					return true;
				}
				// Only lst_id changes, so the buff stays within the original group. No other side
				// is searched.
				lst_id = best.group_list_id;
			}
		}
		else if (actData.direction == TARGET_DIR.ENEMY)
		{
			if (actData.range == TARGET_RANGE.ONE)
			{
				BTL_CHARA_INFO nextOne = dq_player_ai.ChooseNextOne(grp_id, lst_id);
				if (nextOne == null)
				{
					return true;
				}
				grp_id = nextOne.group_id;
				lst_id = nextOne.group_list_id;
			}
			else if (actData.range == TARGET_RANGE.GROUP)
			{
				GROUP_ID nextGroup = dq_player_ai.ChooseNextGroup(grp_id);
				if (nextGroup == GROUP_ID.NONE)
				{
					return true;
				}
				grp_id = nextGroup;
			}
		}
		return false;
	}

	/// <summary>
	/// True for any listed status-inflicting effect type. It is also true for any action with a
	/// non-NULL sub-effect, whatever its main effect type.
	/// </summary>
	private static bool ACTION_BAD_STATUS(ACTION_DATA dat)
	{
		return dat.effectType == ACTION_EFFECT_E.AGILITY_DOWN || dat.effectType == ACTION_EFFECT_E.BUKIMI_HIKARI || dat.effectType == ACTION_EFFECT_E.CHANGE_FOOL || dat.effectType == ACTION_EFFECT_E.DEFENCE_DOWN || dat.effectType == ACTION_EFFECT_E.DIVINE_SPELL || dat.effectType == ACTION_EFFECT_E.DOKU || dat.effectType == ACTION_EFFECT_E.HANKIRUTO || dat.effectType == ACTION_EFFECT_E.ITETSUKU_HADOU || dat.effectType == ACTION_EFFECT_E.KONRAN || dat.effectType == ACTION_EFFECT_E.KOORITSUKI || dat.effectType == ACTION_EFFECT_E.KUSUGURINOKEI || dat.effectType == ACTION_EFFECT_E.MABUSIIHIKARI || dat.effectType == ACTION_EFFECT_E.MAHI || dat.effectType == ACTION_EFFECT_E.MANUSA || dat.effectType == ACTION_EFFECT_E.MOUDOKU || dat.effectType == ACTION_EFFECT_E.NEMURI || dat.effectType == ACTION_EFFECT_E.ODORIFUUJI || dat.effectType == ACTION_EFFECT_E.PESUKATORE || dat.effectType == ACTION_EFFECT_E.SUNAKEMURI || dat.subEffectType != ACTION_SUBEFFECT_E.NULL;
	}

	/// <summary>
	/// Lists the effects whose state may be applied again to a target that already carries it. This
	/// is a subset of ACTION_BAD_STATUS.
	/// </summary>
	private static bool ACTION_BAD_STATUS_ADDITIONAL(ACTION_DATA dat)
	{
		return dat.effectType == ACTION_EFFECT_E.AGILITY_DOWN || dat.effectType == ACTION_EFFECT_E.CHANGE_FOOL || dat.effectType == ACTION_EFFECT_E.DEFENCE_DOWN || dat.effectType == ACTION_EFFECT_E.DIVINE_SPELL || dat.effectType == ACTION_EFFECT_E.DOKU || dat.effectType == ACTION_EFFECT_E.HANKIRUTO || dat.effectType == ACTION_EFFECT_E.KONRAN || dat.effectType == ACTION_EFFECT_E.MAHI || dat.effectType == ACTION_EFFECT_E.MANUSA || dat.effectType == ACTION_EFFECT_E.NEMURI;
	}

	/// <summary>
	/// Keeps the given target if it exists, is alive and has not escaped. Otherwise it takes the
	/// member of grp_id with the lowest group_list_id. If that group is empty too, it takes the
	/// monster with the lowest group_id, breaking ties by the lowest group_list_id. Returns null
	/// when nothing is found.
	/// </summary>
	private static BTL_CHARA_INFO ChooseNextOne(GROUP_ID grp_id, int lst_id)
	{
		BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(grp_id, lst_id);
		BTL_CHARA_INFO[] candidates = new BTL_CHARA_INFO[32];
		if (target != null && (!target.IsAlive() || target.IsEscape()))
		{
			target = null;
		}
		if (target == null)
		{
			int count = dq_battle.btlChrMan.ChooseGroup(grp_id, candidates, candidates.Length, true, false, false, -1, true);
			BTL_CHARA_INFO first = null;
			for (int i = 0; i < count; i++)
			{
				if (first == null || first.group_list_id > candidates[i].group_list_id)
				{
					first = candidates[i];
				}
			}
			target = first;
		}
		if (target == null)
		{
			int count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, candidates, candidates.Length, true, false, false, -1, true);
			BTL_CHARA_INFO first = null;
			for (int j = 0; j < count; j++)
			{
				if (first == null)
				{
					first = candidates[j];
				}
				else if (first.group_id > candidates[j].group_id)
				{
					first = candidates[j];
				}
				else if (first.group_id == candidates[j].group_id && first.group_list_id > candidates[j].group_list_id)
				{
					first = candidates[j];
				}
			}
			target = first;
		}
		return target;
	}

	/// <summary>
	/// Returns grp_id unchanged while that group still has a member that ChooseGroup selects.
	/// Otherwise it returns the lowest group_id on the monster side, or NONE if the side is empty.
	/// GROUP_ID.NUM serves as the start value, above any real group.
	/// </summary>
	private static GROUP_ID ChooseNextGroup(GROUP_ID grp_id)
	{
		BTL_CHARA_INFO[] candidates = new BTL_CHARA_INFO[32];
		if (dq_battle.btlChrMan.ChooseGroup(grp_id, candidates, candidates.Length, true, false, false, -1, true) <= 0)
		{
			int count = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, candidates, candidates.Length, true, false, false, -1, true);
			GROUP_ID lowestGroup = GROUP_ID.NUM;
			for (int i = 0; i < count; i++)
			{
				if (lowestGroup > candidates[i].group_id)
				{
					lowestGroup = candidates[i].group_id;
				}
			}
			grp_id = ((lowestGroup >= GROUP_ID.NUM) ? GROUP_ID.NONE : lowestGroup);
		}
		return grp_id;
	}

	/// <summary>
	/// Writes to the Unity log only when the BATTLE_AI_LOG_OUT switch is on.
	/// </summary>
	public static void AI_PRINTF(string str)
	{
		if (DebugDefs.BATTLE_AI_LOG_OUT)
		{
			UnityEngine.Debug.Log(str);
		}
	}

	/// <summary>
	/// The search starts at the node after char_list, so the starting node itself is never tested.
	/// Nodes with a null pCharInfo are skipped. Returns the first node in group_id, or null at the
	/// end of the chain.
	/// </summary>
	public static ACTION_CHAR_LIST SearchCharaGroup(ACTION_CHAR_LIST char_list, GROUP_ID group_id)
	{
		if (char_list == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		while (true)
		{
			char_list = char_list.nextQueue;
			if (char_list == null)
			{
				break;
			}
			if (char_list.pCharInfo == null)
			{
				continue;
			}
			if (group_id == char_list.pCharInfo.group_id)
			{
				break;
			}
		}
		return char_list;
	}

	/// <summary>
	/// Same walk as SearchCharaGroup, but the node must match both group_id and group_list_id.
	/// </summary>
	public static ACTION_CHAR_LIST SearchCharaListID(ACTION_CHAR_LIST char_list, GROUP_ID group_id, int group_list_id)
	{
		if (char_list == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		while (true)
		{
			char_list = char_list.nextQueue;
			if (char_list == null)
			{
				break;
			}
			if (char_list.pCharInfo == null)
			{
				continue;
			}
			if (group_id == char_list.pCharInfo.group_id && group_list_id == char_list.pCharInfo.group_list_id)
			{
				break;
			}
		}
		return char_list;
	}

	public static ACTION_CHAR_LIST SearchPlayerCharacter(ACTION_CHAR_LIST char_list)
	{
		return dq_player_ai.SearchCharaGroup(char_list, GROUP_ID.HEROES);
	}

	/// <summary>
	/// Each call to SearchCharaGroup resumes after the previous hit, so dead heroes are stepped
	/// over until one with current HP above 0 is found or the chain ends.
	/// </summary>
	public static ACTION_CHAR_LIST SearchAlivePlayerCharacter(ACTION_CHAR_LIST char_list)
	{
		ACTION_CHAR_LIST result = char_list;
		while (true)
		{
			result = dq_player_ai.SearchCharaGroup(result, GROUP_ID.HEROES);
			if (result == null)
			{
				return null;
			}
			BTL_CHARA_INFO pCharInfo = result.pCharInfo;
			if (pCharInfo == null)
			{
				return null;
			}
			if (dq_monster_ai._g_getCurrentHP(pCharInfo) > 0)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the first later node whose character has HP above 0 and a group_id at or beyond
	/// ENEMIES. Dead and non-enemy nodes are skipped.
	/// </summary>
	public static ACTION_CHAR_LIST SearchEnemyCharacter(ACTION_CHAR_LIST char_list)
	{
		if (char_list == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		while (true)
		{
			char_list = char_list.nextQueue;
			if (char_list == null)
			{
				break;
			}
			if (char_list.pCharInfo == null)
			{
				continue;
			}
			if (dq_monster_ai._g_getCurrentHP(char_list.pCharInfo) <= 0)
			{
				continue;
			}
			if (char_list.pCharInfo.group_id >= GROUP_ID.ENEMIES)
			{
				break;
			}
		}
		return char_list;
	}

	/// <summary>
	/// Returns the first later node whose group_id is greater than that of the starting node. The
	/// starting node must have a non-null pCharInfo, because its group is read before the walk.
	/// When isAlive is true, nodes with HP 0 or less are skipped.
	/// </summary>
	public static ACTION_CHAR_LIST SearchNextGroup(ACTION_CHAR_LIST char_list, bool isAlive)
	{
		if (char_list == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		GROUP_ID group_id = char_list.pCharInfo.group_id;
		while (true)
		{
			char_list = char_list.nextQueue;
			if (char_list == null)
			{
				break;
			}
			if (char_list.pCharInfo == null)
			{
				continue;
			}
			if (isAlive && dq_monster_ai._g_getCurrentHP(char_list.pCharInfo) <= 0)
			{
				continue;
			}
			if (group_id < char_list.pCharInfo.group_id)
			{
				break;
			}
		}
		return char_list;
	}

	/// <summary>
	/// Finds the next node after char_list in the same group as char_list itself.
	/// </summary>
	public static ACTION_CHAR_LIST SearchSameGroup(ACTION_CHAR_LIST char_list)
	{
		if (char_list == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		if (char_list.pCharInfo == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		return dq_player_ai.SearchCharaGroup(char_list, char_list.pCharInfo.group_id);
	}

	/// <summary>
	/// Matches by reference equality on pCharInfo. Only nodes after char_list are compared.
	/// </summary>
	public static ACTION_CHAR_LIST SearchActionCharList(ACTION_CHAR_LIST char_list, BTL_CHARA_INFO info)
	{
		if (char_list == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		if (info == null)
		{
			UnityEngine.Debug.Assert(false);
			return null;
		}
		while (true)
		{
			char_list = char_list.nextQueue;
			if (char_list == null)
			{
				break;
			}
			if (char_list.pCharInfo == info)
			{
				break;
			}
		}
		return char_list;
	}

	/// <summary>
	/// Passes a null buffer so that only the count is returned. It differs from GetPartyCharaNum
	/// only in the fourth argument, which is true here.
	/// </summary>
	public static int GetAlivePartyCharaNum()
	{
		return dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, 32, true, false, false, -1, true);
	}

	public static int GetPartyCharaNum()
	{
		return dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, 32, false, false, false, -1, true);
	}

	/// <summary>
	/// Heroes are checked against the action_num entries of PlayerActionList, and monsters against
	/// the 6 aAction slots of their monster data. Returns true on the first action that shares any
	/// bit with effect and passes _CheckCanAction. onlyAI, which requires misc_flags bit 0, applies
	/// to heroes only.
	/// </summary>
	public static bool CanUseFlagAction(BTL_CHARA_INFO pChrInfo, uint effect, user_param.DQ_AI_PARAM PlayerActionList = null, bool onlyAI = true)
	{
		// A hero must supply PlayerActionList. Without it the method asserts and returns false.
		if (pChrInfo.group_id == GROUP_ID.HEROES)
		{
			if (PlayerActionList == null)
			{
				UnityEngine.Debug.Assert(false);
				return false;
			}
			for (int i = 0; i < PlayerActionList.action_num; i++)
			{
				ACTION_LIST_E actionId = (ACTION_LIST_E)PlayerActionList.action_id[i];
				// Ids outside the open range between NULL and NUM are skipped without a lookup.
				if (actionId > ACTION_LIST_E.NULL && actionId < ACTION_LIST_E.NUM)
				{
					ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
					if (!(actionDataPtr == null))
					{
						if ((actionDataPtr.effect_flags & effect) != 0U)
						{
							if (!onlyAI || (actionDataPtr.misc_flags & 1U) != 0U)
							{
								if (dq_player_ai._CheckCanAction(pChrInfo, actionDataPtr))
								{
									return true;
								}
							}
						}
					}
				}
			}
		}
		else
		{
			BTL_MONSTER_PARAM p_monster_data = pChrInfo.ai_params.p_monster_data;
			if (p_monster_data == null)
			{
				return false;
			}
			for (int j = 0; j < 6; j++)
			{
				ACTION_LIST_E actionId = (ACTION_LIST_E)p_monster_data.aAction[j];
				if (actionId > ACTION_LIST_E.NULL && actionId < ACTION_LIST_E.NUM)
				{
					ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
					if (!(actionDataPtr == null))
					{
						if ((actionDataPtr.effect_flags & effect) != 0U)
						{
							if (dq_player_ai._CheckCanAction(pChrInfo, actionDataPtr))
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same scan as CanUseFlagAction, but an action qualifies by an exact effectType match instead
	/// of a flag bit.
	/// </summary>
	public static bool CanUseTypeAction(BTL_CHARA_INFO pChrInfo, ACTION_EFFECT_E effectType, user_param.DQ_AI_PARAM PlayerActionList, bool onlyAI = true)
	{
		if (pChrInfo.group_id == GROUP_ID.HEROES)
		{
			if (PlayerActionList == null)
			{
				UnityEngine.Debug.Assert(false);
				return false;
			}
			for (int i = 0; i < PlayerActionList.action_num; i++)
			{
				ACTION_LIST_E actionId = (ACTION_LIST_E)PlayerActionList.action_id[i];
				if (actionId > ACTION_LIST_E.NULL && actionId < ACTION_LIST_E.NUM)
				{
					ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
					if (!(actionDataPtr == null))
					{
						if (actionDataPtr.effectType == effectType)
						{
							if (!onlyAI || (actionDataPtr.misc_flags & 1U) != 0U)
							{
								if (dq_player_ai._CheckCanAction(pChrInfo, actionDataPtr))
								{
									return true;
								}
							}
						}
					}
				}
			}
		}
		else
		{
			BTL_MONSTER_PARAM p_monster_data = pChrInfo.ai_params.p_monster_data;
			if (p_monster_data == null)
			{
				return false;
			}
			for (int j = 0; j < 6; j++)
			{
				ACTION_LIST_E actionId = (ACTION_LIST_E)p_monster_data.aAction[j];
				if (actionId > ACTION_LIST_E.NULL && actionId < ACTION_LIST_E.NUM)
				{
					ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
					if (!(actionDataPtr == null))
					{
						if (actionDataPtr.effectType == effectType)
						{
							if (dq_player_ai._CheckCanAction(pChrInfo, actionDataPtr))
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Same scan again, but it looks for the one given action_id. That action must still pass the
	/// onlyAI filter for heroes and _CheckCanAction for everyone.
	/// </summary>
	public static bool CanUseAction(BTL_CHARA_INFO pChrInfo, ACTION_LIST_E action_id, user_param.DQ_AI_PARAM PlayerActionList, bool onlyAI)
	{
		if (pChrInfo.group_id == GROUP_ID.HEROES)
		{
			if (PlayerActionList == null)
			{
				UnityEngine.Debug.Assert(false);
				return false;
			}
			for (int i = 0; i < PlayerActionList.action_num; i++)
			{
				ACTION_LIST_E actionId = (ACTION_LIST_E)PlayerActionList.action_id[i];
				if (actionId == action_id)
				{
					if (actionId > ACTION_LIST_E.NULL && actionId < ACTION_LIST_E.NUM)
					{
						ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
						if (!(actionDataPtr == null))
						{
							if (!onlyAI || (actionDataPtr.misc_flags & 1U) != 0U)
							{
								if (dq_player_ai._CheckCanAction(pChrInfo, actionDataPtr))
								{
									return true;
								}
							}
						}
					}
				}
			}
		}
		else
		{
			BTL_MONSTER_PARAM p_monster_data = pChrInfo.ai_params.p_monster_data;
			if (p_monster_data == null)
			{
				return false;
			}
			for (int j = 0; j < 6; j++)
			{
				ACTION_LIST_E actionId = (ACTION_LIST_E)p_monster_data.aAction[j];
				if (actionId == action_id)
				{
					if (actionId > ACTION_LIST_E.NULL && actionId < ACTION_LIST_E.NUM)
					{
						ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr(actionId);
						if (!(actionDataPtr == null))
						{
							if (dq_player_ai._CheckCanAction(pChrInfo, actionDataPtr))
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Unlike CanUseFlagAction, onlyAI defaults to false here, so actions without misc_flags bit 0
	/// also count. Both heal effect types are tried in turn.
	/// </summary>
	public static bool CanUseHeal(BTL_CHARA_INFO pChrInfo, user_param.DQ_AI_PARAM PlayerActionList = null, bool onlyAI = false)
	{
		return dq_player_ai.CanUseTypeAction(pChrInfo, ACTION_EFFECT_E.KAIFUKU, PlayerActionList, onlyAI) || dq_player_ai.CanUseTypeAction(pChrInfo, ACTION_EFFECT_E.ZENKAIFUKU, PlayerActionList, onlyAI);
	}

	public static bool CanUseRevive(BTL_CHARA_INFO pChrInfo, user_param.DQ_AI_PARAM PlayerActionList = null, bool onlyAI = false)
	{
		return dq_player_ai.CanUseTypeAction(pChrInfo, ACTION_EFFECT_E.FUKKATSU, PlayerActionList, onlyAI);
	}

	public static bool CanUseStateCure(BTL_CHARA_INFO pChrInfo, ref user_param.DQ_AI_PARAM PlayerActionList, bool onlyAI)
	{
		return false;
	}

	/// <summary>
	/// The MP cost is first adjusted by GetUseMp and then checked with CheckUseMP. effect_flags
	/// value 2 blocks the action under state bit 15. Value 4 blocks it under state bit 14 or state
	/// bit 35.
	/// </summary>
	public static bool _CheckCanAction(BTL_CHARA_INFO pCharInfo, ACTION_DATA p_act)
	{
		int useMp = pCharInfo.GetUseMp(p_act.usedMP);
		if (!pCharInfo.CheckUseMP(useMp))
		{
			return false;
		}
		if ((p_act.effect_flags & 2U) != 0U && pCharInfo.CheckState(1L << 15))
		{
			return false;
		}
		if ((p_act.effect_flags & 4U) != 0U && (pCharInfo.CheckState(1L << 14) | pCharInfo.CheckState(1L << 35)))
		{
			return false;
		}
		return true;
	}

	public static void CheckEnemyAction(BTL_CHARA_INFO pCharInfo)
	{
	}

	/// <summary>
	/// A damage, MP-damage or death result counts as bad only when its target has IsSide() equal to
	/// 0. It is not bad when the damage value is below 10% of the HP recorded before the action.
	/// Example: before HP 200 gives a threshold of 20, so 19 damage is not bad and 20 is. An
	/// unknown target id gives false.
	/// </summary>
	public static bool IsBadForPlayer(ref brsCAction action)
	{
		BTL_CHARA_INFO target = dq_battle.btlChrMan.GetCharaInfoPtrScene(action.GetTargetInfoID());
		if (target == null)
		{
			return false;
		}
		bool result = false;
		switch (action.GetActType())
		{
		case brsACTION_TYPE.brsACT_DAMAGE:
		case brsACTION_TYPE.brsACT_MP_DMG:
		case brsACTION_TYPE.brsACT_DEATH:
			if (target.IsSide() == 0)
			{
				result = true;
				brsCDamage damageResult = action.GetDamageResult();
				if (damageResult != null && damageResult.GetValue() < action.GetBeforeInfo().GetHP() * 0.1)
				{
					result = false;
				}
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Rebuilds AiParam from gotAiParam and keeps only entries that pass every filter, in their
	/// original order. An entry qualifies if misc_flags bit 0 is set, its MP use is allowed,
	/// _CheckCanAction passes and it matches the category of Action.ID. action_id, use_item_no and
	/// use_have_item_no are copied at the same index so the three arrays stay aligned.
	/// </summary>
	public static void ListAction(BTL_CHARA_INFO pActCharInfo, user_param.DQ_AI_PARAM AiParam, user_param.DQ_AI_PARAM gotAiParam, CPlayerAIAction Action, PLAYER_AI_TYPE Tactics)
	{
		AiParam.action_num = 0;
		for (int i = 0; i < gotAiParam.action_num; i++)
		{
			ACTION_LIST_E actionId = (ACTION_LIST_E)gotAiParam.action_id[i];
			ACTION_DATA actionData = btl_act.bactGetActionData(actionId);
			if ((actionData.misc_flags & 1U) != 0U)
			{
				// Free actions always pass this filter. An MP-costing action needs Action.UseMP to
				// be nonzero and a tactic other than NOSPELL, so under NOSPELL only actions with
				// usedMP 0 remain.
				if (actionData.usedMP == 0 || (Action.UseMP != 0 && Tactics != PLAYER_AI_TYPE.NOSPELL))
				{
					if (dq_player_ai._CheckCanAction(pActCharInfo, actionData))
					{
						bool match = false;
						ACTION_EFFECT_E effectType = actionData.effectType;
						switch ((DQ_PLAYERAI_ACT)Action.ID)
						{
						case DQ_PLAYERAI_ACT.ATTACK:
						case DQ_PLAYERAI_ACT.ATTACK_MP0:
							if (effectType == ACTION_EFFECT_E.DAMAGE)
							{
								match = true;
							}
							break;
						// Requires both a damage effect and a nonzero MP cost.
						case DQ_PLAYERAI_ACT.ATTACK_MPUSE:
							if (effectType == ACTION_EFFECT_E.DAMAGE)
							{
								match = true;
							}
							if (actionData.usedMP == 0)
							{
								match = false;
							}
							break;
						case DQ_PLAYERAI_ACT.HEAL:
						case DQ_PLAYERAI_ACT.HEAL_MP0:
							if (effectType == ACTION_EFFECT_E.KAIFUKU || effectType == ACTION_EFFECT_E.ZENKAIFUKU)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.REVIVE:
						case DQ_PLAYERAI_ACT.REVIVE_MP0:
							// MEGAZARU is excluded here and can match only under its own MEGAZARU
							// category.
							if (effectType == ACTION_EFFECT_E.FUKKATSU && actionId != ACTION_LIST_E.MEGAZARU)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.CURE:
						case DQ_PLAYERAI_ACT.CURE_MP0:
							if ((ACTION_EFFECT_E.KONRAN_KAIJO <= effectType && effectType <= ACTION_EFFECT_E.DOKU_KAIJO) || effectType == ACTION_EFFECT_E.KONRAN_KAIJO || effectType == ACTION_EFFECT_E.ST_CLR)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.ATTACK_DEATH:
							// Instant-death effects match. SHINIGAMI_KAMA also matches even though
							// its effect type differs.
							if (effectType != ACTION_EFFECT_E.SOKUSHI)
							{
								if (actionId == ACTION_LIST_E.SHINIGAMI_KAMA)
								{
									match = true;
								}
							}
							else
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.CONFUSE:
							if (effectType == ACTION_EFFECT_E.KONRAN)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.SLEEP:
							if (effectType == ACTION_EFFECT_E.MAHI || effectType == ACTION_EFFECT_E.NEMURI)
							{
								match = true;
							}
							if (actionId == ACTION_LIST_E.RARIHO_ARROW)
							{
								match = true;
							}
							if (actionId == ACTION_LIST_E.SIBIRE_UCHI)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.SKIP_TURN:
							if (effectType == ACTION_EFFECT_E.PATH_1)
							{
								match = true;
							}
							if (actionId == ACTION_LIST_E.HEARTBREAK)
							{
								match = true;
							}
							if (actionId == ACTION_LIST_E.MIND_BREAK)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.MAHOTON:
							if (effectType == ACTION_EFFECT_E.MAHOTON)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.MANUSA:
							if (effectType == ACTION_EFFECT_E.MANUSA)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.PESUKATORE:
							if (effectType == ACTION_EFFECT_E.PESUKATORE)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.DEF_DOWN:
							if (effectType == ACTION_EFFECT_E.DEFENCE_DOWN)
							{
								match = true;
							}
							else if (actionId == ACTION_LIST_E.KABUTOWARI)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.AGI_DOWN:
							if (effectType == ACTION_EFFECT_E.AGILITY_DOWN)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.TENSION_SAGE:
							if (effectType == ACTION_EFFECT_E.TENSION_SAGE)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.DIVINE_SPELL:
							if (effectType == ACTION_EFFECT_E.DIVINE_SPELL)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.DEF_UP:
							if (effectType == ACTION_EFFECT_E.DEFENCE_UP)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.AGI_UP:
							if (effectType == ACTION_EFFECT_E.AGILITY_UP)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.TAME:
							if (effectType == ACTION_EFFECT_E.TAMEKEI || effectType == ACTION_EFFECT_E.TENSION_AGE)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.BAIKIRUTO:
							if (effectType == ACTION_EFFECT_E.BAIKIRUTO)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.FUBAHA:
							if (effectType == ACTION_EFFECT_E.FUBAHA)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.MAGIC_BARRIER:
							if (effectType == ACTION_EFFECT_E.MAGIC_BARRIER)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.ICE_SHIELD:
							if (effectType == ACTION_EFFECT_E.ICE_SHIELD)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.FIRE_SHIELD:
							if (effectType == ACTION_EFFECT_E.FIRE_SHIELD)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.GUARD:
							if (effectType == ACTION_EFFECT_E.GUARD)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.MAHOKANTA:
							if (effectType == ACTION_EFFECT_E.MAHOKANTA)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.MAHOTORA:
							if (effectType == ACTION_EFFECT_E.MAHOTORA)
							{
								match = true;
							}
							if (actionId == ACTION_LIST_E.FAIRY_ARROW)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.MAHOAGERU:
							if (effectType == ACTION_EFFECT_E.MAHOAGERU)
							{
								match = true;
							}
							break;
						case DQ_PLAYERAI_ACT.MEGAZARU:
							if (actionId == ACTION_LIST_E.MEGAZARU)
							{
								match = true;
							}
							break;
						}
						// action_num grows by one for each match. The AiParam arrays must hold at
						// least as many slots as gotAiParam.action_num.
						if (match)
						{
							AiParam.action_id[AiParam.action_num] = gotAiParam.action_id[i];
							AiParam.use_item_no[AiParam.action_num] = gotAiParam.use_item_no[i];
							AiParam.use_have_item_no[AiParam.action_num] = gotAiParam.use_have_item_no[i];
							AiParam.action_num++;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Random source shared by every user of this class. It is created with seed argument 0U in the
	/// static constructor.
	/// </summary>
	public static bcalcRand s_AIRnd;

	/// <summary>
	/// Single shared AI parameter object, created once in the static constructor.
	/// </summary>
	public static CPlayerAIParam PlayerAIParam;
}
