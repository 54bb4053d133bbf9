/// <summary>
/// Holds fixed entry counts for the encounter data tables (multi, single, special, step, magnify
/// and range) plus the values named as null monster and special ids.
/// </summary>
public static class dq_encdat_fmt
{
    public const int ENC_MULTI_COUNT_C = 5;
    public const int ENC_SINGLE_COUNT_C = 5;
    public const int ENC_SPECIAL_COUNT_C = 1;
    public const int ENC_SPECIAL_GROUP_COUNT_C = 4;
    public const int ENC_STEP_COUNT_C = 8;
    public const int ENC_FIRST_ATK_MAGNIFY_COUNT_C = 4;
    public const int ENC_STEP_MAGNIFY_COUNT_C = 12;
    public const int ENC_RANGE_COUNT_C = 12;
    public const int ENC_NULL_MONSTER_ID_C = 65535;
    public const int ENC_NULL_SPECIAL_ID_C = 255;
}
