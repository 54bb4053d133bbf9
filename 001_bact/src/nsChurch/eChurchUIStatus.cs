namespace nsChurch
{
/// <summary>
/// Steps of the screen's flow, in the order its update runs them.
/// </summary>
public enum eChurchUIStatus
{
		None = -1,
		Init,
		Load,
		Create,
		InitPreMessage,
		CommandPreMessage,
		Term,
		TermPreMessage,
		InitTopMenu,
		CommandTopMenu,
		TermTopMenu,
		InitPray,
		CommandPray,
		TermPray,
		InitTreatDeath,
		CommandTreatDeath,
		TermTreatDeath,
		InitTreatPoison,
		CommandTreatPoison,
		TermTreatPoison,
		InitTreatCurse,
		CommandTreatCurse,
		TermTreatCurse,
		InitRetLoadMessage,
		CommandRetLoadMessage,
		TermRetLoadMessage,
		InitRetAnnihilationMessage,
		CommandRetAnnihilationMessage,
		TermRetAnnihilationMessage,
		InitLeaveChurchMessage,
		CommandLeaveChurchMessage,
		TermLeaveChurchMessage,
		Close,
		Destroy,
		InitExitMessage,
		CommandExitMessage,
		TermExitMessage,
		InitToTitle,
		CommandToTitle,
		TermToTitle,
		InitReturnTitleMessage,
		CommandReturnTitleMessage,
		TermReturnTitleMessage
}
}
