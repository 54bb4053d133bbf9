namespace nsAlchemyPot
{
/// <summary>
/// Item numbers a recipe's material slot can hold that are not items: 0 marks an unused slot.
/// </summary>
public enum eMaterialItemID
{
	ID_NO_MATERIAL = 0,
}
}
