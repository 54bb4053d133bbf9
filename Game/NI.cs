/// <summary>
/// Steps of the navi window's move-box use (cNaviWin.navi_use).
/// </summary>
public enum NI
{
	NONE = 0,
	MVBOX_1,
	MVBOX_2,
	MVBOX_END_1,
	MVBOX_LAST,
}
