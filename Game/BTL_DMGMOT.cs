/// <summary>
/// An int-based enum with one member, L, whose value is 0.
/// </summary>
public enum BTL_DMGMOT
{
	L,
}
