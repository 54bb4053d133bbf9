/// <summary>Bits of ACTION_DATA.effect_flags (a uint the callers test with &amp;).
/// Bit 1 (2) marks a spell sealed by Mahoton and bit 2 (4) a dance sealed by Odorifuuji
/// (btl_playdata), so the named effects start at bit 3.</summary>
public static class ACTION_EFFECT_FLAG
{
	public const uint ATTACK_MISS = 1u << 3;
	public const uint BIKULUTO_EFFECT = 1u << 4;
	public const uint BUKI_DMGRYOU = 1u << 5;
	public const uint BUKI_DMG_FIX = 1u << 6;
	public const uint FUBAHA_EFFECT = 1u << 7;
	public const uint GUARD_OKAGE_EFFECT = 1u << 8;
	public const uint KAISIN_EFFECT = 1u << 9;
	public const uint KASIKOSA_EFFECT = 1u << 10;
	public const uint MULTIPLE_B_ACTION = 1u << 11;
	public const uint TERGET_STEP_OUT_TARGET = 1u << 12;
}
