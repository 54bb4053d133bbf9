/// <summary>
/// Where the alchemy pot screen returns to: the field, or the field's top menu.
/// </summary>
public enum AlchemyPotUIExit
{
	Field = 0,
	FieldTopMenu,
}
