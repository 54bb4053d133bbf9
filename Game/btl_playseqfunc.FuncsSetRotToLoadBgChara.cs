//==========================================================================
//
//	[ 再生シーケンス関数 ]
//
//==========================================================================
using System;
using UnityEngine;


using static dq_battle;
using static btl_playseq;
using static btl_pcinfo;
using static btl_script2;

public static partial class btl_playseqfunc {

// CHARA POS ROT ############################################################

	//------------------------------------------------------
	// 回転設定
	//------------------------------------------------------
	public static int BPS_SET_ROT_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{

		// GetBicCodeArg hands back the sequence's argument cursor and the step ends with 1 when
		// there is none. Each Peek reads the current argument and NextArg moves on, so reads must
		// follow the layout: target name, then X, Y and Z angles.
		if ( !GetBicCodeArg( ctrl_seq, out var code, out var log ) ) return 1;
		string target = code.GetArg().dat.PeekStringAll(); code.NextArg();
		Vector3 rot = Vector3.zero;
		rot.x = code.GetArg().dat.PeekFloat(); code.NextArg();
		rot.y = code.GetArg().dat.PeekFloat(); code.NextArg();
		rot.z = code.GetArg().dat.PeekFloat(); code.NextArg();

//バトル＝＞スクリプト設定
		int scene_id = btlPlaySeq.SearchTmpObjID( target );

		// The target name was resolved by SearchTmpObjID. A null character means it has already
		// gone, and the step returns 1 without touching anything.
		CCharacter2 chara = scene.GetCharacter( scene_id );
		if ( chara == null ) return 1; //消滅済み

		// The angle is applied in one go, with no frame-by-frame interpolation, unlike the
		// frame-count form in BPS_ROTATION_FUNC.
		chara.SetRotation( rot );

		return 0;
	}
	//------------------------------------------------------
	// 移動拡縮
	//------------------------------------------------------
	public static int BPS_MOVE_SCALE_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{

		// Argument layout is target name, scale X, Y, Z, then an integer frame count, read in that
		// order through the same cursor.
		if ( !GetBicCodeArg( ctrl_seq, out var code, out var log ) ) return 1;
		string target = code.GetArg().dat.PeekStringAll(); code.NextArg();
		Vector3 scale = Vector3.zero;
		scale.x = code.GetArg().dat.PeekFloat(); code.NextArg();
		scale.y = code.GetArg().dat.PeekFloat(); code.NextArg();
		scale.z = code.GetArg().dat.PeekFloat(); code.NextArg();
		int total_frame = code.GetArg().dat.PeekInt32(); code.NextArg();

		//バトル＝＞スクリプト設定
		if ( target == "shuchusen" ) scale *= .1f;

		// By this point a target named shuchusen has had its requested scale cut to a tenth, so
		// 10,10,10 arrives as 1,1,1. A negative id means the name was not found, and nothing is
		// started.
		int scene_id = btlPlaySeq.SearchTmpObjID( target );
		if ( scene_id < 0 ) return 1;

		// Hands the scaling to BPS_MOVE_SCALE_START, which spreads it over total_frame frames.
		BPS_MOVE_SCALE_START( scene, scene_id, scale, total_frame );

		return 0;
	}

// CHARA READY ##############################################################

	//------------------------------------------------------
	// 武器の変更
	//------------------------------------------------------
	public static int BPS_CHANGE_WEAPON_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{

		// Defaults to the acting character. The first integer parameter picks the weapon change
		// kind passed to ChangeWeapon.
		int scene_id = ctrl_seq.act_scene_id;
		int action_kind = st_arg.iprm[0];

		//キャラ指定
		if ( st_arg.sprm[0] != null ) {
			// An optional name in the first string parameter overrides the actor when GetSceneID
			// resolves it.
			int _scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq );
			// Any valid id, 0 included, replaces the actor; a negative lookup keeps the actor.
			if ( _scene_id >= 0 ) scene_id = _scene_id;
		}

		// Only ids 0 to 3 index btlPCInfo party slots. Any id of 4 or more is treated as a monster
		// and skipped, still reporting success with 0.
		if ( scene_id >= 4 ) return 0; //モンスター

		btlPCInfo[scene_id].ChangeWeapon( action_kind );

		return 0;
	}

	//------------------------------------------------------
	// キャラ描画フラグの設定
	//------------------------------------------------------
	public static int BPS_SET_DRAW_FLAG_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		// While the death camera is running, the whole draw-flag step is refused with 1.
		if ( btlMainInfo.dead_camera_enable ) return 1; //死亡カメラ中

		if ( !GetBicCodeArg( ctrl_seq, out var code, out var log ) ) return 1;
		string flag = code.GetArg().dat.PeekStringAll(); code.NextArg();
		string prm = code.GetArg().dat.PeekStringAll(); code.NextArg();
		// The third argument is optional. With only two arguments, shad stays empty and never
		// matches SHADOW_OFF.
		string shad = code.arg_num >= 3 ? code.GetArg().dat.PeekStringAll() : string.Empty;
		// Only the exact string ON shows characters. Any other value, such as OFF or lower-case
		// on, hides them.
		bool flag_bool = flag == "ON";

		if ( flag == null ) return 1;
		if ( prm == null ) return 1;

		// scene_id stays -1 in the DRAW_SUN, DRAW_ALL and ALL branches, which keeps the SHADOW_OFF
		// step at the end from running for them.
		int scene_id = -1;
		BTL_CHARA_INFO info = null;
		GROUP_ABSID side;

		// Each side mode has two accepted spellings. For example, ACTSIDE and DRAW_ACT_SIDE behave
		// the same.
		if ( prm == "ACTSIDE" || prm == "DRAW_ACT_SIDE" ) {
		//アクションの実行者と同じ味方・敵
			scene_id = ctrl_seq.act_scene_id;
			info = btlChrMan.GetCharaInfoPtrScene( scene_id );
			if ( info == null ) return 1; //消滅済み
			// IsSide gives the character's group, and SetCharaDrawSide applies the flag to every
			// character of that group.
			btlChrMan.SetCharaDrawSide( scene, info.IsSide(), flag_bool );
		} else if ( prm == "TGTSIDE" || prm == "DRAW_TGT_SIDE" ) {
		//アクションのターゲットと同じ味方・敵
			//ターゲット
			scene_id = ( ctrl_seq.vis_com_obj.target_info.Length > 0 ) ? ctrl_seq.vis_com_obj.target_info[0].target_scene_id : 0;
			// The target is the first entry of the visual command's target list. When that list is
			// empty, scene id 0 is used instead.
			info = btlChrMan.GetCharaInfoPtrScene( scene_id );
			if ( info == null ) return 1; //消滅済み
			btlChrMan.SetCharaDrawSide( scene, info.IsSide(), flag_bool );
		} else if ( prm == "DRAW_ACT_SIDE_R" ) {
		//アクションの実行者と反対の味方・敵
			scene_id = ctrl_seq.act_scene_id;
			info = btlChrMan.GetCharaInfoPtrScene( scene_id );
			if ( info == null ) return 1; //消滅済み
			// The _R modes flip the side. A monster actor makes the player side change, and any
			// other group makes the monster side change.
			side = ( info.IsSide() == GROUP_ABSID.MONSTER ) ? GROUP_ABSID.PLAYER : GROUP_ABSID.MONSTER;
			btlChrMan.SetCharaDrawSide( scene, side, flag_bool );
		} else if ( prm == "DRAW_TGT_SIDE_R" ) {
		//アクションのターゲットと反対の味方・敵
			//ターゲット
			scene_id = ( ctrl_seq.vis_com_obj.target_info.Length > 0 ) ? ctrl_seq.vis_com_obj.target_info[0].target_scene_id : 0;
			info = btlChrMan.GetCharaInfoPtrScene( scene_id );
			if ( info == null ) return 1; //消滅済み
			side = ( info.IsSide() == GROUP_ABSID.MONSTER ) ? GROUP_ABSID.PLAYER : GROUP_ABSID.MONSTER;
			btlChrMan.SetCharaDrawSide( scene, side, flag_bool );
		} else if ( prm == "DRAW_ACT_ONLY" ) {
		//アクションの実行者のみ
			scene_id = ctrl_seq.act_scene_id;
			// DRAW_ACT_ONLY hides both sides first, then sets only the actor's own flag. With ON,
			// only the actor stays visible. With any other flag, everything is hidden.
			btlChrMan.SetCharaDrawSide( scene, GROUP_ABSID.MONSTER, false );
			btlChrMan.SetCharaDrawSide( scene, GROUP_ABSID.PLAYER, false );
			btl_ext_func.SetCharaDrawFlag( scene, scene_id, flag_bool, false );
		} else if ( prm == "DRAW_SUN" ) {
		//太陽表示
			if ( flag_bool ){
				// DRAW_SUN does not touch characters. The flag chooses between resetting and
				// cancelling sun drawing.
				scene.DrawSunReset();
			} else {
				scene.DrawSunCancel();
			}
		} else if ( prm == "DRAW_ALL" ) {
		//味方・敵
			btlChrMan.SetCharaDrawSide( scene, GROUP_ABSID.MONSTER, flag_bool );
			// DRAW_ALL toggles the two sides through SetCharaDrawSide, while ALL goes through
			// SetCharaDrawAll.
			btlChrMan.SetCharaDrawSide( scene, GROUP_ABSID.PLAYER, flag_bool );
		} else if ( prm == "ALL" ) {
		//全体
			btlChrMan.SetCharaDrawAll( scene, flag_bool );
		} else {
		//指定キャラ
			scene_id = GetSceneID( prm, ctrl_seq );

			// Any other string is taken as a character name. If no character is found, nothing is
			// drawn or hidden, yet the step still returns 0.
			CCharacter2 chara = scene.GetCharacter( scene_id );
			if ( chara != null ) {
				btl_ext_func.SetCharaDrawFlag( scene, scene_id, flag_bool, false );
			}
		}

		// The shadow switch uses whatever id the chosen branch left. In the name branch, that can
		// be a non-negative id whose character lookup returned null.
		if ( shad == "SHADOW_OFF" && scene_id >= 0 ) {
			scene.SetStatus( SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF );
		}

		return 0;
	}

// CHARA MOTION #############################################################

	//------------------------------------------------------
	// 基本モーションの設定
	//------------------------------------------------------
	public static int BPS_SET_BASE_MOTION_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{

		// Motions play with the default PLAY mode unless the second string parameter is NO_INT.
		MTN _MTN = MTN.PLAY;
		if ( st_arg.sprm[1] == "NO_INT" ) _MTN = MTN.NO_INT;

		//ターゲット
		if ( st_arg.sprm[0] == "ACT" ) {
			int scene_id = ctrl_seq.act_scene_id;
			// Only the ACT target is acted on. TGT, ALL and any other value fall through and
			// return 0 with no change.
			btl_ext_func.SetBaseMotion2( scene, scene_id, _MTN );
		} else if ( st_arg.sprm[0] == "TGT" ) {
		} else if ( st_arg.sprm[0] == "ALL" ) {
		}

		return 0;
	}

// CHARA ACTION #############################################################

	//------------------------------------------------------
	// 敵 逃走開始
	//------------------------------------------------------
	public static int BPS_ESCAPE_E_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{

		int scene_id = ctrl_seq.act_scene_id;
		// The escape always starts for the acting character. No arguments are read.
		BPS_ESCAPE_E_START( scene, scene_id );

		return 0;
	}

// CHARA MOTION2 ############################################################

	//------------------------------------------------------
	// モーション
	//------------------------------------------------------
	public static int BPS_MOTION2_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{

		// String layout: sprm[0] is the target, the following entries are motion names, and when
		// inum is above zero the last entry is a position label.
		if ( st_arg.snum < 1 ) return 1;

		// The buffer holds up to eight motion names, and motion_num counts how many were copied.
		string[] motion = new string[8];
		int motion_num = 0;

		bool has_pos = st_arg.inum > 0;
		// Worked case: snum 4 with inum 1 gives loop_max 3, so motions come from sprm[1] and
		// sprm[2] and the label from sprm[3]. With inum 0, sprm[1] to sprm[3] are all motions.
		int loop_max = has_pos ? st_arg.snum - 1 : st_arg.snum;
		string target_position = has_pos ? st_arg.sprm[st_arg.snum - 1] : string.Empty;
		for ( int i = 1; i < loop_max; i++ ) {
			motion[i - 1] = st_arg.sprm[i];
			motion_num++;
		}
		// A command carrying only a target, or a target plus a label, has no motions and is
		// rejected with 1.
		if ( motion_num == 0 ) {
			return 1;
		}

		// This one target name is passed over as a success, before any character lookup.
		if ( st_arg.sprm[0] == "c002_bigbang_cam" ) {
			//BIGBANG_ATKのムービーは無視
			return 0;
		}

		// CHR_ACT_GRP applies the motion to every member of the actor's group rather than to one
		// character.
		if ( st_arg.sprm[0] == "CHR_ACT_GRP" ) {
			BTL_CHARA_INFO info = btlChrMan.GetCharaInfoPtrScene( ctrl_seq.act_scene_id );
			BTL_CHARA_INFO[] group_members = new BTL_CHARA_INFO[ 32 ];

			// ChooseGroup fills the 32-slot array and returns how many entries it wrote. The loop
			// reads only that many.
			int group_member_num = btlChrMan.ChooseGroup( info.group_id, group_members, 32, true, true, false, -1, true );
			for ( int i = 0; i < group_member_num; i++ ) {
				int scene_id = group_members[ i ].scene_id;

				// The label is resolved per member, so POS_BASE_ATK moves each member to its own
				// base attack position. A label that fails to resolve leaves that member where it
				// stands.
				if ( has_pos && getPos_BPS_MOTION2_MOVE2_Internal( scene, ctrl_seq, scene_id, target_position, out var pos ) ) {
					var chara = scene.GetCharacter( scene_id );
					if ( chara != null ) {
						chara.SetPosition( pos );
					}
				}

				// The motion starts whether or not a position was applied.
				BPS_CHARA_MOTION_START( scene, group_members[ i ].scene_id, motion, motion_num, 0 );
			}
		} else if ( st_arg.sprm[0] != null ) {
			// Single-target form: an unresolved name ends the step with 1 before any position or
			// motion is set.
			int scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq );
			if ( scene_id < 0 ) return 1; //キャラ消滅

			if ( has_pos && getPos_BPS_MOTION2_MOVE2_Internal( scene, ctrl_seq, scene_id, target_position, out var pos ) ) {
				var chara = scene.GetCharacter( scene_id );
				if ( chara != null ) {
					chara.SetPosition( pos );
				}
			}

			BPS_CHARA_MOTION_START( scene, scene_id, motion, motion_num, 0 );
		} else {
			// A null target string ends the step with 1.
			return 1;
		}

		return 0;
	}

//---------------------------------------------------------------------------
// 被弾時のモーション
//---------------------------------------------------------------------------
	public static int BPS_MOTION2_HIT_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{

		// The reaction recorded for the current target index decides whether a hit motion plays.
		// NO_REACT, FAINT and FAINT2 skip it with 1.
		switch ( ctrl_seq.vis_com_obj.target_info[ btlPlaySeq.target_index ].reaction ) {
			case BTL_DMG_REACT.NO_REACT:
			case BTL_DMG_REACT.FAINT:
			case BTL_DMG_REACT.FAINT2:
				//動作無し
				return 1;
			default:
				break;
		}

		string[] motion = new string[8];
		int motion_num = 0;
		int scene_id = -1;

		// The target comes from sprm[0]. Every following string is a motion name, with no trailing
		// position label as in BPS_MOTION2_FUNC.
		scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq );
		if ( scene_id < 0 ) return 1; //キャラ消滅

		for ( int i = 1; i < st_arg.snum; i++ ) {
			motion[i - 1] = st_arg.sprm[i];
			motion_num++;
		}
		if ( motion_num == 0 ) {
			return 1;
		}

		BPS_CHARA_MOTION_START( scene, scene_id, motion, motion_num, 0 );

		return 0;
	}

// CHARA POS ROT REF ########################################################

	//------------------------------------------------------
	// 移動用のポジションラベルを判別
	//------------------------------------------------------
	static bool getPos_BPS_MOTION2_MOVE2_Internal(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, int scene_id, string plabel, out Vector3 pos)
	{
		// pos is zeroed first, so every false return also leaves callers a zero vector.
		pos = Vector3.zero;
		if (String.IsNullOrEmpty(plabel)) return false;

		switch(plabel) {
			// POS_BASE_ATK and POS_BASE_CMD read the base attack or command position of the
			// character being moved, given by scene_id.
			case "POS_BASE_ATK":
				{
					int sid = scene_id;
					var info = btlChrMan.GetCharaInfoPtrScene(sid);
					if (info != null) {
						info.GetBasePosAtk(out pos);
						return true;
					}
				}
				break;
			case "POS_BASE_CMD":
				{
					int sid = scene_id;
					var info = btlChrMan.GetCharaInfoPtrScene(sid);
					if (info != null) {
						info.GetBasePosCmd(out pos);
						return true;
					}
				}
				break;
			case "POS_ACT_ATK":
				{
					// POS_ACT_ATK ignores scene_id and uses the acting character's base attack
					// position.
					int sid = ctrl_seq.act_scene_id;
					var info = btlChrMan.GetCharaInfoPtrScene(sid);
					if (info != null) {
						info.GetBasePosAtk(out pos);
						return true;
					}
				}
				break;
			case "POS_TGT_ATK":
				{
					// POS_TGT_ATK uses the first entry of the target list and falls through to
					// false when there is no visual command object.
					var vis_com_obj = ctrl_seq.vis_com_obj;
					if (vis_com_obj != null) {
						int sid = vis_com_obj.target_info[0].target_scene_id;
						var info = btlChrMan.GetCharaInfoPtrScene(sid);
						if (info != null) {
							info.GetBasePosAtk(out pos);
							return true;
						}
					}
				}
				break;
			// POS_HIT places the point on the line from the target toward the actor, at the
			// target's battle length from the target. Example: actor at (0,0,10), target at
			// origin, length 2 gives (0,0,2).
			case "POS_HIT":
				{
					var vis_com_obj = ctrl_seq.vis_com_obj;
					if (vis_com_obj != null) {
						int sid = ctrl_seq.act_scene_id;
						int tsid = vis_com_obj.target_info[0].target_scene_id;
						var chara = scene.GetCharacter(sid);
						var tchara0 = scene.GetCharacter(tsid);
						if (chara != null && tchara0 != null) {
							Vector3 t;
							Vector3 ppos = chara.GetPosition();
							Vector3 tpos = tchara0.GetPosition();
							// Actor minus target gives the direction pointing from the target back
							// to the actor, normalised before scaling.
							mg_calc.mgVu0SubVector(out t, ppos, tpos);
							mg_calc.mgVu0Normalize(out t, t);
							float rl = btl_ext_func.GetBtlChrLength(scene, tsid);
							mg_calc.mgVu0ScaleVector(out t, t, rl);
							mg_calc.mgVu0AddVector(out pos, tpos, t);
							return true;
						}
					}
				}
				break;
			default:
				{
					// Any other label is looked up as a named pose id. A non-negative id yields
					// that pose's position, and the angle it returns is discarded.
					int sid = GetPosID(plabel);
					if (sid >= 0) {
						Vector3 ang;
						btl_ext_func.GetBtlPose(scene, out pos, out ang, sid);
						return true;
					}
				}
				break;
		}
		// Labels whose lookups fail leave pos at zero and report false.
		return false;
	}

	/// <summary>
	/// Ends every running BPS_MOVE2 sequence whose first integer parameter equals scene_id, so a
	/// new move replaces rather than competes with an old one.
	/// </summary>
	private static void killSameSceneIDSeq_BPS_MOVE2_Internal(int scene_id)
	{
		BTL_PLAY_SEQ[] move_seq = new BTL_PLAY_SEQ[btl_playseq.BTL_PLAY_SEQ_NUM];

		// SearchSeq fills the array with matching sequences and returns the count. Only that many
		// entries are checked.
		int move_nseq = btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_MOVE2, move_seq, btl_playseq.BTL_PLAY_SEQ_NUM);
		for ( int i = 0; i < move_nseq; i++ ) {
			if ( move_seq[i].iprm[0] == scene_id ) {
				move_seq[i].End();
			}
		}
	}

	//------------------------------------------------------
	// 移動
	//------------------------------------------------------
	public static int BPS_MOVE2_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		int scene_id = 0;

		//キャラ
		if ( ( scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq ) ) < 0 ) return 1;

		var chara = scene.GetCharacter(scene_id);
		if (chara == null) return 1;

		// 既に実行しているBPS_MOVE2は消滅させる
		killSameSceneIDSeq_BPS_MOVE2_Internal(scene_id);

		// Earlier moves were already ended above. An unknown label therefore still stops the
		// character's previous movement before returning 1.
		if (!getPos_BPS_MOTION2_MOVE2_Internal(scene, ctrl_seq, scene_id, st_arg.sprm[1], out var pos)) {
			//未実装ラベル
			return 1;
		}
		// The first integer parameter is a frame count. Above zero, the move is interpolated over
		// that many frames. Zero or less teleports the character immediately.
		if (st_arg.iprm[0] > 0) {
			//移動する
			BPS_MOVE2_START( scene, scene_id, pos, st_arg.iprm[0] );
		} else {
			//移動しない
			chara.SetPosition( pos );
		}

		return 0;
	}
	/// <summary>
	/// Same flow as BPS_MOVE2_FUNC, except the destination is built from three float parameters,
	/// optionally expressed relative to a reference.
	/// </summary>
	public static int BPS_MOVE3_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		int scene_id = 0;
		int ref_scene_id = 0;

		//キャラ
		if ( ( scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq ) ) < 0 ) return 1;

		CCharacter2 chara = scene.GetCharacter( scene_id );
		if ( chara == null ) return 1;

		// 既に実行しているBPS_MOVE2は消滅させる
		killSameSceneIDSeq_BPS_MOVE2_Internal( scene_id );

		Vector3 pos;
		// fprm[0..2] give X, Y, Z and act as an absolute position unless sprm[1] names a
		// reference.
		pos.x = st_arg.fprm[0];
		pos.y = st_arg.fprm[1];
		pos.z = st_arg.fprm[2];

		//参照キャラを指定した時の処理
		ref_scene_id = GetSceneID( st_arg.sprm[1], ctrl_seq );
		// If sprm[1] resolves to a character, the offset is turned into world space through that
		// character's frame. That check runs before FIELD, so a character found under that name
		// takes precedence.
		CCharacter2 ref_chara = scene.GetCharacter( ref_scene_id );
		if ( ref_chara != null ) {
			mgCFrame frame = ref_chara.GetFrame();
			if ( frame != null ) {
				frame.GetWorldPosition( out pos, pos );
			}
		} else if ( st_arg.sprm[1] == "FIELD" ) {
			Matrix4x4 m;
			// FIELD rotates the offset about Y by the field angle. A field angle of 0 leaves
			// (1,0,0) unchanged.
			mg_calc.mgRotMatrixY( out m, btlMainInfo.field_angle );
			mg_calc.mgApplyMatrixW1( out pos, m, pos );
		}

		if ( st_arg.iprm[0] > 0 ) {
			//移動する
			BPS_MOVE2_START( scene, scene_id, pos, st_arg.iprm[0] );
		} else {
			//移動しない
			chara.SetPosition( pos );
		}

		return 0;
	}

//---------------------------------------------------------------------------
// 回転
//---------------------------------------------------------------------------
	public static int BPS_ROTATION_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{

		// Only rot.y is ever computed. X and Z stay zero when the angle is applied directly.
		Vector3 rot = Vector3.zero;
		BTL_CHARA_INFO info = null;
		int scene_id = -1;
		int target_scene_id = -1;

		//キャラ
		if ( ( scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq ) ) < 0 ) {
			return 1;
		}

		CCharacter2 chara = scene.GetCharacter( scene_id );
		if ( chara == null ) return 1;
		// A character with battle info that is not alive is refused. A character without battle
		// info is still allowed to turn.
		info = btlChrMan.GetCharaInfoPtrScene( scene_id );
		if ( info != null ) {
			if ( !info.IsAlive() ) return 1;
		}

		// sprm[1] is first tried as a character name. On success, the rotation's heading is
		// computed from the X and Z of the unit vector pointing at that character.
		if ( ( target_scene_id = GetSceneID( st_arg.sprm[1], ctrl_seq ) ) >= 0 ) {
		//指定キャラの方向
			CCharacter2 target_chara = scene.GetCharacter( target_scene_id );
			if ( target_chara == null ) return 1;

			Vector3 v1 = chara.GetPosition();
			Vector3 v2 = target_chara.GetPosition();
			Vector3 v12;
			mg_calc.mgVu0SubVector( out v12, v2, v1 );
			mg_calc.mgVu0Normalize( out v12, v12 );

			rot.y = Conversion.atan2f( v12[0], v12[2] );
		} else if ( st_arg.sprm[1] == "ROT_BASE" ) {
		//基本方向(rotate)
			if ( info != null ) rot.y = info.pos_info.baserot;
		} else if ( st_arg.sprm[1] == "ROT_FRONT" ) {
		//戦場正面方向に回転
			if ( info != null ) {
				// ROT_FRONT: monsters take the field angle and everyone else the opposite heading.
				// With a field angle of 0, a monster gets 0 and a party member gets π.
				if ( info.IsSide() == GROUP_ABSID.MONSTER ) {
					rot.y = btlMainInfo.field_angle;
				} else {
					rot.y = btlMainInfo.field_angle + (float)Math.PI;
				}
				// mgAngleLimit brings the sum back into its limited range, since adding π can push
				// it past a full half turn.
				rot.y = mg_calc.mgAngleLimit( rot[1] );
			}
		} else if ( st_arg.sprm[1] == "ROT_BACK" ) {
		//戦場正面方向に向く
			if ( info != null ) {
				// ROT_BACK is ROT_FRONT mirrored. A monster gets the field angle plus π, and
				// others get the field angle itself.
				if ( info.IsSide() == GROUP_ABSID.MONSTER ) {
					rot.y = btlMainInfo.field_angle + (float)Math.PI;
				} else {
					rot.y = btlMainInfo.field_angle;
				}
				rot.y = mg_calc.mgAngleLimit( rot.y );
			}
		} else if ( st_arg.sprm[1] == "ROT_ACT_SIDE" ) {
			//アクションの実行者と同じ陣営方向
			info = btlChrMan.GetCharaInfoPtrScene( ctrl_seq.act_scene_id );
			// The heading here follows the acting character's side, not the side of the character
			// being turned. info is replaced, so later code sees the actor's info.
			if ( info == null ) return 1; //消滅済み
			if ( info.IsSide() == GROUP_ABSID.MONSTER ) {
				rot.y = btlMainInfo.field_angle;
			} else {
				rot.y = btlMainInfo.field_angle + (float)Math.PI;
			}
			rot.y = mg_calc.mgAngleLimit( rot.y );
		} else if ( st_arg.sprm[1] == "ROT_TGT_SIDE" ) {
			//アクションのターゲットと同じ陣営方向
			info = btlChrMan.GetCharaInfoPtrScene( ctrl_seq.vis_com_obj.target_info[0].target_scene_id );
			// Same rule as ROT_ACT_SIDE, but driven by the side of the first target in the visual
			// command.
			if ( info == null ) return 1; //消滅済み
			if ( info.IsSide() == GROUP_ABSID.MONSTER ) {
				rot.y = btlMainInfo.field_angle;
			} else {
				rot.y = btlMainInfo.field_angle + (float)Math.PI;
			}
			rot.y = mg_calc.mgAngleLimit( rot[1] );
		} else if ( st_arg.sprm[1] == "ROT_ACT_RIGHT" ) {
			//アクション実行者の右側
			info = btlChrMan.GetCharaInfoPtrScene( ctrl_seq.act_scene_id );
			if ( info == null ) return 1; //消滅済み
			if ( info.IsSide() == GROUP_ABSID.MONSTER ) {
				rot.y = btlMainInfo.field_angle;
			} else {
				rot.y = btlMainInfo.field_angle + (float)Math.PI;
			}
			// ROT_ACT_RIGHT takes the actor-side heading and subtracts a quarter turn. A monster
			// actor with field angle 0 gives -π/2 before the limit.
			rot.y = mg_calc.mgAngleLimit( rot.y - (float)(Math.PI / 2.0) );
		} else if ( st_arg.sprm[1] == "ROT_ACT_LEFT" ) {
			//アクション実行者の左側
			info = btlChrMan.GetCharaInfoPtrScene( ctrl_seq.act_scene_id );
			if ( info == null ) return 1; //消滅済み
			if ( info.IsSide() == GROUP_ABSID.MONSTER ) {
				rot.y = btlMainInfo.field_angle;
			} else {
				rot.y = btlMainInfo.field_angle + (float)Math.PI;
			}
			// ROT_ACT_LEFT adds the quarter turn instead, so the same case gives +π/2.
			rot.y = mg_calc.mgAngleLimit( rot.y + (float)( Math.PI / 2.0 ) );
		} else {
			return 1;
		}

		// A positive frame count animates only the Y angle through BPS_ROTATION_START. Otherwise
		// the whole vector is set at once.
		if ( st_arg.iprm[0] > 0 ) {
			//回転する
			BPS_ROTATION_START( scene, scene_id, rot.y, st_arg.iprm[0] );
		} else {
			//回転しない
			chara.SetRotation( rot );
		}

		return 0;
	}

//---------------------------------------------------------------------------
// REFERENCE
//---------------------------------------------------------------------------
	public static int BPS_REFERENCE_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		int scene_id = -1;
		int ref_scene_id = -1;

		//キャラ
		if ( ( scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq ) ) < 0 ) {
			return 1;
		}

		CCharacter2 chara = scene.GetCharacter( scene_id );
		if ( chara == null ) return 1;

		// p_frame is the root frame of the character being attached, and the one whose reference
		// is changed.
		mgCFrame p_frame = chara.GetFrame();
		if ( p_frame == null ) return 1;

		// OFF bakes the current world position and heading into the character, then detaches it,
		// so it stays where it was shown.
		if ( st_arg.sprm[1] != null && st_arg.sprm[1] == "OFF" ) {
			Vector3 pos, ang;

			// The local forward axis (0,0,1) is taken into world space. Only its X and Z feed the
			// heading, so any tilt is dropped.
			Vector3 dir = new Vector3( 0.0f, 0.0f, 1.0f );
			p_frame.GetWorldPosition0( out pos );
			chara.SetPosition( pos );
			p_frame.GetWorldDir( out dir, dir );
			ang.x = 0;
			ang.y = Conversion.atan2f( dir.x, dir.z );
			ang.z = 0;
			chara.SetRotation( ang );
			p_frame.DeleteReference();
			return 0;
		} else {
			// For any other value, the old reference is cleared before the new one is resolved. If
			// the new lookups fail, the character is left detached and the step returns 1.
			p_frame.DeleteReference();
		}

		if ( ( ref_scene_id = GetSceneID( st_arg.sprm[1], ctrl_seq ) ) < 0 ) {
			return 1;
		}

		CCharacter2 ref_chara = scene.GetCharacter( ref_scene_id );
		if ( ref_chara == null ) return 1;

		mgCFrame ref_frame = ref_chara.GetFrame();
		if ( ref_frame == null ) return 1;

		mgCFrame frame;
		if ( st_arg.sprm[2] == "REF_FOOT_F" ) {
			// REF_FOOT_F uses the frame of object 1, or the root frame when that is missing. It
			// sets position (0,0,length), attaches, and copies the reference's rotation.
			frame = ref_chara.GetFrame( ref_chara.GetObjectID( 1 ) );
			if ( frame == null ) frame = ref_frame;
			float length = btl_ext_func.GetBtlChrLength( scene, ref_scene_id );
			chara.SetPosition( 0.0f, 0.0f, length );
			p_frame.SetReference( frame );
			Vector3 rot;
			rot = ref_chara.GetRotation();
			chara.SetRotation( rot );
		} else if ( st_arg.sprm[2] == "REF_CTR_F" ) {
			// REF_CTR_F reads the height of object 0's frame and sets half the battle length
			// forward, but attaches to the reference's root frame rather than that object frame.
			frame = ref_chara.GetFrame( ref_chara.GetObjectID( 0 ) );
			if ( frame == null ) frame = ref_frame;
			Vector3 pos;
			frame.GetWorldPosition0( out pos );
			float length = btl_ext_func.GetBtlChrLength( scene, ref_scene_id ) / 2.0f;
			chara.SetPosition( 0.0f, pos[1], length );
			p_frame.SetReference( ref_frame );
		} else if ( st_arg.sprm[2] == "REF_CTR" ) {
			// REF_CTR attaches straight to object 0's frame, falling back to the root, without
			// setting a position.
			frame = ref_chara.GetFrame( ref_chara.GetObjectID( 0 ) );
			if ( frame == null ) frame = ref_frame;
			Vector3 pos;
			frame.GetWorldPosition0( out pos );
			p_frame.SetReference( frame );
		} else {
			// Any other string is searched as a frame name inside the reference, and the root
			// frame is used when no frame matches.
			frame = ref_frame.SearchFrame( st_arg.sprm[2] );
			if ( frame != null ) {
				p_frame.SetReference( frame );
			} else {
				p_frame.SetReference( ref_frame );
			}
		}

		//カメラのリファレンスなら視点用のキャラクタで参照を行う
		if ( scene.GetType( SCNID.CHARA, scene_id ) == SCN_TYPE.CAMERA_PASS ) {
			//カメラのリファレンスを行う場合、その直前が中心カメラにモーションカメラを
			//参照しているので、それをリリースする
			if ( p_frame ) p_frame.SetReference( null );
			// For a CAMERA_PASS character, the reference just made is released, and the motion
			// camera instead follows the reference's root frame.
			btlCamera2.SetMotCameraFrame( ref_frame );
		}

		return 0;
	}

// CHARA DRAW ###############################################################

	//------------------------------------------------------
	// 輪郭線描画フラグのON/OFF
	//------------------------------------------------------
	public static int BPS_DRAW_OUTLINE_FLAG_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		// Only the exact string OFF disables outlines. Any other value, null included, turns them
		// on.
		if ( st_arg.sprm[0] == "OFF" ) {
			btlMainInfo.draw_outline_flag = false;
		} else {
			btlMainInfo.draw_outline_flag = true;
		}
		return 0;
	}

	//------------------------------------------------------
	// シャドウ描画フラグのON/OFF
	//------------------------------------------------------
	public static int BPS_DRAW_SHADOW_FLAG_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		// Shadows follow the same rule: OFF clears the global flag and anything else sets it.
		if ( st_arg.sprm[0] == "OFF" ) {
			btlMainInfo.draw_shadow_flag = false;
		} else {
			btlMainInfo.draw_shadow_flag = true;
		}
		return 0;
	}

	//------------------------------------------------------
	// ヒットエフェクト描画フラグのON/OFF
	//------------------------------------------------------
	public static int BPS_DRAW_HITEFF_FLAG_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		// Hit effects follow the same OFF rule, stored in the shared battle info read elsewhere.
		if ( st_arg.sprm[0] == "OFF" ) {
			btlMainInfo.draw_hiteff_flag = false;
		} else {
			btlMainInfo.draw_hiteff_flag = true;
		}
		return 0;
	}

//---------------------------------------------------------------------------
// GRASS
//---------------------------------------------------------------------------
	public static int BPS_RESET_DA_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{

		int scene_id = ctrl_seq.act_scene_id;
		// Only confirms the acting character still exists. A missing character returns 1, and an
		// existing one returns 0 with no other change.
		CCharacter2 chara = scene.GetCharacter(scene_id);
		if(chara == null) {
			return 1;
		}

		return 0;
	}

//---------------------------------------------------------------------------
// キャラのアクティブ切替
//---------------------------------------------------------------------------
	public static int BPS_SET_ACTIVE_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		// Needs both a target name and an ON/OFF value.
		if ( st_arg.snum < 2 ) return 1;

		bool active = st_arg.sprm[1] == "ON";
		int scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq );
		CCharacter2 chara = scene.GetCharacter( scene_id );
		BTL_CHARA_INFO info = btlChrMan.GetCharaInfoPtrScene( scene_id );
		if ( chara == null ) return 1;
		// Ids from 0 below PARTY_SCENE_NUM must have battle info. Ids outside that range may lack
		// it and still be switched.
		if ( scene_id > -1 && scene_id < CBattleCharaMan.PARTY_SCENE_NUM && info == null ) return 1;

		if ( active ) {
			scene.SetActive( SCNID.CHARA, scene_id );
		} else {
			scene.ResetActive( SCNID.CHARA, scene_id );
		}

		if ( info != null ) {
			// The aura is enabled only when the tame level is above 3 and the character is being
			// activated. Level 4 with ON enables it, while level 3, or OFF, disables it.
			ShtAuraEffectMan.SetEnable( scene_id, info.GetTameLevel() > 3 && active );
		}

		return 0;
	}

//---------------------------------------------------------------------------
// カメラオブジェクトの再生
//---------------------------------------------------------------------------
	public static int BPS_PLAY_CAMERA_OBJECT_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		// String layout: sprm[0] is the character, sprm[1] the motion, sprm[2] the viewpoint
		// frame, and sprm[3] the look-at frame inside the character.
		int scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq );
		CCharacter2 chara = scene.GetCharacter( scene_id );
		if ( chara == null ) return 1;

		mgCFrame frame = chara.GetFrame();
		if ( frame == null ) return 1;

		mgCFrame pos_frame = frame.SearchFrame( st_arg.sprm[2] );
		mgCFrame ref_frame = frame.SearchFrame( st_arg.sprm[3] );
		// A missing viewpoint or look-at frame is logged by name, and the step returns 1 before
		// the camera is changed.
		if ( pos_frame == null ) {
			PlaySeqFuncLog( string.Format( "BPS_PLAY_CAMERA_OBJECT_FUNC() : 視点フレーム {0} の取得に失敗\n", st_arg.sprm[2] ), false );
			return 1;
		}
		if ( ref_frame == null ) {
			PlaySeqFuncLog( string.Format( "BPS_PLAY_CAMERA_OBJECT_FUNC() : 注視点フレーム {0} の取得に失敗\n", st_arg.sprm[3] ), false );
			return 1;
		}

		// Camera script 19 is started first, then pointed at the two frames. The character is
		// activated and its motion plays once, without looping or interpolation.
		btlCamera2.RunScript( scene, 19, true );
		btlCamera2.SetPosFrame( pos_frame );
		btlCamera2.SetRefFrame( ref_frame );
		scene.SetActive( SCNID.CHARA, scene_id );
		chara.SetMotion( st_arg.sprm[1], MTN.NO_LOOP | MTN.NO_INT );
		PlaySeqFuncLog( string.Format( "BPS_PLAY_CAMERA_OBJECT_FUNC : SetMotion() {0}\n", st_arg.sprm[1] ), false );

		return 0;
	}

//---------------------------------------------------------------------------
// フェードイン
//---------------------------------------------------------------------------
	public static int BPS_FADE_IN_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		// iprm[0] is the fade length in frames, and fprm[0..2] give the red, green and blue fade
		// colour.
		int frame = st_arg.iprm[0];
		float r = st_arg.fprm[0];
		float g = st_arg.fprm[1];
		float b = st_arg.fprm[2];
		scene.FadeIn( frame, r, g, b );
		return 0;
	}

//---------------------------------------------------------------------------
// フェードアウト
//---------------------------------------------------------------------------
	public static int BPS_FADE_OUT_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		int frame = st_arg.iprm[0];
		float r = st_arg.fprm[0];
		float g = st_arg.fprm[1];
		float b = st_arg.fprm[2];
		// Same argument layout as the fade-in, with an extra false passed to FadeOut.
		scene.FadeOut( frame, r, g, b, false );
		return 0;
	}

//---------------------------------------------------------------------------
// スキン切替
//---------------------------------------------------------------------------
	public static int BPS_CHANGE_SKIN_FUNC(
			dqCScene scene,
			BTL_PLAY_SEQ ctrl_seq,
			ST_ARG st_arg )
	{
		int scene_id = ctrl_seq.act_scene_id;
		// The exception mode is chosen only when exactly one argument was given. ChangeSkin's
		// result becomes this step's return value.
		bool is_exception = st_arg.arg_num == 1;
		return ChangeSkin( scene, scene_id, st_arg.sprm[0], is_exception );
	}

//---------------------------------------------------------------------------
// テンション有効化
//---------------------------------------------------------------------------
	public static int BPS_TENSION_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		// Accepted as a command but does nothing, always returning 0.
		return 0;
	}

//---------------------------------------------------------------------------
// テンション有効化解除
//---------------------------------------------------------------------------
	public static int BPS_TENSION_BREAK_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		// Likewise accepted and ignored with 0.
		return 0;
	}

//---------------------------------------------------------------------------
// テクスチャーアニメ制御(s_live専用)
//---------------------------------------------------------------------------
	public static int BPS_SET_TEX_ANIME_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		// Works only on the acting character. Both string parameters must be present.
		CCharacter2 chara = scene.GetCharacter( ctrl_seq.act_scene_id );
		if ( chara == null ) return 1;
		if ( st_arg.sprm[0] == null ) return 1;
		if ( st_arg.sprm[1] == null ) return 1;

		// ON enables the named texture animation. OFF with an empty name turns every one off,
		// otherwise just the named one. Other values return 0 unchanged.
		if ( st_arg.sprm[0] == "ON" ) {
			chara.TexAnimeOn( st_arg.sprm[1] );
		} else if ( st_arg.sprm[0] == "OFF" ) {
			if ( st_arg.sprm[1] == string.Empty ) {
				chara.TexAnimeAllOff();
			} else {
				chara.TexAnimeOff( st_arg.sprm[1] );
			}
		}

		return 0;
	}

//---------------------------------------------------------------------------
// 武器描画ON/OFF
//---------------------------------------------------------------------------
	public static int BPS_DRAW_WEAPON_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		int scene_id = GetSceneID( st_arg.sprm[0], ctrl_seq );

		if ( st_arg.sprm[1] == null ) return 1;

		// Only party slots 0 to 3 own weapon draw state. Other ids, including unresolved names,
		// return 1.
		if ( scene_id < 0 || scene_id >= 4 ) return 1;

		if ( st_arg.sprm[1] == "ON" ) {
			// The second flag is set before equipment drawing is switched, and the first after it.
			// A value other than ON or OFF changes nothing and returns 0.
			btlPCInfo[scene_id].SetWeaponDrawFlag2( true );
			dq_mainchara.EquipDrawOnOff( scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_ALL );
			btlPCInfo[scene_id].SetWeaponDrawFlag( true );
		} else if ( st_arg.sprm[1] == "OFF" ) {
			btlPCInfo[scene_id].SetWeaponDrawFlag2( false );
			dq_mainchara.EquipDrawOnOff( scene, scene_id, EQUIP_DRAW.EQUIP_DRAW_OFF );
			btlPCInfo[scene_id].SetWeaponDrawFlag( false );
		}

		return 0;
	}

//---------------------------------------------------------------------------
// std_battlebgの先読み
//---------------------------------------------------------------------------
	public static int BPS_LOADBG_CHARA_FUNC( dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg )
	{
		// BG reading is started and stack_read is cleared before LoadBG receives it, so entries
		// from an earlier load are not mixed in. iprm[0] selects what LoadBG loads.
		file.StartReadBG();
		btlMainInfo.stack_read.Clear();
		buildMonster.btlBuildMonster.LoadBG( st_arg.iprm[0], btlMainInfo.stack_read );
		return 0;
	}
}
