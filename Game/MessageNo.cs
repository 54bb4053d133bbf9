/// <summary>
/// Fixed yes and no message numbers that fall between MessageOffset.MENU_COMMON (60000) and
/// MENU_NAVI_WINDOW (60600).
/// </summary>
public static class MessageNo
{
	public const int SYS_YES = 60400;
	public const int SYS_NO = 60401;
}
