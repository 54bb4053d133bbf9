/// <summary>
/// Selects between two ability-count modes, total at zero or sort.
/// </summary>
internal enum GETABILITYNUM_MODE
{
	GETABILITY_TOTAL = 0,
	GETABILITY_SORT
}
