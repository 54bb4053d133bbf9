/// <summary>
/// Three values, DARK_0 to DARK_2, numbered 0 to 2 in declaration order.
/// </summary>
public enum BTLMAP_LIGHT_ANIM
{
	DARK_0,
	DARK_1,
	DARK_2,
}
