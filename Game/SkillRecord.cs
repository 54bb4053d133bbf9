/// <summary>A party member's skill points while they are given out: the points left (original, before, after) and one record per skill kind.</summary>
public class SkillRecord
{
	/// <summary>Skill kinds a party member has (DQ_PERSON_STATUS_PARAM.skill_point).</summary>
	public const int SKILL_KIND_NUM = 6;

	public int originalSkillPoint;
	public int beforeSkillPoint;
	public int afterSkillPoint;
	public SkillKindRecord[] records = new SkillKindRecord[SKILL_KIND_NUM];

	public SkillRecord()
	{
		for (int i = 0; i < SKILL_KIND_NUM; i++) {
			records[i] = new SkillKindRecord();
		}
	}
}
