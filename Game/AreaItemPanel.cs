/// <summary>
/// Index of the list panel in a record-of-battle window's areaItemPanelList.
/// </summary>
public enum AreaItemPanel
{
	LIST = 0,
}
