/// <summary>
/// Fixed map numbers of the map table.
/// </summary>
public enum MAP_NO
{
	FIELD = 0,	// ワールドフィールド
}
