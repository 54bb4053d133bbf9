/// <summary>
/// Character flash kinds, numbered in order from NONE at 0 to HEAL at 4.
/// </summary>
public enum CHRFLUSH_MODE
{
	NONE,
	DEAD,
	DEAD_2,
	DMG,
	HEAL,
}
