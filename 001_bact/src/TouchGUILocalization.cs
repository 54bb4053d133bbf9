/// <summary>
/// The language the touch GUI's texts are made in; lang_func tells it when the language changes.
/// </summary>
public static class TouchGUILocalization
{
	private static eDQ_LANG_CODE s_Language = eDQ_LANG_CODE.LANG_NIPPON;

	public static void ChangeLanguage(eDQ_LANG_CODE lang)
	{
		s_Language = lang;
	}
}
