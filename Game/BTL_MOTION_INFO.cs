/// <summary>
/// The play scripts of one unit (motinfo*.bin): its id, then one BIC_COMMAND per action it can
/// show. CBattleMotionInfoManager keeps them by unit.
/// </summary>
public class BTL_MOTION_INFO : CppClass
{
	public int id = -1;
	public int com_num;
	public BIC_COMMAND[] command = new BIC_COMMAND[0];

	/// <summary>Reads id and command count (int32), then the commands.</summary>
	public void Load(ref BytePtr p)
	{
		id = p.GetInt32();
		com_num = p.GetInt32();
		command = new BIC_COMMAND[com_num];
		for (int i = 0; i < com_num; i++) {
			command[i] = new BIC_COMMAND();
			command[i].Load(ref p);
		}
	}

	public void Copy(BTL_MOTION_INFO src)
	{
		id = src.id;
		com_num = src.com_num;
		command = new BIC_COMMAND[src.com_num];
		for (int i = 0; i < com_num; i++) {
			command[i] = new BIC_COMMAND();
			command[i].Copy(src.command[i]);
		}
	}

	/// <summary>The first script for the action, null when the unit has none.</summary>
	public BIC_COMMAND Search(ACTION_LIST_E action_id)
	{
		for (int i = 0; i < com_num && i < command.Length; i++) {
			if (command[i] != null && command[i].id == action_id) {
				return command[i];
			}
		}
		return null;
	}
}
