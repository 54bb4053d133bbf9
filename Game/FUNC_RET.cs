/// <summary>Return codes of the sequence functions: go on, or the sequence is over.</summary>
public static class FUNC_RET
{
	public const int RET_SEQCONTINUE = 0;
	public const int RET_SEQEND = 1;
}
