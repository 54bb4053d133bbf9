/*
 * Loads, checks and unloads an NGUI atlas and font by fixed paths, and points another font's
 * replacement at the loaded font. Loading should be finished, as IsLoadEnd reports, before Replace
 * reads the font.
 */
using UnityEngine;

public class FontLocalization
{
	private UIFont _font = null;
	/// <summary>
	/// The font is fetched on first use and then cached. Glyphs it cannot draw are shown as ■.
	/// </summary>
	private UIFont font {
		get {
			if (_font == null) {
				GameObject fontUiPrefabObj = NGUIResource.Instance.GetPrefabResource(GetFontPath());
				
				_font = fontUiPrefabObj.GetComponent<UIFont>();
				_font.substitution = '■';
			}
			Debug.Assert(_font != null);
			return _font;
		}
	}

	public void Load()
	{
		NGUIResource.Instance.Load(GetAtlasPath());
		NGUIResource.Instance.Load(GetFontPath());
	}

	public bool IsLoadEnd()
	{
		return (NGUIResource.Instance.IsLoaded(GetAtlasPath())
				&& NGUIResource.Instance.IsLoaded(GetFontPath()));
	}

	public void Unload()
	{
		NGUIResource.Instance.Unload(GetAtlasPath());
		NGUIResource.Instance.Unload(GetFontPath());
	}
	
	public void Replace(UIFont origFont)
	{
		origFont.replacement = this.font;
	}
		
	private string GetAtlasPath() { return "NGUI/FontX32_JPN_Atlas"; }

	private string GetFontPath() { return "NGUI/FontX32_JPN_Font"; }
}
