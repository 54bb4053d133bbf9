/// <summary>
/// Party size: order positions 0 to MAX-1.
/// </summary>
public enum PARTY_NUMBER
{
	MAX = 4,
}
