/// <summary>
/// Which map the party is on: the main map (field, town) and, inside a building of it, the sub
/// (interior) map; the map script folder and the interior table.
/// </summary>
public static class dq_mapjump
{
	public const string MAP_SCRIPT_PATH = "map/script/";

	private static int		MainMapNo = -1;
	private static int		SubMapNo = -1;
	private static string	MapScriptPath;
	private static bool		InteriorInit;

	/// <summary>Set by an event: the next battle saves the game first (forced battle).</summary>
	public static bool		CompulsionBattleSave;

	/// <summary>The map the party stands on: the interior when inside one, else the main map.</summary>
	public static int GetNowMapNo()
	{
		return (0 <= SubMapNo) ? SubMapNo : MainMapNo;
	}

	public static int GetMainMapNo()
	{
		return MainMapNo;
	}

	public static int GetSubMapNo()
	{
		return SubMapNo;
	}

	public static void SetMainMapNo(int map_no)
	{
		MainMapNo = map_no;
	}

	/// <summary>-1 leaves the interior.</summary>
	public static void SetSubMapNo(int map_no)
	{
		SubMapNo = map_no;
	}

	public static void InitMapScriptPath()
	{
		MapScriptPath = MAP_SCRIPT_PATH;
	}

	public static string GetMapScriptPath(string map_name)
	{
		return (MapScriptPath ?? MAP_SCRIPT_PATH) + map_name + ".txt";
	}

	/// <summary>Back outside: no interior, no forced save.</summary>
	public static void InitInterior()
	{
		SubMapNo = -1;
		CompulsionBattleSave = false;
		InteriorInit = true;
	}
}
