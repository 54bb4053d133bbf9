/// <summary>
/// Bits of the main draw info set by the god-bird flight (above MAIN_DRAW_INFO's own bits).
/// </summary>
public static class DQ_INFO
{
	[System.Flags]
	public enum BIT
	{
		MYSHADOW		= 0x00040000,	// 自分の影を描く
		MANUAL_SUPOIT	= 0x00080000,	// 手動操作の補助表示
	}
}
