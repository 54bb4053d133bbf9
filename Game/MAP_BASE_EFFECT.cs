/// <summary>
/// One row of the map effect table (meff.lst "EF"): a map name and the effects built with it.
/// </summary>
public class MAP_BASE_EFFECT
{
	public string map_name;
	public int effect_num;
	public string[] effect_name;
}
