/// <summary>
/// None is -1, so Default is 0, Num equals 5 and Invalid is 6.
/// </summary>
public enum FieldControllerType
{
	None = -1,
	Default,
	KillerPanther,
	Ship,
	GodBird,
	Topo,
	Num,
	Invalid,
}
