/// <summary>
/// Equipment slots as CPartyItemData counts them: types 0 to EQUIP_ITEM_MAX-1, from the first.
/// </summary>
public static class EquipUtility
{
	public const int EQUIP_ITEM_SHIELD = 0;
	public const int EQUIP_ITEM_MAX = (int)EQUIP_ITEM.EQUIP_ITEM_NUM;
}
