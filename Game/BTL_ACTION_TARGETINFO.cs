/// <summary>
/// One target of a shown action (VIS_COMMAND_OBJ.target_info): who it is, how it reacts, the
/// points and status changes the action made, its state before and after, and how its message
/// is made.
/// </summary>
public class BTL_ACTION_TARGETINFO : CppClass
{
	public int sub_unique_id;
	public int target_unit_id;
	public short target_scene_id;
	public BTL_CHARA_INFO p_chara_info;
	public BTL_CHARA_INFO migawari_from;

	public BTL_DMG_REACT reaction;
	public sbyte react_mot;
	public int result_point;
	public int add_point;
	public int[] sub_point = new int[2];
	public bool kaishin_flag;
	public bool nondmg_flag;
	public int cause_item_no;
	public int metamorphose_unit_id = -1;

	// Status bits (1 << ACTION_STATUS_E) before and after, and what went on and off.
	public long react_status_before;
	public long react_status;
	public long add_status;
	public long status_on;
	public long status_off;
	public long result_status;
	public int[] substatus = new int[2];

	public int hp;
	public int hp_max;
	public int tame_level;
	public TAME_CHG_STATUS tame_chg_status;
	public TENSION_LEVEL tension_level;

	public bool is_wide_range;
	public bool is_same_unit;
	public bool is_alone;
	public bool is_effective;
	public bool is_eff_wide_range;
	public bool is_eff_same_unit;
	public bool is_eff_alone;

	public sbyte msg_cnt;
	public int msg_cnt_n;
	public int msg_cnt_be;
	public int msg_cnt_e;
	public int msg_cnt_ae;
	public int msg_special_id;
	public TARGET_MSG_INFO msg_info = new TARGET_MSG_INFO();
	public BTLDBG_DATAINFO debug;

	/// <summary>How far the action moved the target's value (tension lowered, points changed), never negative.</summary>
	public int GetChngPoint()
	{
		return add_point < 0 ? -add_point : add_point;
	}
}
