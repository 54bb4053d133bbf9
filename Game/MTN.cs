/*
 * Bit flags that can be combined with |; PLAY is zero, so it means that no other flag is set.
 */
using System;

[Flags]
public enum MTN
{
	PLAY = 0,
	STOP = 1,
	NO_LOOP = 2,
	NO_INT = 4,
	CONT = 8,
	REVERSE = 4096
}
