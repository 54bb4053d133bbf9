// The command the battle menu decided on.
public enum DQ_BATTLE_ACT
{
	DQ_BATTLE_ACT_MAGIC,
	DQ_BATTLE_ACT_SKILL,
}
