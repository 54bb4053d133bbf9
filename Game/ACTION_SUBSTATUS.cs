/// <summary>A sub-status: its row, its priority over others of the row and its turns (min to max).</summary>
public class ACTION_SUBSTATUS : CppClass
{
	public ACTION_SUBSTATUS_E action_substatus_id;
	public ACTION_SUBSTATUSTYPE_E action_substatustype_id;
	public int priority;
	public int turn_count_min;
	public int turn_count_max;

	public void Load(ref BytePtr p)
	{
		action_substatus_id = (ACTION_SUBSTATUS_E)p.GetInt16();
		action_substatustype_id = (ACTION_SUBSTATUSTYPE_E)p.GetInt16();
		priority = p.GetInt16();
		turn_count_min = p.GetInt16();
		turn_count_max = p.GetInt16();
		p.GetInt16();
	}
}
