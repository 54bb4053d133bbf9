// Where battle messages are used: a normal battle, the arena/road (BTL), any battle or the field.
public enum BTLMES_MODE
{
	NORMAL,
	BTL,
	BATTLE,
	FIELD,
}
