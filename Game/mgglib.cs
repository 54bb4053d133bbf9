/// <summary>
/// Primitive settings of the graphics library under their library names (mg_def's values).
/// </summary>
public static class mgglib
{
	public const int MG_BLEND_SRC			= mg_def.MG_ALPHA_BLEND;		// ソースアルファで合成
	public const int MG_PRIM_TRIANGLE_STRIP	= mg_def.MG_TRIANGLE_STRIP;
}
