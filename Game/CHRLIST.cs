/// <summary>
/// Casters of the travel spell, as fldcmd_tactics.check_rula_ability takes them (its ability
/// argument, as the field commands pass it).
/// </summary>
public static class CHRLIST
{
	public const int CHR_RULA = (int)ACTION_LIST_E.RULA;
}
