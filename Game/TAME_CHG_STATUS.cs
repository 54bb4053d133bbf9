// How a target's tension changed (BTL_ACTION_TARGETINFO.tame_chg_status).
public enum TAME_CHG_STATUS
{
	NONE,
	UP,
	UP_SUPER,
	DOWN,
	DOWN_SUPER,
}
