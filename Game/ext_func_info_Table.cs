
/// <summary>
/// Binds each numbered script command to its handler on ext_func_info_Code. The constants are the
/// numbers that compiled scripts carry, so their values must stay fixed once scripts exist that use
/// them. Renumbering or reusing a value would silently route old scripts to a different handler.
/// </summary>
public class ext_func_info_Table : ScriptFunctionTable
{
	/// <summary>
	/// Command numbers run densely from 0 to 132 with no gaps or duplicates. Keep new commands
	/// appended after the last value rather than inserted in the middle.
	/// </summary>
	public const int ZERO_VECTOR = 0;
	/// <summary>
	/// Each constant serves as both the number a script carries and the second argument of its
	/// FUNCCONVTABLE entry in GetConvTable, so a value changed here changes which number reaches
	/// that handler.
	/// </summary>
	public const int NORMAL_VECTOR = 1;
	public const int COPY_VECTOR = 2;
	public const int ADD_VECTOR = 3;
	public const int SUB_VECTOR = 4;
	/// <summary>
	/// SCALE_VECTOR (5) and DIV_VECTOR (6) are separate numbers bound to the separate handlers
	/// _SCALE_VECTOR and _DIV_VECTOR.
	/// </summary>
	public const int SCALE_VECTOR = 5;
	public const int DIV_VECTOR = 6;
	public const int DIST_VECTOR = 7;
	/// <summary>
	/// DIST_VECTOR2 is a separate command from DIST_VECTOR with its own handler, so the two numbers
	/// must not be merged.
	/// </summary>
	public const int DIST_VECTOR2 = 8;
	/// <summary>
	/// With DIST_VECTOR2 at 8, SQRT follows at 9, so every value from 0 upward is used once.
	/// </summary>
	public const int SQRT = 9;
	public const int ATAN2F = 10;
	public const int ANGLE_CMP = 11;
	public const int ANGLE_LIMIT = 12;
	public const int GET_RAND = 13;
	public const int GET_REF_ROT = 14;
	public const int GET_DIR_VECTOR = 15;
	public const int SET_ORIGIN = 16;
	public const int GET_ORIGIN = 17;
	public const int AUTO_SET_OFFSET = 18;
	/// <summary>
	/// GET_WORK_VECT1 (19) and GET_WORK_VECT2 (20) are two numbers with two handlers, not one
	/// command taking an index.
	/// </summary>
	public const int GET_WORK_VECT1 = 19;
	public const int GET_WORK_VECT2 = 20;
	public const int GET_TARGET_ID = 21;
	public const int GET_USER_ID = 22;
	/// <summary>
	/// GET_VALUE (23) and SET_VALUE (24) differ from ES_SET_VALUE (126), which has its own handler,
	/// so none of these numbers can stand in for another.
	/// </summary>
	public const int GET_VALUE = 23;
	public const int SET_VALUE = 24;
	/// <summary>
	/// The CHR_ run is contiguous from CHR_SET_SHOW (25) to CHR_SET_LIGHT_COLOR (53), which is 53 -
	/// 25 + 1 = 29 numbers.
	/// </summary>
	public const int CHR_SET_SHOW = 25;
	public const int CHR_GET_SHOW = 26;
	public const int CHR_SET_POS = 27;
	public const int CHR_GET_POS = 28;
	public const int CHR_SET_ROT = 29;
	public const int CHR_GET_ROT = 30;
	public const int CHR_SET_SCALE = 31;
	public const int CHR_GET_SCALE = 32;
	public const int CHR_SET_MOTION = 33;
	public const int CHR_SET_MOT_STEP = 34;
	public const int CHR_GET_DIR_VECTOR = 35;
	public const int CHR_GET_REF_ROT = 36;
	public const int CHR_ADD_POS = 37;
	public const int CHR_ADD_ROT = 38;
	public const int CHR_ADD_SCALE = 39;
	public const int CHR_COPY_CHARA = 40;
	/// <summary>
	/// The "2" commands get numbers of their own, apart from the base commands. For example,
	/// CHR_SET_POS is 27 and CHR_SET_POS2 is 41, and GetConvTable binds them to _CHR_SET_POS and
	/// _CHR_SET_POS2.
	/// </summary>
	public const int CHR_SET_POS2 = 41;
	public const int CHR_SET_ROT2 = 42;
	public const int CHR_SET_SCALE2 = 43;
	public const int CHR_SET_MOTION2 = 44;
	public const int CHR_ADD_POS2 = 45;
	public const int CHR_ADD_ROT2 = 46;
	public const int CHR_ADD_SCALE2 = 47;
	/// <summary>
	/// CHR_SET_SHOW2 (49) also sits apart from CHR_SET_SHOW (25), because it was numbered after the
	/// other "2" commands rather than beside its base command.
	/// </summary>
	public const int CHR_GET_MOT_WAIT = 48;
	public const int CHR_SET_SHOW2 = 49;
	public const int CHR_GET_FRAME_POS = 50;
	public const int CHR_SET_FRAME_SHOW = 51;
	public const int CHR_CHK_MOT_END = 52;
	public const int CHR_SET_LIGHT_COLOR = 53;
	/// <summary>
	/// The SPT_ run is contiguous from SPT_ASSIGN_SPRITE (54) to SPT_COLOR_CONV (90), which is 37
	/// numbers. One more SPT_ number, SPT_SET_ZMASK, lies outside the run at 132.
	/// </summary>
	public const int SPT_ASSIGN_SPRITE = 54;
	public const int SPT_DELETE_SPRITE = 55;
	public const int SPT_SET_TEXNAME = 56;
	public const int SPT_SET_ALPHAB = 57;
	public const int SPT_INIT_SPRITE = 58;
	public const int SPT_SET_UV_SIZE = 59;
	public const int SPT_SET_PUT_SIZE = 60;
	public const int SPT_SET_DRAW_FLAG = 61;
	public const int SPT_GET_DRAW_FLAG = 62;
	public const int SPT_SET_POS = 63;
	public const int SPT_GET_POS = 64;
	public const int SPT_SET_ROTZ = 65;
	public const int SPT_GET_ROTZ = 66;
	public const int SPT_SET_SCALE = 67;
	public const int SPT_GET_SCALE = 68;
	public const int SPT_SET_COLOR = 69;
	public const int SPT_GET_COLOR = 70;
	/// <summary>
	/// SPT_VAN_SET_POS (71), SPT_VAN_SET_ROT (72), SPT_VAN_SET_COL (85) and SPT_VAN_SET_SCL (88)
	/// are spread through the SPT_ run. A shared prefix therefore does not mean adjacent numbers.
	/// </summary>
	public const int SPT_VAN_SET_POS = 71;
	public const int SPT_VAN_SET_ROT = 72;
	public const int SPT_ADD_POS = 73;
	public const int SPT_ADD_ROTZ = 74;
	public const int SPT_ADD_COLOR = 75;
	public const int SPT_WORLD_ROT = 76;
	public const int SPT_SET_LIFE = 77;
	public const int SPT_SET_VELO_POS = 78;
	public const int SPT_SET_ACC_POS = 79;
	public const int SPT_SET_VELO_ROTZ = 80;
	public const int SPT_SET_ACC_ROTZ = 81;
	public const int SPT_SET_VELO_COL = 82;
	public const int SPT_SET_ACC_COL = 83;
	public const int SPT_SET_BLINKING = 84;
	public const int SPT_VAN_SET_COL = 85;
	public const int SPT_SET_VELO_SCL = 86;
	public const int SPT_SET_ACC_SCL = 87;
	public const int SPT_VAN_SET_SCL = 88;
	public const int SPT_SCALE_CONV = 89;
	public const int SPT_COLOR_CONV = 90;
	/// <summary>
	/// Prefix groups are not always one numeric range. SCN_GET_ numbers occupy 91 to 93 and then
	/// 104 to 107, so a test on a range of numbers cannot stand in for a test on the prefix.
	/// </summary>
	public const int SCN_GET_CHR_POS = 91;
	public const int SCN_GET_CHR_ROT = 92;
	public const int SCN_GET_CHR_FRM_POS = 93;
	public const int INTERSECTION_POINT = 94;
	/// <summary>
	/// Each play number here is followed by its stop number: MON 95/96, BTL 97/98 and BSE 99/100.
	/// MON_SE_PLAY2 and MON_SE_STOP2 continue with 101/102.
	/// </summary>
	public const int MON_SE_PLAY = 95;
	public const int MON_SE_STOP = 96;
	public const int BTL_SE_PLAY = 97;
	public const int BTL_SE_STOP = 98;
	public const int BSE_SE_PLAY = 99;
	public const int BSE_SE_STOP = 100;
	/// <summary>
	/// The block from 108 to 112 and the one from 113 to 120 each pair a create and a delete
	/// command with setters. Scripts are expected to call create before the setters on the same
	/// object.
	/// </summary>
	public const int MON_SE_PLAY2 = 101;
	public const int MON_SE_STOP2 = 102;
	/// <summary>
	/// SET_LIGHT_FLAG (103) sits between the SE commands and the second SCN_GET_ block. It is also
	/// a separate number from CHR_SET_LIGHT_COLOR (53).
	/// </summary>
	public const int SET_LIGHT_FLAG = 103;
	public const int SCN_GET_CHR_ENTOBJ_POS = 104;
	public const int SCN_GET_CHR_FRM_DIR = 105;
	public const int SCN_GET_CHR_FRM_ROT = 106;
	public const int SCN_GET_ENTRY_OBJ_POS = 107;
	public const int CREATE_DAMAGE = 108;
	public const int DELETE_DAMAGE = 109;
	public const int DMG_SET_POS = 110;
	public const int DMG_SET_FRONT_VECT = 111;
	public const int DMG_SET_DAMAGE = 112;
	/// <summary>
	/// Within the COLPRIM_ block (113 to 120), COLPRIM_DELETE (115) comes between a setter and the
	/// getters. Numeric order here does not give the order in which scripts issue the calls.
	/// </summary>
	public const int COLPRIM_CREATE = 113;
	public const int COLPRIM_SET_COORD = 114;
	public const int COLPRIM_DELETE = 115;
	public const int COLPRIM_GET_HITCNT = 116;
	public const int COLPRIM_SET_DAMAGE = 117;
	public const int COLPRIM_GET_HIT_POS = 118;
	public const int COLPRIM_GET_GIFT = 119;
	public const int COLPRIM_GET_REVCNT = 120;
	/// <summary>
	/// The ES_ commands take six numbers, 121 to 126, starting with ES_CREATE. ES_SET_VECT1 and
	/// ES_SET_VECT2 have their own numbers, apart from GET_WORK_VECT1 and GET_WORK_VECT2 (19, 20).
	/// </summary>
	public const int ES_CREATE = 121;
	public const int ES_SET_VECT1 = 122;
	public const int ES_SET_VECT2 = 123;
	public const int ES_SET_TARGET_ID = 124;
	public const int ES_SET_COLPRIM = 125;
	public const int ES_SET_VALUE = 126;
	public const int GET_EOH_POS = 127;
	public const int GET_CAMERA_POS = 128;
	public const int GET_CAMERA_REF = 129;
	public const int MOVE_CAMERA_AREA = 130;
	/// <summary>
	/// INNER_PRODUCT (131) is the last value before SPT_SET_ZMASK. The next command added takes
	/// 133, and its FUNCCONVTABLE entry goes after the SPT_SET_ZMASK entry.
	/// </summary>
	public const int INNER_PRODUCT = 131;
	/// <summary>
	/// SPT_SET_ZMASK was given the next free number, 132, instead of a slot among the other SPT_
	/// commands. This keeps every earlier number unchanged.
	/// </summary>
	public const int SPT_SET_ZMASK = 132;
	
	/// <summary>
	/// The constructor sets up no state. The handlers' state lives in the ext_func_info_Code that
	/// each GetConvTable call creates, so making a table allocates nothing more until GetConvTable
	/// runs.
	/// </summary>
	public ext_func_info_Table(){
	}
	/// <summary>
	/// This returns 0 rather than the entry count, and the table does not rely on it for its size.
	/// Callers wanting the number of commands should use the length of the array from GetConvTable.
	/// </summary>
	public override int GetConvTableMax()
	{
		// This value stays 0 whatever is added. With constants from 0 to 132, the array from
		// GetConvTable holds 133 entries.
		return 0;
	}
	/// <summary>
	/// Builds a fresh array on every call, backed by a new ext_func_info_Code instance. Any state
	/// held by that instance is therefore not shared between tables built by separate calls.
	/// </summary>
	public override FUNCCONVTABLE[] GetConvTable()
	{
		// Every delegate in the array is bound to this single instance, so handlers within one
		// table share its state.
		ext_func_info_Code class_info = new ext_func_info_Code();
		// Each entry pairs a handler with its command number. The number is stored explicitly in
		// the entry, so position in the array need not match it. Even so, the entries are listed
		// in numeric order from 0 to 132, and each new constant needs a matching entry here, or
		// scripts using that number have no handler.
		FUNCCONVTABLE[] cnv_table = new FUNCCONVTABLE[]{
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ZERO_VECTOR), ZERO_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._NORMAL_VECTOR), NORMAL_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COPY_VECTOR), COPY_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ADD_VECTOR), ADD_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SUB_VECTOR), SUB_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCALE_VECTOR), SCALE_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._DIV_VECTOR), DIV_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._DIST_VECTOR), DIST_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._DIST_VECTOR2), DIST_VECTOR2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SQRT), SQRT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ATAN2F), ATAN2F),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ANGLE_CMP), ANGLE_CMP),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ANGLE_LIMIT), ANGLE_LIMIT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_RAND), GET_RAND),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_REF_ROT), GET_REF_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_DIR_VECTOR), GET_DIR_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SET_ORIGIN), SET_ORIGIN),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_ORIGIN), GET_ORIGIN),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._AUTO_SET_OFFSET), AUTO_SET_OFFSET),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_WORK_VECT1), GET_WORK_VECT1),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_WORK_VECT2), GET_WORK_VECT2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_TARGET_ID), GET_TARGET_ID),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_USER_ID), GET_USER_ID),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_VALUE), GET_VALUE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SET_VALUE), SET_VALUE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_SHOW), CHR_SET_SHOW),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_SHOW), CHR_GET_SHOW),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_POS), CHR_SET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_POS), CHR_GET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_ROT), CHR_SET_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_ROT), CHR_GET_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_SCALE), CHR_SET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_SCALE), CHR_GET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_MOTION), CHR_SET_MOTION),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_MOT_STEP), CHR_SET_MOT_STEP),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_DIR_VECTOR), CHR_GET_DIR_VECTOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_REF_ROT), CHR_GET_REF_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_ADD_POS), CHR_ADD_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_ADD_ROT), CHR_ADD_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_ADD_SCALE), CHR_ADD_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_COPY_CHARA), CHR_COPY_CHARA),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_POS2), CHR_SET_POS2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_ROT2), CHR_SET_ROT2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_SCALE2), CHR_SET_SCALE2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_MOTION2), CHR_SET_MOTION2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_ADD_POS2), CHR_ADD_POS2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_ADD_ROT2), CHR_ADD_ROT2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_ADD_SCALE2), CHR_ADD_SCALE2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_MOT_WAIT), CHR_GET_MOT_WAIT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_SHOW2), CHR_SET_SHOW2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_GET_FRAME_POS), CHR_GET_FRAME_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_FRAME_SHOW), CHR_SET_FRAME_SHOW),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_CHK_MOT_END), CHR_CHK_MOT_END),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CHR_SET_LIGHT_COLOR), CHR_SET_LIGHT_COLOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_ASSIGN_SPRITE), SPT_ASSIGN_SPRITE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_DELETE_SPRITE), SPT_DELETE_SPRITE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_TEXNAME), SPT_SET_TEXNAME),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_ALPHAB), SPT_SET_ALPHAB),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_INIT_SPRITE), SPT_INIT_SPRITE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_UV_SIZE), SPT_SET_UV_SIZE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_PUT_SIZE), SPT_SET_PUT_SIZE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_DRAW_FLAG), SPT_SET_DRAW_FLAG),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_GET_DRAW_FLAG), SPT_GET_DRAW_FLAG),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_POS), SPT_SET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_GET_POS), SPT_GET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_ROTZ), SPT_SET_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_GET_ROTZ), SPT_GET_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_SCALE), SPT_SET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_GET_SCALE), SPT_GET_SCALE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_COLOR), SPT_SET_COLOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_GET_COLOR), SPT_GET_COLOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_VAN_SET_POS), SPT_VAN_SET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_VAN_SET_ROT), SPT_VAN_SET_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_ADD_POS), SPT_ADD_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_ADD_ROTZ), SPT_ADD_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_ADD_COLOR), SPT_ADD_COLOR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_WORLD_ROT), SPT_WORLD_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_LIFE), SPT_SET_LIFE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_VELO_POS), SPT_SET_VELO_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_ACC_POS), SPT_SET_ACC_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_VELO_ROTZ), SPT_SET_VELO_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_ACC_ROTZ), SPT_SET_ACC_ROTZ),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_VELO_COL), SPT_SET_VELO_COL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_ACC_COL), SPT_SET_ACC_COL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_BLINKING), SPT_SET_BLINKING),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_VAN_SET_COL), SPT_VAN_SET_COL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_VELO_SCL), SPT_SET_VELO_SCL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_ACC_SCL), SPT_SET_ACC_SCL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_VAN_SET_SCL), SPT_VAN_SET_SCL),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SCALE_CONV), SPT_SCALE_CONV),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_COLOR_CONV), SPT_COLOR_CONV),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCN_GET_CHR_POS), SCN_GET_CHR_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCN_GET_CHR_ROT), SCN_GET_CHR_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCN_GET_CHR_FRM_POS), SCN_GET_CHR_FRM_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._INTERSECTION_POINT), INTERSECTION_POINT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._MON_SE_PLAY), MON_SE_PLAY),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._MON_SE_STOP), MON_SE_STOP),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BTL_SE_PLAY), BTL_SE_PLAY),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BTL_SE_STOP), BTL_SE_STOP),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSE_SE_PLAY), BSE_SE_PLAY),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._BSE_SE_STOP), BSE_SE_STOP),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._MON_SE_PLAY2), MON_SE_PLAY2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._MON_SE_STOP2), MON_SE_STOP2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SET_LIGHT_FLAG), SET_LIGHT_FLAG),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCN_GET_CHR_ENTOBJ_POS), SCN_GET_CHR_ENTOBJ_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCN_GET_CHR_FRM_DIR), SCN_GET_CHR_FRM_DIR),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCN_GET_CHR_FRM_ROT), SCN_GET_CHR_FRM_ROT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SCN_GET_ENTRY_OBJ_POS), SCN_GET_ENTRY_OBJ_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._CREATE_DAMAGE), CREATE_DAMAGE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._DELETE_DAMAGE), DELETE_DAMAGE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._DMG_SET_POS), DMG_SET_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._DMG_SET_FRONT_VECT), DMG_SET_FRONT_VECT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._DMG_SET_DAMAGE), DMG_SET_DAMAGE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_CREATE), COLPRIM_CREATE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_SET_COORD), COLPRIM_SET_COORD),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_DELETE), COLPRIM_DELETE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_GET_HITCNT), COLPRIM_GET_HITCNT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_SET_DAMAGE), COLPRIM_SET_DAMAGE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_GET_HIT_POS), COLPRIM_GET_HIT_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_GET_GIFT), COLPRIM_GET_GIFT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._COLPRIM_GET_REVCNT), COLPRIM_GET_REVCNT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ES_CREATE), ES_CREATE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ES_SET_VECT1), ES_SET_VECT1),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ES_SET_VECT2), ES_SET_VECT2),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ES_SET_TARGET_ID), ES_SET_TARGET_ID),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ES_SET_COLPRIM), ES_SET_COLPRIM),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._ES_SET_VALUE), ES_SET_VALUE),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_EOH_POS), GET_EOH_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_CAMERA_POS), GET_CAMERA_POS),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._GET_CAMERA_REF), GET_CAMERA_REF),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._MOVE_CAMERA_AREA), MOVE_CAMERA_AREA),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._INNER_PRODUCT), INNER_PRODUCT),
				new FUNCCONVTABLE(new SCRIPT_EXTFUNC(class_info._SPT_SET_ZMASK), SPT_SET_ZMASK),
			};
		// The caller gets 133 entries, numbered 0 to 132. Every delegate in the array holds a
		// reference to class_info, so that instance lives as long as any entry can still be
		// reached. Calling GetConvTable again yields a second, independent instance.
		return cnv_table;
	}
}
