/// <summary>
/// Effect data constants: a 16-byte record size with matching 16-byte alignment.
/// </summary>
public static class eff_def
{
	public const int effDATA_SIZE = 16;
	public const int effDATA_ALIGN = 16;	/* 16byte align */
};
