// Stand-in for the device's language-setting plugin: which Chinese the device is set to,
// 0 simplified or 1 traditional. The setting CHINESE_LANGUAGE gives it, else this machine's
// culture (zh-Hant, zh-TW, zh-HK, zh-MO are traditional).
using System.Globalization;
using StandIns;

public static class LanguageSettingAPI
{
    public static int GetChineseLanguageSetting()
    {
        string setting = StandInSettings.Get("CHINESE_LANGUAGE", null);
        if (setting != null)
        {
            return setting == "1" || setting.ToLowerInvariant() == "traditional" ? 1 : 0;
        }
        string culture = CultureInfo.CurrentUICulture.Name;
        return culture.StartsWith("zh-Hant") || culture == "zh-TW" || culture == "zh-HK" || culture == "zh-MO" ? 1 : 0;
    }
}
