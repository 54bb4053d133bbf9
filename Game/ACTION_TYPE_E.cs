/// <summary>Kinds of ACTION_DATA.actionType by their short names.</summary>
public static class ACTION_TYPE_E
{
	public const ACTION_TYPE ITEM = ACTION_TYPE.ITEM;
	public const ACTION_TYPE MAGIC = ACTION_TYPE.SPELL;
}
