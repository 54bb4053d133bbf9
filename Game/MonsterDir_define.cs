/*
 * Two structs, each holding a next menu event ID.
 */
using UnityEngine;

// MENU_events.cpsの先頭に付けて、定義する.(dlcModelの初期化の情報).
public struct MEVENT_DRIVEN_ENV {
	public menu_drive_id.eMENU_EV_ID next_event_id;
}

// MENU_events.cpsの先頭に付けて、定義する.(dlcModelの初期化の情報).
public struct MEVENT_DRIVEN_ARG {
	public menu_drive_id.eMENU_EV_ID next_event_id;
}
