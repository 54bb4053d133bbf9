/// <summary>
/// Ways of casting the travel spell, as fldcmd_tactics.check_rula_ability takes them (its boot
/// item argument: 0 is by the spell, no item).
/// </summary>
public static class AID
{
	public const int ABILITY_LOURA = 0;
}
