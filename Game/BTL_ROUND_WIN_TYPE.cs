// How a battle was won (CHK_BTLROUND_INFO.result_type).
public enum BTL_ROUND_WIN_TYPE
{
	NORMAL,
	WIN,
	NOTBTL,
}
