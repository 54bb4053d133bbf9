/// <summary>
/// Pairs each numeric extension-function code with a handler taken from a ScriptExtFunctionCode
/// instance, so code that holds only a number can reach the matching member. Each public int
/// constant names one code, and GetConvTable wraps the member Func._NAME in a SCRIPT_EXTFUNC
/// delegate and stores it with the constant NAME in a FUNCCONVTABLE entry. GetConvTableMax reports
/// MAXFUNCNUM, 1500, which lies above the highest code declared here, 821. Codes run 0 to 668, 671
/// to 742 and 800 to 821, and MTN_PLAY and MTN_NO_INT reuse 0 and 4 without getting an entry of
/// their own.
/// </summary>
public class ScriptExtFunctionTable : ScriptFunctionTable
{
	/// <summary>
	/// GetConvTable builds no entry for MTN_PLAY or MTN_NO_INT, and their values 0 and 4 equal
	/// GET_PADON and GOTO_INTERIOR, so a bare 0 or 4 can only be read as one of these names if it
	/// is known which set the number came from.
	/// </summary>
	public const int MTN_PLAY = 0;
	/// <summary>
	/// MTN_NO_INT is 4, which leaves 1 to 3 between the two MTN_ values undeclared in that set; the
	/// handler codes below do use 1 to 3, for GET_PADDOWN, GET_PADUP and GET_APAD.
	/// </summary>
	public const int MTN_NO_INT = 4;
	/// <summary>
	/// From GET_PADON the handler codes count up by one per declaration with no repeats up to 668,
	/// and each value is the second argument of the FUNCCONVTABLE entry whose handler bears the
	/// same name with a leading underscore; for example GET_PADON, 0, is paired with
	/// Func._GET_PADON.
	/// </summary>
	public const int GET_PADON = 0;
	/// <summary>
	/// All of these are const fields, so the compiler copies each value into every place that names
	/// it, in other assemblies too; a renumbered code reaches only the callers that are rebuilt,
	/// while older builds keep the old number.
	/// </summary>
	public const int GET_PADDOWN = 1;
	public const int GET_PADUP = 2;
	/// <summary>
	/// GET_APAD, 3, closes the four pad-reading codes; other input checks such as CHECK_BUTTON
	/// (269), CHK_PAD_CTRL (412) and CHK_APAD_CTRL (551) were given codes far later rather than
	/// slotted in here, which kept every later value unchanged.
	/// </summary>
	public const int GET_APAD = 3;
	/// <summary>
	/// GOTO_INTERIOR shares the value 4 with MTN_NO_INT, but only GOTO_INTERIOR is listed in
	/// GetConvTable, so the entry for code 4 wraps Func._GOTO_INTERIOR.
	/// </summary>
	public const int GOTO_INTERIOR = 4;
	/// <summary>
	/// GOTO_OUTSIDE is 5; the other GOTO_ codes, GOTO_MENU (248), GOTO_SHIP (571) and GOTO_TITLE
	/// (711), are separate numbers with their own handlers.
	/// </summary>
	public const int GOTO_OUTSIDE = 5;
	public const int INITIALIZE = 6;
	/// <summary>
	/// LOAD_CHARA (7) is matched by DELETE_CHARA at 15 and COPY_CHARA at 55; loading, deleting and
	/// copying are three distinct codes spread over the range, not one code with a mode.
	/// </summary>
	public const int LOAD_CHARA = 7;
	/// <summary>
	/// CHARA_ACTIVE (8) and IS_CHARA_ACTIVE (719) are two separate codes whose entries wrap two
	/// separate members, Func._CHARA_ACTIVE and Func._IS_CHARA_ACTIVE.
	/// </summary>
	public const int CHARA_ACTIVE = 8;
	/// <summary>
	/// CLEAR_STACK (9) is one of several stack-named codes; GET_CHILD_STACK (481), RELEASE_STACK
	/// (482), RELEASE_NPC_STACK (519), RELOCATE_NPC_STACK (520) and LOAD_READ_STACK (566) each have
	/// their own entry.
	/// </summary>
	public const int CLEAR_STACK = 9;
	/// <summary>
	/// SET_FLAG and GET_FLAG take adjacent codes 10 and 11, as do SET_CNT and GET_CNT at 12 and 13;
	/// a setter and its getter are still two entries with two handlers, so adding one of a pair
	/// does not give the other.
	/// </summary>
	public const int SET_FLAG = 10;
	public const int GET_FLAG = 11;
	public const int SET_CNT = 12;
	public const int GET_CNT = 13;
	/// <summary>
	/// SET_CURRENT_DIR is 14; the numbers follow declaration order only, so nearby codes need not
	/// share a subject, as 14 to 16 show with a directory, a character and a motion name in turn.
	/// </summary>
	public const int SET_CURRENT_DIR = 14;
	public const int DELETE_CHARA = 15;
	/// <summary>
	/// LOAD_MOTION (16) and DEL_EXT_MOTION (18) are split by MAP_JUMP (17), which again shows that
	/// codes are ordered by declaration and not grouped by topic.
	/// </summary>
	public const int LOAD_MOTION = 16;
	/// <summary>
	/// MAP_JUMP is 17 and RULA_MAP_JUMP is 453; the two are separate codes, and neither is an alias
	/// of the other in this table.
	/// </summary>
	public const int MAP_JUMP = 17;
	public const int DEL_EXT_MOTION = 18;
	public const int SET_WORLD_COORD = 19;
	/// <summary>
	/// FINISH is 20, a low fixed number; like every const here, moving it would send callers
	/// compiled with 20 to whichever handler then holds 20.
	/// </summary>
	public const int FINISH = 20;
	public const int GET_DUN_WORLD_COORD = 21;
	/// <summary>
	/// LOAD_IMG and DEL_IMG take 22 and 23, while LOAD_IMG_LANG (457) is a further separate code
	/// rather than a variant flag on 22.
	/// </summary>
	public const int LOAD_IMG = 22;
	public const int DEL_IMG = 23;
	/// <summary>
	/// SET_LOCAL_FLAG and GET_LOCAL_FLAG, 24 and 25, are distinct from SET_FLAG and GET_FLAG at 10
	/// and 11, and also from SET_MAP_FLAG and GET_MAP_FLAG at 525 and 526.
	/// </summary>
	public const int SET_LOCAL_FLAG = 24;
	public const int GET_LOCAL_FLAG = 25;
	/// <summary>
	/// SET_LOADBG_FILE (26) and CHECK_LOADBG_FILE (27) sit together; SET_LOADBG_FILE2 (451) and
	/// SET_LOADBG_SOUND (506) are later codes with their own handlers and do not replace 26.
	/// </summary>
	public const int SET_LOADBG_FILE = 26;
	public const int CHECK_LOADBG_FILE = 27;
	public const int ADD_ITEM = 28;
	public const int LOAD_MOVIE = 29;
	/// <summary>
	/// INIT_LOCAL_CNT is 30, while SET_LOCAL_CNT, GET_LOCAL_CNT and GET_LOCAL_CNT2 come much later
	/// at 43, 44 and 45, so related local-count names are 13 or more codes apart.
	/// </summary>
	public const int INIT_LOCAL_CNT = 30;
	public const int SET_CROSSFADE = 31;
	/// <summary>
	/// SET_TIME is 32 and GET_TIME is 464; the pair is split across the range, and both have their
	/// own entries.
	/// </summary>
	public const int SET_TIME = 32;
	public const int SET_ACTIVE_LIGHT = 33;
	/// <summary>
	/// SET_PAKU_ANIM, RESET_PAKU_ANIM and TRG_PAKU_ANIM use 34 to 36, and the matching MOTION trio
	/// uses 38 to 40, with RESET_CAMERA at 37 between the two sets.
	/// </summary>
	public const int SET_PAKU_ANIM = 34;
	public const int RESET_PAKU_ANIM = 35;
	public const int TRG_PAKU_ANIM = 36;
	/// <summary>
	/// RESET_CAMERA (37) is one of several camera resets, alongside RESET_CAMERA_MATRIX (625) and
	/// RESET_CAMERA_OFFSET_OFS (709), each a separate code.
	/// </summary>
	public const int RESET_CAMERA = 37;
	public const int SET_PAKU_MOTION = 38;
	public const int RESET_PAKU_MOTION = 39;
	public const int TRG_PAKU_MOTION = 40;
	/// <summary>
	/// SET_BG_COLOR is 41; colour setters for other targets, such as IMG_SET_COLOR (149),
	/// SPRITE_SET_COLOR (157) and OBJS_SET_COLOR (225), are separate codes.
	/// </summary>
	public const int SET_BG_COLOR = 41;
	public const int GET_MENU_PARAM = 42;
	/// <summary>
	/// SET_LOCAL_CNT (43) and GET_LOCAL_CNT (44) form an adjacent set and get pair, and
	/// GET_LOCAL_CNT2 (45) is one more code next to them with its own handler.
	/// </summary>
	public const int SET_LOCAL_CNT = 43;
	public const int GET_LOCAL_CNT = 44;
	public const int GET_LOCAL_CNT2 = 45;
	/// <summary>
	/// SET_PROJECTION and GET_PROJECTION use the adjacent codes 46 and 47.
	/// </summary>
	public const int SET_PROJECTION = 46;
	public const int GET_PROJECTION = 47;
	/// <summary>
	/// SET_FADE_IN and SET_FADE_OUT are 48 and 49; CMRS_FADE_IN (181), CMRS_FADE_OUT (182),
	/// START_FADE_OUT_SE (722) and IS_FADE_END (682) are all further codes with their own handlers.
	/// </summary>
	public const int SET_FADE_IN = 48;
	public const int SET_FADE_OUT = 49;
	/// <summary>
	/// CD_SEEK is 50, the value at which the count-up passes its first multiple of ten after
	/// FINISH; nothing in the numbering marks group boundaries, so round values carry no meaning
	/// here.
	/// </summary>
	public const int CD_SEEK = 50;
	public const int GET_ROT_LOOK_POS = 51;
	public const int SET_MOTION_BLUR = 52;
	/// <summary>
	/// LOAD_SCRIPT is 53 and LOAD_SCRIPT2 is 659; both have entries, so the second does not replace
	/// the first.
	/// </summary>
	public const int LOAD_SCRIPT = 53;
	public const int SET_TALK_CAMERA = 54;
	/// <summary>
	/// COPY_CHARA (55) follows SET_TALK_CAMERA (54); the other character codes around it,
	/// LOAD_CHARA (7) and DELETE_CHARA (15), lie far below.
	/// </summary>
	public const int COPY_CHARA = 55;
	public const int GET_START_BUTTON = 56;
	public const int FUNC_POINT_SHOW = 57;
	/// <summary>
	/// GET_NOW_MAP_NO through GET_OLD_SUBMAP_NO take 58 to 61, while the setters SET_NOW_MAP_NO
	/// (421) and SET_NOW_SUBMAP_NO (548) were added far later as separate codes.
	/// </summary>
	public const int GET_NOW_MAP_NO = 58;
	public const int GET_NOW_SUBMAP_NO = 59;
	public const int GET_OLD_MAP_NO = 60;
	public const int GET_OLD_SUBMAP_NO = 61;
	/// <summary>
	/// GET_CHARA_POS (62) starts a run of character codes up to GET_CHARA_OBJPOS (82), covering
	/// position, rotation, motion, size and visibility names.
	/// </summary>
	public const int GET_CHARA_POS = 62;
	public const int GET_CHARA_TALK_POS = 63;
	public const int TURN_CHARA = 64;
	/// <summary>
	/// SET_CHARA_POS (65) sets while ADD_CHARA_POS (394) is a separate code; the same split holds
	/// for SET_CHARA_ROT (66) and ADD_CHARA_ROT (395).
	/// </summary>
	public const int SET_CHARA_POS = 65;
	public const int SET_CHARA_ROT = 66;
	public const int GET_CHARA_ROT = 67;
	/// <summary>
	/// SET_MOTION is 68; SET_CHARA_MOTION (812), OBJS_SET_MOTION (215), EOH_SET_MOTION (349) and
	/// SET_MPCHARA_MOTION (465) are five distinct codes in all, each wrapping a different member.
	/// </summary>
	public const int SET_MOTION = 68;
	/// <summary>
	/// SET_STEP is 69, distinct from OBJS_SET_STEP (231), EOH_SET_STEP (350) and SET_CHENGE_STEP
	/// (816).
	/// </summary>
	public const int SET_STEP = 69;
	public const int SET_BONE_ANIM = 70;
	public const int SET_SCALE = 71;
	/// <summary>
	/// SET_REFERENCE (72) and DEL_REFERENCE (73) are adjacent; OBJS_REFERENCE (213) is a separate
	/// code.
	/// </summary>
	public const int SET_REFERENCE = 72;
	public const int DEL_REFERENCE = 73;
	public const int GET_COORDINATE_ANGLE = 74;
	public const int GET_CHARA_WIDTH = 75;
	public const int GET_CHARA_HEIGHT = 76;
	public const int GET_CHARA_WEIGHT = 77;
	/// <summary>
	/// SET_CHARA_SHOW (78) and GET_CHARA_SHOW (79) pair up, as EOH_SET_SHOW and EOH_GET_SHOW do at
	/// 353 and 354.
	/// </summary>
	public const int SET_CHARA_SHOW = 78;
	public const int GET_CHARA_SHOW = 79;
	/// <summary>
	/// CHARA_DA_ENABLE is 80; other DA names, CHARA_RESET_DA (419), CANCEL_EVEND_RESET_DA (445),
	/// OBJS_RESET_DA_POSITION (236) and EOH_RESET_DA_POSITION (366), each have their own code.
	/// </summary>
	public const int CHARA_DA_ENABLE = 80;
	/// <summary>
	/// CHARA_RESET_MOTION (81) and OBJS_RESET_MOTION (226) are separate codes.
	/// </summary>
	public const int CHARA_RESET_MOTION = 81;
	public const int GET_CHARA_OBJPOS = 82;
	/// <summary>
	/// MES_MAKE (83) opens the message codes, which run to SET_MES_VOICE_SE (122) except for the
	/// camera block at 96 to 101; MES_MAKE_ST (447) and MES_MAKE_ADD_ST (448) were added far later.
	/// </summary>
	public const int MES_MAKE = 83;
	public const int MES_CLOSE = 84;
	public const int MES_NEXTPAGE = 85;
	public const int SET_MES_AUTOSET = 86;
	public const int SET_MES_SHIPPO = 87;
	public const int SET_MES_POS = 88;
	public const int SET_MES_DRAWSPEED = 89;
	public const int SET_MES_CURSOR = 90;
	public const int CHECK_MES_COMPLETE = 91;
	public const int CHECK_MES_WAIT = 92;
	public const int CHECK_MES = 93;
	/// <summary>
	/// SET_MES_OKURI is 94 and GET_MES_OKURI is 119; this set and get pair is 25 codes apart.
	/// </summary>
	public const int SET_MES_OKURI = 94;
	public const int SET_MES_WIN_FLAG = 95;
	/// <summary>
	/// SET_CAMERA_POS (96) through CAMERA_STEP (101) interrupt the message range; the MES names
	/// resume at 102.
	/// </summary>
	public const int SET_CAMERA_POS = 96;
	public const int GET_CAMERA_POS = 97;
	/// <summary>
	/// SET_CAMERA_REF and GET_CAMERA_REF are 98 and 99; the later SET_CAMERA_NPOS to
	/// GET_CAMERA_NREF (513 to 516) are four more codes, not aliases.
	/// </summary>
	public const int SET_CAMERA_REF = 98;
	public const int GET_CAMERA_REF = 99;
	public const int SET_CAMERA_SPEED = 100;
	/// <summary>
	/// CAMERA_STEP is 101; FCAMERA_STEP (257) and CTRLC_STEP (397) are separate stepping codes.
	/// </summary>
	public const int CAMERA_STEP = 101;
	/// <summary>
	/// SET_MES_WINDOW_MODE is 102 and GET_MES_WINDOW_MODE is 109; the getter comes seven codes
	/// after the setter.
	/// </summary>
	public const int SET_MES_WINDOW_MODE = 102;
	public const int SET_MES_PRESET = 103;
	public const int SET_MES_ITEM_DIRECT = 104;
	public const int SET_MES_ITEM = 105;
	public const int SET_MES_VALUE = 106;
	public const int GET_MES_STATUS = 107;
	public const int GET_PARTY_CHARA_MES_NO = 108;
	public const int GET_MES_WINDOW_MODE = 109;
	public const int GET_MES_VOICE = 110;
	/// <summary>
	/// SET_MES_QUESTION_GYOU and GET_MES_QUESTION_GYOU take the adjacent codes 111 and 112.
	/// </summary>
	public const int SET_MES_QUESTION_GYOU = 111;
	public const int GET_MES_QUESTION_GYOU = 112;
	public const int SET_MES_CLOSE_CNT = 113;
	/// <summary>
	/// SET_MES_ETC and GET_MES_ETC take 114 and 115.
	/// </summary>
	public const int SET_MES_ETC = 114;
	public const int GET_MES_ETC = 115;
	/// <summary>
	/// LOAD_MES is 116, inside the message range rather than next to the other LOAD_ codes.
	/// </summary>
	public const int LOAD_MES = 116;
	public const int MES_SE_PLAY = 117;
	public const int SET_MES_STR = 118;
	public const int GET_MES_OKURI = 119;
	public const int CHECK_MES_NO = 120;
	/// <summary>
	/// MES_MAKE_ADD is 121 and MES_MAKE_ADD_ST is 448; they are independent codes.
	/// </summary>
	public const int MES_MAKE_ADD = 121;
	public const int SET_MES_VOICE_SE = 122;
	/// <summary>
	/// ASQ_INIT (123) opens twenty ASQ codes ending at ASQ_SE_PLAY (142); every ASQ name falls in
	/// that unbroken run.
	/// </summary>
	public const int ASQ_INIT = 123;
	public const int ASQ_SYNC_CHARA = 124;
	public const int ASQ_SET_POS = 125;
	public const int ASQ_MOVE = 126;
	public const int ASQ_MOVE_STEP = 127;
	public const int ASQ_ROT_REF = 128;
	public const int ASQ_ROT_ANGLE = 129;
	public const int ASQ_CLEAR_ROT = 130;
	public const int ASQ_WAIT_ROT = 131;
	public const int ASQ_ROT_MOVE = 132;
	public const int ASQ_SET_ROT = 133;
	public const int ASQ_DELAY_ROT = 134;
	public const int ASQ_CHECK = 135;
	public const int ASQ_MOTION_TRG = 136;
	public const int ASQ_MOTION_PLAY = 137;
	public const int ASQ_MOTION_STOP = 138;
	public const int ASQ_MOTION_NEXT = 139;
	public const int ASQ_ANIME_TRG = 140;
	public const int ASQ_ANIME = 141;
	public const int ASQ_SE_PLAY = 142;
	/// <summary>
	/// IMG_SET_DRAW through IMG_SET_COLOR use 143 to 149, seven codes with no gaps.
	/// </summary>
	public const int IMG_SET_DRAW = 143;
	public const int IMG_SET_GET = 144;
	public const int IMG_SET_PUT = 145;
	public const int IMG_SET_NAME = 146;
	public const int IMG_SET_MOVE = 147;
	public const int IMG_SET_FADE = 148;
	public const int IMG_SET_COLOR = 149;
	/// <summary>
	/// SPRITE_INIT (150) and SPRITE_SET_DRAW through SPRITE_SET_ALPHAB (151 to 159) make ten sprite
	/// codes.
	/// </summary>
	public const int SPRITE_INIT = 150;
	public const int SPRITE_SET_DRAW = 151;
	public const int SPRITE_SET_TYPE = 152;
	public const int SPRITE_SET_TEXTURE = 153;
	public const int SPRITE_SET_POS = 154;
	public const int SPRITE_SET_PUTSIZE = 155;
	public const int SPRITE_SET_UVSIZE = 156;
	public const int SPRITE_SET_COLOR = 157;
	public const int SPRITE_SET_SCALE = 158;
	public const int SPRITE_SET_ALPHAB = 159;
	/// <summary>
	/// CMRS_CHECK (160) opens forty CMRS codes ending at CMRS_ANXIETY (199); OBJS_CHECK (200) opens
	/// the OBJS run the same way, so the two check codes are exactly 40 apart.
	/// </summary>
	public const int CMRS_CHECK = 160;
	public const int CMRS_INIT = 161;
	public const int CMRS_PR_DELAY = 162;
	public const int CMRS_SET_POS = 163;
	public const int CMRS_SET_REF = 164;
	public const int CMRS_MOVE = 165;
	/// <summary>
	/// CMRS_MOVE_REF is 166 and CMRS_MOVE_REF2 is 197; each numbered variant has its own handler.
	/// </summary>
	public const int CMRS_MOVE_REF = 166;
	public const int CMRS_INIT_PAS = 167;
	/// <summary>
	/// CMRS_INIT_PAS, CMRS_SET_PAS_FRM, CMRS_ADD_PAS and CMRS_START_PAS use 167 to 170, and
	/// OBJS_INIT_PAS to OBJS_START_PAS mirror them at 206 to 209, 39 codes higher.
	/// </summary>
	public const int CMRS_SET_PAS_FRM = 168;
	public const int CMRS_ADD_PAS = 169;
	public const int CMRS_START_PAS = 170;
	public const int CMRS_AHD_DELAY = 171;
	/// <summary>
	/// CMRS_SET_ANGLE (172), CMRS_SET_HEIGHT (173) and CMRS_SET_DIST (174) are distinct from the
	/// SET_FCAMERA_ angle, height and distance codes at 258 to 260.
	/// </summary>
	public const int CMRS_SET_ANGLE = 172;
	public const int CMRS_SET_HEIGHT = 173;
	public const int CMRS_SET_DIST = 174;
	public const int CMRS_SET_AHD = 175;
	public const int CMRS_MOVE_AHD = 176;
	public const int CMRS_SYNC_OBJ = 177;
	public const int CMRS_RELEASE_OBJ = 178;
	/// <summary>
	/// CMRS_FADE_DELAY through CMRS_FADE_OUT take 179 to 182, apart from SET_FADE_IN and
	/// SET_FADE_OUT at 48 and 49.
	/// </summary>
	public const int CMRS_FADE_DELAY = 179;
	public const int CMRS_FADE_INIT = 180;
	public const int CMRS_FADE_IN = 181;
	public const int CMRS_FADE_OUT = 182;
	public const int CMRS_PR_SLOWING = 183;
	public const int CMRS_AHD_SLOWING = 184;
	public const int CMRS_AHD_KEEP = 185;
	public const int CMRS_AHD_RETURN = 186;
	public const int CMRS_PR_KEEP = 187;
	public const int CMRS_PR_RETURN = 188;
	public const int CMRS_QUAKE_DELAY = 189;
	/// <summary>
	/// CMRS_QUAKE is 190 and CMRS_QUAKE2 is 196; both have entries, and the 2 names an extra code
	/// rather than a second argument form.
	/// </summary>
	public const int CMRS_QUAKE = 190;
	/// <summary>
	/// CMRS_MOVE2 (191) and CMRS_MOVE_AHD2 (192) stand beside CMRS_MOVE (165) and CMRS_MOVE_AHD
	/// (176) as separate codes.
	/// </summary>
	public const int CMRS_MOVE2 = 191;
	public const int CMRS_MOVE_AHD2 = 192;
	public const int CMRS_CHARA_DELAY = 193;
	public const int CMRS_CHARA_ATTACH = 194;
	/// <summary>
	/// CMRS_MOVE_POS is 195 and CMRS_MOVE_POS2 is 198.
	/// </summary>
	public const int CMRS_MOVE_POS = 195;
	public const int CMRS_QUAKE2 = 196;
	public const int CMRS_MOVE_REF2 = 197;
	public const int CMRS_MOVE_POS2 = 198;
	public const int CMRS_ANXIETY = 199;
	/// <summary>
	/// OBJS_CHECK (200) opens 42 OBJS codes running to OBJS_SE_STOP (241) without gaps.
	/// </summary>
	public const int OBJS_CHECK = 200;
	public const int OBJS_INIT = 201;
	public const int OBJS_SYNC_OBJ = 202;
	public const int OBJS_POS_DELAY = 203;
	/// <summary>
	/// OBJS_SET_POS is 204 and OBJS_ADD_POS is 233; as with the character codes, setting and adding
	/// are separate entries.
	/// </summary>
	public const int OBJS_SET_POS = 204;
	public const int OBJS_MOVE = 205;
	public const int OBJS_INIT_PAS = 206;
	public const int OBJS_SET_PAS_FRM = 207;
	public const int OBJS_ADD_PAS = 208;
	public const int OBJS_START_PAS = 209;
	public const int OBJS_ROT_DELAY = 210;
	public const int OBJS_SET_ROT = 211;
	/// <summary>
	/// OBJS_ROTATION is 212 and OBJS_ROTATION2 is 239.
	/// </summary>
	public const int OBJS_ROTATION = 212;
	public const int OBJS_REFERENCE = 213;
	public const int OBJS_MOTION_DELAY = 214;
	public const int OBJS_SET_MOTION = 215;
	public const int OBJS_NEXT_MOTION = 216;
	public const int OBJS_MOTION_WAIT = 217;
	public const int OBJS_SEQ_MOT_TRG = 218;
	/// <summary>
	/// OBJS_CHENGE_STEP (219) is a different code from SET_CHENGE_STEP (816) and from
	/// EOH_SET_CHENGE_END (376).
	/// </summary>
	public const int OBJS_CHENGE_STEP = 219;
	public const int OBJS_TEXA_DELAY = 220;
	public const int OBJS_TEX_ANIME = 221;
	public const int OBJS_SEQ_MOT_TRG_WAIT = 222;
	public const int OBJS_JUMP = 223;
	public const int OBJS_COLOR_DELAY = 224;
	public const int OBJS_SET_COLOR = 225;
	public const int OBJS_RESET_MOTION = 226;
	public const int OBJS_SCALE_DELAY = 227;
	public const int OBJS_SET_SCALE = 228;
	public const int OBJS_SET_MOTION_NOW_TIME = 229;
	public const int OBJS_SET_MOTION_WAIT_TIME = 230;
	public const int OBJS_SET_STEP = 231;
	public const int OBJS_SET_EOH_FRAME_POS = 232;
	public const int OBJS_ADD_POS = 233;
	public const int OBJS_SE_DELAY = 234;
	/// <summary>
	/// OBJS_SE_PLAY is 235 and OBJS_SE_STOP is 241; SND_SE_PLAY (274), ASQ_SE_PLAY (142),
	/// MES_SE_PLAY (117) and SYS_SE_PLAY (294) are further play codes.
	/// </summary>
	public const int OBJS_SE_PLAY = 235;
	public const int OBJS_RESET_DA_POSITION = 236;
	/// <summary>
	/// OBJS_MOVE is 205 and OBJS_MOVE2 is 237.
	/// </summary>
	public const int OBJS_MOVE2 = 237;
	public const int OBJS_ATTACH_CAMERA = 238;
	public const int OBJS_ROTATION2 = 239;
	public const int OBJS_NORMAL_DRIVE = 240;
	public const int OBJS_SE_STOP = 241;
	/// <summary>
	/// GET_BPOT_POS (242) begins a mixed run up to SET_STATUS (271) after the OBJS block ends.
	/// </summary>
	public const int GET_BPOT_POS = 242;
	public const int GET_BPOT_STATUS = 243;
	public const int GET_PERSON_STATUS = 244;
	/// <summary>
	/// GET_CONTROL_CHRID is 245; SET_CONTROL_CHRID (484), GET_CTRL_CHARA_ID (800) and
	/// LOAD_CONTROL_CHARA (495) are separate codes.
	/// </summary>
	public const int GET_CONTROL_CHRID = 245;
	/// <summary>
	/// GET_BEFORE_CAMERA_POS and GET_BEFORE_CAMERA_REF are 246 and 247, while the NEXT variants are
	/// 253 and 254.
	/// </summary>
	public const int GET_BEFORE_CAMERA_POS = 246;
	public const int GET_BEFORE_CAMERA_REF = 247;
	/// <summary>
	/// GOTO_MENU is 248, separate from SET_MENU_MODE (664) and CHECK_MENU_MODE (441).
	/// </summary>
	public const int GOTO_MENU = 248;
	public const int SET_TIME_STEP_ENABLE = 249;
	/// <summary>
	/// INIT_DRAMA_SCENE is 250 and CANCEL_DRAMA_SCENE is 416.
	/// </summary>
	public const int INIT_DRAMA_SCENE = 250;
	public const int SET_ACTIVE_CMRID = 251;
	public const int SET_BEFORE_CMRID = 252;
	public const int GET_BEFORE_CAMERA_NEXT_POS = 253;
	public const int GET_BEFORE_CAMERA_NEXT_REF = 254;
	/// <summary>
	/// CHK_INTERSECTION_POINT is 255, the largest value that fits in one unsigned byte; every code
	/// after it needs more than eight bits.
	/// </summary>
	public const int CHK_INTERSECTION_POINT = 255;
	/// <summary>
	/// SET_FCAMERA_FOLLOW (256) begins the FCAMERA codes, which run through GET_FCAMERA_DIST (265)
	/// with GET_REF_ANGLE (261) and SET_CAMERA_CTRL (262) in between.
	/// </summary>
	public const int SET_FCAMERA_FOLLOW = 256;
	public const int FCAMERA_STEP = 257;
	public const int SET_FCAMERA_ANGLE = 258;
	public const int SET_FCAMERA_HEIGHT = 259;
	public const int SET_FCAMERA_DIST = 260;
	public const int GET_REF_ANGLE = 261;
	/// <summary>
	/// SET_CAMERA_CTRL is 262 and CAMERA_CTRL_MODE is 658; the two do not share a code.
	/// </summary>
	public const int SET_CAMERA_CTRL = 262;
	/// <summary>
	/// GET_FCAMERA_ANGLE, GET_FCAMERA_HEIGHT and GET_FCAMERA_DIST (263 to 265) match the setters at
	/// 258 to 260, each getter coming five codes after its setter.
	/// </summary>
	public const int GET_FCAMERA_ANGLE = 263;
	public const int GET_FCAMERA_HEIGHT = 264;
	public const int GET_FCAMERA_DIST = 265;
	/// <summary>
	/// GET_MONEY (266) and ADD_MONEY (267) are adjacent; GET_ITEM_NUM (268) follows, separate from
	/// ADD_ITEM (28).
	/// </summary>
	public const int GET_MONEY = 266;
	public const int ADD_MONEY = 267;
	public const int GET_ITEM_NUM = 268;
	public const int CHECK_BUTTON = 269;
	public const int GET_LANGUAGE = 270;
	/// <summary>
	/// SET_STATUS is 271 and SET_STATUS_VILL is 819.
	/// </summary>
	public const int SET_STATUS = 271;
	/// <summary>
	/// SND_INIT_PORT (272) opens 71 sound codes ending at STREAM_ETC (342); in GetConvTable this
	/// block is set apart by blank lines, which play no part in the values.
	/// </summary>
	public const int SND_INIT_PORT = 272;
	public const int SND_LOAD_SOUND = 273;
	/// <summary>
	/// SND_SE_PLAY is 274 and SND_SE_DELAY is 726; the delayed form was given a code outside the
	/// sound block.
	/// </summary>
	public const int SND_SE_PLAY = 274;
	public const int GET_SND_ID = 275;
	public const int SND_SE_PAUSE = 276;
	public const int SND_SE_STOP = 277;
	public const int SND_SET_SE_VOL = 278;
	public const int SND_SET_SE_PAN = 279;
	public const int SND_SET_SE_PITCH = 280;
	/// <summary>
	/// SND_SE_ALL_STOP is 281, while SE_ALL_STOP (329) and SOUND_ALL_STOP (330) are two more codes.
	/// </summary>
	public const int SND_SE_ALL_STOP = 281;
	/// <summary>
	/// LOAD_BGM, PLAY_BGM and STOP_BGM take 282 to 284; LOAD_BGM_PACK (317), LOAD_BGM_THREAD (575)
	/// and LOAD_BATTLE_BGM (634) are further BGM loading codes.
	/// </summary>
	public const int LOAD_BGM = 282;
	public const int PLAY_BGM = 283;
	public const int STOP_BGM = 284;
	/// <summary>
	/// STREAM_OPEN (285), STREAM_OPEN2 (316) and STREAM_OPEN3 (324) are three separate codes, as
	/// are STREAM_PLAY (286) and STREAM_PLAY3 (333).
	/// </summary>
	public const int STREAM_OPEN = 285;
	public const int STREAM_PLAY = 286;
	public const int STREAM_STOP = 287;
	public const int STREAM_STANDBY = 288;
	public const int STREAM_GET_STATUS = 289;
	public const int GET_SYS_SND_ID = 290;
	public const int STREAM_OPEN_CHECK = 291;
	public const int LOAD_SE_ENV = 292;
	public const int PLAY_ENV_BGM = 293;
	/// <summary>
	/// SYS_SE_PLAY is 294 and GET_SYS_SND_ID is 290, distinct from GET_SND_ID at 275.
	/// </summary>
	public const int SYS_SE_PLAY = 294;
	public const int INIT_SE_SRC = 295;
	public const int INIT_SE_ENV = 296;
	public const int INIT_SE_BAS = 297;
	public const int LOAD_SE_SRC = 298;
	public const int LOAD_SE_BATTLE = 299;
	/// <summary>
	/// SND_DELETE_PORT (300) is the counterpart name to SND_INIT_PORT (272), 28 codes earlier.
	/// </summary>
	public const int SND_DELETE_PORT = 300;
	public const int STOP_ENV_BGM = 301;
	/// <summary>
	/// FADE_IN_BGM and FADE_OUT_BGM are 302 and 303; VOL_FADE (619) and STREAM_FADE_VOL (337) are
	/// separate.
	/// </summary>
	public const int FADE_IN_BGM = 302;
	public const int FADE_OUT_BGM = 303;
	public const int SET_BGM_VOL = 304;
	public const int SND_SET_REVERB = 305;
	public const int SND_SET_ENV_VOL = 306;
	public const int STREAM_SILENT_CHECK = 307;
	public const int AUTO_CHANGE_ENV = 308;
	/// <summary>
	/// BGM_LOAD_CANCEL, SOUND_LOAD_CANCEL, BGM_LOAD_ENABLE and SOUND_LOAD_ENABLE take 309 to 312,
	/// interleaved by kind; BTLBGM_LOAD_CANCEL (650) is apart from them.
	/// </summary>
	public const int BGM_LOAD_CANCEL = 309;
	public const int SOUND_LOAD_CANCEL = 310;
	public const int BGM_LOAD_ENABLE = 311;
	public const int SOUND_LOAD_ENABLE = 312;
	public const int LOAD_SE_BASE = 313;
	/// <summary>
	/// LOAD_SOUND is 314; SND_LOAD_SOUND (273), LOAD_SOUND_SYNC (576) and LOAD_SOUND_THREAD (577)
	/// are three more loading codes.
	/// </summary>
	public const int LOAD_SOUND = 314;
	public const int STREAM_CLOSE = 315;
	public const int STREAM_OPEN2 = 316;
	public const int LOAD_BGM_PACK = 317;
	public const int GET_BGM_NO = 318;
	/// <summary>
	/// GET_MASTER_VOL and SET_MASTER_VOL are 319 and 320.
	/// </summary>
	public const int GET_MASTER_VOL = 319;
	public const int SET_MASTER_VOL = 320;
	public const int SND_IN_REVERB = 321;
	public const int SND_STOP_SRC = 322;
	/// <summary>
	/// SND_PAUSE_BGM is 323 and PAUSE_BGM is 338; both are listed.
	/// </summary>
	public const int SND_PAUSE_BGM = 323;
	public const int STREAM_OPEN3 = 324;
	/// <summary>
	/// GET_ACTIVE_BGM_STATUS and SET_ACTIVE_BGM_STATUS are 325 and 326.
	/// </summary>
	public const int GET_ACTIVE_BGM_STATUS = 325;
	public const int SET_ACTIVE_BGM_STATUS = 326;
	public const int GET_BGM_STATUS_NOW_NO = 327;
	public const int GET_SE_STATUS = 328;
	public const int SE_ALL_STOP = 329;
	public const int SOUND_ALL_STOP = 330;
	/// <summary>
	/// BGM_PLAY_CANCEL and BGM_PLAY_ENABLE (331, 332) differ from BGM_PALY_CANCEL and
	/// BGM_PALY_ENABLE (665, 666); all four are listed with handlers of matching names, so 331 and
	/// 665 reach different members of ScriptExtFunctionCode.
	/// </summary>
	public const int BGM_PLAY_CANCEL = 331;
	public const int BGM_PLAY_ENABLE = 332;
	public const int STREAM_PLAY3 = 333;
	public const int STREAM_STOP3 = 334;
	public const int STREAM_GET_STATUS3 = 335;
	public const int INIT_STREAM_STACK = 336;
	/// <summary>
	/// STREAM_FADE_VOL is 337.
	/// </summary>
	public const int STREAM_FADE_VOL = 337;
	public const int PAUSE_BGM = 338;
	public const int REPLAY_BGM = 339;
	public const int EVSND_CLEAR_CANCEL = 340;
	public const int SOUND_STEP_THREAD = 341;
	/// <summary>
	/// STREAM_ETC (342) is the last sound code; GetConvTable leaves several blank lines after its
	/// entry before the EOH entries, and the codes themselves continue at 343 without a break.
	/// </summary>
	public const int STREAM_ETC = 342;
	/// <summary>
	/// EOH_SYNC_CHARA (343) opens 36 EOH codes ending at EOH_SYNC_FIELD_TBOX_HUTA (378);
	/// EOH_RESET_CHARA (716), CHECK_EOH_SYNC_OBJ (672), IS_EXIST_EOH_CHAR (688) and
	/// WAIT_EOH_SYNC_CHARA (735) were added outside it.
	/// </summary>
	public const int EOH_SYNC_CHARA = 343;
	public const int EOH_SYNC_OBJ = 344;
	public const int EOH_SET_POS = 345;
	public const int EOH_SET_ROT = 346;
	/// <summary>
	/// EOH_GET_POS and EOH_GET_ROT (347, 348) follow their setters at 345 and 346.
	/// </summary>
	public const int EOH_GET_POS = 347;
	public const int EOH_GET_ROT = 348;
	public const int EOH_SET_MOTION = 349;
	public const int EOH_SET_STEP = 350;
	public const int EOH_SET_TEX_ANIM = 351;
	public const int EOH_SET_SCALE = 352;
	public const int EOH_SET_SHOW = 353;
	public const int EOH_GET_SHOW = 354;
	public const int EOH_SET_FRAME_SHOW = 355;
	public const int EOH_SET_SHADOW = 356;
	public const int EOH_SET_TRANSLATE = 357;
	public const int EOH_SYNC_SPRITE = 358;
	/// <summary>
	/// EOH_SET_FOOT_SOUND_ID is 359 and EOH_SET_FOOT_SE_ID is 373; both are listed.
	/// </summary>
	public const int EOH_SET_FOOT_SOUND_ID = 359;
	public const int EOH_SET_FRAME_STATUS = 360;
	public const int EOH_GET_FRAME_POS = 361;
	public const int EOH_SET_SOUND_ID = 362;
	public const int EOH_GET_FRAME_STATUS = 363;
	public const int EOH_SYNC_CHROBJ = 364;
	public const int EOH_SET_FADE_FLAG = 365;
	public const int EOH_RESET_DA_POSITION = 366;
	public const int EOH_SET_SHADOW_FRAME_STATUS = 367;
	public const int EOH_SYNC_SEARCH_CHARA = 368;
	public const int EOH_NORMAL_DRIVE = 369;
	public const int EOH_SYNC_EDIT_OBJ = 370;
	public const int EOH_SET_FRAME_ALPHA = 371;
	public const int EOH_SYNC_FUNCP = 372;
	public const int EOH_SET_FOOT_SE_ID = 373;
	public const int EOH_SYNC_DOOR_PARTS = 374;
	public const int EOH_GET_FRAME_ROT = 375;
	public const int EOH_SET_CHENGE_END = 376;
	public const int EOH_SYNC_FIELD_TBOX = 377;
	public const int EOH_SYNC_FIELD_TBOX_HUTA = 378;
	/// <summary>
	/// ZERO_VECTOR (379) to DIST_VECTOR2 (387) are the vector codes, followed by SQRT, ATAN2F,
	/// ANGLE_CMP, ANGLE_LIMIT, GET_RAND and LINE_POINT_DIST at 388 to 393.
	/// </summary>
	public const int ZERO_VECTOR = 379;
	public const int NORMAL_VECTOR = 380;
	public const int COPY_VECTOR = 381;
	public const int ADD_VECTOR = 382;
	public const int SUB_VECTOR = 383;
	public const int SCALE_VECTOR = 384;
	public const int DIV_VECTOR = 385;
	public const int DIST_VECTOR = 386;
	/// <summary>
	/// DIST_VECTOR is 386 and DIST_VECTOR2 is 387.
	/// </summary>
	public const int DIST_VECTOR2 = 387;
	public const int SQRT = 388;
	public const int ATAN2F = 389;
	public const int ANGLE_CMP = 390;
	public const int ANGLE_LIMIT = 391;
	public const int GET_RAND = 392;
	public const int LINE_POINT_DIST = 393;
	/// <summary>
	/// ADD_CHARA_POS and ADD_CHARA_ROT (394, 395) add to values set by SET_CHARA_POS and
	/// SET_CHARA_ROT (65, 66) under separate codes.
	/// </summary>
	public const int ADD_CHARA_POS = 394;
	public const int ADD_CHARA_ROT = 395;
	public const int GET_PARTS_ORIGIN = 396;
	/// <summary>
	/// CTRLC_STEP to CTRLC_SET_ROT_CANCEL use 397 to 400; CTRLC_STAY (413), CTRLC_ROT_BACK (466)
	/// and CTRLC_PARAM_RESET (476) were added later.
	/// </summary>
	public const int CTRLC_STEP = 397;
	public const int CTRLC_SET_ROTATE = 398;
	public const int CTRLC_MOVE_CAMERA = 399;
	public const int CTRLC_SET_ROT_CANCEL = 400;
	public const int CONV_CHRNO_S2L = 401;
	/// <summary>
	/// SET_CHARA_TYPE is 402 and SET_TYPE is 819.
	/// </summary>
	public const int SET_CHARA_TYPE = 402;
	public const int GET_EVENT_DATA = 403;
	/// <summary>
	/// PAD_AUTO_REPEAT_OFF and PAD_SET_AUTO_REPEAT are 404 and 405.
	/// </summary>
	public const int PAD_AUTO_REPEAT_OFF = 404;
	public const int PAD_SET_AUTO_REPEAT = 405;
	public const int LOAD_SKIN = 406;
	public const int CHK_CAMERA_COL = 407;
	public const int GET_PARTS_FUNC_POS = 408;
	public const int SET_EXIT_FLAG = 409;
	/// <summary>
	/// SET_EXIT_FLAG and GET_EXIT_FLAG are 409 and 410.
	/// </summary>
	public const int GET_EXIT_FLAG = 410;
	public const int GET_E3_VERSION = 411;
	public const int CHK_PAD_CTRL = 412;
	public const int CTRLC_STAY = 413;
	public const int GET_EVENT_INFO_SNDID = 414;
	/// <summary>
	/// GET_PARTS_POS is 415, separate from GET_PARTS_ORIGIN (396) and GET_PARTS_FUNC_POS (408).
	/// </summary>
	public const int GET_PARTS_POS = 415;
	public const int CANCEL_DRAMA_SCENE = 416;
	public const int SET_CHARA_MOT_NOWT = 417;
	/// <summary>
	/// CHARA_NORMAL_DRIVE is 418; OBJS_NORMAL_DRIVE (240) and EOH_NORMAL_DRIVE (369) are separate.
	/// </summary>
	public const int CHARA_NORMAL_DRIVE = 418;
	public const int CHARA_RESET_DA = 419;
	public const int GET_MAP_TYPE = 420;
	/// <summary>
	/// SET_NOW_MAP_NO (421) sets the value whose getter, GET_NOW_MAP_NO, is 58.
	/// </summary>
	public const int SET_NOW_MAP_NO = 421;
	/// <summary>
	/// ESM_INITIALIZE (422) opens twelve ESM codes ending at ESM_SET_VALUE (433).
	/// </summary>
	public const int ESM_INITIALIZE = 422;
	public const int ESM_INIT_FIX = 423;
	public const int ESM_CLEAR = 424;
	public const int ESM_LOAD_BASE = 425;
	public const int ESM_CREATE = 426;
	public const int ESM_FINISH = 427;
	public const int ESM_DELETE = 428;
	public const int ESM_SET_VECT1 = 429;
	public const int ESM_SET_VECT2 = 430;
	public const int ESM_SET_TARGET_ID = 431;
	public const int ESM_LOAD_BASE_PACK = 432;
	public const int ESM_SET_VALUE = 433;
	/// <summary>
	/// EQUEP_STEP is 434; the nearby name EQUIP_DRAW_ONOFF (494) is spelled differently and is a
	/// separate code.
	/// </summary>
	public const int EQUEP_STEP = 434;
	public const int CANCEL_FOOT_SE_UPDATE = 435;
	public const int GET_MONSTER_SIZE = 436;
	/// <summary>
	/// PTT_IS_TORODE_LOAD is 437, the first PTT code; the others sit at 581 to 583 and 586 to 588.
	/// </summary>
	public const int PTT_IS_TORODE_LOAD = 437;
	public const int MAPNAME_STRNCMP = 438;
	public const int VILL_SCRIPT_PAUSE = 439;
	public const int INIT_VILL = 440;
	public const int CHECK_MENU_MODE = 441;
	public const int SET_CMD_OFF_FLAG = 442;
	public const int MAIN_CHARA_DRAW_ATTR = 443;
	public const int MAIN_CHARA_FADE_DIST = 444;
	public const int CANCEL_EVEND_RESET_DA = 445;
	public const int PLAY_TIME_COUNT = 446;
	/// <summary>
	/// MES_MAKE_ST and MES_MAKE_ADD_ST are 447 and 448.
	/// </summary>
	public const int MES_MAKE_ST = 447;
	public const int MES_MAKE_ADD_ST = 448;
	public const int LOAD_CHARA_INFO_CFG = 449;
	public const int LOAD_MOTION_INFO_CFG = 450;
	/// <summary>
	/// SET_LOADBG_FILE2 (451) is independent of SET_LOADBG_FILE (26).
	/// </summary>
	public const int SET_LOADBG_FILE2 = 451;
	/// <summary>
	/// RULA_LOADBG_CASH_FIELD (452) and RULA_MAP_JUMP (453) are joined later by RULA_FLAG (546) and
	/// CHECK_RULA_POINT (652).
	/// </summary>
	public const int RULA_LOADBG_CASH_FIELD = 452;
	public const int RULA_MAP_JUMP = 453;
	public const int SET_TARU_MODE = 454;
	public const int STRM_BGM_UTIL = 455;
	public const int SND_ME_UTIL = 456;
	public const int LOAD_IMG_LANG = 457;
	/// <summary>
	/// LOADING_DISPLAY_OFF (458) through LOAD_CACHE_END (463) are numbered in declaration order, so
	/// the BEGIN and END codes are not numbered as nested pairs.
	/// </summary>
	public const int LOADING_DISPLAY_OFF = 458;
	public const int LOAD_CACHE_BG = 459;
	public const int LOAD_CACHE_BEGIN = 460;
	public const int LOADING_DISPLAY_BEGIN = 461;
	public const int LOADING_DISPLAY_END = 462;
	public const int LOAD_CACHE_END = 463;
	public const int GET_TIME = 464;
	/// <summary>
	/// SET_MPCHARA_MOTION is 465.
	/// </summary>
	public const int SET_MPCHARA_MOTION = 465;
	public const int CTRLC_ROT_BACK = 466;
	public const int DELETE_VILLAGER = 467;
	public const int STAIRS_FUNC_POINT = 468;
	public const int RUN_EVENT_BATTLE = 469;
	public const int CHARA_FRAME_APPLY_MATRIX = 470;
	public const int SET_MAPOBJ_NEAR_DIST = 471;
	public const int LOAD_VILLAGE_SWITCH = 472;
	public const int SET_PARTY_TALK_ENABLE = 473;
	public const int PAUSE_VILLAGE_LOAD = 474;
	public const int LOAD_MAP_CACHE_BG = 475;
	public const int CTRLC_PARAM_RESET = 476;
	public const int SET_CTRLC_PARAM_HGTOFFS = 477;
	public const int SET_VILLAGER_ACTION = 478;
	public const int FIND_ITEM_ENTRY = 479;
	public const int PAUSE_FIELD_BLOCK = 480;
	/// <summary>
	/// GET_CHILD_STACK and RELEASE_STACK are 481 and 482.
	/// </summary>
	public const int GET_CHILD_STACK = 481;
	public const int RELEASE_STACK = 482;
	public const int SET_END_CODE = 483;
	/// <summary>
	/// SET_CONTROL_CHRID (484) sets the value whose getter, GET_CONTROL_CHRID, is 245.
	/// </summary>
	public const int SET_CONTROL_CHRID = 484;
	public const int GET_TALK_MES_CODE = 485;
	/// <summary>
	/// GET_VILLAGER_TALKCNT and SET_VILLAGER_TALKCNT are 486 and 487, getter before setter.
	/// </summary>
	public const int GET_VILLAGER_TALKCNT = 486;
	public const int SET_VILLAGER_TALKCNT = 487;
	public const int GET_TIME_BAND = 488;
	/// <summary>
	/// SET_SCENARIO and GET_SCENARIO are 489 and 490.
	/// </summary>
	public const int SET_SCENARIO = 489;
	public const int GET_SCENARIO = 490;
	public const int LOAD_VILL_SCENE_DATA = 491;
	/// <summary>
	/// EVENT_BOOT_CLEAR and EVENT_BOOT_ENTRY are 492 and 493; BOOT_EVENT (803) and BOOT_EVENT_WOLF
	/// (821) are separate codes.
	/// </summary>
	public const int EVENT_BOOT_CLEAR = 492;
	public const int EVENT_BOOT_ENTRY = 493;
	public const int EQUIP_DRAW_ONOFF = 494;
	public const int LOAD_CONTROL_CHARA = 495;
	/// <summary>
	/// SET_OFFSET_OFS and RESET_OFFSET_OFS are 496 and 497; RESET_CAMERA_OFFSET_OFS (709) is
	/// another code.
	/// </summary>
	public const int SET_OFFSET_OFS = 496;
	public const int RESET_OFFSET_OFS = 497;
	public const int CHECK_CHARA_NOW_PARTY = 498;
	public const int EVCMR_CTRL_MODE = 499;
	/// <summary>
	/// LOAD_CASHE_FIELD (500), CANCEL_LOAD_FIELD (501) and LOAD_FIELD (522) are three separate
	/// field-loading codes.
	/// </summary>
	public const int LOAD_CASHE_FIELD = 500;
	public const int CANCEL_LOAD_FIELD = 501;
	public const int SEARCH_DOOR_POS = 502;
	public const int CHECK_KEY_CONDITION = 503;
	public const int CHECK_HIT = 504;
	public const int MOVE_CHECK = 505;
	public const int SET_LOADBG_SOUND = 506;
	public const int SET_PARTY_NPCID = 507;
	public const int DELETE_PARTY_NPCID = 508;
	public const int CREATE_ROTATION = 509;
	public const int DOF_CHANGE_PARAM = 510;
	public const int GRAYSCALE_FILTER = 511;
	public const int GET_VILL_MESSAGE_SE = 512;
	/// <summary>
	/// SET_CAMERA_NPOS, SET_CAMERA_NREF, GET_CAMERA_NPOS and GET_CAMERA_NREF are 513 to 516, both
	/// setters first.
	/// </summary>
	public const int SET_CAMERA_NPOS = 513;
	public const int SET_CAMERA_NREF = 514;
	public const int GET_CAMERA_NPOS = 515;
	public const int GET_CAMERA_NREF = 516;
	public const int GET_VILL_CHARAID = 517;
	public const int GET_VILL_UNIQUE = 518;
	/// <summary>
	/// RELEASE_NPC_STACK and RELOCATE_NPC_STACK are 519 and 520.
	/// </summary>
	public const int RELEASE_NPC_STACK = 519;
	public const int RELOCATE_NPC_STACK = 520;
	public const int GET_VILLCHR_INITPRM = 521;
	public const int LOAD_FIELD = 522;
	public const int SET_DIST_CLIP_FLAG = 523;
	public const int SET_CHARA_WIND = 524;
	/// <summary>
	/// SET_MAP_FLAG and GET_MAP_FLAG are 525 and 526.
	/// </summary>
	public const int SET_MAP_FLAG = 525;
	public const int GET_MAP_FLAG = 526;
	public const int INIT_CHARA_LIGHT = 527;
	public const int ASSIGN_CHARA_LIGHT = 528;
	/// <summary>
	/// GET_LIGHT_PARAM and SET_LIGHT_PARAM are 529 and 530, getter first.
	/// </summary>
	public const int GET_LIGHT_PARAM = 529;
	public const int SET_LIGHT_PARAM = 530;
	public const int GET_SCREEN_SIZE = 531;
	public const int SPOT_CONTROL = 532;
	public const int SET_FIELD_BUILD_INFO = 533;
	public const int SET_TAIMATSU_CTRL = 534;
	public const int REALLOC_FIELD_MEMRY = 535;
	public const int CHECK_ITEM_SPACE = 536;
	public const int GET_MENU_ENDACT = 537;
	public const int COPY_LIGHT_INFO = 538;
	public const int PRESET_SNDSET_ID = 539;
	public const int SET_KANOKE_FLAG = 540;
	public const int JOIN_PARTY_CHARA = 541;
	public const int PLAYER_LEVEL_UP = 542;
	public const int GET_BROKENOBJ_ITEMNO = 543;
	public const int HEAL_PARTY_ALL_PARAM = 544;
	public const int MESSAGE_CLIP = 545;
	public const int RULA_FLAG = 546;
	public const int RECOVER_CHARA_MATRIX = 547;
	/// <summary>
	/// SET_NOW_SUBMAP_NO (548) is the setter for the value whose getter, GET_NOW_SUBMAP_NO, is 59.
	/// </summary>
	public const int SET_NOW_SUBMAP_NO = 548;
	public const int SET_SHADOW_BBOX_FLAG = 549;
	public const int EX_SHADOW_LIGHT = 550;
	public const int CHK_APAD_CTRL = 551;
	public const int ENCOUNT_FLAG = 552;
	public const int REPLACE_FIELD_NPC = 553;
	public const int NAVI_MAP_FLAG = 554;
	public const int RAIN_EFFECT = 555;
	/// <summary>
	/// SET_COLOR_FILTER to COLOR_FILTER use 556 to 559; GRAYSCALE_FILTER (511) and the sepia pair
	/// (701, 702) are separate.
	/// </summary>
	public const int SET_COLOR_FILTER = 556;
	public const int GET_COLOR_FILTER = 557;
	public const int INIT_COLOR_FILTER = 558;
	public const int COLOR_FILTER = 559;
	public const int MOV_FTOI = 560;
	public const int SET_PARTY_NPC_STEP_FLAG = 561;
	public const int RESTORED_AFTER_ME_SOUND = 562;
	public const int CAMERA_MINDIST_BYPASS = 563;
	/// <summary>
	/// SET_VILL_NOTICE_MODE and GET_VILL_NOTICE_MODE are 564 and 565; EVCHR_NOTICE_MODE (580) is
	/// another code.
	/// </summary>
	public const int SET_VILL_NOTICE_MODE = 564;
	public const int GET_VILL_NOTICE_MODE = 565;
	public const int LOAD_READ_STACK = 566;
	public const int ENTRY_MAP_ANIME = 567;
	public const int GET_MAP_INFO = 568;
	public const int BTL_SCORE_FLGCHNG = 569;
	public const int GET_FIELD_CORD = 570;
	public const int GOTO_SHIP = 571;
	public const int MG_WAIT_FRAME = 572;
	public const int CMP_PARTS_ID = 573;
	public const int SET_CHARA_MOT_RATE = 574;
	/// <summary>
	/// LOAD_BGM_THREAD, LOAD_SOUND_SYNC and LOAD_SOUND_THREAD take 575 to 577.
	/// </summary>
	public const int LOAD_BGM_THREAD = 575;
	public const int LOAD_SOUND_SYNC = 576;
	public const int LOAD_SOUND_THREAD = 577;
	public const int SET_ROLL = 578;
	public const int FLAG_SHOP = 579;
	public const int EVCHR_NOTICE_MODE = 580;
	/// <summary>
	/// GET_PTT_MES_CODE, PTT_TALK_COUNT and PTT_ACTIVE_FNAME take 581 to 583, with PLAY_BGM_VFWAIT
	/// (584) and CANCEL_PLAY_BGM_WAIT (585) before the PTT names resume at 586.
	/// </summary>
	public const int GET_PTT_MES_CODE = 581;
	public const int PTT_TALK_COUNT = 582;
	public const int PTT_ACTIVE_FNAME = 583;
	public const int PLAY_BGM_VFWAIT = 584;
	public const int CANCEL_PLAY_BGM_WAIT = 585;
	public const int PTT_INTERRUPT_CODE = 586;
	public const int PTT_OUTLINE_FLAG = 587;
	public const int PTT_NOW_TALK_CHRID = 588;
	public const int SOUND_PORT_VOL = 589;
	public const int CREATE_BOUND_BOX = 590;
	public const int TV_WIDE_MODE = 591;
	public const int SET_BGM_SOUND_ID = 592;
	public const int SAVE_BGM = 593;
	public const int SET_EVENT_BGM_MODE = 594;
	public const int CHECK_SWORD_TYPE = 595;
	public const int GET_AREA_NO = 596;
	public const int SET_MES_STR_MONS_TEAM = 597;
	public const int SET_MONS_TEAM_NAME = 598;
	public const int CANCEL_SNDCTRL_RESET = 599;
	public const int LOAD_WEAPON = 600;
	public const int FIELD_AUTO_ONOFF_SWITCH = 601;
	public const int CHARA_BLUR_INFO = 602;
	public const int SET_CHARA_BLUR = 603;
	public const int GET_SOUND_TEST = 604;
	public const int SET_NORTH = 605;
	public const int SAVE_BGM_MCLOAD = 606;
	public const int DRAW_MONEY_FLAG = 607;
	public const int GET_MENU_END_VOL = 608;
	public const int CREATE_EFFECT_SPT = 609;
	public const int RESET_TARU_HOLD = 610;
	public const int LEAVE_PARTY_CHARA = 611;
	public const int TARU_INIT = 612;
	public const int CASINO_COIN = 613;
	public const int SET_RIDE_MODE = 614;
	public const int EXIT_PUSH_CTRL = 615;
	public const int T03_ZOU_POS = 616;
	public const int GET_HP = 617;
	public const int GET_VILL_PROG_NO = 618;
	public const int VOL_FADE = 619;
	public const int SAVE_DATA_CTRL = 620;
	public const int TORODE_CTRL = 621;
	public const int GET_BATTLE_RESULT = 622;
	public const int LOAD_MONSTER = 623;
	public const int MY_MONSTER_TEAM_MEMBER = 624;
	public const int RESET_CAMERA_MATRIX = 625;
	/// <summary>
	/// DEBUG_COMMAND is 626; DEBUG_STOP_WATCH_START and STOP are 717 and 718.
	/// </summary>
	public const int DEBUG_COMMAND = 626;
	public const int DRAW_SHADOW_Y = 627;
	public const int CLEAR_FIELD_BUILD_EXT_INFO = 628;
	public const int LEARN_SPELL = 629;
	public const int COMMAND_CTRL_ENABLE = 630;
	/// <summary>
	/// BEGIN_WEATHER and END_WEATHER are 631 and 632.
	/// </summary>
	public const int BEGIN_WEATHER = 631;
	public const int END_WEATHER = 632;
	public const int VIEW_MODE = 633;
	public const int LOAD_BATTLE_BGM = 634;
	public const int SET_PARTY_LINE = 635;
	public const int IS_RIDE_MODE = 636;
	public const int GET_PARTY_LIVE_TOP = 637;
	public const int FIELD_TBOX_ITEM = 638;
	public const int HEEP_SAVE_DATA = 639;
	public const int MONS_TEAM_ADD_STOCK = 640;
	public const int LOAD_BOOK_MANAGER = 641;
	public const int GET_BOOK_ID = 642;
	public const int GET_BOOK_MES_CODE = 643;
	public const int KNOW_RECIPE = 644;
	public const int GET_VILL_MODEL = 645;
	public const int SING_ANIMAL = 646;
	public const int GET_ANIMAL_MODEL = 647;
	public const int GAME_SHOW_VER = 648;
	public const int FIELD_ANIMAL_ITEM = 649;
	public const int BTLBGM_LOAD_CANCEL = 650;
	public const int LOAD_OWNER = 651;
	public const int CHECK_RULA_POINT = 652;
	public const int DRAW_SKY_FLAG = 653;
	/// <summary>
	/// SET_CHARA_SE_VOL and DEFAULT_CHARA_SE_VOL are 654 and 655.
	/// </summary>
	public const int SET_CHARA_SE_VOL = 654;
	public const int DEFAULT_CHARA_SE_VOL = 655;
	public const int SET_MES_RECIPE = 656;
	public const int PARTY_TALK_FUNC = 657;
	public const int CAMERA_CTRL_MODE = 658;
	public const int LOAD_SCRIPT2 = 659;
	public const int CHANGE_TREE_DIST = 660;
	public const int VCMD_OPERATION = 661;
	public const int SET_TALK_MODE = 662;
	public const int SET_DOOR_MODE = 663;
	public const int SET_MENU_MODE = 664;
	/// <summary>
	/// BGM_PALY_CANCEL and BGM_PALY_ENABLE (665, 666) are separate from 331 and 332; their table
	/// entries wrap Func._BGM_PALY_CANCEL and Func._BGM_PALY_ENABLE.
	/// </summary>
	public const int BGM_PALY_CANCEL = 665;
	public const int BGM_PALY_ENABLE = 666;
	/// <summary>
	/// MT_TEST (667) and TEST (668) are the last codes before a gap, since neither 669 nor 670 is
	/// declared anywhere in the class.
	/// </summary>
	public const int MT_TEST = 667;
	public const int TEST = 668;
	/// <summary>
	/// GET_DELTA_FRAME (671) resumes the count-up after the gap, and it runs without further holes
	/// to 742.
	/// </summary>
	public const int GET_DELTA_FRAME = 671;
	public const int CHECK_EOH_SYNC_OBJ = 672;
	public const int SHOW_EVENT_NAME = 673;
	/// <summary>
	/// SET_CAMERA_REF_GROUND and GET_CAMERA_REF_GROUND are 674 and 675.
	/// </summary>
	public const int SET_CAMERA_REF_GROUND = 674;
	public const int GET_CAMERA_REF_GROUND = 675;
	public const int CAMERA_SETUSERSTOP = 676;
	public const int GET_TOUCH_PAD_STAT = 677;
	/// <summary>
	/// TALK_ENABLE_NPC is 678; its entry in GetConvTable names it as
	/// ScriptExtFunctionTable.TALK_ENABLE_NPC, which is the same constant as the unqualified name.
	/// </summary>
	public const int TALK_ENABLE_NPC = 678;
	public const int GET_MES_SELECT_IDX = 679;
	public const int GET_VILLTALK_STAT = 680;
	public const int MSG_LOCK = 681;
	public const int IS_FADE_END = 682;
	public const int RYUJINO_PRIZE = 683;
	/// <summary>
	/// NPCCOL_SET and NPCCOL_ENABLE are 684 and 685.
	/// </summary>
	public const int NPCCOL_SET = 684;
	public const int NPCCOL_ENABLE = 685;
	public const int IS_READY_NPC = 686;
	public const int VTALK_PAD_ALPHA_SW = 687;
	public const int IS_EXIST_EOH_CHAR = 688;
	public const int AUTO_SAVE = 689;
	public const int EXIT_MOVE_END = 690;
	public const int SET_PRIORITY_BLOCK = 691;
	public const int GET_FOOT_POLY = 692;
	public const int IS_EXIST_VILL_CHAR = 693;
	public const int DOUBLE_MESWINDOW = 694;
	public const int GET_WIN_STAT3 = 695;
	public const int READY_ANYWHERE_TAP = 696;
	/// <summary>
	/// SMALL_MEDAL_ADD, SMALL_MEDAL_GET, SMALL_MEDAL_HOLD_GET and SMALL_MEDAL_HOLD_SUB use 697 to
	/// 700.
	/// </summary>
	public const int SMALL_MEDAL_ADD = 697;
	public const int SMALL_MEDAL_GET = 698;
	public const int SMALL_MEDAL_HOLD_GET = 699;
	public const int SMALL_MEDAL_HOLD_SUB = 700;
	/// <summary>
	/// SET_SEPIA_TONE_EFFECT and RESET_SEPIA_TONE_EFFECT are 701 and 702.
	/// </summary>
	public const int SET_SEPIA_TONE_EFFECT = 701;
	public const int RESET_SEPIA_TONE_EFFECT = 702;
	public const int CFUSION_ITEM_SELL_CTRL = 703;
	/// <summary>
	/// SET_EVENT_EFFECT_CAMERA and RESET_EVENT_EFFECT_CAMERA are 704 and 705.
	/// </summary>
	public const int SET_EVENT_EFFECT_CAMERA = 704;
	public const int RESET_EVENT_EFFECT_CAMERA = 705;
	public const int CHANGE_OBJ_LAYER = 706;
	public const int MOVIE_VIEWER_MODE = 707;
	public const int SET_FOG_DENSITY = 708;
	public const int RESET_CAMERA_OFFSET_OFS = 709;
	public const int ANY_TAP_WAIT = 710;
	public const int GOTO_TITLE = 711;
	public const int PAD_MOVE_CLEAR = 712;
	/// <summary>
	/// BLACKGROUND_ON and BLACKGROUND_OFF are 713 and 714.
	/// </summary>
	public const int BLACKGROUND_ON = 713;
	public const int BLACKGROUND_OFF = 714;
	public const int SET_ALLDRAWOFF = 715;
	public const int EOH_RESET_CHARA = 716;
	/// <summary>
	/// DEBUG_STOP_WATCH_START and DEBUG_STOP_WATCH_STOP are 717 and 718.
	/// </summary>
	public const int DEBUG_STOP_WATCH_START = 717;
	public const int DEBUG_STOP_WATCH_STOP = 718;
	public const int IS_CHARA_ACTIVE = 719;
	/// <summary>
	/// SET_FIELD_BUILD_INFO_BG and WAIT_FIELD_BUILD_INFO_BG are 720 and 721; SET_FIELD_BUILD_INFO
	/// (533) and CLEAR_FIELD_BUILD_EXT_INFO (628) are separate.
	/// </summary>
	public const int SET_FIELD_BUILD_INFO_BG = 720;
	public const int WAIT_FIELD_BUILD_INFO_BG = 721;
	/// <summary>
	/// START_FADE_OUT_SE and IS_FADE_OUT_SE are 722 and 723.
	/// </summary>
	public const int START_FADE_OUT_SE = 722;
	public const int IS_FADE_OUT_SE = 723;
	public const int CONTROL_DYMMY_ANIME = 724;
	public const int RESET_TALK_LIGHT_FLAG = 725;
	public const int SND_SE_DELAY = 726;
	/// <summary>
	/// RESET_CTRLC_PARAM_HGTOFFS (727) undoes the name set by SET_CTRLC_PARAM_HGTOFFS (477) under a
	/// separate code.
	/// </summary>
	public const int RESET_CTRLC_PARAM_HGTOFFS = 727;
	public const int TOUCH_PAD_ALL_ONOFF = 728;
	public const int GET_AUTOSAVE_MAPNAME = 729;
	public const int RESET_CTRLC_PARAM_OLD_REF = 730;
	public const int RELEASE_ASSETS_AND_MEMORY = 731;
	public const int GET_BGM_TIME = 732;
	public const int COMPULSION_BATTLE_SAVE = 733;
	public const int REGIST_RESUME_MAP_OBJ = 734;
	public const int WAIT_EOH_SYNC_CHARA = 735;
	public const int REGIST_RESUME_FUNC_POINT = 736;
	public const int RESUME_BOSS_SAVE = 737;
	public const int ENABLE_SUSPEND_SAVE = 738;
	/// <summary>
	/// SKIP_MAPJUMP_AUTO_SAVE and DISABLE_MAPJUMP_AUTO_SAVE are 739 and 740; AUTO_SAVE itself is
	/// 689.
	/// </summary>
	public const int SKIP_MAPJUMP_AUTO_SAVE = 739;
	public const int DISABLE_MAPJUMP_AUTO_SAVE = 740;
	public const int GET_SAVE_MAPOBJ_POS = 741;
	/// <summary>
	/// GET_SAVE_FUNCPOINT (742) ends the first numbered run, and 743 to 799 are left undeclared
	/// before the next block.
	/// </summary>
	public const int GET_SAVE_FUNCPOINT = 742;

	/// <summary>
	/// A second run starts at 800 and counts up by one to 821; the values here are padded into a
	/// column, which has no effect on them.
	/// </summary>
	public const int GET_CTRL_CHARA_ID  = 800;
	/// <summary>
	/// GET_UNI2CHRID and GET_CHRID2UNI (801, 802) are separate from GET_UNIQUE_ID and GET_CHARA_ID
	/// (805, 806).
	/// </summary>
	public const int GET_UNI2CHRID      = 801;
	public const int GET_CHRID2UNI      = 802;
	/// <summary>
	/// BOOT_EVENT is 803 and BOOT_EVENT_WOLF is 821.
	/// </summary>
	public const int BOOT_EVENT         = 803;
	public const int GET_THROW_POINT    = 804;

	/// <summary>
	/// GET_UNIQUE_ID and GET_CHARA_ID are 805 and 806.
	/// </summary>
	public const int GET_UNIQUE_ID      = 805;
	public const int GET_CHARA_ID       = 806;
	public const int GET_ACTION_ID      = 807;
	/// <summary>
	/// GET_ACTION_ID and SET_ACTION_ID are 807 and 808.
	/// </summary>
	public const int SET_ACTION_ID      = 808;

	/// <summary>
	/// TALK_COUNT is 809, distinct from PTT_TALK_COUNT (582) and the villager talk-count pair (486,
	/// 487).
	/// </summary>
	public const int TALK_COUNT         = 809;
	public const int GET_FLDNPC_SPEED   = 810;
	public const int GET_BLKDOG_POS     = 811;

	/// <summary>
	/// SET_CHARA_MOTION (812) is a different code from SET_MOTION (68), EOH_SET_MOTION (349) and
	/// OBJS_SET_MOTION (215).
	/// </summary>
	public const int SET_CHARA_MOTION   = 812;
	public const int SET_CHARA_TANIME   = 813;
	public const int CHECK_RUN_MOTION   = 814;
	/// <summary>
	/// SET_DRAW_ATTR is 815 and MAIN_CHARA_DRAW_ATTR is 443.
	/// </summary>
	public const int SET_DRAW_ATTR      = 815;
	/// <summary>
	/// SET_CHENGE_STEP (816) is separate from OBJS_CHENGE_STEP (219).
	/// </summary>
	public const int SET_CHENGE_STEP    = 816;
	/// <summary>
	/// SET_CHARA_ALPHA is 817; EOH_SET_FRAME_ALPHA (371) is a different code.
	/// </summary>
	public const int SET_CHARA_ALPHA    = 817;
	public const int SET_STATUS_VILL    = 818;
	/// <summary>
	/// SET_TYPE is 819 and SET_CHARA_TYPE is 402; both are listed.
	/// </summary>
	public const int SET_TYPE           = 819;

	/// <summary>
	/// SET_PROHIBIT_CMD_FRAME is 820, and its table entry carries the same note as this line.
	/// </summary>
	public const int SET_PROHIBIT_CMD_FRAME   = 820;   //プレイヤーコマンドを禁止するフレームを設定する
	/// <summary>
	/// BOOT_EVENT_WOLF, 821, is the highest code declared, so the next unused value above all codes
	/// is 822.
	/// </summary>
	public const int BOOT_EVENT_WOLF          = 821;

    /// <summary>
    /// MAXFUNCNUM is static readonly rather than const, so its value is read at run time instead of
    /// being copied into callers; 1500 is above the highest code, 821, which leaves 822 to 1499
    /// free.
    /// </summary>
    public static readonly int MAXFUNCNUM = 1500;

    /// <summary>
    /// Returns MAXFUNCNUM, 1500, as this table's limit; every code declared here, from 0 to 821, is
    /// below it, and a new code at 1500 or above would exceed the value this method reports.
    /// </summary>
    public override int GetConvTableMax()
    {
        return(MAXFUNCNUM);
    }

    /// <summary>
    /// Builds the table on each call: one new ScriptExtFunctionCode, then a new array of
    /// FUNCCONVTABLE entries, so two calls give two arrays whose delegates are bound through two
    /// different instances.
    /// </summary>
    public override FUNCCONVTABLE[] GetConvTable()
    { 
        // C# does not allow a static member to be reached through an instance reference, so each
        // Func._NAME used below is an instance member of this one object, and every delegate in
        // one table is taken from it.
        ScriptExtFunctionCode Func = new ScriptExtFunctionCode();

        // The code for each entry is its second argument, not its place in the array, so moving an
        // entry does not change the number it answers to; a constant added without an entry here
        // gets no handler from this table.
        FUNCCONVTABLE[] mTable = {
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PADON ), GET_PADON ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PADDOWN ), GET_PADDOWN ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PADUP ), GET_PADUP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_APAD ), GET_APAD ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GOTO_INTERIOR ), GOTO_INTERIOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GOTO_OUTSIDE ), GOTO_OUTSIDE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INITIALIZE ), INITIALIZE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_CHARA ), LOAD_CHARA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHARA_ACTIVE ), CHARA_ACTIVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CLEAR_STACK ), CLEAR_STACK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FLAG ), SET_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_FLAG ), GET_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CNT ), SET_CNT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CNT ), GET_CNT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CURRENT_DIR ), SET_CURRENT_DIR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DELETE_CHARA ), DELETE_CHARA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_MOTION ), LOAD_MOTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MAP_JUMP ), MAP_JUMP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DEL_EXT_MOTION ), DEL_EXT_MOTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_WORLD_COORD ), SET_WORLD_COORD ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FINISH ), FINISH ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_IMG ), LOAD_IMG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DEL_IMG ), DEL_IMG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_LOCAL_FLAG ), SET_LOCAL_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_LOCAL_FLAG ), GET_LOCAL_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_LOADBG_FILE ), SET_LOADBG_FILE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_LOADBG_FILE ), CHECK_LOADBG_FILE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ADD_ITEM ), ADD_ITEM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_MOVIE ), LOAD_MOVIE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_LOCAL_CNT ), INIT_LOCAL_CNT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CROSSFADE ), SET_CROSSFADE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_TIME ), SET_TIME ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_ACTIVE_LIGHT ), SET_ACTIVE_LIGHT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PAKU_ANIM ), SET_PAKU_ANIM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_PAKU_ANIM ), RESET_PAKU_ANIM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TRG_PAKU_ANIM ), TRG_PAKU_ANIM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_CAMERA ), RESET_CAMERA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PAKU_MOTION ), SET_PAKU_MOTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_PAKU_MOTION ), RESET_PAKU_MOTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TRG_PAKU_MOTION ), TRG_PAKU_MOTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_BG_COLOR ), SET_BG_COLOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MENU_PARAM ), GET_MENU_PARAM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_LOCAL_CNT ), SET_LOCAL_CNT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_LOCAL_CNT ), GET_LOCAL_CNT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_LOCAL_CNT2 ), GET_LOCAL_CNT2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PROJECTION ), SET_PROJECTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PROJECTION ), GET_PROJECTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FADE_IN ), SET_FADE_IN ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FADE_OUT ), SET_FADE_OUT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CD_SEEK ), CD_SEEK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_ROT_LOOK_POS ), GET_ROT_LOOK_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MOTION_BLUR ), SET_MOTION_BLUR),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SCRIPT ), LOAD_SCRIPT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_TALK_CAMERA ), SET_TALK_CAMERA),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._COPY_CHARA ), COPY_CHARA),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_START_BUTTON ), GET_START_BUTTON),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FUNC_POINT_SHOW ), FUNC_POINT_SHOW),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_NOW_MAP_NO ), GET_NOW_MAP_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_NOW_SUBMAP_NO ), GET_NOW_SUBMAP_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_OLD_MAP_NO ), GET_OLD_MAP_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_OLD_SUBMAP_NO ), GET_OLD_SUBMAP_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_POS ), GET_CHARA_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_TALK_POS ), GET_CHARA_TALK_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TURN_CHARA ), TURN_CHARA),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_POS ), SET_CHARA_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_ROT ), SET_CHARA_ROT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_ROT ), GET_CHARA_ROT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MOTION ), SET_MOTION),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_STEP ), SET_STEP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_BONE_ANIM ), SET_BONE_ANIM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_SCALE ), SET_SCALE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_REFERENCE ), SET_REFERENCE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DEL_REFERENCE ), DEL_REFERENCE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_COORDINATE_ANGLE ), GET_COORDINATE_ANGLE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_WIDTH ), GET_CHARA_WIDTH),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_HEIGHT ), GET_CHARA_HEIGHT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_WEIGHT ), GET_CHARA_WEIGHT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_SHOW ), SET_CHARA_SHOW),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_SHOW ), GET_CHARA_SHOW),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHARA_DA_ENABLE ), CHARA_DA_ENABLE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHARA_RESET_MOTION ), CHARA_RESET_MOTION),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_OBJPOS ), GET_CHARA_OBJPOS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MES_MAKE ), MES_MAKE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MES_CLOSE ), MES_CLOSE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MES_NEXTPAGE ), MES_NEXTPAGE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_AUTOSET ), SET_MES_AUTOSET),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_SHIPPO ), SET_MES_SHIPPO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_POS ), SET_MES_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_DRAWSPEED ), SET_MES_DRAWSPEED),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_CURSOR ), SET_MES_CURSOR),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_MES_COMPLETE ), CHECK_MES_COMPLETE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_MES_WAIT ), CHECK_MES_WAIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_MES ), CHECK_MES),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_OKURI ), SET_MES_OKURI),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_WIN_FLAG ), SET_MES_WIN_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CAMERA_POS ), SET_CAMERA_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CAMERA_POS ), GET_CAMERA_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CAMERA_REF ), SET_CAMERA_REF),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CAMERA_REF ), GET_CAMERA_REF),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CAMERA_SPEED ), SET_CAMERA_SPEED),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CAMERA_STEP ), CAMERA_STEP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_WINDOW_MODE ), SET_MES_WINDOW_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_PRESET ), SET_MES_PRESET),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_ITEM_DIRECT ), SET_MES_ITEM_DIRECT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_ITEM ), SET_MES_ITEM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_VALUE ), SET_MES_VALUE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MES_STATUS ), GET_MES_STATUS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PARTY_CHARA_MES_NO ), GET_PARTY_CHARA_MES_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MES_WINDOW_MODE ), GET_MES_WINDOW_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MES_VOICE ), GET_MES_VOICE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_QUESTION_GYOU ), SET_MES_QUESTION_GYOU),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MES_QUESTION_GYOU ), GET_MES_QUESTION_GYOU),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_CLOSE_CNT ), SET_MES_CLOSE_CNT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_ETC ), SET_MES_ETC),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MES_ETC ), GET_MES_ETC),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_MES ), LOAD_MES),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MES_SE_PLAY ), MES_SE_PLAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_STR ), SET_MES_STR),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MES_OKURI ), GET_MES_OKURI),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_MES_NO ), CHECK_MES_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MES_MAKE_ADD ), MES_MAKE_ADD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_VOICE_SE ), SET_MES_VOICE_SE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_INIT ), ASQ_INIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_SYNC_CHARA ), ASQ_SYNC_CHARA),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_SET_POS ), ASQ_SET_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_MOVE ), ASQ_MOVE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_MOVE_STEP ), ASQ_MOVE_STEP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_ROT_REF ), ASQ_ROT_REF),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_ROT_ANGLE ), ASQ_ROT_ANGLE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_CLEAR_ROT ), ASQ_CLEAR_ROT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_WAIT_ROT ), ASQ_WAIT_ROT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_ROT_MOVE ), ASQ_ROT_MOVE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_SET_ROT ), ASQ_SET_ROT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_DELAY_ROT ), ASQ_DELAY_ROT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_CHECK ), ASQ_CHECK),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_MOTION_TRG ), ASQ_MOTION_TRG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_MOTION_PLAY ), ASQ_MOTION_PLAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_MOTION_STOP ), ASQ_MOTION_STOP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_MOTION_NEXT ), ASQ_MOTION_NEXT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_ANIME_TRG ), ASQ_ANIME_TRG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_ANIME ),ASQ_ANIME ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASQ_SE_PLAY),ASQ_SE_PLAY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IMG_SET_DRAW),IMG_SET_DRAW ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IMG_SET_GET),IMG_SET_GET ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IMG_SET_PUT),IMG_SET_PUT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IMG_SET_NAME),IMG_SET_NAME ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IMG_SET_MOVE),IMG_SET_MOVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IMG_SET_FADE),IMG_SET_FADE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IMG_SET_COLOR),IMG_SET_COLOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_INIT),SPRITE_INIT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_DRAW), SPRITE_SET_DRAW),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_TYPE), SPRITE_SET_TYPE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_TEXTURE), SPRITE_SET_TEXTURE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_POS), SPRITE_SET_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_PUTSIZE), SPRITE_SET_PUTSIZE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_UVSIZE), SPRITE_SET_UVSIZE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_COLOR), SPRITE_SET_COLOR),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_SCALE), SPRITE_SET_SCALE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPRITE_SET_ALPHAB), SPRITE_SET_ALPHAB),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_CHECK), CMRS_CHECK),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_INIT), CMRS_INIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_PR_DELAY), CMRS_PR_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SET_POS),CMRS_SET_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SET_REF),CMRS_SET_REF ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE),CMRS_MOVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE_REF),CMRS_MOVE_REF ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_INIT_PAS), CMRS_INIT_PAS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SET_PAS_FRM), CMRS_SET_PAS_FRM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_ADD_PAS), CMRS_ADD_PAS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_START_PAS), CMRS_START_PAS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_AHD_DELAY), CMRS_AHD_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SET_ANGLE), CMRS_SET_ANGLE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SET_HEIGHT), CMRS_SET_HEIGHT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SET_DIST), CMRS_SET_DIST),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SET_AHD), CMRS_SET_AHD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE_AHD), CMRS_MOVE_AHD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_SYNC_OBJ), CMRS_SYNC_OBJ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_RELEASE_OBJ), CMRS_RELEASE_OBJ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_FADE_DELAY), CMRS_FADE_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_FADE_INIT), CMRS_FADE_INIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_FADE_IN), CMRS_FADE_IN),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_FADE_OUT), CMRS_FADE_OUT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_PR_SLOWING), CMRS_PR_SLOWING),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_AHD_SLOWING), CMRS_AHD_SLOWING),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_AHD_KEEP), CMRS_AHD_KEEP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_AHD_RETURN), CMRS_AHD_RETURN),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_PR_KEEP), CMRS_PR_KEEP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_PR_RETURN), CMRS_PR_RETURN),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_QUAKE_DELAY), CMRS_QUAKE_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_QUAKE), CMRS_QUAKE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE2), CMRS_MOVE2),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE_AHD2), CMRS_MOVE_AHD2),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_CHARA_DELAY),CMRS_CHARA_DELAY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_CHARA_ATTACH), CMRS_CHARA_ATTACH),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE_POS), CMRS_MOVE_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_QUAKE2), CMRS_QUAKE2),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE_REF2), CMRS_MOVE_REF2),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_MOVE_POS2), CMRS_MOVE_POS2),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMRS_ANXIETY), CMRS_ANXIETY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_CHECK), OBJS_CHECK),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_INIT), OBJS_INIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SYNC_OBJ), OBJS_SYNC_OBJ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_POS_DELAY), OBJS_POS_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_POS), OBJS_SET_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_MOVE), OBJS_MOVE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_INIT_PAS), OBJS_INIT_PAS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_PAS_FRM), OBJS_SET_PAS_FRM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_ADD_PAS), OBJS_ADD_PAS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_START_PAS), OBJS_START_PAS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_ROT_DELAY), OBJS_ROT_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_ROT), OBJS_SET_ROT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_ROTATION), OBJS_ROTATION),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_REFERENCE), OBJS_REFERENCE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_MOTION_DELAY), OBJS_MOTION_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_MOTION), OBJS_SET_MOTION),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_NEXT_MOTION), OBJS_NEXT_MOTION),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_MOTION_WAIT), OBJS_MOTION_WAIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SEQ_MOT_TRG), OBJS_SEQ_MOT_TRG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_CHENGE_STEP), OBJS_CHENGE_STEP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_TEXA_DELAY), OBJS_TEXA_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_TEX_ANIME), OBJS_TEX_ANIME),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SEQ_MOT_TRG_WAIT), OBJS_SEQ_MOT_TRG_WAIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_JUMP), OBJS_JUMP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_COLOR_DELAY), OBJS_COLOR_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_COLOR), OBJS_SET_COLOR),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_RESET_MOTION), OBJS_RESET_MOTION),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SCALE_DELAY), OBJS_SCALE_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_SCALE), OBJS_SET_SCALE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_MOTION_NOW_TIME), OBJS_SET_MOTION_NOW_TIME),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_MOTION_WAIT_TIME), OBJS_SET_MOTION_WAIT_TIME),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_STEP), OBJS_SET_STEP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SET_EOH_FRAME_POS), OBJS_SET_EOH_FRAME_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_ADD_POS), OBJS_ADD_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SE_DELAY), OBJS_SE_DELAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SE_PLAY), OBJS_SE_PLAY),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_RESET_DA_POSITION), OBJS_RESET_DA_POSITION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_MOVE2), OBJS_MOVE2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_ATTACH_CAMERA),OBJS_ATTACH_CAMERA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_ROTATION2),OBJS_ROTATION2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_NORMAL_DRIVE),OBJS_NORMAL_DRIVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._OBJS_SE_STOP),OBJS_SE_STOP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BPOT_POS), GET_BPOT_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BPOT_STATUS), GET_BPOT_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PERSON_STATUS), GET_PERSON_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CONTROL_CHRID), GET_CONTROL_CHRID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BEFORE_CAMERA_POS), GET_BEFORE_CAMERA_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BEFORE_CAMERA_REF), GET_BEFORE_CAMERA_REF ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GOTO_MENU), GOTO_MENU ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_TIME_STEP_ENABLE), SET_TIME_STEP_ENABLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_DRAMA_SCENE), INIT_DRAMA_SCENE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_ACTIVE_CMRID), SET_ACTIVE_CMRID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_BEFORE_CMRID), SET_BEFORE_CMRID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BEFORE_CAMERA_NEXT_POS), GET_BEFORE_CAMERA_NEXT_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BEFORE_CAMERA_NEXT_REF), GET_BEFORE_CAMERA_NEXT_REF ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHK_INTERSECTION_POINT), CHK_INTERSECTION_POINT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FCAMERA_FOLLOW), SET_FCAMERA_FOLLOW ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FCAMERA_STEP), FCAMERA_STEP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FCAMERA_ANGLE), SET_FCAMERA_ANGLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FCAMERA_HEIGHT), SET_FCAMERA_HEIGHT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FCAMERA_DIST), SET_FCAMERA_DIST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_REF_ANGLE), GET_REF_ANGLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CAMERA_CTRL), SET_CAMERA_CTRL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_FCAMERA_ANGLE), GET_FCAMERA_ANGLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_FCAMERA_HEIGHT), GET_FCAMERA_HEIGHT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_FCAMERA_DIST), GET_FCAMERA_DIST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MONEY), GET_MONEY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ADD_MONEY), ADD_MONEY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_ITEM_NUM), GET_ITEM_NUM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_BUTTON ), CHECK_BUTTON ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_LANGUAGE), GET_LANGUAGE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_STATUS), SET_STATUS ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_INIT_PORT), SND_INIT_PORT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_LOAD_SOUND), SND_LOAD_SOUND ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SE_PLAY), SND_SE_PLAY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SND_ID), GET_SND_ID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SE_PAUSE), SND_SE_PAUSE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SE_STOP), SND_SE_STOP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SET_SE_VOL), SND_SET_SE_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SET_SE_PAN), SND_SET_SE_PAN ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SET_SE_PITCH), SND_SET_SE_PITCH ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SE_ALL_STOP), SND_SE_ALL_STOP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_BGM), LOAD_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PLAY_BGM), PLAY_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STOP_BGM), STOP_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_OPEN), STREAM_OPEN ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_PLAY), STREAM_PLAY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_STOP), STREAM_STOP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_STANDBY), STREAM_STANDBY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_GET_STATUS), STREAM_GET_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SYS_SND_ID), GET_SYS_SND_ID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_OPEN_CHECK), STREAM_OPEN_CHECK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SE_ENV), LOAD_SE_ENV ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PLAY_ENV_BGM), PLAY_ENV_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SYS_SE_PLAY), SYS_SE_PLAY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_SE_SRC), INIT_SE_SRC ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_SE_ENV), INIT_SE_ENV ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_SE_BAS), INIT_SE_BAS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SE_SRC), LOAD_SE_SRC ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SE_BATTLE), LOAD_SE_BATTLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_DELETE_PORT), SND_DELETE_PORT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STOP_ENV_BGM), STOP_ENV_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FADE_IN_BGM), FADE_IN_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FADE_OUT_BGM), FADE_OUT_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_BGM_VOL), SET_BGM_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SET_REVERB), SND_SET_REVERB ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SET_ENV_VOL), SND_SET_ENV_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_SILENT_CHECK), STREAM_SILENT_CHECK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._AUTO_CHANGE_ENV), AUTO_CHANGE_ENV ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BGM_LOAD_CANCEL), BGM_LOAD_CANCEL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SOUND_LOAD_CANCEL), SOUND_LOAD_CANCEL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BGM_LOAD_ENABLE), BGM_LOAD_ENABLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SOUND_LOAD_ENABLE), SOUND_LOAD_ENABLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SE_BASE), LOAD_SE_BASE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SOUND), LOAD_SOUND ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_CLOSE), STREAM_CLOSE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_OPEN2), STREAM_OPEN2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_BGM_PACK), LOAD_BGM_PACK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BGM_NO), GET_BGM_NO ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MASTER_VOL), GET_MASTER_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MASTER_VOL), SET_MASTER_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_IN_REVERB), SND_IN_REVERB ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_STOP_SRC), SND_STOP_SRC ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_PAUSE_BGM), SND_PAUSE_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_OPEN3), STREAM_OPEN3 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_ACTIVE_BGM_STATUS), GET_ACTIVE_BGM_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_ACTIVE_BGM_STATUS), SET_ACTIVE_BGM_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BGM_STATUS_NOW_NO), GET_BGM_STATUS_NOW_NO ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SE_STATUS), GET_SE_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SE_ALL_STOP), SE_ALL_STOP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SOUND_ALL_STOP), SOUND_ALL_STOP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BGM_PLAY_CANCEL), BGM_PLAY_CANCEL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BGM_PLAY_ENABLE), BGM_PLAY_ENABLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_PLAY3), STREAM_PLAY3 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_STOP3), STREAM_STOP3 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_GET_STATUS3), STREAM_GET_STATUS3 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_STREAM_STACK), INIT_STREAM_STACK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_FADE_VOL), STREAM_FADE_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PAUSE_BGM), PAUSE_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._REPLAY_BGM), REPLAY_BGM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EVSND_CLEAR_CANCEL), EVSND_CLEAR_CANCEL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SOUND_STEP_THREAD), SOUND_STEP_THREAD ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STREAM_ETC), STREAM_ETC ),




	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_CHARA), EOH_SYNC_CHARA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_OBJ), EOH_SYNC_OBJ ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_POS), EOH_SET_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_ROT), EOH_SET_ROT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_GET_POS), EOH_GET_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_GET_ROT), EOH_GET_ROT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_MOTION), EOH_SET_MOTION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_STEP), EOH_SET_STEP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_TEX_ANIM), EOH_SET_TEX_ANIM ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_SCALE), EOH_SET_SCALE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_SHOW), EOH_SET_SHOW ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_GET_SHOW), EOH_GET_SHOW ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_FRAME_SHOW), EOH_SET_FRAME_SHOW ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_SHADOW), EOH_SET_SHADOW ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_TRANSLATE), EOH_SET_TRANSLATE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_SPRITE), EOH_SYNC_SPRITE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_FOOT_SOUND_ID), EOH_SET_FOOT_SOUND_ID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_FRAME_STATUS), EOH_SET_FRAME_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_GET_FRAME_POS), EOH_GET_FRAME_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_SOUND_ID), EOH_SET_SOUND_ID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_GET_FRAME_STATUS), EOH_GET_FRAME_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_CHROBJ), EOH_SYNC_CHROBJ ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_FADE_FLAG), EOH_SET_FADE_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_RESET_DA_POSITION ), EOH_RESET_DA_POSITION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_SHADOW_FRAME_STATUS), EOH_SET_SHADOW_FRAME_STATUS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_SEARCH_CHARA), EOH_SYNC_SEARCH_CHARA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_NORMAL_DRIVE), EOH_NORMAL_DRIVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_EDIT_OBJ), EOH_SYNC_EDIT_OBJ ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_FRAME_ALPHA), EOH_SET_FRAME_ALPHA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_FUNCP), EOH_SYNC_FUNCP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_FOOT_SE_ID), EOH_SET_FOOT_SE_ID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_DOOR_PARTS), EOH_SYNC_DOOR_PARTS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_GET_FRAME_ROT), EOH_GET_FRAME_ROT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SET_CHENGE_END), EOH_SET_CHENGE_END ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_FIELD_TBOX), EOH_SYNC_FIELD_TBOX ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_SYNC_FIELD_TBOX_HUTA), EOH_SYNC_FIELD_TBOX_HUTA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ZERO_VECTOR), ZERO_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._NORMAL_VECTOR), NORMAL_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._COPY_VECTOR), COPY_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ADD_VECTOR), ADD_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SUB_VECTOR), SUB_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SCALE_VECTOR), SCALE_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DIV_VECTOR), DIV_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DIST_VECTOR), DIST_VECTOR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DIST_VECTOR2), DIST_VECTOR2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SQRT), SQRT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ATAN2F), ATAN2F ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ANGLE_CMP), ANGLE_CMP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ANGLE_LIMIT), ANGLE_LIMIT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_RAND), GET_RAND ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LINE_POINT_DIST), LINE_POINT_DIST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ADD_CHARA_POS), ADD_CHARA_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ADD_CHARA_ROT), ADD_CHARA_ROT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PARTS_ORIGIN), GET_PARTS_ORIGIN ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CTRLC_STEP), CTRLC_STEP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CTRLC_SET_ROTATE), CTRLC_SET_ROTATE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CTRLC_MOVE_CAMERA), CTRLC_MOVE_CAMERA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CTRLC_SET_ROT_CANCEL), CTRLC_SET_ROT_CANCEL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CONV_CHRNO_S2L), CONV_CHRNO_S2L ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_TYPE), SET_CHARA_TYPE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_EVENT_DATA), GET_EVENT_DATA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PAD_AUTO_REPEAT_OFF), PAD_AUTO_REPEAT_OFF ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PAD_SET_AUTO_REPEAT), PAD_SET_AUTO_REPEAT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SKIN), LOAD_SKIN ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHK_CAMERA_COL), CHK_CAMERA_COL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PARTS_FUNC_POS), GET_PARTS_FUNC_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_EXIT_FLAG), SET_EXIT_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_EXIT_FLAG), GET_EXIT_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_E3_VERSION), GET_E3_VERSION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHK_PAD_CTRL), CHK_PAD_CTRL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CTRLC_STAY), CTRLC_STAY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_EVENT_INFO_SNDID), GET_EVENT_INFO_SNDID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PARTS_POS), GET_PARTS_POS ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CANCEL_DRAMA_SCENE), CANCEL_DRAMA_SCENE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_MOT_NOWT), SET_CHARA_MOT_NOWT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHARA_NORMAL_DRIVE), CHARA_NORMAL_DRIVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHARA_RESET_DA), CHARA_RESET_DA ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MAP_TYPE), GET_MAP_TYPE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_NOW_MAP_NO), SET_NOW_MAP_NO ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_INITIALIZE), ESM_INITIALIZE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_INIT_FIX), ESM_INIT_FIX ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_CLEAR), ESM_CLEAR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_LOAD_BASE), ESM_LOAD_BASE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_CREATE), ESM_CREATE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_FINISH), ESM_FINISH ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_DELETE), ESM_DELETE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_SET_VECT1), ESM_SET_VECT1 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_SET_VECT2), ESM_SET_VECT2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_SET_TARGET_ID), ESM_SET_TARGET_ID ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_LOAD_BASE_PACK), ESM_LOAD_BASE_PACK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ESM_SET_VALUE), ESM_SET_VALUE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EQUEP_STEP), EQUEP_STEP ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CANCEL_FOOT_SE_UPDATE), CANCEL_FOOT_SE_UPDATE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MONSTER_SIZE), GET_MONSTER_SIZE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PTT_IS_TORODE_LOAD), PTT_IS_TORODE_LOAD ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MAPNAME_STRNCMP), MAPNAME_STRNCMP ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._VILL_SCRIPT_PAUSE), VILL_SCRIPT_PAUSE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_VILL), INIT_VILL ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_MENU_MODE), CHECK_MENU_MODE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CMD_OFF_FLAG), SET_CMD_OFF_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MAIN_CHARA_DRAW_ATTR), MAIN_CHARA_DRAW_ATTR ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MAIN_CHARA_FADE_DIST), MAIN_CHARA_FADE_DIST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CANCEL_EVEND_RESET_DA), CANCEL_EVEND_RESET_DA ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PLAY_TIME_COUNT), PLAY_TIME_COUNT ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MES_MAKE_ST), MES_MAKE_ST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MES_MAKE_ADD_ST), MES_MAKE_ADD_ST ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_CHARA_INFO_CFG), LOAD_CHARA_INFO_CFG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_MOTION_INFO_CFG), LOAD_MOTION_INFO_CFG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_LOADBG_FILE2), SET_LOADBG_FILE2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RULA_LOADBG_CASH_FIELD), RULA_LOADBG_CASH_FIELD ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RULA_MAP_JUMP), RULA_MAP_JUMP ),



	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_TARU_MODE), SET_TARU_MODE),



	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STRM_BGM_UTIL), STRM_BGM_UTIL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_ME_UTIL), SND_ME_UTIL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_IMG_LANG), LOAD_IMG_LANG),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOADING_DISPLAY_OFF), LOADING_DISPLAY_OFF),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_CACHE_BG), LOAD_CACHE_BG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_CACHE_BEGIN), LOAD_CACHE_BEGIN),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOADING_DISPLAY_BEGIN), LOADING_DISPLAY_BEGIN),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOADING_DISPLAY_END), LOADING_DISPLAY_END),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_CACHE_END), LOAD_CACHE_END),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_TIME), GET_TIME),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MPCHARA_MOTION), SET_MPCHARA_MOTION),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CTRLC_ROT_BACK), CTRLC_ROT_BACK),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DELETE_VILLAGER), DELETE_VILLAGER),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._STAIRS_FUNC_POINT), STAIRS_FUNC_POINT),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RUN_EVENT_BATTLE), RUN_EVENT_BATTLE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHARA_FRAME_APPLY_MATRIX), CHARA_FRAME_APPLY_MATRIX),
	        //SetMapObjNearDist
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MAPOBJ_NEAR_DIST), SET_MAPOBJ_NEAR_DIST),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_VILLAGE_SWITCH), LOAD_VILLAGE_SWITCH),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PARTY_TALK_ENABLE), SET_PARTY_TALK_ENABLE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PAUSE_VILLAGE_LOAD), PAUSE_VILLAGE_LOAD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_MAP_CACHE_BG), LOAD_MAP_CACHE_BG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CTRLC_PARAM_RESET), CTRLC_PARAM_RESET),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CTRLC_PARAM_HGTOFFS), SET_CTRLC_PARAM_HGTOFFS),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_VILLAGER_ACTION), SET_VILLAGER_ACTION),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FIND_ITEM_ENTRY), FIND_ITEM_ENTRY),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PAUSE_FIELD_BLOCK), PAUSE_FIELD_BLOCK),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHILD_STACK), GET_CHILD_STACK),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RELEASE_STACK), RELEASE_STACK),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_END_CODE), SET_END_CODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CONTROL_CHRID), SET_CONTROL_CHRID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_TALK_MES_CODE), GET_TALK_MES_CODE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILLAGER_TALKCNT), GET_VILLAGER_TALKCNT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_VILLAGER_TALKCNT), SET_VILLAGER_TALKCNT),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_TIME_BAND), GET_TIME_BAND),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_SCENARIO), SET_SCENARIO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SCENARIO), GET_SCENARIO),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_VILL_SCENE_DATA), LOAD_VILL_SCENE_DATA),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EVENT_BOOT_CLEAR), EVENT_BOOT_CLEAR),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EVENT_BOOT_ENTRY), EVENT_BOOT_ENTRY),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EQUIP_DRAW_ONOFF), EQUIP_DRAW_ONOFF),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_CONTROL_CHARA), LOAD_CONTROL_CHARA),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_OFFSET_OFS), SET_OFFSET_OFS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_OFFSET_OFS), RESET_OFFSET_OFS),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_CHARA_NOW_PARTY), CHECK_CHARA_NOW_PARTY),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EVCMR_CTRL_MODE), EVCMR_CTRL_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_CASHE_FIELD), LOAD_CASHE_FIELD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CANCEL_LOAD_FIELD), CANCEL_LOAD_FIELD),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SEARCH_DOOR_POS), SEARCH_DOOR_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_KEY_CONDITION), CHECK_KEY_CONDITION),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_HIT), CHECK_HIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MOVE_CHECK), MOVE_CHECK),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_LOADBG_SOUND), SET_LOADBG_SOUND),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PARTY_NPCID), SET_PARTY_NPCID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DELETE_PARTY_NPCID), DELETE_PARTY_NPCID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CREATE_ROTATION), CREATE_ROTATION),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DOF_CHANGE_PARAM), DOF_CHANGE_PARAM),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GRAYSCALE_FILTER), GRAYSCALE_FILTER),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILL_MESSAGE_SE), GET_VILL_MESSAGE_SE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CAMERA_NPOS), SET_CAMERA_NPOS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CAMERA_NREF), SET_CAMERA_NREF),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CAMERA_NPOS), GET_CAMERA_NPOS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CAMERA_NREF), GET_CAMERA_NREF),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILL_CHARAID), GET_VILL_CHARAID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILL_UNIQUE), GET_VILL_UNIQUE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RELEASE_NPC_STACK), RELEASE_NPC_STACK),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RELOCATE_NPC_STACK), RELOCATE_NPC_STACK),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILLCHR_INITPRM), GET_VILLCHR_INITPRM),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_FIELD), LOAD_FIELD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_DIST_CLIP_FLAG), SET_DIST_CLIP_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_WIND), SET_CHARA_WIND),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MAP_FLAG), SET_MAP_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MAP_FLAG), GET_MAP_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_CHARA_LIGHT), INIT_CHARA_LIGHT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ASSIGN_CHARA_LIGHT), ASSIGN_CHARA_LIGHT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_LIGHT_PARAM), GET_LIGHT_PARAM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_LIGHT_PARAM), SET_LIGHT_PARAM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SCREEN_SIZE), GET_SCREEN_SIZE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SPOT_CONTROL), SPOT_CONTROL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FIELD_BUILD_INFO), SET_FIELD_BUILD_INFO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_TAIMATSU_CTRL), SET_TAIMATSU_CTRL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._REALLOC_FIELD_MEMRY), REALLOC_FIELD_MEMRY),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_ITEM_SPACE), CHECK_ITEM_SPACE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MENU_ENDACT), GET_MENU_ENDACT),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._COPY_LIGHT_INFO), COPY_LIGHT_INFO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PRESET_SNDSET_ID), PRESET_SNDSET_ID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_KANOKE_FLAG), SET_KANOKE_FLAG),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._JOIN_PARTY_CHARA), JOIN_PARTY_CHARA),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PLAYER_LEVEL_UP), PLAYER_LEVEL_UP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BROKENOBJ_ITEMNO), GET_BROKENOBJ_ITEMNO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._HEAL_PARTY_ALL_PARAM), HEAL_PARTY_ALL_PARAM),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MESSAGE_CLIP), MESSAGE_CLIP),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RULA_FLAG), RULA_FLAG),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RECOVER_CHARA_MATRIX), RECOVER_CHARA_MATRIX),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_NOW_SUBMAP_NO), SET_NOW_SUBMAP_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_SHADOW_BBOX_FLAG), SET_SHADOW_BBOX_FLAG),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EX_SHADOW_LIGHT), EX_SHADOW_LIGHT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHK_APAD_CTRL), CHK_APAD_CTRL),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ENCOUNT_FLAG), ENCOUNT_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._REPLACE_FIELD_NPC), REPLACE_FIELD_NPC),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._NAVI_MAP_FLAG), NAVI_MAP_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RAIN_EFFECT), RAIN_EFFECT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_COLOR_FILTER), SET_COLOR_FILTER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_COLOR_FILTER), GET_COLOR_FILTER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._INIT_COLOR_FILTER), INIT_COLOR_FILTER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._COLOR_FILTER), COLOR_FILTER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MOV_FTOI), MOV_FTOI),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PARTY_NPC_STEP_FLAG), SET_PARTY_NPC_STEP_FLAG),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESTORED_AFTER_ME_SOUND), RESTORED_AFTER_ME_SOUND),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CAMERA_MINDIST_BYPASS), CAMERA_MINDIST_BYPASS),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_VILL_NOTICE_MODE), SET_VILL_NOTICE_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILL_NOTICE_MODE), GET_VILL_NOTICE_MODE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_READ_STACK), LOAD_READ_STACK),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ENTRY_MAP_ANIME), ENTRY_MAP_ANIME),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MAP_INFO), GET_MAP_INFO),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BTL_SCORE_FLGCHNG), BTL_SCORE_FLGCHNG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_FIELD_CORD), GET_FIELD_CORD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GOTO_SHIP), GOTO_SHIP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MG_WAIT_FRAME), MG_WAIT_FRAME),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CMP_PARTS_ID), CMP_PARTS_ID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_MOT_RATE), SET_CHARA_MOT_RATE),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_BGM_THREAD), LOAD_BGM_THREAD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SOUND_SYNC), LOAD_SOUND_SYNC),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SOUND_THREAD), LOAD_SOUND_THREAD),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_ROLL), SET_ROLL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FLAG_SHOP), FLAG_SHOP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EVCHR_NOTICE_MODE), EVCHR_NOTICE_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PTT_MES_CODE), GET_PTT_MES_CODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PTT_TALK_COUNT), PTT_TALK_COUNT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PTT_ACTIVE_FNAME), PTT_ACTIVE_FNAME),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PLAY_BGM_VFWAIT), PLAY_BGM_VFWAIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CANCEL_PLAY_BGM_WAIT), CANCEL_PLAY_BGM_WAIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PTT_INTERRUPT_CODE), PTT_INTERRUPT_CODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PTT_OUTLINE_FLAG), PTT_OUTLINE_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PTT_NOW_TALK_CHRID), PTT_NOW_TALK_CHRID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SOUND_PORT_VOL), SOUND_PORT_VOL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CREATE_BOUND_BOX), CREATE_BOUND_BOX),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TV_WIDE_MODE), TV_WIDE_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_BGM_SOUND_ID), SET_BGM_SOUND_ID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SAVE_BGM), SAVE_BGM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_EVENT_BGM_MODE), SET_EVENT_BGM_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_SWORD_TYPE), CHECK_SWORD_TYPE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_AREA_NO), GET_AREA_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_STR_MONS_TEAM), SET_MES_STR_MONS_TEAM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MONS_TEAM_NAME), SET_MONS_TEAM_NAME),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CANCEL_SNDCTRL_RESET), CANCEL_SNDCTRL_RESET),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_WEAPON), LOAD_WEAPON),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FIELD_AUTO_ONOFF_SWITCH), FIELD_AUTO_ONOFF_SWITCH),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHARA_BLUR_INFO), CHARA_BLUR_INFO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_BLUR), SET_CHARA_BLUR),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SOUND_TEST), GET_SOUND_TEST),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_NORTH), SET_NORTH),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SAVE_BGM_MCLOAD), SAVE_BGM_MCLOAD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DRAW_MONEY_FLAG), DRAW_MONEY_FLAG),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MENU_END_VOL), GET_MENU_END_VOL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CREATE_EFFECT_SPT), CREATE_EFFECT_SPT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_TARU_HOLD), RESET_TARU_HOLD),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LEAVE_PARTY_CHARA), LEAVE_PARTY_CHARA),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TARU_INIT), TARU_INIT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CASINO_COIN), CASINO_COIN),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_RIDE_MODE), SET_RIDE_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EXIT_PUSH_CTRL), EXIT_PUSH_CTRL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._T03_ZOU_POS), T03_ZOU_POS),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_HP), GET_HP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILL_PROG_NO), GET_VILL_PROG_NO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._VOL_FADE), VOL_FADE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SAVE_DATA_CTRL), SAVE_DATA_CTRL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TORODE_CTRL), TORODE_CTRL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BATTLE_RESULT), GET_BATTLE_RESULT),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_MONSTER), LOAD_MONSTER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MY_MONSTER_TEAM_MEMBER), MY_MONSTER_TEAM_MEMBER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_CAMERA_MATRIX), RESET_CAMERA_MATRIX),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DEBUG_COMMAND), DEBUG_COMMAND),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DRAW_SHADOW_Y), DRAW_SHADOW_Y),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CLEAR_FIELD_BUILD_EXT_INFO), CLEAR_FIELD_BUILD_EXT_INFO),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LEARN_SPELL), LEARN_SPELL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._COMMAND_CTRL_ENABLE), COMMAND_CTRL_ENABLE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BEGIN_WEATHER), BEGIN_WEATHER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._END_WEATHER), END_WEATHER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._VIEW_MODE), VIEW_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_BATTLE_BGM), LOAD_BATTLE_BGM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PARTY_LINE), SET_PARTY_LINE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IS_RIDE_MODE), IS_RIDE_MODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_PARTY_LIVE_TOP), GET_PARTY_LIVE_TOP),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FIELD_TBOX_ITEM), FIELD_TBOX_ITEM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._HEEP_SAVE_DATA), HEEP_SAVE_DATA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MONS_TEAM_ADD_STOCK), MONS_TEAM_ADD_STOCK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_BOOK_MANAGER), LOAD_BOOK_MANAGER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BOOK_ID), GET_BOOK_ID),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BOOK_MES_CODE), GET_BOOK_MES_CODE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._KNOW_RECIPE), KNOW_RECIPE),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILL_MODEL), GET_VILL_MODEL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SING_ANIMAL), SING_ANIMAL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_ANIMAL_MODEL), GET_ANIMAL_MODEL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GAME_SHOW_VER), GAME_SHOW_VER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._FIELD_ANIMAL_ITEM), FIELD_ANIMAL_ITEM),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BTLBGM_LOAD_CANCEL), BTLBGM_LOAD_CANCEL),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_OWNER), LOAD_OWNER),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_RULA_POINT), CHECK_RULA_POINT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DRAW_SKY_FLAG), DRAW_SKY_FLAG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_SE_VOL), SET_CHARA_SE_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DEFAULT_CHARA_SE_VOL), DEFAULT_CHARA_SE_VOL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MES_RECIPE), SET_MES_RECIPE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PARTY_TALK_FUNC), PARTY_TALK_FUNC ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CAMERA_CTRL_MODE), CAMERA_CTRL_MODE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._LOAD_SCRIPT2), LOAD_SCRIPT2 ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHANGE_TREE_DIST), CHANGE_TREE_DIST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._VCMD_OPERATION), VCMD_OPERATION ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_TALK_MODE), SET_TALK_MODE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_DOOR_MODE), SET_DOOR_MODE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_MENU_MODE), SET_MENU_MODE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BGM_PALY_CANCEL), BGM_PALY_CANCEL ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BGM_PALY_ENABLE), BGM_PALY_ENABLE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MT_TEST), MT_TEST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TEST), TEST ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_DELTA_FRAME), GET_DELTA_FRAME ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_EOH_SYNC_OBJ), CHECK_EOH_SYNC_OBJ ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SHOW_EVENT_NAME), SHOW_EVENT_NAME ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CAMERA_REF_GROUND), SET_CAMERA_REF_GROUND ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CAMERA_REF_GROUND), GET_CAMERA_REF_GROUND ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CAMERA_SETUSERSTOP), CAMERA_SETUSERSTOP ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_TOUCH_PAD_STAT) , GET_TOUCH_PAD_STAT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TALK_ENABLE_NPC) , ScriptExtFunctionTable.TALK_ENABLE_NPC ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_MES_SELECT_IDX) , GET_MES_SELECT_IDX ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_VILLTALK_STAT) , GET_VILLTALK_STAT ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MSG_LOCK) , MSG_LOCK ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IS_FADE_END) , IS_FADE_END ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RYUJINO_PRIZE) , RYUJINO_PRIZE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._NPCCOL_SET) , NPCCOL_SET ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._NPCCOL_ENABLE) , NPCCOL_ENABLE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IS_READY_NPC) , IS_READY_NPC ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._VTALK_PAD_ALPHA_SW) , VTALK_PAD_ALPHA_SW ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IS_EXIST_EOH_CHAR) , IS_EXIST_EOH_CHAR ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._AUTO_SAVE) , AUTO_SAVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EXIT_MOVE_END) , EXIT_MOVE_END ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PRIORITY_BLOCK) , SET_PRIORITY_BLOCK ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_FOOT_POLY) , GET_FOOT_POLY ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IS_EXIST_VILL_CHAR) , IS_EXIST_VILL_CHAR ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DOUBLE_MESWINDOW) , DOUBLE_MESWINDOW ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_WIN_STAT3) , GET_WIN_STAT3 ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._READY_ANYWHERE_TAP), READY_ANYWHERE_TAP ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SMALL_MEDAL_ADD), SMALL_MEDAL_ADD ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SMALL_MEDAL_GET), SMALL_MEDAL_GET ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SMALL_MEDAL_HOLD_GET), SMALL_MEDAL_HOLD_GET ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SMALL_MEDAL_HOLD_SUB), SMALL_MEDAL_HOLD_SUB ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_SEPIA_TONE_EFFECT), SET_SEPIA_TONE_EFFECT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_SEPIA_TONE_EFFECT), RESET_SEPIA_TONE_EFFECT ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CFUSION_ITEM_SELL_CTRL), CFUSION_ITEM_SELL_CTRL ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_EVENT_EFFECT_CAMERA), SET_EVENT_EFFECT_CAMERA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_EVENT_EFFECT_CAMERA), RESET_EVENT_EFFECT_CAMERA ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHANGE_OBJ_LAYER), CHANGE_OBJ_LAYER ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._MOVIE_VIEWER_MODE), MOVIE_VIEWER_MODE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FOG_DENSITY), SET_FOG_DENSITY ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_CAMERA_OFFSET_OFS), RESET_CAMERA_OFFSET_OFS ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ANY_TAP_WAIT), ANY_TAP_WAIT ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GOTO_TITLE), GOTO_TITLE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._PAD_MOVE_CLEAR), PAD_MOVE_CLEAR ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BLACKGROUND_ON), BLACKGROUND_ON ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BLACKGROUND_OFF), BLACKGROUND_OFF ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_ALLDRAWOFF), SET_ALLDRAWOFF ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._EOH_RESET_CHARA), EOH_RESET_CHARA ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DEBUG_STOP_WATCH_START), DEBUG_STOP_WATCH_START ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DEBUG_STOP_WATCH_STOP), DEBUG_STOP_WATCH_STOP ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IS_CHARA_ACTIVE), IS_CHARA_ACTIVE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_FIELD_BUILD_INFO_BG), SET_FIELD_BUILD_INFO_BG ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._WAIT_FIELD_BUILD_INFO_BG), WAIT_FIELD_BUILD_INFO_BG ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._START_FADE_OUT_SE), START_FADE_OUT_SE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._IS_FADE_OUT_SE), IS_FADE_OUT_SE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CONTROL_DYMMY_ANIME), CONTROL_DYMMY_ANIME ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_TALK_LIGHT_FLAG), RESET_TALK_LIGHT_FLAG ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SND_SE_DELAY), SND_SE_DELAY ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_CTRLC_PARAM_HGTOFFS), RESET_CTRLC_PARAM_HGTOFFS ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TOUCH_PAD_ALL_ONOFF), TOUCH_PAD_ALL_ONOFF ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_AUTOSAVE_MAPNAME), GET_AUTOSAVE_MAPNAME ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESET_CTRLC_PARAM_OLD_REF), RESET_CTRLC_PARAM_OLD_REF ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RELEASE_ASSETS_AND_MEMORY), RELEASE_ASSETS_AND_MEMORY ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BGM_TIME), GET_BGM_TIME ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._COMPULSION_BATTLE_SAVE), COMPULSION_BATTLE_SAVE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._REGIST_RESUME_MAP_OBJ), REGIST_RESUME_MAP_OBJ ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._WAIT_EOH_SYNC_CHARA), WAIT_EOH_SYNC_CHARA ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._REGIST_RESUME_FUNC_POINT), REGIST_RESUME_FUNC_POINT ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._RESUME_BOSS_SAVE), RESUME_BOSS_SAVE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._ENABLE_SUSPEND_SAVE), ENABLE_SUSPEND_SAVE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SKIP_MAPJUMP_AUTO_SAVE), SKIP_MAPJUMP_AUTO_SAVE ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._DISABLE_MAPJUMP_AUTO_SAVE), DISABLE_MAPJUMP_AUTO_SAVE ),

	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SAVE_MAPOBJ_POS), GET_SAVE_MAPOBJ_POS ),
	        new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_SAVE_FUNCPOINT), GET_SAVE_FUNCPOINT ),

			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CTRL_CHARA_ID), GET_CTRL_CHARA_ID),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_UNI2CHRID), GET_UNI2CHRID),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHRID2UNI), GET_CHRID2UNI),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BOOT_EVENT), BOOT_EVENT),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_THROW_POINT), GET_THROW_POINT),

			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_UNIQUE_ID), GET_UNIQUE_ID),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_CHARA_ID), GET_CHARA_ID),

			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_ACTION_ID), GET_ACTION_ID),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_ACTION_ID), SET_ACTION_ID),

			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._TALK_COUNT), TALK_COUNT),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_FLDNPC_SPEED), GET_FLDNPC_SPEED),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._GET_BLKDOG_POS), GET_BLKDOG_POS),

			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_MOTION), SET_CHARA_MOTION),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_TANIME), SET_CHARA_TANIME),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._CHECK_RUN_MOTION), CHECK_RUN_MOTION),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_DRAW_ATTR), SET_DRAW_ATTR),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHENGE_STEP),SET_CHENGE_STEP ),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_CHARA_ALPHA),SET_CHARA_ALPHA ),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_STATUS_VILL),SET_STATUS_VILL ),
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_TYPE),SET_TYPE ),

			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._SET_PROHIBIT_CMD_FRAME), SET_PROHIBIT_CMD_FRAME ),		//プレイヤーコマンドを禁止するフレームを設定する
			new FUNCCONVTABLE( new SCRIPT_EXTFUNC(Func._BOOT_EVENT_WOLF), BOOT_EVENT_WOLF ),
		};

		// Returns the array just built; nothing is kept in a field, so each call repeats every
		// allocation.
		return(mTable);
	}
}
