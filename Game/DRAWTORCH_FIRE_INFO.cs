/// <summary>
/// Per-torch fire data; each instance creates its own fire and mRraster objects.
/// </summary>
public class DRAWTORCH_FIRE_INFO : CppClass
{
	public sbyte level;

	public int scene_id;

	public bool build_pts;

	public CMapParts pts;

	public CFuncPoint fc;

	public CFireTorch fire = new CFireTorch();

	public CFireRaster mRraster = new CFireRaster();
}
