// Whether an action deals damage (btl_playdata._check_is_dmg_action).
public enum BTL_ACT_DMG
{
	NODECIDE,
	FUNC,
	NOT_FUNC,
}
