/// <summary>
/// Enum with a single member, TENZEN, which has the value 0.
/// </summary>
public enum CharaDataBit
{
	TENZEN,
}
