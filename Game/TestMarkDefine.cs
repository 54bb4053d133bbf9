/// <summary>
/// Keeps a constant and a string built from five literal chars, for comparison.
/// </summary>
public static class TestMarkDefine
{
	public const string MarkRArrow = " ▶ ";

	private static char[] charMarkRArrow = new char[]
	{
		' ',
		'â',
		'\u0096',
		'¶',
		' '
	};

	/// <summary>
	/// Relies on charMarkRArrow being initialized first, which holds only because it is declared
	/// above.
	/// </summary>
	public static string MarkR = new string(TestMarkDefine.charMarkRArrow, 0, TestMarkDefine.charMarkRArrow.Length);
}
