/// <summary>
/// Seven values from NONE (0) to SKIN (6), in declared order.
/// </summary>
public enum BTL_TMP_OBJ_TYPE
{
	NONE,
	CAM,
	CHARA,
	MOT,
	MOTINFO,
	SE,
	SKIN,
}
