/// <summary>
/// Seven codes numbered from NOP at zero to SMPT at six.
/// </summary>
public enum ISDS
{
	NOP = 0,
	END,
	WAIT,
	BRA,
	CBRA,
	SMC,
	SMPT,
}
