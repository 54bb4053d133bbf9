/// <summary>
/// Pairs a map number with a map title string.
/// </summary>
public class SAVE_NAME : CppClass
{
	public int mapNo;

	public string mapTitle;
}
