/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum CommonOtherStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit
}
