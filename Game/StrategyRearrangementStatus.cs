/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum StrategyRearrangementStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Rearrangement,
	End,
	EndRearrangement,
	UndoRearrangement,
	RestoreRearrangement,
	Finish,
	Exit
}
