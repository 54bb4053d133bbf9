// Face texture a unit shows with its base motion; the callers loop from NONCTRL up to MAX.
public enum BTLBASE_TEX_TYPE
{
	BTLBASE_TEX_BASE,
	BTLBASE_TEX_NONCTRL,
	BTLBASE_TEX_WEAK,
	BTLBASE_TEX_SLEEP,
	BTLBASE_TEX_DANCE,
	BTLBASE_TEX_LAUGH,
	BTLBASE_TEX_MAX,
}
