/// <summary>
/// What happened in the command menu that the event side asks about (a battle command chosen).
/// </summary>
public struct CMD_EVENT_INFO
{
	public bool btlcmd_select;

	public void Init()
	{
		btlcmd_select = false;
	}
}
