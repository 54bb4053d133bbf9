/*
 * GUI part masks. Each part constant is a distinct power of two, from Pad (1) up to NPCTalkBtn
 * (524288), so parts combine with OR and are tested with AND. The TopPanel and All constants are
 * preset combinations of these bits. PartsKind lists the same parts in the same order, so the mask
 * for a kind is 1 << (int)kind.
 */
using UnityEngine;

public static class FieldGUIObject
{
	public const int None        = 0;
	public const int Pad			= 1;
	public const int MenuBtn		= 2;
	public const int MapBtn		= 4;
	public const int AutoBtn		= 8;
	public const int MirrorBtn	= 16;
	public const int UpperCamera	= 32;
	public const int LowerCamera	= 64;
	public const int Balloon		= 128;
	public const int NaviWindow	= 256;
	public const int MessageWindow	= 512;
	public const int KillerPantherBtn	= 1024;
	public const int ShinchoBtn		= 2048;
	public const int LandingBtn		= 4096;
	public const int HelpBtn			= 8192;
	public const int EyeBtn			= 16384;
	public const int FlickTabWindow	= 32768;
	public const int OnePersonViewPoint = 65536;
	public const int BackBtn			= 131072;
	public const int NaviAreaCircle	= 262144;
	public const int NPCTalkBtn		= 524288;

	/// <summary>
	/// 1+8+16+32+16384 = 16441.
	/// </summary>
	public const int TopPanelBase		= Pad | AutoBtn | MirrorBtn | UpperCamera | EyeBtn;
	public const int TopPanel			= MenuBtn | MapBtn | AutoBtn | MirrorBtn | UpperCamera | LowerCamera | EyeBtn | FlickTabWindow;
	public const int TopPanelGodBird	= Pad | MapBtn | AutoBtn | MirrorBtn | UpperCamera | LandingBtn | HelpBtn | EyeBtn;
	/// <summary>
	/// Topo adds OnePersonViewPoint (65536) and LowerCamera (64) to the base-like set, but has no
	/// MenuBtn.
	/// </summary>
	public const int TopPanelTopo		= Pad | AutoBtn | MirrorBtn | UpperCamera | LowerCamera | EyeBtn | OnePersonViewPoint;
	public const int All				= Pad | MenuBtn | MapBtn | AutoBtn | MirrorBtn | UpperCamera | LowerCamera | Balloon
										| NaviWindow | MessageWindow | KillerPantherBtn | ShinchoBtn | LandingBtn | HelpBtn
										| EyeBtn | FlickTabWindow | OnePersonViewPoint | BackBtn | NPCTalkBtn;

	/// <summary>
	/// The index k matches the constant 1&lt;&lt;k; for example, NaviAreaCircle is 18 and
	/// 1&lt;&lt;18 = 262144. Num equals 20, the number of parts, and can size per-part arrays.
	/// </summary>
	public enum PartsKind
	{
		Pad,
		MenuBtn,
		MapBtn,
		AutoBtn,
		MirrorBtn,
		UpperCamera,
		LowerCamera,
		Balloon,
		NaviWindow,
		MessageWindow,
		KillerPantherBtn,
		ShinchoBtn,
		LandingBtn,
		HelpBtn,
		EyeBtn,
		FlickTabWindow,
		OnePersonViewPoint,
		BackBtn,
		NaviAreaCircle,
		NPCTalkBtn,
		Num,
	}
}
