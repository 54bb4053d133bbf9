/// <summary>
/// Returns the input text unchanged; no replacement is applied.
/// </summary>
public static class TextReplacer
{
	public static string ReplaceGaiji( string text )
	{
		return text;
	}
}
