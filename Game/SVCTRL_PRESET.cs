/// <summary>
/// セーブデータ操作のプリセット (savedata.SaveDataCtrl)
/// Scripts pass the number; LVSET_P1 to LVSET_P4 must stay consecutive, one above their party slot.
/// </summary>
public enum SVCTRL_PRESET
{
	BEGIN,
	LVSET_P1,
	LVSET_P2,
	LVSET_P3,
	LVSET_P4,
	LVSET_P3_LEAVE_1,
	LVSET_P1_LAST,
}
