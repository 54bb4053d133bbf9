/// <summary>Where one target stands in its action: how many targets there are and which this is, the MP paid, the joint action step; a counter keeps its own.</summary>
public class BTL_EXTRA_INFO : CppClass
{
	int m_target_num = 1;
	int m_target_no;
	int m_used_mp;
	int m_tech_num = 1;
	int m_tech_cnt;
	bool m_counter;

	public void SetTargetInfo(int target_num, int target_no, int used_mp)
	{
		m_target_num = target_num;
		m_target_no = target_no;
		m_used_mp = used_mp;
	}

	public void SetTechInfo(int tech_cnt, int tech_num)
	{
		m_tech_cnt = tech_cnt;
		m_tech_num = tech_num > 0 ? tech_num : 1;
	}

	/// <summary>A counter hits its one target once, alone.</summary>
	public void CreateCounterInfo()
	{
		m_counter = true;
		m_target_num = 1;
		m_target_no = 0;
		m_used_mp = 0;
		m_tech_num = 1;
		m_tech_cnt = 0;
	}

	public int GetTargetGroupNum() { return m_target_num; }
	public int GetTargetNo() { return m_target_no; }
	public int GetUsedMP() { return m_used_mp; }
	public bool IsFirstTarget() { return m_target_no == 0; }
	public bool IsLastTarget() { return m_target_no == m_target_num - 1; }
	public bool IsFirstTechAct() { return m_tech_cnt == 0; }
	public bool IsLastTechAct() { return m_tech_cnt == m_tech_num - 1; }
}
