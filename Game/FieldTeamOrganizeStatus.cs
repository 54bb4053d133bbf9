/// <summary>
/// Steps of the monster team screen's flow (FieldTeamOrganize), in the order its update runs them.
/// </summary>
public enum FieldTeamOrganizeStatus
{
	Idling,
	Init,
	Begin,
	WaitCommand,
	End,
}
