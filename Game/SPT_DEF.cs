/*
 * Holds plain integer constants with no behaviour, grouped by name prefix. The groups are event
 * and PROG_ numbers, MESWIN_ states and kinds, RET_ codes, SCN_ types, GEDT_ and FIAT_ indices,
 * FFLAG_ and BT_ bit flags, BTN_ and ALG_ input ids, RND_CIRCLE_ results, PULLITEM_ kinds, weather
 * and language. Values repeat across groups, so a number alone does not show which group it came
 * from.
 */
using UnityEngine;

public class SPT_DEF {
    /// <summary>
    /// Several event numbers match other constants. DOOR_EVENT, PROG_MAP_JUMP and DOOR_EVENT_NO are
    /// all 200, so a switch mixing these groups would not compile because of duplicate case labels.
    /// </summary>
    public const int MAP_INIT_EVENT = 99;
    public const int START_EVENT = 100;
    public const int DEBUG_EVENT = 150;
    public const int DOOR_EVENT = 200;
    public const int SQUARE_MAPJUMP_EVENT = 201;
    /// <summary>
    /// PROG_ values mostly sit on round hundreds, with consecutive runs inside some blocks, such as
    /// 250 to 253 and 800 to 805.
    /// </summary>
    public const int PROG_POT = 155;
    public const int PROG_MAP_JUMP = 200;
    public const int PROG_DOOR_OPEN = 250;
    public const int PROG_DOOR_OPEN2 = 251;
    public const int PROG_DOOR_OPEN3 = 252;
    public const int PROG_STATUE_PUSH = 253;
    public const int PROG_TALK = 300;
    public const int PROG_RULA = 400;
    public const int PROG_DEAD_ALL = 410;
    public const int PROG_TAMASHI = 420;
    public const int PROG_TOPO = 500;
    public const int PROG_TIME_CHENGE = 600;
    public const int PROG_NOTICE_BOARD = 700;
    public const int PROG_TBOX = 800;
    public const int PROG_WARDROBE_L = 801;
    public const int PROG_WARDROBE_M = 802;
    public const int PROG_BOOKRACK = 803;
    public const int PROG_CLOTH_SACK = 804;
    public const int PROG_PICKUP_ITEM = 805;
    public const int PROG_CASINO = 900;
    /// <summary>
    /// These reuse numbers from the PROG_ list. TRAIN_DOOR_EVENT equals PROG_DOOR_OPEN (250),
    /// TIMEWARP_EVENT equals PROG_TALK (300), SAVE_EVENT equals PROG_RULA (400) and SHOP_EVENT
    /// equals PROG_NOTICE_BOARD (700).
    /// </summary>
    public const int TRIAL_DOOR_EVENT = 248;
    public const int CLOSE_DOOR_EVENT = 249;
    public const int TRAIN_DOOR_EVENT = 250;
    public const int TIMEWARP_EVENT = 300;
    public const int GEO_CHECK_EVENT = 310;
    public const int SUBGAME_EXIT_EVENT = 350;
    public const int SAVE_EVENT = 400;
    public const int SHOP_EVENT = 700;
    public const int TALK_EVENT_NO = 1000;
    public const int VIEWER_OFFSET_NO = 10000;
    /// <summary>
    /// START_EVENT_NO, DEBUG_EVENT_NO and DOOR_EVENT_NO hold the same numbers as START_EVENT,
    /// DEBUG_EVENT and DOOR_EVENT. PROGRESS_ID_TRY equals both start values, 100.
    /// </summary>
    public const int START_EVENT_NO = 100;
    public const int DEBUG_EVENT_NO = 150;
    public const int DOOR_EVENT_NO = 200;
    public const int PROGRESS_ID_TRY = 100;
    /// <summary>
    /// MESWIN_ states run from 0 to 7 without gaps. The next three sets restart at 0 and overlap
    /// them, so MESWIN_NONE, MESWIN_NOTHING and MESWIN_TALK are all 0.
    /// </summary>
    public const int MESWIN_NONE = 0;
    public const int MESWIN_OPEN = 1;
    public const int MESWIN_WRITE = 2;
    public const int MESWIN_COMPLETE = 3;
    public const int MESWIN_CLOSE = 4;
    public const int MESWIN_PAGEWAIT = 5;
    public const int MESWIN_DRAWPAUSE = 6;
    public const int MESWIN_EMPTY = 7;
    public const int MESWIN_NOTHING = 0;
    /// <summary>
    /// MESWIN_DQ_FUKIDASHI and MESWIN_DQ_FUKIDASHI_NEW share the value 1, and MESWIN_CLOSEDCAPTION
    /// equals MESWIN_EMPTY at 7.
    /// </summary>
    public const int MESWIN_DQ_FUKIDASHI = 1;
    public const int MESWIN_DQ_FUKIDASHI_NEW = 1;
    public const int MESWIN_CLOSEDCAPTION = 7;
    public const int MESWIN_DQ_FUKIDASHI_2 = 9;
    /// <summary>
    /// This set skips 2 and 3, going from MESWIN_DUNG at 1 to MESWIN_HELP at 4.
    /// </summary>
    public const int MESWIN_TALK = 0;
    public const int MESWIN_DUNG = 1;
    public const int MESWIN_HELP = 4;
    /// <summary>
    /// RET_ codes are consecutive, from RET_NORMAL at 0 to RET_RELOAD_EVENT2 at 24, one distinct
    /// value per code.
    /// </summary>
    public const int RET_NORMAL = 0;
    public const int RET_END = 1;
    public const int RET_GOTO_MENU = 2;
    public const int RET_EXIT_LOOP = 3;
    public const int RET_GOTO_INTERIOR = 4;
    public const int RET_GOTO_DUNGEON = 5;
    public const int RET_GOTO_USE_ITEM = 6;
    public const int RET_GOTO_OUTSIDE = 7;
    public const int RET_MAP_JUMP = 8;
    public const int RET_GOTO_TALK = 9;
    public const int RET_MAP_SELECT = 10;
    public const int RET_GOTO_FISHING = 11;
    public const int RET_GOTO_EDIT = 12;
    public const int RET_GOTO_SHOP = 13;
    public const int RET_GOTO_CHARGE = 14;
    public const int RET_RELOAD_EVENT = 15;
    public const int RET_MOVE_INTERIOR = 16;
    public const int RET_TO_EDITMODE = 17;
    public const int RET_DOOR_CANCEL = 18;
    public const int RET_DOOR_RESTART = 19;
    public const int RET_TOPO_START = 20;
    public const int RET_TOPO_END = 21;
    public const int RET_GOTO_SHIP = 22;
    public const int RET_GOTO_BIRD = 23;
    public const int RET_RELOAD_EVENT2 = 24;
    public const int RET_NUM = 24;
    /// <summary>
    /// SCN_TYPE_ values are consecutive from 0 to 9.
    /// </summary>
    public const int SCN_TYPE_NONE = 0;
    public const int SCN_TYPE_CHARA = 1;
    public const int SCN_TYPE_NPC = 2;
    public const int SCN_TYPE_MONSTER = 3;
    public const int SCN_TYPE_EFFECT = 4;
    public const int SCN_TYPE_EFFECT_REFRECT = 5;
    public const int SCN_TYPE_EFFECT_SHADOW = 6;
    public const int SCN_TYPE_CAMERA_PASS = 7;
    public const int SCN_TYPE_AFTER_SCRN_EFECT = 8;
    public const int SCN_TYPE_BEFORE_CHARASHADOW = 9;
    /// <summary>
    /// EV_ACTBTN_ values start at 1, leaving 0 unassigned.
    /// </summary>
    public const int EV_ACTBTN_ACTION = 1;
    public const int EV_ACTBTN_USE_ITEM = 2;
    /// <summary>
    /// GEDT_ values are consecutive indices from 0 to 16, so an array indexed by them needs 17
    /// slots.
    /// </summary>
    public const int GEDT_PRM_TYPE = 0;
    public const int GEDT_PRM_DMARK = 1;
    public const int GEDT_PRM_PARAM0 = 2;
    public const int GEDT_PRM_PARAM1 = 3;
    public const int GEDT_PRM_PARAM2 = 4;
    public const int GEDT_PRM_PARAM3 = 5;
    public const int GEDT_IFO_ACTION = 6;
    public const int GEDT_IFO_DMARK = 7;
    public const int GEDT_IFO_LWMAT = 8;
    public const int GEDT_IFO_PARTSID = 9;
    public const int GEDT_POS = 10;
    public const int GEDT_ROT = 11;
    public const int GEDT_SCALE = 12;
    public const int GEDT_TALK_CHARA_ID = 13;
    public const int GEDT_TALK_CHARA = 14;
    public const int GEDT_SAVE_POINT = 15;
    public const int GEDT_PRM_MAP_NO = 16;
    /// <summary>
    /// FIAT_ indices run from 0 to 7, which covers eight slots.
    /// </summary>
    public const int FIAT_CLEAR_TIME = 0;
    public const int FIAT_DESTROYED_TIME = 1;
    public const int FIAT_FISH_SIZE = 2;
    public const int FIAT_TALK_SIZE = 3;
    public const int FIAT_SPHIDA_COMP_NUM = 4;
    public const int FIAT_FLOOR_FLAG = 5;
    public const int FIAT_DESTROYED_NUM = 6;
    public const int FIAT_FLOOR_IN = 7;
    /// <summary>
    /// FFLAG_ values are single bits that can be combined with | and tested with &amp;. Bit 2
    /// (value 4) is not assigned, so FFLAG_STAGE_IN | FFLAG_STAGE_CLEAR is 3 and FFLAG_COMP_CLEAR
    /// is 8.
    /// </summary>
    public const int FFLAG_STAGE_IN = 1 << 0;
    public const int FFLAG_STAGE_CLEAR = 1 << 1;
    public const int FFLAG_COMP_CLEAR = 1 << 3;
    public const int FFLAG_COMP_DESTROYED = 1 << 4;
    public const int FFLAG_COMP_FISHING = 1 << 5;
    public const int FFLAG_COMP_TALK = 1 << 6;
    public const int FFLAG_COM_SPHIDA = 1 << 7;
    public const int FFLAG_COMP_GET_GEOSTONE = 1 << 8;
    public const int FFLAG_COMP_USED_GEOSTONE = 1 << 9;
    public const int FFLAG_COMP_MONSTER_KILL_ALL = 1 << 10;
    public const int GNF_ROOT_TYPE_NORMAL = 0;
    public const int GNF_ROOT_TYPE_SUN = 1;
    public const int GNF_ROOT_TYPE_MOON = 2;
    public const int GNF_ROOT_TYPE_STAR = 3;
    /// <summary>
    /// BT_ values are single bits from 1 to 16384 (bits 0 to 14), so any mix of them fits in one
    /// int mask.
    /// </summary>
    public const int BT_PAUSE_ENEMY = 1 << 0;
    public const int BT_PAUSE_USER = 1 << 1;
    public const int BT_PAUSE_USER_KEY = 1 << 2;
    public const int BT_PAUSE_ETC = 1 << 3;
    public const int BT_DRAWOFF_ENEMY = 1 << 4;
    public const int BT_DRAWOFF_SKY = 1 << 5;
    public const int BT_MENU_CLOSE = 1 << 6;
    public const int BT_DRAWOFF_MAP = 1 << 7;
    public const int BT_DRAWOFF_MINIMAP = 1 << 8;
    public const int BT_PAUSE_ABS = 1 << 9;
    public const int BT_PAUSE_STATUS = 1 << 10;
    public const int BT_NO_RECOVER = 1 << 11;
    public const int BT_PAUSE_TALK = 1 << 12;
    public const int BT_PAUSE_NO_ACTION = 1 << 13;
    public const int BT_PAUSE_BTL_BGM = 1 << 14;
    /// <summary>
    /// BT_PAUSE_ALL is 1 | 2 | 4 | 8 = 15. It excludes BT_PAUSE_ABS, BT_PAUSE_STATUS,
    /// BT_PAUSE_TALK, BT_PAUSE_NO_ACTION and BT_PAUSE_BTL_BGM, which must be OR-ed in separately.
    /// </summary>
    public const int BT_PAUSE_ALL = BT_PAUSE_ENEMY | BT_PAUSE_USER | BT_PAUSE_USER_KEY | BT_PAUSE_ETC;
    public const int ESDT_NON = 0;
    public const int ESDT_NORMAL = 1;
    public const int ESDT_FIRST = 2;
    /// <summary>
    /// These numbers, 120 to 123, share the SCN_ prefix but lie outside the SCN_TYPE_ range of 0 to
    /// 9.
    /// </summary>
    public const int SCN_TIME_GATE = 120;
    public const int SCN_TIME_GATE_GRD = 121;
    public const int SCN_SAVE_POINT = 122;
    public const int SCN_SAVE_BOOK = 123;
    /// <summary>
    /// MVT_ values are consecutive from 0 to 4.
    /// </summary>
    public const int MVT_NORMAL = 0;
    public const int MVT_WALK = 1;
    public const int MVT_TANK = 2;
    public const int MVT_MONSTER = 3;
    public const int MVT_BIKE = 4;
    /// <summary>
    /// BTN_ ids are consecutive from 0 to 32, then jump to 37 and 38, and again to 50 through 56.
    /// An array indexed by these ids needs 57 slots.
    /// </summary>
    public const int BTN_ACTION = 0;
    public const int BTN_CANCEL = 1;
    public const int BTN_CAMROT_R = 2;
    public const int BTN_CAMROT_L = 3;
    public const int BTN_CAMROT_B = 4;
    public const int BTN_OPEN_MENU = 5;
    public const int BTN_EYE_VIEW = 6;
    public const int BTN_UP = 7;
    public const int BTN_DOWN = 8;
    public const int BTN_RIGHT = 9;
    public const int BTN_LEFT = 10;
    public const int BTN_ON_UP = 11;
    public const int BTN_ON_DOWN = 12;
    public const int BTN_ON_RIGHT = 13;
    public const int BTN_ON_LEFT = 14;
    public const int BTN_SKIP = 15;
    public const int BTN_MES_NEXT = 16;
    public const int BTN_MES_SKIP = 17;
    public const int BTN_SHUTTER = 18;
    public const int BTN_ON_ACTION = 19;
    public const int BTN_TGATE_SKIP = 20;
    public const int BTN_MES_CANCEL = 21;
    public const int BTN_CMD_OK = 22;
    public const int BTN_CMD_CANCEL = 23;
    public const int BTN_CMD_BTLOK = 24;
    public const int BTN_MES_OK_SEL2 = 25;
    public const int BTN_WALKDASH = 26;
    public const int BTN_BENRIACTION = 27;
    public const int BTN_SEARCH_ACTION = 28;
    public const int BTN_OPEN_MAP = 29;
    public const int BTN_THROW_OBJ = 30;
    public const int BTN_BIRD_LANDING = 31;
    public const int BTN_BIRD_SPIN = 32;
    public const int BTN_YESNO_DECIDE = 37;
    public const int BTN_YESNO_CANCEL = 38;
    public const int BTN_ATTACK = 50;
    public const int BTN_USE_ITEM = 51;
    public const int BTN_ROCK_ON = 52;
    public const int BTN_HOLD_GUN = 53;
    public const int BTN_GUARD = 54;
    public const int BTN_MINI_MAP = 55;
    public const int BTN_ON_ATTACK = 56;
    /// <summary>
    /// ALG_ indices run from 0 to 7, which covers eight values.
    /// </summary>
    public const int ALG_LX = 0;
    public const int ALG_LY = 1;
    public const int ALG_RX = 2;
    public const int ALG_RY = 3;
    public const int ALG_MOVE_V = 4;
    public const int ALG_MOVE_H = 5;
    public const int ALG_CAMROT = 6;
    public const int ALG_CAMH = 7;
    /// <summary>
    /// Judge results are 0 and 1. Trap results use -2, -1 and 0 before the positive values 1 to 12.
    /// </summary>
    public const int RND_CIRCLE_JUDGE_ANGEL = 0;
    public const int RND_CIRCLE_JUDGE_DEVIL = 1;
    public const int RND_CIRCLE_TRAP_NONE_RIDEPOD = -2;
    public const int RND_CIRCLE_TRAP_NONE_MONSTER = -1;
    public const int RND_CIRCLE_TRAP_NONE_ACTION = 0;
    public const int RND_CIRCLE_TRAP_ABS_BONUS = 1;
    public const int RND_CIRCLE_TRAP_MIGHTY_HEAL = 2;
    public const int RND_CIRCLE_TRAP_WHP_RECOVER = 3;
    public const int RND_CIRCLE_TRAP_PUT_TBOX = 4;
    public const int RND_CIRCLE_TRAP_POISON = 5;
    public const int RND_CIRCLE_TRAP_LIFE_HALFDOWN = 6;
    public const int RND_CIRCLE_TRAP_WHP_HALFDOWN = 7;
    public const int RND_CIRCLE_TRAP_WHP_HALFDOWN_L_1 = 8;
    public const int RND_CIRCLE_TRAP_WHP_HALFDOWN_R_1 = 9;
    public const int RND_CIRCLE_TRAP_WHP_HALFDOWN_L_2 = 10;
    public const int RND_CIRCLE_TRAP_WHP_HALFDOWN_R_2 = 11;
    public const int RND_CIRCLE_TRAP_MONSTER_RECOVER = 12;
    /// <summary>
    /// PULLITEM_ kinds are consecutive from 0 to 4.
    /// </summary>
    public const int PULLITEM_MEDAL = 0;
    public const int PULLITEM_ABS = 1;
    public const int PULLITEM_GATE_KEY = 2;
    public const int PULLITEM_GOLD = 3;
    public const int PULLITEM_GITEM = 4;
    /// <summary>
    /// Weather values 0 to 2 and language values 0 and 1 are small consecutive codes starting at 0.
    /// </summary>
    public const int BT_WEATHER_FINE = 0;
    public const int BT_WEATHER_CLOUDY = 1;
    public const int BT_WEATHER_RAIN = 2;
    public const int LANG_JAPANESE = 0;
    public const int LANG_ENGLISH = 1;
}
