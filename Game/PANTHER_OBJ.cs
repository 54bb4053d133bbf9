/// <summary>
/// Internal two-state enum where NONE is zero and RIDE is one.
/// </summary>
internal enum PANTHER_OBJ
{
	PANTHER_OBJ_NONE,
	PANTHER_OBJ_RIDE
}
