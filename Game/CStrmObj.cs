/// <summary>
/// One sound stream through snd_strm: the buffer it decodes into and the handle snd_strm gave
/// it (-1: not created).
/// </summary>
public class CStrmObj : CppClass
{
	protected int m_hdl = -1;
	protected BytePtr m_buff;
	protected int m_buff_size;

	public CStrmObj()
	{
		Init();
	}

	public void Init()
	{
		m_hdl = -1;
		m_buff = BytePtr.Null;
		m_buff_size = 0;
	}

	public void AllocStrmBuff(BytePtr buff, int size)
	{
		m_buff = buff;
		m_buff_size = size;
	}

	/// <summary>
	/// Makes the stream over the buffer; the handle, or -1 when no stream slot is free.
	/// </summary>
	public int Create(int out_ch)
	{
		if (m_hdl < 0)
		{
			m_hdl = snd_strm.CreateStream(out_ch, m_buff, m_buff_size);
		}
		return m_hdl;
	}

	public void Delete()
	{
		if (m_hdl >= 0)
		{
			snd_strm.DeleteStream(m_hdl);
			m_hdl = -1;
		}
	}

	public int GetHandle()
	{
		return m_hdl;
	}

	public int Open(string fname, bool loop)
	{
		return loop ? snd_strm.OpenLpStream(m_hdl, fname) : snd_strm.OpenStream(m_hdl, fname);
	}

	public int Close()
	{
		return snd_strm.CloseStream(m_hdl);
	}

	/// <summary>
	/// Plays at vol; a positive sec fades in over sec seconds.
	/// </summary>
	public int Play(float vol, float sec)
	{
		snd_strm.SetStreamVol(m_hdl, vol);
		if (sec > 0.0f)
		{
			snd_strm.VolFadeIn(m_hdl, sec);
		}
		return snd_strm.PlayStream(m_hdl);
	}

	public int Stop()
	{
		return snd_strm.StopStream(m_hdl);
	}

	/// <summary>
	/// Fades from the present fade volume to vol over sec seconds.
	/// </summary>
	public int SetFadeVol(float vol, float sec)
	{
		CSndStream strm = snd_strm.GetStream(m_hdl);
		if (strm == null)
		{
			return -1;
		}
		if (vol >= strm.m_NowFadeVol)
		{
			return snd_strm.VolFadeIn(m_hdl, sec, 0.0f, vol, strm.m_NowFadeVol);
		}
		return snd_strm.VolFadeOut(m_hdl, sec, 0.0f, vol, -1.0f);
	}

	public bool SyncStream(eSTRM_SYNC_MODE mode)
	{
		return snd_strm.SyncStream(m_hdl, mode);
	}

	public STRM_STAT GetStatus()
	{
		return snd_strm.GetStatus(m_hdl);
	}

	public int GetNowVoiceLevel()
	{
		return snd_strm.GetNowVoiceLevel(m_hdl);
	}
}
