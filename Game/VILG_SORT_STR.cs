/// <summary>
/// Character id with a distance. CompareTo unboxes obj, which must be a VILG_SORT_STR, and orders
/// by npcload.cmpVillageData.
/// </summary>
public struct VILG_SORT_STR : System.IComparable
{
	public int chara_id;
	public float dist;
	public int CompareTo(object obj)
	{
		VILG_SORT_STR eve_data = (VILG_SORT_STR)obj;
		return(npcload.cmpVillageData(this, eve_data));
	}
};
