/// <summary>
/// Debug names of a SND_FILE line.
/// </summary>
public class SND_FILE_DBG : CppClass
{
	public short id;
	public string name;
	public string scene_name;
}
