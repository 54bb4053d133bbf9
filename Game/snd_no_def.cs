/// <summary>
/// Int music ids: DQBGM_ names take values 5 to 37 and DQME_ names 51 to 77, so the two prefixes
/// never overlap here.
/// </summary>
public static class snd_no_def
{
    public const int DQBGM_ID_FIELD = 5;
    public const int DQBGM_ID_FIELD_2 = 37;
    public const int DQBGM_ID_CHURCH = 12;
    public const int DQBGM_ID_CASINO = 16;
    public const int DQBGM_ID_BAR = 15;
    public const int DQBGM_ID_KILLERPANTHER = 24;
    /// <summary>
    /// DQME_ values skip 54, 55, 61 and 65 to 74.
    /// </summary>
    public const int DQME_ID_LVUP = 51;
    public const int DQME_ID_INN = 52;
    public const int DQME_ID_VICTORY = 53;
    public const int DQME_ID_ITEMGET = 56;
    public const int DQME_ID_ZENMETSU = 57;
    public const int DQME_ID_SML_FAFARE = 58;
    public const int DQME_ID_MID_FAFARE = 59;
    public const int DQME_ID_BIG_FAFARE = 60;
    public const int DQME_ID_CHURCH_HEAL = 62;
    public const int DQME_ID_CHURCH_SAVE = 63;
    public const int DQME_ID_CURSE = 64;
    /// <summary>
    /// Suffix order does not follow value order: _3 is 75, _1 is 76, _2 is 77.
    /// </summary>
    public const int DQME_ID_YAMABIKO_3 = 75;
    public const int DQME_ID_YAMABIKO_1 = 76;
    public const int DQME_ID_YAMABIKO_2 = 77;
}
