/// <summary>
/// コマンドループの戻り値: the command key handlers return these as ints (0 to go on, 1 when
/// done; the battle command answers 2 when its turn is finished).
/// </summary>
public enum DQ_CMDLOOP
{
	DQ_CMDLOOP_CONTINUE,
	DQ_CMDLOOP_END,
	DQ_CMDLOOP_TURN_END,
	DQ_CMDLOOP_TURN_END_EVENT,
}
