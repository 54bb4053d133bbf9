/// <summary>One skill kind of a party member while skill points are given out: its points at the start, before and after this change, and its level.</summary>
public class SkillKindRecord
{
	public string name;
	public SKILL_INDEX_ID skillId;
	public int originalPoint;
	public int beforePoint;
	public int afterPoint;
	public int beforeSkillLv;
	public bool isMax;
}
