/// <summary>
/// HIGHTENSION is 0, so an unset field reads HIGHTENSION, not NORMAL.
/// </summary>
public enum BTL_SKIN
{
	HIGHTENSION,
	NORMAL,
}
