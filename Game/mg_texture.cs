/// <summary>
/// Texture limits (up to 4 mip levels) and CLUT bit-depth codes, 1 for 4-bit and 4 for 8-bit.
/// </summary>
public static class mg_texture{

	private const int MG_TEXNAME_LEN			=32;
	public const int MG_MAX_MIPMAPLEVEL			= 4;
	public const int MG_FIX_TEXB				= (0x7fff);

	public const int CLUT4_VRAM					= (1);			/* 4bit CLUT bitdepth */
	public const int CLUT8_VRAM					= (4);			/* 8bit CLUT bitdepth */
}
public static class mg_tanime{
	public const int TEX_ANIME_GROUP			= (48);
}
