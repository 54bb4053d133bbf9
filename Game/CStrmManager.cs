/// <summary>
/// The game's stream slots (eSTRMHDL_ID): each holds a CStrmObj, its own or one a scene assigned.
/// </summary>
public class CStrmManager : CppClass
{
	/// <summary>
	/// There is one slot per eSTRMHDL_ID value, and slots start null. Initialize, pGetStrm on first
	/// use, or AssignStrmDat fill them, and AssignStrmDat can also put a null back.
	/// </summary>
	protected CStrmObj[] m_Strm = new CStrmObj[(int)eSTRMHDL_ID.STRM_HDL_ID_MAX];

	public void Initialize()
	{
		for (int i = 0; i < m_Strm.Length; i++)
		{
			m_Strm[i] = new CStrmObj();
		}
	}

	/// <summary>
	/// Stops, closes and deletes every stream.
	/// </summary>
	public void Finish()
	{
		for (int i = 0; i < m_Strm.Length; i++)
		{
			// Null slots and slots whose stream was never created (handle below 0) are skipped.
			// The objects stay in the array, and after Delete each handle is -1 again.
			if (m_Strm[i] != null && m_Strm[i].GetHandle() >= 0)
			{
				m_Strm[i].Stop();
				m_Strm[i].Close();
				m_Strm[i].Delete();
			}
		}
	}

	/// <summary>Each stream's task, once a frame (the decode thread's turn).</summary>
	public void Step()
	{
		// Each frame runs snd_strm's stream step first, then its decode pass.
		snd_strm.StepStream();
		snd_strm.StreamDecode(null);
	}

	public CStrmObj pGetStrm(eSTRMHDL_ID id)
	{
		// An out-of-range id yields null. The wrappers below then return -1, STRM_STAT.ERR or
		// false, or do nothing.
		if (id < 0 || id >= eSTRMHDL_ID.STRM_HDL_ID_MAX)
		{
			return null;
		}
		// A null slot is filled on demand, so a valid id never yields null here.
		if (m_Strm[(int)id] == null)
		{
			m_Strm[(int)id] = new CStrmObj();
		}
		return m_Strm[(int)id];
	}

	public int GetStrmHdl(eSTRMHDL_ID id)
	{
		CStrmObj o = pGetStrm(id);
		// -1 here means either a bad id or a stream that has not been created yet.
		return (o != null) ? o.GetHandle() : -1;
	}

	public void AssignStrmDat(eSTRMHDL_ID id, CStrmObj obj)
	{
		if (id >= 0 && id < eSTRMHDL_ID.STRM_HDL_ID_MAX)
		{
			// The slot takes the caller's object as is. The object it replaces is not stopped,
			// closed or deleted here.
			m_Strm[(int)id] = obj;
		}
	}

	public void AllocStrmBuff(eSTRMHDL_ID id, BytePtr buff, int size)
	{
		CStrmObj o = pGetStrm(id);
		if (o != null) o.AllocStrmBuff(buff, size);
	}

	public int CreateStrm(eSTRMHDL_ID id, int out_ch)
	{
		CStrmObj o = pGetStrm(id);
		return (o != null) ? o.Create(out_ch) : -1;
	}

	public void DeleteStrm(eSTRMHDL_ID id)
	{
		CStrmObj o = pGetStrm(id);
		if (o != null) o.Delete();
	}

	public int OpenStrm(eSTRMHDL_ID id, string fname, bool loop)
	{
		CStrmObj o = pGetStrm(id);
		return (o != null) ? o.Open(fname, loop) : -1;
	}

	public int CloseStrm(eSTRMHDL_ID id)
	{
		CStrmObj o = pGetStrm(id);
		return (o != null) ? o.Close() : -1;
	}

	public int PlayStrm(eSTRMHDL_ID id, float vol, float sec)
	{
		CStrmObj o = pGetStrm(id);
		return (o != null) ? o.Play(vol, sec) : -1;
	}

	public int StopStrm(eSTRMHDL_ID id)
	{
		CStrmObj o = pGetStrm(id);
		return (o != null) ? o.Stop() : -1;
	}

	public STRM_STAT GetStatus(eSTRMHDL_ID id)
	{
		CStrmObj o = pGetStrm(id);
		return (o != null) ? o.GetStatus() : STRM_STAT.ERR;
	}

	public bool SyncStrm(eSTRMHDL_ID id, eSTRM_SYNC_MODE mode)
	{
		CStrmObj o = pGetStrm(id);
		return (o != null) && o.SyncStream(mode);
	}

	public void SetFadeVol(eSTRMHDL_ID id, float vol, float sec)
	{
		CStrmObj o = pGetStrm(id);
		if (o != null) o.SetFadeVol(vol, sec);
	}

	public void ResetFadeVol(eSTRMHDL_ID id)
	{
		// These calls pass GetStrmHdl's result straight to snd_strm, so a bad id or an uncreated
		// stream sends -1.
		snd_strm.VolFadeReset(GetStrmHdl(id));
	}

	public void SetReadTiming(eSTRMHDL_ID id, float ratio)
	{
		snd_strm.SetReadTiming(GetStrmHdl(id), ratio);
	}

	public void SetStrmVolume(eSTRMHDL_ID id, float vol)
	{
		snd_strm.SetStreamVol(GetStrmHdl(id), vol);
	}

	public void GetStreamInfo(eSTRMHDL_ID id, ref STRM_CHKINFO info)
	{
		snd_strm.GetBuffInfo(GetStrmHdl(id), info.m_strm_info);
	}
}
