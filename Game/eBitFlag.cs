/// <summary>
/// Save bit-flag numbers (CSaveData.GetBitFlag / SetBitFlag) named by the alchemy pot:
/// SF_CHAT_PIERROT_PL is set once the first-alchemy talk has been shown (flag 68, the one the
/// recipe flow reads for the same message).
/// </summary>
public enum eBitFlag
{
	SF_CHAT_PIERROT_PL = 68,
}
