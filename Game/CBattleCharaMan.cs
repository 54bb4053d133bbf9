using UnityEngine;

/// <summary>
/// Holds every unit of a battle (btl_chrinfo.CBATTLE_CHARA_MAN slots): party members at scene ids
/// 0 to 3, the guest NPC at 4, monsters from 5 up. Units are found by scene id, by group and list
/// position, by unit id, or chosen by side/group with the same filter everywhere:
/// alive_only (HP left and not dead), with_standby (also units waiting to join), with_extinct
/// (also units that left the field), except_scene_id (one unit left out, -1 for none) and
/// with_escape (also units that ran away).
/// </summary>
public partial class CBattleCharaMan : CppClass
{
	public const int CHARA_MAX = btl_chrinfo.CBATTLE_CHARA_MAN;
	public const int PARTY_SCENE_NUM = 4;
	public const int NPC_SCENE_ID = 4;
	public const int MONSTER_SCENE_TOP = 5;
	/// <summary>Units one monster group may hold.</summary>
	public const int GROUP_MEMBER_MAX = 8;

	BTL_CHARA_INFO[] m_chara_info = new BTL_CHARA_INFO[CHARA_MAX];
	// Saved copies for PushCharaInfo/PopCharaInfo (an AI trial run is undone with them).
	BTL_CHARA_INFO[] m_pushed_info;
	int m_next_identification;
	int[] m_chara_data_bit = new int[CHARA_MAX];

	public CBattleCharaMan()
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			m_chara_info[i] = new BTL_CHARA_INFO();
		}
	}

	public BTL_CHARA_INFO[] GetCharaInfoPtr()
	{
		return m_chara_info;
	}

	public int GetCharaInfoNum()
	{
		return CHARA_MAX;
	}

	public bool IsValidCharaInfo(BTL_CHARA_INFO info)
	{
		if (info == null || !info.IsEnable()) {
			return false;
		}
		for (int i = 0; i < CHARA_MAX; i++) {
			if (m_chara_info[i] == info) {
				return true;
			}
		}
		return false;
	}

	// ---------------------------------------------------------------- look-ups

	public BTL_CHARA_INFO GetCharaInfoPtrScene(int scene_id)
	{
		if (scene_id < 0) {
			return null;
		}
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.unit_id >= 0 && info.scene_id == scene_id) {
				return info;
			}
		}
		return null;
	}

	public BTL_CHARA_INFO GetCharaInfoPtrGroupList(GROUP_ID group_id, int group_list_id)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsEnable() && info.group_id == group_id && info.group_list_id == group_list_id) {
				return info;
			}
		}
		return null;
	}

	/// <summary>The party member standing at party order (scene id) order.</summary>
	public BTL_CHARA_INFO GetPartyCharaInfoPtrByOrder(int order)
	{
		if (order < 0 || order >= PARTY_SCENE_NUM) {
			return null;
		}
		return GetCharaInfoPtrScene(order);
	}

	public BTL_CHARA_INFO GetPartyCharaInfoPtrByUnit(int unit_id)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsEnable() && info.unit_id == unit_id && info.IsSide() == GROUP_ABSID.PLAYER) {
				return info;
			}
		}
		return null;
	}

	public BTL_CHARA_INFO SearchUnit(int unit_id, bool alive_only = true, bool with_standby = false, int except_scene_id = -1, bool with_escape = false)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.unit_id == unit_id && IsChosen(info, alive_only, with_standby, false, except_scene_id, with_escape)) {
				return info;
			}
		}
		return null;
	}

	/// <summary>The unit that first came into battle as unit_id (before any transformation).</summary>
	public BTL_CHARA_INFO SearchFirstUnit(int unit_id)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsEnable() && info.first_unit_id == unit_id) {
				return info;
			}
		}
		return null;
	}

	// ---------------------------------------------------------------- choosing

	bool IsChosen(BTL_CHARA_INFO info, bool alive_only, bool with_standby, bool with_extinct, int except_scene_id, bool with_escape)
	{
		if (info.unit_id < 0 || info.scene_id < 0) {
			return false;
		}
		if (info.extinction && !with_extinct) {
			return false;
		}
		if (info.is_standby && !with_standby) {
			return false;
		}
		if (info.escape && !with_escape) {
			return false;
		}
		if (except_scene_id >= 0 && info.scene_id == except_scene_id) {
			return false;
		}
		if (alive_only && (info.GetHp() <= 0 || info.CheckState(1L << (int)ACTION_STATUS_E.DEAD))) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Whether ChooseSide/ChooseGroup take a unit. choose_live alone keeps only the living;
	/// choose_dead as well (or neither) takes the living and the dead. Standby units come only
	/// with choose_standby, escaped ones only with with_escape; vanished units never.
	/// </summary>
	bool IsPicked(BTL_CHARA_INFO info, bool choose_live, bool choose_dead, bool choose_standby, int except_scene_id, bool with_escape)
	{
		return IsChosen(info, choose_live && !choose_dead, choose_standby, false, except_scene_id, with_escape);
	}

	int Choose(System.Predicate<BTL_CHARA_INFO> match, BTL_CHARA_INFO[] list, int max, bool choose_live, bool choose_dead, bool choose_standby, int except_scene_id, bool with_escape)
	{
		int count = 0;
		for (int i = 0; i < CHARA_MAX && count < max; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (!match(info) || !IsPicked(info, choose_live, choose_dead, choose_standby, except_scene_id, with_escape)) {
				continue;
			}
			if (list != null && count < list.Length) {
				list[count] = info;
			}
			count++;
		}
		return count;
	}

	/// <summary>
	/// Puts the chosen units of one side into list (may be null to only count) and returns how many
	/// (see IsPicked for the flags: the AI's revive passes choose_dead to find the fallen).
	/// </summary>
	public int ChooseSide(GROUP_ABSID side, BTL_CHARA_INFO[] list, int max, bool choose_live = true, bool choose_dead = false, bool choose_standby = false, int except_scene_id = -1, bool with_escape = false)
	{
		return Choose(info => info.IsSide() == side, list, max, choose_live, choose_dead, choose_standby, except_scene_id, with_escape);
	}

	public int ChooseGroup(GROUP_ID group_id, BTL_CHARA_INFO[] list, int max, bool choose_live = true, bool choose_dead = false, bool choose_standby = false, int except_scene_id = -1, bool with_escape = false)
	{
		return Choose(info => info.group_id == group_id, list, max, choose_live, choose_dead, choose_standby, except_scene_id, with_escape);
	}

	/// <summary>
	/// The units an action's decided target covers: one unit, its group or its side (TARGET_RANGE),
	/// on the side TARGET_DIR names seen from the actor. no_sindan leaves out units that are already
	/// down.
	/// </summary>
	public int ChooseTarget(BTL_CHARA_INFO actor, BTL_CHARA_INFO[] list, int max, bool no_sindan)
	{
		if (actor == null) {
			return 0;
		}
		BTL_AI_PARAM prm = actor.ai_params;
		GROUP_ABSID my_side = actor.IsSide();
		GROUP_ABSID other_side = my_side == GROUP_ABSID.PLAYER ? GROUP_ABSID.MONSTER : GROUP_ABSID.PLAYER;
		switch (prm.range) {
		case TARGET_RANGE.NONE:
			return 0;
		case TARGET_RANGE.ONE: {
				BTL_CHARA_INFO one = prm.direction == TARGET_DIR.ME ? actor : GetCharaInfoPtrGroupList(prm.target_group_id, prm.target_group_list_id);
				if (one == null || (no_sindan && !one.IsAlive()) || max <= 0) {
					return 0;
				}
				list[0] = one;
				return 1;
			}
		case TARGET_RANGE.GROUP:
			return ChooseGroup(prm.target_group_id, list, max, no_sindan, false, false, -1, false);
		case TARGET_RANGE.GROUP_OMIT_SELF:
			return ChooseGroup(prm.target_group_id, list, max, no_sindan, false, false, actor.scene_id, false);
		case TARGET_RANGE.ALL_OMIT_SELF:
			return ChooseSide(prm.direction == TARGET_DIR.ENEMY ? other_side : my_side, list, max, no_sindan, false, false, actor.scene_id, false);
		default:
			if (prm.direction == TARGET_DIR.BOTH) {
				return Choose(info => info.IsSide() != GROUP_ABSID.UNKNOWN, list, max, no_sindan, false, false, -1, false);
			}
			return ChooseSide(prm.direction == TARGET_DIR.ENEMY ? other_side : my_side, list, max, no_sindan, false, false, -1, false);
		}
	}

	/// <summary>Counts the units of unit_id; per_group (may be null) gets the count of each group id.</summary>
	public int CountUnit(int unit_id, int[] per_group, bool alive_only, bool with_standby, bool with_extinct, int except_scene_id, bool with_escape)
	{
		if (per_group != null) {
			for (int i = 0; i < per_group.Length; i++) {
				per_group[i] = 0;
			}
		}
		int count = 0;
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.unit_id != unit_id || !IsChosen(info, alive_only, with_standby, with_extinct, except_scene_id, with_escape)) {
				continue;
			}
			count++;
			int g = (int)info.group_id;
			if (per_group != null && g >= 0 && g < per_group.Length) {
				per_group[g]++;
			}
		}
		return count;
	}

	public System.Collections.Generic.List<BTL_CHARA_INFO> GetAliveMonsters()
	{
		var list = new System.Collections.Generic.List<BTL_CHARA_INFO>();
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsSide() == GROUP_ABSID.MONSTER && IsChosen(info, true, false, false, -1, false)) {
				list.Add(info);
			}
		}
		return list;
	}

	public int GetAliveNumInGroup(GROUP_ID group_id)
	{
		return ChooseGroup(group_id, null, CHARA_MAX, true, false, false, -1, false);
	}

	public bool IsAllDeadInGroup(GROUP_ID group_id)
	{
		return GetAliveNumInGroup(group_id) == 0;
	}

	// ---------------------------------------------------------------- slots for new units

	/// <summary>An empty slot (no unit in it), or null when all are taken.</summary>
	public BTL_CHARA_INFO GetFreeCharaInfo()
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.unit_id < 0 && !info.call_reserved_tmp) {
				info.identification = ++m_next_identification;
				return info;
			}
		}
		return null;
	}

	/// <summary>A slot for a called monster; a slot whose monster is gone for good may be taken too.</summary>
	public BTL_CHARA_INFO GetFreeCharaInfoForMonster(int scene_id, int group_list_id)
	{
		BTL_CHARA_INFO info = GetFreeCharaInfo();
		if (info != null) {
			return info;
		}
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO gone = m_chara_info[i];
			if (gone.IsSide() == GROUP_ABSID.MONSTER && gone.extinction && !gone.call_reserved_tmp
				&& (scene_id < 0 || gone.scene_id == scene_id) && (group_list_id < 0 || gone.group_list_id == group_list_id)) {
				gone.ClearUnitInfo();
				gone.identification = ++m_next_identification;
				return gone;
			}
		}
		return null;
	}

	bool IsSceneIdUsed(int scene_id)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if ((info.unit_id >= 0 || info.call_reserved_tmp) && info.scene_id == scene_id && !info.extinction) {
				return true;
			}
		}
		return false;
	}

	/// <summary>The lowest monster scene id no unit holds, -1 when none is left.</summary>
	public int GetFreeSceneIDForMonster()
	{
		for (int id = MONSTER_SCENE_TOP; id < CHARA_MAX; id++) {
			if (!IsSceneIdUsed(id)) {
				return id;
			}
		}
		return -1;
	}

	/// <summary>The lowest list position free in the group, -1 when the group is full.</summary>
	public int GetFreeGroupListIDForMonster(GROUP_ID group_id)
	{
		for (int list_id = 0; list_id < GROUP_MEMBER_MAX; list_id++) {
			bool used = false;
			for (int i = 0; i < CHARA_MAX && !used; i++) {
				BTL_CHARA_INFO info = m_chara_info[i];
				used = (info.unit_id >= 0 || info.call_reserved_tmp) && !info.extinction && info.group_id == group_id && info.group_list_id == list_id;
			}
			if (!used) {
				return list_id;
			}
		}
		return -1;
	}

	/// <summary>The lowest sub id (the A, B, C... that tells same monsters apart) not held by a unit of unit_id.</summary>
	public int GetFreeSubIDForMonster(int unit_id, SUBID_CONTROL_MODE_E mode)
	{
		for (int sub_id = 0; sub_id < CHARA_MAX; sub_id++) {
			bool used = false;
			for (int i = 0; i < CHARA_MAX && !used; i++) {
				BTL_CHARA_INFO info = m_chara_info[i];
				used = (info.unit_id >= 0 || info.call_reserved_tmp) && !info.extinction && info.unit_id == unit_id && info.monster_sub_id == sub_id;
			}
			if (!used) {
				return sub_id;
			}
		}
		return -1;
	}

	/// <summary>
	/// The group a called monster joins: a group that already holds that monster, then the caller's
	/// group, then an empty group; deny_free / deny_used forbid empty or occupied groups.
	/// </summary>
	public GROUP_ID GetProperGroupIDForMonster(int unit_id, GROUP_ID my_group_id, bool deny_free, bool deny_used)
	{
		GROUP_ID free_group = GROUP_ID.NONE;
		GROUP_ID same_group = GROUP_ID.NONE;
		for (GROUP_ID g = GROUP_ID.MONSTERS1; g <= GROUP_ID.MONSTERS_MAX; g++) {
			int count = 0;
			bool has_same = false;
			for (int i = 0; i < CHARA_MAX; i++) {
				BTL_CHARA_INFO info = m_chara_info[i];
				if (info.IsEnable() && info.group_id == g) {
					count++;
					has_same |= info.unit_id == unit_id;
				}
			}
			if (count == 0) {
				if (free_group == GROUP_ID.NONE) {
					free_group = g;
				}
			} else if (has_same && count < GROUP_MEMBER_MAX && same_group == GROUP_ID.NONE) {
				same_group = g;
			}
		}
		if (!deny_used) {
			if (same_group != GROUP_ID.NONE) {
				return same_group;
			}
			if (my_group_id >= GROUP_ID.MONSTERS1 && my_group_id <= GROUP_ID.MONSTERS_MAX && GetAliveNumInGroup(my_group_id) < GROUP_MEMBER_MAX) {
				return my_group_id;
			}
		}
		if (!deny_free) {
			return free_group;
		}
		return GROUP_ID.NONE;
	}

	/// <summary>Gives the monsters of each unit id sub ids 0, 1, 2... in list order again.</summary>
	public void AdjustMonsterSubID()
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (!info.IsEnable() || info.IsSide() != GROUP_ABSID.MONSTER) {
				continue;
			}
			short sub = 0;
			for (int j = 0; j < i; j++) {
				BTL_CHARA_INFO other = m_chara_info[j];
				if (other.IsEnable() && other.IsSide() == GROUP_ABSID.MONSTER && other.unit_id == info.unit_id) {
					sub++;
				}
			}
			info.monster_sub_id = sub;
		}
	}

	// ---------------------------------------------------------------- round bookkeeping

	public void PushCharaInfo()
	{
		m_pushed_info = new BTL_CHARA_INFO[CHARA_MAX];
		for (int i = 0; i < CHARA_MAX; i++) {
			m_pushed_info[i] = new BTL_CHARA_INFO();
			m_pushed_info[i].Copy(m_chara_info[i]);
		}
	}

	public void PopCharaInfo()
	{
		if (m_pushed_info == null) {
			return;
		}
		for (int i = 0; i < CHARA_MAX; i++) {
			// The actions decided in between stay (reselectAction and the round read them after the
			// Pop); a trial's damage and status are undone.
			BTL_AI_PARAM decided = new BTL_AI_PARAM();
			decided.Copy(m_chara_info[i].ai_params);
			m_chara_info[i].Copy(m_pushed_info[i]);
			m_chara_info[i].ai_params.Copy(decided);
		}
		m_pushed_info = null;
	}

	/// <summary>Empties the slots of monsters that died or left, so new monsters can come in.</summary>
	public void PurgeDeadCharaInfo()
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.unit_id >= 0 && info.IsSide() == GROUP_ABSID.MONSTER && (info.extinction || info.escape)) {
				info.ClearUnitInfo();
			}
		}
	}

	/// <summary>Before a round: reservations are released and the round's action counts start over.</summary>
	public void AdjustForBeginRound()
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			info.call_reserved_tmp = false;
			if (!info.IsEnable()) {
				continue;
			}
			info.ai_params.action_count = 0;
			info.ai_params.action_count_max = 0;
			info.ai_params.br_status_flag = info.ai_params.status_flag;
			System.Array.Copy(info.ai_params.substatus, info.ai_params.br_substatus, info.ai_params.substatus.Length);
			info.sts_param.br_hp[0] = info.sts_param.hp[0];
			info.sts_param.br_hp[1] = info.sts_param.hp[1];
		}
	}

	/// <summary>Before the round is shown: every unit's shown status starts from what it had.</summary>
	public void PrepareForVisualProcess()
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (info.IsEnable()) {
				info.pre_stat = info.ai_params.br_status_flag;
				info.pre_sub_stat = info.ai_params.br_substatus[(int)ACTION_SUBSTATUSTYPE_E.SKIPTURN];
			}
		}
	}


	public int GetCharaDataBit(int scene_id)
	{
		if (scene_id < 0 || scene_id >= CHARA_MAX) {
			return 0;
		}
		return m_chara_data_bit[scene_id];
	}

	public void SetCharaDataBit(int scene_id, int bit, bool value)
	{
		if (scene_id < 0 || scene_id >= CHARA_MAX) {
			return;
		}
		if (value) {
			m_chara_data_bit[scene_id] |= bit;
		} else {
			m_chara_data_bit[scene_id] &= ~bit;
		}
		BTL_CHARA_INFO info = GetCharaInfoPtrScene(scene_id);
		if (info != null) {
			info.charadata_bit = m_chara_data_bit[scene_id];
		}
	}

	// ---------------------------------------------------------------- placement and drawing

	/// <summary>Where a side stands: the middle of its units' base positions.</summary>
	public void GetSideCenterPos(GROUP_ABSID side, out Vector3 pos)
	{
		Vector3 min, max;
		GetSideBounds(side, out min, out max);
		pos = (min + max) * 0.5f;
	}

	public Vector3 pGetSideCenterPos(int side)
	{
		Vector3 pos;
		GetSideCenterPos((GROUP_ABSID)side, out pos);
		return pos;
	}

	public float GetSideWidth(GROUP_ABSID side)
	{
		Vector3 min, max;
		GetSideBounds(side, out min, out max);
		return max.x - min.x;
	}

	public float GetSideHeight(GROUP_ABSID side)
	{
		Vector3 min, max;
		GetSideBounds(side, out min, out max);
		return max.z - min.z;
	}

	void GetSideBounds(GROUP_ABSID side, out Vector3 min, out Vector3 max)
	{
		min = Vector3.zero;
		max = Vector3.zero;
		bool first = true;
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (!info.IsEnable() || info.IsSide() != side) {
				continue;
			}
			Vector3 p = info.pos_info.base_pos;
			if (first) {
				min = p;
				max = p;
				first = false;
			} else {
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
		}
	}

	/// <summary>Gives every unit its field matrix position: attack and command positions start from where it stands.</summary>
	public void UpdateGroupPoseInfo(ref Matrix4x4 field_trans, ref Matrix4x4 world_trans)
	{
		for (int i = 0; i < CHARA_MAX; i++) {
			BTL_CHARA_INFO info = m_chara_info[i];
			if (!info.IsEnable()) {
				continue;
			}
			Vector3 world = field_trans.MultiplyPoint3x4(info.pos_info.base_pos);
			info.base_pos_atk = world;
			info.base_pos_cmd = world;
		}
	}
}
