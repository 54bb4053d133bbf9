public enum INTELLIGENCE
{
	/// <summary>
	/// NOTUSE marks an unused intelligence level.
	/// </summary>
	FOOL = 0,
	MAN,
	GOD,
	NOTUSE,
};
