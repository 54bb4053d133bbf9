/*
 * Bit flags for view stages; ALL is 0x00FF, which sets all of the low eight bits.
 */
using System;

[Flags]
public enum EVVIEW
{
	BOOT	= 0x0001,
	SNDCHK	= 0x0002,
	SVBGM_CLEAR = 0x0004,
	ALL		= 0x00FF,
}
