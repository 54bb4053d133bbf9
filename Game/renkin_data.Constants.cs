/// <summary>
/// Holds a single integer constant whose value is 7.
/// </summary>
public static class renkin_data
{
    public const int SV_FLG_CNT_RENKIN = 7;
}
