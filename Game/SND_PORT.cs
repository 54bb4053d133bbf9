/// <summary>
/// Sound ports (index of snd_mngr's port tables, 16 of them). The order follows the port
/// settings in snd_mngr.sndMngrSetting: RV and BGM are the two ports outside the fixed-region
/// priority list, port 11 is the BGM2 that shares BGM's memory, and ports 2 and 12 (ENV, ENV2)
/// get the same region size. SE is the system SE port. Negative values name no port (NONE) or
/// every port (ALL).
/// </summary>
public enum SND_PORT
{
	ALL = -2,
	NONE = -1,
	RV = 0,
	BASE,
	ENV,
	CHARA,
	EVENT,
	FG,
	ENEMY,
	OB,
	SP,
	SYS,
	BGM,
	BGM2,
	ENV2,
	SPCH,
	SVE,
	SVJ,
	MAX,
	SE = SYS,
}
