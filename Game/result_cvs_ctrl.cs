/// <summary>
/// What a key handler returns to the touch menu's KeyStep: go on scanning, or stop
/// (menu_ctrl.MEKYFUNC_RET_NORMAL / MEKYFUNC_RET_EXE_END).
/// </summary>
public enum result_cvs_ctrl
{
	CONTINUE = menu_ctrl.MEKYFUNC_RET_NORMAL,
	END = menu_ctrl.MEKYFUNC_RET_EXE_END,
}
