/// <summary>
/// Result codes: zero means none, 1 means data and 2 means function.
/// </summary>
public enum ePALLET_INFO_RET
{
	PALLET_INFO_NONE = 0,
	PALLET_INFO_DATA,
	PALLET_INFO_FUNC
}
