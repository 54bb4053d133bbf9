namespace nsAlchemyPot
{
/// <summary>
/// Animations of the pot model, by the numbers the free mode plays in the same steps.
/// </summary>
public enum eAlchemyPotModelAnim
{
	STEAM_NORMAL = 1,
	STEAM_OPEN_2 = 3,
	STEAM_OPEN = 4,
	STEAM_RUN = 7,
}
}
