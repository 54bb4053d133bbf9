/// <summary>
/// Kind of a scene character slot. Event scripts store these as numbers (_SET_TYPE), so the order
/// is fixed.
/// </summary>
public enum SCN_TYPE
{
	NONE = 0,
	CHARA,
	NPC,
	MONSTER,
	EFFECT,
	EFFECT_REFRECT,
	EFFECT_SHADOW,
	BEFORE_CHARASHADOW,
	AFTER_SCRN_EFECT,
	CAMERA_PASS,
	MAP_PLACE_SHIP,
	TAKA_F_CURSOR,
}
