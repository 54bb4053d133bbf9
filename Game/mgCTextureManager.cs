using System.Collections.Generic;

/// <summary>
/// Keeps the textures the game has entered, by name within numbered blocks (a screen or a model
/// enters its textures into its own block and frees the block at once when it goes). Names may
/// get a suffix (TextureNameCat) so that two sets of the same files can be entered side by side.
/// </summary>
public class mgCTextureManager : CppClass
{
	/// <summary>Changes the palette (CLUT) of the textures of a menu while they are drawn.</summary>
	public delegate void CLUT_EXCHG(int pallet_no);

	readonly List<KeyValuePair<string, mgCTexture>> textures = new List<KeyValuePair<string, mgCTexture>>();
	string nameCat;

	/// <summary>The suffix added to the names entered from now on (null: none).</summary>
	public void TextureNameCat(string cat)
	{
		nameCat = cat;
	}

	string FullName(string name)
	{
		return string.IsNullOrEmpty(nameCat) ? name : name + nameCat;
	}

	/// <summary>Enters a texture read from a TM2 file into block; an entry of the same name in the block is replaced.</summary>
	public mgCTexture EnterTexture(int block, string name, TM2_head head, int flag, bool keep)
	{
		string full = FullName(name);
		DeleteTexture(full, block);
		mgCTexture tex = new mgCTexture();
		tex.block = block;
		textures.Add(new KeyValuePair<string, mgCTexture>(full, tex));
		return tex;
	}

	/// <summary>Enters an empty texture of the given size and depth (a work texture drawn into by the game).</summary>
	public mgCTexture EnterTexture(int block, string name, TM2_head head, int width, int height, int bpp, byte[] clut, int flag, bool keep)
	{
		mgCTexture tex = EnterTexture(block, name, head, flag, keep);
		tex.TEX0.TCC = bpp == 32 ? 1 : 0;
		return tex;
	}

	/// <summary>The texture of that name (with the current suffix), in block or in any block for -1.</summary>
	public mgCTexture GetTexture(string name, int block = -1)
	{
		string full = FullName(name);
		foreach (KeyValuePair<string, mgCTexture> e in textures) {
			if (e.Key == full && (block < 0 || e.Value.block == block)) {
				return e.Value;
			}
		}
		return null;
	}

	public void DeleteTexture(string name, int block)
	{
		textures.RemoveAll(e => e.Key == name && (block < 0 || e.Value.block == block));
	}

	public void DeleteBlock(int block)
	{
		textures.RemoveAll(e => e.Value.block == block);
	}

	public void Reset()
	{
		textures.Clear();
		nameCat = null;
	}
}
