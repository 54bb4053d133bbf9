/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum StaffRollStatus
{
	Idling,
	Init,
	Begin,
	WaitPlayStart,
	PlayStart,
	StartFade,
	PlayFade,
	StartScroll,
	PlayScroll,
	End
}
