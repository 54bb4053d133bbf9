/*
 * Field map definitions. They cover area ids, fixed object kinds, NPC placement time bands, map
 * load modes, memory kinds, a light map record, stack ids, progress steps for trash, equip, remove
 * and treasure flows, a bird flight state struct, character status and field monster action ids.
 * Most enums count up from 0 in order.
 */
using UnityEngine;


/// <summary>
/// INVALID is -1 and NONE is 0, so the areas run from 1 to RAINBOW1_04 = 16. BIRD jumps to 25 and
/// SHIP to 26, which leaves 17 to 24 unassigned.
/// </summary>
public enum FIELD_AREA
{
	INVALID = -1
	, NONE					//フルオートマップ
	, A_WORLD				//Ａ大陸
	, B_WORLD				//Ｂ大陸
	, C_WORLD				//Ｃ大陸
	, D_WORLD				//Ｄ大陸
	, E_WORLD_SNOW			//E大陸:東雪原
	, F						//F大陸
	, G_YAMI_ISEKI			//G大陸:闇の遺跡
	, RETHISIA_OMOTE		//レティシア城:表フィールド
	, I_SAVERRA				//サベラ大陸
	, SANKAKUDANI			//三角ダニ出現演出用
	, RETHISIA_URA			//レティシア城:裏フィールド
	, L						//L大陸
	, M						//M大陸
	, N						//N大陸
	, MEDAL_QUEEN			//メダル女王'サボテンイベント'マップ
	, RAINBOW1_04			// map 294's field area
	//------------------------------
	, BIRD = 25				//鳥上空ヨコシマップ
	, SHIP					//船マップ
}

#region ENUM_FIXOBJ_TYPE;

public enum FIXOBJ_TYPE
{
		FIXOBJ_TYPE_NORMAL
	,	FIXOBJ_TYPE_SEA
	,	FIXOBJ_TYPE_ENC_TILE
}
#endregion //~ENUM_FIXOBJ_TYPE

#region ENUM_FLDNPC_PLTIME;
/// <summary>
/// NPCの配置時間タイプ.
/// </summary>
/// <remarks>
/// これと現在の時間で出現するnpcかどうかを判断している。
/// </remarks>
public enum FLDNPC_PLTIME
{
	/// <summary>
	/// Values 0 to 3; the first three match the time_band codes of FIELD_NPC_PLACE_INFO.
	/// </summary>
	FLDNPC_PLTIME_NOON,
	FLDNPC_PLTIME_NIGHT,
	FLDNPC_PLTIME_EVERY,
	FLDNPC_PLTIME_ANIMAL
}
#endregion //~ENUM_FLDNPC_PLTIME

#region ENUM_FLDMAP_LOADTYPE;
/// <summary>
/// マップ読み込みタイプ.
/// </summary>
public enum FLDMAP_LOADTYPE
{
    FLDMAP_LOADTYPE_NORMAL      //通常
    , FLDMAP_LOADTYPE_CAMERA    // visible
}
#endregion //~ENUM_FLDMAP_LOADTYPE

public struct FIELD_NPC_PLACE_INFO
{
	public int unique_id; //固有id
	public int time_band; // 0: DAY,1:NIGHT , 2: EVERY
}

//マップが使用するメモリの種類
public enum FLD_MEMTYPE{
	/// <summary>
	/// NUM equals 6 and follows the last kind.
	/// </summary>
	NONE,
	MAP,
	SHIP,
	NPC,
	NPCBASE,
	RIDEOBJ,
	NUM
}

//マップライトマップ情報
//マップで使用したライトマップをFieldMapLoadしていく
public struct FIELD_LIGHT_MAP
{
	public string name;
	public int id;
	public CMap pMap;
}
#region ENUM_FLD_STK;
/// <summary>
/// FLD_STK_NUM equals 8, the number of stack ids before it.
/// </summary>
public enum FLD_STK{
	FLD_STK_NPC,
	FLD_STK_MONS1,
	FLD_STK_MONS2,
	FLD_STK_WLDIMG,
	FLD_STK_LOAD,
	FLD_STK_SHIP,
	FLD_STK_RIDEOBJ,
	FLD_STK_NPCSND,
	FLD_STK_NUM	
}
#endregion //~ ENUM_FLD_STK

#region ENUM_FIELD_TRUSH_PROGRESS_ID

public enum FIELD_TRUSH_PROGRESS_ID
{
		TRUSH_PROG_YESNO_1
	,	TRUSH_PROG_YESNO_URIGATAI
	,	TRUSH_PROG_CURSE_ME_PLAYING
	,	TRUSH_PROG_MESSAGE_MODEL_WAIT
}
#endregion //~ ENUM_FIELD_TRUSH_PROGRESS_ID

#region ENUM_FIELD_EQUIP_PROGRESS_ID

public enum FIELD_EQUIP_PROGRESS_ID
{
	 FIELD_EQUIP_PROG_MESWAIT
	,FIELD_EQUIP_PROG_EQUIPLOADWAIT
}

#endregion //~ ENUM_FIELD_EQUIP_PROGRESS_ID

#region ENUM_FIELD_REMOVE_PROGRESS_ID

public enum FIELD_REMOVE_PROGRESS_ID
{
	FIELD_REMOVE_PROG_MESWAIT
	, FIELD_REMOVE_PROG_LOADWAIT
}
#endregion //~ ENUM_FIELD_REMOVE_PROGRESS_ID

#region ENUM_F_TREASURE

public enum F_TREASURE
{
	F_TREASURE_CNT
	, F_TREASURE_GETSIZE
	, F_TREASURE_BUILD
}

#endregion //~ ENUM_F_TREASURE

#region ENUM_FLYBIRD;
public struct FLY_BIRD_INFO
{
	public CCharacter m_cursor;
	public bool fly_mode;
	public Vector3 cvec;
	public Vector3 crot;
	public short drive;
	public short wait;
	public short jump_prog;
	public short in_out;
	public bool manual;
	public CCharacter2 m_place_ship;
};

#endregion //~ ENUM_FLYBIRD

#region ENUM_FIELD_CHARA_STS;
/// <summary>
/// The values are 0 to 3, not separate bits. BATTLE (3) equals EXIST|FADEOUT, so statuses must be
/// compared for equality rather than tested as a mask.
/// </summary>
public enum FIELD_CHARA_STS
{
	FIELD_CHARA_STS_NONE	= 0x0000
	,FIELD_CHARA_STS_EXIST	 = 0x0001
	,FIELD_CHARA_STS_FADEOUT = 0x0002
	,FIELD_CHARA_STS_BATTLE	 = 0x0003
}
#endregion //~ ENUM_FIELD_CHARA_STS

#region ENUM_FLD_MONS_ACTOR_STS
public enum FLD_MONS_ACTID
{
	/// <summary>
	/// Action ids run from NONE (0) to RETURN (5).
	/// </summary>
	FLD_MONS_ACTID_NONE
	,FLD_MONS_ACTID_STAND
	,FLD_MONS_ACTID_RANDAM_MOVE
	,FLD_MONS_ACTID_CHASE
	,FLD_MONS_ACTID_ESCAPE
	,FLD_MONS_ACTID_RETURN
}
#endregion //~ENUM_FLD_MONS_ACTOR_STS
