/// <summary>
/// Debug input actions; NONE comes last, after all the real keys.
/// </summary>
public enum DebugKey
{
	DECIDE,
	CANCEL,
	SHORTCUT,
	ASSETDUMP,
	FILEBGDUMP,
	BATTLE_AUTO_ATTACK,
	BATTLE_AUTO_GUARD,
	BATTLE_AUTO_TENSION,
	DEBUGMENU_OPEN,
	SCREENSHOT,

	NONE,
}
