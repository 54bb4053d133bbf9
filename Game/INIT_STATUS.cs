/// <summary>
/// Starting-status kinds, plus a four-step rate scale from P0 to P100.
/// </summary>
public enum INIT_STATUS {
	NONE	= 0,
	SLEEP,
	MAHOKANTA,
	TENSION_LEVEL_1,
	TENSION_LEVEL_2
}

public enum INIT_STATUS_RATE {
	P0	= 0,
	P50,
	P75,
	P100
}
