/// <summary>
/// States of the monster name window's flow: Init waits for loading, Begin waits for the window to
/// be created, and Wait holds while it is shown.
/// </summary>
public enum BattleMonsterNameStatus
{
	Begin,
	End,
	Exit,
	Finish,
	Idling,
	Init,
	Wait,
}
