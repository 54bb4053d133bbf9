using System;
using System.Xml.Serialization;

/// <summary>
/// モンスターチーム情報 (user_monsteam.cから移植)
/// The scouted monsters (stock, one entry per monster id) and the teams made of them. Team
/// members are stored as monster ids, 0 for an empty place.
/// </summary>
[Serializable][XmlRootAttribute("CMonsterTeamData")]
public class CMonsterTeamData : CppClass
{
	// 仲魔ストック
	private user_monsteam.MONSTER_TEAM_MEMBER_INFO[] m_stock = new user_monsteam.MONSTER_TEAM_MEMBER_INFO[user_monsteam.DEF_MONSTEAM_STOCK_NUM];
	// チームメンバー(モンスターID) team * DEF_MONSTEAM_PARTY_MEMNUM + place
	private int[] m_party = new int[user_monsteam.DEF_MONSTEAM_NUM * user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];
	// チーム名
	private string[] m_teamName = new string[user_monsteam.DEF_MONSTEAM_NUM];

	public CMonsterTeamData()
	{
		for (int i = 0; i < m_stock.Length; i++)
		{
			m_stock[i] = new user_monsteam.MONSTER_TEAM_MEMBER_INFO();
		}
		Initialize();
	}

	private static bool IsValidTeam(int team_id)
	{
		return team_id >= 0 && team_id < user_monsteam.DEF_MONSTEAM_NUM;
	}

	/*----- ストック -----*/
	/// <summary> 仲魔を追加. False when the monster is already in stock or the stock is full. </summary>
	public bool AddStock(int monster_id)
	{
		if (monster_id <= 0 || CheckStock(monster_id))
		{
			return false;
		}
		for (int i = 0; i < m_stock.Length; i++)
		{
			if (!m_stock[i].IsExist())
			{
				m_stock[i].Initialize();
				m_stock[i].id = monster_id;
				m_stock[i].Heal();
				return true;
			}
		}
		return false;
	}

	/// <summary> 仲魔を外す. The monster also leaves every team it is in. </summary>
	public bool DelStock(int monster_id)
	{
		user_monsteam.MONSTER_TEAM_MEMBER_INFO info = GetTeamMateInfo(monster_id);
		if (info == null)
		{
			return false;
		}
		info.Initialize();
		for (int team = 0; team < user_monsteam.DEF_MONSTEAM_NUM; team++)
		{
			int top = team * user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM;
			int dst = top;
			// The remaining members close up so a team's members stay at its first places.
			for (int i = 0; i < user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM; i++)
			{
				int id = m_party[top + i];
				if (id != monster_id && id > 0)
				{
					m_party[dst++] = id;
				}
			}
			while (dst < top + user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM)
			{
				m_party[dst++] = 0;
			}
		}
		return true;
	}

	/// <summary> そのモンスターがストックにいるか </summary>
	public bool CheckStock(int monster_id)
	{
		return GetTeamMateInfo(monster_id) != null;
	}

	/// <summary> ストックにいる仲魔の数 </summary>
	public int GetNowMemberNum()
	{
		int member_num = 0;
		foreach (user_monsteam.MONSTER_TEAM_MEMBER_INFO info in m_stock)
		{
			if (info.IsExist())
			{
				member_num++;
			}
		}
		return member_num;
	}

	/// <summary> ストックのindex番目 (null outside the table) </summary>
	public user_monsteam.MONSTER_TEAM_MEMBER_INFO GetTeamMateInfoTable(int index)
	{
		if (index < 0 || index >= m_stock.Length)
		{
			return null;
		}
		return m_stock[index];
	}

	/// <summary> モンスターIDからストックの情報 (null when it is not in stock) </summary>
	public user_monsteam.MONSTER_TEAM_MEMBER_INFO GetTeamMateInfo(int monster_id)
	{
		if (monster_id <= 0)
		{
			return null;
		}
		foreach (user_monsteam.MONSTER_TEAM_MEMBER_INFO info in m_stock)
		{
			if (info.IsExist() && info.id == monster_id)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary> 全員全快 </summary>
	public void Heal()
	{
		foreach (user_monsteam.MONSTER_TEAM_MEMBER_INFO info in m_stock)
		{
			if (info.IsExist())
			{
				info.Heal();
			}
		}
	}

	/*----- チーム -----*/
	/// <summary>
	/// チームのメンバー数. The members' monster ids are written to member_id when it is given
	/// (it must hold DEF_MONSTEAM_PARTY_MEMNUM). An unknown team has no members.
	/// </summary>
	public int GetPartyInfo(int team_id, int[] member_id = null)
	{
		if (!IsValidTeam(team_id))
		{
			return 0;
		}
		int member_num = 0;
		for (int i = 0; i < user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM; i++)
		{
			int id = m_party[team_id * user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM + i];
			if (id > 0)
			{
				if (member_id != null)
				{
					member_id[member_num] = id;
				}
				member_num++;
			}
		}
		return member_num;
	}

	/// <summary> チームのplace番目にモンスターを置く (0 empties the place); the team screen's edit. </summary>
	public void SetPartyMember(int team_id, int place, int monster_id)
	{
		if (IsValidTeam(team_id) && place >= 0 && place < user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM)
		{
			m_party[team_id * user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM + place] = (monster_id > 0) ? monster_id : 0;
		}
	}

	/// <summary> チームのメンバー情報を順にコピーする (a member missing from the stock leaves its entry as it was) </summary>
	public int GetPartyInfo(int team_id, user_monsteam.MONSTER_TEAM_MEMBER_INFO[] member_info)
	{
		int[] member_id = new int[user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];
		int member_num = GetPartyInfo(team_id, member_id);
		for (int i = 0; i < member_num; i++)
		{
			user_monsteam.MONSTER_TEAM_MEMBER_INFO info = GetTeamMateInfo(member_id[i]);
			if (info != null)
			{
				info.CopyTo(member_info[i]);
			}
		}
		return member_num;
	}

	/// <summary> 戦闘で呼べるチームか: it has members and not all of them are down. </summary>
	public bool EnableCallTeam(int team_id)
	{
		int[] member_id = new int[user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];
		int member_num = GetPartyInfo(team_id, member_id);
		for (int i = 0; i < member_num; i++)
		{
			user_monsteam.MONSTER_TEAM_MEMBER_INFO info = GetTeamMateInfo(member_id[i]);
			if (info != null && !info.IsDead())
			{
				return true;
			}
		}
		return false;
	}

	public string GetTeamName(int team_id)
	{
		if (!IsValidTeam(team_id))
		{
			return string.Empty;
		}
		return m_teamName[team_id];
	}

	/// <summary> 名前入力に渡すチーム名 </summary>
	public string GetTeamNamePtr(int team_id)
	{
		return GetTeamName(team_id);
	}

	public void SetTeamName(int team_id, string name)
	{
		if (!IsValidTeam(team_id))
		{
			return;
		}
		m_teamName[team_id] = name ?? string.Empty;
	}

	/// <summary> チームの肩書き: the caption the team's members earn together (null without members). </summary>
	public string GetTeamCaption(int team_id)
	{
		int[] member_id = new int[user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];
		int member_num = GetPartyInfo(team_id, member_id);
		return mons_tech.MonsterTech.GetTeamCaption(member_id, member_num);
	}

	/*************************************************
	 *      他の同クラスへのコピー
	 ************************************************/
	public void CopyTo(CMonsterTeamData other)
	{
		for (int i = 0; i < m_stock.Length; i++)
		{
			m_stock[i].CopyTo(other.m_stock[i]);
		}
		m_party.CopyTo(other.m_party, 0);
		m_teamName.CopyTo(other.m_teamName, 0);
	}

	/*************************************************
	 *      ゼロクリア
	 ************************************************/
	public void Initialize()
	{
		foreach (user_monsteam.MONSTER_TEAM_MEMBER_INFO info in m_stock)
		{
			info.Initialize();
		}
		Conversion.ZeroClear(m_party);
		for (int i = 0; i < m_teamName.Length; i++)
		{
			m_teamName[i] = string.Empty;
		}
	}
}
