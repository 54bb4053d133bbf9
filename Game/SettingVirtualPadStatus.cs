/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum SettingVirtualPadStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Decide,
	End,
	Finish,
	Exit
}
