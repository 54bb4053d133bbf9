/// <summary>
/// Texture names used by the menus, together with fixed four-value rectangles within them. Callers
/// reference these constants rather than spelling out the strings or coordinates.
/// </summary>
public static class menu_tex_def
{
	/// <summary>
	/// A null name, used where no texture applies.
	/// </summary>
	public const string MN_TEX_NONE = null;

	public const string MN_TEX_STAY1 = "syscmd";

	public const string MN_TEX_STAY3 = "syscmd3";

	public const string MN_TEX_STAY2 = "syscmd2";

	public const string MN_TEX_NRLEXT3 = "nmlcmd2";

	public const string MN_TEX_NRLEXT4 = "nmlcmd3";

	public const string MN_TEX_NRLEXT5 = "nmlcmd4";

	public const string MN_TEX_GAIJI = "gaiji2";

	public const string MN_TEX_ITEMBRD = "nmlcmd0";

	/// <summary>
	/// Same texture as MN_TEX_STAY2.
	/// </summary>
	public const string MN_FACE_TEX = "syscmd2";

	public const string MN_BTL_TEX = "btlcmd0";

	public static readonly short[] DEF_FIELD_GROWNDWORK_TEX = new short[4] { 132, 96, 48, 16 };

	public static readonly short[] DEF_TEXCRD_ITEMSEL_ANKER = new short[4] { 208, 56, 24, 24 };

	public static readonly short[] DEF_TEXCRD_ITEMSEL_UNDERBRD = new short[4] { 232, 56, 24, 24 };

	public static readonly short[] DEF_TEXCRD_GYOUSEL_ANKER = new short[4] { 220, 22, 10, 14 };

	public static readonly short[] DEF_VIEWSTS_MOTIMONO_TEXCRD = new short[4] { 128, 60, 44, 44 };

	public static readonly short[] DEF_RULEDLINE_TEXCRD = new short[4] { 224, 0, 32, 12 };
}
