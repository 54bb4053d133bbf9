/// <summary>Damage kinds of ACTION_DATA.damageType: above NORMAL a damage entry is magical.</summary>
public static class DAMAGE_TYPE
{
	public const ACTION_DAMAGE_E NORMAL = ACTION_DAMAGE_E.NONE;
}
