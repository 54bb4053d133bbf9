/// <summary>
/// Load state for NPCs: a load stack, execution and pause flags, stack ids and a distance check
/// counter.
/// </summary>
public class NPCLOAD_FUNCINFO : CppClass
{
	public mgCStack LoadStack = new mgCStack();
	public bool exeflag;
	public bool nowload;
	public sbyte exe_option;
	public bool pauseflag;
	public bool script_pause;
	public int fix_stack_id;
	public int build_stack_id;
	public int dist_check_cnt;
}
