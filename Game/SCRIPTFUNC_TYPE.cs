/// <summary>
/// Instruction codes of the event-script VM (ScriptCmd reads them as ints from the compiled
/// script; RunScript.Execute dispatches on them). _END closes each function's code.
/// </summary>
public enum SCRIPTFUNC_TYPE
{
	_END = 0,
	_LABEL,
	_LOAD,
	_ADDR,
	_ASGN,
	_PUSH,
	_POP,
	_JMP,
	_TJMP,
	_FJMP,
	_CMP,
	_ADD,
	_SUB,
	_MUL,
	_DIV,
	_MOD,
	_AND_,
	_OR,
	_INVT,
	_SIN,
	_COS,
	_NOT,
	_ITOF,
	_FTOI,
	_PRNT,
	_EXT,
	_EXIT,
	_CALL,
	_RET,
	_SUSPEND,
	_SKIP_POINT,
}
