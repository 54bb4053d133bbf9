/// <summary>
/// Navi object kinds under their field names: an event point is a boot object.
/// </summary>
public static class NAVI_TYPE
{
	public const eNaviObj NT_EVENT = eNaviObj.NV_OBJ_BOOT;
}
