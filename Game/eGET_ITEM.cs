/// <summary>
/// What CUserData.CheckBitGotItem answers: the item was never obtained (0) or was (1).
/// </summary>
public enum eGET_ITEM
{
	NOT_GETED = 0,
	GETED = 1,
}
