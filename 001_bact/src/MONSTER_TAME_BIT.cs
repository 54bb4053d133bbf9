// Bit flags: the callers test them with &.
[System.Flags]
public enum MONSTER_TAME_BIT
{
	DAMAGE_INC = 1 << 0,
}
