/// <summary>
/// Navigation object categories numbered 0 to 4, from MAPEVENT through PUSH.
/// </summary>
public enum eNaviObj{
	MAPEVENT = 0,
	MAPPARTS,
	NPC,
	SHOP,
	PUSH
};
