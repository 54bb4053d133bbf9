/// <summary>
/// How a list item is decided: by one tap, or by a second tap on the item already chosen.
/// </summary>
public enum AreaItemTAPACTIVE
{
	ONCE = 0,
	TWICE,
}
