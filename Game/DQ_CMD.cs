/// <summary>
/// Which command screen the menu driver runs (dq_menu.menu_info.mode); scripts pass it as a
/// number. Each value is the slot of its key handler in dq_menu's key table (dqkeytbl), which
/// DQCommandKey indexes by the mode; the modes whose slot is null have no key handler.
/// </summary>
public enum DQ_CMD
{
	DQ_CMD_FIELD = 0,
	DQ_CMD_BATTLE = 1,
	DQ_CMD_AREA_MAP = 2,
	DQ_CMD_WORLD_MAP = 3,
	DQ_CMD_SHOP = 4,
	DQ_CMD_SHOP2 = 5,
	DQ_CMD_OFF = 6,
	DQ_CMD_RENKIN_GAMA = 8,
	DQ_CMD_INN = 9,
	DQ_CMD_CHURCH = 10,
	DQ_CMD_BPCTRL = 11,
	DQ_CMD_INN_1 = 12,
	DQ_CMD_INN_2 = 13,
	CASINO_SLOT = 14,
	CASINO_ROULETTE = 15,
	CASINO_BINGO = 16,
	DQ_CMD_BANK = 19,
	DQ_CMD_CASINO_COIN = 20,
	DQ_CMD_CASINO_SHOP = 21,
	DQ_CMD_MEDAL_QUEEN = 22,
	DQ_CMD_WORLD_MAP_EVENT = 23,
	DQ_CMD_DEBUGMENU = 24,
	DQ_CMD_FUSION_ITEMSHOP = 25,
	DQ_CMD_MONS_JOIN = 26,
	DQ_CMD_NAMEREGI = 28,
	DQ_CMD_KAKUTOUJYO = 29,
	DQ_CMD_ENDING_SAVE = 30,
	DQ_CMD_SKILLSHOP = 31,
	DQ_CMD_SENREKI_BOOT = 32,
	DQ_CMD_PARTYTALK_DISABLE = 33,
	DQ_CMD_OPENING_CONFIG = 34,
}
