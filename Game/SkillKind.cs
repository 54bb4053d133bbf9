/// <summary>
/// The first skill line of a party member (by unit: 0 sword, 1 axe, 2 dirk, 3 sword).
/// </summary>
public enum SkillKind
{
	None = 0,
	Sword,
	Ax,
	Dirk,
	Sword2,
}
