/// <summary>
/// Messages a menu function starts with: a list ending at the first null, as the window manager's
/// AssignClipDQMes takes it (command, list, analysis, second list).
/// </summary>
public class DQ_FUNCINIT_ARG
{
	public CDQMes[] mes = new CDQMes[5];
}
