/// <summary>
/// Head of btl_action_def_*.bin: how many records each table has and where it starts (offsets
/// from the start of this header), read as 14 int32 in the order of the fields.
/// </summary>
public class ACTION_DATA_HEADER : CppClass
{
	public int action_num;
	public int action_offset;
	public int table_num;
	public int table_offset;
	public int damage_num;
	public int damage_offset;
	public int effect_num;
	public int effect_offset;
	public int subeffect_num;
	public int subeffect_offset;
	public int status_num;
	public int status_offset;
	public int substatus_num;
	public int substatus_offset;

	public void Load(ref BytePtr p)
	{
		action_num = p.GetInt32();
		action_offset = p.GetInt32();
		table_num = p.GetInt32();
		table_offset = p.GetInt32();
		damage_num = p.GetInt32();
		damage_offset = p.GetInt32();
		effect_num = p.GetInt32();
		effect_offset = p.GetInt32();
		subeffect_num = p.GetInt32();
		subeffect_offset = p.GetInt32();
		status_num = p.GetInt32();
		status_offset = p.GetInt32();
		substatus_num = p.GetInt32();
		substatus_offset = p.GetInt32();
	}
}
