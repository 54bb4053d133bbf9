// Piece of dq_battle: kept apart so the battle core builds even while this manager does not.
public static partial class dq_battle
{
	public static CMapLightAnime BtlMapLight = new CMapLightAnime();
}
