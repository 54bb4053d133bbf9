/// <summary>
/// Palette blocks of 2D parts.
/// </summary>
public static class DQ_PALETTE2D
{
	public const int MENU = 0;
}
