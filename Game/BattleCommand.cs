// A party member's command in the battle menu; None (0) is "not chosen yet".
public enum BattleCommand
{
	None,
	Attack,
	Spell,
	Ability,
	Tools,
	Guard,
	Store,
	Strategy,
}
