/*
 * Battle definitions. Three encounter table entry structs each pair a byte appearRate with a
 * monster number or party table index. EVBTL lists the battle load stages 0 to 2. EV_BTL gives
 * event battle ids in separate numeric blocks starting at 9001, 9050, 9100, 9200 and 9300.
 * FIRST_ATTACK records which side strikes first, with NONE as -1.
 */
using UnityEngine;

public struct ENCOUNT_GROUP_SINGLE
{
	public byte 	appearRate;		//モンスター出現確率
	public byte		iRange;			//エンカウント可能座標設定No
	/// <summary>
	/// A ushort, so monster numbers range from 0 to 65535.
	/// </summary>
	public ushort	iMonster;		//モンスターのNO
}

public struct ENCOUNT_GROUP_MULTI
{
	public byte 	appearRate;		//モンスター出現確率
	public byte		cMaxMonster;	//最大出現数
	public ushort	iMonster;		//モンスターのNO
}

public struct ENCOUNT_GROUP_SPECIAL
{
	public byte 	appearRate;		//モンスター出現確率
	public byte		iParty;			//出現パーティ表
}

public enum EVBTL
{
	EVBTL_EVENT = 0,
	EVBTL_BTLLOAD_MYTEAM,
	EVBTL_BTLLOAD_ENEMY,
}

public enum EV_BTL
{
	/// <summary>
	/// The following members count up by one from 9001, so this block runs to
	/// EV_BTL_BOSS_RAPUSON_02 = 9036 and stays below the 9050 block.
	/// </summary>
	EV_BTL_SRAIM = 9001,
	EV_BTL_OOKIDUCHI,
	EV_BTL_ZABAN,
	EV_BTL_PORUKU,
	EV_BTL_OOIKA,
	EV_BTL_BOSS_D05,
	EV_BTL_BOSS_D03,
	EV_BTL_BOSS_D09,
	EV_BTL_BOSS_ARGO,
	EV_BTL_BOSS_ARGO_2,
	EV_BTL_BOSS_ARGO_3,
	EV_BTL_BOSS_FATS,
	EV_BTL_BOSS_KAIRYU,
	EV_BTL_BOSS_X03_1,
	EV_BTL_BOSS_X03_2,
	EV_BTL_BOSS_ZESICA,
	EV_BTL_BOSS_WOLF1,
	EV_BTL_BOSS_WOLF2,
	EV_BTL_BOSS_WOLF3,
	EV_BTL_BOSS_WOLF4,
	EV_BTL_BOSS_WOLF5,
	EV_BTL_BOSS_CAPTAIN_CROW,
	EV_BTL_BOSS_D06,
	EV_BTL_BOSS_F01_0,
	EV_BTL_BOSS_T04,
	EV_BTL_BOSS_REOPARUD,
	EV_BTL_BOSS_MARUCHERO,
	EV_BTL_BOSS_DIOUIKA,
	EV_BTL_BOSS_BOSTROL,
	EV_BTL_BOSS_RAPUSON,
	EV_BTL_BOSS_ANKOKU_TUKAI,
	EV_BTL_BOSS_PLAYER_ZOU,
	EV_BTL_BOSS_SHARK_MAJYU,
	EV_BTL_BOSS_ANKOKU_MAJIN,
	EV_BTL_BOSS_RAPUSON_01,
	EV_BTL_BOSS_RAPUSON_02,

	/// <summary>
	/// Twenty-one members from 9050 to 9070, ending with RYUJINO_8H.
	/// </summary>
	EV_BTL_URABOSS_RYUJINO_1 = 9050,
	EV_BTL_URABOSS_RYUJINO_2A,
	EV_BTL_URABOSS_RYUJINO_2B,
	EV_BTL_URABOSS_RYUJINO_3A,
	EV_BTL_URABOSS_RYUJINO_3B,
	EV_BTL_URABOSS_RYUJINO_4A,
	EV_BTL_URABOSS_RYUJINO_4B,
	EV_BTL_URABOSS_RYUJINO_5A,
	EV_BTL_URABOSS_RYUJINO_5B,
	EV_BTL_URABOSS_RYUJINO_6A,
	EV_BTL_URABOSS_RYUJINO_6B,
	EV_BTL_URABOSS_RYUJINO_7A,
	EV_BTL_URABOSS_RYUJINO_7B,
	EV_BTL_URABOSS_RYUJINO_8A,
	EV_BTL_URABOSS_RYUJINO_8B,
	EV_BTL_URABOSS_RYUJINO_8C,
	EV_BTL_URABOSS_RYUJINO_8D,
	EV_BTL_URABOSS_RYUJINO_8E,
	EV_BTL_URABOSS_RYUJINO_8F,
	EV_BTL_URABOSS_RYUJINO_8G,
	EV_BTL_URABOSS_RYUJINO_8H,

	/// <summary>
	/// Twenty-five members from 9100 to 9124. The three-per-letter groups end with
	/// EV_BTL_BTLLOAD_VS_MYTEAM = 9124.
	/// </summary>
	EV_BTL_BTLLOAD_G_1 = 9100,
	EV_BTL_BTLLOAD_G_2,
	EV_BTL_BTLLOAD_G_3,
	EV_BTL_BTLLOAD_F_1,
	EV_BTL_BTLLOAD_F_2,
	EV_BTL_BTLLOAD_F_3,
	EV_BTL_BTLLOAD_E_1,
	EV_BTL_BTLLOAD_E_2,
	EV_BTL_BTLLOAD_E_3,
	EV_BTL_BTLLOAD_D_1,
	EV_BTL_BTLLOAD_D_2,
	EV_BTL_BTLLOAD_D_3,
	EV_BTL_BTLLOAD_C_1,
	EV_BTL_BTLLOAD_C_2,
	EV_BTL_BTLLOAD_C_3,
	EV_BTL_BTLLOAD_B_1,
	EV_BTL_BTLLOAD_B_2,
	EV_BTL_BTLLOAD_B_3,
	EV_BTL_BTLLOAD_A_1,
	EV_BTL_BTLLOAD_A_2,
	EV_BTL_BTLLOAD_A_3,
	EV_BTL_BTLLOAD_S_1,
	EV_BTL_BTLLOAD_S_2,
	EV_BTL_BTLLOAD_S_3,
	EV_BTL_BTLLOAD_VS_MYTEAM,

	/// <summary>
	/// The treasure ids take 9200 to 9202.
	/// </summary>
	EV_BTL_TRESURE_00 = 9200,
	EV_BTL_TRESURE_01,
	EV_BTL_TRESURE_02,

	/// <summary>
	/// These later Rapuson ids take 9300 to 9303, apart from RAPUSON_01 and _02 in the first block.
	/// </summary>
	EV_BTL_BOSS_RAPUSON_03 = 9300,
	EV_BTL_BOSS_RAPUSON_04,
	EV_BTL_BOSS_RAPUSON_05,
	EV_BTL_BOSS_RAPUSON_06,
}

public enum FIRST_ATTACK
{
	/// <summary>
	/// Because NONE is -1, NG is 0, PLAYER is 1 and MONSTER is 2.
	/// </summary>
	NONE = -1,
	NG,
	PLAYER,
	MONSTER,
}
