/// <summary>
/// Named integer command codes, grouped by numeric range: 0–15 are vector and math helpers, 50–58
/// handle origin, work vectors, IDs and values, 100–136 are character operations, and 150–186 are
/// sprite operations. 200–217 cover scene position queries, damage and collision primitives;
/// 220–227 play and stop sounds; 230–236 cover lighting, more scene queries, inner product and
/// sprite Z masking. 240–255 create and configure entries and deal with guard effects, camera area
/// and camera position. Each value appears only once, and the ranges have gaps, such as 16–49 and
/// 115–124. 250 is declared after 249 and before 251. The class holds only constants.
/// </summary>
public static class es_extfunc
{
  public const int ZERO_VECTOR        = 0;
  public const int NORMAL_VECTOR      = 1;
  public const int COPY_VECTOR        = 2;
  public const int ADD_VECTOR         = 3;
  public const int SUB_VECTOR         = 4;
  public const int SCALE_VECTOR       = 5;

  public const int DIV_VECTOR         = 6;
  public const int DIST_VECTOR        = 7;
  public const int DIST_VECTOR2       = 8;

  public const int SQRT               =   9;
  public const int ATAN2F             =  10;
  public const int ANGLE_CMP          =  11;
  public const int ANGLE_LIMIT        =  12;
  public const int GET_RAND           =  13;
  public const int GET_REF_ROT        =  14;
  public const int GET_DIR_VECTOR     =  15;

  public const int SET_ORIGIN         =  50;
  public const int GET_ORIGIN         =  51;
  public const int AUTO_SET_OFFSET    =  52;
  public const int GET_WORK_VECT1     =  53;
  public const int GET_WORK_VECT2     =  54;
  public const int GET_TARGET_ID      =  55;
  public const int GET_USER_ID        =  56;
  public const int GET_VALUE          =  57;
  public const int SET_VALUE          =  58;

  public const int CHR_SET_SHOW       = 100;
  public const int CHR_GET_SHOW       = 101;
  public const int CHR_SET_POS        = 102;
  public const int CHR_GET_POS        = 103;
  public const int CHR_SET_ROT        = 104;
  public const int CHR_GET_ROT        = 105;
  public const int CHR_SET_SCALE      = 106;
  public const int CHR_GET_SCALE      = 107;
  public const int CHR_SET_MOTION     = 108;
  public const int CHR_SET_MOT_STEP   = 109;
  public const int CHR_GET_DIR_VECTOR = 110;
  public const int CHR_GET_REF_ROT    = 111;
  public const int CHR_ADD_POS        = 112;
  public const int CHR_ADD_ROT        = 113;
  public const int CHR_ADD_SCALE      = 114;
  public const int CHR_COPY_CHARA     = 125;
  public const int CHR_SET_POS2       = 126;
  public const int CHR_SET_ROT2       = 127;
  public const int CHR_SET_SCALE2     = 128;
  public const int CHR_SET_MOTION2    = 129;
  public const int CHR_ADD_POS2       = 130;
  public const int CHR_ADD_ROT2       = 131;
  public const int CHR_ADD_SCALE2     = 132;
  public const int CHR_GET_MOT_WAIT   = 133;
  public const int CHR_SET_SHOW2      = 134;
  public const int CHR_GET_FRAME_POS  = 135;
  public const int CHR_SET_LIGHT_COLOR= 136;
  
  public const int SPT_ASSIGN_SPRITE  = 150;
  public const int SPT_DELETE_SPRITE  = 151;
  public const int SPT_SET_TEXNAME    = 152;
  public const int SPT_SET_ALPHAB     = 153;
  public const int SPT_INIT_SPRITE    = 154;
  public const int SPT_SET_DRAW_FLAG  = 155;
  public const int SPT_GET_DRAW_FLAG  = 156;
  public const int SPT_SET_UV_SIZE    = 157;
  public const int SPT_SET_PUT_SIZE   = 158;
  public const int SPT_SET_POS        = 159;
  public const int SPT_GET_POS        = 160;
  public const int SPT_SET_ROTZ       = 161;
  public const int SPT_GET_ROTZ       = 162;
  public const int SPT_SET_SCALE      = 163;
  public const int SPT_GET_SCALE      = 164;
  public const int SPT_SET_COLOR      = 165;
  public const int SPT_GET_COLOR      = 166;
  public const int SPT_VAN_SET_POS    = 167;
  public const int SPT_VAN_SET_ROT    = 168;
  public const int SPT_ADD_POS        = 169;
  public const int SPT_ADD_ROTZ       = 170;
  public const int SPT_ADD_COLOR      = 171;
  public const int SPT_WORLD_ROT      = 172;
  public const int SPT_SET_LIFE       = 173;
  public const int SPT_SET_VELO_POS   = 174;
  public const int SPT_SET_ACC_POS    = 175;
  public const int SPT_SET_VELO_ROTZ  = 176;
  public const int SPT_SET_ACC_ROTZ   = 177;
  public const int SPT_SET_VELO_COL   = 178;
  public const int SPT_SET_ACC_COL    = 179;
  public const int SPT_SET_BLINKING   = 180;
  public const int SPT_VAN_SET_COL    = 181;
  public const int SPT_SET_VELO_SCL   = 182;
  public const int SPT_SET_ACC_SCL    = 183;
  public const int SPT_VAN_SET_SCL    = 184;
  public const int SPT_SCALE_CONV     = 185;
  public const int SPT_COLOR_CONV     = 186;
  
  public const int SCN_GET_CHR_POS    = 200;
  public const int SCN_GET_CHR_ROT    = 201;
  public const int SCN_GET_CHR_FRM_POS= 202;
  public const int INTERSECTION_POINT = 203;
  public const int CREATE_DAMAGE      = 204;
  public const int DELETE_DAMAGE      = 205;
  public const int DMG_SET_POS        = 206;
  public const int DMG_SET_FRONT_VECT = 207;
  public const int DMG_SET_DAMAGE     = 208;
  
  public const int COLPRIM_CREATE     = 210;
  public const int COLPRIM_SET_COORD  = 211;
  public const int COLPRIM_DELETE     = 212;
  public const int COLPRIM_GET_HITCNT = 213;
  public const int COLPRIM_SET_DAMAGE = 214;
  public const int COLPRIM_GET_HIT_POS= 215;
  public const int COLPRIM_GET_GIFT   = 216;
  public const int COLPRIM_GET_REVCNT = 217;
  
  public const int MON_SE_PLAY        = 220;
  public const int MON_SE_STOP        = 221;
  public const int BTL_SE_PLAY        = 222;
  public const int BTL_SE_STOP        = 223;
  public const int BSE_SE_PLAY        = 224;
  public const int BSE_SE_STOP        = 225;
  public const int MON_SE_PLAY2       = 226;
  public const int MON_SE_STOP2       = 227;
  
  
  public const int SET_LIGHT_FLAG     = 230;
  public const int SCN_GET_CHR_ENTOBJ_POS = 231;
  public const int SCN_GET_CHR_FRM_DIR = 232;
  public const int SCN_GET_CHR_FRM_ROT = 233;
  public const int SCN_GET_ENTRY_OBJ_POS = 234;
  
  public const int INNER_PRODUCT      = 235;
  public const int SPT_SET_ZMASK      = 236;
  

  public const int ES_CREATE          = 240;
  public const int ES_SET_VECT1       = 241;
  public const int ES_SET_VECT2       = 242;
  public const int ES_SET_TARGET_ID   = 243;
  public const int ES_SET_COLPRIM     = 244;
  public const int ES_SET_VALUE       = 245;
  public const int MOVE_CAMERA_AREA   = 249;
  public const int GET_EOH_POS      = 251;
  public const int SET_GUARD_EFFECT = 250;
  public const int  CHR_SET_FRAME_SHOW = 252;
  public const int  CHR_CHK_MOT_END = 253;
  public const int  GET_CAMERA_POS =  254;
  public const int  GET_CAMERA_REF =  255;



}
