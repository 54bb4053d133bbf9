/// <summary>
/// The search spotlight of events: once started it grows by speed each frame up to mag times its
/// size while fading towards end_alpha; Draw advances it.
/// </summary>
public class Cspot
{
	protected int m_WorkTexture = -1;
	protected float m_Speed;
	protected float m_Mag = 1.0f;
	protected float m_EndAlpha;
	protected bool m_Active;
	protected float m_Time;

	public float Scale;
	public float Alpha = 1.0f;

	public void Initialize()
	{
		m_WorkTexture = -1;
		m_Speed = 0.0f;
		m_Mag = 1.0f;
		m_EndAlpha = 0.0f;
		m_Active = false;
		Clear();
	}

	public void SetWorkTexture(int texb_id)
	{
		m_WorkTexture = texb_id;
	}

	public void Clear()
	{
		m_Time = 0.0f;
		Scale = 1.0f;
		Alpha = 1.0f;
	}

	public void SetParam(float speed, float mag, float end_alpha)
	{
		m_Speed = speed;
		m_Mag = mag;
		m_EndAlpha = end_alpha;
	}

	public void Start()
	{
		m_Active = true;
	}

	public void Stop()
	{
		m_Active = false;
	}

	/// <summary>
	/// One frame: the spot's scale and alpha move with its progress (0..1).
	/// </summary>
	public void Draw()
	{
		if (!m_Active || m_WorkTexture < 0)
		{
			return;
		}
		m_Time = System.Math.Min(1.0f, m_Time + m_Speed);
		Scale = 1.0f + (m_Mag - 1.0f) * m_Time;
		Alpha = 1.0f + (m_EndAlpha - 1.0f) * m_Time;
	}
}
