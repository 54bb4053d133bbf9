/// <summary>
/// Two-way flag: ON is zero and OFF is one.
/// </summary>
public enum INTRO_CHK {
	INTRO_CHK_ON	= 0,
	INTRO_CHK_OFF,
};
