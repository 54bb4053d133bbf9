/// <summary>
/// The analysed name of a map held by X05MAP_INFO.
/// </summary>
public struct X05MAP_ANA
{
	public string name;

	public void Copy(ref X05MAP_ANA src)
	{
		name = src.name;
	}

	public void Init()
	{
		name = null;
	}
}
