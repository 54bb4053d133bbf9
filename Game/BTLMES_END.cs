// What the battle message list does when its last line is shown (CBtlMessage.CheckEnd).
public enum BTLMES_END
{
	LOOP,
	OUTPUT,
	BPMENU,
	MOSJOIN,
	MOSJOIN_YESNO,
}
