/// <summary>
/// Input codes of the touch field menu's key tables (MENU_FUNC_TABLE.call_input). Codes up to 999
/// are pad button numbers (CPadControl.Btn: 16.. pressed this frame, 32.. released this frame,
/// pad_def's sub command buttons as FieldMenuCommand sends them); the others are menu_ctrl's
/// special ids, reached only through SearchFunc.
/// </summary>
public static class _keycode
{
	public const int OK = (int)PAD_BIT.A_TRG;
	public const int CANCEL = (int)PAD_BIT.B_TRG;
	public const int OK_2 = pad_def.BTN_CMD_OK_2;
	public const int CANCEL_2 = pad_def.BTN_CMD_CANCEL_2;
	public const int ALWAYS = menu_ctrl.MKEYFUNC_CALLINPUT_ID_ALWAYS;
	public const int SELKEY = menu_ctrl.MKEYFUNC_CALLINPUT_ID_SELKEY;
	public const int INIT = menu_ctrl.MKEYFUNC_CALLINPUT_ID_INIT;
	public const int INIT_RESET = menu_ctrl.MKEYFUNC_CALLINPUT_ID_INIT_RESET;
	public const int LRPUSH = menu_ctrl.MKEYFUNC_CALLINPUT_ID_LR_SP;
}
