/// <summary>
/// Steps of the skill points screen's flow, in the order its update runs them.
/// </summary>
public enum StrategySkillDivideUpStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
	Finish,
	Exit
}
