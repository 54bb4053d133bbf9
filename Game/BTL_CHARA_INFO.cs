using UnityEngine;

/// <summary>
/// One unit on the battlefield (party member, NPC or monster): who it is, where it stands, its
/// battle stats (sts_param: index 0 the maximum/base value, index 1 the current one) and what it
/// is doing this round (ai_params). CBattleCharaMan holds them.
/// </summary>
public partial class BTL_CHARA_INFO : CppClass
{
	// Status bits that keep a unit from acting at all (1 << ACTION_STATUS_E).
	const long STATUS_NO_ACTION = (1L << (int)ACTION_STATUS_E.DEAD) | (1L << (int)ACTION_STATUS_E.ASTRON)
		| (1L << (int)ACTION_STATUS_E.PARALYSIS) | (1L << (int)ACTION_STATUS_E.SLEEP) | (1L << (int)ACTION_STATUS_E.KOORITSUKI);
	const long STATUS_DEAD = 1L << (int)ACTION_STATUS_E.DEAD;
	const long STATUS_CONFUSE = 1L << (int)ACTION_STATUS_E.CONFUSE;
	const long STATUS_SKIPTURN = 1L << (int)ACTION_STATUS_E.SKIPTURN;
	const long STATUS_MOSYASU = 1L << (int)ACTION_STATUS_E.MOSYASU;
	const long STATUS_CHG_DEFENCE = 1L << (int)ACTION_STATUS_E.CHG_DEFENCE;
	const long STATUS_CHG_AGILITY = 1L << (int)ACTION_STATUS_E.CHG_AGILITY;
	const long STATUS_CHG_FOOL = 1L << (int)ACTION_STATUS_E.CHG_FOOL;
	const long STATUS_BIKILT = 1L << (int)ACTION_STATUS_E.BIKILT;
	const long STATUS_HANKILT = 1L << (int)ACTION_STATUS_E.HANKILT;

	/// <summary>Highest tension a unit may hold; party members may go past SUPER.</summary>
	public const int TAME_LEVEL_LIMIT_MONSTER = 4;

	public int unit_id = -1;
	public int first_unit_id = -1;
	public int begin_unit_id = -1;
	public int metamorphose_unit_id = -1;
	public int identification = -1;
	public short scene_id = -1;
	public short monster_sub_id;
	public GROUP_ID group_id = GROUP_ID.NONE;
	public short group_list_id = -1;

	public BTL_POS_INFO pos_info;
	public BTL_STS_PARAM sts_param = new BTL_STS_PARAM();
	public BTL_AI_PARAM ai_params = new BTL_AI_PARAM();

	public int charadata_bit;
	public bool alive;
	public bool draw;
	public bool escape;
	public bool extinction;
	public bool extinct_for_join;
	public bool is_standby;
	public bool had_been_dead;
	public bool interrupt;
	public bool call_reserved_tmp;
	public int appear_round;
	public int dead_round;
	public short dead_turn;
	public int kaishin_count;
	public sbyte[] tame_hit_lv = new sbyte[4];
	public long pre_stat;
	public ACTION_SUBSTATUS_E pre_sub_stat;
	public BTL_CHARA_INFO tmp_migawari_from;

	public int blur_scene_id = -1;
	public bool chr_blur;
	public float clip_dist;
	public float clip_dec = 1.0f;

	// Base positions: where the unit stands, where it attacks from, where it takes commands.
	public Vector3 base_pos_atk;
	public Vector3 base_pos_cmd;
	public string now_base_motion;
	public BTLBASE_MOT_TYPE now_base_mot_type = BTLBASE_MOT_TYPE.BTLBASE_MOT_BASE;
	public BTLBASE_TEX_TYPE now_base_tex_type = BTLBASE_TEX_TYPE.BTLBASE_TEX_BASE;
	public BTL_CHARA_LIGHT chara_light = BTL_CHARA_LIGHT.NONE;
	public int chara_light_tension;

	// The model-side data lives in the scene piece; without it these do nothing.
	partial void ClearSceneInfo();
	partial void CopySceneInfo(BTL_CHARA_INFO src);

	public BTL_CHARA_INFO()
	{
		pos_info.Init();
	}

	public void Initialize()
	{
		ClearUnitInfo();
	}

	/// <summary>Empties the slot: the unit leaves the battle and the slot can be reused.</summary>
	public void ClearUnitInfo()
	{
		unit_id = -1;
		first_unit_id = -1;
		begin_unit_id = -1;
		metamorphose_unit_id = -1;
		identification = -1;
		scene_id = -1;
		monster_sub_id = 0;
		group_id = GROUP_ID.NONE;
		group_list_id = -1;
		ClearSceneInfo();
		pos_info.Init();
		sts_param = new BTL_STS_PARAM();
		ai_params = new BTL_AI_PARAM();
		charadata_bit = 0;
		alive = false;
		draw = false;
		escape = false;
		extinction = false;
		extinct_for_join = false;
		is_standby = false;
		had_been_dead = false;
		interrupt = false;
		call_reserved_tmp = false;
		appear_round = 0;
		dead_round = 0;
		dead_turn = 0;
		kaishin_count = 0;
		for (int i = 0; i < tame_hit_lv.Length; i++) {
			tame_hit_lv[i] = 0;
		}
		pre_stat = 0;
		pre_sub_stat = ACTION_SUBSTATUS_E.NULL;
		tmp_migawari_from = null;
		blur_scene_id = -1;
		chr_blur = false;
		clip_dist = 0f;
		clip_dec = 1.0f;
		base_pos_atk = Vector3.zero;
		base_pos_cmd = Vector3.zero;
		now_base_motion = null;
		now_base_mot_type = BTLBASE_MOT_TYPE.BTLBASE_MOT_BASE;
		now_base_tex_type = BTLBASE_TEX_TYPE.BTLBASE_TEX_BASE;
		chara_light = BTL_CHARA_LIGHT.NONE;
		chara_light_tension = 0;
	}

	public void Copy(BTL_CHARA_INFO src)
	{
		unit_id = src.unit_id;
		first_unit_id = src.first_unit_id;
		begin_unit_id = src.begin_unit_id;
		metamorphose_unit_id = src.metamorphose_unit_id;
		identification = src.identification;
		scene_id = src.scene_id;
		monster_sub_id = src.monster_sub_id;
		group_id = src.group_id;
		group_list_id = src.group_list_id;
		CopySceneInfo(src);
		pos_info = src.pos_info;
		sts_param.Copy(src.sts_param);
		ai_params.Copy(src.ai_params);
		charadata_bit = src.charadata_bit;
		alive = src.alive;
		draw = src.draw;
		escape = src.escape;
		extinction = src.extinction;
		extinct_for_join = src.extinct_for_join;
		is_standby = src.is_standby;
		had_been_dead = src.had_been_dead;
		interrupt = src.interrupt;
		call_reserved_tmp = src.call_reserved_tmp;
		appear_round = src.appear_round;
		dead_round = src.dead_round;
		dead_turn = src.dead_turn;
		kaishin_count = src.kaishin_count;
		System.Array.Copy(src.tame_hit_lv, tame_hit_lv, tame_hit_lv.Length);
		pre_stat = src.pre_stat;
		pre_sub_stat = src.pre_sub_stat;
		tmp_migawari_from = src.tmp_migawari_from;
		blur_scene_id = src.blur_scene_id;
		chr_blur = src.chr_blur;
		clip_dist = src.clip_dist;
		clip_dec = src.clip_dec;
		base_pos_atk = src.base_pos_atk;
		base_pos_cmd = src.base_pos_cmd;
		now_base_motion = src.now_base_motion;
		now_base_mot_type = src.now_base_mot_type;
		now_base_tex_type = src.now_base_tex_type;
		chara_light = src.chara_light;
		chara_light_tension = src.chara_light_tension;
	}

	/// <summary>Takes over the action another unit decided (a follow-up or joint attack).</summary>
	public void CopyActionParam(BTL_AI_PARAM src)
	{
		ai_params.action_id = src.action_id;
		ai_params.action_no = src.action_no;
		ai_params.direction = src.direction;
		ai_params.range = src.range;
		ai_params.target_group_id = src.target_group_id;
		ai_params.target_group_list_id = src.target_group_list_id;
		ai_params.p_action_data = src.p_action_data;
		ai_params.p_damage_data = src.p_damage_data;
	}

	/// <summary>A newly built unit starts alive, drawn, with no status and no tension.</summary>
	public void SetInitialState()
	{
		alive = sts_param.hp[1] > 0;
		draw = true;
		escape = false;
		ai_params.status_flag = alive ? 0 : STATUS_DEAD;
		ai_params.br_status_flag = ai_params.status_flag;
		for (int i = 0; i < ai_params.status_timer.Length; i++) {
			ai_params.status_timer[i] = 0;
			ai_params.cause_stat_chg[i] = ACTION_LIST_E.NULL;
			ai_params.stat_chg_by[i] = null;
		}
		for (int i = 0; i < ai_params.substatus.Length; i++) {
			ai_params.substatus[i] = ACTION_SUBSTATUS_E.NULL;
			ai_params.br_substatus[i] = ACTION_SUBSTATUS_E.NULL;
		}
		ai_params.action_id = ACTION_LIST_E.NULL;
		ai_params.end_status = BTL_END_STAT.NONE;
		ai_params.end_status_supplier = null;
		sts_param.tame_level = 0;
		sts_param.tame_before = 0;
	}

	// ---------------------------------------------------------------- side and kind

	public GROUP_ABSID IsSide()
	{
		switch (group_id) {
		case GROUP_ID.HEROES:
		case GROUP_ID.NPC:
			return GROUP_ABSID.PLAYER;
		case GROUP_ID.NONE:
			return GROUP_ABSID.UNKNOWN;
		default:
			return GROUP_ABSID.MONSTER;
		}
	}

	public UNIT_CATEGORY GetUnitCategory()
	{
		return btl_chrinfo.get_unit_category(unit_id);
	}

	public bool IsEnable()
	{
		return unit_id >= 0 && scene_id >= 0 && !extinction;
	}

	public bool IsAlive()
	{
		return IsEnable() && !escape && sts_param.hp[1] > 0 && (ai_params.status_flag & STATUS_DEAD) == 0;
	}

	public bool IsStandby()
	{
		return is_standby;
	}

	public bool IsEscape()
	{
		return escape;
	}

	public bool IsDraw()
	{
		return draw;
	}

	public int IsMosyasu()
	{
		return (ai_params.status_flag & STATUS_MOSYASU) != 0 ? 1 : 0;
	}

	/// <summary>
	/// Whether the unit can act this round. It must be alive and not held by a status that stops
	/// all action; check_confuse also refuses a confused unit, check_skip one that loses its turn.
	/// </summary>
	public bool CanAction(bool check_confuse = false, bool check_skip = false)
	{
		if (!IsAlive() || is_standby) {
			return false;
		}
		long st = ai_params.status_flag;
		if ((st & STATUS_NO_ACTION) != 0) {
			return false;
		}
		if (check_confuse && (st & STATUS_CONFUSE) != 0) {
			return false;
		}
		if (check_skip && ((st & STATUS_SKIPTURN) != 0 || ai_params.end_status != BTL_END_STAT.NONE)) {
			return false;
		}
		return true;
	}

	// ---------------------------------------------------------------- status

	public long GetState()
	{
		return ai_params.status_flag;
	}

	public bool CheckState(long status_bits)
	{
		return (ai_params.status_flag & status_bits) != 0;
	}

	public ACTION_SUBSTATUS_E GetSubState(int row)
	{
		if (row < 0 || row >= ai_params.substatus.Length) {
			return ACTION_SUBSTATUS_E.NULL;
		}
		return ai_params.substatus[row];
	}

	/// <summary>
	/// Brings the stats in line with the status bits after they changed from before_status: a
	/// defence or agility change that has ended gives back the base value, death empties HP.
	/// </summary>
	public void AdjustStatusAll(long before_status, bool recalc_power, bool recalc_wisdom, bool recalc_hp)
	{
		long now = ai_params.status_flag;
		long ended = before_status & ~now;
		if ((ended & STATUS_CHG_DEFENCE) != 0) {
			RecoverDefense();
		}
		if ((ended & STATUS_CHG_AGILITY) != 0) {
			RecoverAgility();
		}
		if ((now & STATUS_DEAD) != 0) {
			sts_param.hp[1] = 0;
			sts_param.tame_level = 0;
		}
		if (recalc_power || ((before_status ^ now) & (STATUS_BIKILT | STATUS_HANKILT)) != 0) {
			CalcPower();
		}
		if (recalc_wisdom || ((before_status ^ now) & STATUS_CHG_FOOL) != 0) {
			CalcWisdom();
		}
		if (recalc_hp) {
			CalcHpMax();
			CalcMpMax();
		}
	}

	/// <summary>
	/// The unit dies: HP goes to 0, every status gives way to DEAD and its tension is lost.
	/// by_poison tells the poisoner (who is named in the defeat message).
	/// </summary>
	public void Die(ACTION_LIST_E damage_action, BTL_CHARA_INFO poisoner, bool keep_status)
	{
		sts_param.hp[1] = 0;
		sts_param.tame_level = 0;
		had_been_dead = true;
		if (!keep_status) {
			for (int i = 0; i < ai_params.status_timer.Length; i++) {
				ai_params.status_timer[i] = 0;
				ai_params.cause_stat_chg[i] = ACTION_LIST_E.NULL;
				ai_params.stat_chg_by[i] = null;
			}
			for (int i = 0; i < ai_params.substatus.Length; i++) {
				ai_params.substatus[i] = ACTION_SUBSTATUS_E.NULL;
			}
			ai_params.status_flag = 0;
		}
		ai_params.status_flag |= STATUS_DEAD;
		ai_params.cause_stat_chg[(int)ACTION_STATUS_E.DEAD] = damage_action;
		ai_params.stat_chg_by[(int)ACTION_STATUS_E.DEAD] = poisoner;
		RecoverDefense();
		RecoverAgility();
	}

	// ---------------------------------------------------------------- HP / MP

	public int GetHp()
	{
		return sts_param.hp[1];
	}

	public int GetHp(ref int max)
	{
		max = sts_param.hp[0];
		return sts_param.hp[1];
	}

	public int GetHpMax()
	{
		return sts_param.hp[0];
	}

	public int GetMp()
	{
		return sts_param.mp[1];
	}

	public int GetMp(ref int max)
	{
		max = sts_param.mp[0];
		return sts_param.mp[1];
	}

	public int GetMpMax()
	{
		return sts_param.mp[0];
	}

	/// <summary>Remaining HP as a share of the maximum (1.0 is full).</summary>
	public float CheckHpRate()
	{
		if (sts_param.hp[0] <= 0) {
			return 0f;
		}
		return (float)sts_param.hp[1] / (float)sts_param.hp[0];
	}

	/// <summary>Adds (or with a negative value takes) HP within 0 and the maximum; after gets the new HP.</summary>
	public void AddHp(int add, ref int after)
	{
		sts_param.hp[1] = Mathf.Clamp(sts_param.hp[1] + add, 0, sts_param.hp[0]);
		after = sts_param.hp[1];
	}

	public void AddMp(int add, ref int after)
	{
		sts_param.mp[1] = (short)Mathf.Clamp(sts_param.mp[1] + add, 0, sts_param.mp[0]);
		after = sts_param.mp[1];
	}

	/// <summary>MP an action costs this unit; party members pay what their equipment and skills make it.</summary>
	public int GetUseMp(int used_mp)
	{
		if (GetUnitCategory() == UNIT_CATEGORY.HERO) {
			return dq_main.SaveData.UserData.GetUseMp(unit_id - btl_chrinfo.BTL_USER_UNIT_ID, used_mp, 1, GetMp());
		}
		// 255 spends all MP there is; with none left the cost can never be paid.
		if (used_mp == 255) {
			return GetMp() > 0 ? GetMp() : 1000;
		}
		return used_mp;
	}

	public bool CheckUseMP(int used_mp)
	{
		return GetUseMp(used_mp) <= GetMp();
	}

	/// <summary>1 when the unit has the MP the action needs, 0 when it has not.</summary>
	public int CheckUseActionMP(ACTION_DATA action)
	{
		if (action == null) {
			return 0;
		}
		return CheckUseMP(action.usedMP) ? 1 : 0;
	}

	public void UseMp(int use_mp)
	{
		int after = 0;
		AddMp(-use_mp, ref after);
	}

	/// <summary>MP a unit with automatic recovery gets back at the end of the round (its equipment's share of the maximum).</summary>
	public int GetMPAutoRecover()
	{
		if ((sts_param.skill_effect & 0x2) == 0) {
			return 0;
		}
		return Mathf.Max(1, sts_param.mp[0] / 16);
	}

	// ---------------------------------------------------------------- stats

	public int GetHpMaxOrg()
	{
		return sts_param.hp[0];
	}

	public int GetMpMaxOrg()
	{
		return sts_param.mp[0];
	}

	public int GetStrengthOrg()
	{
		return sts_param.tikara[0];
	}

	public int GetStaminaOrg()
	{
		return sts_param.stamina[0];
	}

	public int GetWisdomOrg()
	{
		return sts_param.wisdom[0];
	}

	public int GetAgilityOrg()
	{
		return sts_param.agility[0];
	}

	/// <summary>Agility may be raised or lowered to at most twice and at least half the base value.</summary>
	public int GetAgilityLimit()
	{
		return sts_param.agility[0] * 2;
	}

	public int GetDefenceLimit()
	{
		return sts_param.defence[0] * 2;
	}

	public void RecoverDefense()
	{
		sts_param.defence_mod = 0;
		sts_param.defence[1] = sts_param.defence[0];
	}

	public void RecoverAgility()
	{
		sts_param.agility_mod = 0;
		sts_param.agility[1] = sts_param.agility[0];
	}

	public void CalcHpMax()
	{
		if (sts_param.hp[0] < 1) {
			sts_param.hp[0] = 1;
		}
		if (sts_param.hp[1] > sts_param.hp[0]) {
			sts_param.hp[1] = sts_param.hp[0];
		}
	}

	public void CalcMpMax()
	{
		if (sts_param.mp[0] < 0) {
			sts_param.mp[0] = 0;
		}
		if (sts_param.mp[1] > sts_param.mp[0]) {
			sts_param.mp[1] = sts_param.mp[0];
		}
	}

	/// <summary>Attack power: the base value, doubled under Bikilt and halved under Hankilt.</summary>
	public void CalcPower()
	{
		int power = sts_param.power[0];
		if ((ai_params.status_flag & STATUS_BIKILT) != 0) {
			power *= 2;
		}
		if ((ai_params.status_flag & STATUS_HANKILT) != 0) {
			power /= 2;
		}
		sts_param.power[1] = power;
		sts_param.tikara[1] = sts_param.tikara[0];
	}

	/// <summary>Defence: the base value moved by the steps of defence change, within 0 and the limit.</summary>
	public void CalcDefence()
	{
		int def = sts_param.defence[0] + sts_param.defence[0] * sts_param.defence_mod / 4;
		sts_param.defence[1] = Mathf.Clamp(def, 0, GetDefenceLimit());
		sts_param.stamina[1] = sts_param.stamina[0];
	}

	public void CalcAgility()
	{
		int agi = sts_param.agility[0] + sts_param.agility[0] * sts_param.agility_mod / 4;
		sts_param.agility[1] = (short)Mathf.Clamp(agi, 0, GetAgilityLimit());
	}

	/// <summary>Wisdom: the base value, nothing while the unit is made a fool.</summary>
	public void CalcWisdom()
	{
		sts_param.wisdom[1] = (ai_params.status_flag & STATUS_CHG_FOOL) != 0 ? (short)0 : sts_param.wisdom[0];
	}

	public void CalcLuck()
	{
		sts_param.luck[1] = sts_param.luck[0];
	}

	/// <summary>Reads the skill bits of the equipment: a shield held and a longer reach.</summary>
	public void AnalyzeSkillEffect()
	{
		sts_param.is_equipped_shield = sts_param.equip_item_no[(int)EQUIP_ITEM.EQUIP_ITEM_SHIELD] > 0;
		sts_param.is_extended_range_of_attack = (sts_param.skill_effect & 0x1) != 0;
	}

	public bool IsEquipShield()
	{
		return sts_param.is_equipped_shield;
	}

	public bool IsExtendedRangeOfAttack(bool check_weapon)
	{
		return sts_param.is_extended_range_of_attack;
	}

	public int GetEquipItemNo(EQUIP_ITEM slot)
	{
		int idx = (int)slot;
		if (idx < 0 || idx >= sts_param.equip_item_no.Length) {
			return 0;
		}
		return sts_param.equip_item_no[idx];
	}

	/// <summary>Points the unit has put into the skill of the weapon it holds.</summary>
	public float GetSkillPoint()
	{
		int best = 0;
		for (int i = 0; i < sts_param.skill_point.Length; i++) {
			if (sts_param.skill_point[i] > best) {
				best = sts_param.skill_point[i];
			}
		}
		return best;
	}

	public int GetSpellDefence(SPELL_DEFENCE spell)
	{
		return btl_chrinfo.get_spell_defence(unit_id, spell);
	}

	/// <summary>
	/// Chance (0 to 1) that a monster stops to stare at this unit: it grows with the skill points
	/// the unit has raised (100 points make it certain).
	/// </summary>
	public float GetMitoreruRate()
	{
		return Mathf.Clamp01(GetSkillPoint() / 100f);
	}

	// ---------------------------------------------------------------- tension

	public int GetTameLevel()
	{
		return sts_param.tame_level;
	}

	public int GetTameLevelLimit()
	{
		int limit = (int)btl_chrinfo.getTensionLimit();
		if (GetUnitCategory() != UNIT_CATEGORY.HERO) {
			limit = Mathf.Min(limit, TAME_LEVEL_LIMIT_MONSTER);
		}
		return limit;
	}

	/// <summary>The tension that counts for an action: never above the limit.</summary>
	public int GetEffectiveTameLevel()
	{
		return Mathf.Min(GetTameLevel(), GetTameLevelLimit());
	}

	public void ResetTameLevel()
	{
		sts_param.tame_before = sts_param.tame_level;
		sts_param.tame_level = 0;
	}

	public float GetTamePowerRate()
	{
		return btl_chrinfo.get_tame_power_rate(IsSide(), GetEffectiveTameLevel());
	}

	public int GetTensionVolume(int tame_level)
	{
		return (int)btl_chrinfo.get_tension_volume(tame_level);
	}

	public TENSION_LEVEL GetTensionLevel()
	{
		return (TENSION_LEVEL)GetEffectiveTameLevel();
	}

	/// <summary>The tension reached, told apart from a rise over the limit (OVER_*).</summary>
	public TENSION_LEVEL GetTensionLevel(int tame_level, int tame_level_before)
	{
		int limit = GetTameLevelLimit();
		if (tame_level > limit && tame_level_before >= limit) {
			return limit >= (int)TENSION_LEVEL.SUPER ? TENSION_LEVEL.OVER_SUPER : TENSION_LEVEL.OVER_HIGH;
		}
		return (TENSION_LEVEL)Mathf.Clamp(tame_level, 0, limit);
	}

	// ---------------------------------------------------------------- drawing

	public void GetBasePosAtk(out Vector3 pos)
	{
		pos = base_pos_atk;
	}

	public void GetBasePosCmd(out Vector3 pos)
	{
		pos = base_pos_cmd;
	}

	public void SetBasePos(Vector3 pos)
	{
		pos_info.base_pos = pos;
		base_pos_atk = pos;
		base_pos_cmd = pos;
	}

	public void SetBaseRot(float rad)
	{
		pos_info.baserot = rad;
		pos_info.ctrl_flag |= btl_chrinfo.BTL_CHR_POSCTRL_ROT;
	}

	public BTLBASE_MOT_TYPE GetNowBaseMotType()
	{
		return now_base_mot_type;
	}

	public void SetNowBaseMotType(BTLBASE_MOT_TYPE type)
	{
		now_base_mot_type = type;
	}

	public BTLBASE_TEX_TYPE GetNowBaseTexType()
	{
		return now_base_tex_type;
	}

	public void SetNowBaseTexType(BTLBASE_TEX_TYPE type)
	{
		now_base_tex_type = type;
	}

	/// <summary>Name of the base motion the unit holds now; null when none is stored (the stand motion is used).</summary>
	public string GetNowBaseMotion()
	{
		return now_base_motion;
	}
}
