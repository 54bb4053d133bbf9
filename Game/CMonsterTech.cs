/*
 * Holds the monster team-technique table. Load reads a binary of tech records and a shared
 * support-member id list, then attaches names and captions from a language text file keyed by tech
 * id. IsMatchTeamMember decides whether up to three monster ids can form a tech and which of them
 * take part. DecideTeamTechAction, GetTeamTech, GetTeamCaption and GetCombiBonus scan the table in
 * order using that check. AddCombiBonus applies the bonus levels to stats, and GetRoundCount uses
 * it on a summed turn count. Load must have read the binary before the scans, since they read the
 * header's record count directly.
 */
using Debug = cpp.Debug;
using UnityEngine;
public class CMonsterTech
{
	private MONSTER_TECH_HEADER m_pHeader;
	private MONSTER_TECH_DATA[] m_pData;
	private short[] m_pSupportMemberID;
	public CMonsterTech()
	{
		this.Initialize();
	}
	public void Load(FileBytePtr read_buff, mgCStack stack)
	{
		int read_size;
		if (file.LoadFile2("mos_tec_6.bin", ref read_buff, out read_size))
		{
			// The binary must be smaller than 40960 bytes.
			Debug.AssertMsg(40960 > read_size, "\n\n\n\nMONSTER_TECH.bin SIZEOVER!!!!\n\n\n\n", new object[0]);
			BytePtr rawData = read_buff;
			this.m_pHeader = new MONSTER_TECH_HEADER();
			this.m_pHeader.Load(ref rawData);
			this.m_pData = this.m_pHeader.data;
			this.m_pSupportMemberID = this.m_pHeader.suportMemberId;
		}
		// Texts are attached even if the binary load failed; in that case GetData returns null and
		// the text loop skips the entry.
		this.LoadTechInfoText(read_buff, stack);
	}
	public CVersionInfo GetVersionInfo()
	{
		if (this.m_pHeader == null)
		{
			return null;
		}
		return this.m_pHeader.VersionInfo;
	}
	/// <summary>
	/// Searches linearly by tech_id; returns null if nothing was loaded or no record matches.
	/// </summary>
	public MONSTER_TECH_DATA GetData(int tech_id)
	{
		if (this.m_pData == null)
		{
			return null;
		}
		for (int i = 0; i < (int)this.m_pHeader.data_num; i++)
		{
			if (this.m_pData[i].tech_id == tech_id)
			{
				return this.m_pData[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns how many members were assigned, or 0 if the party cannot form the tech; only the
	/// first three ids count. Each non-zero important id takes the first unused matching member,
	/// and a missing one fails the match. Remaining places come from the tech's run of support ids.
	/// With for_exec_team_tech, the first listed member must be assigned. Example: a tech needing
	/// 2, important {5}, supports {7,9}, party {9,5,3} assigns 5 then 9 and returns 2. Party
	/// {3,5,9} fails with for_exec_team_tech because 3 is not assigned.
	/// </summary>
	public int IsMatchTeamMember(MONSTER_TECH_DATA tech_data, int[] member_id_list, int member_num, int[] assign_member_id_list, bool for_exec_team_tech = false)
	{
		int assign_num = 0;
		if (tech_data == null)
		{
			return 0;
		}
		if (member_id_list == null)
		{
			return 0;
		}
		if (member_num <= 0)
		{
			return 0;
		}
		if (member_num > 3)
		{
			member_num = 3;
		}
		if (member_num < tech_data.member_num)
		{
			return 0;
		}
		for (int i = 0; i < member_num; i++)
		{
			assign_member_id_list[i] = 0;
		}
		assign_num = 0;
		// A matched member is zeroed here, so one member never fills two places, and a required id
		// listed twice needs two members with that id.
		int[] remain_id = new int[3];
		for (int j = 0; j < member_num; j++)
		{
			remain_id[j] = member_id_list[j];
		}
		int important_num = 0;
		for (int k = 0; k < 3; k++)
		{
			int important_id = tech_data.important_member_id[k];
			if (important_id > 0)
			{
				important_num++;
				for (int l = 0; l < member_num; l++)
				{
					int candidate_id = remain_id[l];
					if (candidate_id > 0 && candidate_id == important_id)
					{
						assign_member_id_list[assign_num++] = candidate_id;
						remain_id[l] = 0;
						break;
					}
				}
				if (assign_num == tech_data.member_num)
				{
					break;
				}
			}
		}
		if (assign_num < important_num)
		{
			return 0;
		}
		if (assign_num < tech_data.member_num)
		{
			// A support count of 0 or an offset of 65535 means the tech has no support list.
			if (tech_data.support_member_num == 0 || tech_data.support_member_offset == 65535)
			{
				return 0;
			}
			for (int m = 0; m < tech_data.support_member_num; m++)
			{
				int support_idx = tech_data.support_member_offset + m;
				int support_id = this.m_pSupportMemberID[support_idx];
				if (support_id > 0)
				{
					for (int n = 0; n < member_num; n++)
					{
						int support_candidate_id = remain_id[n];
						if (support_candidate_id > 0 && support_candidate_id == support_id)
						{
							assign_member_id_list[assign_num++] = support_candidate_id;
							remain_id[n] = 0;
							break;
						}
					}
					if (assign_num == tech_data.member_num)
					{
						break;
					}
				}
			}
		}
		if (assign_num < tech_data.member_num)
		{
			return 0;
		}
		if (for_exec_team_tech)
		{
			bool leader_assigned = false;
			int leader_id = member_id_list[0];
			for (int idx = 0; idx < assign_num; idx++)
			{
				if (assign_member_id_list[idx] == leader_id)
				{
					leader_assigned = true;
					break;
				}
			}
			if (!leader_assigned)
			{
				return 0;
			}
		}
		return assign_num;
	}
	/// <summary>
	/// Tries techs in table order and returns the first one that the usable members can form, whose
	/// assigned members can all act and pay the MP, and whose random roll passes; otherwise returns
	/// null. On success, member_list is rewritten in place to hold only the participants, packed to
	/// the front in their old order: [A,B,C] with B unassigned becomes [A,C,null]. tech_count picks
	/// the chance entry, and 3 gives a base rate of 0.
	/// </summary>
	public MONSTER_TECH_DATA DecideTeamTechAction(BTL_CHARA_INFO[] member_list, int member_num, int tech_count)
	{
		if (member_list == null)
		{
			return null;
		}
		if (member_num <= 0)
		{
			return null;
		}
		if (tech_count < 0 || tech_count > 3)
		{
			return null;
		}
		if (member_num > 3)
		{
			member_num = 3;
		}
		for (int i = 0; i < (int)this.m_pHeader.data_num; i++)
		{
			MONSTER_TECH_DATA tech_data = this.m_pData[i];
			if (member_num >= tech_data.member_num)
			{
				if (tech_data.action_id > 0)
				{
					ACTION_DATA actionDataPtr = dq_battle.monsterAI.getActionDataPtr((ACTION_LIST_E)tech_data.action_id);
					// If the action has flag bit 2, members whose state has bit 32768 set are left
					// out.
					bool check_state = (actionDataPtr.effect_flags & 2uL) != 0uL;
					int[] active_id = new int[3];
					int active_num = 0;
					for (int j = 0; j < member_num; j++)
					{
						// Only filled entries count, so the first usable member becomes the leader
						// that the match requires.
						if (member_list[j])
						{
							bool usable = true;
							if (check_state && (member_list[j].GetState() & 32768L) != 0L)
							{
								usable = false;
							}
							if (usable)
							{
								active_id[active_num++] = member_list[j].unit_id;
							}
						}
					}
					int[] assign_id = new int[3];
					int assign_num = this.IsMatchTeamMember(tech_data, active_id, active_num, assign_id, true);
					if (assign_num != 0)
					{
						bool all_ready = true;
						for (int k = 0; k < assign_num; k++)
						{
							int assign_unit_id = assign_id[k];
							BTL_CHARA_INFO chara = null;
							for (int l = 0; l < member_num; l++)
							{
								if (member_list[l] && assign_unit_id == member_list[l].unit_id)
								{
									chara = member_list[l];
									break;
								}
							}
							if (!chara)
							{
								all_ready = false;
								break;
							}
							if (!chara.CanAction(false, false))
							{
								all_ready = false;
								break;
							}
							if (chara.GetMp() < chara.GetUseMp(actionDataPtr.usedMP))
							{
								all_ready = false;
								break;
							}
						}
						if (all_ready)
						{
							byte[] percent = tech_data.percent_normal;
							// Battle-load play mode uses the tournament chances instead of the
							// normal ones.
							if (btl_playdata.IsBattleLoadPlayMode())
							{
								percent = tech_data.percent_tournament;
							}
							int base_rate;
							if (tech_count >= 3)
							{
								base_rate = 0;
							}
							else
							{
								base_rate = percent[tech_count];
							}
							int rate = base_rate;
							if (DebugDefs.BATTLE_100P_TEAMTECH)
							{
								rate = 100;
							}
							// rand() % 101 is never above 100, so a rate of 100 always passes.
							// Each tech reaching this point gets its own roll, and a failed roll
							// moves on to the next tech.
							bool exec = Conversion.rand() % 101 <= rate;
							if (exec)
							{
								for (int m = 0; m < member_num; m++)
								{
									BTL_CHARA_INFO member = member_list[m];
									if (member)
									{
										int unit_id = member.unit_id;
										bool assigned = false;
										for (int n = 0; n < assign_num; n++)
										{
											int assigned_unit_id = assign_id[n];
											if (unit_id == assigned_unit_id)
											{
												assigned = true;
												break;
											}
										}
										if (!assigned)
										{
											member_list[m] = null;
										}
									}
								}
								int dst = 0;
								for (int src = 0; src < member_num; src++)
								{
									BTL_CHARA_INFO kept = member_list[src];
									if (kept)
									{
										if (dst != src)
										{
											member_list[dst] = kept;
											member_list[src] = null;
										}
										dst++;
									}
								}
								return tech_data;
							}
						}
					}
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the first tech in table order that the ids can form; there is no leader requirement.
	/// </summary>
	public MONSTER_TECH_DATA GetTeamTech(int[] member_id_list, int member_num)
	{
		if (member_id_list == null)
		{
			return null;
		}
		if (member_num <= 0)
		{
			return null;
		}
		if (member_num > 3)
		{
			member_num = 3;
		}
		for (int i = 0; i < (int)this.m_pHeader.data_num; i++)
		{
			MONSTER_TECH_DATA tech_data = this.m_pData[i];
			if (member_num >= tech_data.member_num)
			{
				int[] assign_id = new int[3];
				int assign_num = this.IsMatchTeamMember(tech_data, member_id_list, member_num, assign_id, false);
				if (assign_num != 0)
				{
					return tech_data;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Works like GetTeamTech but skips techs with an empty caption, which includes any tech the
	/// text file did not name.
	/// </summary>
	public string GetTeamCaption(int[] member_id_list, int member_num)
	{
		if (member_id_list == null)
		{
			return null;
		}
		if (member_num <= 0)
		{
			return null;
		}
		if (member_num > 3)
		{
			member_num = 3;
		}
		for (int i = 0; i < (int)this.m_pHeader.data_num; i++)
		{
			MONSTER_TECH_DATA tech_data = this.m_pData[i];
			if (member_num >= tech_data.member_num)
			{
				if (tech_data.team_caption != string.Empty)
				{
					int[] assign_id = new int[3];
					int assign_num = this.IsMatchTeamMember(tech_data, member_id_list, member_num, assign_id, false);
					if (assign_num != 0)
					{
						return tech_data.team_caption;
					}
				}
			}
		}
		return null;
	}
	public int GetSupportMemberID(int idx)
	{
		if (this.m_pHeader == null || this.m_pSupportMemberID == null)
		{
			return -1;
		}
		// Out-of-range indexes, including negative ones, return -1.
		if (idx < 0 || (long)((ulong)this.m_pHeader.support_member_id_num) <= idx)
		{
			return -1;
		}
		return this.m_pSupportMemberID[idx];
	}
	public int GetSupportMemberID(int off, int idx)
	{
		return this.GetSupportMemberID(off + idx);
	}
	/// <summary>
	/// Sets each of the six entries to the highest bonus level among techs the party can form; a
	/// tech is matched only if it would raise some entry. For example, matching techs with HP
	/// levels 1 and 2 leave entry 0 at 2. Returns true if any matching tech raised an entry.
	/// </summary>
	public bool GetCombiBonus(int[] member_id_list, int member_num, int[] combi_bonus)
	{
		for (int i = 0; i < 6; i++)
		{
			if (i < 5)
			{
				combi_bonus[i] = 0;
			}
			else
			{
				combi_bonus[i] = 0;
			}
		}
		if (member_id_list == null)
		{
			return false;
		}
		if (member_num <= 0)
		{
			return false;
		}
		if (member_num > 3)
		{
			member_num = 3;
		}
		bool result = false;
		for (int j = 0; j < (int)this.m_pHeader.data_num; j++)
		{
			MONSTER_TECH_DATA tech_data = this.m_pData[j];
			if (member_num >= tech_data.member_num)
			{
				bool improvable = false;
				for (int k = 0; k < 6; k++)
				{
					if (combi_bonus[k] < tech_data.combi_bonus[k])
					{
						improvable = true;
						break;
					}
				}
				if (improvable)
				{
					int[] assign_id = new int[3];
					int assign_num = this.IsMatchTeamMember(tech_data, member_id_list, member_num, assign_id, false);
					if (assign_num != 0)
					{
						result = true;
						for (int l = 0; l < 6; l++)
						{
							if (combi_bonus[l] < tech_data.combi_bonus[l])
							{
								combi_bonus[l] = tech_data.combi_bonus[l];
							}
						}
					}
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Entries 0..4 adjust hp_max, mp_max, power, defence and agility: level 1 adds 15, level 2
	/// adds 30 and level 3 doubles, so 100 becomes 115, 130 or 200. Any other level leaves the stat
	/// unchanged. Entry 5 adds one round, and only at level 1.
	/// </summary>
	public void AddCombiBonus(int[] combi_bonus, ref int hp_max, ref int mp_max, ref int power, ref int defence, ref int agility, ref int round_count)
	{
		for (int i = 0; i < 6; i++)
		{
			int value = 0;
			switch (i)
			{
			case 0:
				value = hp_max;
				break;
			case 1:
				value = mp_max;
				break;
			case 2:
				value = power;
				break;
			case 3:
				value = defence;
				break;
			case 4:
				value = agility;
				break;
			case 5:
				value = round_count;
				break;
			}
			if (i < 5)
			{
				switch (combi_bonus[i])
				{
				case 1:
					value += 15;
					break;
				case 2:
					value += 30;
					break;
				case 3:
					value *= 2;
					break;
				}
			}
			else
			{
				int bonus = combi_bonus[i];
				if (bonus == 1)
				{
					value++;
				}
			}
			switch (i)
			{
			case 0:
				hp_max = value;
				break;
			case 1:
				mp_max = value;
				break;
			case 2:
				power = value;
				break;
			case 3:
				defence = value;
				break;
			case 4:
				agility = value;
				break;
			case 5:
				round_count = value;
				break;
			}
		}
	}
	/// <summary>
	/// Sums the turn values of member ids above 0 and rounds up, so 2.5 gives 3, then adds the
	/// round bonus from the party's combination techs.
	/// </summary>
	public int GetRoundCount(int[] member_id_list, int member_num)
	{
		int round_count = 0;
		float turn_total = 0f;
		for (int i = 0; i < member_num; i++)
		{
			int member_id = member_id_list[i];
			if (member_id > 0)
			{
				MONSTER_TEAM_INFO_EX battleMonsterTeamInfoEx = dq_battle_data.btlMonsterTeamInfoEx.GetBattleMonsterTeamInfoEx(member_id);
				turn_total += battleMonsterTeamInfoEx.GetTurn();
			}
		}
		round_count = (int)turn_total;
		if (round_count < turn_total)
		{
			round_count++;
		}
		int[] member_ids = new int[3];
		int[] bonus = new int[6];
		for (int j = 0; j < member_num; j++)
		{
			member_ids[j] = member_id_list[j];
		}
		this.GetCombiBonus(member_ids, member_num, bonus);
		int unused_stat = 0;
		// All five stats share one scratch variable, since only round_count is read afterwards.
		this.AddCombiBonus(bonus, ref unused_stat, ref unused_stat, ref unused_stat, ref unused_stat, ref unused_stat, ref round_count);
		return round_count;
	}
	public void Initialize()
	{
		this.m_pHeader = null;
		this.m_pData = null;
		this.m_pSupportMemberID = null;
	}
	/// <summary>
	/// A missing language file is not treated as an error. Each element's index is a tech id: its
	/// first line becomes the tech name and its second line the team caption. Ids with no record
	/// are skipped.
	/// </summary>
	private bool LoadTechInfoText(FileBytePtr read_buff, mgCStack stk)
	{
		string filename = "team_tech.txt";
		int size;
		if (!lang_func.LoadFile2_Lang(filename, ref read_buff, out size))
		{
			return true;
		}
		BytePtr rawData = read_buff;
		string text = rawData.GetFileString(size);
		TextDataAnalyzer.AtMarkIndexFormat atMarkIndexFormat = new TextDataAnalyzer.AtMarkIndexFormat();
		bool result = atMarkIndexFormat.Exec(text);
		Debug.Assert(result);
		for (int i = 0; i < atMarkIndexFormat.GetElementNum(); i++)
		{
			TextDataAnalyzer.AtMarkIndexFormat.Element element = atMarkIndexFormat.GetElement(i);
			MONSTER_TECH_DATA data = this.GetData(element.index);
			if (data == null)
			{
				continue;
			}
			data.tech_name = element.lines[0];
			data.team_caption = element.lines[1];
		}
		return true;
	}
}
