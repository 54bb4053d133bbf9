/// <summary>
/// Battle-data setup steps, mostly load and build pairs, with END at -1 below INIT at zero.
/// </summary>
public enum INIT_BTLDATA {
	END = -1,
	INIT = 0,
	WEAPON_LOAD,
	WEAPON_BUILD,
	CMD_LOAD,
	CMD_BUILD,
	MONS_LOAD,
	MONS_BUILD,
	PCMOT_BUILD,
	DEFMOT_LOAD,
	DEFMOT_BUILD,
	SPLMHO_LOAD,
	SPLMHO_BUILD,
	BTLEFF_LOAD,
	BTLEFF_BUILD,
	E201_B_MSG_LOAD,
	E201_B_MSG_BUILD,
	EFFECT_BUILD_WAIT,
}
