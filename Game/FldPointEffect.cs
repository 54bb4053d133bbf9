/*
 * Point effect enums for sound, light, effect type, function status bits and animation settings.
 * FUNC_ST is a flag set with bits 0 to 8, so several states OR together.
 */
using UnityEngine;
using System;

#region ENUM_FP_TYPE;
public enum FP_SND{
	POINT,
	LINE,
	NUM
}

public enum FP_LTYPE{
	PARA = 0,
	AMB  = 1,
	POINT= 2,
	AMB_ADD = 3,
	DEC = 4,
	NUM
};

public enum FP_TYPE{
	NOT,
	START,
	/// <summary>
	/// EFFECT shares the value 1 with START, so both names compare equal.
	/// </summary>
	EFFECT = START,
	FIRE,
	FLARE,
	LIGHT,
	ANIME,
	EVENT,
	INVENT,
	SOUND,
	POS,
	BLUR,
	EXTEND,
	/// <summary>
	/// PLACE shares 11 with EXTEND; RND_PLACE is 12 and NUM is 13.
	/// </summary>
	PLACE = EXTEND,
	RND_PLACE,
	NUM
};
#endregion ENUM_FP_TYPE

[Flags]
public enum FUNC_ST
{
	DISABLE 	= 0,
	ENABLE		=(1<<0),
	FIRE_EFF	=(1<<1),
	FIRE		=(1<<2),
	FLARE		=(1<<3),
	EFFECT		=(1<<4),
	LIGHT		=(1<<5),
	P_LIGHT		=(1<<6),
	SOUND		=(1<<7),
	EVENT		=(1<<8)
}

public enum FP_AMOVE{
	/// <summary>
	/// This starts at 1, so LIMIT is 11 and NUM equals 12, one more than the number of moves.
	/// </summary>
	ADD		=1,
	ADD_END,
	ADD_REP,
	ADD_RET,
	ADD_RET_END,
	LOOK_AT,
	GAUSS,
	CLOCK_LONG,
	CLOCK_SHORT,
	TIME_CHG,
	LIMIT,
	NUM
};

public enum FP_ADIFF{
	FLAT,
	GAUSS,
	PN_GAUSS,
	_1_F,
	PN_1_F,
	NUM
};

public enum FP_ATYPE{
	NOT,
	MOVE,
	ROT,
	SCALE,
	AMBIENT,
	ALPHA,
	NUM
};

public enum FP_LATYPE{
	NOT = 0,
	RAND = 1,
	RET = 2,
	REP = 3
}
