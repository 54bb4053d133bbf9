/// <summary>
/// Same shape as MOVE_ICON_IDNO, but keyed by a string name instead of a short idno.
/// </summary>
public struct MOVE_ICON_NAME
{
	public string name;
	public short data_map;
	public short data_big;
}
