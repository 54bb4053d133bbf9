/*
 * Holds one battle combatant's numbers: a level, flags, counters, item-use fields, exp and gold,
 * plus nine two-element stat arrays and the equipment, skill point and br_hp arrays. The
 * constructor runs Clear. Copy overwrites every field from another instance, and Clear returns
 * every field to its starting value.
 */
using System;
using UnityEngine;
public class BTL_STS_PARAM : CppClass
{
	public short level = 1;
	public int skill_effect;
	public bool is_extended_range_of_attack;
	public bool is_equipped_shield;
	public short agility_mod;
	public short defence_mod;
	public short tame_level;
	public short tame_before;
	public short tame_count;
	public short tame_total;
	public short use_item_no;
	public short use_item_who;
	public short use_item_pos;
	public int current_id;
	[NonSerialized]
	public BTL_MONSTER_PARAM p_current_param;
	/// <summary>
	/// Each two-element stat array starts as {1, 0}, and Clear writes the same pair back, so a
	/// cleared instance holds 1 in index 0.
	/// </summary>
	public int[] hp = new int[2]
	{
		1,
		0
	};
	public int exp;
	public int gold;
	public short[] mp = new short[2]
	{
		1,
		0
	};
	public int[] tikara = new int[2]
	{
		1,
		0
	};
	public short[] luck = new short[2]
	{
		1,
		0
	};
	public int[] stamina = new int[2]
	{
		1,
		0
	};
	public short[] wisdom = new short[2]
	{
		1,
		0
	};
	public short[] agility = new short[2]
	{
		1,
		0
	};
	public int[] power = new int[2]
	{
		1,
		0
	};
	public int[] defence = new int[2]
	{
		1,
		0
	};
	/// <summary>
	/// equip_item_no has five slots and skill_point six, and Clear zeroes every slot; br_hp, unlike
	/// the stat arrays, starts and clears as {0, 0}.
	/// </summary>
	public short[] equip_item_no = new short[5];
	public sbyte[] skill_point = new sbyte[6];
	public int[] br_hp = new int[2];
	public BTL_STS_PARAM()
	{
		// Clear rewrites the values the field initializers already set, so a new instance and a
		// cleared one match field for field.
		this.Clear();
	}
	/// <summary>
	/// Copy dereferences src on its first line, so a null src throws before any field changes.
	/// </summary>
	public void Copy(BTL_STS_PARAM src)
	{
		this.level = src.level;
		this.skill_effect = src.skill_effect;
		this.is_extended_range_of_attack = src.is_extended_range_of_attack;
		this.is_equipped_shield = src.is_equipped_shield;
		this.agility_mod = src.agility_mod;
		this.defence_mod = src.defence_mod;
		this.tame_level = src.tame_level;
		this.tame_before = src.tame_before;
		this.tame_count = src.tame_count;
		this.tame_total = src.tame_total;
		this.p_current_param = src.p_current_param;
		this.use_item_no = src.use_item_no;
		this.use_item_who = src.use_item_who;
		this.use_item_pos = src.use_item_pos;
		this.current_id = src.current_id;
		this.exp = src.exp;
		this.gold = src.gold;
		// The arrays are passed to Conversion.memcpy rather than reassigned, so this instance
		// keeps its own array objects instead of sharing src's.
		Conversion.memcpy<int>(this.hp, src.hp);
		Conversion.memcpy<short>(this.mp, src.mp);
		Conversion.memcpy<int>(this.tikara, src.tikara);
		Conversion.memcpy<short>(this.luck, src.luck);
		Conversion.memcpy<int>(this.stamina, src.stamina);
		Conversion.memcpy<short>(this.wisdom, src.wisdom);
		Conversion.memcpy<short>(this.agility, src.agility);
		Conversion.memcpy<int>(this.power, src.power);
		Conversion.memcpy<int>(this.defence, src.defence);
		Conversion.memcpy<short>(this.equip_item_no, src.equip_item_no);
		Conversion.memcpy<sbyte>(this.skill_point, src.skill_point);
		Conversion.memcpy<int>(this.br_hp, src.br_hp);
	}
	public void Clear()
	{
		this.level = 1;
		this.hp[0] = 1;
		this.hp[1] = 0;
		this.mp[0] = 1;
		this.mp[1] = 0;
		this.tikara[0] = 1;
		this.tikara[1] = 0;
		this.luck[0] = 1;
		this.luck[1] = 0;
		this.stamina[0] = 1;
		this.stamina[1] = 0;
		this.wisdom[0] = 1;
		this.wisdom[1] = 0;
		this.agility[0] = 1;
		this.agility[1] = 0;
		this.power[0] = 1;
		this.power[1] = 0;
		this.defence[0] = 1;
		this.defence[1] = 0;
		this.skill_effect = 0;
		this.is_extended_range_of_attack = false;
		this.is_equipped_shield = false;
		this.agility_mod = 0;
		this.defence_mod = 0;
		this.tame_level = 0;
		this.tame_before = 0;
		this.tame_count = 0;
		this.tame_total = 0;
		for (int i = 0; i < this.equip_item_no.Length; i++)
		{
			this.equip_item_no[i] = 0;
		}
		for (int i = 0; i < this.skill_point.Length; i++)
		{
			this.skill_point[i] = 0;
		}
		this.br_hp[0] = 0;
		this.br_hp[1] = 0;
		this.use_item_no = 0;
		this.use_item_who = 0;
		this.use_item_pos = 0;
		this.current_id = 0;
		this.p_current_param = null;
		this.exp = 0;
		this.gold = 0;
	}
}
