// NONE is 0: CCalcStack.SentenceCheck treats any mode above 0 as an open block.
public enum AI_DATA_SENTENCE
{
	NONE,
	PARTY,
	ENEMY,
	ACTOR,
	TARGET,
}
