/// <summary>
/// The arguments of a menu call and its results: the mode an event asked for with its values,
/// what the menu decided at its end (end action and values), party-talk mode, value pointers.
/// </summary>
public class DQ_CMDARG
{
	// The arena's choice ends with nine monsters in endvol[4]-[12] (mos_team_arange.DecideBtlLoad).
	public const int VOL_NUM = 13;

	public DQ_CMD			callmode;
	public int[]			initvol = new int[VOL_NUM];
	public int[]			endvol = new int[VOL_NUM];
	public DQ_CMDENDACT		endact;
	public bool				partytalk;
	public object[]			p_value = new object[4];

	public DQ_CMDARG()
	{
		Initialize();
	}

	public void Initialize()
	{
		callmode = DQ_CMD.DQ_CMD_OFF;
		for (int i = 0; i < VOL_NUM; i++) {
			initvol[i] = 0;
			endvol[i] = 0;
		}
		endact = DQ_CMDENDACT.DQ_CMDENDACT_NONE;
		partytalk = false;
		for (int i = 0; i < p_value.Length; i++) {
			p_value[i] = null;
		}
	}
}
