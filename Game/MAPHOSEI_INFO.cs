/// <summary>
/// Pairs a map name string with a float value, both set only by the constructor.
/// </summary>
public class MAPHOSEI_INFO : CppClass
{
	public MAPHOSEI_INFO(string n, float r)
	{
		this.map_name = n;
		this.hosei_r = r;
	}

	public string map_name;

	public float hosei_r;
}
