/// <summary>
/// Values run 0 to 4 in declared order; NONE, being 0, is the default.
/// </summary>
public enum BTL_PUT_STAT
{
	NONE,
	DEAD,
	DEAD2,
	ESCAPE,
	USED,
}
