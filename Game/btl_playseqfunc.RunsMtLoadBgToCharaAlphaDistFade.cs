/*
 * Per-frame step functions for battle play sequences. Each takes the scene and a BTL_PLAY_SEQ
 * whose step, cnt, iprm, fprm, str and object fields carry its progress between calls. Each
 * advances that state a little and calls seq.End() when finished. Most countdowns subtract
 * GameDeltaFrame.MOTSPEED_ADJUSTRATE() truncated to int, so timing follows the frame-rate
 * adjustment. The work covers background loading of monster-team characters (or copying a slot
 * that shares a file), alpha and scale ramps, repeated sound effects, and target impacts timed
 * against battle messages, with ImpactEffect placing pooled effect characters. The rest are
 * delayed impacts, camera quakes, a fixed wait and a voice wait.
 */
using UnityEngine;


public static partial class btl_playseqfunc
{
    //=============================================================================
	/**
     * データバンクを読みこんでいる状態にする
	 */
	//=============================================================================
	public static int BPS_MT_LOADBG_RUN(dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// Step 0 starts background reads and step 1 builds the characters, one team slot per pass,
		// with seq.cnt as the slot cursor. Step 2 waits on the sound loader.
		mgCTextureManager	texMan;
		BTL_MONSTERTEAM_INFO	mt_inf;
		MONSTER_DATA	md = null , md_tmp;
		int		i;
		string path;

		// temp_func fills this with the processing order of team slots. seq.cnt indexes it, so
		// seq.cnt must stay below 3 whenever step 0 or 1 runs.
		int[] _arr_sort = new int[3];

		int		obj_scene;
		int		blur_obj_scene;
		CCharacter2	chara , blur_chara;

		int     _chara_num = 0;
		int		file_size;
		SND_ID	snd_id;


		texMan  = mglib.mgGetTextureManager();

		mt_inf	= btl_monsterteam.GetMTInfo();

		switch( seq.step ){

			// A background read starts only for the first slot in sorted order that uses a given
			// CHR file. The loop stops at the earliest earlier slot with the same file name, so i
			// == seq.cnt means the file is new. Example: files A, B, A at cnt 2 break at i = 0, so
			// no read is started.
			case 0:
                temp_func(_arr_sort);
           		md	= dq_battle_data.btlMonsterID.GetData( mt_inf.unique_id[ _arr_sort[seq.cnt] ] );
                i   = 0;
                for( ; i < seq.cnt; ++i )
                {
                    md_tmp = dq_battle_data.btlMonsterID.GetData(mt_inf.unique_id[_arr_sort[i]]);
                    if (md.szCHRFileName == md_tmp.szCHRFileName)
                        break;
                }

				if( i == seq.cnt )
				{
					//	データバンクを読みこむ
					dq_battle.btlMainInfo.stack_read.Clear();
					file.StartReadBG();

					path	= btl_file.GetCharacterDirFixPath( md.szCHRFileName );
                    // adr is taken once and passed by ref to both LoadFileBG calls, so the blur
                    // load uses whatever address the body load left in it.
                    FileBytePtr adr = dq_battle.btlMainInfo.stack_read.GetAddress();
					file.LoadFileBG( path , ref adr , out file_size );
				    // The reservation is file_size shifted right by 4 plus one. A 1000-byte file
				    // gives 62 + 1 = 63. Align64 then runs before any further load.
				    dq_battle.btlMainInfo.stack_read.Alloc((file_size >> 4) + 1);
					dq_battle.btlMainInfo.stack_read.Align64();

                    if (!string.IsNullOrEmpty(md.szBlurFileName)) 
                    {
                        path = btl_file.GetCharacterDirFixPath(md.szBlurFileName);
                        file.LoadFileBG(path, ref adr, out file_size);
                        dq_battle.btlMainInfo.stack_read.Alloc((file_size >> 4) + 1);
                        dq_battle.btlMainInfo.stack_read.Align64();
                    }

					// iprm[0] counts distinct files read so far, including this one. Step 1
					// compares it against 3 to choose the character stack.
					seq.iprm[0]++;
				}
				seq.step++;
				break;

			case 1:
				// While dqReadBGSync() returns true, the step stays at 1 and this check repeats on
				// the next call.
				if( dq_main.dqReadBGSync() )	{		break;	}

				// Locals are not kept between calls, so the sort and the duplicate search are
				// redone. i ends at seq.cnt for a new file, or at the earliest earlier slot
				// sharing it.
				temp_func(_arr_sort);
				obj_scene		= mt_inf.scene_id[ _arr_sort[seq.cnt] ];
                int mon_id		= mt_inf.unique_id[_arr_sort[seq.cnt]];
				md	= dq_battle_data.btlMonsterID.GetData( mon_id );

                i = 0;
                for (; i < seq.cnt; ++i)
                {
                    md_tmp = dq_battle_data.btlMonsterID.GetData(mt_inf.unique_id[_arr_sort[i]]);
                    if (md.szCHRFileName == md_tmp.szCHRFileName)
                        break;
                }

	            //  データバンクチェック
                path		= btl_file.GetCharacterDirFixPath( md.szCHRFileName );
				BG_READ_INFO bg_inf = file.GetReadBGFile( path );
				// When no read data exists for the body path, this slot is skipped and step 0 runs
				// for the next slot.
				if( bg_inf == null )
				{
					seq.cnt++;
					seq.step = 0;
					break;
				}

				if( i == seq.cnt ){
					mgCStack stak		= dq_battle.btlMainInfo.stack_extmotall;
					mgCStack sub_stak	= new mgCStack();
					// When the current file is the third distinct one read, dress stack 2 is
					// cleared. The character is then built in a 6400-sized window over its buffer
					// instead of in stack_extmotall.
					if( seq.iprm[ 0 ] == 3 ){
						stak	= dq_mainchara.GetDressStack( 2 );
						stak.Clear();
						sub_stak.SetBuffer( stak.GetAddress() , 6400 );
						stak	= sub_stak;
					}

                    // Each sorted slot has its own texture block id, for example slot 2 gives 261.
                    // That block is deleted before the slot is reloaded.
                    int msgID	= 259 + _arr_sort[seq.cnt];
		            texMan.DeleteBlock( msgID );
                    if (dq_battle.StatusInfoEffectMan != null)
                    {
                        dq_battle.StatusInfoEffectMan.SetStatusEffectScene(obj_scene, 0, ACTION_SUBSTATUS_E.NULL);
                        dq_battle.StatusInfoEffectMan.DeleteEffectInfo(obj_scene);
                    }
					// obj_scene holds the body and obj_scene + 3 holds this slot's blur copy
					// (scene 1 pairs with 4). Both are removed before reassignment, after the
					// status-effect info for the body is cleared.
					scene.DeleteChara( obj_scene);
					scene.DeleteChara( obj_scene+3 );


					//	キャラクターの読みこみ
					chara  = mg_memory.NEW<CCharacter2>( stak );
					chara.Initialize( true );
					chara.SetEffectMngr(mloop.GetEffectManager());
					chara.SetSeLoopMan(scene.GetLoopSeMngr());

					// sLoadInfo is shared load state. It is reinitialised and filled just before
					// LoadChrFile, with the read file as the pack.
					btl_cmn.sLoadInfo.Init();
					btl_cmn.sLoadInfo.pack			= bg_inf.GetFileBytePtr();
					btl_cmn.sLoadInfo.info			= mloop._chara_build_cfgname;
					btl_cmn.sLoadInfo.model_stack	= stak;
					btl_cmn.sLoadInfo.motion_stack	= stak;
					btl_cmn.sLoadInfo.ol_flag		= true;
				    btl_cmn.sLoadInfo.ol_flag		= true;

					// The "ptmons" setting is applied only around LoadChrFile and is cleared with
					// null immediately after.
					texMan.TextureNameCat( "ptmons" );
					chara.LoadChrFile( btl_cmn.sLoadInfo );
					texMan.TextureNameCat( null );

					// The new body is registered in the scene as loaded, active and assigned, with
					// NPC type, and the status-effect info is re-entered for it.
					scene.AssignChara( obj_scene , chara , null );
					scene.SetStatus( SCNID.CHARA , obj_scene , SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN );
					scene.SetType( SCNID.CHARA , obj_scene , SCN_TYPE.NPC );
					scene.ResetActive( SCNID.CHARA , obj_scene );
				    scene.SetCharaConfig(chara);

                    if (dq_battle.StatusInfoEffectMan != null)
                    {
                        dq_battle.StatusInfoEffectMan.EnterEffectInfo(obj_scene);
                    }

				    // The character is fetched back from the scene so the fade, motion and alpha
				    // settings go to the one the scene now holds.
				    chara = scene.GetCharacter(obj_scene);
				    if (chara != null)
				    {
				        chara.SetFadeFlag(true);
				        chara.SetDistClipFlag(false);
                        // Fade in and fade out each step by the reciprocal of the adjusted 20. If
                        // MOTSPEED_ADJUSTRATE(20.0f) returns 20, each step is 0.05.
                        chara.SetFadeInStep(1.0f / GameDeltaFrame.MOTSPEED_ADJUSTRATE(20.0f));
                        chara.SetFadeOutStep(1.0f / GameDeltaFrame.MOTSPEED_ADJUSTRATE(20.0f));
				        chara.ResetAlphaFade();
				        chara.SetMotion("立ち", MTN.NO_INT);
				        chara.SetCharaAlpha(1.0f);
				        chara.ResetDrawOffFlag(1u);

                        // The sound id is read from the same file data. It is applied only when
                        // the translation does not return SND_ERROR.
                        SND_ID sound = btl_ext_func.SndTranslate(SND_PORT.ENEMY, bg_inf.GetFileBytePtr(), false);
				        if (sound != snd_def.SND_ERROR)
				        {
				            chara.SetSoundID(sound);
				        }

				        chara.SetExSoundID(dq_battle.btlMainInfo.BasicSndID);
				    }
				    
					//	残像
					path		= btl_file.GetCharacterDirFixPath( md.szBlurFileName );
				    bg_inf = file.GetReadBGFile(path);
				    if (bg_inf != null)
				    {
				        blur_obj_scene = obj_scene + 3;

				        scene.DeleteChara(blur_obj_scene);
				        texMan.TextureNameCat("ptmons");
				        scene.LoadChara(blur_obj_scene, bg_inf.adr, mloop._chara_build_cfgname, stak, false);
				        texMan.TextureNameCat(null);

				        scene.SetStatus(SCNID.CHARA, blur_obj_scene, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
				        scene.SetType(SCNID.CHARA, blur_obj_scene, SCN_TYPE.EFFECT_REFRECT);
				        scene.ResetActive(SCNID.CHARA, blur_obj_scene);

				        BTL_CHARA_INFO chr_inf_ptr = dq_battle.btlChrMan.GetCharaInfoPtrScene(obj_scene);
				        if (chr_inf_ptr != null)
				        {
				            chr_inf_ptr.blur_scene_id = (short) blur_obj_scene;
				        }
				    }
				}
				else
				{
					// An earlier slot already holds this file, so its character is copied rather
					// than reloaded. If that slot has no character, this slot is skipped.
					int src_scene		= mt_inf.scene_id[_arr_sort[i]];
					CCharacter2 src_chara	= scene.GetCharacter(src_scene);
					if (src_chara == null)
					{
						seq.cnt++;
						seq.step = 0;
						break;
					}

					obj_scene = mt_inf.scene_id[_arr_sort[seq.cnt]];
					if (dq_battle.StatusInfoEffectMan != null)
					{
						dq_battle.StatusInfoEffectMan.SetStatusEffectScene(obj_scene, 0, ACTION_SUBSTATUS_E.NULL);
						dq_battle.StatusInfoEffectMan.DeleteEffectInfo(obj_scene);
					}
					scene.DeleteChara( obj_scene );
					scene.DeleteChara( obj_scene +3 );

					//	キャラクターの読みこみ
				    chara = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_extmotall);
				    chara.Initialize(true);

				    // The empty CCharacter2 is filled from the source character. Both use
				    // stack_extmotall regardless of iprm[0].
				    src_chara.Copy(chara, dq_battle.btlMainInfo.stack_extmotall);
				    scene.AssignChara(obj_scene, chara, null);
				    scene.SetStatus(SCNID.CHARA, obj_scene, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
				    scene.SetType(SCNID.CHARA, obj_scene, SCN_TYPE.NPC);
				    scene.ResetActive(SCNID.CHARA, obj_scene);

				    if (dq_battle.StatusInfoEffectMan != null)
				    {
				        dq_battle.StatusInfoEffectMan.EnterEffectInfo(obj_scene);
				    }

				    chara = scene.GetCharacter(obj_scene);
                    if (chara != null)
                    {
                        chara.SetFadeFlag(true);
                        chara.SetDistClipFlag(false);
                        chara.SetFadeInStep(1.0f / GameDeltaFrame.TSPEED_ADJUSTRATE_F(20.0f));
                        chara.SetFadeOutStep(1.0f / GameDeltaFrame.TSPEED_ADJUSTRATE_F(20.0f));
                        chara.ResetAlphaFade();
                        chara.SetCharaAlpha(1.0f);
                    }
                    
					// The source's blur scene comes from its chara info, or -1 without info. If no
					// character is found there, no blur copy is made.
					BTL_CHARA_INFO chr_sor = dq_battle.btlChrMan.GetCharaInfoPtrScene(src_scene);
				    if (chr_sor != null)
				    {
				        blur_obj_scene = chr_sor.blur_scene_id;
				    }
				    else
				    {
				        blur_obj_scene = -1;
				    }

				    blur_chara = scene.GetCharacter(blur_obj_scene);
				    if (blur_chara != null)
				    {
				        // The copied blur takes the same obj_scene + 3 position that the load path
				        // uses.
				        blur_obj_scene = obj_scene + 3;

				        chara = mg_memory.NEW<CCharacter2>(dq_battle.btlMainInfo.stack_extmotall);
				        chara.Initialize(true);

				        blur_chara.Copy(chara, dq_battle.btlMainInfo.stack_extmotall);

				        scene.AssignChara(blur_obj_scene, chara, null);
				        scene.SetStatus(SCNID.CHARA, blur_obj_scene, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
				        scene.SetType(SCNID.CHARA, blur_obj_scene, SCN_TYPE.EFFECT_REFRECT);
				        scene.ResetActive(SCNID.CHARA, blur_obj_scene);
				    }
				}
                
                //	データバンクチェック
                path = btl_file.GetCharacterDirFixPath(md.szCHRFileName);
				bg_inf		= file.GetReadBGFile( path );
                if (bg_inf == null)
                {
                    seq.cnt++;
                    seq.step = 0;
                    break;
                }


                // データバンクテーブルに情報を設定
				if( bg_inf != null ) 
				{
					btl_motinfo.btlMotInfoMan.SetFromBGInfo( mon_id , (BytePtr)bg_inf.adr );
				}

				// With no pending character count, the cursor advances. The sequence returns to
				// step 0 for the next slot, or ends once seq.cnt reaches unit_num.
				if( _chara_num <= 0 )
				{
					seq.cnt++;

					if( seq.cnt < mt_inf.unit_num )
					{
						seq.step = 0;
					}
					else
					{
						seq.End();
					}
				}
				else
				{
					seq.step++;
				}
				break;
			case 2:
				{
					// Waits while LoadSoundSync(false) returns true. After that the load-sound
					// thread is deleted and seq.cnt moves on by the truncated adjust rate before
					// the same end check.
					if( dq_sound.LoadSoundSync( false ) )
					{
						break;
					}
					snd_id	= dq_sound.GetLoadSoundID();
					dq_sound.DeleteLoadSoundThread();

					seq.cnt+= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();

					if( seq.cnt < mt_inf.unit_num )
					{
						seq.step = 0;
					}
					else
					{
						seq.End();
					}
				}
				break;
		}
		return 0;
	}


    //=============================================================================
	/**
     * キャラのフェード進行
	 */
	//=============================================================================
	public static int BPS_CHARA_FADE_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// iprm[0] is the target scene. A positive iprm[1] turns its shadow off once alpha falls
		// below 0.3.
		int obj_scene = seq.iprm[0];
		bool shadow   = (seq.iprm[1] > 0);

        // If the target character is gone, the sequence ends and returns 1.
        CCharacter2 chara = scene.GetCharacter(obj_scene);
		if( chara == null ){
			seq.End();
			return 1;		//	表示先が無いので無視
		}

		// fprm[0] is the current alpha and fprm[1] the change per frame, scaled by the truncated
		// rate and clamped to 0..1. Example: 1.0 + (-0.1 × 2) = 0.8.
		seq.fprm[ 0 ]	+= seq.fprm[ 1 ] * (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();

		if( seq.fprm[0] > 1.0f ){	seq.fprm[ 0 ] = 1.0f;	}
		if( seq.fprm[0] < 0.0f ){	seq.fprm[ 0 ] = 0.0f;	}
		chara.SetCharaAlpha( seq.fprm[0] );

		if ( seq.fprm[0] < 0.3f && shadow ) {
			SCN_ST stat	= scene.GetStatus( SCNID.CHARA, obj_scene);
			scene.SetStatus( SCNID.CHARA , obj_scene , stat | SCN_ST.SHADOW_OFF );
		}

		// cnt is the remaining duration. The fade ends on the call that takes it below zero.
		seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		if( seq.cnt < 0 ){
			seq.End();	//	終了
		}
		return 0;
	}

	//=============================================================================
	/**
     * オブジェクトのスケール拡大・縮小進行
	 */
	//=============================================================================
	public static int BPS_SCALING_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// Each call adds seq.vec[0] to the object's current scale, so 1.0 with a step of 0.1
		// becomes 1.1. On the call where cnt drops below zero, the scale is set to seq.vec[1]
		// instead and the sequence ends.
		Vector3 vec , vec1;
		vec	= new Vector3();
		vec1	= new Vector3();

		seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		if( seq.cnt < 0 )
		{
			vec = seq.vec[ 1 ];
		}
		else
		{
			// obj_typ picks the object: 0 chara, 1 parts, 2 piece. If the chosen reference is
			// null, nothing is read or set.
			switch( seq.obj_typ )
			{
				case 0:
	                if( seq.chara != null )
	                {
						vec1 = seq.chara.GetScale();
					}
					break;
				case 1:
	                if( seq.parts != null )
	                {
						vec1 = seq.parts.GetScale();
					}
					break;
				case 2:
	                if( seq.piece != null )
	                {
						vec1 = seq.piece.GetScale();
					}
					break;
			}
			mg_calc.mgVu0AddVector( out vec , vec1 , seq.vec[ 0 ] );
		}

		switch( seq.obj_typ )
		{
			case 0:
                if( seq.chara != null )
                {
					seq.chara.SetScale( vec );
				}
				break;
			case 1:
                if( seq.parts != null )
                {
					seq.parts.SetScale( vec );
				}
				break;
			case 2:
                if( seq.piece != null )
                {
					seq.piece.SetScale( vec );
				}
				break;
		}

		if( seq.cnt < 0 )
		{
			seq.End();	//	終了
		}
		return 0;
	}

	//=============================================================================
	/**
	 * SEを数フレームおいてから複数回再生する
	 *
	 *
	 * @param	scene
	 * @param	seq
	 * @return	次回呼ばれる関数のインデックス
	 */
	//=============================================================================
	public static int BPS_EACH_SP_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		SND_ID snd_id;

		// n フレーム経ったら次回再生する
		seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		if (seq.cnt > 0) {
			return 0;
		}

		// 対象文字列からサウンドを再生する
		snd_id = (SND_ID)btl_playseq.btlPlaySeq.SearchTmpObjID(seq.str[0]);
		// The sound id comes from looking up str[0]. iprm[0] is passed through as the second
		// argument of sndSePlay.
		snd_mngr.sndSePlay(snd_id, seq.iprm[0], 0);

		// 規定の回数だけ繰り返す
		if ((++seq.step) >= seq.iprm[2]) {
			seq.End();
			return 0;
		}

		// 次回再生するまでの n フレームを決める
		seq.cnt = seq.iprm[1];

		return 0;
	}

	//=============================================================================
	/**
     * 効果の着弾処理
	 */
	//=============================================================================
	public static int BPS_IMPACT2_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		BTL_ACTION_TARGETINFO	tgt_inf;
		int				i;

		if( seq.cnt > 0 ){
			seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			return 0;
		}

		//	値が表示されるときはディレイ
		if( dq_battle.BtlMess.IsBusy() ){
			// While a message is busy, iprm[7] is post-decremented. A positive value lets this
			// call proceed; zero or less makes it wait, and the count still goes down. Example:
			// iprm[7] = 2 lets two busy calls through.
			if( seq.iprm[7]-- <= 0 ){
				return 0;
			}
		}

		tgt_inf	= null;
		// step is the current target index. Past the end of target_info, tgt_inf stays null and
		// ImpactEffect returns at once.
		if (seq.vis_com_obj.target_info.Length > seq.step)
		{
            tgt_inf = seq.vis_com_obj.target_info[seq.step];
		}

		// iprm[6] counts messages shown for the current target and iprm[5] is that target's
		// message count. The delayed impact and effect start only on the target's first message,
		// and only when the target count iprm[1] is nonzero. The first target also triggers the
		// instant steal impact.
		if( seq.iprm[ 6 ] == 0 && seq.iprm[ 1 ] != 0 )
		{
			BPS_DELAY_IMPACT_START( scene , seq.act_scene_id , seq.vis_com_obj , seq.step , seq.iprm[ 4 ] );
			ImpactEffect( scene , tgt_inf , seq );

			if( seq.step == 0 )
			{
				StealItemActionInstantImpact( scene , seq.act_scene_id ,seq );
			}
		}

        btl_playseq.btlPlaySeq.MesNext();

		// One message advances per call until iprm[5] is reached. The next target then loads its
		// msg_cnt, resets iprm[6] and waits iprm[0] frames.
		if( ++seq.iprm[ 6 ] < seq.iprm[ 5 ] )
		{
			return 0;
		}

		if( ++seq.step < seq.iprm[ 1 ] )
		{
			seq.cnt = seq.iprm[ 0 ];

			BTL_ACTION_TARGETINFO inf = seq.vis_com_obj.target_info[seq.step];
			seq.iprm[ 5 ] = inf.msg_cnt;
			seq.iprm[ 6 ] = 0;
			return 0;
		}

		// After the last target, self-reactions impact immediately with their effects, and the
		// sequence ends.
		if( seq.vis_com_obj.selfreaction_num > 0 )
		{
			for( i = 0 ; i < seq.vis_com_obj.selfreaction_num ;i++ )
			{
                BTL_ACTION_TARGETINFO inf = seq.vis_com_obj.selfreaction_info[i];
				Impact( scene , seq.act_scene_id , inf , true );
				ImpactEffect( scene , inf , seq );
			}
		}

		seq.End();
		return 0;
	}


	//=============================================================================
	/**
     * 効果の着弾処理(３)
	 */
	//=============================================================================
	public static int BPS_IMPACT3_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
        VIS_COMMAND_OBJ vis_com = seq.vis_com_obj;
        // Three action tags use the effect variant. It differs only in reloading the cnt wait
        // before its early returns.
        switch (vis_com.action_tagid)
        {
            // バトルムービー再生時のみ利用する
            case ACTION_LIST_E.ZAORIMA_KAIFUKU: // ザオリマ回復時のみ
            case ACTION_LIST_E.MASTERZONE_RUKANAN: // マスターゾーン
            case ACTION_LIST_E.TEAM_KURAYAMI_SONG_NEXTSTEP: // チーム暗闇の舞
                return inner_effect_BPS_IMPACT3_RUN(scene, seq);
            default:
                return inner_normal_BPS_IMPACT3_RUN(scene, seq);
        }
	}

    //=============================================================================
    /**
     * 効果の着弾処理(３) ※ 通常用
	 */
    //=============================================================================
	private static int inner_normal_BPS_IMPACT3_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		BTL_ACTION_TARGETINFO	tgt_inf;
		CBtlMessage.MESLIST	now_mes;
		CBtlMessage.MESLIST	nxt_mes;
		bool		got_msg_flag;
		bool		impact_flag;

		if( seq.cnt > 0 ){
			seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			return 0;
		}

        CBtlMessage.MESLIST tmp_mes = dq_battle.BtlMess.GetMesListNow();
        if (tmp_mes != null)
            PlaySeqFuncLog(string.Format("BPS_IMPACT3_RUN() : tmp_mes.sub_unique_id = {0}\n", tmp_mes.sub_unique_id), false);

		//	値が表示されるときはディレイ
		if( dq_battle.BtlMess.IsBusy() ){
			// While a message is busy, the call waits unless iprm[7] still has allowance. Unlike
			// the IMPACT2 check, nothing is decremented here.
			if( seq.iprm[7] <= 0 ){
				return 0;
			}
		}

		got_msg_flag	= dq_battle.BtlMess.IsBusy();
		if( seq.iprm[7] > 0 ){
			seq.iprm[7]--;
		}

		// now_mes is taken before the message list advances and nxt_mes after it. StepNext(1) is
		// called only when no message is busy.
		now_mes     = dq_battle.BtlMess.GetMesListNow();
		if( !got_msg_flag )
		{
			dq_battle.BtlMess.StepNext( 1 );
		}
		nxt_mes     = dq_battle.BtlMess.GetMesListNow();

        if (now_mes != null)
            PlaySeqFuncLog(string.Format("BPS_IMPACT3_RUN() : now_mes.sub_unique_id = {0}\n", now_mes.sub_unique_id), false);
        if (nxt_mes != null)
            PlaySeqFuncLog(string.Format("BPS_IMPACT3_RUN() : nxt_mes.sub_unique_id = {0}\n", nxt_mes.sub_unique_id), false);

		impact_flag	= false;
		// iprm[8] holds the sub_unique_id last impacted, so several messages with the same id
		// trigger one impact. Every target whose id matches the new message gets a delayed impact
		// and effect, and step counts the targets hit. Self-reactions with that id impact
		// immediately.
		if( nxt_mes != null && seq.iprm[8] != nxt_mes.sub_unique_id && seq.iprm[1] != 0 )
		{
            int					tgt_id;
		
			for( int i = 0 ; i < seq.vis_com_obj.target_idnum; i++ )
            {
				tgt_inf	= seq.vis_com_obj.target_info[ i ];

				tgt_id	= tgt_inf.sub_unique_id;


				if( tgt_id != nxt_mes.sub_unique_id ){			continue;	}

				BPS_DELAY_IMPACT_START( scene , seq.act_scene_id , seq.vis_com_obj , i , seq.iprm[ 4 ] );
	            ImpactEffect( scene , tgt_inf , seq );

	            seq.step++;
			}
			impact_flag	= true;

	        if( seq.vis_com_obj.selfreaction_num > 0 )
			{
	            for( int i = 0 ; i < seq.vis_com_obj.selfreaction_num ; i++ )
        		{
	                BTL_ACTION_TARGETINFO inf = seq.vis_com_obj.selfreaction_info[i];

                    if (nxt_mes == null)
                        break;
                    
                    if (inf.sub_unique_id != nxt_mes.sub_unique_id)
	                    continue; //リアクション対象(反射やミラーアーマーでない)が見つからなかったので次回送りへ

	                Impact(scene, seq.act_scene_id, inf, true);
                    ImpactEffect(scene, inf, seq);
				}
			}

		}
        // When the message list is exhausted, iprm[8] becomes -1, so the next message id differs
        // from it.
        if (nxt_mes != null)
            seq.iprm[8] = (short) nxt_mes.sub_unique_id;
        else
            seq.iprm[8] = -1;

		// The sequence keeps running while a message is busy, on an impact call, or when the list
		// moved to another entry with the same id. It reloads the cnt wait while targets remain
		// and messages exist, and ends otherwise.
		if( got_msg_flag )
		{
			return 0;
		}
		if( impact_flag )
		{
			return 0;
		}

		if( now_mes != null && nxt_mes != null && now_mes != nxt_mes )
		{
			if( now_mes.sub_unique_id == nxt_mes.sub_unique_id )
			{
				return 0;
			}
		}

		//	表示メッセージがない場合
		if( seq.step < seq.iprm[ 1 ] && nxt_mes != null )
		{
			seq.cnt = seq.iprm[ 0 ];
			return 0;
		}

		seq.End();
		return 0;
	}

    //=============================================================================
    /**
     * 効果の着弾処理(３) ※ エフェクト用
	 */
    //=============================================================================
    private static int inner_effect_BPS_IMPACT3_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
    {
		BTL_ACTION_TARGETINFO	tgt_inf;
		CBtlMessage.MESLIST	now_mes;
		CBtlMessage.MESLIST	nxt_mes;
		bool		got_msg_flag;
		bool		impact_flag;

		// Same flow as inner_normal_BPS_IMPACT3_RUN.
		if( seq.cnt > 0 ){
			seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			return 0;
		}

        CBtlMessage.MESLIST tmp_mes = dq_battle.BtlMess.GetMesListNow();
        if (tmp_mes != null)
            PlaySeqFuncLog(string.Format("BPS_IMPACT3_RUN() : tmp_mes.sub_unique_id = {0}\n", tmp_mes.sub_unique_id), false);

		//	値が表示されるときはディレイ
		if( dq_battle.BtlMess.IsBusy() ){
			if( seq.iprm[7] <= 0 ){
				return 0;
			}
		}

		got_msg_flag	= dq_battle.BtlMess.IsBusy();
		if( seq.iprm[7] > 0 ){
			seq.iprm[7]--;
		}

		now_mes     = dq_battle.BtlMess.GetMesListNow();
		if( !got_msg_flag )
		{
			dq_battle.BtlMess.StepNext( 1 );
		}
		nxt_mes     = dq_battle.BtlMess.GetMesListNow();

        if (now_mes != null)
            PlaySeqFuncLog(string.Format("BPS_IMPACT3_RUN() : now_mes.sub_unique_id = {0}\n", now_mes.sub_unique_id), false);
        if (nxt_mes != null)
            PlaySeqFuncLog(string.Format("BPS_IMPACT3_RUN() : nxt_mes.sub_unique_id = {0}\n", nxt_mes.sub_unique_id), false);

		impact_flag	= false;
		if( nxt_mes != null && seq.iprm[8] != nxt_mes.sub_unique_id && seq.iprm[1] != 0 )
		{
            int					tgt_id;
		
			for( int i = 0 ; i < seq.vis_com_obj.target_idnum; i++ )
            {
				tgt_inf	= seq.vis_com_obj.target_info[ i ];

				tgt_id	= tgt_inf.sub_unique_id;


				if( tgt_id != nxt_mes.sub_unique_id ){			continue;	}

				BPS_DELAY_IMPACT_START( scene , seq.act_scene_id , seq.vis_com_obj , i , seq.iprm[ 4 ] );
	            ImpactEffect( scene , tgt_inf , seq );

	            seq.step++;
			}
			impact_flag	= true;

	        if( seq.vis_com_obj.selfreaction_num > 0 )
			{
	            for( int i = 0 ; i < seq.vis_com_obj.selfreaction_num ; i++ )
        		{
	                BTL_ACTION_TARGETINFO inf = seq.vis_com_obj.selfreaction_info[i];
                    if (nxt_mes == null)
                        break;

                    if (inf.sub_unique_id != nxt_mes.sub_unique_id)
	                    continue; //リアクション対象(反射やミラーアーマーでない)が見つからなかったので次回送りへ

	                Impact(scene, seq.act_scene_id, inf, true);
                    ImpactEffect(scene, inf, seq);
				}
			}
		}

		// Unlike the normal variant, the cnt wait is reloaded here, before the busy and impact
		// returns. That spaces out every call while targets and messages remain.
		if( seq.step < seq.iprm[ 1 ] && nxt_mes != null )
		{
			seq.cnt = seq.iprm[ 0 ];
		}

        if (nxt_mes != null)
            seq.iprm[8] = (short) nxt_mes.sub_unique_id;
        else
            seq.iprm[8] = -1;

		if( got_msg_flag ){		return 0;	}
		if( impact_flag ){		return 0;	}

		if( now_mes != null && nxt_mes != null && now_mes != nxt_mes )
		{
			if( now_mes.sub_unique_id == nxt_mes.sub_unique_id )
			{
				return 0;
			}
		}

		seq.End();
		return 0;
    }

    //=============================================================================
	/**
     * 着弾時の効果の発動
	 *
	 */
	//=============================================================================
	public static void ImpactEffect( dqCScene scene , BTL_ACTION_TARGETINFO tgt_inf , BTL_PLAY_SEQ seq )
	{
		// The call returns without placing effects when !tgt_inf is true.
		if( !tgt_inf ){	return;	}

		int			[] imp_eff_obj = new int[ 24 ];
		int			num;
		CCharacter2	imp_chara;
		CCharacter2	tgt_chara;
		
		string[]		mot_name = new string[1];
		Vector3		pos;
		Vector3		rot;
		
		// Effect categories are 0 always, 1 status change, MP damage or death with add_point at or
		// below 0, 2 heal, 3 steal, and 4 damage or death. A reaction can enable more than one
		// category.
		bool[]		eff_flag = new bool[]{true,false,false,false,false};

		//	着弾毎に2回目以降再生しないエフェクト種別
		if( tgt_inf.reaction == BTL_DMG_REACT.STATUS_CHNG ){
			//	状態変化
			eff_flag[ 1 ]	= true;
		}
		if( tgt_inf.reaction == BTL_DMG_REACT.MP_DAMAGE ){
			//	mpダメージ
			eff_flag[ 1 ]	= true;
		}
		if( tgt_inf.reaction == BTL_DMG_REACT.DEAD ||
			tgt_inf.reaction == BTL_DMG_REACT.DEAD2 ){
			//	死んだ
			if( tgt_inf.add_point <= 0 ){
				eff_flag[ 1 ]	= true;
			}
		}
		if( tgt_inf.reaction == BTL_DMG_REACT.HEAL ||
			tgt_inf.reaction == BTL_DMG_REACT.MP_HEAL ){
			//	回復・MP回復
			eff_flag[ 2 ]	= true;
		}
		if( tgt_inf.reaction == BTL_DMG_REACT.STEAL_GOLD ||
			tgt_inf.reaction == BTL_DMG_REACT.STEAL_ITEM ){
			//	盗んだ
			eff_flag[ 3 ]	= true;
		}
		if( tgt_inf.reaction == BTL_DMG_REACT.NODMG  ||
			tgt_inf.reaction == BTL_DMG_REACT.NODMG2 ||
			tgt_inf.reaction == BTL_DMG_REACT.DMG    ||
			tgt_inf.reaction == BTL_DMG_REACT.DMG2   || 
			tgt_inf.reaction == BTL_DMG_REACT.DEAD   ||
			tgt_inf.reaction == BTL_DMG_REACT.DEAD2 ){
			//	ダメージ
			eff_flag[ 4 ]	= true;
		}

		// For each enabled category, j selects one of two effect lists. imp_eff_obj receives up to
		// 24 scene ids of effect characters found under impact_eff[i, j], and num is how many were
		// found.
		for( int i = 0 ; i < 5 ; i++ )
		{
			for( int j = 0 ; j < 2 ; j++ )
			{
				if( !eff_flag[ i ] ){	continue;	}

				//	効果配置リストを取得
				num		= btl_playseq.btlPlaySeq.SearchTmpObjID( btl_playseq.btlPlaySeq.impact_eff[ i , j ] , imp_eff_obj , 24 );
				if( num == 0 ){	continue;	}

				//	先制の名を持つキャラを取得
				imp_chara	= scene.GetCharacter( imp_eff_obj[ seq.iprm[2+j] ] );
				if( imp_chara == null ){	continue;	}

				//	被着弾先を取得
				tgt_chara	= scene.GetCharacter( tgt_inf.target_scene_id );
				// In steal mode with no target character, the stored steal position and rotation
				// for j are used. Otherwise the effect goes at the target's offset position and
				// rotation for category i.
				if( btl_playseq.btlPlaySeq.steal_mode )
				{
					if( !tgt_chara )
					{
						//	宝箱
                        pos = btl_playseq.btlPlaySeq.steal_tgt_pos[j];
                        rot = btl_playseq.btlPlaySeq.steal_tgt_rot[j];
					}
					else
					{
						//	敵
						GetImpactEffPos( scene , tgt_inf.target_scene_id , out pos , btl_playseq.btlPlaySeq.impact_eff_pos[ i ] );
						GetImpactEffRot( scene , tgt_inf.target_scene_id , out rot , btl_playseq.btlPlaySeq.impact_eff_rot[ i ] );
					}
				}
				else
				{
					if( tgt_chara == null ){	continue;	}

					GetImpactEffPos( scene , tgt_inf.target_scene_id , out pos , btl_playseq.btlPlaySeq.impact_eff_pos[ i ] );
					GetImpactEffRot( scene , tgt_inf.target_scene_id , out rot , btl_playseq.btlPlaySeq.impact_eff_rot[ i ] );

                    // Except for MAHI_ATTACK and KONRAN_ATTACK, the effect's y rotation is
                    // replaced by the angle from its position to the active camera on x and z. The
                    // effect is also registered with AddDelayRotate.
                    if (dq_battle.btlMainInfo.vis_com_obj.action_tagid != ACTION_LIST_E.MAHI_ATTACK &&
                        dq_battle.btlMainInfo.vis_com_obj.action_tagid != ACTION_LIST_E.KONRAN_ATTACK)  
                    {
                        Vector3 cam_vec = Conversion.ToDQ8Pos(App.cameraManager.GetActiveUnityCamera().transform.localPosition);
                        rot.y = (float)mg_calc.mgAngleLimit(Conversion.atan2f((float)(cam_vec.x) - pos.x, (float)(cam_vec.z) - pos.z));
                        dq_battle.AddDelayRotate(imp_eff_obj[seq.iprm[2 + j]]);
                    }
				}

				//	配置・回転設定
				imp_chara.SetPosition( pos );
				imp_chara.SetRotation( rot );
				imp_chara.ResetMotion();

				//	再生モーション・ディレイ・ループ設定
				mot_name[0]	= btl_playseq.btlPlaySeq.impact_mot[ i ];
				// The effect character's motion for category i is restarted with that category's
				// delay.
				BPS_CHARA_MOTION_START( scene , imp_eff_obj[ seq.iprm[ 2+j ] ] , mot_name , 1 , btl_playseq.btlPlaySeq.impact_eff_delay[ i ] );

				//	出すキャラを切り替え
				seq.iprm[ 2+j ]++;
				if( (seq.iprm[ 2+j ] % num) == 0 ){
					seq.iprm[ 2+j ] = 0;
				}
			}
		}
	}



	//=============================================================================
	/**
     * 効果の着弾処理
	 *
	 */
	//=============================================================================
	public static int BPS_FRAME_FADE_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// iprm[0] is a start delay counted down by 1 per call, without the frame-rate adjustment.
		if( seq.iprm[ 0 ] > 0 ){
			seq.iprm[ 0 ]--;
			return 0;
		}

        PlaySeqFuncLog(string.Format("BPS_FRAME_FADE_RUM() : obj_alpha = {0:F}\n", 0.0f), false);

		// After the delay, fprm[1] is added to fprm[0] on every call, including the final one,
		// until cnt is no longer positive.
		seq.fprm[ 0 ] += seq.fprm[ 1 ];

		if( seq.cnt > 0 ){
			seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();		return 0;
		}

		seq.End();
		return 0;
	}

	//=============================================================================
	/**
     * ディレイダメージが飛んだ後に着弾するケース
	 *
	 */
	//=============================================================================
	public static int BPS_DELAY_IMPACT_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// iprm[0] is a plain per-call countdown. Starting at 3, the first two calls wait and the
		// third applies Impact to target_info[iprm[1]] with false, then ends.
		seq.iprm[ 0 ]--;

		if( 0 < seq.iprm[ 0 ] ){	return 0;	}

		BTL_ACTION_TARGETINFO tgt_inf = seq.vis_com_obj.target_info[ seq.iprm[ 1 ] ];
		Impact( scene , seq.act_scene_id , tgt_inf , false );
		seq.End();
		return 0;
	}

	//=============================================================================
	/**
     * カメラプレイされると揺れる
	 *
	 */
	//=============================================================================
	public static int BTL_CAMERA_QUAKE_FRAME_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// iprm[1] is a start delay. This function returns 1 while it is counting and 0 once the
		// quake is issued.
		if( seq.iprm[1]-- > 0 ){	return 1;	}

        int frame;

        Vector3 shake_vec;
		// A single shake strength fprm[0] is used on all three axes. The iprm[0] duration is
		// converted by TIMESPEED_ADJUSTRATE, and the sequence ends right after issuing it.
		shake_vec.x	= seq.fprm[0];
		shake_vec.y	= seq.fprm[0];
		shake_vec.z	= seq.fprm[0];
		frame		= seq.iprm[0];

		btl_script2.btlCameraSeq.Quake2( shake_vec , GameDeltaFrame.TIMESPEED_ADJUSTRATE( frame ) );
		seq.End();
		return 0;
	}


	//=============================================================================
	/**
     * モーションをトリガーにカメラプレイが揺れる
	 *
	 */
	//=============================================================================
	public static int BTL_CAMERA_QUAKE_MOT_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
        float wait;

		int		target_id	= seq.iprm[0];
		string	mot_name	= seq.str[0];
		float	mot_frame	= seq.fprm[0];

		CCharacter2	chara	= scene.GetCharacter( target_id );
		string now_mot	= ( chara != null ) ? chara.GetNowMotionName() : null;
		// With no motion name, no target character or no current motion, the sequence ends and
		// returns 1.
		if( string.IsNullOrEmpty(mot_name) || chara == null || string.IsNullOrEmpty(now_mot) )
		{
			seq.End();		return 1;
		}

		switch( seq.step )
		{
			// Step 0 waits until the target plays motion str[0]. Step 1 watches GetNowFrameWait
			// and stops returning 1 without a quake if the motion changes first.
			case 0:
				if( now_mot == mot_name )
				{
					seq.step++;
				}
				break;
			case 1:
				if( now_mot != mot_name ){
					seq.End();	return 1;
				}

				wait			= chara.GetNowFrameWait();

				// Once the frame wait reaches fprm[0], a quake of strength fprm[1] runs for
				// iprm[1] adjusted frames and the sequence ends.
				if( wait >= mot_frame ){
                    Vector3 shake_vec;
					shake_vec.x	    = seq.fprm[ 1 ];
					shake_vec.y	    = seq.fprm[ 1 ];
					shake_vec.z	    = seq.fprm[ 1 ];
                    int frame	    = seq.iprm[1];
					btl_script2.btlCameraSeq.Quake2( shake_vec , GameDeltaFrame.TIMESPEED_ADJUSTRATE( frame ) );

					seq.End();
				}
				break;
			default:
				seq.End();
				break;
		}

		return 0;
	}



	//=============================================================================
	/**
     * ダミーのPLAYSEQ
	 */
	//=============================================================================
	public static int BPS_DAMMY_RUN( dqCScene scene , BTL_PLAY_SEQ seq )
	{
		// cnt counts up here. At a rate of 1 the exit turn is set and the sequence ends on the
		// 31st call.
		seq.cnt += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		if( seq.cnt > 30 )
		{
			btl_playseq.btlPlaySeq.SetExitTurn(scene);
			seq.End();
			return 0;
		}
		return 0;
	}

	//=============================================================================
	/**
     * ボイス再生の終了待ち
	 */
	//=============================================================================
	public static int BPS_VOICE_PLAY_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		STRM_STAT stat;
		// The sequence ends when the actor's battle stream reports status 0 or ERR. Any other
		// status keeps it waiting.
		stat = btl_strm.CheckStatusBtlStream( seq.act_scene_id );
		if( stat == 0 || stat == STRM_STAT.ERR )
		{
			seq.End();
		}
		return 0;
	}

    //=============================================================================
	/**
     * キャラのアルファ値の更新
	 *
	 */
	//=============================================================================
    public static int BPS_CHARA_ALPHA_DIST_FADE_FLAG_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
    {
        // Returns 0 without touching the scene or the sequence.
        return 0;
    }
}
