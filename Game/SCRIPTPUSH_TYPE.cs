/// <summary>
/// Operand a of _PUSH (what b holds) and of _CMP (which comparison).
/// </summary>
public enum SCRIPTPUSH_TYPE
{
	CONST = 0,
	CONSTF,
	STRING,
	EQEQ,
	NOTEQ,
	LT,
	LE,
	GT,
	GE,
}
