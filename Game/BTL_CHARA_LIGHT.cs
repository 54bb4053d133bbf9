// Light put on a unit: none (by tension), the curse light, the high-tension aura.
public enum BTL_CHARA_LIGHT
{
	NONE,
	CURSE,
	SHT,
}
