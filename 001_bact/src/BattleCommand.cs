public enum BattleCommand
{
	Ability,
	Attack,
	Guard,
	None,
	Spell,
	Store,
	Strategy,
	Tools,
}
