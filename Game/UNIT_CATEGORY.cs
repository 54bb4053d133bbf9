// Kind of unit by unit id ranges (btl_chrinfo.get_unit_category).
public enum UNIT_CATEGORY
{
	UNKNOWN,
	MONSTER,
	MONSTER_EX,
	ANIMAL,
	SPECIAL,
	NPC,
	HERO,
}
