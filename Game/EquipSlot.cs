/// <summary>
/// Holds a single member, EQUIP_SLOT_TOGU, whose value is 0.
/// </summary>
public enum EquipSlot
{
	EQUIP_SLOT_TOGU,
}
