/// <summary>
/// Window-level counts handed to CDQCommandManager.WinPrevState when a command function closes
/// the menu. RULA (a warp item or spell that succeeded) steps back through every level, as
/// CDQCommandManager.CommandFadeOut does (16), since the command ends with the warp.
/// </summary>
public enum DQ_CMDFUNC
{
	RULA = 16,
}
