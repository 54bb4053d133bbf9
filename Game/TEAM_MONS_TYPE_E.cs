// Whose monster team a unit comes from.
public enum TEAM_MONS_TYPE_E
{
	TEAM_MONS_TYPE_ENEMY,
	TEAM_MONS_TYPE_FRIEND,
}
