/// <summary>
/// Party slots shown in the character tab.
/// </summary>
public enum UserPartySlotIndex
{
	PARTY_SLOT_MAXNUM = 4,
}
