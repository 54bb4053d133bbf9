// Piece of dq_battle: kept apart so the battle core builds even while this manager does not.
public static partial class dq_battle
{
	public static CDQStatusEffectManager StatusInfoEffectMan = new CDQStatusEffectManager();
	public static CDQShtAuraEffectManager ShtAuraEffectMan = new CDQShtAuraEffectManager();
}
