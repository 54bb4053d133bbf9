/// <summary>
/// Holds two negative codes, -257 and -258, below every id in snd_id_def and snd_no_def.
/// </summary>
public static class snd_ctrl {
    public const int M_BGM_VOL = -257;
    public const int M_SE_VOL = -258;
}
