/// <summary>
/// System sound effect numbers (dq_sound.SystemSePlay): SE_BASE_WIN is the "made it" chime the
/// alchemy pot plays when a mix succeeds (30, as the recipe flow plays at the same step).
/// </summary>
public static class SEID
{
	public const int SE_BASE_WIN = 30;
}
