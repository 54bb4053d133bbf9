/// <summary>Helpers of the ability (skill) lists.</summary>
public static class AbilityUtility
{
	/// <summary>The list icon of an ability: the attack icon for damage, the special one for anything else (the sprites SkillUtility.GetIconName uses).</summary>
	public static string GetIconName(ACTION_EFFECT_E effect)
	{
		return effect == ACTION_EFFECT_E.DAMAGE ? "_iconSkill_attack" : "_iconSkill_spcial";
	}
}
