namespace nsAlchemyPot
{
/// <summary>
/// Sound effects of the pot, by the numbers the free mode plays in the same steps.
/// </summary>
public enum eAlchemyPotSE
{
	STEAM_OPEN_2 = 0,
	STEAM_RUN = 1,
	STEAM_OPEN = 2,
}
}
