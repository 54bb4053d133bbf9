/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum StrategyChangeStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	BeginChangeOfOne,
	ChangeOfOne,
	End,
	EndChangeOfOne,
	BeginChangeOfAll,
	ChangeOfAll,
	EndChangeOfAll,
	Finish,
	Exit
}
