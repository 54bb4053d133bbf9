// How CBattleCharaMan.GetFreeSubIDForMonster picks a sub id.
public enum SUBID_CONTROL_MODE_E
{
	SUBID_CONTROL_MODE_NORMAL,
}
