/// <summary>
/// Steps of the common title bar's flow.
/// </summary>
public enum CommonTitleBarStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	Exit,
}
