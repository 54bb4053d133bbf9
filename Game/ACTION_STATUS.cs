/// <summary>A status: its sub-status row, how it wears off and for how many turns (min to max).</summary>
public class ACTION_STATUS : CppClass
{
	public ACTION_STATUS_E action_status_id;
	public ACTION_SUBSTATUSTYPE_E action_substatustype_id;
	public RECOVER_PATTERN recover_pattern_id;
	public int turn_count_min;
	public int turn_count_max;

	public void Load(ref BytePtr p)
	{
		action_status_id = (ACTION_STATUS_E)p.GetInt16();
		action_substatustype_id = (ACTION_SUBSTATUSTYPE_E)p.GetInt16();
		recover_pattern_id = (RECOVER_PATTERN)p.GetInt16();
		turn_count_min = p.GetInt16();
		turn_count_max = p.GetInt16();
		p.GetInt16();
	}
}
