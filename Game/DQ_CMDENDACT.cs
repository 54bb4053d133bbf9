/// <summary>
/// What a menu call ends with (dq_menu.DQCmdArg.endact), handed to the event script as a number:
/// nothing, a warp spell or item, or a battle-load team choice.
/// </summary>
public enum DQ_CMDENDACT
{
	DQ_CMDENDACT_NONE = 0,
	DQ_CMDENDACT_RULA,
	DQ_CMDENDACT_RILEMITO,
	DQ_CMDENDACT_KILLER_PANTHER,
	DQ_CMDENDACT_TAMASHI,
	DQ_CMDENDACT_BTLLOAD_MYTEAM,
	DQ_CMDENDACT_BTLLOAD_ENEMY,
}
