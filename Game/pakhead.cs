/// <summary>
/// Holds a single file-name length limit, 64.
/// </summary>
public static class pakhead{
    public const int PACK_FNAME_LEN =64;
}
