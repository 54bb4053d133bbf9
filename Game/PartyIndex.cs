/// <summary>
/// Unit ids of the party members (the face tables of PartyPlayerTargetSelector: unit 0 Eight, 1 Yangus, 2 Jessica, 3 Kukulu).
/// </summary>
public enum PartyIndex
{
	EIGHT = 0,
	YANGUS = 1,
	JESSICA = 2,
	KUKULU = 3,
}
