namespace nsAlchemyPot
{
/// <summary>
/// Animations of the steam that bursts when the lid opens.
/// </summary>
public enum eAlchemyPotOpenSteamAnim
{
	STEAM_OPEN = 0,
}
}
