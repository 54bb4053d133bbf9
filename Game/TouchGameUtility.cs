/*
 * Keeps static flags for whether the field menu, message window and map window are open, which
 * Init clears, plus helpers that read party data from the save.
 */
using UnityEngine;

public static class TouchGameUtility
{
	public static void Init()
	{
		fieldMenuOpened = false;
		messageWindowOpened = false;
        mapWindowOpened = false;
	}
	public static bool fieldMenuOpened { get; set; }
	public static bool messageWindowOpened { get; set; }
    public static bool mapWindowOpened { get; set; }

	public static int GetPlayerIndexLevel(int playerIndex,int get_type = 0)
	{
        // The index is a position in order, turned into a unit ID before the level lookup.
        int id = GUIUtility.GetUnitIDByOrder(playerIndex);
		return dq_main.SaveData.UserData.GetLevel(id, get_type);
	}

	public static int GetCurrentPartyPlayerNum()
	{
		int flag = dq_main.SaveData.UserData.CheckCharaNowPartyAll();
		int n = 0;
		// Counts the set bits among the four lowest bits of the party flag, e.g. 0b1011 gives 3.
		// Higher bits are ignored.
		n += System.Convert.ToInt32((flag&1) != 0);
		n += System.Convert.ToInt32((flag&2) != 0);
		n += System.Convert.ToInt32((flag&4) != 0);
		n += System.Convert.ToInt32((flag&8) != 0);
		return n;
	}
}
