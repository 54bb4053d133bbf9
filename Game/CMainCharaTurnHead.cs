/// <summary>
/// The head turning of one party member (looking at who speaks).
/// </summary>
public class CMainCharaTurnHead
{
	public CTurnHead m_TurnHead = new CTurnHead();

	public void Initialize()
	{
		m_TurnHead.Initialize();
	}
}
