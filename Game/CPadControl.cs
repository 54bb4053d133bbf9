/// <summary>
/// The game's view of the pad: button numbers (held / pressed this frame / released this frame,
/// see PAD_BIT) and analog axes, read from a CGamePad (mloop's main pad unless one is given).
/// </summary>
public class CPadControl : CppClass
{
	public const int BTN_NUM	= 16;
	public const int BTN_ON		= 0;	// 押している間
	public const int BTN_TRG	= 16;	// 押した瞬間
	public const int BTN_OFF	= 32;	// 離した瞬間

	// Analog numbers: sticks, and the camera turn / height the right stick gives.
	public const int ANALOG_LX			= 0;
	public const int ANALOG_LY			= 1;
	public const int ANALOG_RX			= 2;
	public const int ANALOG_RY			= 3;
	public const int ANALOG_CAM_SHIFT	= 6;
	public const int ANALOG_CAM_HEIGHT	= 7;

	private CGamePad	gamepad;

	public CPadControl()
	{
	}

	public CPadControl(CGamePad pad)
	{
		gamepad = pad;
	}

	private CGamePad Pad
	{
		get { return gamepad ?? mloop.GetMainGamePad(); }
	}

	/// <summary>
	/// Button number no: 0..15 held, 16..31 pressed this frame, 32..47 released this frame;
	/// pad_def's sub command buttons (which share those numbers, e.g. the party chat's decide 41, and go on from 48) on
	/// the frame FieldMenuCommand delivers one.
	/// </summary>
	public bool Btn(int no)
	{
		CGamePad pad = Pad;
		if (pad == null || no < 0) {
			return false;
		}
		// The field's landing button, on the frame it is pressed: the ship's landing (31) and the bird's (L_OFF).
		if ((no == 31 || no == (int)PAD_BIT.L_OFF) && UnityMain.LandingTrigger) {
			return true;
		}
		int bit = 1 << (no % BTN_NUM);
		switch (no / BTN_NUM) {
		case 0:	if (pad.On(bit)) return true; break;
		case 1:	if (pad.Down(bit)) return true; break;
		case 2:	if (pad.Up(bit)) return true; break;
		}
		if (FieldMenuCommand.Get() != null) {
			return FieldMenuCommand.Get().IsPressed(no);
		}
		return false;
	}

	/// <summary>Axis no in -1..1; unknown axes give 0.</summary>
	public float Analog(int no)
	{
		CGamePad pad = Pad;
		if (pad == null) {
			return 0f;
		}
		switch (no) {
		case ANALOG_LX:			return pad.GetLXf();
		case ANALOG_LY:			return pad.GetLYf();
		case ANALOG_RX:
		case ANALOG_CAM_SHIFT:	return pad.GetRXf();
		case ANALOG_RY:
		case ANALOG_CAM_HEIGHT:	return pad.GetRYf();
		}
		return 0f;
	}
}
