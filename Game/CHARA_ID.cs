/// <summary>
/// The party's unit ids (dq_dat_def.DQ_UNIT_ID_*), which are also their scene character slots.
/// </summary>
public enum CHARA_ID
{
	PLAYER = dq_dat_def.DQ_UNIT_ID_PLAYER,
	YANGASU = dq_dat_def.DQ_UNIT_ID_YANGASU,
	ZESICA = dq_dat_def.DQ_UNIT_ID_ZESICA,
	KUKURU = dq_dat_def.DQ_UNIT_ID_KUKURU,
	TORODE = dq_dat_def.DQ_UNIT_ID_TORODE,
}
