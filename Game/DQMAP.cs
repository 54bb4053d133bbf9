/// <summary>
/// Kind of map the guide map shows (town, dungeon, field, or none).
/// </summary>
public enum DQMAP
{
	DQMAP_NONE = 0,
	DQMAP_FIELD,
	DQMAP_FIELD_TAKA,
	DQMAP_TOWN,
	DQMAP_DUNGEON,
	DQMAP_NOMAP,
	DQMAP_DUNGEON_NOMAP,
}
