/*
 * Drives placed field monsters through the one slot in field_chara_table. StepLoad runs a state
 * machine on loadflag. In state 0, CheckFieldCharaLoad picks a candidate from place_monsdata and
 * LoadFieldChara starts a background file read. In state 1, the finished buffer is built into the
 * scene at the slot's mos_scene_id. StepMove then grounds each loaded slot once, fades it out when
 * its time band ends and deletes it after the fade, while CheckRunBattle turns player contact into
 * an encounter list. Setting must follow Initialize so the build stack and scene ids exist before
 * loading.
 */
using UnityEngine;

public class CFieldCharaManager
{
	//! フィールドキャラ種類
	public enum FIELD_CHARA_TYPE
	{
		FIELD_CHARA_TYPE_NONE = 0,		/**< なし */
		FIELD_CHARA_TYPE_ENEMY,			/**< エネミ−（配置モンスター） */
		FIELD_CHARA_TYPE_END
	}

	//////////////////////////////////////
	//	フィールドモンスター管理マネージャ
	//	一カ所でのみ配置モンスターの管理を行う
	//////////////////////////////////////
	protected bool m_flag;						//!<有効フラグ

	/// <summary>
	/// Count of valid entries at the front of place_monsdata; both searches in this class stop here
	/// rather than at the array length.
	/// </summary>
	public int place_monsdata_num;
	public PLACEMONS_DATA[] place_monsdata;
	/// <summary>
	/// One-entry table of runtime slots; a slot counts as free while its p_src_place is unset, and
	/// its mos_scene_id comes from Setting.
	/// </summary>
	public FIELD_CHARA[] field_chara_table;

	/// <summary>
	/// Written by CheckRunBattle with the placement and slot that caused contact, and kept here
	/// after that call returns.
	/// </summary>
	public FIELD_PLACE_CHARAINFO boot_event_info;
	public FIELD_CHARA boot_fieldChara;

	public mgCStack base_stack;						//!< ベースのスタック
	public mgCStack build_stack;					//!< キャラクター構築用スタック
	public short m_texture_block;					//!< 使用テクスチャブロック
	public short m_build_scene_id;					//!< 先頭キャラクター構築ID(数は決まってる)
	/// <summary>
	/// Counter appended to the fmos texture name prefix in StepLoad; names run from fmos0 to
	/// fmos1000 and then wrap.
	/// </summary>
	public int texname_difcnt;						//!< テクスチャ入れ替え用の変数
	public bool m_pause;							//!< ポーズ用フラグ

	//読み込みのステップ管理用変数
	public sbyte loadflag;							// フィールドキャラの読み込みのステップ管理用

	//読み込み用のメモリのアドレスポインタ
	public FileBytePtr load_address;				// 読み込んだデータのポインタ保存先

	//読み込みしているキャラ情報
	public FIELD_PLACE_CHARAINFO p_load_place_info;	//!< 読み込んでいる中心生成モンスターの情報

	//!< コンストラクタ
	public CFieldCharaManager()
	{
		Initialize();
	}

	/// <summary>
	/// Linear search of the first place_monsdata_num entries for a matching mos_id; returns the
	/// first match, or null when none matches or the count is zero.
	/// </summary>
	public PLACEMONS_DATA GetPlaceMosData( int mos_id )
	{
		for( int i = 0; i < place_monsdata_num; ++i ) {
			if( place_monsdata[i].mos_id == mos_id ) {
				return place_monsdata[i];
			}
		}
		return null;
	}

	//! フィールドモンスター読み込み中かの取得
	/*!
		@return 0:読み込み中ではない 1:読み込み中
	 */
	public int IsFieldCharaLoading()
	{
		// Returns loadflag as is, so any nonzero state reads as loading, including the frozen
		// value 10 that StepLoad recognises.
		return (loadflag);
	}

	//! ポーズ
	public void Pause()
	{
		m_pause = true;
	}

	//! ポーズリユーム
	public void Replay()
	{
		m_pause = false;
	}

	//! ポーズ状態の取得
	/*!
		@return true:ポーズ中 false:そうでない
	 */
	public bool IsPause()
	{
		return m_pause;
	}

	//! フィールドキャラの生成予定を取りやめ
	public void CancelFieldChara()
	{
		// 作成要求を
		this.loadflag = 0;

		// Drops the pending buffer and placement so the next StepLoad starts again from the
		// candidate check; a background read still running is broken off by the next
		// LoadFieldChara when ReadBGSync reports it.
		this.load_address = (FileBytePtr)default(BytePtr);
		this.p_load_place_info = null;
	}

	//! 開いている配置モンスター返す
	public FIELD_CHARA SearchSpacePlaceChara()
	{
		// Returns the first slot with no p_src_place assigned, or null when every slot is
		// occupied; StepLoad uses the null result to postpone loading.
		for( int loop = 0; loop < 1; ++loop )
		{
			if( field_chara_table[loop].p_src_place )
			{
				continue;
			}

			return field_chara_table[loop];
		}
		
		return null;
	}

	//! フィールドキャラの生成判定
	public FIELD_PLACE_CHARAINFO CheckFieldCharaLoad( float now_time, int map_no, Vector3 pos )
	{
		// Every placement is tested in order, and load_place_info is overwritten by each entry
		// that passes all filters, so the last qualifying entry is returned, or null when none
		// qualifies.
		FIELD_PLACE_CHARAINFO	load_place_info = null;//	強制エンカウントモンスター生成情報へのポインタ
		var monsteam = get_monsteam();	//モンスター名簿
		CScenario scenario = dq_main.SaveData.Scenario;
		//スキャンしたキャラと自キャラの距離カリング
		var fld_cull_dist = 1800.0f;

		//シナリオの進行度取得
		int sp_table_id = 0;
		//チェック用ビットからシナリオの進行度をチェック
		for(int i=1; i<=6; i++)
		{
			// sp_table_id ends as the highest i in 1..6 whose bit 175+i is set; with bits 176 and
			// 178 set it becomes 3, and with none set it stays 0.
			if(scenario.GetBitFlag(175 + i))
			{
				sp_table_id = i;
			}
		}

		//マップ名取得
		string map_name = dq_mapinfo.GetMapName(map_no);
		if(string.IsNullOrEmpty(map_name)) return null;				//GetMapName()が失敗した場合の対策

		//ゆめ無しチェック
		bool is_yami_world = dq_mapinfo.IsYamiWorld(map_no);
		// Maps for which IsYamiWorld is true never spawn placed monsters.
		if(is_yami_world) return null;

//=====================================
//検索チェック
//=====================================
		for( int plamos_loop = 0; plamos_loop < place_monsdata_num; ++plamos_loop )
		{
			PLACEMONS_DATA plamos = place_monsdata[plamos_loop];
			//ステータスのチェック

			//初期化されていない場合の対策
			if(plamos.mos_id < 1) { continue; }

			// Entries without placement info are skipped before any of its fields are read.
			if(plamos.ptr_place_charainfo == null) { continue; }

			//シナリオ進度チェック
			if( plamos.ptr_place_charainfo.appear_flag == 7 )
			{
				//登場フラグ7は専用のビットで判定
				if ( ! scenario.GetBitFlag(601))
				{
					continue;			//このシナリオにいなかったら抜ける
				}
			}
			else if( plamos.ptr_place_charainfo.enemy_info[0].id == 509 )
			{
				//専用のビットで判定
				if ( ! scenario.GetBitFlag(639))
				{
					continue;			//このシナリオにいなかったら抜ける
				}
			}
			else
			{
				//シナリオ進度より後に出現するモンスター
				if( sp_table_id < plamos.ptr_place_charainfo.appear_flag )
				{
					// Ordinary entries appear only once the progress level reaches appear_flag;
					// appear_flag 4 is skipped while sp_table_id is 3.
					continue;
				}
			}
			//対象外のID
			if( plamos.mos_id >= 100 ) { continue; }

			//モンスターの名簿チェック
			if( monsteam.CheckStock( plamos.ptr_place_charainfo.enemy_info[0].id ) ) { continue; }

			//すでに同じID作られていたらそいつに任せる
			bool exist_same_box =false;
			// Skips placements already held by a slot; ReferenceEquals compares instances, so only
			// the same placement object counts as a match.
			for( int fieldchara_loop = 0; fieldchara_loop < 1; ++fieldchara_loop )
			{
				if( ReferenceEquals( field_chara_table[fieldchara_loop].p_src_place, plamos.ptr_place_charainfo ) )
				{
					exist_same_box = true;
				}
			}
			if( exist_same_box ) { continue; }

			//時間帯チェック
			if( plamos.ptr_place_charainfo.IsEnablePlaceTime( now_time ) == 0 ) { continue; }

			//読み込んでいないか
			if ( plamos.loaded != 0 ) { continue; }

			//==================================
			//	マップチェック
			//==================================
			Vector3	monspos;
			string mapname;
			// The name "field" is matched by map number 27; any other name must equal the current
			// map's name exactly.
			plamos.GetPlaceMapName( out monspos, out mapname );

			//　指名キャラの名前とカレントが一致しているか
			if(Conversion.strcmp(mapname, "field") == 0)
			{
				//フィールドの場合はマップ番号で判定
				if (map_no != 27) { continue; }
			} 
			else 
			{
				if( Conversion.strcmp(mapname, map_name) != 0 )
				{
					continue;
				}
			}


			////////////////////////////////////////
			// キャラとの距離が範囲外の場合不可
			float dist = mg_calc.mgDistVectorXZ( pos, monspos );
			// Distance is measured in the XZ plane only, so height never excludes a candidate;
			// entries farther than 1800 units are skipped.
			if( fld_cull_dist < dist ) { continue; }

			load_place_info = plamos.ptr_place_charainfo;
		}//for

		return load_place_info;
	}

	//! フィールドキャラ存在チェック
	/*!
		@param scene		シーン
		@param fld_chara	チェックするフィールドキャラ
		@return 0:何もしない、1:消滅させる
	 */
	public int CheckLoadedMonsterExist(dqCScene scene, FIELD_CHARA	fld_chara)
	{
		float playtime;
		int fin_flag;
		int ret_flag;

		// Null arguments and any status other than 1 return 0, so only monsters that
		// SetDefalutMove has settled are tested.
		if(!scene) { return 0; }
		if(!fld_chara) { return 0; }
		if(fld_chara.status != 1) { return 0; }

		playtime = scene.GetTime();
		if(fld_chara.p_src_place.IsEnablePlaceTime(playtime) == 0) {
			fin_flag = 0;
		} else {
			fin_flag = 1;
		}

		ret_flag = 0;
		//実行フラグチェック
		if(fin_flag == 0) {
			// Bit 0 is set when the scene time falls outside the placement's time band; StepMove
			// calls FadeOut on any nonzero result.
			ret_flag = ret_flag | ( 1 << 0 );
		}

		return ret_flag;
	}

	//! フィールドキャラの生成
	public int LoadFieldChara( dqCScene scene, FIELD_PLACE_CHARAINFO arg_load_info )
	{
		int loadstat = 0;

		// Returns 1 when the background read was queued and 0 otherwise.
		if ( build_stack == null)  { return 0; }
		if ( arg_load_info == null){ return 0; }

		//読み込んでいるキャラチェック用
		p_load_place_info = arg_load_info;

		// The scene's read buffer 0 receives the file; StepLoad state 1 takes it back from
		// load_address.
		this.load_address = (FileBytePtr)scene.GetReadBufferEasy( 0 );

		/////////////////////////////////////
		// ファイル名文字列作成
		string name = string.Empty;
		MONSTER_DATA mondata = dq_battle_data.btlMonsterID.GetData(this.p_load_place_info.mons_id + 499);
		// The character file path is built from the battle monster record's szCHRFileName.
		name = btl_file.GetCharacterDirFixPath(mondata.szCHRFileName );
		Debug.Log( name );

		//非同期読み込みチェック
		//前回の読み込みが残っていたら中断する。
		if(@file.ReadBGSync() == true)
		{
			// A read still in progress is broken off before this one starts.
			@file.BreakReadBG();
		}

		//ステータス設定
		@file.StartReadBG();
		if( @file.LoadFileBG( name, ref this.load_address ) )
		{
			loadstat = 1;
		} else {
			// On failure, the buffer and placement are cleared again, so StepLoad stays in state 0
			// and retries on a later call.
			this.load_address = (FileBytePtr)default(BytePtr);
			p_load_place_info = null;

			loadstat = 0;
		}

		return loadstat;
	}

	//! フィールドキャラの削除
	public void DeleteFieldChara( dqCScene scene, FIELD_CHARA fld_chara )
	{
		if ( !scene )  { return; }
		if ( !fld_chara ){ return; }

		// Scene ids below 4 are refused with a warning, and nothing is deleted or reset.
		if (fld_chara.mos_scene_id < 4)
		{
			Debug.LogWarning("warning");
			return;
		}

		scene.DeleteChara(fld_chara.mos_scene_id);
		// The slot is reset only after the scene drops its character, and the build stack is
		// cleared so the next build starts from an empty stack.
		fld_chara.InitA();

		//スタック情報掃除
		if (build_stack != null) build_stack.Clear();
	}

	//! フィールドキャラの生成ステップ
	/* param		: dqCScene scene	キャラクターのアドレスを取得する目的。
				  : int map_no			現在のマップが処理対象かチェック
	   return_value : none
	 */
	public void StepLoad( dqCScene scene, int map_no )
	{
		if ( scene == null ) { return; }

		//実行の中身をスキップ
		if( IsPause() ){ return; }

		// Case 0 looks for a candidate, case 1 waits for the background read and builds the
		// character, case 10 does nothing, and any other value is ignored.
		switch( this.loadflag )
		{
		//モンスター読み込みのチェック
		case 0:
			CCharacter2 contCharctor = scene.GetControlChara();
			Vector3 pos_ctrl;

			if(contCharctor == null) { break; }

			pos_ctrl = contCharctor.GetPosition();

			//モンスター生成
			FIELD_PLACE_CHARAINFO load_place_info = null;		//配置モンスター
			load_place_info = CheckFieldCharaLoad( scene.GetTime(), map_no, pos_ctrl );
			if( load_place_info != null )
			{
				//エネミー生成
				//空きがない場合、配置モンスターはスキップ
				if( null == SearchSpacePlaceChara() ) { return; }
				
				// Reached only when a free slot exists; without one the step returned above, and
				// the same check runs again on the next call.
				int ret = LoadFieldChara( scene, load_place_info );
				
				// Only a queued read advances to state 1; a failed start leaves the flag at 0.
				if( ret != 0 )
				{
					//読み込み中
					this.loadflag = 1;
				}
			}// if( load_place_info != null )
			break;

		//キャラクターのリンク貼り
		case 1:	//フィールドモンスター読み込み中

			//読み込みが終わったら、先へ進む
			if(@file.ReadBGSync() == true) { break; }

			//ファイル読み込みポインタ
			FileBytePtr readBugffer = this.load_address;
			// The buffer is taken over and load_address is cleared before building, so the same
			// buffer is not picked up again.
			this.load_address = (FileBytePtr)default(BytePtr);

			//スタック情報掃除
			this.build_stack.Clear();

			//処理対象配置モンスター情報
			FIELD_CHARA	p_field_chara_info;// フィールドキャラ情報へのポインタ
			// Case 0 confirmed a free slot before starting the read; assigning p_src_place here
			// claims it.
			p_field_chara_info = SearchSpacePlaceChara();
			p_field_chara_info.p_src_place = p_load_place_info;

			FileBytePtr readbuf = readBugffer;

			if( readbuf ) 
			{
				mgCTextureManager texmng = mglib.mgGetTextureManager();
				string name = string.Empty;
				// Each build gets its own texture name prefix; at counter 1000 the name is
				// fmos1000, the counter becomes 1001 and is reset to 0.
				name = name + "fmos" + (this.texname_difcnt++);
				Debug.Log( name );
				if(1000 < this.texname_difcnt) {
					 this.texname_difcnt = 0;
				}
				texmng.TextureNameCat( name );
				//キャラ用シーンに読み込み
				int ret;
				// A negative return leaves m_Cchara null; otherwise the new character is fetched,
				// activated and typed NPC.
				ret = scene.LoadChara( p_field_chara_info.mos_scene_id, readbuf, mloop._chara_build_cfgname, build_stack, false);
				if( ret < 0 ) {
					p_field_chara_info.m_Cchara = null;
				} else {
					p_field_chara_info.m_Cchara = scene.GetCharacter( p_field_chara_info.mos_scene_id );
					//読み込まれたら、そのIDのキャラを有効にする。
					scene.SetActive( SCNID.CHARA, p_field_chara_info.mos_scene_id );
					scene.SetType( SCNID.CHARA, p_field_chara_info.mos_scene_id, SCN_TYPE.NPC);		//マネージャー無視。
					//エフェクト設定
					if(p_field_chara_info.p_src_place != null)
					{
						switch(p_field_chara_info.p_src_place.mons_id)
						{
							// Monster ids 49 to 52 are retyped as EFFECT after the NPC setting.
							case 49:
							case 50:
							case 51:
							case 52:
								scene.SetType( SCNID.CHARA, p_field_chara_info.mos_scene_id, SCN_TYPE.EFFECT);					//マネージャー無視。
								break;
						}
					}

				}
				// Pairs with the earlier TextureNameCat call and clears the prefix once the build
				// is done.
				texmng.TextureNameCat( null );
			}

			//初期化フラグ
			p_field_chara_info.def_set = false;
			
			//モンスター終了　または　次のモンスター読み込みのチェック
			this.loadflag = 0;

			break;//case 1:

		// State 10 holds the machine in place; the code shown here assigns loadflag only 0 or 1.
		case 10:
			//凍結
			break;

		default:
			break;
		}

	}

	//! フィールドキャラ初期配置処理
	//! @param scene			シーン管理
	//! @param p_field_chara_info	フィールドキャラ情報へのポインタ
	//! @return ポジションが確定していない場合はfalseを返す
	public bool SetDefalutMove( dqCScene scene, ref FIELD_CHARA p_field_chara_info )
	{
		//指定のフィールドキャラクターなら下の処理実行
		if( p_field_chara_info.def_set == false )
		{
			//移動情報を取得する対象を記録
			p_field_chara_info.p_placed_mons = this.GetPlaceMosData( p_field_chara_info.p_src_place.mons_id );
			
			Vector3 pos;
			// Runs once per load: def_set guards it, and StepLoad clears def_set after each build.
			p_field_chara_info.GetPlacedBasePos( out pos );
			// The probe starts at height 3200 so CheckPositionY can find the ground below; if no
			// ground is found, false is returned and StepMove retries on its next call.
			pos.y = 320.0f * 10.0f;

			if(dq_move.CheckPositionY(scene, ref pos, null, 2600.0f, 400.0f) == 0) return false;			// 地面の判定

			p_field_chara_info.trg_pos = pos;
			p_field_chara_info.status = 1;

			//モンスター情報
			CCharacter2 mons = p_field_chara_info.m_Cchara;

			mons.SetPosition( pos );
			mons.SetMotion( "立ち", MTN.PLAY );
			mons.SetFadeFlag( true );

			//カメラに接触されない為に、表示距離を大幅に変更する
			if( mons.GetHeight() > 20.0f ) {
				// Near clip grows with width, using a larger factor for models taller than 20:
				// width 30 and height 25 give 50 + 60 = 110, while width 30 and height 10 give 50
				// + 36 = 86.
				mons.SetNearDist( 50.0f + mons.GetWidth() * 2.0f );
			} else {
				mons.SetNearDist( 50.0f + mons.GetWidth() * 1.2f );
			}
			mons.SetFarDist ( 3400.0f );
			// Steps of 1/15 take 15 steps to fade fully in or out.
			mons.SetFadeInStep(  1.0f/15.0f );
			mons.SetFadeOutStep( 1.0f/15.0f );
			mons.SetDistClipFlag(true);				// distクリップ有効

			//フェードアルファのリセット
			mons.Disable();	
			// ResetAlphaFade is called between Disable and Enable, so the character comes back
			// with its fade alpha reset.
			mons.ResetAlphaFade();
			mons.Enable();

			//初動ステート
			p_field_chara_info.fld_action_id = 1;		//ステートマシーン予約
			p_field_chara_info.fld_action_prog = 0;
			// def_set is set last, so a false return above leaves the whole setup to be retried.
			p_field_chara_info.def_set = true;
		}

		return true;
	}

	//! フィールドキャラ移動ステップ
	/*	@param scene	強制エンカウント管理CScene型
		@return	なし
	 */
	public void StepMove( dqCScene scene )
	{
		if ( scene == null ) { return; }
		if( IsPause() ){ return; }

		mgCMemory work_memory = scene.GetWorkMemory();

		// One parameter block is shared by every slot; the per-slot fields are overwritten and
		// moveInfo is reset before each movement call.
		place_mons.FLD_MOS_MOVE_INFO action_param = new place_mons.FLD_MOS_MOVE_INFO();
		action_param.m_scene = scene;

		action_param.m_ctrl_chara = scene.GetControlChara();	//forスコープ内でひんぱんにリンク取得するし。
		// Returns early when there is no control character, as StepLoad and CheckRunBattle do.
		if( action_param.m_ctrl_chara == null ) { return; }
		action_param.m_ctrl_pos = action_param.m_ctrl_chara.GetPosition(); //forスコープ内でひんぱんにリンク取得するし。

		//配置モンスター処理ステップ
		for( int i = 0; i < 1; ++i )
		{
			FIELD_CHARA p_field_chara_info = field_chara_table[i];

			// Slots without a loaded character are skipped before any placement is attempted.
			if( !p_field_chara_info.IsLoaded() ){ continue; }

			//初動位置を決定する
			if( !SetDefalutMove( scene, ref p_field_chara_info ) ) { continue; }


			//何もやることないから次へ
			if(p_field_chara_info.status == 0)
			{
				continue;
			}
			//フェード終了したら削除
			if(p_field_chara_info.status == 2)
			{
				p_field_chara_info.m_Cchara.SetMotion( "立ち", MTN.PLAY );
				// Status 2 deletes the character only once bit 0 of the draw-off flag is set and
				// the fade alpha has reached 0; until then the slot keeps its standing motion.
				if((p_field_chara_info.m_Cchara.GetDrawOffFlag() & 1) != 0)
				{
					if(p_field_chara_info.m_Cchara.GetFadeAlpha_pm() <= 0.0f)
					{
						Debug.Log( "loot 3" );
						DeleteFieldChara( scene, p_field_chara_info );
					}
				}
				continue;
			}

			//存在ステータスチェック
			if(p_field_chara_info.status == 1)
			{
				if(CheckLoadedMonsterExist(scene, p_field_chara_info) != 0)
				{
					 // After FadeOut starts, movement still runs for the rest of this step.
					 p_field_chara_info.FadeOut();
				}
			}

			//パラメータの用意
			FIELD_PLACE_CHARAINFO p_place_mons = p_field_chara_info.p_src_place;
			action_param.m_fldchara = p_field_chara_info;
			// Both speeds scale move_speed by 1/100: a value of 50 gives a top speed of 0.5 and a
			// move speed of 2.0.
			action_param._top_spd = p_place_mons.move_speed / 100.0f;
			action_param._mv_spd = p_place_mons.move_speed / 100.0f * 4.0f;

			//モンスターのフィールドエネミー専用移動ロジックに数値を渡す
			action_param.moveInfo.Initialize();
			place_mons.field_mons_action_step( action_param );

		}	//for MON_LOOP
	}

	//=================================
	//	プレイヤーとの接触で戦闘に入るかのチェック
	//=================================
	public bool CheckRunBattle( dqCScene scene, ref ENCOUNT_MONSTER_LIST mons_list )
	{
		if ( scene == null ) { return false; }

		CCharacter2 control_chara;
		control_chara = scene.GetControlChara();
		if( null == control_chara ) { return false; }

		//プレイヤーの座標取得
		Vector3 player_pos = control_chara.GetPosition();

		//プレイヤーの半径を取得
		float player_rad;
		// Player radius is twice the width, or a fixed 30 while ride_obj reports ride mode.
		player_rad = (control_chara.GetWidth() * 2.0f);
		if( ride_obj.IsRideMode() == true )
		{
			player_rad = 30.0f;
		}

		//プレイヤーのフィールドキャラと当たっているかチェック
		//フィールドキャラの数だけ
		for( int i = 0; i < 1; ++i )
		{
			FIELD_CHARA p_field_chara_info = field_chara_table[i];

			//フィールドキャラが生成済み
			if( p_field_chara_info.IsLoaded() != true ) { continue; }
			//ステータスが存在だけ
			if(p_field_chara_info.status != 1) { continue; }

			//フィールドキャラの座標取得
			Vector3 fldobj_pos = p_field_chara_info.m_Cchara.GetPosition();

			//フィールドキャラの半径を取得
			float fldobj_rad;
			fldobj_rad = (p_field_chara_info.m_Cchara.GetWidth() * 1.5f);

			//フィールドキャラとの距離を図る
			float dist;
			// Contact uses full 3D distance, unlike the XZ distance used when choosing a spawn.
			dist = mg_calc.mgDistVector( player_pos, fldobj_pos ); 

			//当たり判定
			//判定の半径を足した距離より小さいなら当たっている
			float hit_range;
			hit_range = (player_rad + fldobj_rad );
			// The combined radius is raised to at least 20: player width 10 and monster width 8
			// give 20 + 12 = 32, so contact needs a distance below 32.
			if( hit_range <= 20.0f ) {
				hit_range = 20.0f;			//大きさありえないモデル対策
			}
			if( hit_range > dist )
			{
				//当たっているので、戦闘に入る情報の準備
				mons_list = new ENCOUNT_MONSTER_LIST();
				boot_event_info = p_field_chara_info.p_src_place;
				boot_fieldChara = p_field_chara_info;

				//戦闘に入る為にステータスを変更
				p_field_chara_info.status = 3;

				//モンスター情報
				//最大3グループ、各1匹
				mons_list.groupCount = 0;
				// Up to three groups of one monster each are copied, stopping at the first id of 0
				// or below.
				for(int k=0; k<FIELD_PLACE_CHARAINFO.FLDENCOUNT_TBLNUM; k++) {
					if(boot_event_info.enemy_info[k].id <= 0) {
						break;
					}
					mons_list.info[ k ].monsterID = boot_event_info.enemy_info[k].id;
					mons_list.info[ k ].monsterCount = 1;
					mons_list.groupCount++;
				}

				//モンスターとプレイヤーの角度をチェックして、モンスターの先制攻撃があるか調べる
				if( null != boot_event_info && 3 == boot_event_info.move_type) 
				{
					Vector3 v0;
					mg_calc.mgVu0SubVector( out v0, fldobj_pos, player_pos );
					Vector3 dire;
					var rot =  control_chara.GetRotation();
					dire = dq_ctrl.GetRotVector( rot.y , 1.0f );
					mg_calc.mgVu0Normalize( out v0, v0 );
					float angle = mg_calc.mgVu0InnerProduct( v0, dire );
					if ( 0.5f < angle )
					{
						//プレイヤーがモンスターの方を向いている
						mons_list.first_atk = FIRST_ATTACK.NG;
						mons_list.first_atk_rate = 0;
					} else if( -0.4f < angle ) {
						//横向き
						mons_list.first_atk = FIRST_ATTACK.MONSTER;
						mons_list.first_atk_rate = 50;
					} else {
						//モンスターに背を向けている
						mons_list.first_atk = FIRST_ATTACK.MONSTER;
						mons_list.first_atk_rate = 100;
					}
				}

				//読み込み済みにする
				p_field_chara_info.p_placed_mons.loaded = 1;

				return true;
			}
		}

		return false;
	}

	//! 初期設定		//外から書き情報を設定。
	public void Setting( mgCStack[] stack, int tex_block, int scene_id )
	{
		
		// stack must hold at least two entries: index 0 becomes the base stack and index 1 the
		// build stack.
		this.base_stack = stack[0];
		this.build_stack = stack[1];
		this.m_texture_block = (short)tex_block;
		this.m_build_scene_id = (short)scene_id;
		Debug.Log( "set:" + this.m_build_scene_id );

		for( int loop = 0; loop < 1; ++loop )
		{
			// Slot scene ids start at the given scene id and rise by one per slot.
			this.field_chara_table[loop].mos_scene_id = (short)(this.m_build_scene_id + loop);
		}
	}

	//! 有効化
	public void Enable()
	{
		m_flag = true;
	}

	//! 有効化チェック
	/*
		@return	m_flag	有効フラグ立っているか　true立っている
	*/
	public bool IsEnable()
	{
		return m_flag;
	}

	//! 初期化
	public void Initialize()
	{
		if (field_chara_table == null)
		{
			// The table is created only when missing, so later Initialize calls keep the existing
			// slot objects.
			field_chara_table = mg_memory.NEW_TABLE<FIELD_CHARA>( null, 1 );		//nullならリストを更新!!
		}
		this.m_flag = false;

		this.place_monsdata_num = 0;
		this.place_monsdata = null;

		this.boot_event_info = null;
		this.boot_fieldChara = null;

		this.base_stack = null;
		this.build_stack = null;
		this.texname_difcnt = 0;
		this.m_pause = false;

		//ロード処理の初期化
		this.loadflag = 0;

		this.load_address = (FileBytePtr)BytePtr.Null;
		this.p_load_place_info = null;

		// -1 marks the texture block and scene id as unset until Setting runs.
		this.m_texture_block = -1;
		this.m_build_scene_id = -1;
	}

	//! モンスター名簿取得
	///	@return CMonsterTeamData*	返り値
	static CMonsterTeamData get_monsteam()
	{
		return dq_main.SaveData.MonsterTeam;
	}

}
