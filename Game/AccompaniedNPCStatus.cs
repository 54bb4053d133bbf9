/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum AccompaniedNPCStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit
}
