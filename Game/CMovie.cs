/// <summary>
/// A movie an event plays: loads it through MovieControl, starts it when loaded (telling the
/// event through its callback) and reports through Step whether it is still running.
/// </summary>
public class CMovie
{
	public enum eMOVIE_EXTFUNC
	{
		MOVIE_EXTFUNC_PLAY = 0,
	}

	public delegate bool MOVIE_EXTFUNC(eMOVIE_EXTFUNC mode);

	protected MovieControl m_Ctrl;
	protected MOVIE_EXTFUNC m_ExtFunc;
	protected bool m_Started;
	protected bool m_Show;

	/// <summary>
	/// sound_off plays the picture only; show makes it visible when it starts.
	/// </summary>
	public void Init(string moviename, bool sound_off, bool show, MOVIE_EXTFUNC func)
	{
		m_Ctrl = new MovieControl();
		m_ExtFunc = func;
		m_Started = false;
		m_Show = show;
		m_Ctrl.Load(moviename, !sound_off);
	}

	/// <summary>
	/// 1 while the movie loads or plays, 0 once it has finished.
	/// </summary>
	public int Step()
	{
		if (m_Ctrl == null)
		{
			return 0;
		}
		if (!m_Started)
		{
			if (m_Ctrl.IsLoading())
			{
				m_Ctrl.LoadStep();
				return 1;
			}
			m_Ctrl.SetActive(m_Show);
			m_Ctrl.Play();
			m_Started = true;
			if (m_ExtFunc != null)
			{
				m_ExtFunc(eMOVIE_EXTFUNC.MOVIE_EXTFUNC_PLAY);
			}
			return 1;
		}
		return m_Ctrl.IsFinished() ? 0 : 1;
	}

	/// <summary>
	/// Seconds played; 0 before it plays.
	/// </summary>
	public double GetNowTime()
	{
		if (m_Ctrl == null || !m_Started)
		{
			return 0.0;
		}
		return System.Math.Max(0.0, m_Ctrl.GetTime());
	}

	/// <summary>
	/// The movie's length in frames; -1 before it plays.
	/// </summary>
	public int GetFrameLength()
	{
		return (m_Ctrl != null && m_Started) ? m_Ctrl.GetFrameLength() : -1;
	}

	public void Dispose()
	{
		if (m_Ctrl != null)
		{
			m_Ctrl.Stop();
			m_Ctrl.UnLoad();
			m_Ctrl = null;
		}
	}
}
