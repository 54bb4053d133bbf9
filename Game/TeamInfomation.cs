using System.Collections.Generic;

/// <summary>
/// What the monster-team screens show of the save data's scouted monsters (the stock) and teams:
/// a list of stock profiles that can be filtered and sorted, team profiles, and the writing back of
/// an edited team.
/// </summary>
public class TeamInfomation
{
	/// <summary>
	/// The sort panel rows are these values from Id on (151 + cursor row); the label of a category is
	/// common message 64000 + value. Default has no row and is shown with the Id label.
	/// </summary>
	public enum SortCategory
	{
		Default = 150,
		Id,
		Name,
		Group,
		Team,
		Hp,
		Mp,
		Attack,
		Defence,
		Speed,
	}

	/// <summary>Lineage names are field-menu messages 61000 + 820 + the monster's type.</summary>
	private const int MSG_ID_LINEAGE = MessageOffset.MENU_FIELD_MENU + RecordOfBattleGetSetLineageListPage.MSG_ID_LINEAGE_HEAD;

	private List<StockMonsterProfile> _stockList = new List<StockMonsterProfile>();

	/// <summary>
	/// Reads the stock from the save data into the profile list (in stock order) and returns how many
	/// monsters there are. A monster in a team is marked as belonging and carries that team's id.
	/// </summary>
	public int LoadStockMonsterList()
	{
		CMonsterTeamData monsterTeam = dq_main.SaveData.MonsterTeam;
		_stockList.Clear();
		for (int i = 0; i < user_monsteam.DEF_MONSTEAM_STOCK_NUM; i++)
		{
			user_monsteam.MONSTER_TEAM_MEMBER_INFO info = monsterTeam.GetTeamMateInfoTable(i);
			if (info != null && info.IsExist())
			{
				_stockList.Add(CreateProfile(info.id));
			}
		}
		LoadStockSortOrder();
		return _stockList.Count;
	}

	/// <summary>
	/// Ranks the listed monsters by id, by name and by group. A higher rank comes first in the
	/// descending sort, so the smallest id and the first name in order get the highest ranks.
	/// </summary>
	public void LoadStockSortOrder()
	{
		int stockCount = _stockList.Count;
		foreach (StockMonsterProfile profile in _stockList)
		{
			int byId = 0, byName = 0, byGroup = 0;
			foreach (StockMonsterProfile other in _stockList)
			{
				if (other.monsterId > profile.monsterId) byId++;
				if (string.CompareOrdinal(other.name, profile.name) > 0) byName++;
				if (string.CompareOrdinal(other.groupName, profile.groupName) > 0) byGroup++;
			}
			profile.sortData.sortById = byId;
			profile.sortData.sortByName = byName;
			profile.sortData.sortByGroup = byGroup;
		}
	}

	public void SortStockMonsterList(SortCategory category)
	{
		foreach (StockMonsterProfile profile in _stockList)
		{
			switch (category)
			{
			case SortCategory.Name:    profile.SetCompareValueGetter(profile.CompareProfileSortByName); break;
			case SortCategory.Group:   profile.SetCompareValueGetter(profile.CompareProfileSortByGroup); break;
			case SortCategory.Team:    profile.SetCompareValueGetter(profile.CompareProfileSortByTeamId); break;
			case SortCategory.Hp:      profile.SetCompareValueGetter(profile.CompareProfileSortByHp); break;
			case SortCategory.Mp:      profile.SetCompareValueGetter(profile.CompareProfileSortByMp); break;
			case SortCategory.Attack:  profile.SetCompareValueGetter(profile.CompareProfileSortByAttack); break;
			case SortCategory.Defence: profile.SetCompareValueGetter(profile.CompareProfileSortByDefence); break;
			case SortCategory.Speed:   profile.SetCompareValueGetter(profile.CompareProfileSortBySpeed); break;
			default:                   profile.SetCompareValueGetter(profile.CompareProfileSortById); break;
			}
		}
		_stockList.Sort();
	}

	/// <summary>
	/// Leaves out of the list the monsters of the given team (those cannot be placed in the other
	/// team) and returns how many remain.
	/// </summary>
	public int NoTreatStockMonster(int teamId)
	{
		int[] member = new int[user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];
		int memberCount = dq_main.SaveData.MonsterTeam.GetPartyInfo(teamId, member);
		_stockList.RemoveAll(profile => System.Array.IndexOf(member, profile.monsterId, 0, memberCount) >= 0);
		return _stockList.Count;
	}

	/// <summary>The index-th profile of the list, null outside it.</summary>
	public StockMonsterProfile GetStockMonsterProfile(int index)
	{
		if (index < 0 || index >= _stockList.Count)
		{
			return null;
		}
		return _stockList[index];
	}

	/// <summary>The listed profile of that monster, null when it is not in the list.</summary>
	public StockMonsterProfile GetStockMonsterProfileFromId(int monsterId)
	{
		return _stockList.Find(profile => profile.monsterId == monsterId);
	}

	/// <summary>
	/// With isCreate a fresh profile is made from the save data and tables, which also serves a
	/// monster not in the stock (one asking to join); without it the listed profile is used when
	/// there is one.
	/// </summary>
	public StockMonsterProfile GetMonsterProfile(int monsterId, bool isCreate)
	{
		StockMonsterProfile profile = isCreate ? null : GetStockMonsterProfileFromId(monsterId);
		return profile ?? CreateProfile(monsterId);
	}

	public MonsterTeamProfile GetMonsterTeamProfile(int teamId)
	{
		CMonsterTeamData monsterTeam = dq_main.SaveData.MonsterTeam;
		int[] member = new int[user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];
		int memberCount = monsterTeam.GetPartyInfo(teamId, member);

		MonsterTeamProfile profile = new MonsterTeamProfile();
		profile.teamId = teamId;
		profile.teamName = monsterTeam.GetTeamName(teamId);
		profile.teamTitle = monsterTeam.GetTeamCaption(teamId);
		profile.battleLoadRank = GetBattleLoadRankName();
		MONSTER_TECH_DATA tech = mons_tech.MonsterTech.GetTeamTech(member, memberCount);
		profile.specialWeapon = (tech != null) ? tech.tech_name : string.Empty;
		profile.numOfBattleTurn = (memberCount > 0) ? mons_tech.MonsterTech.GetRoundCount(member, memberCount) : 0;
		// The members that answer a call: those not down.
		profile.numOfBattleCall = 0;
		for (int i = 0; i < memberCount; i++)
		{
			user_monsteam.MONSTER_TEAM_MEMBER_INFO info = monsterTeam.GetTeamMateInfo(member[i]);
			if (info != null && !info.IsDead())
			{
				profile.numOfBattleCall++;
			}
		}
		profile.firstMonsterId = member[0];
		profile.secondMonsterId = member[1];
		profile.thirdMonsterId = member[2];
		return profile;
	}

	/// <summary>Writes the edited members (monster ids, 0 for an empty place) to the team.</summary>
	public void CreateMonsterTeam(int teamId, List<int> member)
	{
		CMonsterTeamData monsterTeam = dq_main.SaveData.MonsterTeam;
		for (int place = 0; place < user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM; place++)
		{
			monsterTeam.SetPartyMember(teamId, place, (place < member.Count) ? member[place] : 0);
		}
		foreach (StockMonsterProfile profile in _stockList)
		{
			SetBelongTeam(profile);
		}
	}

	/// <summary>The face sprite of a monster; empty for no monster (id 0 or less).</summary>
	public static string GetMonsterIconNameFromMonsterId(int monsterId)
	{
		if (monsterId <= 0)
		{
			return string.Empty;
		}
		return string.Format("_face_mons{0:D3}", monsterId);
	}

	/// <summary>
	/// Stats are the team-monster table values at the hero's level; a monster that is down has 0 hp,
	/// and the stored mp is capped by the maximum (a full heal stores 255).
	/// </summary>
	private StockMonsterProfile CreateProfile(int monsterId)
	{
		StockMonsterProfile profile = new StockMonsterProfile();
		profile.monsterId = monsterId;
		profile.name = lang_func.GetSystemHaikaiMonsName(monsterId) ?? string.Empty;
		profile.popularName = lang_func.GetSystemWordMonsterName(monsterId) ?? string.Empty;

		MONSTER_TEAM_INFO_EX ex = dq_battle_data.btlMonsterTeamInfoEx.GetBattleMonsterTeamInfoEx(monsterId);
		profile.tribeName = ((bool)ex ? MessageManager.GetCommonMsgBody(MSG_ID_LINEAGE + ex.GetType()) : null) ?? string.Empty;
		profile.groupName = mons_tech.MonsterTech.GetTeamCaption(new int[] { monsterId }, 1) ?? string.Empty;

		SetBelongTeam(profile);

		BTL_MONSTER_BASIC_STS sts = btl_monsterteam.GetMonsterTeamUnitParam(monsterId, new int[MONSTER_TECH_DATA.COMBI_BONUS_NUM], TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_FRIEND);
		if (sts != null)
		{
			user_monsteam.MONSTER_TEAM_MEMBER_INFO info = dq_main.SaveData.MonsterTeam.GetTeamMateInfo(monsterId);
			profile.hp = (info != null && info.IsDead()) ? 0 : sts.hp;
			profile.mp = (info != null) ? System.Math.Min(info.mp, sts.mp) : sts.mp;
			profile.attack = sts.power;
			profile.defence = sts.defence;
			profile.speed = sts.agility;
		}
		return profile;
	}

	/// <summary>
	/// The first team the monster is in, from the save data; a monster in no team gets the team
	/// count, so it sorts after the team members.
	/// </summary>
	private static void SetBelongTeam(StockMonsterProfile profile)
	{
		profile.teamId = user_monsteam.DEF_MONSTEAM_NUM;
		int[] member = new int[user_monsteam.DEF_MONSTEAM_PARTY_MEMNUM];
		for (int team = user_monsteam.DEF_MONSTEAM_NUM - 1; team >= 0; team--)
		{
			int memberCount = dq_main.SaveData.MonsterTeam.GetPartyInfo(team, member);
			if (System.Array.IndexOf(member, profile.monsterId, 0, memberCount) >= 0)
			{
				profile.teamId = team;
			}
		}
		profile.isBelongTeam = profile.teamId < user_monsteam.DEF_MONSTEAM_NUM;
	}

	/// <summary>The best battle-road rank won so far, "-" before any.</summary>
	private static string GetBattleLoadRankName()
	{
		string[] rankName = { "S", "A", "B", "C", "D", "E", "F", "G" };
		for (int rank = (int)mos_team_arange.BL_RANK.S; rank < (int)mos_team_arange.BL_RANK.NUM; rank++)
		{
			if (iBattleLoadReceptionUI.IsVictory((mos_team_arange.BL_RANK)rank))
			{
				return rankName[rank];
			}
		}
		return "-";
	}
}
