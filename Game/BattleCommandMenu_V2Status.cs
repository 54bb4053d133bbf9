/// <summary>States of the battle command menu flow (BattleCommandMenu_V2): idle, its windows made, each member's commands, the monster chosen, a list's command (item, spell, tactics) chosen.</summary>
public enum BattleCommandMenu_V2Status
{
	None,
	Init,
	Begin,
	WaitCommand,
	SelectMonster,
	SelectList,
	End,
}
