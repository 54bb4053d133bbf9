/// <summary>
/// What a placed object is for map effects (dq_mapeffect.CheckPlaceType).
/// </summary>
public enum CHECK_PLACE_TYPE
{
	CHK_PLACE_T_NONE = 0,
	CHK_PLACE_T_TREE,
	CHK_PLACE_T_GRASS,
}
