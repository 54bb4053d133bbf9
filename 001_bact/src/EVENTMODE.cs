/// <summary>
/// How the running event was started; a menu or door-function event goes back to NORMAL_EVENT
/// after its first step.
/// </summary>
public enum EVENTMODE
{
	NORMAL_EVENT = 0,
	TALK_EVENT,
	DOOR_EVENT_OLD,
	DOOR_EVENT_FUNCTION,
	MENU_EVENT,
}
