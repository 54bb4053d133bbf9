/*
 * Static monster-team helpers: size constants, a per-member record, the battle team record, and
 * functions that read scenario bits from dq_main.SaveData.Scenario through _get_scenario_bit.
 * These bits decide how many stock slots and teams are open and how far the monster-team story has
 * gone. Menu code gets the open team count from GetMonsterTeamRegistName.
 */
using UnityEngine;
using System;

public static class user_monsteam{

/*========== マクロ ==========*/

public const int  DEF_MONSTEAM_NUM          = 2;
public const int  DEF_MONSTEAM_STOCK_NUM    = 12;
public const int  DEF_MONSTEAM_PARTY_MEMNUM = 3;
public const int  MONSTER_TEAM_MP_FULL = 255;      /* モンスターMP全快状態 */
public const int  MONSTEAM_NAMELEN_MAXB   = 32;
public const int  MONSTEAM_NAMELEN        = 18;

	// セーブデータメンバから移植
	[System.Serializable]
	public class MONSTER_TEAM_MEMBER_INFO {
		public int id;		/* モンスターID */
		public int mp;		/* mp */
		public MOSMEMBER_STATUS status;	/* モンスター状態 */

		public MONSTER_TEAM_MEMBER_INFO()
		{
			Initialize();
		}
		
		/*----- モンスターID取得 -----*/
		public int GetMonsID()
		{
			return id;
		}
		
		/*----- 存在チェック -----*/
		public bool IsExist()
		{
			// Initialize sets id to 0, so 0 marks an empty slot; negative ids also count as
			// absent.
			return (id > 0);
		}

		/*----- 存在＆死亡チェック -----*/
		public bool IsDead()
		{
			// An empty slot never counts as dead, whatever its status.
			return IsExist() && (status == MOSMEMBER_STATUS.DEAD);
		}

		/*----- モンスター全快処理 -----*/
		public void Heal()
		{
			// Heal sets MP to 255, the full value, and marks the member alive.
			mp  = MONSTER_TEAM_MP_FULL;
			status = MOSMEMBER_STATUS.LIVE;
		}

		/*----- モンスター死亡処理 -----*/
		public void Dead()
		{
			status = MOSMEMBER_STATUS.DEAD;
		}
		
		public void Initialize()
		{
			/*----- 空に初期化 -----*/
			id = 0;
			mp = 0;
			status = MOSMEMBER_STATUS.LIVE;
		}

		public void CopyTo(MONSTER_TEAM_MEMBER_INFO other)
		{
			other.id = id;
			other.mp = mp;
			other.status = status;
		}
	}

	public class BATTLE_MONSTER_TEAM_INFO {
		public short	team_id;			/* 加えられているモンスターのチームID */
		public int[]	unique_id = new int[DEF_MONSTEAM_PARTY_MEMNUM];	/* 加えられているモンスターのユニーク ID */
		public BATTLE_MONSTER_TEAM_INFO()
		{
			for ( int i = 0 ; i < DEF_MONSTEAM_PARTY_MEMNUM ; i ++ ) {
				this.unique_id[i] = 0;
			}

			this.team_id = 0;
		}
	}

static BATTLE_MONSTER_TEAM_INFO btlMonsterTeamInfo;	/* バトル用のモンスターチーム情報 */

public static BATTLE_MONSTER_TEAM_INFO GetMonsterTeamInfo()
{
	return btlMonsterTeamInfo;
}



// zm_scenario.cから必要なシナリオフラグ取得関数
public static int _get_scenario_bit(int elem_no )
{
	CScenario	scenario = dq_main.SaveData.Scenario;
	// Turns the flag into 1 or 0 for the callers' != 0 tests.
	return scenario.GetBitFlag(elem_no) ? 1 : 0;
}










/*========== モンスターチーム状況列挙体 ==========*/
public enum MONS_STORY_PROG {
	NONE,               /* 初期状態（カミさま見つけて話しかける前） */
	FLG1,               /* フラグたったばかり                       */
	WAIT1,              /* 条件のメダル３枚を賄った                 */
	TEAM1,               /* モンスターチーム開放状態                 */
};

public enum MOSMEMBER_STATUS{
	LIVE,	// モンスターは存在しているという情報
	DEAD,	// 死んでしまっている
} ;


public static int get_now_enable_stocknum()
{
	int	_num;
	// The most advanced bit is checked first. Bit 180 gives 12 slots, else bit 178 gives 9, else
	// bit 175 gives 6, else 3. Example: with 175 and 178 set and 180 clear, the result is 9.
	if ( _get_scenario_bit(180) != 0 ) {
		_num =  ( DEF_MONSTEAM_STOCK_NUM );
	} else {
		if ( _get_scenario_bit(178) != 0 ) {
			_num = 9;
		} else {
			if ( _get_scenario_bit(175) != 0 ) {
				_num = 6;
			} else {
				_num = 3;
			}
		}

	}
	return _num;

}

public static int get_now_enable_teamnum()
{
	int	_num;
	// The same bit 180 that opens all 12 stock slots also opens the second team.
	if ( _get_scenario_bit(180) != 0 ) {
		_num = 2;
	} else {
		_num = 1;
	}

	return _num;
}



public static user_monsteam.MONS_STORY_PROG CheckMonsterTeamProgress(){
	user_monsteam.MONS_STORY_PROG ret = user_monsteam.MONS_STORY_PROG.NONE;
	
	// Checked from the most advanced state down. Bit 185 alone gives TEAM1. WAIT1 needs all three
	// of bits 166, 167 and 168. Otherwise bit 161 gives FLG1, and with none of these set the
	// result is NONE.
	if(_get_scenario_bit(185) != 0){
		/* モンスターチーム1 開始 */
		ret = user_monsteam.MONS_STORY_PROG.TEAM1;
	}
	else if(	   _get_scenario_bit(166) != 0
			&& _get_scenario_bit(167) != 0
			&& _get_scenario_bit(168) != 0){
		/* 快適モンスターランドチケット 入手 */
		ret = user_monsteam.MONS_STORY_PROG.WAIT1;
	}
	else if(_get_scenario_bit(161) != 0){
		/* モンスターチーム関連 フラグ1 抜けた */
		ret = user_monsteam.MONS_STORY_PROG.FLG1;
	}
	return ret;
}







/* MultiByteLenght で OK 名称は文字数表記 */
public static string[] gMtName = new string[DEF_MONSTEAM_NUM];

/// <summary>
/// Fills every name slot with an empty string so none of the DEF_MONSTEAM_NUM entries is null.
/// </summary>
static user_monsteam(){
	for ( int i = 0 ; i < DEF_MONSTEAM_NUM; i ++ ) {
		gMtName[i] = string.Empty;
	}
}


/*========== めにゅー用外部参照関数群 ==========*/

public static int GetMonsterTeamRegistName( string[] _buff )
{
	// Looks only at teams already open, one or two of them. _buff is indexed only for teams whose
	// saved name is non-empty. The return value is the open team count, not the number of names
	// found.
	int		_num = get_now_enable_teamnum();

	for ( int  _i = 0 ; _i < _num ; _i ++ ) {
		string _mtname = dq_main.SaveData.MonsterTeam.GetTeamName(_i);
		if ( _mtname != string.Empty ) {
			string _pos = _buff[ _i];
		}
	}
	
	return _num;
}
}
