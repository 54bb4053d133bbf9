/// <summary>
/// Operand b of _LOAD / _ADDR: where the variable lives and whether it is read as a float.
/// </summary>
public enum SCRIPTVAR_TYPE
{
	VARTYPE_VAR = 0,
	VARTYPE_GVAR,
	VARTYPE_ARRAY,
	VARTYPE_REFER,
	VARTYPE_FVAR,
	VARTYPE_GFVAR,
	VARTYPE_FARRAY,
	VARTYPE_FREFER,
}
