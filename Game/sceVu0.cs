/// <summary>
/// Vector-unit library constants.
/// </summary>
public static class sceVu0
{
	public const float SCE_TWOPI = 6.2831855f;
}
