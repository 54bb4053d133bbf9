/*
 * Holds four head-turn controllers for battle characters and sets their shared default target: the
 * defaults are cleared, and if exactly one monster with HP above zero remains, every controller
 * gets that monster's scene id. Each CBtlTurnHead wraps a CTurnHead, switches its auto mode from
 * the target id and steps it only once an owner id is set.
 */
using Debug = cpp.Debug;
using UnityEngine;

// キャラクターの振り向き処理
public static class btl_turnhead {
	public	static CBtlTurnHead[]	btl_turn_head; 

	static btl_turnhead() {
		btl_turn_head	= mg_memory.NEW_TABLE<CBtlTurnHead>( null, 4 );
	}

	public static void SetBtlTurnHead( int scene_id, int target_id, int type ) {
		Debug.AssertMsg( false, "未使用との予測が外れた！？" );
	}
	
	public static void ResetBtlTurnHead( int scene_id ) {
		Debug.AssertMsg( false, "未使用との予測が外れた！？" );
	}
	
	public static void CheckSetDefTarget() {
		var btlChrMan = dq_battle.btlChrMan;
		int aliveNum = 0;
		int id = -1;
		var	infoList = btlChrMan.GetCharaInfoPtr();
		// Counts monster-side characters with HP above zero and keeps the scene id of the last one
		// found.
		for(int i = 0; i < btlChrMan.GetCharaInfoNum(); i++ ) {
			var chr = infoList[i];
			if( chr.IsSide() != GROUP_ABSID.MONSTER ) continue;
			if( 0 >= chr.GetHp() )	continue;		//死亡中はダメなの
			aliveNum++;
			id = chr.scene_id;
		}
		for( int i = 0; i < 4; i++ ) {
			btl_turn_head[ i ].ResetDefTargetID();
		}
		if( aliveNum == 1 ) {					//一体の場合のみ、その一体にターンを起こさせるの。個体の絶対位置取得でモーション起動時に
			for( int i = 0; i < 4; i++ ) {
				btl_turn_head[ i ].SetDefTargetID( id );
			}
		}
	}
}

// CBtlTurnHeadはキャラ単位で主に振り向き等の処理を行います
public class CBtlTurnHead {
	public int own_id;
	public int default_target_id;
	public CTurnHead turn_head = new CTurnHead();
	
	public void SetOwnID( int id ) {
		own_id = id;
	}
	
	public void SetTarget( int target_id ) {
		turn_head.target_id = target_id;
		// A negative id turns automatic turning off; any other id turns it on and starts the look
		// in the IN state.
		if( target_id < 0 ) {
			turn_head.SetAutoMode( CTurnHead.CTURN_TYPE.OFF );
		}
		else {
			turn_head.SetAutoMode( CTurnHead.CTURN_TYPE.AUTO );
			turn_head.look_state = CTurnHead.CTURN.IN;
		}
	}

	public void SetDefTargetID( int def_id ) {
		default_target_id = def_id;
	}

	public void ResetDefTargetID() {
		default_target_id = -1;
	}
	
	public void StepHead( CScene scene ) {
		if( own_id < 0 ) return;
		turn_head.Step( scene );
	}
	
	public void Initialize() {
		turn_head.Initialize();
		turn_head.SetNoticeNullName("notice");
		own_id = -1;
		default_target_id = -1;
	}
}
