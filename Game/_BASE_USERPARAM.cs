/// <summary>
/// 成長パラメータの種類: the order of player_grow's per-level tables (hp, mp, power, speed,
/// mamori, iq, sk). MAX reads the last table one level at a time (the points gained at a level).
/// </summary>
public enum _BASE_USERPARAM
{
	HP,
	MP,
	POWER,
	SPEED,
	MAMORI,
	IQ,
	MAX,
}
