/// <summary>
/// An int-based enum whose one member, ZMASKOFF, has the value 0.
/// </summary>
public enum BTL_MAT
{
	ZMASKOFF,
}
