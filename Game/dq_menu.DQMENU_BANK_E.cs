public static partial class dq_menu
{
	/// <summary>
	/// Banks of the field menu's event driver (GetMenuDriver().Drive). Drive looks the number up as a
	/// menu_drive_id.eMENU_EV_ID in touch_normal_cmd_fctbl._menu_field_event, so each bank is the
	/// event that table runs for it.
	/// </summary>
	public enum DQMENU_BANK_E
	{
		//! 操作キーに戻る (key handling of the main command screen)
		DQMENU_BANK_FLD_SCRIPT_CONFIG		= menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_MAIN,
		//! メニューを抜けてフィールドへ戻る (the whistle's 257 wait lives in this event)
		DQMENU_BANK_FLD_ENDKEY				= menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_RECOVER_WAIT,
		//! 装備画面を開く
		DQMENU_BANK_FLD_CHARA_TACTIC		= menu_drive_id.eMENU_EV_ID.MENUEVID_TACTICS_EQUIP_ON,
		//! 装備画面を閉じる
		DQMENU_BANK_FLD_CHARA_TACTIC_FIN	= menu_drive_id.eMENU_EV_ID.MENUEVID_TACTICS_EQUIP_OFF,
		//! メニューを抜けてフィールドの操作に戻り、使用後のメッセージを出す (UIは出さない)
		DQMENU_BANK_FLD_CHARA_CTRL_UPDATE	= menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_RECOVER_NOUI_WAIT,
	}
}
