public enum BattleTactics
{
	NONE,
	BatchiriGanbare,
	GanganIkouze,
	InochiDaijini,
	JyumonTukauna,
	MeireiSasero,
	TensionTamero,
}
