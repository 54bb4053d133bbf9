/// <summary>Bits of ACTION_DATA.tameBit: bit 1 lets tension raise the damage.</summary>
public static class MONSTER_TAME_BIT
{
	public const int DAMAGE_INC = 1 << 0;
}
