/// <summary>
/// Touch bits of a collision polygon.
/// </summary>
[System.Flags]
public enum COLATR_CHARA_TOUCH_ATTR
{
	NONE		= 0,
	CLIMB_SLOPE	= 1 << 0,	// a slope the character may walk up
}
