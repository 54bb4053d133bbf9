/// <summary>
/// Static class holding only an empty static constructor.
/// </summary>
public static class effect2
{
	static effect2()
	{
	}
}
