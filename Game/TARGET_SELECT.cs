/// <summary>
/// Whom an action may be aimed at (ACTION_DATA.selectType, read from the action table).
/// </summary>
public enum TARGET_SELECT : byte
{
	NONE = 0,
}
