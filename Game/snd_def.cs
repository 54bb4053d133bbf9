/// <summary>
/// Sound id constants. An id carries its port in the top byte (snd_mngr.CreateID); the port byte
/// 0xff names no port, so SND_ERROR and SND_NULL are both errors for SND_CHK_ERR.
/// </summary>
public static class snd_def
{
	public static readonly SND_ID SND_ERROR = new SND_ID(0xffffffffu);
	public static readonly SND_ID SND_NULL = new SND_ID(0xff000000u);

	/// <summary>
	/// User voice ids lie below the ids snd_mngr hands out (0x35 and up); 0 is none.
	/// </summary>
	public const int SND_USER_VID_TOP = 1;

	public static int SND_GET_USER_VID(int no)
	{
		return SND_USER_VID_TOP + no;
	}

	public static bool SND_CHK_ERR(SND_ID id)
	{
		return ((uint)id & 0xff000000u) == 0xff000000u;
	}
}
