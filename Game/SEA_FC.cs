/// <summary>
/// Which sea function points field_sub.search_ship_function looks for.
/// </summary>
public enum SEA_FC
{
	SEA_FC_ALL = 0,
	SEA_FC_SHIP,
	SEA_FC_BIRD,
}
