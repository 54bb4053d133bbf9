// Kinds of action result (brsCBase.GetType); NOT is the empty result, VALUE the base of the
// point results (damage, heal, MP).
public enum brsACTION_TYPE
{
	brsACT_NOT,
	brsACT_VALUE,
	brsACT_DAMAGE,
	brsACT_HEAL,
	brsACT_MP_DMG,
	brsACT_MP_HEAL,
	brsACT_TAME,
	brsACT_STATUS,
	brsACT_ST_ONOFF,
	brsACT_DEATH,
	brsACT_REVIVAL,
	brsACT_CALL_FAMILY,
	brsACT_CALL_FRIEND,
	brsACT_METAMORPHOSE,
	brsACT_FAILED,
	brsACT_NOACTION,
	brsACT_NG,
	brsACT_ESCAPE,
	brsACT_STEAL,
	brsACT_PARAM_UP,
	brsACT_ETC,
}
