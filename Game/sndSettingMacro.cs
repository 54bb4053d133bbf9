/// <summary>
/// Numbers six sound setting presets as int values 0 to 5.
/// </summary>
public enum sndSettingMacro : int
{
    sndSetting_Def = 0,
    sndSetting_DQ8 = 1,
    sndSetting_DC3 = 2,
    sndSetting_DC3BGMMWV = 3,
    sndSetting_DC3FIX = 4,
    sndSetting_DC3FIXVIEW = 5,
}
