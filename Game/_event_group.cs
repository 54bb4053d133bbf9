/// <summary>
/// Event ids of the touch field menu's event table (MEVENT_DRIVEN_TBL.event_id): the menu driver's
/// menu_drive_id.eMENU_EV_ID values, as the ids Drive() is called with. MENU_EVENT_NULL ends a table.
/// </summary>
public static class _event_group
{
	/// <summary>
	/// Each id is the driver's eMENU_EV_ID member cast to int, so it stays a compile-time constant
	/// that fits wherever an int is needed, such as switch cases. If that enum is renumbered, these
	/// ids follow it on the next build.
	/// </summary>
	public const int FIELD_CMD_MAIN_DRIVE = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_MAIN;
	public const int FIELD_RETURN_MAIN_WAIT = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_RECOVER_WAIT;
	/// <summary>
	/// The constant names do not always repeat the enum member they take. Here PREDRIVE takes
	/// DATALOAD, and further down TRANSFER_ITEMHAND_ANIME takes ITEMHANDINIT_ANIME. Search by the
	/// right-hand member when tracing an id into the menu driver.
	/// </summary>
	public const int FIELD_CMD_MAIN_PREDRIVE = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_DATALOAD;
	public const int FIELD_CMD_MAIN_SENREKI = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_SENREKI;
	public const int FIELD_CMD_TAC_PARTYCHANGE_WAIT = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_TAC_PARTYCHANGE_WAIT;
	public const int FIELD_CMD_YAMABIKO_HUE = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_YAMABIKO_HUE;
	public const int FIELD_CMD_TRANSFER_ITEMHAND_ANIME = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_ITEMHANDINIT_ANIME;
	public const int FIELD_CMD_WORLD_MAP = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_WORLD_MAP;
	public const int FIELD_CMD_MORI_MEMO = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_MORI_MEMO;
	public const int FIELD_CMD_SKILL_SEED = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_SKILL_SEED;
	public const int FIELD_CMD_MONSTEAM_HENSEI = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_MONSTEAM_HENSEI;
	public const int FIELD_CMD_ALCHEMISTS_CAULDRON = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_ALCHEMISTS_CAULDRON;
	public const int FIELD_CMD_TAC_HELPIMAGE = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_TACTICS_HELP;
	public const int FIELD_CMD_TAC_HELPMES = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_TACTICS_HELP_MES;
	public const int FIELD_CMD_TAC_EQUIP_DISPLAY_ON = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_TACTICS_EQUIP_ON;
	public const int FIELD_CMD_TAC_EQUIP_DISPLAY_OFF = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_TACTICS_EQUIP_OFF;
	public const int FIELD_CMD_SHIEF_NOSE = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_SHIEF_NOSE_MSG;
	public const int FIELD_CMD_ACTION_AFTER_MES = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_ACTION_AFTER_MES;
	public const int FIELD_CMD_ACTION_AFTER_USEITEM_TOKAGE_EKISU = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_ACTION_AFTER_USEITEM_TOKAGE_EKISU;
	public const int FIELD_CMD_ECHO_FLUTE = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_ECHO_FLUTE;
	public const int FIELD_RETURN_MAIN_NOUI_WAIT = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_RECOVER_NOUI_WAIT;
	public const int FIELD_EXIT_FIELDMENU_IGNOREUI_WAIT = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_EXIT_FIELDMENU_IGNOREUI_WAIT;
	/// <summary>
	/// The terminator carries the same int as MENUEVID_DEFEND, so comparing an event id against
	/// MENU_EVENT_NULL also matches that enum member.
	/// </summary>
	public const int MENU_EVENT_NULL = (int)menu_drive_id.eMENU_EV_ID.MENUEVID_DEFEND;
}
