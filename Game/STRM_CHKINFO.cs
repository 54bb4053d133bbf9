/// <summary>
/// Buffer state of a sound stream (how much is free of the buffer), as the stream manager fills it.
/// </summary>
public class STRM_CHKINFO
{
	public snd_strm.BUFF_INFO m_strm_info = new snd_strm.BUFF_INFO();
}
