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
	NULL
}
