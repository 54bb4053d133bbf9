/// <summary>
/// A texture entered in a texture block: the block it sits in and its GS TEX0 settings.
/// </summary>
public class mgCTexture : CppClass
{
	/// <summary>
	/// GS TEX0 register fields. TCC 0: RGB only, 1: RGBA (alpha from the texture).
	/// </summary>
	public struct sceGsTex0
	{
		public int TCC;
	}

	public int block;
	public sceGsTex0 TEX0;
}
