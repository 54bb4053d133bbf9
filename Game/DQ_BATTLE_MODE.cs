// Kind of battle (BTL_MAIN_INFO.btl_mode).
public enum DQ_BATTLE_MODE
{
	NORMAL,
	BATTLEROAD,
}
