/// <summary>
/// Map kinds for TOWN, DNG and FIELD, with NONE as the zero value.
/// </summary>
public enum NAVIMAP_TYPE
{
	NAVIMAP_TYPE_NONE,
	NAVIMAP_TYPE_TOWN,
	NAVIMAP_TYPE_DNG,
	NAVIMAP_TYPE_FIELD
}
