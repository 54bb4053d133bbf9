/// <summary>
/// Named table of lighting entries; GetLightingInfo indexes info directly, so id must lie within
/// the table.
/// </summary>
public class CMapLightGroup : CppClass {
    public string name;
    public CMapLightingInfo[] info;
	public CMapLightGroup()
	{
    name = null;
    info = null;
	}
	 public CMapLightingInfo GetLightingInfo(int id)
  {
    return info[id];
  }
}
