/// <summary>
/// Integer codes shared by the battle camera script code: the 0/1 switch values, command and query
/// codes (the CMRS_, GET_, SET_ and CHECK_ groups, spread over the 0–1300 range and not in numeric
/// order), target selector IDs BTL_ID_NONE to BTL_ID_TGT_SIDE_R numbered 0 to 34 in sequence, and
/// camera script event numbers. Values repeat across groups: OFF, BTL_ID_NONE and BTL_CAMERA_TEST
/// are all 0, and CMRS_SET_MATRIX and TEST are neighbors at 1000 and 999. A code's meaning
/// therefore depends on where it is read, so new constants must not reuse a value already used
/// within the same group.
/// </summary>
public static class btl_script2_def {
    public const int OFF = 0;
    public const int ON = 1;
    public const int SET_CROSSFADE = 46;
    public const int SET_PROJECTION = 78;
    public const int SET_MOTION_BLUR = 85;
    public const int CMRS_CHECK = 400;
    public const int CMRS_INIT = 401;
    public const int CMRS_PR_DELAY = 402;
    public const int CMRS_SET_POS = 403;
    public const int CMRS_SET_REF = 404;
    public const int CMRS_MOVE = 405;
    public const int CMRS_MOVE_REF = 406;
    public const int CMRS_AHD_DELAY = 411;
    public const int CMRS_SET_ANGLE = 412;
    public const int CMRS_SET_HEIGHT = 413;
    public const int CMRS_SET_DIST = 414;
    public const int CMRS_SET_AHD = 415;
    public const int CMRS_MOVE_AHD = 416;
    public const int CMRS_QUAKE = 430;
    public const int CMRS_MOVE2 = 431;
    public const int CMRS_MOVE_AHD2 = 432;
    public const int CMRS_MOVE_POS = 435;
    public const int CMRS_QUAKE2 = 436;
    public const int CMRS_MOVE_REF2 = 437;
    public const int CMRS_MOVE_POS2 = 438;
    public const int CMRS_ANXIETY = 439;
    public const int SND_SE_PLAY = 602;
    public const int TEST = 999;
    public const int GET_RAND = 1013;
    public const int SET_ROLL = 1415;
    public const int CMRS_SET_MATRIX = 1000;
    public const int CMRS_SET_FIX = 1001;
    public const int CMRS_SET_FOLLOW = 1002;
    public const int CMRS_SET_FOLLOW_AHD = 1003;
    public const int CMRS_SET_FOLLOW_REF = 1004;
    public const int CMRS_SET_FOLLOW_CHARA = 1005;
    public const int GET_WIDE_MODE = 1006;
    public const int GET_CUT_NUMBER = 1106;
    public const int GET_WH = 1107;
    public const int GET_DISTANCE = 1108;
    public const int GET_BTL_DISTANCE = 1109;
    public const int GET_SIDE = 1110;
    public const int GET_SKIP_MODE = 1111;
    public const int GET_ACTION_ID = 1112;
    public const int GET_ACTION_RESULT = 1113;
    public const int GET_CHARA_FRONT = 1114;
    public const int GET_CHARA_FLY_HEIGHT = 1115;
    public const int GET_CENTER_POS = 1116;
    public const int GET_TARGET_REACTION = 1117;
    public const int GET_BTL_DISTANCE_EXT = 1118;
    public const int GET_ROUND = 1119;
    public const int SET_CLIP_DIST = 1120;
    public const int SET_DRAW_FLAG = 1121;
    public const int GET_CHARA_LEVEL = 1122;
    public const int GET_NOW_ACT_ID = 1200;
    public const int BTL_ACTION_PLAY = 1201;
    public const int GET_TARGET_SCENE_ID = 1202;
    public const int GET_TARGET_UNIT_ID = 1203;
    public const int GET_WEAPON_ID = 1204;
    public const int GET_SHIELD_ID = 1205;
    public const int CHECK_SELF_ACTION = 1206;
    public const int RESET_CHARA_POSITION_ALL = 1207;
    public const int GET_MAZESICA = 1208;
    public const int GET_RETHIS = 1209;
    public const int CHECK_OCEANON_ATTACK = 1210;

    public const int RAPSOON_COMMAND = 1300;

    /* 対象を指定するＩＤ */
    public const int BTL_ID_NONE = 0;
    public const int BTL_ID_PLAYER = 1;
    public const int BTL_ID_ENEMY = 2;
    public const int BTL_ID_MONSTER_TEAM = 3;
    public const int BTL_ID_FIELD = 4;
    public const int BTL_ID_CHARA = 5;
    public const int BTL_ID_GROUP = 6;
    public const int BTL_ID_SIDE = 7;
    public const int BTL_ID_ACT = 8;
    public const int BTL_ID_TGT = 9;
    public const int BTL_ID_ACT_TGT = 10;
    public const int BTL_ID_TGT_ACT = 11;
    public const int BTL_ID_ACT_CHR = 12;
    public const int BTL_ID_TGT_CHR = 13;
    public const int BTL_ID_ACT_GRP = 14;
    public const int BTL_ID_TGT_GRP = 15;
    public const int BTL_ID_ACT_SIDE = 16;
    public const int BTL_ID_TGT_SIDE = 17;
    public const int BTL_ID_ACT_CHR_CTR = 18;
    public const int BTL_ID_TGT_CHR_CTR = 19;
    public const int BTL_ID_ACT_CHR_F = 20;
    public const int BTL_ID_TGT_CHR_F = 21;
    public const int BTL_ID_ACT_CHR_CTR_F = 22;
    public const int BTL_ID_TGT_CHR_CTR_F = 23;
    public const int BTL_ID_ACT_GRP_F = 24;
    public const int BTL_ID_TGT_GRP_F = 25;
    public const int BTL_ID_ACT_SIDE_F = 26;
    public const int BTL_ID_TGT_SIDE_F = 27;
    public const int BTL_ID_ACT_CHR_ATK = 28;
    public const int BTL_ID_TGT_CHR_ATK = 29;
    public const int BTL_ID_ACT_CHR_CMD = 30;
    public const int BTL_ID_TGT_CHR_CMD = 31;
    public const int BTL_ID_TGT_F = 32;
    public const int BTL_ID_ACT_SIDE_R = 33;
    public const int BTL_ID_TGT_SIDE_R = 34;


    /* カメラスクリプトイベント */
    public const int BTL_CAMERA_TEST = 0;
    public const int BTL_CAMERA_COMMAND = 10;     /* コマンドカメラ */
    public const int BTL_CAMERA_COMMAND_IN = 11;     /* コマンドカメラ寄り */
    public const int BTL_CAMERA_ZOOM_MODE = 12;     /* ズームアップモード */
    public const int BTL_CAMERA_WIN = 13;     /* 勝利カメラ */
    public const int BTL_CAMERA_LOSE = 14;     /* 敗北カメラ */
    public const int BTL_CAMERA_THREATEN = 15;     /* たいへん(異常)カメラ */
    public const int BTL_CAMERA_CALL_MONSTER_TEAM = 16;     /* 仲間呼びカメラ */
    public const int BTL_CAMERA_RETURN_MONSTER_TEAM = 17;     /* 仲間帰りカメラ */
    public const int BTL_CAMERA_RESET = 19;     /* セット解除 */
    public const int BTL_CAMERA_BATTLE_DRAWN = 22;     /* 引き分けカメラ */
    public const int BTL_CAMERA_COMMAND_IN_MOVE = 71;     /* コマンドカメラ寄り移動 */

    public const int BTL_CAMERA_MERAZOHMA = 200;    /* メラゾーマ */
    public const int BTL_CAMERA_IONAZUN = 201;    /* イオナズン */
    public const int BTL_CAMERA_MAHYADO = 202;    /* マヒャド */
    public const int BTL_CAMERA_BAGICROSS = 203;    /* バギクロス */
}
