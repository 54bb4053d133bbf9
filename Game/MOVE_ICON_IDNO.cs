/// <summary>
/// Value record that links a short idno to the two short fields data_map and data_big.
/// </summary>
public struct MOVE_ICON_IDNO
{
	public short idno;
	public short data_map;
	public short data_big;
}
