/// <summary>
/// Target direction values; NONE is 0, which is the default of any unset field.
/// </summary>
public enum TARGET_DIR
{
	NONE,
	BOTH,
	ENEMY,
	ME,
	SIDE,
}
