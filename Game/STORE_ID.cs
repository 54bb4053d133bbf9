/// <summary>
/// Where items are stored; 4 is the bag (CUserData treats unit 4 as the bag).
/// </summary>
public enum STORE_ID
{
	ALC_HUKURORO = 4,
}
