/// <summary>
/// Locked doors by key type: type 0, 1 and 2 need the keys that are items 293, 294 and 295 (their
/// icons in itemicon's table: "_293_touzokunokagi", "_294_mahounokagi", "_295_saigonokagi").
/// </summary>
public class CRoomKeyManager
{
	public static readonly int[] KeyItemNo = new int[] { 293, 294, 295 };

	private static CRoomKeyManager s_Manager = new CRoomKeyManager();

	public static CRoomKeyManager GetRoomKeyManager()
	{
		return s_Manager;
	}

	/// <summary>
	/// 1 when the party holds the key of type, 0 when not; -1 for an unknown type.
	/// </summary>
	public int Check(dqCScene scene, int type)
	{
		if (type < 0 || type >= KeyItemNo.Length)
		{
			return -1;
		}
		return dq_main.SaveData.UserData.IsHaveItem(KeyItemNo[type]) != 0 ? 1 : 0;
	}
}
