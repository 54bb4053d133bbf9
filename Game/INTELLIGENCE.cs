public enum INTELLIGENCE
{
	/// <summary>
	/// NOTUSE marks an unused intelligence level.
	/// </summary>
	FOOL = 0,
	MAN,
	GOD,
	NOTUSE,
	// Decides its action only when its turn comes (CMonsterAI skips it when the round is planned).
	ALREADY,
};
