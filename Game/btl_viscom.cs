/*
 * Turns computed battle action results into display records and battle messages. InitializeVISObj
 * fills a VIS_COMMAND_OBJ for one action from an ActionResultSum, and InitializeVISTarget fills a
 * BTL_ACTION_TARGETINFO from a single brsCAction. SetVisAction_All then runs the result handlers,
 * which write reactions, points and success counts onto that pair through the shared ActionParam;
 * InitializeVISTarget must come first because the handlers read the msg_info and range flags it
 * sets. CreateVisObjMessage later reads the filled object and has dq_battle.BtlMess build the
 * action text, and CreateVisObjMessage_for_AfterAction covers item pickup and break messages.
 * Apart from the passed objects, the one piece of shared state is a per-unit save bit used by
 * _check_is_super_high_tension_visualsp.
 */
using UnityEngine;

public static partial class btl_viscom
{
	static btl_viscom()
	{
	}
	/// <summary>
	/// Writes the given function name to the battle debug log only when
	/// DebugDefs.BATTLE_VISCOM_LOG_OUT is on; otherwise it does nothing.
	/// </summary>
	public static void FuncCallLog(string funcStr)
	{
		if (DebugDefs.BATTLE_VISCOM_LOG_OUT)
		{
			BattleDebug.Log(string.Format("btl_viscom : Call -> {0} \n" ,funcStr));
		}
	}
	
	/// <summary>
	/// Returns 0 when the action data has effect type DAMAGE, and 1 for any other effect or for
	/// missing data, so callers test for 0 to find a damage action.
	/// </summary>
	public static int _check_is_dmg_action(ACTION_DATA pActData)
	{
		if ( !( pActData != false))
		{
			return 1;
		}
		if (pActData.effectType == ACTION_EFFECT_E.DAMAGE)
		{
			return 0;
		}
		return 1;
	}
	
	/// <summary>
	/// Returns true the first time it is asked about a unit and sets that unit's save bit, so later
	/// calls return false; in an event battle it always returns true and sets the bit. Example
	/// outside an event: bit clear gives true and sets it, and the next call gives false.
	/// </summary>
	public static bool _check_is_super_high_tension_visualsp(int unit_id)
	{
		int super_flag = save_def.SVBIT_FLG_SUPERHIGHTENSION_ONCE(unit_id);
		if (dq_ctrl_ext.IsRunEventBattle() == true || dq_main.SaveData.GetBitFlag(super_flag) == false)
		{
			dq_main.SaveData.SetBitFlag(super_flag, true);
		}
		else
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Builds the battle messages for one filled VIS_COMMAND_OBJ by passing an argument block to
	/// dq_battle.BtlMess. It returns false only when the object, its action data, the acting
	/// character or its AI params are missing. An object whose unit_id and act_scene_id are both
	/// negative has nothing to show and returns true. Tension release actions, a set end_status and
	/// an ATTACK threaten each produce a single message and end early.
	/// </summary>
	public static bool CreateVisObjMessage(VIS_COMMAND_OBJ pVisObj, CREATE_VIS_INFO info)
	{
		if ( !( pVisObj != false))
		{
			Debug.Assert(false);
			return false;
		}
		if ( ( ( pVisObj.unit_id < 0 ) && ( pVisObj.act_scene_id < 0 ) ) )
		{
			return true;
		}
		if ( !( pVisObj.p_action_data != false))
		{
			Debug.Assert(false);
			BattleDebug.Log("    ****p_action_data:null****\n");
			return false;
		}
		BTL_CHARA_INFO CharaInfo = null;
		CBtlMessage.BTL_MESMAKE_ARGINFO arginfo;
		arginfo = new CBtlMessage.BTL_MESMAKE_ARGINFO();
		arginfo.Initialize();
		// The acting character is looked up by scene id, not unit id; the AI params read next are
		// only checked for presence and are not passed on.
		CharaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(pVisObj.act_scene_id);
		if ( !( CharaInfo != false))
		{
			Debug.Assert(false);
			return false;
		}
		BTL_AI_PARAM pAi_param = CharaInfo.ai_params;
		if ( !( pAi_param != false))
		{
			Debug.Assert(false);
			BattleDebug.Log("    ****pAi_param:null****\n");
			return false;
		}
		arginfo.action_chara = CharaInfo;
		arginfo.visobj = pVisObj;
		arginfo.unique_id = pVisObj.unique_id;
		// Both team slots start at -1 and only slot 0 is filled here: from the caller's
		// call_team_id when it is zero or more, otherwise from the team call in progress, if there
		// is one.
		arginfo.team_id[0] = -1;
		arginfo.team_id[1] = -1;
		if (info.call_team_id >= 0)
		{
			arginfo.team_id[0] = info.call_team_id;
		}
		else if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled())
		{
			arginfo.team_id[0] = battle_cmd.DQCmdBattleMan.IsNowTeamCallingID();
		}
		// A positive special message id replaces the object's own unique_id as the message key.
		if (pVisObj.msg_info_act.special_msg_unique_id > 0)
		{
			arginfo.unique_id = pVisObj.msg_info_act.special_msg_unique_id;
		}
		// Tension release actions get only the tension-down message and skip all action and result
		// text.
		if ( (
			( pVisObj.action_tagid == ACTION_LIST_E.TENSION_KAIJO_P )
			|| 
			( pVisObj.action_tagid == ACTION_LIST_E.TENSION_SUPER_KAIJO_P )
			||
			( pVisObj.action_tagid == ACTION_LIST_E.TENSION_KAIJO_M )
			)
		)
		{
			dq_battle.BtlMess.make_tension_down(ref arginfo, 0);
			return true;
		}
		// A nonzero end_status means the actor could not act, and the disable message, with its
		// supplier, is the only output.
		if (pVisObj.end_status != 0)
		{
			dq_battle.BtlMess.make_action_disable(ref arginfo, pVisObj.end_status, pVisObj.end_status_supplier);
			return true;
		}
		// For a confused action this message comes before the action message, and processing
		// continues.
		if (pVisObj.msg_info_act.is_confused_action_msg == true)
		{
			dq_battle.BtlMess.make_beginaction_state(ref arginfo);
		}
		if (pVisObj.threaten != 0 && pVisObj.threaten == THREATEN.ATTACK)
		{
			dq_battle.BtlMess.make_threaten_msg(ref arginfo, (int)pVisObj.threaten);
			return true;
		}
		// Action tag values below 701 take the normal action message path; all others take the
		// special action path.
		if ((int)pVisObj.action_tagid < 701)
		{
			dq_battle.BtlMess.MakeActionMsg(ref arginfo);
		}
		else
		{
			dq_battle.BtlMess.MakeSpecialActionMsg(ref arginfo);
		}
		// These action_result values produce an execution error message instead of any result
		// text; NOT_SPELL_EFFECTIVE and all other values fall through to the result messages.
		bool isEndMakeMessage = false;
		BTL_CHECK_ACTSTS drv_action_result = pVisObj.action_result;
		switch ( drv_action_result )
		{
		case BTL_CHECK_ACTSTS.NGMP:
		case BTL_CHECK_ACTSTS.MAHOTON:
		case BTL_CHECK_ACTSTS.NOT_CALLTEAM:
		case BTL_CHECK_ACTSTS.ODORIHUJI:
			{
				dq_battle.BtlMess.make_action_exeerr(ref arginfo, (int)pVisObj.action_result);
				isEndMakeMessage = true;
			}
			break;
		case BTL_CHECK_ACTSTS.NOT_SPELL_EFFECTIVE:
			break;
		}
		// Targets and self reactions are handled separately, so one action can emit a target
		// result message followed by a self reaction message.
		if ( !( isEndMakeMessage != false))
		{
			bool is_exist_faction = false;
			bool is_exist_selfreaction = false;
			if (pVisObj.target_idnum > 0)
			{
				is_exist_faction = true;
			}
			if (pVisObj.selfreaction_num > 0)
			{
				is_exist_selfreaction = true;
			}
			// The is_damage_action flag set by SetVisAction_Damage picks which target-result
			// message builder runs.
			if (is_exist_faction != false)
			{
				if (pVisObj.is_damage_action != false)
				{
					dq_battle.BtlMess.make_action_faction_damage(ref arginfo);
				}
				else
				{
					dq_battle.BtlMess.make_action_faction_not_damage(ref arginfo);
				}
			}
			if (is_exist_selfreaction != false)
			{
				// Both tags are saved here, cleared for the self reaction message when needed, and
				// restored afterwards, so the object is left unchanged for later readers.
				ACTION_LIST_E now_action_tagid = pVisObj.action_tagid;
				ACTION_LIST_E now_action_tagid_org = pVisObj.action_tagid_org;
				// Except for the listed actions, both tags are set to NULL while the self reaction
				// message is built; for the listed actions the builder still sees the original
				// tags.
				if ( (
						pVisObj.action_tagid_org != ACTION_LIST_E.MEGANTE ) && 
						( pVisObj.action_tagid_org != ACTION_LIST_E.MEGANTE_M ) && 
						( pVisObj.action_tagid_org != ACTION_LIST_E.MEGAZARU ) && 
						( pVisObj.action_tagid_org != ACTION_LIST_E.MEGAZARU_DANCE ) && 
						( pVisObj.action_tagid_org != ACTION_LIST_E.SYOU_BAKUHATSU ) && 
						( pVisObj.action_tagid_org != ACTION_LIST_E.TAIATARI )
				)
				{
					pVisObj.action_tagid = ACTION_LIST_E.NULL;
					pVisObj.action_tagid_org = ACTION_LIST_E.NULL;
				}
				// is_counter_damage_action, which SetVisAction_Damage sets for COUNTER targets,
				// picks the damage or non-damage builder for the self reaction.
				if (pVisObj.is_counter_damage_action != false)
				{
					arginfo.for_selfreaction = true;
					dq_battle.BtlMess.make_action_faction_damage(ref arginfo);
				}
				else
				{
					arginfo.for_selfreaction = true;
					dq_battle.BtlMess.make_action_faction_not_damage(ref arginfo);
				}
				pVisObj.action_tagid = now_action_tagid;
				pVisObj.action_tagid_org = now_action_tagid_org;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Builds the messages that follow an action: an item pickup when take_item_id is positive and
	/// an item break when break_item_id is positive. Both can apply in one call, with the pickup
	/// first. The actor stays null except for the pickup, where take_item_actor becomes the actor,
	/// and both team slots stay at -1.
	/// </summary>
	public static bool CreateVisObjMessage_for_AfterAction(VIS_COMMAND_OBJ pVisObj, CREATE_VIS_INFO info)
	{
		if ( !( pVisObj != false))
		{
			return false;
		}
		//構築
		CBtlMessage.BTL_MESMAKE_ARGINFO arginfo;
		arginfo = new CBtlMessage.BTL_MESMAKE_ARGINFO();
		arginfo.Initialize();
		arginfo.action_chara = null;
		arginfo.visobj = pVisObj;
		arginfo.unique_id = info.msg_unique_id;
		arginfo.team_id[0] = -1;
		arginfo.team_id[1] = -1;
		//道具を拾った場合
		if (info.take_item_id > 0)
		{
			arginfo.action_chara = info.take_item_actor;
			dq_battle.BtlMess.make_drop_item_msg(ref arginfo, info.take_item_id, info.take_item_actor, info.take_item_target, info.take_item_in_hukuro);
		}
		//道具を壊した場合
		if (info.break_item_id > 0)
		{
			dq_battle.BtlMess.make_break_item_msg(ref arginfo, info.break_item_id);
		}
		return true;
	}
	
	/// <summary>
	/// Fills a VIS_COMMAND_OBJ for one action from the action summary and a brsCAction, resetting
	/// the per-action flags and counters listed below. It returns without change when the object,
	/// the result or the summary's action info is missing.
	/// </summary>
	public static void InitializeVISObj(VIS_COMMAND_OBJ pVisObj, ActionResultSum sum, brsCAction result)
	{
		if ( !( pVisObj != false)) return ;
		if ( !( result != false)) return ;
		if ( !( sum.p_ac_info != false)) return ;
		
		// The fields below are assigned after InitVISCOMMAND, so the values set here are the ones
		// that remain.
		sum.viscom.InitVISCOMMAND(pVisObj, null, dq_battle.btlChrMan.GetCharaInfoPtrScene(sum.act_info_id), (short)sum.msg_unique_id);
		pVisObj.unique_id = (short)sum.msg_unique_id;
		pVisObj.act_scene_id = (short)sum.act_info_id;
		pVisObj.unit_id = (short)sum.au_id;
		pVisObj.action_tagid = sum.action_id;
		pVisObj.action_tagid_org = sum.action_id_org;
		pVisObj.action_count = (short)sum.action_count;
		pVisObj.action_count_max = (short)sum.action_count_max;
		pVisObj.p_action_data = sum.p_act_data;
		// An ATTACK threaten reaction is stored as NONE; any other value is kept as it is.
		if (result.GetOdokasuReaction() != THREATEN.ATTACK)
		{
			pVisObj.threaten = result.GetOdokasuReaction();
		}
		else
		{
			pVisObj.threaten = THREATEN.NONE;
		}
		// end_status, its supplier and action_result start at their no-error values, which
		// CreateVisObjMessage treats as a normal action.
		pVisObj.end_status = BTL_END_STAT.NONE;
		pVisObj.end_status_supplier = null;
		pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
		// Item numbers of zero or less are normalised to -1.
		pVisObj.use_item_no = (short)(int)sum.p_act_chara_info.sts_param.use_item_no;
		if (pVisObj.use_item_no <= 0)
		{
			pVisObj.use_item_no = -1;
		}
		pVisObj.status_error_action = 0;
		pVisObj.status_error_info = 0;
		// The actor's status, sub-status slots 0 and 19 (stored in substatus[0] and [1]) and tame
		// level are copied from sum.p_ac_info.
		pVisObj.status_error_info_result = sum.p_ac_info.GetStatus();
		pVisObj.substatus[0] = (ACTION_SUBSTATUS_E)(int)sum.p_ac_info.GetSubStatus(0);
		pVisObj.substatus[1] = (ACTION_SUBSTATUS_E)(int)sum.p_ac_info.GetSubStatus(19);
		pVisObj.tame_level = sum.p_ac_info.GetTame();
		// Target and self reaction counts start at zero; CreateVisObjMessage reads them to decide
		// which result messages to build.
		pVisObj.target_idnum = 0;
		pVisObj.selfreaction_num = 0;
		pVisObj.sub_bit = 0;
		pVisObj.hide_action_msg = false;
		pVisObj.hide_damage_msg = false;
		pVisObj.no_visual = false;
		pVisObj.is_okobore = false;
		pVisObj.need_personal_msg = false;
		pVisObj.pVisTechInfo = null;
		
		pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
		pVisObj.pVisTechInfo = sum.p_tech_info;
		pVisObj.msg_info_act.action_id_msg = (short)(int)sum.action_id;
		return ;
	}
	
	/// <summary>
	/// Fills one target record from a brsCAction: ids, HP and status after the action, the tame
	/// change, the tension level and the range flags used for message building. It must run before
	/// the SetVisAction handlers, which read msg_info and these flags.
	/// </summary>
	public static void InitializeVISTarget(BTL_ACTION_TARGETINFO pVisTarget, ActionResultSum sum, brsCAction result)
	{
		if ( !( pVisTarget != false)) return ;
		pVisTarget.target_scene_id = (short)result.GetTargetInfoID();
		pVisTarget.target_unit_id = result.GetTargetUnitID();
		pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
		pVisTarget.react_status = 0;
		pVisTarget.hp = result.GetAfterInfo().GetHP();
		pVisTarget.hp_max = result.GetAfterInfo().GetMaxHP();
		pVisTarget.result_status = result.GetAfterInfo().GetStatus();
		pVisTarget.substatus[0] = 0;
		pVisTarget.substatus[1] = (int)result.GetAfterInfo().GetSubStatus(19);
		pVisTarget.tame_level = result.GetAfterInfo().GetTame();
		pVisTarget.tame_chg_status = TAME_CHG_STATUS.NONE;
		// The tame change compares the before and after levels. Example: 2 to 4 gives UP_SUPER, 1
		// to 2 gives UP, 4 to 3 gives DOWN_SUPER, 3 to 1 gives DOWN, and equal levels keep NONE.
		if (result.GetBeforeInfo().GetTame() < result.GetAfterInfo().GetTame())
		{
			if (result.GetAfterInfo().GetTame() == 4)
			{
				pVisTarget.tame_chg_status = TAME_CHG_STATUS.UP_SUPER;
			}
			else
			{
				pVisTarget.tame_chg_status = TAME_CHG_STATUS.UP;
			}
		}
		else if (result.GetBeforeInfo().GetTame() > result.GetAfterInfo().GetTame())
		{
			if (result.GetBeforeInfo().GetTame() == 4)
			{
				pVisTarget.tame_chg_status = TAME_CHG_STATUS.DOWN_SUPER;
			}
			else
			{
				pVisTarget.tame_chg_status = TAME_CHG_STATUS.DOWN;
			}
		}
		pVisTarget.tension_level = TENSION_LEVEL.NONE;
		// The character may be missing; the tension level then stays NONE and could_action keeps
		// the TARGET_MSG_INFO default.
		pVisTarget.p_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(result.GetTargetInfoID());
		if (pVisTarget.p_chara_info != false)
		{
			pVisTarget.tension_level = pVisTarget.p_chara_info.GetTensionLevel(result.GetAfterInfo().GetTame(), result.GetBeforeInfo().GetTame());
		}
		// cause_item_no is copied before the handlers run because the MP damage and MP heal
		// handlers test it.
		pVisTarget.cause_item_no = result.GetCauseItemNo();
		pVisTarget.msg_special_id = 0;
		pVisTarget.msg_info = new TARGET_MSG_INFO();
		if (pVisTarget.p_chara_info != false)
		{
			pVisTarget.msg_info.could_action = pVisTarget.p_chara_info.CanAction(true, true);
		}
		// For cause item 37, a result that carries an MP heal is grouped with the counter results
		// even without the counter flag.
		bool is_counter_flag = result.GetCounterFlag();
		if (result.GetCauseItemNo() == 37)
		{
			if ((result.GetMpHealResult()) != false)
			{
				is_counter_flag = true;
			}
		}
		// There are three groups of summary counts: tgt_* for the first call of a normal action,
		// add_* for later calls, and ctr_* for counter results. Each group feeds the same flag
		// rules below.
		if (is_counter_flag == false)
		{
			if ( result.GetActionCallCnt() == 1)/*通常*/
			{
				// More than one damaged target, or more than one undamaged target, marks the
				// action as wide range. Example: tgt_dmg_num 3 with tgt_ndmg_num 0 gives true,
				// while 1 and 1 gives false.
				if (sum.tgt_dmg_num > 1 || sum.tgt_ndmg_num >1)
				{
					pVisTarget.is_wide_range = true;
				}
				else
				{
					pVisTarget.is_wide_range = false;
				}
				if (sum.tgt_dmg_is_same_unit || sum.tgt_ndmg_is_same_unit)
				{
					pVisTarget.is_same_unit = true;
				}
				else
				{
					pVisTarget.is_same_unit = false;
				}
				if (sum.tgt_dmg_is_alone || sum.tgt_ndmg_is_alone)
				{
					pVisTarget.is_alone = true;
				}
				else
				{
					pVisTarget.is_alone = false;
				}
				// The action counts as effective when either effective-target count is at least
				// one.
				if (sum.tgt_dmg_v_num >= 1 || sum.tgt_ndmg_v_num >= 1)
				{
					pVisTarget.is_effective = true;
				}
				else
				{
					pVisTarget.is_effective = false;
				}
				// The effective-range flags are all false when either effective count is zero or
				// less. They are set to a single target when either count is exactly 1. Otherwise
				// they mark wide range and copy the group's same-unit and alone flags.
				if (sum.tgt_dmg_v_num <= 0 || sum.tgt_ndmg_v_num <= 0)
				{
					pVisTarget.is_eff_wide_range = false;
					pVisTarget.is_eff_same_unit = false;
					pVisTarget.is_eff_alone = false;
				}
				else if (sum.tgt_dmg_v_num == 1 || sum.tgt_ndmg_v_num == 1)
				{
					pVisTarget.is_eff_wide_range = false;
					pVisTarget.is_eff_same_unit = true;
					pVisTarget.is_eff_alone = true;
				}
				else
				{
					pVisTarget.is_eff_wide_range = true;
					if (sum.tgt_dmg_is_same_unit || sum.tgt_ndmg_is_same_unit)
					{
						pVisTarget.is_eff_same_unit = true;
					}
					else
					{
						pVisTarget.is_eff_same_unit = false;
					}
					if (sum.tgt_dmg_is_alone || sum.tgt_ndmg_is_alone)
					{
						pVisTarget.is_eff_alone = true;
					}
					else
					{
						pVisTarget.is_eff_alone = false;
					}
				}
			}
			else
			{
				// Later calls of the same action use the add_* counts with the same rules as the
				// first call.
				if (sum.add_dmg_num > 1 || sum.add_ndmg_num >1)
				{
					pVisTarget.is_wide_range = true;
				}
				else
				{
					pVisTarget.is_wide_range = false;
				}
				if (sum.add_dmg_is_same_unit || sum.add_ndmg_is_same_unit)
				{
					pVisTarget.is_same_unit = true;
				}
				else
				{
					pVisTarget.is_same_unit = false;
				}
				if (sum.add_dmg_is_alone || sum.add_ndmg_is_alone)
				{
					pVisTarget.is_alone = true;
				}
				else
				{
					pVisTarget.is_alone = false;
				}
				if (sum.add_dmg_v_num >= 1 || sum.add_ndmg_v_num >= 1)
				{
					pVisTarget.is_effective = true;
				}
				else
				{
					pVisTarget.is_effective = false;
				}
				if (sum.add_dmg_v_num <= 0 || sum.add_ndmg_v_num <= 0)
				{
					pVisTarget.is_eff_wide_range = false;
					pVisTarget.is_eff_same_unit = false;
					pVisTarget.is_eff_alone = false;
				}
				else if (sum.add_dmg_v_num == 1 || sum.add_ndmg_v_num == 1)
				{
					pVisTarget.is_eff_wide_range = false;
					pVisTarget.is_eff_same_unit = true;
					pVisTarget.is_eff_alone = true;
				}
				else
				{
					pVisTarget.is_eff_wide_range = true;
					if (sum.add_dmg_is_same_unit || sum.add_ndmg_is_same_unit)
					{
						pVisTarget.is_eff_same_unit = true;
					}
					else
					{
						pVisTarget.is_eff_same_unit = false;
					}
					if (sum.add_dmg_is_alone || sum.add_ndmg_is_alone)
					{
						pVisTarget.is_eff_alone = true;
					}
					else
					{
						pVisTarget.is_eff_alone = false;
					}
				}
			}
		}
		else/*反射*/
		{
			// Counter results use the ctr_* counts with the same rules.
			if (sum.ctr_dmg_num > 1 || sum.ctr_ndmg_num >1)
			{
				pVisTarget.is_wide_range = true;
			}
			else
			{
				pVisTarget.is_wide_range = false;
			}
			if (sum.ctr_dmg_is_same_unit || sum.ctr_ndmg_is_same_unit)
			{
				pVisTarget.is_same_unit = true;
			}
			else
			{
				pVisTarget.is_same_unit = false;
			}
			if (sum.ctr_dmg_is_alone || sum.ctr_ndmg_is_alone)
			{
				pVisTarget.is_alone = true;
			}
			else
			{
				pVisTarget.is_alone = false;
			}
			if (sum.ctr_dmg_v_num >= 1 || sum.ctr_ndmg_v_num >= 1)
			{
				pVisTarget.is_effective = true;
			}
			else
			{
				pVisTarget.is_effective = false;
			}
			if (sum.ctr_dmg_v_num <= 0 || sum.ctr_ndmg_v_num <= 0)
			{
				pVisTarget.is_eff_wide_range = false;
				pVisTarget.is_eff_same_unit = false;
				pVisTarget.is_eff_alone = false;
			}
			else if (sum.ctr_dmg_v_num == 1 || sum.ctr_ndmg_v_num == 1)
			{
				pVisTarget.is_eff_wide_range = false;
				pVisTarget.is_eff_same_unit = true;
				pVisTarget.is_eff_alone = true;
			}
			else
			{
				pVisTarget.is_eff_wide_range = true;
				if (sum.ctr_dmg_is_same_unit || sum.ctr_ndmg_is_same_unit)
				{
					pVisTarget.is_eff_same_unit = true;
				}
				else
				{
					pVisTarget.is_eff_same_unit = false;
				}
				if (sum.ctr_dmg_is_alone || sum.ctr_ndmg_is_alone)
				{
					pVisTarget.is_eff_alone = true;
				}
				else
				{
					pVisTarget.is_eff_alone = false;
				}
			}
		}
		return ;
	}
	
	/// <summary>
	/// Runs every result handler in a fixed order on the same param. The Damage, Heal, MPDamage and
	/// MPHeal handlers each return at once when their part of the result is absent, so one
	/// brsCAction can add several kinds of data. The reaction motion is computed last, from the HP,
	/// max HP and status after the action.
	/// </summary>
	public static void SetVisAction_All(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		SetVisAction_Damage(sum, ref param, result);
		SetVisAction_Heal(sum, ref param, result);
		SetVisAction_MPDamage(sum, ref param, result);
		SetVisAction_MPHeal(sum, ref param, result);
		SetVisAction_Tame(sum, ref param, result);
		SetVisAction_StatusChange(sum, ref param, result);
		SetVisAction_Death(sum, ref param, result);
		SetVisAction_Revival(sum, ref param, result);
		SetVisAction_CallFamily(sum, ref param, result);
		SetVisAction_CallFriend(sum, ref param, result);
		SetVisAction_Metamorphose(sum, ref param, result);
		SetVisAction_Failed(sum, ref param, result);
		SetVisAction_NoAction(sum, ref param, result);
		SetVisAction_NG(sum, ref param, result);
		SetVisAction_Escape(sum, ref param, result);
		SetVisAction_Steal(sum, ref param, result);
		SetVisAction_ParameterChange(sum, ref param, result);
		SetVisAction_ETC(sum, ref param, result);
		// The reaction motion and the result reference are written only when a target record
		// exists.
		if (param.pVisTarget != false)
		{
			param.pVisTarget.react_mot = (sbyte)btl_playdata.check_base_motion_type(result.GetAfterInfo().GetHP(), result.GetAfterInfo().GetMaxHP(), result.GetAfterInfo().GetStatus());
		}
		if (param.pVisTarget != false)
		{
			param.pVisTarget.msg_info.result = result;
		}
	}
	
	/// <summary>
	/// Records HP damage on the current target: the reaction type, the points, the kaishin flag and
	/// the success count. It also handles special cases for counter results, metamorphosis and
	/// sleep recovery. Any missing input ends it silently.
	/// </summary>
	public static void SetVisAction_Damage(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		FuncCallLog("SetVisAction_Damage()");
		brsCDamage pDamage = result.GetDamageResult();
		if ( !( pDamage != false))
		{
			return ;
		}
		brsCTargetInfo pBeforeInfo = result.GetBeforeInfo();
		brsCTargetInfo pAfterInfo = result.GetAfterInfo();
		VIS_COMMAND_OBJ pVisObj = param.pVisObj;
		BTL_ACTION_TARGETINFO pVisTarget = param.pVisTarget;
		if ( !( pBeforeInfo != false))
		{
			return ;
		}
		if ( !( pAfterInfo != false))
		{
			return ;
		}
		if ( !( pVisObj != false))
		{
			return ;
		}
		if ( !( pVisTarget != false))
		{
			return ;
		}
		ACTION_LIST_E action_id = result.GetActionID();
		// The action's data is read for its tameEffecive setting, which the kaishin check uses
		// below.
		ACTION_DATA pActData = dq_battle.monsterAI.getActionDataPtr(action_id);
		pVisTarget.msg_info.default_effect = ACTION_EFFECT_E.DAMAGE;
		// Counter targets set a separate damage flag so CreateVisObjMessage can tell self reaction
		// damage from target damage.
		if (param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER)
		{
			pVisObj.is_counter_damage_action = true;
		}
		else
		{
			pVisObj.is_damage_action = true;
		}
		if ( (pBeforeInfo != false) && ( pAfterInfo!=false ))
		{
			// result_point holds the HP before the hit and add_point holds the damage value.
			pVisTarget.result_point = pBeforeInfo.GetHP();
			pVisTarget.add_point = pDamage.GetValue();
			pVisTarget.kaishin_flag = pDamage.GetKaishinFlag();
			// Without a kaishin hit, an action whose tame effect is not OFF still gets the flag
			// when the actor's tame level is 3 or more.
			if ( (pVisTarget.kaishin_flag == false) && ( pActData.tameEffecive != ACTION_TAME.OFF ) )
			{
				int tame_lv = result.GetActorInfo().GetTame();
				if (tame_lv >= 3)
				{
					pVisTarget.kaishin_flag = tame_lv != 0;
				}
			}
			// Each kaishin target adds one to the acting character's kaishin_count.
			if ( pVisObj.p_chara_info != null )
			{
				pVisObj.p_chara_info.kaishin_count += ( pVisTarget.kaishin_flag == true ) ? 1 : 0;
			}
			// Wide range targets that are not alone get the DMG2 and DEAD2 reactions; all others
			// get DMG and DEAD. A dead target also has its tame level reset to 0.
			if (pVisTarget.is_wide_range != false && pVisTarget.is_alone == false)
			{
				if (pAfterInfo.IsDead() != false)
				{
					pVisTarget.reaction = BTL_DMG_REACT.DEAD2;
					pVisTarget.msg_info.is_success = true;
					param.pVisObj.success_cnt++;
					pVisTarget.tame_level = 0;
				}
				else
				{
					pVisTarget.reaction = BTL_DMG_REACT.DMG2;
					pVisTarget.msg_info.is_success = true;
					param.pVisObj.success_cnt++;
				}
				// The reflection and zero-damage checks run after the death or damage reaction is
				// chosen and replace it, clearing is_success. Reflection takes precedence and also
				// sets IsMahokantaReflect on param.
				if (pDamage.IsDmgReflect() != false)
				{
					pVisTarget.reaction = BTL_DMG_REACT.MAHOKANTA;
					pVisTarget.msg_info.is_success = false;
					param.IsMahokantaReflect = true;
				}
				else if (pDamage.GetValue() == 0)
				{
					pVisTarget.reaction = BTL_DMG_REACT.NODMG2;
					pVisTarget.msg_info.is_success = false;
					pVisTarget.msg_info.is_effect_zero = false;
				}
			}
			else
			{
				if (pAfterInfo.IsDead() != false)
				{
					pVisTarget.reaction = BTL_DMG_REACT.DEAD;
					pVisTarget.msg_info.is_success = true;
					param.pVisObj.success_cnt++;
					pVisTarget.tame_level = 0;
				}
				else
				{
					pVisTarget.reaction = BTL_DMG_REACT.DMG;
					pVisTarget.msg_info.is_success = true;
					param.pVisObj.success_cnt++;
				}
				if (pDamage.IsDmgReflect() != false)
				{
					pVisTarget.reaction = BTL_DMG_REACT.MAHOKANTA;
					pVisTarget.msg_info.is_success = false;
					param.IsMahokantaReflect = true;
				}
				else if (pDamage.GetValue() == 0)
				{
					pVisTarget.reaction = BTL_DMG_REACT.NODMG;
					pVisTarget.msg_info.is_success = false;
					pVisTarget.msg_info.is_effect_zero = false;
				}
			}
			// SetMissAvoidMotion is called after the reaction is chosen, so it receives the final
			// reaction.
			SetMissAvoidMotion(pVisTarget, result);
			//「たいあたり自傷バージョン」はやられお待ちのメッセージを表示
			if (sum.action_id_org == ACTION_LIST_E.TAIATARI && param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER && pVisTarget.msg_info.is_success == true)
			{
				pVisTarget.msg_special_id = 1;
			}
			// These two actions, on a normal target without a kaishin hit, are relabelled as
			// ATTACK in both tags of the shared object.
			if ( (sum.action_id_org == ACTION_LIST_E.TUKON_ICHIGEKI_1 )
			||   (sum.action_id_org == ACTION_LIST_E.TUKON_ICHIGEKI_2) )
			{
				if (param.CurrentTargetType == 0 && pDamage.GetKaishinFlag() == false)
				{
					pVisObj.action_tagid = ACTION_LIST_E.ATTACK;
					pVisObj.action_tagid_org = ACTION_LIST_E.ATTACK;
				}
			}
			// On a normal target, while the summary still holds counter metamorphoses, the loop
			// reads ahead through sum.act_rslt for the next counter result that has one. It stops
			// at the next non-counter first-call result, so it searches only the current action's
			// results. On a match it records the new unit id and lowers ctr_metamorphose by one.
			// It then calls Back once per result read, returning the cursor to where it started.
			if (param.CurrentTargetType == 0 && sum.ctr_metamorphose > 0)
			{
				int idx = 0;
				brsCAction p_action_result = null;
				while (((p_action_result = sum.act_rslt.Get())) != false)
				{
					idx++;
					if (p_action_result.GetCounterFlag() == false && p_action_result.GetActionCallCnt() == 1)
					{
						break;
					}
					if (p_action_result.GetCounterFlag() != false)
					{
						brsCMetamorphose pMetamorphose = p_action_result.GetMetamorphoseResult();
						if (pMetamorphose != false)
						{
							pVisTarget.metamorphose_unit_id = pMetamorphose.GetNewUnitID();
							sum.ctr_metamorphose--;
							break;
						}
					}
				}
				for (int loop_count = 0; loop_count < idx; loop_count++)
				{
					sum.act_rslt.Back();
				}
			}
			// Sleep recovery adds a second target record for the same result with react_status 3,
			// carrying the cleared status and the status bits that changed. Example: before 0101
			// and after 0110 give status_on 0010 and status_off 0001.
			if (pDamage.IsRecoverSleep() != false)
			{
				pVisTarget.react_status = 0;
				BTL_ACTION_TARGETINFO pVisTarget_2 = sum.CreateVISTarget(pVisObj, result);
				if ( !( pVisTarget_2 != false))
				{
					Debug.Assert(false);
					return ;
				}
				pVisTarget_2.react_status = 3;
				pVisTarget_2.add_status |= pDamage.GetClrStatus();
				pVisTarget_2.msg_info.is_success = true;
				pVisTarget_2.status_on = ~pBeforeInfo.GetStatus() & pAfterInfo.GetStatus();
				pVisTarget_2.status_off = pBeforeInfo.GetStatus() & ~pAfterInfo.GetStatus();
				// The cleared-status bit tested here selects KONRAN_KAIJO; any other recovery uses
				// NEMURI_KAIJYO. Only that default effect is used for the message.
				if ((pDamage.GetClrStatus() & 262144) != 0)
				{
					pVisTarget_2.msg_info.default_effect = ACTION_EFFECT_E.KONRAN_KAIJO;
				}
				else
				{
					pVisTarget_2.msg_info.default_effect = ACTION_EFFECT_E.NEMURI_KAIJYO;
				}
				pVisTarget_2.msg_info.is_use_only_default_effect = true;
			}
		}
	}
	
	/// <summary>
	/// Records HP healing: a positive result value gives a HEAL reaction and counts as a success,
	/// while zero or less becomes NO_REACT with add_point forced to 0.
	/// </summary>
	public static void SetVisAction_Heal(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		brsCHeal pHeal = result.GetHealResult();
		if ( !( pHeal != false))
		{
			return ;
		}
		brsCTargetInfo pBeforeInfo = result.GetBeforeInfo();
		brsCTargetInfo pAfterInfo = result.GetAfterInfo();
		VIS_COMMAND_OBJ pVisObj = param.pVisObj;
		BTL_ACTION_TARGETINFO pVisTarget = param.pVisTarget;
		if ( !( pBeforeInfo != false))
		{
			return ;
		}
		if ( !( pAfterInfo != false))
		{
			return ;
		}
		if ( !( pVisObj != false))
		{
			return ;
		}
		if ( !( pVisTarget != false))
		{
			return ;
		}
		param.pVisTarget.msg_info.default_effect = ACTION_EFFECT_E.KAIFUKU;
		if ( (pBeforeInfo != false) && ( pAfterInfo!=false ))
		{
			pVisTarget.result_point = pBeforeInfo.GetHP();
			pVisTarget.add_point = pHeal.GetResultValue();
			if (pVisTarget.add_point > 0)
			{
				pVisTarget.reaction = BTL_DMG_REACT.HEAL;
				pVisTarget.msg_info.is_success = true;
				param.pVisObj.success_cnt++;
			}
			else
			{
				pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
				pVisTarget.add_point = 0;
				pVisTarget.msg_info.is_success = false;
			}
		}
	}
	
	/// <summary>
	/// Records MP damage by the same rule as healing, but starting from the MP before the action.
	/// An item-caused hit sets msg_special_id 10, and no MP loss marks the effect as zero.
	/// </summary>
	public static void SetVisAction_MPDamage(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		brsCMpDamage pMPDamage = result.GetMpDamageResult();
		if ( !( pMPDamage != false))
		{
			return ;
		}
		brsCTargetInfo pBeforeInfo = result.GetBeforeInfo();
		brsCTargetInfo pAfterInfo = result.GetAfterInfo();
		VIS_COMMAND_OBJ pVisObj = param.pVisObj;
		BTL_ACTION_TARGETINFO pVisTarget = param.pVisTarget;
		if ( !( pBeforeInfo != false))
		{
			return ;
		}
		if ( !( pAfterInfo != false))
		{
			return ;
		}
		if ( !( pVisObj != false))
		{
			return ;
		}
		if ( !( pVisTarget != false))
		{
			return ;
		}
		param.pVisTarget.msg_info.default_effect = ACTION_EFFECT_E.MP_SUB;
		if ( (pBeforeInfo != false) && ( pAfterInfo!=false ))
		{
			pVisTarget.result_point = pBeforeInfo.GetMP();
			pVisTarget.add_point = pMPDamage.GetResultValue();
			if (pVisTarget.add_point > 0)
			{
				pVisTarget.reaction = BTL_DMG_REACT.MP_DAMAGE;
				pVisTarget.msg_info.is_success = true;
				param.pVisObj.success_cnt++;
				if (pVisTarget.cause_item_no > 0)
				{
					pVisTarget.msg_special_id = 10;
				}
			}
			else
			{
				pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
				pVisTarget.add_point = 0;
				pVisTarget.msg_info.is_success = false;
				pVisTarget.msg_info.is_effect_zero = true;
			}
		}
	}
	
	/// <summary>
	/// Records MP healing with the same positive-value rule as the other handlers.
	/// </summary>
	public static void SetVisAction_MPHeal(ActionResultSum sum, ref ActionParam param, brsCAction result)
	{
		brsCMpHeal pMPHeal = result.GetMpHealResult();
		if ( !( pMPHeal != false))
		{
			return ;
		}
		brsCTargetInfo pBeforeInfo = result.GetBeforeInfo();
		brsCTargetInfo pAfterInfo = result.GetAfterInfo();
		VIS_COMMAND_OBJ pVisObj = param.pVisObj;
		BTL_ACTION_TARGETINFO pVisTarget = param.pVisTarget;
		if ( !( pBeforeInfo != false))
		{
			return ;
		}
		if ( !( pAfterInfo != false))
		{
			return ;
		}
		if ( !( pVisObj != false))
		{
			return ;
		}
		if ( !( pVisTarget != false))
		{
			return ;
		}
		param.pVisTarget.msg_info.default_effect = ACTION_EFFECT_E.MP_ADD;
		if ( (pBeforeInfo != false) && ( pAfterInfo!=false ))
		{
			pVisTarget.result_point = pBeforeInfo.GetMP();
			pVisTarget.add_point = pMPHeal.GetResultValue();
			if (pVisTarget.add_point > 0)
			{
				pVisTarget.reaction = BTL_DMG_REACT.MP_HEAL;
				pVisTarget.msg_info.is_success = true;
				param.pVisObj.success_cnt++;
			}
			else
			{
				pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
				pVisTarget.add_point = 0;
				pVisTarget.msg_info.is_success = false;
			}
		}
		// This check runs whether or not the heal had any effect, hiding the message for any
		// item-caused MP heal on a counter target.
		if (param.CurrentTargetType == ActionParam.AP_TARGET_TYPE.COUNTER && pVisTarget.cause_item_no > 0)
		{
			pVisTarget.msg_info.hide_msg = true;
		}
	}

}
