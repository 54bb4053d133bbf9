/// <summary>
/// The hanging bridge of the current map: whether one is set up, and the two characters on it
/// (the control character and the party NPC) that CBridge moves with it.
/// </summary>
public static class hanging_bridge
{
	public const int BRIDGEINFO_NUM = 2;

	public static bool			g_hb_bridgeFlag;
	public static BRIDGEINFO[]	g_hb_bridgeInfo = { new BRIDGEINFO(), new BRIDGEINFO() };
}
