public enum DAMAGE_TYPE
{
	NORMAL,
}
