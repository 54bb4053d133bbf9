/// <summary>
/// Starting values of numbered message ranges; for example, MENU_COMMON 60000 plus 400 gives 60400,
/// the MessageNo.SYS_YES number, which lies inside that range. The constants are not sorted by
/// value, and MENU_NGWORD (50000) sits below every MENU_ value. SHOPTALK_INN and ITEM_SYS_NAME both
/// equal 10000, so two ranges begin at the same number.
/// </summary>
public static class MessageOffset
{
	public const int CHURCHTALK_COMMON_TITLE = 300;
	public const int CHURCHTALK_COMMON_DOWNLOAD = 400;
	public const int MENU_COMMON = 60000;
	public const int MENU_NAVI_WINDOW = 60600;
	public const int MENU_FIELD_MENU = 61000;
	public const int MENU_BATTLE = 62000;
	public const int MENU_SHOP = 63000;
	public const int MENU_FIELD_MENU2 = 64000;
	public const int MENU_OTHER = 65000;
	public const int MENU_NGWORD = 50000;
	public const int SHOPTALK_COMMAND_BASIC = 1000;
	public const int SHOPTALK_SHOP = 5100;
	public const int SHOPTALK_SP_MENU = 9000;
	public const int SHOPTALK_RYUJINOU = 9500;
	public const int SHOPTALK_INN = 10000;
	public const int SHOPTALK_BANK = 11000;
	public const int SHOPTALK_CASINO_COIN = 12000;
	public const int SHOPTALK_CASINO_EXCHNG = 13000;
	public const int SHOPTALK_BATTLE_LOAD = 17000;
	public const int SHOPTALK_BATTLE_LOAD_S = 17500;
	public const int SHOPTALK_SKILLUP = 58000;
	public const int ACTION_INFO = 21000;
	public const int ITEM_SYS_NAME = 10000;
	public const int SYSTEM_CHARANAME = 60;
}
