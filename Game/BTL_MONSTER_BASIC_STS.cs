/// <summary>Battle stats of a team monster at a level (CMonsterTeamInfoEx.GetStsParam).</summary>
public class BTL_MONSTER_BASIC_STS : CppClass
{
	public short level;
	public int hp;
	public short mp;
	public short agility;
	public int power;
	public int defence;
}
