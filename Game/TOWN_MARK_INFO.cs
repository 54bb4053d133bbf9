/// <summary>
/// Holds an integer id, a name string and a two-element integer coordinate array.
/// </summary>
public class TOWN_MARK_INFO : CppClass
{
	public int id;

	public string name;

	public int[] xy = new int[2];
}
