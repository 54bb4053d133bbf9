/// <summary>
/// Where the alchemy pot screen was opened from.
/// </summary>
public enum AlchemyPotUIEntrance
{
	FieldTopMenu = 0,
}
