/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum TalkPartyMemberStatus
{
	Idling,
	Init,
	Begin,
	Begin2,
	SyncWaitCommand,
	WaitCommand,
	WaitSyncFlow,
	TalkingPartyMember,
	TalkingPartyMemberEnd,
	End,
	Finish,
	Exit
}
