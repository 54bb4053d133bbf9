// Kind of an action (ACTION_DATA.actionType). NULL (0) matches any kind where a filter takes one;
// ATTACK is 1, the value CBtlMessage tests for the attack message; NONE is the cleared menu state.
public enum ACTION_TYPE
{
	NULL,
	ATTACK,
	SPELL,
	SKILL,
	ITEM,
	MONSTER_TECH,
	NAKAMAWARI,
	RESERVED,
	NONE = -1,
}
