/// <summary>
/// Display settings for one id: time, skip flag, check mode, a time-check switch and a replace
/// flag.
/// </summary>
public class VILL_DISP_INFO : CppClass
{
	public int id;
	public int time;
	public int skip_flag;
	public int check_mode;
	public bool time_check_off;
	public bool replace;
}
