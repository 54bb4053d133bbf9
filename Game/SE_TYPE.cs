/// <summary>
/// How an SE entry plays: not at all, as a plain sample, through another port (EXTERN), or as a
/// sequence.
/// </summary>
public enum SE_TYPE
{
	NONE = 0,
	NORMAL,
	EXTERN,
	SEQ,
	SE_SEQ,
}
