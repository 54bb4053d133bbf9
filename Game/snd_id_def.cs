/// <summary>
/// Int sound effect ids split by SYS_ and FG_ prefixes; the two sets reuse numbers.
/// </summary>
public static class snd_id_def
{
    public const int SYS_SE_ID_OK = 0;
    public const int SYS_SE_ID_DISABLE = 1;
    public const int SYS_SE_ID_HPCOUNT = 2;
    public const int SYS_SE_ID_WINDOWOPEN = 3;
    public const int SYS_SE_ID_RENKIN_COMPLETE = 30;
    public const int SYS_SE_ID_OMIYAGE = 39;
    public const int SYS_SE_ID_CURSORMOVE = 40;
    /// <summary>
    /// Out of value order here, and equal to FG_SE_ID_SPELL (8), so only the prefix tells the sets
    /// apart.
    /// </summary>
    public const int SYS_SE_ID_CMDPAGE_CHANG = 8;
    /// <summary>
    /// FG_ ids run 7 to 42 with gaps.
    /// </summary>
    public const int FG_SE_ID_SPELLBOOT = 7;
    public const int FG_SE_ID_SPELL = 8;
    public const int FG_SE_ID_HEAL = 9;
    public const int FG_SE_ID_METALDMG = 10;
    public const int FG_SE_ID_MAHOKANTA = 17;
    public const int FG_SE_ID_YOKE = 18;
    public const int FG_SE_ID_WHITLE = 21;
    public const int FG_SE_ID_ESCAPE = 22;
    public const int FG_SE_ID_MAP_POISON = 29;
    public const int FG_SE_ID_CALLTEAM = 42;
}
