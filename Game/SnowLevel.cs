/// <summary>
/// Snowfall strength; event scripts pass it as a number (BEGIN_WEATHER 2, level).
/// </summary>
public enum SnowLevel
{
	SNOW_NOT = 0,
	SNOW_NORMAL,
	SNOW_HUBUKI,		// 吹雪
}
