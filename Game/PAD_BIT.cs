/// <summary>
/// Button numbers for CPadControl.Btn: pad button b (bit b of CGamePad's buttons) is b while
/// held, 16 + b on the frame it goes down (TRG) and 32 + b on the frame it is released (OFF).
/// Buttons: 0 A (decide), 1 B (cancel), 3 START, 4 L.
/// </summary>
public enum PAD_BIT
{
	A_TRG		= 16 + 0,
	B_TRG		= 16 + 1,
	START_TRG	= 16 + 3,
	B_OFF		= 32 + 1,
	L_OFF		= 32 + 4,
}
