/// <summary>
/// Members are listed alphabetically, so values 0–9 follow that order; default is Begin.
/// </summary>
public enum BattleCommandMenuMagicStatus
{
	Begin,
	CharacterSelect,
	End,
	EnemySelect,
	Exit,
	Finish,
	Idling,
	Init,
	UseAndSelect,
	WaitCommand,
}
