/// <summary>
/// How a field NPC entry is placed (FIELD_NPC_BASEINFO.place_type): NULL only names the NPC,
/// POS puts it at its own position.
/// </summary>
public static class PLACE_TYPE
{
	public const sbyte NULL	= 0;
	public const sbyte POS	= 1;
}
