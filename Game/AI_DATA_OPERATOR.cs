// Numbered as CCalcStack.CallCalcFunc's table: slot 0 is the dummy, NOT and PERCENT the unary ones at the end.
public enum AI_DATA_OPERATOR
{
	DUMMY,
	ADD,
	SUB,
	MUL,
	DIV,
	AND,
	OR,
	XOR,
	LESSEQ,
	LESS,
	MOREEQ,
	MORE,
	EQ,
	NOT,
	PERCENT,
}
