/// <summary>
/// What an engine map is: none yet, a map of its own, or an area of the world field.
/// </summary>
public enum UnityMapType
{
	None = 0,
	Map,
	World,
}
