/// <summary>
/// Pairs a name with a short array; the constructor stores the given array reference itself, not a
/// copy.
/// </summary>
public class TOWN_NAVI_MARKINFO : CppClass
{
	public TOWN_NAVI_MARKINFO(string n, short[] a)
	{
		this.name = n;
		this.tex = a;
	}

	public string name;

	public short[] tex;
}
