/*
 * Places the monster-side battle characters when a battle starts. g_lineUpMonsters looks up event
 * battle data for the tile. If there is any, the event's own positions and rotations are used;
 * otherwise the monsters are spread in an evenly spaced row sized from their widths and tallest
 * height. Both paths take up to 32 monster entries from ChooseSide and convert positions with
 * field_trans. They then set the positions on the scene characters and write base_pos and baserot
 * back into the entries.
 */
using System;
using UnityEngine;

//=============================================================================
/**
 * @brief	Build側にbuildMonsterクラスを取る
 * 
 */
//=============================================================================
public static class buildMonster {   //=============================================================================
/**
 * 変数定義
 */
//=============================================================================
public const int	BTL_DEAD_EFF_SCENE_ID = 189;	// 倒した時のサポートエフェクトのシーンＩＤ

public static bool btl_build_test_flg = false;

public static CBuildMonster	btlBuildMonster = new CBuildMonster();

public static void LineUpMonsters( dqCScene scene, CBattleCharaMan rCMan, CMonsterID pMonsterID, int iTile ){

	BTL_CHARA_INFO[]	info = new BTL_CHARA_INFO[32];
	// n is the number of entries filled, at most 32; every later loop runs only over these.
	int n = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.MONSTER, info, 32, true, true, false, -1, true );

	float		char_full_width = 0.0f, wdt_occupy, char_height;
	float[]		char_width = new float[32];
	Vector3[]	v = new Vector3[32];
	float		start_x;
	CCharacter2	chr = null;
	float		fix;

	Vector3[]	add_angle	= new Vector3[32];

	// 各モンスターの占有横幅を取る
	for( int i = 0; i < n; i++ ){
		char_width[i] = btl_ext_func.GetBtlChrWidth( scene, info[i].scene_id );
		char_full_width += char_width[i];
	}

	// モンスターの占有高さを取る
	char_height = 0.0f;
	for( int i = 0; i < n; i++ ){
		float	h = btl_ext_func.GetBtlChrHeight( scene, info[i].scene_id );
		if( char_height < h ) { char_height = h; }
	}

	// 描画スペースの最小値を決める
	wdt_occupy = char_height / 2 * 7;	// 敵の身長の3.5倍
	// Example: a tallest height of 60 gives 210, then 90 + 110*0.95 = 194.5; a height of 20 gives
	// 61.5, which is raised to the 120 floor.
	wdt_occupy = 90 + ( ( wdt_occupy - 100 ) * 0.95f );	// 大きな身長の物は@作成でずらしすぎないようにする
	if( wdt_occupy < 120 ) {
		wdt_occupy = 120;
	}

	fix = 0;

	if( char_full_width < wdt_occupy ) {
		// 敵の数＋１で割って、表示位置を
		fix = ( wdt_occupy - char_full_width ) / ( n + 1 );
		char_full_width = wdt_occupy;
	}

	// The first monster's centre goes at the positive end. With the example above this is 26.7,
	// and the next one is 26.7 - (40+13.3) = -26.7, so the row is centred on 0.
	start_x = -( -char_full_width / 2 + char_width[0] / 2 + fix );

	// 整列位置のリスト作成
	for( int i = 0; i < n; i++ ) {
		// Positions are built in field space at a fixed depth of 100, then moved to world space
		// below.
		v[i] = new Vector3( start_x, 0, 100 );
		if( i < n - 1 ){
			start_x -= ( char_width[i] + char_width[i + 1] ) / 2 + fix;
		}
	}

	// ワールドトランスフォーム
	for( int i = 0; i < n; ++i ) {
		mg_calc.mgApplyMatrixW1(out v[i], dq_battle.btlMainInfo.field_trans, v[i]);
	}

	// バトル管理側の値にポインタで座標を渡して、その先の値を設定する
	for( int i = 0; i < n; i++ ) {
		// A monster with no scene character is not moved and keeps its old base_pos.
		if( ( chr = scene.GetCharacter( info[i].scene_id ) ) == null ) { continue; }

		chr.SetPosition( v[i] );
		info[i].pos_info.base_pos = v[i];
	}

	// ワールドトランスフォームで、向きベクトルを回転する
	dq_battle.btlChrMan.UpdateGroupPoseInfo( ref dq_battle.btlMainInfo.field_trans, ref dq_battle.btlMainInfo.world_trans );

	// ユニットの向きを設定する
	for( int i = 0; i < n; i++ ) {
		if( ( chr = scene.GetCharacter( info[i].scene_id ) ) == null ) { continue; }

		btl_ext_func.GetUnitBaseAngle( scene, ref add_angle[i], info[i].scene_id ); chr.SetRotation( add_angle[i] );
		// Only the y component of the angle is stored as baserot.
		info[i].pos_info.baserot = add_angle[i].y;
	}
}

/*
 *	@brief	イベント戦闘の配置情報からモンスターを並べる
 */
public static void LineUpEventMonsters( dqCScene scene, CBattleCharaMan rCMan, CMonsterID pMonsterID, int iTile ){

	// This method does not check evinfo for null; g_lineUpMonsters calls it only after the same
	// Search has returned data.
	BTL_EVENT_BATTLE_INFO evinfo = dq_battle_data.btlEventInfo.Search((EV_BTL)iTile);
	
	BTL_CHARA_INFO[] binfo = new BTL_CHARA_INFO[32];		Vector3[] v = new Vector3[32]; CCharacter2 chr = null;
	
	int n = dq_battle.btlChrMan.ChooseSide( GROUP_ABSID.MONSTER, binfo, 32, true, true, false, -1, true );

	Vector3[] add_angle = new Vector3[32];
	
	for( int i = 0; i < n; i++ ) { 
		
		// Event positions and rotations are looked up by unit_id, not by scene_id.
		evinfo.GetUnitPosition( out v[i], binfo[i].unit_id );	evinfo.GetUnitRotation( out add_angle[i], binfo[i].unit_id );
		
	}	for( int i = 0; i < n; ++i ) {	mg_calc.mgApplyMatrixW1(out v[i], dq_battle.btlMainInfo.field_trans, v[i]);
		// The event's y rotation is offset by the field angle plus pi, and both the offset and the
		// sum pass through mgAngleLimit.
		add_angle[i].y = mg_calc.mgAngleLimit(add_angle[i].y + mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + (float)Math.PI) );
	}
	// バトル管理側の値にポインタで座標を渡して、その先の値を設定する
	for( int i = 0; i < n; i++ ) {
		if( ( chr = scene.GetCharacter( binfo[i].scene_id ) ) == null ) { continue; }

		chr.SetPosition( v[i] );
		chr.SetRotation( add_angle[i] );
	}
	// Unlike the loop above, this one writes base_pos and baserot for all n entries, including
	// those without a scene character.
	for( int i = 0; i < n; i++ ) { binfo[i].pos_info.base_pos = v[i]; binfo[i].pos_info.baserot = add_angle[i].y; }
}

/*
 *	@brief	イベント戦闘か通常戦闘かでモンスターの並べ方を切り替える
 */
public static void g_lineUpMonsters( dqCScene scene, CBattleCharaMan rCMan, CMonsterID pMonsterID, int iTile ){

	BTL_EVENT_BATTLE_INFO ev_info;	ev_info = dq_battle_data.btlEventInfo.Search((EV_BTL)iTile);

	// The result decides the placement mode; the search runs again inside LineUpEventMonsters.
	if( ev_info != null ) { LineUpEventMonsters( scene, rCMan, pMonsterID, iTile ); } else { LineUpMonsters( scene, rCMan, pMonsterID, iTile ); }
}
/*===========================================================================*/

}
