/// <summary>
/// Sort keys of a stock monster: its id, and its rank by name, by id and by group.
/// </summary>
public struct StockMonsterSortData
{
	public int monsterId;
	public int sortByName;
	public int sortById;
	public int sortByGroup;
}
