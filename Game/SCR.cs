/// <summary>
/// Screen modes mglib.mgInit sets up (width x height of the original frame buffer).
/// </summary>
public enum SCR
{
	SCR_512_448 = 0,
}
