// Same numbering as VARIANT_DATA.TYPE, whose stored type CCalcStack.CalcToken switches on.
public enum AI_DATA_TYPE
{
	INT,
	FLOAT,
	OPERATOR,
	FUNCTION,
	SENTENCE,
}
