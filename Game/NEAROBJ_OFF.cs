/// <summary>
/// Nearest map part and piece with their distance; Initialize nulls both and sets the distance to
/// -1.
/// </summary>
public class NEAROBJ_OFF : CppClass
{
public CMapParts p_mapparts;
public CMapPiece p_mappiece;
public float near_dist;
	public	void Initialize()
	{
		p_mapparts = null;
		p_mappiece = null;
		near_dist = -1;
	}

}
