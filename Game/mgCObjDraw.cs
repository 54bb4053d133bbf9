/// <summary>
/// Draw-off reasons of a drawn object (CObjectDrawFlag.DrawOff bits): switched off by the game,
/// clipped by distance.
/// </summary>
public class mgCObjDraw
{
	[System.Flags]
	public enum E_OBJDRAW_OFF : uint
	{
		OFF_USER		= 0x00000001,	// 呼び出し側が消した
		OFF_DISTCLIP	= 0x00000002,	// 距離クリップ
	}
}
