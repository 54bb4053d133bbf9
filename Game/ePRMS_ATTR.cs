/// <summary>
/// Primitive attribute kinds that CMenuPartsGroupManager.SetPrimAttr changes on a menu part.
/// </summary>
public enum ePRMS_ATTR
{
	POLY_VERTEX_COLOR = 0,
}
