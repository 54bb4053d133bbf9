/*
 * Two flag enums with one bit per member, so their values can be ORed together.
 */
using System;

[System.FlagsAttribute]
public enum MC_HIT {
	PX = 1,
	NX = 2,
	PZ = 4,
	NZ = 8,
};

[System.FlagsAttribute]
public enum MDS_TBIT {
	COL = 1,
	CAM = 2,
	CHR = 4,
	COLMIX = 8,
	SHADOW = 16,
};
