/// <summary>
/// イベント モードに関する定義.
/// </summary>
public enum EVENTMODE
{
	/// <summary>
	/// Event modes are numbered from 0, and EVENT_END (5) follows the last real mode.
	/// </summary>
	NORMAL_EVENT = 0,
	TALK_EVENT,
	DOOR_EVENT_OLD,
	MENU_EVENT,
	DOOR_EVENT_FUNCTION,
	EVENT_END,
}

public delegate int EVENT_DRIVEN_FUNC( MEVENT_DRIVEN_ARG env, bool fast );
