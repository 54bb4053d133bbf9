/// <summary>
/// mgCDrawPrim の設定値（CEffectScriptMan のスプライト描画が int にして渡す）. 値は mg_def の定数と
/// GS のプリミティブ番号に合わせる.
/// </summary>
public static class mgDef
{
	public enum DEPTH_TEST
	{
		DEPTH_TEST_LESS_EQUAL = mg_def.MG_ZTEST_ON,
	}

	public enum BILINEAR
	{
		BILINEAR_STD = mg_def.MG_TEX_LINEAR,
	}

	public enum COORD
	{
		// 3D (world) coordinates: outside the 2D coordinate numbers 0..4, so Coord leaves d2 off.
		COORD_WORLD = mg_def.MG_COORD_SCREEN_GL + 1,
	}

	public enum PRIM_TYPE
	{
		PRIM_TRIANGLE_STRIP = 4,
	}
}
