/// <summary>
/// Holds the monster-team constants (three members, three tech uses, six combination-bonus slots
/// split five type-1 and one type-2, with their bonus codes) and the one shared CMonsterTech
/// created in the static constructor.
/// </summary>
public static class mons_tech
{
	public const int TM_MEMBERS_NUM = 3;
	public const int TM_TECH_TIMES = 3;
	public const int TM_COMBIBONUS_T1_COUNT = 5;
	public const int TM_COMBIBONUS_T2_COUNT = 1;
	public const int TM_COMBIBONUS_COUNT = 6;
	public const int TM_COMBIBONUS_T1_NONE = 0;
	public const int TM_COMBIBONUS_T1_ADD_15 = 1;
	public const int TM_COMBIBONUS_T1_ADD_30 = 2;
	public const int TM_COMBIBONUS_T1_DOUBLEUP = 3;
	public const int TM_COMBIBONUS_T2_NONE = 0;
	public const int TM_COMBIBONUS_T2_ADD_1 = 1;
	public const int team_member_max = 3;
	public const int team_tech_times_max = 3;

	public  static CMonsterTech	MonsterTech;

	static mons_tech()
	{
		MonsterTech = new CMonsterTech();
	}
}
