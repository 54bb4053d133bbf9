// Condition command of the battle script (BtlIfCode.if_code); NONE is no command.
public enum BTLIF
{
	NONE,
}
