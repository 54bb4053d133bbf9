// Monster family bits of BTL_MONSTER_PARAM.series (METAL is bit 2: CBtlResultList tests series & 2).
[System.Flags]
public enum SERIES_FLAGS
{
	SLIME = 1 << 0,
	METAL = 1 << 1,
	DRAGON = 1 << 2,
	BEAST = 1 << 3,
	FLY = 1 << 4,
	MATERIAL = 1 << 5,
	ZOMBIE = 1 << 6,
	DEVIL = 1 << 7,
}
