/// <summary>How the message of a shown command is made: another action's message instead, a special message to follow, confusion.</summary>
public struct MSG_INFO_ACTION
{
	public bool is_use_action_id_msg;
	public short action_id_msg;
	public bool is_confused_action_msg;
	public bool is_turn_action_first_visobj;
	public int special_msg_unique_id;

	public void Clear()
	{
		is_use_action_id_msg = false;
		action_id_msg = 0;
		is_confused_action_msg = false;
		is_turn_action_first_visobj = false;
		special_msg_unique_id = 0;
	}
}
