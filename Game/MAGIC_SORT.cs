/// <summary>
/// Byte-sized magic sort and type enums. Each NUM member counts the real entries: 24 for sorts and
/// 16 for types.
/// </summary>
public enum MAGIC_SORT : byte
{
	P100 = 0,
	NONE = P100,	// damage calc: sort 0 (always 100%) has no resistance to look up
	MERA,
	GIRA,
	EO,
	BAGI,
	DEIN,
	HYADO,
	MANUSA,
	RARIHO,
	ZAKI,
	MAHOTORA,
	MAHOTON,
	MEDAPANI,
	RUKANI,
	BOMIOS,
	POISON,
	SKIPTURN,
	ODORIFUUJI,
	FLAME,
	BLIZZARD,
	KNOCK,
	PARALYSIS,
	ARMY,
	MOSYASU,
	NUM,
}

/// <summary>
/// Letters run from A to P in order, each tagged digital or analog.
/// </summary>
public enum MAGIC_TYPE : byte
{
	A_DIGITAL = 0,
	B_DIGITAL,
	C_DIGITAL,
	D_ANALOG,
	E_ANALOG,
	F_ANALOG,
	G_ANALOG,
	H_DIGITAL,
	I_ANALOG,
	J_DIGITAL,
	K_DIGITAL,
	L_DIGITAL,
	M_DIGITAL,
	N_DIGITAL,
	O_DIGITAL,
	P_DIGITAL,
	NUM,
}
