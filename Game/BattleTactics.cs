// Tactics shown in the battle menu, numbered from 1 in PLAYER_AI_TYPE's order with "follow orders"
// last (MsgUtility reads description 61606 + value - 1); NONE is 0.
public enum BattleTactics
{
	NONE,
	GanganIkouze,
	TensionTamero,
	InochiDaijini,
	BatchiriGanbare,
	JyumonTukauna,
	MeireiSasero,
}
