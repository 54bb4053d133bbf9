using System.Collections.Generic;

/// <summary>
/// The villagers (unique ids) entered for the current map; emptied when the village data is set
/// up again.
/// </summary>
public static class npclist
{
	public static List<int> NpcList = new List<int>();

	public static void InitializeNpcList()
	{
		NpcList.Clear();
	}

	public static void Entry(int unique_id)
	{
		if (!NpcList.Contains(unique_id)) {
			NpcList.Add(unique_id);
		}
	}
}
