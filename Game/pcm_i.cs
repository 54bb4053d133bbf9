/// <summary>
/// Codes for a PCM playback interface: ioctl command numbers, a volume scale and two playback
/// states.
/// </summary>
public static class pcm_i
{
    /* サンプリング周波数 */
    public const int PCM_MIX_DEV = 1193046;	/* 可聴域に聴こえない周波数 */

    /* pcmAPI_init 用き */
    public const int BASE_priority = 42;
    /// <summary>
    /// 0x7fff is 32767, the largest positive 16-bit signed value.
    /// </summary>
    public const int VOL_UNIT_VAL =  0x7fff;


    /* ioctl  */
    public const int pcmINIT = (0x8000);
    /// <summary>
    /// Most command codes set bit 0x8000; pcmEXIT, pcmSET_VOL and pcmSET_VOL_DIRECT do not.
    /// </summary>
    public const int pcmEXIT = (0x0010);
    public const int pcmGET_STATUS = (0x8080);
    public const int pcmSEND_PCMDATA = (0x8090);
    public const int pcmCHECK_MIX_BUFF = (0x80A0);
    public const int pcmPLAY_START = (0x8100);
    public const int pcmSET_VOL = (0x0200);
    public const int pcmSET_VOL_DIRECT = (0x0300);
    public const int pcmPLAY_STOP = (0x8400);

    /* 再生ステータス */
    public const int pcmST_STOP = 0;
    public const int pcmST_PLAY = 1;
}
