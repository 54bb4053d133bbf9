// Bit flags: the callers test them with &.
[System.Flags]
public enum ACTION_EFFECT_FLAG
{
	ATTACK_MISS = 1 << 0,
	BIKULUTO_EFFECT = 1 << 1,
	BUKI_DMGRYOU = 1 << 2,
	BUKI_DMG_FIX = 1 << 3,
	FUBAHA_EFFECT = 1 << 4,
	GUARD_OKAGE_EFFECT = 1 << 5,
	KAISIN_EFFECT = 1 << 6,
	KASIKOSA_EFFECT = 1 << 7,
	MULTIPLE_B_ACTION = 1 << 8,
	TERGET_STEP_OUT_TARGET = 1 << 9,
}
