namespace nsAlchemyPot
{
/// <summary>
/// Animations of the pot's rising-steam effect.
/// </summary>
public enum eAlchemyPotRapSteamAnim
{
	STEAM_RUN = 0,
}
}
