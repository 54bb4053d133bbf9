/// <summary>
/// Holds only public int constants, grouped by name prefix, with no state and no methods. Most
/// groups are short runs of consecutive small numbers, but each group counts in its own number
/// space, so one value recurs across groups: 13 is BP_SVBITFLG_NO_TORODE_TALK_COM,
/// BP_SVSHTFLG_BOOT_SENREKI, BP_BIGFLG_E24E27, BP_CLEAR_DIST and BP_SC_TESION_CHILD at once. A bare
/// int therefore identifies nothing without knowing which group the receiving code expects. Being
/// const, every value is compiled into the code that reads it, so changing one means rebuilding
/// that code too.
/// </summary>
public static class senreki_def
{
	/// <summary>
	/// Four ids, 0 to 3. The *_LV and *_DEAD constants under BP_SVSHT_FLG_CLEAR_ list the same
	/// people in this order, so base plus id lines up: 60 + USERID_KUKURU (3) = 63,
	/// BP_SVSHT_FLG_CLEAR_KUKURU_LV; 83 + USERID_ZESICA (2) = 85, BP_SVSHT_FLG_CLEAR_ZESICA_DEAD.
	/// </summary>
	public const int USERID_PLAYER = 0;
	public const int USERID_YANGAS = 1;
	public const int USERID_ZESICA = 2;
	public const int USERID_KUKURU = 3;
	/// <summary>
	/// Five slot numbers, 0 to 4, with no gaps, so a five-element array indexed by them has one
	/// element per slot.
	/// </summary>
	public const int EQUIP_ITEM_WEAPON_DEF = 0;
	public const int EQUIP_ITEM_DRESS_DEF = 1;
	public const int EQUIP_ITEM_SHIELD_DEF = 2;
	public const int EQUIP_ITEM_HAT_DEF = 3;
	public const int EQUIP_ITEM_ACCES_DEF = 4;
	/// <summary>
	/// These numbers are sparse and not in value order (13 comes before 12); no constant in this
	/// class takes 14 to 35, 42 to 43 or 57 to 59 in this group.
	/// </summary>
	public const int BP_SVBITFLG_NO_TORODE_TALK_COM = 13;
	public const int BP_SVBITFLG_NO_SUPER_HIGHTENSION = 12;
	public const int BP_SVBITFLG_NO_BOSS_D03 = 36;
	public const int BP_SVBITFLG_NO_BOSS_X03_0 = 37;
	public const int BP_SVBITFLG_NO_BOSS_X03_1 = 38;
	public const int BP_SVBITFLG_NO_BOSS_D07 = 39;
	public const int BP_SVBITFLG_NO_BOSS_GEMON = 40;
	public const int BP_SVBITFLG_NO_BOSS_S08 = 41;
	public const int BP_SVBITFLG_NO_DIST_1 = 44;
	public const int BP_SVBITFLG_NO_DIST_2 = 45;
	public const int BP_SVBITFLG_NO_DIST_3 = 46;
	public const int BP_SVBITFLG_NO_DIST_4 = 47;
	public const int BP_SVBITFLG_NO_DIST_5 = 48;
	public const int BP_SVBITFLG_NO_DIST_6 = 49;
	public const int BP_SVBITFLG_NO_CMP_RECIPE = 50;
	public const int BP_SVBITFLG_NO_CMP_MONSTER = 51;
	public const int BP_SVBITFLG_NO_CMP_ITEM = 52;
	public const int BP_SVBITFLG_NO_KILL_RYUJIN = 53;
	public const int BP_SVBITFLG_NO_ZESICA_BANYCHK = 54;
	public const int BP_SVBITFLG_NO_ZESICA_BANY = 55;
	public const int BP_SVBITFLG_NO_ZESICA_BISCHE = 56;
	public const int BP_SVBITFLG_NO_DORUMAGESU = 60;
	public const int BP_SVBITFLG_NO_KATSUAGE = 61;
	public const int BP_SVBITFLG_NO_ODOKASHI_FAIL = 62;
	/// <summary>
	/// A separate run from the BP_SVBITFLG_ group: BOOT_SENREKI is 13 here just as TORODE_TALK_COM
	/// is 13 there, so only the prefix keeps them apart.
	/// </summary>
	public const int BP_SVSHTFLG_BOOT_SENREKI = 13;
	public const int BP_SVSHTFLG_SMALLMEDAL_AZUKE = 14;
	public const int BP_SVSHTFLG_TOPO_CHEEZE = 29;
	public const int BP_SVSHTFLG_PTALK_CNT = 30;
	public const int BP_SVSHTFLG_DRINK_IZUMI = 31;
	public const int BP_SVSHTFLG_PAHUPAHU = 32;
	public const int BP_SVSHTFLG_RYUJIN_0_TURN = 35;
	public const int BP_SVSHTFLG_RYUJIN_0_WEAPON = 36;
	public const int BP_SVSHTFLG_RYUJIN_1_TURN = 37;
	public const int BP_SVSHTFLG_RYUJIN_1_WEAPON = 38;
	public const int BP_SVSHTFLG_RAPUSONOE_WEAPON = 39;
	/// <summary>
	/// Two adjacent values, 590 and 591, far above every other constant in the class, whose next
	/// highest is 86.
	/// </summary>
	public const int BP_SCNBITFLG_RYUJIN_WINONCE = 590;
	public const int BP_SCNBITFLG_RYUJIN_WIN_CMP = 591;
	/// <summary>
	/// Values are all odd: 3, 5, 7, 7, then 13 through 25 in steps of 2.
	/// </summary>
	public const int BP_BIGFLG_A05 = 3;
	public const int BP_BIGFLG_B07B09 = 5;
	public const int BP_BIGFLG_B14 = 7;
	public const int BP_BIGFLG_C19 = 7;
	public const int BP_BIGFLG_E24E27 = 13;
	public const int BP_BIGFLG_F29F32 = 15;
	public const int BP_BIGFLG_G34H50 = 17;
	public const int BP_BIGFLG_K53 = 19;
	public const int BP_BIGFLG_L60 = 21;
	public const int BP_BIGFLG_M65M67 = 23;
	public const int BP_BIGFLG_N72N74 = 25;
	/// <summary>
	/// The SHT_ names run 0 to 26 without gaps; after SHT_C19_ESCAPE at 9 the run resumes at 10
	/// with SHT_C19_OIHARAI.
	/// </summary>
	public const int BP_SVBTLFLG_SHT_B14_ESCAPE = 0;
	public const int BP_SVBTLFLG_SHT_B14_ZENMETU = 1;
	public const int BP_SVBTLFLG_SHT_B0709_OIHARAINIGE = 2;
	public const int BP_SVBTLFLG_SHT_B0709_ESCAPE = 3;
	public const int BP_SVBTLFLG_SHT_B0709_ZENMETU = 4;
	public const int BP_SVBTLFLG_SHT_A05_OIHARAINIGE = 5;
	public const int BP_SVBTLFLG_SHT_A05_ESCAPE = 6;
	public const int BP_SVBTLFLG_SHT_A05_ZENMETU = 7;
	public const int BP_SVBTLFLG_SHT_C19_ZENMETSU = 8;
	public const int BP_SVBTLFLG_SHT_C19_ESCAPE = 9;
	/// <summary>
	/// Counted apart from the SHT_ run around it, so its 0 coincides with
	/// BP_SVBTLFLG_SHT_B14_ESCAPE.
	/// </summary>
	public const int BP_SVBTLFLG_INT_C19_PLAYTIME = 0;
	public const int BP_SVBTLFLG_SHT_C19_OIHARAI = 10;
	public const int BP_SVBTLFLG_SHT_E24E27_OIHARAI = 11;
	public const int BP_SVBTLFLG_SHT_E24E27_ESCAPE = 12;
	public const int BP_SVBTLFLG_SHT_E24E27_ZENMETSU = 13;
	public const int BP_SVBTLFLG_SHT_E24E27_ENCOUNT = 14;
	public const int BP_SVBTLFLG_SHT_F29F32_ZENMETSU = 15;
	public const int BP_SVBTLFLG_SHT_F29F32_OIHARAI = 16;
	public const int BP_SVBTLFLG_SHT_G34H50_ZENMETSU = 17;
	public const int BP_SVBTLFLG_SHT_G34H50_OIHARAI = 18;
	public const int BP_SVBTLFLG_SHT_K53_ZENMETSU = 19;
	public const int BP_SVBTLFLG_SHT_K53_OIHARAI = 20;
	public const int BP_SVBTLFLG_SHT_L60_ZENMETSU = 21;
	public const int BP_SVBTLFLG_SHT_L60_OIHARAI = 22;
	public const int BP_SVBTLFLG_SHT_M65M67_OIHARAI = 23;
	public const int BP_SVBTLFLG_SHT_M65M67_ZENMETU = 24;
	public const int BP_SVBTLFLG_SHT_N72P74_OIHARAI = 25;
	public const int BP_SVBTLFLG_SHT_N72P74_ZENMETU = 26;
	/// <summary>
	/// BP_CLEAR_ values restart several times: 5 to 14, then 0 to 4, then 5 to 9, then 0 to 1, so
	/// BP_CLEAR_GOLD and BP_CLEAR_TENSION_CHILD are both 5.
	/// </summary>
	public const int BP_CLEAR_GOLD = 5;
	public const int BP_CLEAR_BANK = 6;
	public const int BP_CLEAR_METAL_EXP = 7;
	public const int BP_CLEAR_USER_EXP = 8;
	public const int BP_CLEAR_CASINOCOIN = 9;
	public const int BP_CLEAR_CLEARTIME = 10;
	public const int BP_CLEAR_ESCAPE_DEADNON = 11;
	public const int BP_CLEAR_BTLNUM = 12;
	public const int BP_CLEAR_DIST = 13;
	public const int BP_CLEAR_KILL_NUM = 14;
	/// <summary>
	/// These five fill 0 to 4, the range left below BP_CLEAR_GOLD's 5 in the run above.
	/// </summary>
	public const int BP_CLEAR_ESCAPE_NUM_DUMMY = 0;
	public const int BP_CLEAR_LOSE_NUM_DUMMY = 1;
	public const int BP_CLEAR_OIHARAI_DUMMY = 2;
	public const int BP_CLEAR_VICTORY_NUM_DUMMY = 3;
	public const int BP_CLEAR_GET_GOLD_DUMMY = 4;
	public const int BP_CLEAR_TENSION_CHILD = 5;
	public const int BP_CLEAR_TENSION_SUKA = 6;
	public const int BP_CLEAR_MAX_DAMAGE = 7;
	public const int BP_CLEAR_MONS_ID = 8;
	public const int BP_CLEAR_RAPU_NO_WEAPON = 9;
	public const int BP_CLEAR_FIRST_ATTACK_TOUCH = 0;
	public const int BP_CLEAR_KAISHIN_TOUCH = 1;
	/// <summary>
	/// Runs 60 to 86 with 82 unassigned; the *_LV block at 60 to 63 and the *_DEAD block at 83 to
	/// 86 each follow the USERID_ order.
	/// </summary>
	public const int BP_SVSHT_FLG_CLEAR_USER_LV = 60;
	public const int BP_SVSHT_FLG_CLEAR_YANGAS_LV = 61;
	public const int BP_SVSHT_FLG_CLEAR_ZESICA_LV = 62;
	public const int BP_SVSHT_FLG_CLEAR_KUKURU_LV = 63;
	public const int BP_SVSHT_FLG_CLEAR_MAXHP = 64;
	public const int BP_SVSHT_FLG_CLEAR_ESCAPE_NUM = 65;
	public const int BP_SVSHT_FLG_CLEAR_LOSE_NUM = 66;
	public const int BP_SVSHT_FLG_CLEAR_DIST = 67;
	public const int BP_SVSHT_FLG_CLEAR_OIHARAI = 68;
	public const int BP_SVSHT_FLG_CLEAR_TENSION_CHILD = 69;
	public const int BP_SVSHT_FLG_CLEAR_TENSION_PEFORMANCE = 70;
	public const int BP_SVSHT_FLG_CLEAR_KILL_NUM = 71;
	public const int BP_SVSHT_FLG_CLEAR_PLAYTIME = 72;
	public const int BP_SVSHT_FLG_CLEAR_RENKIN_NUM = 73;
	public const int BP_SVSHT_FLG_CLEAR_TENSION_SUKA = 74;
	public const int BP_SVSHT_FLG_CLEAR_SMALLMEDAL = 75;
	public const int BP_SVSHT_FLG_CLEAR_ITEM_NUM = 76;
	public const int BP_SVSHT_FLG_CLEAR_TOPO_CHEEZE = 77;
	public const int BP_SVSHT_FLG_CLEAR_NAKAMA_TALK = 78;
	public const int BP_SVSHT_FLG_CLEAR_SMALLMEDAL_AZUKE = 79;
	public const int BP_SVSHT_FLG_CLEAR_PAHUPAHU = 80;
	public const int BP_SVSHT_FLG_CLEAR_DRINK_IZUMI = 81;
	public const int BP_SVSHT_FLG_CLEAR_USER_DEAD = 83;
	public const int BP_SVSHT_FLG_CLEAR_YANGAS_DEAD = 84;
	public const int BP_SVSHT_FLG_CLEAR_ZESICA_DEAD = 85;
	public const int BP_SVSHT_FLG_CLEAR_KUKURU_DEAD = 86;
	/// <summary>
	/// Ten consecutive values, 0 to 9.
	/// </summary>
	public const int BP_PSN_HPMP_NOW = 0;
	public const int BP_PSN_HPMP_MAX = 1;
	public const int BP_PSN_LV = 2;
	public const int BP_PSN_DEAD = 3;
	public const int BP_PSN_PARTYOREDER = 4;
	public const int BP_PSN_STATUS = 5;
	public const int BP_PSN_EXP = 6;
	public const int BP_PSN_STATUS_2 = 7;
	public const int BP_PSN_EQUIP = 8;
	public const int BP_PSN_EXIST = 9;
	/// <summary>
	/// Twenty-one consecutive values, 0 to 20, with no gaps.
	/// </summary>
	public const int BP_SC_BOOTSENREKI = 0;
	public const int BP_SC_PLAYTIME = 1;
	public const int BP_SC_BTLNUM = 2;
	public const int BP_SC_ESCAPE = 3;
	public const int BP_SC_VICTORY = 4;
	public const int BP_SC_ZENMETSU = 5;
	public const int BP_SC_ODOKASHI = 6;
	public const int BP_SC_NOWGOLD = 7;
	public const int BP_SC_ODOKASHI_NIGE_NUM = 8;
	public const int BP_SC_ODOKASHI_SUKUMI_NUM = 9;
	public const int BP_SC_ODOKASHI_BTL_NUM = 10;
	public const int BP_SC_KILL_NUM = 11;
	public const int BP_SC_ESCAPE_NOTDEAD = 12;
	public const int BP_SC_TESION_CHILD = 13;
	public const int BP_SC_TESION_MOTHER = 14;
	public const int BP_SC_TESION_RATE = 15;
	public const int BP_SC_TESION_SUKA = 16;
	public const int BP_SC_METAL_EXP = 17;
	public const int BP_SC_BANK_MONEY = 18;
	public const int BP_SC_WALK_DIST = 19;
	public const int BP_SC_MUHANNO_NUM = 20;
	public const int BP_MAP_NO = 0;
	public const int BP_MAP_BTLBOOT = 1;
	public const int BP_MAP_CHKMAP = 2;
	/// <summary>
	/// BP_MESID_ and BP_SVFLG_ both use SET = 0 and GET = 1, so the two pairs have equal values.
	/// </summary>
	public const int BP_MESID_SET = 0;
	public const int BP_MESID_GET = 1;
	public const int BP_MESETC_VALUE = 0;
	public const int BP_MESETC_ITEM = 1;
	public const int BP_MESETC_CHARA = 2;
	public const int BP_SVFLG_SET = 0;
	public const int BP_SVFLG_GET = 1;
	/// <summary>
	/// BP_SVFLG_TYPEBIT through BP_SVBTL_DMY_TYPEINT form one run, 0 to 4, across two prefixes, so
	/// none of these five share a value.
	/// </summary>
	public const int BP_SVFLG_TYPEBIT = 0;
	public const int BP_SVFLG_TYPESHT = 1;
	public const int BP_SVBTL_TYPEINT = 2;
	public const int BP_SVBTL_TYPESHT = 3;
	public const int BP_SVBTL_DMY_TYPEINT = 4;
	/// <summary>
	/// BIT = 0 and SHT = 1, the same order as BP_SVFLG_TYPEBIT and BP_SVFLG_TYPESHT.
	/// </summary>
	public const int BP_SCNFLG_BIT = 0;
	public const int BP_SCNFLG_SHT = 1;
	/// <summary>
	/// Thirteen consecutive values, 0 to 12.
	/// </summary>
	public const int BP_ETC_ITEMCNT = 0;
	public const int BP_ETC_TORODE_OFF = 1;
	public const int BP_ETC_GETBIGFLG = 2;
	public const int BP_ETC_GETRENKIN_ACT = 3;
	public const int BP_ETC_CONV_ITOF = 4;
	public const int BP_ETC_TORDE_ROTY = 5;
	public const int BP_ETC_ITEMTYPE_CNT = 6;
	public const int BP_ETC_CASINO_COIN = 7;
	public const int BP_ETC_CMP_RECIPE = 8;
	public const int BP_ETC_CMP_MONSTER = 9;
	public const int BP_ETC_CMP_ITEM = 10;
	public const int BP_ETC_GET_PAGE = 11;
	public const int BP_ETC_GOT_ITEM_NUM = 12;
	public const int BP_STSCHK_POISON = 0;
}
