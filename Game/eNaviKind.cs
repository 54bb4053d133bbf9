/// <summary>
/// Navigation kinds numbered from DOOR = 0 upward, ending with DEBUG at 14.
/// </summary>
public enum eNaviKind
{
	DOOR = 0,
	TARU,
	TSUBO,
	JYORO,
	TAKARA,
	LADDER_B,
	LADDER_T,
	TANSU,
	FUDA,
	NPC,
	NAGE,
	JNAGE,
	PUSH,
	TOPOEXTRA,
	DEBUG
};
