/// <summary>Draw attribute of a frame: drawn or left out.</summary>
public static class FRAME_DRAW_ATTR
{
	public const int DRAW_IGNORE = 0;
	public const int DRAW_ACTIVE = 1;
}
