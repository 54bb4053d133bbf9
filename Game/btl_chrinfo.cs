/*
 * Static helpers for battle characters: clamping, guard checks, side comparison and unit id
 * categories. Lookups into the first action table and monster data give spell effect, packed spell
 * defence, tame power and tension volume. Several lookups return 0 or 1 without reading any table
 * when an argument is out of range.
 */
using UnityEngine;
public static class btl_chrinfo
{
	public const int BTL_CHR_POSCTRL_ROT = 1;
	public const int BTL_CHR_POSCTRL_ROT2 = 2;
	public const int BTL_CHR_ATR_SIDE_ME = 1;
	public const int BTL_CHR_ATR_SIDE_SIDE = 2;
	public const int BTL_CHR_ATR_SIDE_ENEMY = 4;
	public const int CBATTLE_CHARA_MAN = 32;
	public const int BTL_USER_UNIT_ID = 1000;
	public const int BASE_PERCENT_OF_CAHNGE = 100;
	public static readonly int[] TensionVolumeList = new int[]
	{
		5,
		20,
		50,
		100
	};
	public static int mem_chara_pushed_count = 0;
	public static int[] mem_chara_scene_id = new int[32];
	public static int[] mem_chara_unit_id = new int[32];
	public static int[] mem_chara_first_unit_id = new int[32];
	public static int[] mem_chara_begin_unit_id = new int[32];
	public static int[] mem_chara_monster_sub_id = new int[32];
	public static int[] mem_chara_group_id = new int[32];
	public static int[] mem_chara_group_list_id = new int[32];
	public static int IN_RANGE(int val, int min, int max)
	{
		// Clamps val into [min, max]; for example, IN_RANGE(7, 0, 4) gives 4 and IN_RANGE(-2, 0,
		// 4) gives 0.
		return (val >= min) ? ((val <= max) ? val : max) : min;
	}
	public static bool is_defence_now(BTL_CHARA_INFO btl_info)
	{
		// A btl_info that converts to false counts as not guarding.
		return (bool)btl_info && (btl_info.ai_params.action_id == ACTION_LIST_E.GUARD || btl_info.ai_params.action_id == ACTION_LIST_E.GUARD_2 || btl_info.ai_params.action_id == ACTION_LIST_E.GUARD_3);
	}
	public static void set_action_default_info(BTL_AI_PARAM ai_param, ACTION_DATA pActDat)
	{
		// Does nothing without action data; otherwise it fetches damage data by the action's
		// damage type and resets the player AI type.
		if (!(bool)pActDat)
		{
			return;
		}
		ai_param.direction = pActDat.direction;
		ai_param.range = pActDat.range;
		ai_param.p_action_data = pActDat;
		ai_param.p_damage_data = dq_battle.monsterAI.getDamageDataPtr(pActDat.damageType);
		ai_param.playerAIType = PLAYER_AI_TYPE.NULL;
	}
	public static float getTensionLimit()
	{
		CSaveBattleData battleData = dq_main.SaveData.BattleData;
		return battleData.GetTensionLimmit();
	}
	public static int check_same_btlgroup(GROUP_ID src_grp_id, GROUP_ID des_grp_id)
	{
		bool src_on_player_side = src_grp_id == GROUP_ID.PLAYER || GROUP_ID.NPC == src_grp_id;
		bool des_on_player_side = des_grp_id == GROUP_ID.PLAYER || GROUP_ID.NPC == des_grp_id;
		// Returns 1 when exactly one of the two groups is PLAYER or NPC, and 0 when both are or
		// neither is.
		return (src_on_player_side != des_on_player_side) ? 1 : 0;
	}
	public static int _unitid_to_monstertypeid(int unit_id)
	{
		int type_id = 0;
		BTL_MONSTER_PARAM monsterDataPtr = dq_battle.monsterAI.getMonsterDataPtr(unit_id);
		if ((bool)monsterDataPtr)
		{
			type_id = monsterDataPtr.book_id;
		}
		// With no monster data or a book_id of 0 or less, the id is derived instead, so unit 150
		// becomes 150000.
		if (type_id <= 0)
		{
			type_id = unit_id * 1000;
		}
		return type_id;
	}
	public static UNIT_CATEGORY get_unit_category(int unit_id)
	{
		// Half-open ranges are checked in order, so 600 is MONSTER_EX, 601 is ANIMAL and 1004
		// falls through to UNKNOWN.
		if (100 <= unit_id && unit_id < 500)
		{
			return UNIT_CATEGORY.MONSTER;
		}
		if (500 <= unit_id && unit_id < 601)
		{
			return UNIT_CATEGORY.MONSTER_EX;
		}
		if (601 <= unit_id && unit_id < 801)
		{
			return UNIT_CATEGORY.ANIMAL;
		}
		if (801 <= unit_id && unit_id < 901)
		{
			return UNIT_CATEGORY.SPECIAL;
		}
		if (901 <= unit_id && unit_id < 1000)
		{
			return UNIT_CATEGORY.NPC;
		}
		if (1000 <= unit_id && unit_id <= 1003)
		{
			return UNIT_CATEGORY.HERO;
		}
		return UNIT_CATEGORY.UNKNOWN;
	}
	public static float get_spell_effective(MAGIC_TYPE type, int defence)
	{
		// Either index outside 16 types or 4 defence levels yields 0 before the table is read.
		if (type < 0 || type >= (MAGIC_TYPE)16)
		{
			return 0f;
		}
		if (defence < 0 || defence >= 4)
		{
			return 0f;
		}
		ACTION_TABLE actionTablePtr = dq_battle.monsterAI.getActionTablePtr(0);
		return actionTablePtr.aSpellEffective[(int)type, defence];
	}
	public static int get_spell_defence(int unit_id, SPELL_DEFENCE spell_id)
	{
		int defence = 0;
		if (spell_id >= SPELL_DEFENCE.max)
		{
			// An out-of-range spell_id asserts, then falls back to P100.
			Debug.Assert(false);
			spell_id = SPELL_DEFENCE.P100;
		}
		UNIT_CATEGORY unit_category = btl_chrinfo.get_unit_category(unit_id);
		if (unit_category == UNIT_CATEGORY.HERO)
		{
			ACTION_TABLE actionTablePtr = dq_battle.monsterAI.getActionTablePtr(0);
			if ((bool)actionTablePtr)
			{
				// Each entry packs four 2-bit values, highest bits first, and heroes read row
				// unit_id - 1000. For example, spell_id 6 reads entry 1 with shift (3 - 2) * 2 =
				// 2, so bits 2 and 3.
				int hero_row = unit_id - BTL_USER_UNIT_ID;
				int entry_idx = (int)spell_id >> 2;
				int shift = (3 - ((int)spell_id & 3)) * 2;
				defence = actionTablePtr.aSpellDefence[hero_row][entry_idx];
				defence = (defence >> shift & 3);
			}
		}
		else
		{
			BTL_MONSTER_PARAM monsterDataPtr = dq_battle.monsterAI.getMonsterDataPtr(unit_id);
			if ((bool)monsterDataPtr)
			{
				int entry_idx = (int)spell_id >> 2;
				int shift = (3 - ((int)spell_id & 3)) * 2;
				defence = monsterDataPtr.aSpellDefence[entry_idx];
				defence = (defence >> shift & 3);
			}
		}
		return defence;
	}
	public static float get_tame_power_rate(GROUP_ABSID side, int tame_level)
	{
		if (side != GROUP_ABSID.PLAYER && side != GROUP_ABSID.MONSTER)
		{
			return 1f;
		}
		ACTION_TABLE actionTablePtr = dq_battle.monsterAI.getActionTablePtr(0);
		// Tame level is clamped to 0..4 before indexing, and the rate read is raised to at least
		// 1, so the result is never below 1.
		int level = btl_chrinfo.IN_RANGE(tame_level, 0, 4);
		float rate = actionTablePtr.aTamePower[(int)side, level];
		if (rate < 1f)
		{
			rate = 1f;
		}
		return rate;
	}
	public static float get_tension_volume(int tame_level)
	{
		int level = btl_chrinfo.IN_RANGE(tame_level, 0, 4);
		// Level 0 gives no volume, and levels above 4 clamp, so tame level 9 returns 100.
		if (level == 0)
		{
			return 0f;
		}
		return btl_chrinfo.TensionVolumeList[level - 1];
	}
}
