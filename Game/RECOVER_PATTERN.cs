/// <summary>
/// Five recover patterns; NULL is 0, so an unset field reads NULL.
/// </summary>
public enum RECOVER_PATTERN
{
	NULL,
	A,
	B,
	C,
	ETERNAL,
}
