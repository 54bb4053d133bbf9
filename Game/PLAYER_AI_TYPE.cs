/// <summary>
/// NULL is the last value (5), not the default. An uninitialized PLAYER_AI_TYPE is GANGAN, which is
/// 0.
/// </summary>
public enum PLAYER_AI_TYPE
{
	GANGAN,
	TENSION,
	LIFE,
	BALANCE,
	NOSPELL,
	NULL,
	// The tactic under which the player gives the orders (CDQCommandManager); such members act
	// with no AI type (NULL).
	MAKASERU = NULL,
}
