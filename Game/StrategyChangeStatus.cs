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
	EndChangeOfOne,
	BeginChangeOfAll,
	ChangeOfAll,
	EndChangeOfAll,
	End,
	Finish,
	Exit
}
