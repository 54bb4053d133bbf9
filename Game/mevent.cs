/// <summary>
/// Type strings returned by the events' GetTypeStr, and LimitRate, which clamps a rate into [0,1]
/// for SetRate, e.g. -0.2 becomes 0 and 1.3 becomes 1.
/// </summary>
public static class mevent
{
    public const string mevET_STR_SE = "SE";
    public const string mevET_STR_FOOT = "足音";
    public const string mevET_STR_TEXA = "TEXA";
    public const string mevET_STR_EFF = "EFF";

    public static float LimitRate(float rate)
    {
        if (rate <= 0.0f)
        {
            return 0.0f;
        }
        else if (rate >= 1.0f)
        {
            return 1.0f;
        }
        else
        {
            return rate;
        }
    }
}
