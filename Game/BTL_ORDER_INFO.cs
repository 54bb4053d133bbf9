/// <summary>The unit whose turn it is, its status when the turn began, and the monster team it calls (if any).</summary>
public class BTL_ORDER_INFO : CppClass
{
	BTL_CHARA_INFO m_chara;
	long m_status;
	bool m_sub;
	int m_call_team_id = -1;
	bool m_call_team_ok;

	public void SetCharaInfo(BTL_CHARA_INFO chara, bool sub)
	{
		m_chara = chara;
		m_sub = sub;
		m_status = chara != null ? chara.GetState() : 0;
		m_call_team_id = -1;
		m_call_team_ok = false;
	}

	public BTL_CHARA_INFO GetCharaInfo() { return m_chara; }
	public long GetStatus() { return m_status; }
	public void SetCallTeamID(int team_id) { m_call_team_id = team_id; }
	public void SetCallTeamOK(bool ok) { m_call_team_ok = ok; }
}
