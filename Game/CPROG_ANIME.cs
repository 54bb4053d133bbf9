/// <summary>
/// Palette animation of a menu part: which animation runs and its counter.
/// </summary>
public struct CPROG_ANIME
{
	public eMPARTS_PALANIME	m_type;
	public short			m_param_c;
}
