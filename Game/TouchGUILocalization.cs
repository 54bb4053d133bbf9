using UnityEngine;

/// <summary>
/// The language the touch GUI's texts are made in; lang_func tells it when the language changes. Its list is the
/// language's font (FontLocalization, which replaces the UI's default font UI/Common/Font) and the icon fonts
/// (IconFontManager), made anew for the language: at once when the resident NGUI resources are up, else when the
/// resident UI has loaded them (App.LoadResidentUI).
/// </summary>
public static class TouchGUILocalization
{
	private const string DEFAULT_FONT_PATH = "UI/Common/Font";

	private static eDQ_LANG_CODE s_Language = eDQ_LANG_CODE.LANG_NIPPON;
	private static FontLocalization s_Font;

	public static void ChangeLanguage(eDQ_LANG_CODE lang)
	{
		s_Language = lang;
		if (s_Font != null)
		{
			s_Font.Unload();
			IconFontManager.Unload();
			s_Font = null;
		}
		Load();
	}

	/// <summary>Loads the language's font over the default one and the icon fonts, once the resident resources are up.</summary>
	public static void Load()
	{
		if (s_Font != null || NGUIResource.Instance == null)
		{
			return;
		}
		s_Font = new FontLocalization();
		s_Font.Load();
		IconFontManager.Load();
		if (s_Font.IsLoadEnd())
		{
			s_Font.Replace(Resources.Load<UIFont>(DEFAULT_FONT_PATH));
		}
	}
}
