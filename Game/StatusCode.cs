/// <summary>
/// Holds a single status value, SLEEP, whose underlying number is zero.
/// </summary>
public enum StatusCode
{
	SLEEP,
}
