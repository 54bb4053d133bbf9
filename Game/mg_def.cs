/// <summary>
/// Collects integer constants for screen size, coordinate modes, texture filtering, alpha, depth,
/// mask and alpha-test modes, primitive types, program slots and DMA tags, plus VU0 bracket methods
/// whose bodies do nothing.
/// </summary>
public static class mg_def
{
	// SCREEN COORDINATE
    public const int MG_GS_SCREEN_W = 4096;
    public const int MG_GS_SCREEN_H = 4096;
    /// <summary>
    /// The centre is half the 4096 extent: 2048 on each axis.
    /// </summary>
    public const int MG_GS_SCREEN_CX = (MG_GS_SCREEN_W / 2);
    public const int MG_GS_SCREEN_CY = (MG_GS_SCREEN_H / 2);

	// COORD NO
    public const int    MG_COORD_SCREEN = 0;
    /// <summary>
    /// mgCDrawPrim.Coord treats all five as 2D modes; getCoordCenterPos applies an offset only for
    /// SCREEN and SCREEN_C, giving PRIM and the others zero.
    /// </summary>
    public const int    MG_COORD_PRIM = 1;
    public const int    MG_COORD_SCREEN_C = 2;
    public const int    MG_COORD_SCREEN_U = 3;
    public const int    MG_COORD_SCREEN_GL = 4;

    // TEXTURENO
    public const int	MG_TEX_NEAREST = 0;
	public const int	MG_TEX_LINEAR = 1;
	public const int	MG_TEX_TRILINEAR = 2;
	public const int	MG_TEXB_REFRACTION = -10;
	public const int	MG_TEXB_USE_NUM = 10;

	public const int	MG_STQ = 0;
	public const int	MG_UV = 1;
	public const int	MG_FLAT = 0;
	public const int	MG_SMOOTH = 1;
	public const int MG_ALPHA_OFF = 0;
    public const int    MG_ALPHA_BLEND = 1;
    public const int    MG_ALPHA_ADD = 2;
    public const int    MG_ALPHA_SUB = 3;
    public const int    MG_ALPHA_FIX100 = 4;
    public const int    MG_ALPHA_ONLY = 5;
    public const int    MG_ALPHA_CELL_SHADE = 6;
    public const int    MG_ALPHA_SHADOW = 7;
    public const int    MG_ALPHA_MOD = 8;
	public const int	MG_ALPHA_ADD100 = 9;
	public const int	MG_ALPHA_SUB100 = 10;
	/// <summary>
	/// Modes 0 through 10 precede this count of 11; MG_ALPHA_DIRECT at 128 lies outside that range.
	/// </summary>
	public const int	MG_ALPHA_NUM = 11;
	public const int	MG_ALPHA_DIRECT = 128;

	public const int	MG_ZTEST_OFF = 0;
	public const int	MG_ZTEST_ALWAYS = 1;
	public const int	MG_ZTEST_ON = 2;
	/// <summary>
	/// mgCDrawPrim.ZTEST.ZTEST_GREATER is defined as this value.
	/// </summary>
	public const int	MG_ZTEST_ON_G = 3;

	public const int	MG_ZMASK_OFF = 0;
	public const int	MG_ZMASK_ON = 1;

	/// <summary>
	/// MG_FBMASK_DEF sits at -1, below the explicit mask values 0 to 4.
	/// </summary>
	public const int	MG_FBMASK_DEF = -1;
	public const int	MG_FBMASK_OFF = 0;
	public const int	MG_FBMASK_ALPHA = 1;
	public const int	MG_FBMASK_RGB = 2;
	public const int	MG_FBMASK_GtoA = 3;
	public const int	MG_FBMASK_RGBA = 4;

	public const int	MG_ATEST_NEVER = 0;
	public const int	MG_ATEST_ALWAYS = 1;
	public const int	MG_ATEST_LESS = 2;
	public const int	MG_ATEST_LEQUAL = 3;
	public const int	MG_ATEST_EQUAL = 4;
	public const int	MG_ATEST_GEQUAL = 5;
	public const int	MG_ATEST_GREATER = 6;
	public const int	MG_ATEST_NOTEQUAL = 7;

	public const int	MG_DATEST_OFF = 0;
	public const int	MG_DATEST_0 = 1;
	public const int	MG_DATEST_1 = 2;

	/// <summary>
	/// All four default settings share the value 0.
	/// </summary>
	public const int	MG_GS_DEF_TEST = 0;
	public const int	MG_GS_DEF_ALPHA = 0;
	public const int	MG_GS_DEF_TEX1 = 0;
	public const int	MG_GS_DEF_TEXA = 0;

	// PRIM TYPE
	public const int	MG_POINT = 0;
	/// <summary>
	/// Primitive numbers 0 to 6 fit in three bits, which mgCDrawPrim.Begin keeps by masking with
	/// 0x7, so MG_SPRITE stays 6.
	/// </summary>
	public const int	MG_LINE = 1;
	public const int	MG_LINE_STRIP = 2;
	public const int	MG_TRIANGLE = 3;
	public const int	MG_TRIANGLE_STRIP = 4;
	public const int	MG_TRIANGLE_FAN = 5;
	public const int	MG_SPRITE = 6;

	public const int	MG_DIRLIGHT_NUM = 4;

	public const int MG_VU_PROG_NORMAL = 0;
	public const int MG_VU_PROG_PLANE_SCISSOR = 1;
    public const int MG_VU_PROG_SCATTER = 2;
	public const int MG_VU_PROG_SHADOW_MAP = 3;
	/// <summary>
	/// Counts the program numbers 0 to 3 above it.
	/// </summary>
	public const int MG_VU_PROG_NUM = 4;

	/// <summary>
	/// Each tag places a small number in bits 28 to 30; for example 0x7 &lt;&lt; 28 is 0x70000000,
	/// which is still a positive int.
	/// </summary>
	public const int    PS2_DMA_CNT = (0x1 << 28);    /* QWC count */
	public const int    PS2_DMA_NEXT = (0x2 << 28);   /* Offset(=Next address) */
	public const int    PS2_DMA_REF = (0x3 << 28);    /* QWC count, Dn_ADR */
	public const int    PS2_DMA_CALL = (0x5 << 28);   /* Offset(=Next address), Dn_ADR */
	public const int    PS2_DMA_RET = (0x6 << 28);    /* None */
	public const int    PS2_DMA_END = (0x7 << 28);    /* Dummy */

	////////////////////////////////////////////////////////////////////////
	// mg_draw.c
	public static void VU0_START(){
		/* Do nothing in Unity */
	}
	/// <summary>
	/// Ignores its argument.
	/// </summary>
	public static void VU0_END(object _d){
		/* Do nothing in Unity */
	}
	public static void VU0_START_V(){
		/* Do nothing in Unity */
	}
	public static void VU0_END_V(){
		/* Do nothing in Unity */
	}
}
