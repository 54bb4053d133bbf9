// Bit flags: the callers test them with &.
[System.Flags]
public enum MODE_BIT
{
	ABSOLUTE_DMGRND_MODE = 1 << 0,
	OTONARI_NO_JIJII_ANIM = 1 << 1,
}
