/// <summary>
/// Bits of an action's radius (where it can be used, and whether an item without effect is still
/// used up there). The consume bits 4 (field) and 8 (battle) are the ones the battle messages test.
/// </summary>
[System.Flags]
public enum ACTION_RADIUS
{
	FIELD = 0x01,
	BATTLE = 0x02,
	CONSUME_ON_FIELD = 0x04,
	CONSUME_ON_BATTLE = 0x08,
}
