using UnityEngine;

#if(BOMB_DEBUG_TEST)
#endif

public static partial class btl_playseqfunc
{


// タメを画面揺れで表現するかのフラグ
	public static int BTL_IMPACT_QUAKE_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg ) {

	if ( st_arg.sprm[0] != null && st_arg.sprm[0] == "ON" ) {
	btl_playseq.btlPlaySeq.impact_quake_flg = true;
	btl_playseq.btlPlaySeq.impact_quake_amp = (int)st_arg.fprm[0];
	btl_playseq.btlPlaySeq.impact_quake_frm = st_arg.iprm[0];
	} else {
	btl_playseq.btlPlaySeq.impact_quake_flg = false;
	} // end if

	return 0;
} // end BTL_IMPACT_QUAKE_FUNC



	
// ターゲットインデックスごとにインパクトさせるかのフラグ
	public static int BTL_INDEX_IMPACT_FLAG_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		if( null == st_arg.sprm[0] )	return 1;

		if( st_arg.sprm[0] == "ON"  )
		{
			btl_playseq.btlPlaySeq.target_index_impact_flg = true;
		}
		if( st_arg.sprm[0] == "OFF" )
		{ 
			btl_playseq.btlPlaySeq.target_index_impact_flg = false;
		}

		return 0;
	} // end BTL_INDEX_IMPACT_FLAG_FUNC






	// ターゲットインデックスをくわえる
	public static int BPS_INDEX_IMPACT_RESERVE_ADD( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		btl_playseq.btlPlaySeq.target_index_impact_add = st_arg.iprm[0];
	
		return 0;
	} // end BPS_INDEX_IMPACT_RESERVE_ADD






	// テクスチャアニメーションを開始、停止する命令
	public static int BPS_SET_TEX_ANIME_FLAG_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		if( null == st_arg.sprm[0] )	return 1;
		if( null == st_arg.sprm[1] )	return 1;

		int scene_id = GetSceneID( st_arg.sprm[0],ctrl_seq );
		CCharacter2 chara = scene.GetCharacter( scene_id );
		if( null == chara )		return 1;

		if( st_arg.sprm[1] == "ON"  ) chara.SetTexAnimeFlag( true );

		if( st_arg.sprm[1] == "OFF" )  chara.SetTexAnimeFlag( false );

		return 0;
	} // end BPS_SET_TEX_ANIME_FLAG_FUNC






	// リセット指令を出す
	public static int BPS_CAM_RESET_POS_ALL_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		if( null == st_arg.sprm[0] ) return 1;

		if( st_arg.sprm[0] == "ON" )  btl_script2.btlCamera2.reset_pos_flg = true;
		if( st_arg.sprm[0] == "OFF" ) btl_script2.btlCamera2.reset_pos_flg = false;
		btl_script2.btlCamera2.reset_pos_typ = st_arg.iprm[0];
		if( st_arg.inum > 1 ) {
			btl_script2.btlCamera2.reset_pos_typ2 = st_arg.iprm[1];
		} else {
			btl_script2.btlCamera2.reset_pos_typ2 = 0;
		} // end if

		return 0;
	} // end BPS_CAM_RESET_POS_ALL_FUNC






	// 配置をコードで実行する。これはリセットカメラは発動しない
	public static int BPS_RESET_PUT_MONSTER_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
	VIS_COMMAND_OBJ vcmd_obj = ctrl_seq.vis_com_obj; // vcomobjを取得する
	if ( vcmd_obj != null ) {
	for (int target_cnt=0;target_cnt < vcmd_obj.target_idnum;target_cnt++) {
	BTL_ACTION_TARGETINFO targetInfo = vcmd_obj.target_info[target_cnt];
	if ( targetInfo.target_scene_id >= 4 ) {
	if (targetInfo.reaction == BTL_DMG_REACT.DEAD || targetInfo.reaction == BTL_DMG_REACT.DEAD2) {
					btl_putmons.btlPutMons.Dead(targetInfo.target_scene_id);
	}

	if (targetInfo.reaction == BTL_DMG_REACT.HUKKATSU) {
          	btl_putmons.btlPutMons.Revive(targetInfo.target_scene_id);
	}

	} // end if

    }// end for
  }// end if

	btl_putmons.btlPutMons.PutMonsters( scene );

	dq_battle.btlChrMan.UpdateGroupPoseInfo( ref dq_battle.btlMainInfo.field_trans  , ref dq_battle.btlMainInfo.world_trans );
	dq_battle.btlChrMan.ResetBasePosAtKAll(scene , true);

	return 0;
	}// end BPS_RESET_PUT_MONSTER_FUNC






	// オーラを表示、非表示
	public static int BPS_SET_ACTIVE_AURA_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		if( null == st_arg.sprm[0] )	return 1;
		if( null == st_arg.sprm[1] )	return 1;


		int scene_id = GetSceneID( st_arg.sprm[0],ctrl_seq );
		CCharacter2 chara = scene.GetCharacter( scene_id );
		if( null == chara )		return 1;

		bool flg = true;
		if( st_arg.sprm[1] == "ON"  ) flg = true;
		if( st_arg.sprm[1] == "OFF" ) flg = false;

		btl_ext_func.SetActiveAura( chara , flg );

		return 0;
	} // end BPS_SET_ACTIVE_AURA_FUNC






	// リセット指令を出す
	public static int BPS_REQCMR_RESET_PUT_MONSTER_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		btl_script2.btlCamera2.put_monster_flg = true;
		return 0;
	} // end BPS_REQCMR_RESET_PUT_MONSTER_FUNC






	// 呪い解除のビジュアルを実現する。
	public static int BPS_SP_PLAY_CURSE_BREAK_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{

		// はじめた位置が死亡しているなら何も演出を表示しない
		BTL_CHARA_INFO pbci = dq_battle.btlChrMan.GetCharaInfoPtrScene(0);
		if( null == pbci )		return 1;
		if( !pbci.IsAlive() )	return 1;

		if( null == st_arg.sprm[0] )	return 1;

		// ST_ARGから取ってくるとき<#define>に登録されたクラス名であることが保証されていないとキャストがバグる。
		SND_ID se_no = (SND_ID)btl_playseq.btlPlaySeq.SearchTmpObjID(st_arg.sprm[0]);
		int loop=st_arg.iprm[0];

		snd_mngr.sndSePlay(se_no,loop,0);

		return 0;
	} // end BPS_SP_PLAY_CURSE_BREAK_FUNC






	// 任意にキャラクターモーションを再生する（ターゲットインデックスは参照しない。）
	public static int BPS_MOTION_PLAY_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
	if( null == st_arg.sprm[0] )	return 1;
	if( null == st_arg.sprm[1] )	return 1;

	int scene_id = GetSceneID( st_arg.sprm[0],ctrl_seq );
	if( scene_id < 0 ) return 1;

	// できあがったシーンIDを確定してから、多数キャラが居たら参照できないシーンを探す
	BTL_CHARA_INFO bci;
	if( null != (bci = dq_battle.btlChrMan.GetCharaInfoPtrScene( scene_id )) ) {

	// モーション情報を格納する
	btl_ext_func.BattleChangeMotion( scene , scene_id ,
	 st_arg.sprm[1] , MTN.NO_LOOP | MTN.NO_INT , -1f , false );
	return 0;
	} // end if

	CCharacter2 chara = scene.GetCharacter( scene_id );
	if( null == chara )		return 0;

	chara.SetMotion( st_arg.iprm[1] , MTN.NO_LOOP | MTN.NO_INT );


	return 0;
	} // end BPS_MOTION_PLAY_FUNC






	// 撮影状態を作る
	public static int BPS_PRE_WIN_CAMERA_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		dq_battle.btlMainInfo.pre_win_camera = true;
		return 0;
	} // end BPS_PRE_WIN_CAMERA_FUNC








	// ダミーシーケンスを登録する
	public static int BPS_DAMMY_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg ) {
	
		// 終了後戻りオブジェクトのリセット
		BTL_PLAY_SEQ bps_rtn;
		if( (bps_rtn = btl_playseq.btlPlaySeq.GetSeq()) == null ) return 1;
		ctrl_seq.Succee( bps_rtn );
		bps_rtn.seq_id = BTL_PLAY_SEQ_ID.BPS_DAMMY;
		return 0;

} // end BPS_DAMMY_FUNC







	// キャラクターボイスファイルをオープン
	public static int BPS_VOICE_OPEN_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{

		string filename = string.Empty;

		if ( st_arg.arg_num == 1 ) { 

			btl_ext_func.GetBattleVoiceFileName(ref filename , ctrl_seq.act_scene_id , (btl_ext_func.BTLVOICE)st_arg.iprm[0] );

		} else if ( st_arg.arg_num == 2 ) {

			if ( st_arg.iprm[0] == -1 ) {
				filename = string.Format("WAV\\BTL\\{0}",st_arg.sprm[0]);
			} else {
				btl_ext_func.GetBattleVoiceFileName(ref filename , ctrl_seq.act_scene_id , (btl_ext_func.BTLVOICE)st_arg.iprm[0] );
			} // end if

		} else {
		btl_ext_func.GetBattleVoiceFileName(ref filename , ctrl_seq.act_scene_id , (btl_ext_func.BTLVOICE)st_arg.iprm[0] );
		} // end if

		// オープンする
		btl_strm.OpenBtlStream( ctrl_seq.act_scene_id , filename );
	return 0;
	} // end BPS_VOICE_OPEN_FUNC






	// キャラクターボイスファイル演奏
	public static int BPS_VOICE_PLAY_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{

		// データは取ってくる
		BTL_PLAY_SEQ bps_rtn;
		if( (bps_rtn = btl_playseq.btlPlaySeq.GetSeq()) == null ) return 1;
		bps_rtn.Init();
		bps_rtn.seq_id = BTL_PLAY_SEQ_ID.BPS_VOICE_PLAY;
		bps_rtn.act_scene_id = ctrl_seq.act_scene_id;

		int loop = -1;
		if ( st_arg.arg_num == 1 ) {
			loop = st_arg.iprm[0];
		}


	// キャラクター演出を再生する
	btl_strm.PlayBtlStream( bps_rtn.act_scene_id , loop );

	return 0;
} // end BPS_VOICE_PLAY_FUNC




	// アルファ距離フェードフラグ
	public static int BPS_CHARA_ALPHA_DIST_FADE_FLAG_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{

		if( st_arg.sprm[0] == null ) return 1;
		if( st_arg.sprm[1] == null ) return 1;

		if( st_arg.sprm[0] == "ALL" ) {

			int[] scene_ids= new int[ CBattleCharaMan.CHARA_MAX ];
			for( int i = 0 ; i < scene_ids.Length ; i++ ) scene_ids[ i ] = -1;
			GetSceneIDAll( ctrl_seq , scene_ids );
			for( int i=0 ; i < CBattleCharaMan.CHARA_MAX && scene_ids[i] > -1 ; i++ ) {
				if( st_arg.sprm[1] == "ON"  ) btl_ext_func.SetCharaAlphaDistFadeFlag( scene , scene_ids[i] , true );
				if( st_arg.sprm[1] == "OFF" ) btl_ext_func.SetCharaAlphaDistFadeFlag( scene , scene_ids[i] , false );
			} // end for

		} else {

			int scene_id = GetSceneID( st_arg.sprm[0],ctrl_seq );
			if( st_arg.sprm[1] == "ON"  ) btl_ext_func.SetCharaAlphaDistFadeFlag( scene , scene_id , true );
			if( st_arg.sprm[1] == "OFF" ) btl_ext_func.SetCharaAlphaDistFadeFlag( scene , scene_id , false );

		} // end if


		return 0;
	} // end BPS_CHARA_ALPHA_DIST_FADE_FLAG_FUNC






	// 移動命令
	public static int BPS_MOVE4_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg ) {
	
		// 1つ目のパラメータは移動対象
		int id;
		if ( ( id = GetSceneID( st_arg.sprm[0],ctrl_seq ) ) < 0 ) return 1;
		CCharacter2 chara;
		if ( ( chara = scene.GetCharacter(id) ) == null ) return 1;

		// 二重発行している実体は消す
		killSameSceneIDSeq_BPS_MOVE2_Internal( id );

		// 2つ目のパラメータは移動目的位置
		int dstno;
		UnityEngine.Vector3 dst_wpos;
		UnityEngine.Vector3 dst_shot_wpos;
		VIS_COMMAND_OBJ vis_com_obj = dq_battle.btlMainInfo.vis_com_obj;

		float side_shot_length = 0.0f;
		float side_width = 0.0f;
		BTL_CHARA_INFO[] bci_tbl = mg_memory.NEW_TABLE<BTL_CHARA_INFO>( null , 32 );
		mg_calc.mgZeroVector( out dst_wpos );
		mg_calc.mgZeroVector( out dst_shot_wpos );

		if ( st_arg.sprm[1] == null ) return 1;

		if( ( dstno = GetPosID( st_arg.sprm[1] ) ) < 0 ) return 1;
// 攻撃の開始地点を作る
		int bbb;
		switch ( dstno) {
		case 32: // トラブル
// トラブルの座標を算出する

		for ( bbb = 0 ; bbb < vis_com_obj.target_idnum ; bbb++ ) {
			bci_tbl[bbb] = dq_battle.btlChrMan.GetCharaInfoPtrScene( vis_com_obj.target_info[bbb].target_scene_id );
		} // end for


		btl_ext_func.GetGroupCenter(ref dq_battle.btlMainInfo.world_trans ,  ref dq_battle.btlMainInfo.field_trans ,
		ref bci_tbl , vis_com_obj.target_idnum , ref side_shot_length , ref side_width , ref dst_wpos , 0 , true );

// 攻撃の角度を測定する
		if ( bci_tbl[0].IsSide() == 0 ) {
			// 味方なので正方向へ
				dst_shot_wpos[1] = dq_battle.btlMainInfo.field_angle;
		} else {
			// 敵なので180度逆変換
				dst_shot_wpos[1] = mg_calc.mgAngleLimit( dq_battle.btlMainInfo.field_angle + 3.14159265f );
		} // end if

// トラブルとの距離を入力
			float dist = 0.0f;
			if ( st_arg.fprm[0] > 0 ) dist = st_arg.fprm[0];
			else {
			for ( bbb = 0 ; bbb < vis_com_obj.target_idnum ; bbb++ ) {
				float targete=btl_ext_func.GetBtlChrLength(scene , vis_com_obj.target_info[bbb].target_scene_id );
				if ( dist < targete ) dist = targete;
			} // end for
			} // end if

			dst_wpos[0] += ( Conversion.sin(dst_shot_wpos[1]) * dist );
			dst_wpos[2] += ( Conversion.cos(dst_shot_wpos[1]) * dist );

			break;
		} // end switch

		if ( st_arg.iprm[0] > 0 ) {
			BPS_MOVE2_START( scene , id , dst_wpos , st_arg.iprm[0] );
		} else {
		chara.SetPosition( dst_wpos );
		} // end if

		return 0;
	} // end BPS_MOVE4_FUNC






	// DAを決定しない特殊処理
	public static int BPS_SET_DA_FLAG_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		if( null == st_arg.sprm[0] ) return 1;
		if( null == st_arg.sprm[1] ) return 1;

		int id;
		if ( ( id = GetSceneID( st_arg.sprm[0],ctrl_seq ) ) < 0 ) return 1;
		CCharacter2 chara;
		if ( ( chara = scene.GetCharacter(id) ) == null ) return 1;

		return 0;
	} // end BPS_SET_DA_FLAG_FUNC






	// マテリアルを回復
	public static int BPS_RECOVER_CHARA_MAT_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		if( null == st_arg.sprm[0] ) return 1;
		int id;
		if ( ( id = GetSceneID( st_arg.sprm[0],ctrl_seq ) ) < 0 ) return 1;

		dq_mainchara.RecoverCharaMat( scene , id , 0 );

		return 0;
	} // end BPS_RECOVER_CHARA_MAT_FUNC






	// 透視投影状態を手動で回復
	public static int BPS_SET_DEFAULT_PROJECTION_FUNC( dqCScene scene , BTL_PLAY_SEQ ctrl_seq , ST_ARG st_arg )
	{
		btl_script2.btlCamera2.SetDefaultProjection();
		return 0;
	} // end BPS_SET_DEFAULT_PROJECTION_FUNC




	// ここから下がシーケンス




	// BPS_NONE
	public static int BPS_NONE_RUN( dqCScene scene , BTL_PLAY_SEQ seq ) {
	seq.End();
	return 0;
	} // end BPS_NONE_RUN




	public static int BPS_CTRL_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		ST_ARG st_arg;
		int cmd_result;
		int org_code_step=seq.code_step;
		for ( ; org_code_step < seq.bic_com.code_num ; org_code_step++ ) {

// 命令コードを得る
		BIC_CODE code = seq.GetBicCode();
		if ( code.isNull() ) {
// 終了
		seq.End();
		return 3;
		} // end if

		if ( code.code < 179 ) {

// 引数データを作る
		st_arg = new ST_ARG();
		st_arg.arg_num = code.arg_num;
		for ( int arg_cnt=0 ; arg_cnt < code.arg_num ; arg_cnt++ ) {
			switch ( code.GetArg().type ) {
			case 0:
			st_arg.iprm[st_arg.inum] = code.GetArg().dat.PeekInt32();
			st_arg.inum++; break;
			case 1:
			st_arg.fprm[st_arg.fnum] = code.GetArg().dat.PeekFloat();
			st_arg.fnum++; break;
			case 2:
			st_arg.sprm[st_arg.snum] = code.GetArg().dat.PeekStringAll();
			st_arg.snum++; break;
			} // end switch
			code.NextArg();
		} // end for
		code.ResetArgCnt();	// the command's own function reads its arguments from the first again

		if ( DebugDefs.BATTLE_PLAYSEQ_LOG_OUT == true ) {
		BattleDebug.Log( string.Format( "PLAY SEQUENCE LOG <START> {0}:{3} seq_id = {1}:{2}\n" , seq.number , (BTL_PLAY_SEQ_ID)code.code , code.code , seq.code_step ) );
		}

// 命令実行
		if ( bUsePreload ) {
		if ( bPreload ) {
		cmd_result = btl_preload_seq_start[ code.code ]( scene , seq , st_arg );
		} else {
		cmd_result = btl_postload_seq_start[ code.code ]( scene , seq , st_arg );
		} // end if
		} else {
		cmd_result = btl_play_seq_start[ code.code ]( scene , seq , st_arg );
		} // end if

// コマンド実行結果で分岐させる
		if ( cmd_result == 2 ) {
// for文終了
		break;
		} else if ( cmd_result == 3 ) {
		seq.End();
		return 3;
		} // end if

		} // end if

		if ( code.isNull() ) {
		seq.End();
		return 3;
		} // end if
		seq.bic_com.NextCode();
		seq.bic_code.Copy( seq.bic_com.GetCode() );
		seq.code_step++;

// シーケンス終了の場合の系

		if ( seq.bic_code.isNull() ) {
		if ( DebugDefs.BATTLE_PLAYSEQ_LOG_OUT == true ) {
		BattleDebug.Log( string.Format( "PLAY SEQUENCE LOG <END> {0}:{1}\n" , seq.number , seq.code_step ) );
		}

		seq.End();
		return 3;

		} // end if

		} // end for

		// 1フレームで抜けられなかった時の対処
		if ( org_code_step >= seq.bic_com.code_num ) {
		seq.End();
		}

		return 0;

	} // end BPS_CTRL_RUN




	// 移動コマンド
	public static int BPS_MOVE_RUN(dqCScene scene , BTL_PLAY_SEQ seq )
	{
		BIC_CODE code = seq.GetBicCode();

		// 引数を保管する
		string motion_name;
		float wait;
		string motion_name_waza;
		float posID;

		// 引数を読み込む
		BIC_ARG arg;

		// パッケージ読み込みみたいなもの
		arg = code.GetArg();
		motion_name = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		wait = arg.dat.PeekFloat();
		code.NextArg();
		arg = code.GetArg();
		motion_name_waza = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		posID = arg.dat.PeekFloat();
		code.NextArg();


		int scene_id = seq.act_scene_id;
		CCharacter2 c_ctrl
= scene.GetCharacter( scene_id );

		// イニシャライズ
		if ( seq.step == 0 ) {

		// モーションが再生したことを認識する
		string motion_name_tmp = c_ctrl.GetNowMotionName();
		if ( !string.IsNullOrEmpty( motion_name_tmp ) && motion_name_tmp == motion_name ) {
		seq.step++;
		}

		}

		// モーションに入ったので待つ
		if ( seq.step == 1 ) {

		float now_wait = c_ctrl.GetNowFrameWait();
		string nowmot_name = c_ctrl.GetNowMotionName();
		if ( wait < now_wait
		 || Conversion.fabs( wait - now_wait ) < 0.01f || string.IsNullOrEmpty( nowmot_name ) || nowmot_name != motion_name ) {
		// 移動を格納する
		BTL_CHARA_INFO bci = dq_battle.btlChrMan.GetCharaInfoPtrScene( scene_id );
		bci.seq.Move( seq.vec[0] , seq.iprm[0] , 0 );

		// 角度を変換する
		UnityEngine.Vector3 init_rot = new UnityEngine.Vector3( 0 , Conversion.atan2f( seq.vec[1].x , seq.vec[1].z ) , 0 );
		if ( c_ctrl != null ) {
			c_ctrl.SetRotation( init_rot );
		} // end if


		// ログを吐く
		PlaySeqFuncLog( string.Format("MOVE START ( {0}, {1}, {2} ) : {3}\n",seq.vec[0].x,seq.vec[0].y,seq.vec[0].z,seq.iprm[0]) ,
		false );


		seq.End();
		} // end if

	} // end if


		return 0;		
	} // end BPS_MOVE_RUN



	
	// 後退コマンド
	public static int BPS_BACK_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{

		BIC_CODE code = seq.GetBicCode();

		// 引数を保管する
		string motion_name;
		float wait;
		string motion_name_waza;
		float posID;

		// 引数を読み込む
		BIC_ARG arg;

		// パッケージ読み込みみたいなもの
		arg = code.GetArg();
		motion_name = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		wait = arg.dat.PeekFloat();
		code.NextArg();
		arg = code.GetArg();
		motion_name_waza = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		posID = arg.dat.PeekFloat();
		code.NextArg();


		int scene_id = seq.act_scene_id;
		CCharacter2 c_ctrl
= scene.GetCharacter( scene_id );

		// イニシャライズ
		if ( seq.step == 0 ) {

		// モーションが再生したことを認識する
		string motion_name_tmp = c_ctrl.GetNowMotionName();
		if ( !string.IsNullOrEmpty( motion_name_tmp ) && motion_name_tmp == motion_name ) {
		seq.step++;
		}

		}

		// モーションに入ったので待つ
		if ( seq.step == 1 ) {


		float now_wait = c_ctrl.GetNowFrameWait();
		string nowmot_name = c_ctrl.GetNowMotionName();
		if ( wait < now_wait
		 || Conversion.fabs( wait - now_wait ) < 0.01f || string.IsNullOrEmpty( nowmot_name ) || nowmot_name != motion_name ) {
		// 移動を格納する
		BTL_CHARA_INFO bci = dq_battle.btlChrMan.GetCharaInfoPtrScene( scene_id );
		bci.seq.Move( seq.vec[0] , seq.iprm[0] , 0 );

		// ログを吐く
		PlaySeqFuncLog( string.Format("BACK START ( {0}, {1}, {2} ) : {3}\n",seq.vec[0].x,seq.vec[0].y,seq.vec[0].z,seq.iprm[0]) ,
		false );



	if ( btl_playseq.btlPlaySeq.combo_flag && btl_ext_func.CheckComboAttackNext() ) {
	VIS_COMMAND_OBJ[] vis_com_obj_tbl = new VIS_COMMAND_OBJ[2];
	vis_com_obj_tbl[0] = btl_playdata.DQActionTable.GetCurrentVisCOMMAND( 0 );
	vis_com_obj_tbl[1] = btl_playdata.DQActionTable.GetCurrentVisCOMMAND( 1 );

	if( vis_com_obj_tbl[0] == null || vis_com_obj_tbl[1] == null ) {
		seq.End();
		PlaySeqFuncLog( string.Format("BPS_BACK_END {0}\n",0) , false );
		return 0;
	}


	if( vis_com_obj_tbl[0].act_scene_id == vis_com_obj_tbl[1].act_scene_id ) {
		seq.End();
		PlaySeqFuncLog( string.Format("BPS_BACK_END {0}\n",1) , false );
		return 0;
	}

	if( vis_com_obj_tbl[1].action_tagid == ACTION_LIST_E.TEAM_BACK ) {
		seq.End();
		PlaySeqFuncLog( string.Format("BPS_BACK_END {0}\n",2) , false );
		return 0;
	}

	if( btl_playseq.btlPlaySeq.load_motinfo_flg ) {
		seq.End();
		PlaySeqFuncLog( string.Format("BPS_BACK_END {0}\n",3) , false );
		return 0;
	}
	seq.cnt = 0;
	seq.step++;
	
	} else {
		PlaySeqFuncLog( string.Format("BPS_BACK_END {0}\n",4) , false );
		seq.End();
	}



		}// end if
		}



		if ( seq.step == 2 ) {
		if ( btl_playseq.btlPlaySeq.load_motinfo_flg ) {
			seq.End();
		PlaySeqFuncLog( string.Format("BPS_BACK_END {0}\n",5) , false );
			return 0;
		}

		seq.cnt++;
		if( seq.cnt >= 5 ) {
			btl_playseq.btlPlaySeq.SetExitTurn(scene);
			seq.End();
		PlaySeqFuncLog( string.Format("BPS_BACK_END {0}\n",6) , false );
		}

		}

		return 0;
	} // end BPS_BACK_RUN






	// インパクトコマンド
	public static int BPS_IMPACT_RUN(dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// 普通に攻撃が終了したことにする。
		if ( seq.step >= seq.vis_com_obj.target_idnum ) {

// 自動反応テーブルを作る

		if ( seq.vis_com_obj.selfreaction_num > 0 ) {
		for( int sCnt=0 ; sCnt < seq.vis_com_obj.selfreaction_num ; sCnt++ ) {
		// ダメージステートを発動する
		PlaySeqFuncLog( string.Format("IMPACT 1 {0}\n" , seq.vis_com_obj.act_scene_id ) , false );
		Impact( scene , seq.act_scene_id , seq.vis_com_obj.selfreaction_info[sCnt] , true );

		// インパクトメッセージを次に送る
		btl_playseq.btlPlaySeq.MesNext();
		} // end for
		} // end if

		seq.End();
		return 1;

		} // end if

		// 次のターゲットへの準備試験
		if ( seq.cnt > 0 ) {
			seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			return 1;
		}

		if ( seq.iprm[0] >= 0 ) {
// インデックスが開始された
		PlaySeqFuncLog( string.Format("IMPACT 2 {0}\n" , seq.vis_com_obj.act_scene_id ) , false );

// ダメージステートを発動する
		Impact( scene , seq.act_scene_id , seq.vis_com_obj.target_info[ seq.step ] , false );


		// インパクトメッセージを次に送る
		btl_playseq.btlPlaySeq.MesNext();
		} else if ( seq.iprm[0] < 0 || btl_playseq.btlPlaySeq.target_index_impact_flg ) {
// ターゲットインデックス移動命令で移動が開始された
		PlaySeqFuncLog( string.Format("IMPACT 3 {0}\n" , seq.vis_com_obj.act_scene_id ) , false );

// 移動後のことを予約する
		Impact( scene , seq.act_scene_id , seq.vis_com_obj.target_info[ btl_playseq.btlPlaySeq.target_index ] , false );

// 標的をずらす
		if ( btl_playseq.btlPlaySeq.target_index_impact_flg && 0 < btl_playseq.btlPlaySeq.target_index_impact_add ){
		btl_playseq.btlPlaySeq.target_index++;
		btl_playseq.btlPlaySeq.target_index_impact_add--;
		}

		// インパクトメッセージを次に送る
		btl_playseq.btlPlaySeq.MesNext();

		seq.End();
		return 0;

		} // end if

// 次のターゲットへ進める
		seq.step++;
		seq.cnt = seq.iprm[0];
		// 即時実行してくれる
		BPS_IMPACT_RUN( scene , seq );

		
		return 0; // 続行
	} // end BPS_IMPACT_RUN




}// end class btl_playseqfunc
