/// <summary>The encounter tables' name for the conversion helpers (Conversion) they use.</summary>
public static class dqConvert
{
	/// <summary>The game's random number, as Conversion.rand.</summary>
	public static int rand()
	{
		return Conversion.rand();
	}
}
