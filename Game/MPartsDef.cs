/// <summary>
/// Menu parts limits and group attribute bits as the parts group manager names them: the group
/// and move-info table sizes of menu_base, TRANSLUCENT the "not drawn" bit (menu_base
/// MPRTS_GRP_ATTR_VIS, the one IsVisible tests) and DARK the inactive bit (drawn dimmed).
/// </summary>
public static class MPartsDef
{
	public const int MPARTS_GROUP_MAX = menu_base.MENU_PARTS_GROUP_NUM;
	public const int MPARTS_MOVE_INFO_MAX = menu_base.MENU_PARTS_MOVEINFO_NUM;
	public const int MPARTS_GATTR_TRANSLUCENT = menu_base.MPRTS_GRP_ATTR_VIS;
	public const int MPARTS_GATTR_DARK = menu_base.MPRTS_GRP_ATTR_INACTIVE;
}
