using System;

public class FULL_HEAL_INFO_SUB
{
	public int target_id;
	public int a;
	public int b;
	public float c;

	public FULL_HEAL_INFO_SUB()
	{
		this.target_id = 0;
		this.a = 0;
		this.b = 0;
		this.c = 0f;
	}

	/// <summary>
	/// Copies every field from src, so src must not be null.
	/// </summary>
	public FULL_HEAL_INFO_SUB(FULL_HEAL_INFO_SUB src)
	{
		this.target_id = src.target_id;
		this.a = src.a;
		this.b = src.b;
		this.c = src.c;
	}

	/// <summary>
	/// Overwrites the four fields of an existing dst in place instead of allocating a new object.
	/// </summary>
	public void CopyTo(FULL_HEAL_INFO_SUB dst)
	{
		dst.target_id = this.target_id;
		dst.a = this.a;
		dst.b = this.b;
		dst.c = this.c;
	}
}

public class FULL_HEAL_INFO : CppClass
{
	public int player_id;
	public ACTION_LIST_E action_id;
	public ACTION_DATA p_action;
	/// <summary>
	/// Fixed table of four entries; the constructor writes target_id on every slot, so each slot
	/// must already hold an object.
	/// </summary>
	public FULL_HEAL_INFO_SUB[] sub_info = mg_memory.NEW_TABLE<FULL_HEAL_INFO_SUB>(null, 4);
	public int use_mp;
	public int heal_minpts;
	public int total_mp;

	public FULL_HEAL_INFO()
	{
		// -1 is the default player_id and target_id, and action_id starts at NULL.
		this.player_id = -1;
		this.action_id = ACTION_LIST_E.NULL;
		this.p_action = null;
		this.sub_info[0].target_id = -1;
		this.sub_info[1].target_id = -1;
		this.sub_info[2].target_id = -1;
		this.sub_info[3].target_id = -1;
		this.use_mp = 0;
		this.heal_minpts = 0;
		this.total_mp = 0;
	}

	/// <summary>
	/// Copies the sub entries value by value into this object's own table, but p_action is shared
	/// by reference with src.
	/// </summary>
	public FULL_HEAL_INFO(FULL_HEAL_INFO src)
	{
		this.player_id = src.player_id;
		this.action_id = src.action_id;
		this.p_action = src.p_action;
		// Bounded by this table's length, so src.sub_info needs at least four entries.
		for (int i = 0; i < this.sub_info.Length; i++)
		{
			src.sub_info[i].CopyTo(this.sub_info[i]);
		}
		this.use_mp = src.use_mp;
		this.heal_minpts = src.heal_minpts;
		this.total_mp = src.total_mp;
	}

	/// <summary>
	/// dst keeps its own sub_info array, and each entry's values are overwritten; p_action becomes
	/// a shared reference.
	/// </summary>
	public void CopyTo(FULL_HEAL_INFO dst)
	{
		dst.player_id = this.player_id;
		dst.action_id = this.action_id;
		dst.p_action = this.p_action;
		for (int i = 0; i < this.sub_info.Length; i++)
		{
			this.sub_info[i].CopyTo(dst.sub_info[i]);
		}
		dst.use_mp = this.use_mp;
		dst.heal_minpts = this.heal_minpts;
		dst.total_mp = this.total_mp;
	}
}

public class NOTDMG_ACTION_RESULTINFO
{
	public ACTION_EFFECT_E act_type;
	public int react;
	public long bit;

	public NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E t_ = ACTION_EFFECT_E.NULL, int r_ = 0, long s_ = 0L)
	{
		this.act_type = t_;
		this.react = r_;
		this.bit = s_;
	}
}

public class DMG_HOSEI_INFO
{
	public int kaishin;
	public int sub_point;
	public int target_num;
	public int target_no;

	public DMG_HOSEI_INFO()
	{
		this.kaishin = 0;
		this.sub_point = 0;
		// Defaults to one target, with target_no 0.
		this.target_num = 1;
		this.target_no = 0;
	}
}

public class MAXDMG_SEARCH : CppClass
{
	public int scene_id;
	public int dmg_p;
}

public class _ACTION_SUBINFO
{
	public int item_spend_check;
	public ITEM_EFFECT_VALUE item_value = new ITEM_EFFECT_VALUE();
}

public class _TARGET_SHINDAN_STR
{
	public BTL_CHARA_INFO btl_info;
	public int result;
	public BTL_ACT_DMG dmg_type;
	public long before_status;
	public long after_status;
}

public class LVUP_INFO : CppClass
{
	/// <summary>
	/// sbyte fields hold only -128 to 127.
	/// </summary>
	public sbyte unit_id;
	public sbyte level;
	public sbyte bonus_p;
}
