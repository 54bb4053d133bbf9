using System;

/// <summary>
/// What a battle unit is about to do this round and the status it carries: the action chosen by
/// the AI or the menu, its target, the per-action history of a multi-action round, and the status
/// bits (bit 1 &lt;&lt; ACTION_STATUS_E) with their timers.
/// </summary>
public class BTL_AI_PARAM : CppClass
{
	/// <summary>Most actions one unit can take in one round.</summary>
	public const int ACT_HISTORY_NUM = 4;

	public ACTION_LIST_E action_id;
	public int action_no;
	public TARGET_DIR direction;
	public TARGET_RANGE range;
	public GROUP_ID target_group_id = GROUP_ID.NONE;
	public int target_group_list_id = -1;
	public GROUP_ID aim_group_id = GROUP_ID.NONE;
	public int aim_group_list_id = -1;

	public ACTION_DATA p_action_data;
	public ACTION_DAMAGE p_damage_data;
	public BTL_MONSTER_PARAM p_monster_data;
	public PLAYER_AI_TYPE playerAIType = PLAYER_AI_TYPE.NULL;

	public int action_count;
	public int action_count_max;
	public bool action_deny_metamorphose;
	public BTL_END_STAT end_status;
	public BTL_CHARA_INFO end_status_supplier;
	public THREATEN threaten;
	public uint roundFlags;
	public int battleFlags;
	public bool while_round_action;
	public int while_round_action_status;
	public bool is_confused_action;
	public bool is_stole_item;
	public bool is_dropped_item;
	public bool reserved_action;
	public int damage_sp;

	// One entry per action of the round, filled as each action is decided.
	public ACTION_LIST_E[] act_action_id = new ACTION_LIST_E[ACT_HISTORY_NUM];
	public int[] act_action_no = new int[ACT_HISTORY_NUM];
	public TARGET_DIR[] act_direction = new TARGET_DIR[ACT_HISTORY_NUM];
	public TARGET_RANGE[] act_range = new TARGET_RANGE[ACT_HISTORY_NUM];
	public GROUP_ID[] act_target_group_id = new GROUP_ID[ACT_HISTORY_NUM];
	public int[] act_target_group_list_id = new int[ACT_HISTORY_NUM];

	// Status bits and, per status id, its timer, the action that caused it and who caused it.
	public long status_flag;
	public long br_status_flag;
	public int[] status_timer = new int[(int)ACTION_STATUS_E.DARK_BARRIER + 1];
	public ACTION_LIST_E[] cause_stat_chg = new ACTION_LIST_E[(int)ACTION_STATUS_E.DARK_BARRIER + 1];
	public BTL_CHARA_INFO[] stat_chg_by = new BTL_CHARA_INFO[(int)ACTION_STATUS_E.DARK_BARRIER + 1];
	// Sub-status per ACTION_SUBSTATUSTYPE_E (slot 1 is SKIPTURN).
	public ACTION_SUBSTATUS_E[] substatus = new ACTION_SUBSTATUS_E[(int)ACTION_SUBSTATUSTYPE_E.SKIPTURN + 1];
	public ACTION_SUBSTATUS_E[] br_substatus = new ACTION_SUBSTATUS_E[(int)ACTION_SUBSTATUSTYPE_E.SKIPTURN + 1];

	public BTL_AI_PARAM()
	{
		for (int i = 0; i < ACT_HISTORY_NUM; i++) {
			act_action_no[i] = -1;
			act_target_group_id[i] = GROUP_ID.NONE;
			act_target_group_list_id[i] = -1;
		}
	}

	public void Copy(BTL_AI_PARAM src)
	{
		action_id = src.action_id;
		action_no = src.action_no;
		direction = src.direction;
		range = src.range;
		target_group_id = src.target_group_id;
		target_group_list_id = src.target_group_list_id;
		aim_group_id = src.aim_group_id;
		aim_group_list_id = src.aim_group_list_id;
		p_action_data = src.p_action_data;
		p_damage_data = src.p_damage_data;
		p_monster_data = src.p_monster_data;
		playerAIType = src.playerAIType;
		action_count = src.action_count;
		action_count_max = src.action_count_max;
		action_deny_metamorphose = src.action_deny_metamorphose;
		end_status = src.end_status;
		end_status_supplier = src.end_status_supplier;
		threaten = src.threaten;
		roundFlags = src.roundFlags;
		battleFlags = src.battleFlags;
		while_round_action = src.while_round_action;
		while_round_action_status = src.while_round_action_status;
		is_confused_action = src.is_confused_action;
		is_stole_item = src.is_stole_item;
		is_dropped_item = src.is_dropped_item;
		reserved_action = src.reserved_action;
		damage_sp = src.damage_sp;
		Array.Copy(src.act_action_id, act_action_id, ACT_HISTORY_NUM);
		Array.Copy(src.act_action_no, act_action_no, ACT_HISTORY_NUM);
		Array.Copy(src.act_direction, act_direction, ACT_HISTORY_NUM);
		Array.Copy(src.act_range, act_range, ACT_HISTORY_NUM);
		Array.Copy(src.act_target_group_id, act_target_group_id, ACT_HISTORY_NUM);
		Array.Copy(src.act_target_group_list_id, act_target_group_list_id, ACT_HISTORY_NUM);
		status_flag = src.status_flag;
		br_status_flag = src.br_status_flag;
		Array.Copy(src.status_timer, status_timer, status_timer.Length);
		Array.Copy(src.cause_stat_chg, cause_stat_chg, cause_stat_chg.Length);
		Array.Copy(src.stat_chg_by, stat_chg_by, stat_chg_by.Length);
		Array.Copy(src.substatus, substatus, substatus.Length);
		Array.Copy(src.br_substatus, br_substatus, br_substatus.Length);
	}
}
