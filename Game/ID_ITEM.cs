/// <summary>
/// Item numbers the scripts name. The small medal is item 291 (its icon is "_291_tiisanamedal" in
/// itemicon's table, whose names carry the item number).
/// </summary>
public enum ID_ITEM
{
	ID_ITEM_SMALL_MEDAL = 291,
}
