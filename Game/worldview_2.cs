/*
 * Runs the flying-bird travel mode. It loads the bird's models and sound, makes the bird the
 * controlled character, steers it every frame with a trailing camera and a wrapping world, and
 * lets the player land on bird function points. All state lives in static fields that every method
 * shares: fly_info holds mode flags and stage counters, g_pBirdInfo holds speed, blur and
 * camera-delay values, and the pbird_* fields cache the latest landing-mark search. The expected
 * sequence is BirdInitialize_2, then BirdBaseDataBuild, then BirdBegin, then BirdControl_2 once
 * per frame, and finally BirdDataDelete. BirdControl_2 hands the landing stages to BirdJumpLoop
 * and the transform effect to BridInOutEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class worldview_2
{
	/// <summary>
	/// Half-widths of the wrapping world. Once the bird passes +86400 on X it is moved back by
	/// 172800, so the flight area spans -86400..86400 on X and -72000..72000 on Z.
	/// </summary>
	public const float BIRD_LOOPDIST_X_BG = 86400;
	public const float BIRD_LOOPDIST_Z_BG = 72000;
	public const int BIRD_AIR_EFFECT_NUM = 50;
	public const int BIRD_AIR_EFFECT_DRAW_TIME = 90;
	public const int BIRD_AIR_EFFECT_ALPHA_MAX = 50;
	public const int BIRD_AIR_EFFECT_SIZE = 1024;
	/// <summary>
	/// BirdControl_2 clamps the bird's altitude to the band LIMMIT_HIGHT_MIN..LIMMIT_HIGHT_MAX
	/// (4000..4600). BirdBegin always starts the bird at the top of this band.
	/// </summary>
	public const float LIMMIT_HIGHT_MAX = 4600;
	public const float LIMMIT_HIGHT_MIN = 4000;
	/// <summary>
	/// Look-ahead distance that search_bird_position uses for both of its probe points. BirdBegin
	/// also uses it as the ship-function search radius.
	/// </summary>
	public const float SEARCH_FUNCDIST_BASE = 2400;
	/// <summary>
	/// Radius around the landing mark within which search_bird_function accepts a bird function
	/// point.
	/// </summary>
	public const float SEARCH_FUNCDIST_CIRCLE = 5000;
	public const int BIRD_JUMP_IN = 1000;
	/// <summary>
	/// Used as the jump_prog value for the fade-out stage and as the offset that moves in_out from
	/// 0/1 to 10/11. GetBirdJumpName also uses it as a character index.
	/// </summary>
	public const int BIRD_JUMP_OUT = 10;
	/// <summary>
	/// Scene character slot that holds the parked ship model.
	/// </summary>
	public const int BIRD_PLACESHIP = 38;
	private const float SHIP_SIZE = 6.0f;
	/// <summary>
	/// Unique villager id looked up through VillagerMan. While the bird is within 1200 units of
	/// this character, boosting is capped at speed 1.6.
	/// </summary>
	public const int DOG_UNIQUE_ID = 1501;	// ドラドン
	private const float PI = Mathf.PI;
	private const float PI_2 = Mathf.PI / 2.0f;

	/// <summary>
	/// Shared mode record. It holds fly_mode, manual, the jump_prog and in_out stage counters, the
	/// flap/glide timer (drive, wait), the smoothed view direction cvec, and the camera offset
	/// angles crot.
	/// </summary>
	private static FLY_BIRD_INFO			fly_info;
	/// <summary>
	/// Stays SND_ERROR when the sound file fails to load.
	/// </summary>
	private static SND_ID               bird_inout_sndid;
	/// <summary>
	/// When non-null at the YES answer in BirdJumpLoop, the destination becomes "bird_map_x05"
	/// instead of the stored function point.
	/// </summary>
	private static CCharacter2          bird_jump_chara;
	/// <summary>
	/// Landing target chosen by BirdJumpInit. BirdJumpLoop reads its name and position when the
	/// player answers YES.
	/// </summary>
	private static CFuncPoint 			bird_jump_pFp;
	/// <summary>
	/// Destination name that GetMapJumpBirdFunction hands out after a landing.
	/// </summary>
	private static String				bird_funcname;
	/// <summary>
	/// Function-point name from SetAutoToBirdMap when the mode is entered from the field. BirdBegin
	/// uses it for the start position and then clears it.
	/// </summary>
	private static String				bird_funcname_field;
	/// <summary>
	/// Map name from SetAutoToBirdMap when the mode is entered from a non-field map. BirdBegin
	/// checks it before bird_funcname_field.
	/// </summary>
	private static String				bird_funcname_field_str3;
	private static Vector3				bird_func_pos;
	private static mgCTexture 			ptex_bird_manual;
	private static CMessage 			pbird_mes;
	/// <summary>
	/// Result of search_bird_function_markpos: 1 means the ray hit ground that is not marked
	/// BIRD_NOTLAND.
	/// </summary>
	private static int 					pbird_enable_flag;
	private static int 					pbird_enable_flag_old;
	/// <summary>
	/// False while the mark is within 600 units of the bird's height. BirdLiftOnMark then draws no
	/// cursor.
	/// </summary>
	private static bool 				pbird_mark_flag;
	private static Vector3 				pbird_searchMarkPos;
	private static Vector3 				pbird_searchMarkRot;
	/// <summary>
	/// Accumulated pitch (x) and yaw (y) of the bird. Each frame stick input is added and the
	/// result is wrapped by mgAngleLimit.
	/// </summary>
	private static Vector3               ctrl_vec;

	/// <summary>
	/// Null outside bird mode. BirdViewDrawWind_2 returns early while it is null, and
	/// BirdBaseDataBuild creates it.
	/// </summary>
	private static DQ_BIRDVIEWINFO 		g_pBirdInfo = null;
	
	// 空気表現
	private static bool spin_down_old;
	/// <summary>
	/// Pairs of function-point names; the table ends with a row of nulls.
	/// </summary>
	private static string[,] henkan_tbl = new string [,]{
		{ "bird_land_x04_1","bird_land_x04" },	// アルカパ
		{ "bird_land_s16_1","bird_land_s16" },	// はれたちのつるぎ神殿
		{ null, null },
	};

	/// <summary>
	/// Scene slots for the two transform-effect characters: BIRD_INOUT_EFF(0) is 36 and
	/// BIRD_INOUT_EFF(1) is 37, just below the ship slot 38.
	/// </summary>
	public static int BIRD_INOUT_EFF(int _o)	{ return (32+(4+_o));		}
	//---------------------------------------------------------------------

	//---------------------------------------------------------------------
	/* 鳥モードスタート時の初期化処理															*/
	/*---------------------------------------------------------------------*/
	public static void BirdInitialize_2( )
	{
		// in_out set to -1 means no transform effect is pending, so BridInOutEvent returns 0.
		fly_info.fly_mode = false;
		fly_info.m_cursor = null;
		fly_info.m_place_ship = null;
		fly_info.manual = false;
		fly_info.in_out = -1;
		
		spin_down_old = false;

		// Until BirdBaseDataBuild runs again, the drawing code returns early because this is null.
		g_pBirdInfo = null;
		ptex_bird_manual = null;
		pbird_mes = null;
		bird_funcname = string.Empty;
		bird_funcname_field = string.Empty;
		bird_funcname_field_str3 = string.Empty;
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	// 鳥へんしんモードに必要なデータのロード
	public static IEnumerator BirdBaseDataBuild(dqCScene scene, mgCStack stack)
	{
		// The same read buffer is reused below for the ship model, the sound file and the sparkle
		// setup.
		FileBytePtr read_buf = (FileBytePtr)scene.GetReadBufferEasy();
		int old_s = stack.GetUsed();

		ptex_bird_manual = null;
		
		// これからロードするデータが使う部分より下ならばこのメモリ部分のポインタをだす
		LoadChrInfo LoadInfo = new LoadChrInfo();
		LoadInfo.pack = read_buf;
		LoadInfo.info = mloop._chara_build_cfgname;
		LoadInfo.model_stack = stack;
		LoadInfo.motion_stack = stack;
		LoadInfo.ol_flag = false;
			
		// モデルファイル読み込み
		String[] bird_dat_files = new String[]
		{
			"chara/np003b.chr",
			"chara/taka_f_cursor.chr",
			"effect/godbird_soul3_inout.chr",
		};
		int	bird_dat_num = bird_dat_files.Length;
		FileBytePtr[] bird_dat_buf = new FileBytePtr[bird_dat_num];
		
		// All three files are requested before waiting, so they load together. The ReadBGSync loop
		// then yields one frame at a time until the background read finishes.
		for(int i=0; i<bird_dat_num; i++)
		{
			file.LoadFile2(bird_dat_files[i], ref bird_dat_buf[i]);
		}
		
		while(file.ReadBGSync()) yield return null;
		
		
		FileBytePtr pac_dat;
		
		// np003b.chr：人 変身プレイヤー
		pac_dat = bird_dat_buf[0];
		// Slot 32 is the bird character that BirdBegin later makes the controlled character.
		if(pac_dat)
		{
			scene.LoadChara(32, pac_dat, mloop._chara_build_cfgname, stack);
		}
		
		// taka_f_cursor.chr：逃げるカーソル
		pac_dat = bird_dat_buf[1];
		// The cursor object is created even when its file is missing, so BirdDataDelete and
		// BirdLiftOnMark still find it non-null.
		fly_info.m_cursor = mg_memory.NEW<CCharacter>(stack);
		fly_info.m_cursor.InitChara(true);
		if(pac_dat)
		{
			LoadInfo.pack = pac_dat;
			fly_info.m_cursor.LoadChrFile(LoadInfo);
			fly_info.m_cursor.SetScale(7.0f, 7.0f, 7.0f);
		}
		fly_info.m_cursor.SetScnType(SCN_TYPE.TAKA_F_CURSOR);
		
		// godbird_soul3_inout.chr：変身エフェクト
		// 描画順があと
		pac_dat = bird_dat_buf[2];
		if(pac_dat)
		{
			// Only slot 36 receives the effect model. Both effect slots get a scene type below,
			// and BirdDataDelete deletes both.
			scene.LoadChara(BIRD_INOUT_EFF(0), pac_dat, mloop._chara_build_cfgname, stack);
		}
		scene.SetType(SCNID.CHARA, BIRD_INOUT_EFF(0), SCN_TYPE.EFFECT);
		scene.SetType(SCNID.CHARA, BIRD_INOUT_EFF(1), SCN_TYPE.EFFECT_REFRECT);
		
		// sh003.chr：船
		if(file.LoadFile2("chara/sh003.chr", ref read_buf))
		{
			// The ship is loaded but kept inactive. WorldPlaceShipDraw draws it directly while in
			// bird mode.
			scene.LoadChara(BIRD_PLACESHIP, read_buf, mloop._chara_build_cfgname, stack);
			fly_info.m_place_ship = null;

			CCharacter2 place_ship = scene.GetCharacter(BIRD_PLACESHIP);
			if(place_ship)
			{
				fly_info.m_place_ship = place_ship;
				scene.ResetActive(SCNID.CHARA, BIRD_PLACESHIP);

				Vector3 shp_pos = Vector3.zero;
				// The saved ship position is in field coordinates. It is converted to world
				// coordinates and put at height 60.
				Vector3 conv_pos = dq_main.SaveData.UserData.ShipPosition;
				dq_fieldmap.convert_pos_field2world(conv_pos, ref shp_pos);
				shp_pos[1] = 60;
				
				place_ship.SetPosition(shp_pos); 
				place_ship.SetScale(SHIP_SIZE, SHIP_SIZE, SHIP_SIZE);
				
				place_ship.SetDistClipFlag(true);
				place_ship.SetFarDist(6000.0f);
				place_ship.SetFadeFlag(true);

				float chk_dist = 6000;
				float arg_dist = 6000;
				CFuncPoint pFp;

				// If a ship function point lies within 600 units, the ship snaps to it. Its yaw is
				// a quarter turn past the point's yaw; for example, a point yaw of 0 gives a ship
				// yaw of π/2 after wrapping.
				if(field_sub.search_ship_function(shp_pos, out pFp, 600, SEA_FC.SEA_FC_SHIP))
				{
					Vector3 repos = pFp.GetPosition();
					Vector3 rerot = pFp.GetRotation();
					
					place_ship.SetPosition(repos);
					rerot.y = mg_calc.mgAngleLimit(rerot.y + PI_2);
					place_ship.SetRotation(rerot);
				}
			}
		}		

		pbird_mes = scene.GetMessage(0);

		// drive 0 is flapping. The first switch to gliding happens after 120 frames, counted down
		// in BirdControl_2.
		fly_info.drive = 0;
		fly_info.wait = 120;

		String	spFile;
		scene.GetSeSpFile(out spFile, SE.se_bird_inout);
		// Preset to the error id so a failed load leaves a known value.
		bird_inout_sndid = snd_def.SND_ERROR;
		int spsize;
		if(file.LoadFile2(spFile, ref read_buf, out spsize))
		{
			snd_mngr.sndInitPort(SND_PORT.SP);
			bird_inout_sndid = snd_mngr.sndLoadSound(SND_PORT.SP, (FileBytePtr)(BytePtr)read_buf);
		}

		CCharacter2 WalkChara = scene.GetCharacter(32);
		if(WalkChara)
		{
			// Assigns the error id as the bird's footstep sound.
			WalkChara.SetFootSeID(snd_def.SND_ERROR);
		}
		
		//----------------------------------------
		g_pBirdInfo = new DQ_BIRDVIEWINFO();

		// A speed of 1.0 is the cruising baseline. BirdControl_2 raises it to 4.8 (or 1.6) while
		// boosting and decays it back toward 1.
		g_pBirdInfo.spd = 1.0f;
		g_pBirdInfo.slp = 0.0f;
		g_pBirdInfo.kira.Init();
		// The sparkle effect is bound to the bird character and texture block 174.
		g_pBirdInfo.kira.Setup(WalkChara, stack, (BytePtr)read_buf, 174);
		g_pBirdInfo.cmr_delay = 0.0f;
		g_pBirdInfo.cmr_delay2 = 0.0f;
		g_pBirdInfo.cpos = new Vector3(0.0f, 0.0f, 1.0f);
		g_pBirdInfo.cdis = 30.0f;
		g_pBirdInfo.cmr_delay_old = 0;
		g_pBirdInfo.circle_cnt = 60;
		g_pBirdInfo.blur = 0;
		g_pBirdInfo.spin_stat = 0;

		spin_down_old = false;

		// プレイヤーの位置に合わせていなコピーする
		CCamera camera = scene.GetActiveCamera();
		// The camera starts at the bird's position so the first control frame has nearby values.
		camera.SetPos(WalkChara.GetPosition());
		
		InitAirEffect(WalkChara, stack, (FileBytePtr)(BytePtr)read_buf, 174);
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void BirdDataDelete(dqCScene scene)
	{
		// Models and texture blocks are released only once BirdBegin has set fly_mode.
		if(fly_info.fly_mode)
		{
			mgCTextureManager mag = mglib.mgGetTextureManager();
			// Frees texture blocks 172 through 177.
			for(int i=0; i<6; i++)
			{
				mag.DeleteBlock(172 + i);
			}
			
			// エフェクトモデルの削除
			for(int i=0; i<2; i++)
			{
				scene.DeleteChara(BIRD_INOUT_EFF(i));
			}
			
			// シップモデルの削除
			scene.DeleteChara(BIRD_PLACESHIP);
		}
		scene.SetCharaBlurInfo(false);
		
		
		// 上記でmg_memory.NEW<CCharacter>に設定したキャラクターを削除
		if(fly_info.m_cursor != null)
		{
			fly_info.m_cursor.DeleteChara();
			fly_info.m_cursor = null;
		}
		
		// Clearing these references makes WorldPlaceShipDraw and BirdLiftOnMark skip their work
		// afterwards.
		if(fly_info.m_place_ship)
		{
			fly_info.m_place_ship.DeleteChara();
			fly_info.m_place_ship = null;
		}
		
		scene.DeleteChara(32);
		
		// g_pBirdInfo must still be set here. The sparkle is reset before the record is dropped.
		g_pBirdInfo.kira.Init();
		g_pBirdInfo = null;
	}
	//---------------------------------------------------------------------


	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	// 鳥モードへ移行する
	public static IEnumerator BirdBegin(dqCScene scene, int old_map_no)
	{
		Debug.Assert(scene);

		// jump_prog 0 keeps BirdControl_2 out of the landing loop.
		fly_info.fly_mode = true;
		fly_info.jump_prog = 0;
		bird_funcname = string.Empty;
		spin_down_old = false;

		Vector3 old_pos = Vector3.zero;
		// The position of the previous controlled character is read before control switches to
		// slot 32. The camera start may be based on it.
		if(scene.GetControlChara())
		{
			old_pos = scene.GetControlChara().GetPosition();
		}
		scene.SetControlCharaID(32);

		CCharacter2 WalkChara = scene.GetControlChara();
		if(WalkChara)
		{
			WalkChara.SetScale(1.0f, 1.0f, 1.0f);
			// Near-distance and distance culling are switched off so the bird is drawn at any
			// camera distance.
			WalkChara.SetNearDist(-1.0f);
			WalkChara.SetFadeFlag(false);
			WalkChara.SetDistClipFlag(false);
		}
		scene.SetActive(SCNID.CHARA, scene.GetControlCharaID());


		CCharacter2 place_ship = scene.GetCharacter(BIRD_PLACESHIP);
		if(place_ship)
		{
			fly_info.m_place_ship = place_ship;
			scene.ResetActive(SCNID.CHARA, BIRD_PLACESHIP);


			// 最近接船モデル
			Vector3 shp_pos = Vector3.zero;
			Vector3 conv_pos = dq_main.SaveData.UserData.ShipPosition;
			dq_fieldmap.convert_pos_field2world(conv_pos, ref shp_pos);
			shp_pos[1] = 60;
				
			place_ship.SetPosition(shp_pos); 
			place_ship.SetScale(SHIP_SIZE, SHIP_SIZE, SHIP_SIZE);
				
			place_ship.SetDistClipFlag(true);
			place_ship.SetFarDist(6000.0f);
			place_ship.SetFadeFlag(true);

			float chk_dist = 60000.0f;
			float arg_dist = 60000.0f;
			CFuncPoint pFp;
			
			// Unlike the 600-unit search at load time, this one uses SEARCH_FUNCDIST_BASE. A
			// nearest point named "ship_landc04" is replaced by the point named "ship_land_c04" if
			// the ship function list contains one.
			if(field_sub.search_ship_function(shp_pos, out pFp, SEARCH_FUNCDIST_BASE, SEA_FC.SEA_FC_SHIP))
			{
				if(field_sub.pShipFuncList && Conversion.strcmp(pFp.name, "ship_landc04") == 0)
				{
					CList<CFuncPoint> pFL = field_sub.pShipFuncList;
					// Walks the linked list until a matching name is found or the list ends.
					while(pFL)
					{
						CFuncPoint fnc = pFL.pGetData();
						if(Conversion.strcmp(fnc.name, "ship_land_c04") == 0)
						{
							pFp = fnc;
							break;
						}
						pFL = pFL.GetNext();
					}
				}
				
				Vector3 repos = pFp.GetPosition();
				Vector3 rerot = pFp.GetRotation();
				
				// The ship is put on the ground plane, 400 units ahead along the function's yaw,
				// with a quarter-turn rotation.
				repos.y = 0;
				Vector3 addp = dq_ctrl.GetRotVector(mg_calc.mgAngleLimit(rerot.y), 400);
				mg_calc.mgVu0AddVector(out repos, repos, addp);
				repos.y = 0;
			
				place_ship.SetPosition(repos);
				rerot.y = mg_calc.mgAngleLimit(rerot.y + PI_2);
				place_ship.SetRotation(rerot);
			}
		}
		
		ctrl_vec = new Vector3(0.0f, 0.0f, 0.0f);
		fly_info.cvec = new Vector3(0.0f, 0.0f, 1.0f);
		fly_info.crot = new Vector3(0.0f, 0.0f, 0.0f);

		// カメラの位置
		Vector3 cpos = Vector3.zero;
		// Start position, in priority order: map 27 converts the old position from field to world;
		// map 377 keeps it as is; then the map name from SetAutoToBirdMap; then the field function
		// name; otherwise the fixed point (11250, 4600, 10500).
		if(old_map_no == 27)
		{
			dq_fieldmap.convert_pos_field2world(old_pos, ref cpos);
		}
		else if(old_map_no == 377)
		{
			cpos = old_pos;	// そのまま
		}
		else if(!string.IsNullOrEmpty(bird_funcname_field_str3))
		{
			WORLDPOS_INFO inf = guidmap.GetWORLDPOS_INFO(bird_funcname_field_str3);
			if(inf)
			{
				cpos.x = inf.pos[0];
				// The guide-map record stores X in pos[0] and Z in pos[1]; the pair is converted
				// to world space in place.
				cpos.z = inf.pos[1];
				dq_fieldmap.convert_pos_field2world(cpos, ref cpos);
			}
		}
		else if(!string.IsNullOrEmpty(bird_funcname_field))
		{
			CFuncPoint pFp = null;
			pFp = field_sub.search_ship_function(bird_funcname_field);
			if(pFp)
			{
				cpos = pFp.GetPosition();
				cpos.y = LIMMIT_HIGHT_MAX;
			}
		}
		else
		{
			cpos = new Vector3(11250, LIMMIT_HIGHT_MAX, 10500);
		}
		
		// While map counter 8 equals 3, a start within 6000 XZ units of (800, _, 0) is pushed
		// outward by 3600. For example, (2800, _, 0) is 2000 away, so it moves along +X to (6400,
		// _, 0).
		if(dq_main.SaveData.Scenario.GetMapCounter(8) == 3)
		{
			Vector3 cathle = new Vector3(800, SEARCH_FUNCDIST_CIRCLE, 0);
			float chk_dist = mg_calc.mgDistVectorXZ(cathle, cpos);
			if(chk_dist < 6000)
			{	// 範囲内
				Vector3 sub;
				mg_calc.mgVu0SubVector(out sub, cpos, cathle);
				sub.y = 0;
				mg_calc.mgNormalizeVector(out sub, sub, 3600);
				mg_calc.mgVu0AddVector(out cpos, cpos, sub);
			}
		}

		// The push may change height, so altitude is reset to the top of the band afterwards.
		cpos.y = LIMMIT_HIGHT_MAX;

		WalkChara.SetPosition(cpos);
		
		// ここで地面との当たり判定とって、位置を正す
		BirdColCheck(scene, WalkChara, ref cpos, fly_info.cvec, 1);
		WalkChara.SetPosition(cpos);
		

		// 特定の位置
		if(scene.GetOldMapNo() == dq_mapinfo.SearchMapNo("x05"))
		{
			// Coming from map "x05" overrides all of the above with a fixed point.
			WalkChara.SetPosition(-3100, LIMMIT_HIGHT_MAX, 7528);
		}
		
		// カメラ
		scene.ChangeActiveCamera(CameraID.MAIN);
		CCameraControl camera = scene.GetActiveCamera();
		// Field of view and near/far planes come from the "bird_n" camera entry, and the
		// projection is rebuilt to match.
		MAP_DEF_CAMERA_INFO pInf = prog_libparam.GetMapCamInfo("bird_n");
		camera.SetFov(pInf.fov);
		mglib.mgGetDrawManager().SetProjectionMatrix(camera.GetFovRad(), pInf.nz, pInf.fz);

		// 情報リセット
		bird_funcname_field = string.Empty;
		bird_funcname_field_str3 = string.Empty;

		// in_out 0 makes the next BridInOutEvent call start the frame-in motion.
		fly_info.in_out = 0;

		string now_block;
		int block_num, block_no;
		
		// Loads the bird-map field block that contains the start point, yielding each frame until
		// it is in place.
		dq_fieldmap.GetFieldMapBlockName(cpos, out now_block, out block_num, out block_no, MAPBG.MAPBG_BIRD);

		IEnumerator it = dq_fieldmap.LoadFieldBlockFix(scene, now_block, false);
		while(it.MoveNext())
		    yield return null;
		
		// Switches the on-screen controls to the bird layout. GetMapJumpBirdFunction switches them
		// back.
		FieldGUIManager.Get().SetControlType(FieldControllerType.GodBird);
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void BirdViewDrawWind_2(CScene scene)
	{
		if(!fly_info.fly_mode)
			return;

		if(g_pBirdInfo == null)
		{
			return;
		}
		
		// ゴッドバードのエフェクト表示
		if(dq_main.IsMenuMode(0) || 0<fly_info.jump_prog || fly_info.manual)
		{
		}
		else{
			g_pBirdInfo.kira.Step();
		}
		
		if( fly_info.jump_prog > 0)
		{	// 鳥変身解除中は描画しない
		}
		else{
			g_pBirdInfo.kira.Draw();
		}
		//----------------------------------
		
		BirdManualDraw();	// 逃げるカーソルの描画い
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void BirdViewDrawSea_2(CScene scene)
	{
		// Returns early outside bird mode or when there is no controlled character.
		if(!fly_info.fly_mode) return;
		
		CCharacter2 WalkChara = scene.GetControlChara();
		if(!WalkChara) return;

		mgCDrawManager drawmaneger = mglib.mgGetDrawManager();
		CCamera pCamera = scene.GetActiveCamera();

		Vector3 dir;

		Vector3 CameraPos = pCamera.GetPos();
		dir = pCamera.GetDir();
		mg_calc.mgVu0Normalize( out dir, dir);
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static bool IsBird_2()
	{
		return fly_info.fly_mode;
	}
	
	public static int IsBirdDisableCommand()
	{
		// Returns 1 only while in bird mode with the manual screen open.
		if(IsBird_2())
		{
			if(fly_info.manual)return 1;
		}
		
		return 0;
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	/*	代わりの当たり判定のチェックのための処理												*/
	/*---------------------------------------------------------------------*/
	public static void BirdColCheck(dqCScene scene, CCharacter2 WalkChara, ref Vector3 next_pos, Vector3 btrl_vec, int type)
	{
		// type 0 moves from the current position along btrl_vec with map collision and writes the
		// result into next_pos. type 1 raycasts 600 units forward. Any other type leaves next_pos
		// unchanged.
		UNITY_COL_FLAG hit_col = UNITY_COL_FLAG.Map;
		
		Vector3 cpos = WalkChara.GetPosition();
		Vector3 crot = WalkChara.GetRotation();
		
		MoveCheckInfo CheckInfo = new MoveCheckInfo();
		CheckInfo.Initialize();
		CheckInfo.width = 60.0f;
		CheckInfo.wall_slope = 1.0f;
		CheckInfo.width_chk_height = 10.0f;
		
		Vector3 wrk_fwd = dq_ctrl.GetRotVector(crot.y, 600);
		Vector3 res_pos = wrk_fwd + cpos;

		if(type == 0)
		{
			move.UnityMoveCheck(COL_SELECT.CHARA, hit_col, cpos, ref btrl_vec, out res_pos, ref CheckInfo, COLATR_CHARA_PASS.CTRLCHR, false, false);
			next_pos = res_pos;
		}
		
		if(type == 1)
		{
			Vector3 cpos_vec = dq_ctrl.GetRotVector(crot.y, 1.0f);
			
			Vector3 from = cpos;
			Vector3 to = from + wrk_fwd;
			
			List<SortRaycastHit> result = move.UnityCheckHitsSort(COL_SELECT.CHARA, hit_col, from, to, COLATR_CHARA_PASS.CTRLCHRONLY);
			CCPoly cpoly = new CCPoly();
			for(int index = 0; index < result.Count; ++index)
			{
				cpoly.Convert(result[index].hit);
				
				// Only polygons whose normal points along the heading (dot product ≥ 0) count.
				// Each match overwrites next_pos, so the last match in the returned list decides.
				if(0f <= Vector3.Dot(cpoly.normal, cpos_vec))
				{
					Vector3 center = (cpoly.Vert0 + cpoly.Vert1 + cpoly.Vert2) / 3.0f;	// 重心に変換
					next_pos = center + wrk_fwd;
				}
			}
			
		}
	}

	//---------------------------------------------------------------------
	/* 鳥モードの操作																			*/
	/*---------------------------------------------------------------------*/
	public static int BirdControl_2(dqCScene scene, bool boot_ev )
	{
		// Returns 1 when bird control does not apply (no mode, character or frame) or when a
		// landing fade has finished. Returns 0 for every frame handled here.
		if(!fly_info.fly_mode)
		{
			return 1;
		}

		CCharacter2 WalkChara = scene.GetControlChara();
		if(!WalkChara) return 1;

		CPadControl pad = mloop.GetMainPadCtrl();
		CCameraControl camera = scene.GetActiveCamera();
		
		mgCFrame pFrm = WalkChara.GetTopFrame();
		if(pFrm == null)	return 1;
		
		Matrix4x4 inv_matrix;
		pFrm.GetInverseMatrix(out inv_matrix);
		
		// The camera's look point is stored in the bird's local space. It is compared with the new
		// look point later to move the sparkle.
		Vector3 cpos = camera.GetRef();
		cpos = inv_matrix.MultiplyPoint(cpos);
		
		bool lock_pad = false;
		bool is_final = false;
	
		// While landing: result 1 returns 0, result 2 (fade done) returns 1, and result 3 (fading)
		// slows the bird toward 0.8. For example, 4.8 becomes 4.4 after one frame; 1.0 snaps to
		// 0.8.
		if( fly_info.jump_prog > 0) {
			int rst = BirdJumpLoop(scene);
			if( rst == 1) return 0;
			else if( rst == 2) return 1;
			else if( rst == 3) {
				lock_pad = true;
				if( g_pBirdInfo.spd > 0.8f) {
					g_pBirdInfo.spd -= 0.8f/2.0f;
				}
				else g_pBirdInfo.spd = 0.8f;

				return 0;
			}
			return 0;
		}

		// While the transform effect plays, all input is ignored and is_final blocks the manual
		// screen and the flap/glide cycle.
		if(BridInOutEvent(scene)!=0)
		{
			lock_pad = true;
			is_final = true;
			StepAirEffect(g_pBirdInfo.spd);
		}

		// While the manual screen is open, B or START closes it and nothing else is processed this
		// frame.
		if( fly_info.manual && !dq_main.IsMenuMode( 1)) {

			if( pad.Btn( (int)PAD_BIT.B_TRG) || pad.Btn( (int)PAD_BIT.START_TRG)) {
				fly_info.manual=false;
				dq_main.GetMainDrawInfo().SetBit( (int)DQ_INFO.BIT.MANUAL_SUPOIT, false);
			}
			
			return 0;
		}
		
		// パッドの入力値を取得(-1.0f ～ +1.0fで取得される)
		float	x=0, y=0;
		// Stick values in -1..1 are scaled by the frame-rate factor, then damped. For example,
		// full X gives 0.85 and full Y gives -0.7 after the sign flip.
		dq_ctrl_ext.GetCtrlInputVolume(out x, out y, false);
		
		const float slow_fwd = 0.85f;
		const float slow_way = 0.7f;
		x *= GameDeltaFrame.MOTSPEED_ADJUSTRATE(1.00f);
		y *= GameDeltaFrame.MOTSPEED_ADJUSTRATE(1.00f);
		x *= slow_fwd;
		y *= slow_way;
		y = -y;
		
		// dpd_l and dpd_r control boosting and turning. dpd_ctrl requests a landing when a target
		// is active.
		bool dpd_l     = pad.Btn( (int)PAD_BIT.B_OFF);
		bool dpd_r     = pad.Btn( (int)PAD_BIT.B_OFF);
		bool dpd_ctrl  = pad.Btn( (int)PAD_BIT.L_OFF);
 
		if( lock_pad) {
			x = 0;
			y = 0;
			dpd_l = false;
			dpd_r = false;
			dpd_ctrl = false;
		}

		
		if( !is_final) {
			
			// START opens the manual screen unless commands are prohibited this frame or a menu is
			// open.
			bool hand = false;
			if(     pad.Btn( (int)PAD_BIT.START_TRG))	hand = true;
			if(     dq_main.IsGetProhibitCmdFrame()!=0) hand = false;
			if( dq_main.IsMenuMode(1))				hand = false; 
			
			if(hand) {
				fly_info.manual=true;
				mloop.GetMainScene().MotionBlur(0);
				dq_main.GetMainDrawInfo().SetBit( (int)DQ_INFO.BIT.MANUAL_SUPOIT, true);
				return 0;
			}

			// While not turning, the motion alternates between flapping and gliding. Each phase
			// lasts a random 60–150 frames counted down in wait.
			if(g_pBirdInfo.spin_stat==0)
			{
				if(fly_info.drive == 0)
				{
					fly_info.wait--;
					WalkChara.SetMotion("はばたき", MTN.PLAY);

					if(fly_info.wait <= 0)
					{
						fly_info.drive = 1;
						fly_info.wait = (short)menuutil.fRand(60.0f, 150.0f, true);
					}
				}
				else if(fly_info.drive == 1)
				{
					fly_info.wait--;
					WalkChara.SetMotion("滑空", MTN.PLAY);

					if(fly_info.wait <= 0)
					{
						fly_info.drive = 0;
						fly_info.wait = (short)menuutil.fRand(60.0f, 150.0f, true);
					}
				}
			}
		} // lock
		
		//----------------
		// 角度の保存
		Vector3 vec = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 vec2 = new Vector3(0.0f, 0.0f, 0.0f);
		// Per-frame angle change: pitch is -y*0.03 and yaw is -x*0.05. For example, x = 0.85 turns
		// the yaw by -0.0425 radians this frame.
		Vector3 tmpvec = new Vector3(-y*0.03f, -x*0.05f, 0.0f);
		
		if(mloop.DebugInfo.CharaMove != 1)
		{
			mg_calc.mgVu0AddVector(out ctrl_vec, ctrl_vec, tmpvec);
			ctrl_vec.x = mg_calc.mgAngleLimit(ctrl_vec.x);
			ctrl_vec.y = mg_calc.mgAngleLimit(ctrl_vec.y);
			ctrl_vec.z = mg_calc.mgAngleLimit(ctrl_vec.z);

			// プレイヤーキャラのモデルが反転する不具合を修正
			if( ctrl_vec.x <= -0.7f) ctrl_vec.x = -0.7f;
			if( ctrl_vec.x >= 0.7f) ctrl_vec.x = 0.7f;

			vec2 = ctrl_vec;
			
			// Bank is smoothed 30% of the way toward x each frame and applied at half strength.
			// From 0 with x = 0.85, slp becomes 0.255 and the roll becomes 0.1275.
			g_pBirdInfo.slp = g_pBirdInfo.slp + (x - g_pBirdInfo.slp) * 0.3f;
			vec2.z = g_pBirdInfo.slp * 0.5f;
		}

		// ボタンの設定
		// Aボタン・・・加速（押している間だけ。）
		// Bボタン・・・旋回
		switch(g_pBirdInfo.spin_stat)
		{
			// A turn starts only on the frame dpd_r goes from up to down, tracked by
			// spin_down_old. It sets an 80-step motion blur. The turn motion plays only below
			// speed 1.2, and state 1 returns to gliding when the motion ends.
			case 0:		/* 旋回ボタンおされていない			*/
				if(dpd_r && !spin_down_old) {
					if(g_pBirdInfo.spd < 1.2f)
						WalkChara.SetMotion("旋回", MTN.NO_LOOP|MTN.NO_INT);
					g_pBirdInfo.blur = 80;
					g_pBirdInfo.spin_stat = 1;
				}
				break;
			case 1:		/* 旋回ボタンおされた後モーション中	*/
				if(WalkChara.CheckMotionEnd()){
					WalkChara.SetMotion("滑空", MTN.PLAY);
					g_pBirdInfo.spin_stat = 0;
				}
				break;
		}
		spin_down_old = dpd_r;

		// ガイドのドラドン判定
		Vector3 GUID_DRD_POS = new Vector3(0, 0, 30);
		bool is_guid_drd = false;
		int guidDrd_sceneCharaID = scene.VillagerMan.GetSceneCharaID(DOG_UNIQUE_ID);
		if( guidDrd_sceneCharaID != -1)
		{
			CCharacter2 chara = scene.GetCharacter(guidDrd_sceneCharaID);
			if( chara) {
				Vector3 guid_pos = chara.GetPosition();
				Vector3 drag_pos = WalkChara.GetPosition();
				if(mg_calc.mgDistVector(guid_pos, drag_pos)<=12.0f*100){
					is_guid_drd = true;
				}
			}
		}
		
		// Boosting sets speed to 4.8, or to 1.6 near the guide character. Otherwise speed above 1
		// decays by a sixth of its excess: 4.8 becomes about 4.17. Speed at or below 1 snaps to
		// 1.05.
		if(dpd_l || dpd_r || g_pBirdInfo.spin_stat!=0)
		{
			// 加速
			if(is_guid_drd) {
				g_pBirdInfo.spd = 1.6f;
			}
			else{
				g_pBirdInfo.spd = 4.8f;
			}
			
			g_pBirdInfo.kira.On();
		}
		else
		{
			// 減速
			if(g_pBirdInfo.spd > 1.0f)
			{
				float f = g_pBirdInfo.spd - 1.0f;
				g_pBirdInfo.spd -= (f / 6.0f);
			}
			else
			{
				g_pBirdInfo.spd = 1.05f;
			}
		}
		// The sparkle is switched off whenever speed is below 1.2, even right after it is switched
		// on.
		if(g_pBirdInfo.spd < 1.2f)
		{
			g_pBirdInfo.kira.Off();
		}

		GUID_DRD_POS.z *= g_pBirdInfo.spd;

		// 最終メモリのセット及びワールド座標を取得
		Matrix4x4 matrix;
		Matrix4x4 matrixz;
		Matrix4x4 matrix2;
		Vector3	 curpos = Vector3.zero;

		if(mloop.DebugInfo.CharaMove != 1)
		{
			// Builds a yaw-times-pitch rotation, turns the step vector with it, and lets
			// BirdColCheck type 0 move the bird along it against map collision.
			mg_calc.mgRotMatrixY(out matrix2, ctrl_vec.y);
			mg_calc.mgRotMatrixX(out matrixz, ctrl_vec.x);
			mg_calc.mgMulMatrix(out matrix, matrix2, matrixz);

			mg_calc.mgApplyMatrixW1(out GUID_DRD_POS, matrix, GUID_DRD_POS);

			curpos = WalkChara.GetPosition();
			Vector3 next_pos = new Vector3();
			BirdColCheck(scene, WalkChara, ref next_pos, GUID_DRD_POS, 0);	// 代わりの当たり判定チェック
			curpos = next_pos;
		}
		else
		{
			Debug.LogWarning("デバッグ操作モード CharaMove: " + mloop.DebugInfo.CharaMove);
		}
		
		// ワールドピクセルフォグの色設定
		Vector3 colorpos = curpos;
		
		float goal_high = LIMMIT_HIGHT_MAX;
		float limmit_high = LIMMIT_HIGHT_MIN;
		if(mloop.DebugInfo.CharaMove != 1)
		{
			if(curpos.y > goal_high) curpos.y = goal_high;
			if(curpos.y < limmit_high) curpos.y = limmit_high;
		}

		Vector3 campos, camref;
		bool loop_cam = false;
		
		campos = camera.GetPos();
		camref = camera.GetRef();
		
		// 端まで到着したか
		float loop_dist_x = BIRD_LOOPDIST_X_BG;
		float loop_dist_z = BIRD_LOOPDIST_Z_BG;
		// Wraparound: for example, x = 86500 becomes -86300. The camera position and look point
		// shift by the same amount so the view does not jump.
		if(curpos.x > loop_dist_x)
		{
			curpos.x -= (loop_dist_x * 2);
			campos.x -= (loop_dist_x * 2);
			camref.x -= (loop_dist_x * 2);
			loop_cam = true;
		}
		if(curpos.x < -loop_dist_x)
		{
			curpos.x += (loop_dist_x * 2);
			campos.x += (loop_dist_x * 2);
			camref.x += (loop_dist_x * 2);
			loop_cam = true;
		}
		
		if(curpos.z > loop_dist_z)
		{
			curpos.z -= (loop_dist_z * 2);
			campos.z -= (loop_dist_z * 2);
			camref.z -= (loop_dist_z * 2);
			loop_cam = true;
		}
		if(curpos.z < -loop_dist_z)
		{
			curpos.z += (loop_dist_z * 2);
			campos.z += (loop_dist_z * 2);
			camref.z += (loop_dist_z * 2);
			loop_cam = true;
		}

		if(loop_cam)
		{
			camera.SetPos(campos);
			camera.SetRef(camref);
		}
		
		// 当たり判定の都合上、実際に描画する鳥の位置はここで
		vec = curpos;
		WalkChara.SetPosition(vec);	/* 次フレームの位置セット	*/
		WalkChara.SetRotation(vec2);


		///////////////////////////////////////////////////////////

		Vector3 ora_target;
		Vector3 bclngvec;
		Vector3 tmp;
		Vector3 trv_vec = new Vector3(0.0f, 0.0f, 1.0f);
		
		{
			float ax,ay,ax2,ay2;

			// カメラの向きをスティックの動きによって変える
			ax = camctrl.unityControl.roth;
			ay = camctrl.unityControl.rotv;

			camctrl.unityControl.Clear();

			if( lock_pad || is_final) {
				ax =0;
				ay =0;
			}

			// The camera offset is limited to ±72° horizontally and ±45° vertically, in radians.
			// Without input it decays by an eighth each frame; for example, 0.8 becomes 0.7.
			ax2=72.0f*PI/180.0f;
			ay2=45.0f*PI/180.0f;
			
			if(ax!=0) {
				fly_info.crot.x +=ax *0.1f;
				if(fly_info.crot.x> ax2)	   fly_info.crot.x = ax2;
				if(fly_info.crot.x<-ax2)	   fly_info.crot.x =-ax2;
			}
			else{
				fly_info.crot.x-= fly_info.crot.x/8.0f;
			}
			if(ay!=0){
				fly_info.crot.y+=ay*0.1f;
				if(fly_info.crot.y> ay2)	   fly_info.crot.y=ay2; 
				if(fly_info.crot.y<-ay2)	   fly_info.crot.y=-ay2;
			}
			else{
				fly_info.crot.y-=(fly_info.crot.y/8.0f);
			}
	
			// The view direction combines the bird's angles with the camera offset. cvec then
			// moves a tenth of the remaining distance toward it each frame, so the camera turns
			// smoothly.
			tmp.x = mg_calc.mgAngleLimit(ctrl_vec.x - fly_info.crot.y);
			tmp.y = mg_calc.mgAngleLimit(ctrl_vec.y + fly_info.crot.x);
			tmp.z = 0.0f;
	
			mg_calc.mgRotMatrixY(out matrix2, tmp.y);
			mg_calc.mgRotMatrixX(out matrixz, tmp.x);
			matrix = matrix2 * matrixz;
			trv_vec = matrix.MultiplyVector(trv_vec);
	
			mg_calc.mgVu0SubVector(out tmp, trv_vec, fly_info.cvec);
			mg_calc.mgVu0Normalize( out tmp, tmp);
			float mov_dist = mg_calc.mgDistVector(trv_vec, fly_info.cvec);
			mg_calc.mgVu0ScaleVector( out tmp, tmp, mov_dist / 10.0f);
			mg_calc.mgVu0AddVector( out fly_info.cvec, fly_info.cvec, tmp);
	
			trv_vec = fly_info.cvec;
		}


		// カメラのディレイを考慮した注視点
		if( dpd_l && g_pBirdInfo.spd==5.0f) {
			g_pBirdInfo.cmr_delay = -80;
		}
		
		// cmr_delay shrinks by dividing by 1.05 while dpd_l is held, otherwise by 1.08. For
		// example, -80 becomes about -76.19 or -74.07. cmr_delay2 trails it, closing a little of
		// the gap each frame.
		if(Conversion.fabs(g_pBirdInfo.cmr_delay) > 0.001f)
		{
			if(dpd_l) {
				g_pBirdInfo.cmr_delay /= 1.05f;
			} else {
				g_pBirdInfo.cmr_delay /= 1.08f;
			}
		}
		float sft = g_pBirdInfo.cmr_delay2 - g_pBirdInfo.cmr_delay;
		if(Conversion.fabs(sft) > 0.001f)
		{
			sft /= 1.02f;
		}
		g_pBirdInfo.cmr_delay2 = g_pBirdInfo.cmr_delay + sft;

		curpos = vec;
		Vector3 temp;

		// The reference point is moved from the bird by -cmr_delay2 units along the direction from
		// the clamped-free position to the previous reference point. A negative delay therefore
		// makes it lag behind.
		mg_calc.mgVu0SubVector(out temp, g_pBirdInfo.cpos, colorpos);
		mg_calc.mgVu0Normalize(out temp, temp);
		mg_calc.mgVu0ScaleVector(out temp, temp, -g_pBirdInfo.cmr_delay2);
		mg_calc.mgVu0AddVector(out curpos, curpos, temp);
		g_pBirdInfo.cpos = curpos;

		// The camera looks one direction step ahead of the reference point and sits 180 units
		// behind it.
		mg_calc.mgVu0AddVector(out ora_target, curpos, trv_vec);
		camera.SetRef(ora_target);
		
		mg_calc.mgVu0Normalize(out bclngvec, trv_vec);
		mg_calc.mgVu0ScaleVector(out bclngvec, bclngvec, -180.0f);
		mg_calc.mgVu0AddVector(out bclngvec, curpos, bclngvec);
		camera.SetPos(bclngvec);

		// The look-point change in bird-local space is handed to the sparkle so its particles
		// follow the camera.
		pFrm.GetInverseMatrix(out inv_matrix);
		Vector3 npos = camera.GetRef();
		npos = inv_matrix.MultiplyPoint(npos);
		Vector3 add_pos;
		mg_calc.mgVu0SubVector(out add_pos, npos, cpos);

		g_pBirdInfo.kira.AddPos(add_pos);
		// Blur falls by 4 each frame, so 80 reaches zero in 20 frames. At zero it is explicitly
		// switched off.
		if(g_pBirdInfo.blur > 0)
		{
			mloop.GetMainScene().MotionBlur(g_pBirdInfo.blur);
			g_pBirdInfo.blur -= 4;
			if(g_pBirdInfo.blur <= 0)
			{
				g_pBirdInfo.blur = 0;
				mloop.GetMainScene().MotionBlur(g_pBirdInfo.blur);
			}
		}
		
		Matrix4x4 mat;

		mat = new Matrix4x4();
		// Both transform-effect characters copy the bird's root transform so the effect stays
		// attached while flying.
		if(WalkChara) WalkChara.GetTopFrame().GetTransMatrix(out mat);

		for(int num=0; num<2; num++)
		{
			CCharacter2 EffChara = scene.GetCharacter(BIRD_INOUT_EFF(num));
			if(EffChara)
			{
				EffChara.GetFrame().SetTransMatrix(mat);
			}
			
			dq_mainchara.SyncChara3DData(WalkChara, EffChara);
		}


		// Updates the cached mark position, rotation and flags. BirdLiftOnMark reads them to draw
		// the cursor.
		pbird_enable_flag = search_bird_function_markpos( ref pbird_searchMarkPos, ref pbird_searchMarkRot, scene, WalkChara, camera, out pbird_mark_flag);
		
		CFuncPoint pFp = search_bird_function(WalkChara, camera, pbird_searchMarkPos);

		// この判定により下の行為を有効化・無効化する
		bool is_active = true;
		// Landing needs landable ground under the mark and a bird function within 5000 units of
		// it. It is also refused while commands are prohibited or a menu is open.
		if(pbird_enable_flag == 0 || !pFp)
		{
			is_active = false;
		}

		// 突入シーケンスフラグを見て無効に
		if(0 < dq_main.IsGetProhibitCmdFrame() || dq_main.IsMenuMode( 1))
		{
			is_active = false;
		}

		if(is_active)
		{
			FieldGUIManager.Get().SetEnableLandingButton(true);

			// Landing starts at jump_prog 1. BirdJumpInit opens the yes/no window and BirdJumpLoop
			// reads the answer on later frames.
			if(dpd_ctrl)
			{
				bird_jump_chara = null;
				
				fly_info.jump_prog = 1;
				BirdJumpInit(scene, pFp);
			}
		}
		else
		{
			FieldGUIManager.Get().SetEnableLandingButton(false);
			FieldGUIManager.Get().SetEnableShinchoShadowButton(false);
		}
		
		// シンチャのいる空間のときは解除ができるようにしておく
		int shinchaCharaUnique = npcload.GetVillagerUniqueID(64);
		if(shinchaCharaUnique == 1502)
		{
			CCharacter2 meChara = scene.GetCharacter(64);
			if(meChara)
			{
				meChara.SetFadeFlag(true);
				meChara.SetDistClipFlag(true);
				meChara.SetFarDist(24000.0f);
			}
			
			float cdist = dq_move.dqDistVector(meChara, WalkChara);
			if(0 <= cdist && cdist < 3500)
			{
				bird_jump_chara = meChara;
				BirdJumpInit(scene, null);
				scene.FadeOut(30, 0.0f, 0.0f, 0.0f, true);
				
				dq_mes.EndYesNoMessage();
				
				// Setting BIRD_JUMP_OUT directly skips the yes/no stage. in_out 1 plays the
				// frame-out motion during the 30-frame fade.
				fly_info.jump_prog = BIRD_JUMP_OUT;
				fly_info.in_out = 1;
				
				bird_jump_chara = null;
				Conversion.strcpy(out bird_funcname, "bird_map_x05");
				bird_func_pos = Vector3.zero;
			}
		}
		
		StepAirEffect(g_pBirdInfo.spd);
		return 0;
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void BirdJumpInit(dqCScene scene, CFuncPoint pFp)
	{
		if(!scene) return;
		
		// Clears any motion blur left from a turn before the window opens.
		scene.MotionBlur(0);

		if(pFp)
		{
			ShinchoLandingMsgWindow.Open();

			String title = string.Empty;

			if(pFp)
			{
				GetBirdJumpName(title, pFp.name);
			}
		}
		
		// Set while the landing window is up. BirdJumpLoop clears it once an answer arrives.
		dq_main.GetMainDrawInfo().SetBit( (int)DQ_INFO.BIT.MYSHADOW, true);

		if(pFp)
		{
			SetBirdRelation(pFp.name);
			int name_len = pFp.name.Length;
			// A name whose second-to-last character is '_' is treated as a child point, and the
			// search uses the name without its last two characters. For example, "abc_2" becomes
			// "abc". The target becomes whatever that search returns.
			if(0 < name_len && pFp.name[name_len - 2] == '_')
			{
				String parent_name = string.Empty;
				Conversion.strncpy(out parent_name, pFp.name, name_len - 2);
				pFp = field_sub.search_ship_function(parent_name);
			}
		}
		
		bird_jump_pFp = pFp;
		// This always leaves bird_jump_chara null when it returns.
		bird_jump_chara = null;
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static int BirdJumpLoop(dqCScene scene)
	{
		// Returns 1 when no landing is active or the player answered NO, 0 while waiting for an
		// answer, 3 while fading out, and 2 once the fade has finished.
		if(fly_info.jump_prog < 1) {
			return 1;
		}
		else if(fly_info.jump_prog == 1) {
			SHINCHO_LANDING_MSG_CURSOR menu_ret = (SHINCHO_LANDING_MSG_CURSOR)ShinchoLandingMsgWindow.GetInputResult();
			
			// Any answer closes the window, clears the shadow bit and prohibits commands for 2
			// frames.
			if(menu_ret != SHINCHO_LANDING_MSG_CURSOR.NONE)
			{
				dq_main.GetMainDrawInfo().SetBit( (int)DQ_INFO.BIT.MYSHADOW, false);
				dq_main.SetProhibitCmdOpen(2);
				ShinchoLandingMsgWindow.Close();
			}
			
			// YES records the destination, moves to the fade stage, plays frame-out, pauses the
			// main logic and villager scripts, and fades to black over 30 frames.
			if(menu_ret == SHINCHO_LANDING_MSG_CURSOR.YES) {
				if(bird_jump_chara)
				{
					Conversion.strcpy(out bird_funcname, "bird_map_x05");
					bird_func_pos = Vector3.zero;
				}
				else
				{
					Conversion.strcpy(out bird_funcname, bird_jump_pFp.name);
					bird_func_pos = bird_jump_pFp.GetPosition();
				}
				fly_info.jump_prog = BIRD_JUMP_OUT;
				fly_info.in_out = 1;

				dq_main.PauseMainFunc(scene);
				npcload.SetVillScriptPause(true);
				
				CScenario scenario = dq_main.SaveData.Scenario;
				// Matches destinations whose first 12 characters are "bird_map_s16". These preset
				// BGM 41, and cancel the pending BGM load when chapter 16 is at 3.
				if(Conversion.strncmp("bird_map_s16", bird_funcname, 12) == 0)
				{
					if(0 < scenario.GetProgress() && scenario.GetChapter(16) == 3)
					{
						scene.BgmLoadCancel();
					}
					scene.PresetSoundBgmNoID(41);
				}
				
				scene.FadeOut(30, 0.0f, 0.0f, 0.0f, true);
			}
			// NO resumes field-block loading and villagers, and ends the landing so bird control
			// continues.
			if(menu_ret == SHINCHO_LANDING_MSG_CURSOR.NO) {
				dq_fieldmap.PauseLoadFieldBlock(false);

				dq_main.NPCVillager_RecoverStatus();
				fly_info.jump_prog=0;
				return 1;
			}
		}
		else if(fly_info.jump_prog==BIRD_JUMP_OUT) {
			// Keeps the frame-out effect advancing during the fade. jump_prog resets once the fade
			// completes.
			BridInOutEvent(scene);

			if(scene.FadeCheck())
			{
				fly_info.jump_prog=0;
				return 2;
			}
			else
			{
				return 3;
			}
		}
		
		return 0;
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void search_bird_position(CCharacter2 chara, CCamera camera, ref Vector3 g_pos)
	{
		if(!chara || !camera)
		{
			return;
		}

		Vector3 cpos = chara.GetPosition();
		Vector3 crot = chara.GetRotation();
		
		Vector3 camrot, campos;
		Vector3 temp = Vector3.zero;
		Vector3 gpos1, gpos2;

		campos = camera.GetPos();
		temp.y = camera.GetAngleY();

		// Two points SEARCH_FUNCDIST_BASE away from the bird: one along its yaw, and one along the
		// camera yaw plus π. The result lies 20% of the way from the camera-based point toward the
		// bird-based point.
		camrot = dq_ctrl.GetRotVector(crot.y, SEARCH_FUNCDIST_BASE);
		mg_calc.mgVu0AddVector(out gpos1, cpos, camrot);
		
		campos = dq_ctrl.GetRotVector(mg_calc.mgAngleLimit(PI + temp.y), SEARCH_FUNCDIST_BASE);
		mg_calc.mgVu0AddVector(out gpos2, cpos, campos);

		g_pos = Vector3.Lerp(gpos2, gpos1, 0.2f);
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void BirdManualDraw()
	{
		if(!IsBird_2())	return;
		if(!fly_info.m_cursor)	return;
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	/*	鳥モード時の逃げるカーソルの描画														*/
	/*---------------------------------------------------------------------*/
	public static void BirdLiftOnMark(dqCScene scene)
	{
		// No cursor is drawn when the controlled character's Unity object is inactive, or once the
		// fade-out stage (jump_prog ≥ 10) is reached.
		if(!IsBird_2())			return;
		if(!fly_info.m_cursor)	return;

		CCharacter2 Chara = scene.GetControlChara();
		if(Chara != null)
		{
			UnityCharacter unityChara = Chara.unityCharacter;
			if(unityChara != null && unityChara.IsActive() == false)
			{
				return;
			}
		}

		CCamera camera = scene.GetActiveCamera();
		CCharacter2 chara = scene.GetControlChara();
		CPadControl pad = mloop.GetMainPadCtrl();
		if(!camera || !chara || !pad)	return;
		
		float x, y;
		dq_ctrl_ext.GetCtrlInputVolume(out x, out y, false);
		
		if(BIRD_JUMP_OUT <= fly_info.jump_prog)
			return;
		
		//=========================================
		// カーソル
		CCharacter mark = fly_info.m_cursor;
		mgCFrame frame = mark.GetFrame();
		mgCFrame pFrm = null;
		mgCFrame pFrmn = null;
		// The "OK" and "NO" sub-frames are toggled so that exactly one shows, according to whether
		// a landing target is available.
		if(frame)
		{
			pFrm = frame.SearchFrame("OK");
			pFrmn = frame.SearchFrame("NO");
		}
		
		int enable = 1;
		CFuncPoint pFp = search_bird_function(chara, camera, pbird_searchMarkPos);
		if(!pFp) enable = 0;
		int pmrk = pbird_enable_flag;
		if(pmrk == 0) enable = 0;
		
		// When the mark is too close in height to the bird, nothing is drawn even though the
		// target state was computed.
		if(!pbird_mark_flag) return;

		if(enable != 0)
		{
			if(pFrm) pFrm.SetDrawAttr(1);
			if(pFrmn) pFrmn.SetDrawAttr(0);
		}
		else
		{
			if(pFrm) pFrm.SetDrawAttr( 0);
			if(pFrmn) pFrmn.SetDrawAttr( 1);
		}
		
		Vector3 curpos = pbird_searchMarkPos;
		Vector3 curh = pbird_searchMarkRot;
		
		mark.SetPosition(curpos);
		mark.SetRotation(curh);
		mark.DrawStep(1);
		mark.DrawDirect();
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static CFuncPoint search_bird_function(CCharacter2 chara, CCamera pCam, Vector3 search_pos)
	{
		if(!chara) return null;
		CFuncPoint pEndFp;

		// Returns the nearest bird-type function point within SEARCH_FUNCDIST_CIRCLE of
		// search_pos, or null.
		bool rst_mgr = field_sub.search_ship_function(search_pos, out pEndFp, SEARCH_FUNCDIST_CIRCLE, SEA_FC.SEA_FC_BIRD);
		if(rst_mgr) return pEndFp;

		return null;
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	/*	検索して見つかっているなら													*/
	/*---------------------------------------------------------------------*/
	public static int search_bird_function_markpos(ref Vector3 mrk_pos, ref Vector3 currot,
		dqCScene scene, CCharacter2 chara, CCamera pCam, out bool mark_on)
	{
		UNITY_COL_FLAG hit_col = UNITY_COL_FLAG.Map;
		Vector3 search_pos = Vector3.zero;
		Vector3 cpos = chara.GetPosition();
		Vector3 crot = chara.GetRotation();
		// The probe point comes from search_bird_position and is then dropped to y = -400 for the
		// ray.
		search_bird_position(chara, pCam, ref search_pos);
		
		mg_calc.mgZeroVector(out currot);
		currot.y = crot.y;
		
		int rt = 0;
		
		Vector3 cent;
		mg_calc.mgVu0AddVector(out cent, cpos, search_pos);
		mg_calc.mgVu0ScaleVector(out cent, cent, 0.5f);
		
		search_pos.y = -400.0f;
		RaycastHit hit;
		// On a hit, the mark sits 200 units above the hit point. It returns 1 unless the surface
		// is tagged BIRD_NOTLAND.
		if(move.UnityCheckHit(COL_SELECT.CHARA, hit_col, cpos, search_pos, out hit, true, COLATR_CHARA_PASS.CTRLCHR, false))
		{
			rt=1;
			mrk_pos = Conversion.ToDQ8Pos(hit.point);
			mrk_pos.y += 200.0f;
			
			CollisionAttrData attrData = CollisionAttr.FindData(hit);
			if(attrData.atari == COLATR_CHARA_ATARI.BIRD_NOTLAND)
			{
				rt=0;
			}
		}
		else
		{
			// On a miss, the mark is where the ray crosses y = 0, lifted by 200. For example, a
			// bird at y 4600 and a probe at -400 give t = 0.08, so y = -400 + 0.08 × 5000 = 0.
			mrk_pos = Vector3.Lerp(search_pos, cpos, search_pos.y / (search_pos.y - cpos.y));
			
			mrk_pos.y += 200.0f;
		}

		mark_on = true;
		// Also shown: a result within 600 units of the bird's height hides the cursor.
		if(Conversion.fabs(mrk_pos.y - cpos.y) < 600.0f)
		{
			mark_on = false;
		}

		return rt;
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static BIRD_FC_JUMP IsBirdJumpMapType(String func_name)
	{
		// Classifies by the character at index 5: 'l' as in "bird_land_..." means field, 'm' as in
		// "bird_map_..." means map. The name must be at least 6 characters long.
		if(func_name[5] == 'l') return BIRD_FC_JUMP.BIRD_FC_JUMP_FIELD;
		if(func_name[5] == 'm') return BIRD_FC_JUMP.BIRD_FC_JUMP_MAP;
		
		return BIRD_FC_JUMP.BIRD_FC_JUMP_NONE;
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void GetBirdJumpName(String name, String func_name)
	{
		// フィールドに降り立つとき
		BIRD_FC_JUMP map_type = IsBirdJumpMapType(func_name);
		// For field targets, a lowercase letter at index 10 (the 'x' in "bird_land_x04") means the
		// full name is looked up as a map. The field title is used when that lookup gives no
		// title.
		if(map_type == BIRD_FC_JUMP.BIRD_FC_JUMP_FIELD && !string.IsNullOrEmpty(dq_mapinfo.GetMapTitle((int)MAP_NO.FIELD)))
		{
			if('a' <= func_name[BIRD_JUMP_OUT] && func_name[BIRD_JUMP_OUT] <= 'z')
			{
				String info_name = func_name;
				
				String new_name = dq_mapinfo.GetMapTitle(dq_mapinfo.SearchMapNo(info_name));
				if(!string.IsNullOrEmpty(new_name))
				{
					Conversion.strcpy(out name, new_name);
				}
				else
				{
					Conversion.strcpy(out name, dq_mapinfo.GetMapTitle((int)MAP_NO.FIELD));
				}
			}
			else
			{
				Conversion.strcpy(out name, dq_mapinfo.GetMapTitle((int)MAP_NO.FIELD));
			}
		}
		
		// 街に降り立つとき
		if(map_type == BIRD_FC_JUMP.BIRD_FC_JUMP_MAP)
		{
			// For map targets, the title of the map found by name is used only when it is
			// non-empty.
			int find_no = dq_mapinfo.SearchMapNo(func_name);
			
			if(!string.IsNullOrEmpty(dq_mapinfo.GetMapTitle(find_no)))
			{
				Conversion.strcpy(out name, dq_mapinfo.GetMapTitle(find_no));
			}
		}
	}
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	/*	ロード先のマップ情報を取得する														*/
	/*---------------------------------------------------------------------*/
	public static int GetMapJumpBirdFunction(out String in_name, out Vector3 pos)
	{
		// Returns the destination stored at the YES answer or forced exit. It also resets the
		// controls to the default layout and resets the speed-up button; the result is always 0.
		in_name = bird_funcname;
		pos = bird_func_pos;
		
		FieldGUIManager.Get().SetControlType(FieldControllerType.Default);
		FieldGUIManager.Get()._joyWindow.Pad.ResetSpeedUpButton();

		return 0;
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static int SetAutoToBirdMap(dqCScene scene)
	{
		// On the field, it stores the nearest sky-travel function found in the lighting map and
		// its placed parts. It returns 1 only when one is found.
		if(dq_mapjump.GetNowMapNo() == (int)MAP_NO.FIELD)
		{
			// フィールドのときは無い
			bird_funcname_field_str3 = string.Empty;
			
			CCharacter2 CChara = scene.GetControlChara();
			Vector3 cpos = Vector3.zero;
			if(CChara)
			{
				cpos = CChara.GetPosition();
			}
			CFuncPoint funcPoint = null;
			// Passed by reference through each check_shipfunction call, starting at 4000.
			float tmp = LIMMIT_HIGHT_MIN;
			
			CMap lightingMap = scene.GetLightingMap();
			if(lightingMap)
			{
				field_sub.check_shipfunction(ref funcPoint, ref tmp, cpos, lightingMap.FuncPointMngr, null, 1);
				// 全部の空飛ぶ靴ファンクションを見てみる
				int counter;
				CMapParts[] parts = lightingMap.GetPlacePartsTable(out counter);
				for(int i = 0; i < counter; i++)
				{
					field_sub.check_shipfunction(ref funcPoint, ref tmp, cpos, parts[i].FuncPointMngr, lightingMap, 1);
				}
				if(funcPoint)
				{
					Conversion.strcpy(out bird_funcname_field, funcPoint.name);
					return 1;
				}
			}
		}
		else
		{
			// フィールド以外の街では取得できる
			String map_name = dq_mapinfo.GetMapName(dq_mapjump.GetNowMapNo());
			if(!string.IsNullOrEmpty(map_name))
			{
				String info_name;
				Conversion.strcpy(out info_name, map_name);
				if(info_name[0] == 'm' || info_name[0] == 'c' ||
				   info_name[0] == 't' || info_name[0] == 'd')
				{
					// マップ名退避で情報をクリアする
					info_name = string.Empty;
				}
				
				Conversion.strcpy(out bird_funcname_field_str3, map_name);
			}
			return 1;
		}
		
		return 0;
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static int IsBirdJumpProg()
	{
		return fly_info.jump_prog;
	}
	
	public static bool IsBirdInOut()
	{
		// True for the frame-out stages 1 and 11 and the message stages 100 and 101. False for
		// frame-in and idle.
		return (0 < fly_info.in_out);
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static int BridInOutEvent(dqCScene scene)
	{
		// Returns 1 whenever an effect stage is active. BirdControl_2 uses this to lock input.
		if(fly_info.in_out < 0)
		{
			return 0;
		}
		
		CCharacter2 chara = scene.GetControlChara();
		CCharacter2[] eff_chara = new CCharacter2[2];
		eff_chara[0] = scene.GetCharacter(BIRD_INOUT_EFF(0));
		eff_chara[1] = scene.GetCharacter(BIRD_INOUT_EFF(1));
		
		switch(fly_info.in_out)
		{
			// Stages 0 and 1 start the frame-in or frame-out motion on the bird and both effect
			// characters, activate the effects, and advance to 10 or 11.
			case 0:
			case 1:
				String[] eff_mot = new String[]{"フレームイン", "フレームアウト"};
				String sel_mot = eff_mot[fly_info.in_out];

				chara.SetMotion(sel_mot, MTN.NO_LOOP|MTN.NO_INT);
				for(int num=0; num<2; num++)
				{
					scene.SetActive(SCNID.CHARA, BIRD_INOUT_EFF(num));
					dq_mainchara.SyncChara3DData(chara, eff_chara[num]);
					if(eff_chara[num])
					{
						eff_chara[num].SetDistClipFlag(false);
						eff_chara[num].SetNearDist(-1.0f);
						eff_chara[num].SetMotion(sel_mot, MTN.NO_LOOP|MTN.NO_INT);
					}
				}
				
				fly_info.in_out += BIRD_JUMP_OUT;
			break;
			// When the bird's motion ends, the effects are deactivated. After frame-in (10)
			// flapping resumes, and the stage returns to -1.
			case 10:
			case 11:
				if(chara.CheckMotionEnd() != false)
				{
					for(int num=0; num<2; num++)
					{
						scene.ResetActive(SCNID.CHARA, BIRD_INOUT_EFF(num));
					}
					
					if(fly_info.in_out == BIRD_JUMP_OUT)
						chara.SetMotion("はばたき", MTN.NO_INT);
					
					fly_info.in_out = -1;
				}
				break;
			// Sets bit flag 06 and opens a field-talk window on message 0.
			case 100:
			{
				dq_main.SaveData.SetBitFlag((int)DQ_FLAG.BF._06, true);
				CMessage mes = scene.GetMessage(0);
				if(mes)
				{
					mes.CloseMesWin();
					mes.DrawOkuri = false;
					mes.SetWindowCloseFlg(true);
					mes.SetBuff(mes.lpTextLineTbl);
					mes.SetWindowMode(9);
					mes.SetMesFileBuff(null, 0);
					mes.MakeMesNo = -1;
					mes.MakeMesWin((int)CMessageWindowID.field_talk);
				}
			}
			break;
			// Finishes when A is pressed while the text is being shown, or immediately once the
			// message is no longer talking.
			case 101:
			{
				CMessage mes = scene.GetMessage(0);
				if(mes.State() == CMessage.TEXT_STATE_TALKING)
				{
					if(mloop.GetMainPadCtrl().Btn( (int)PAD_BIT.A_TRG))
					{
						mes.CloseMesWin();
						fly_info.in_out = -1;
					}
				}
				else
				{
					fly_info.in_out = -1;
				}
			}
			break;
		}
		
		return 1;
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void SetBirdRelation(String func_name)
	{
		int rel = 0;
		
		String chk_name;
		int name_len = func_name.Length;
		
		Conversion.strncpy(out chk_name, func_name, 12);
		
		// Stores in short flag 87 the first index 1–8 whose compared string equals func_name, or 0
		// when none does.
		for(int num=1; num<9; num++)
		{
			String func = string.Empty;
			if(Conversion.strcmp(func_name, func) == 0)
			{
				rel = num;
				break;
			}
		}
		
		dq_main.SaveData.SetShortFlag( (int)DQ_FLAG.SF._87, (short)rel);
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void InitAirEffect(CCharacter2 chara, mgCStack st, FileBytePtr buf, int texblock)
	{
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void StepAirEffect(float move)
	{
		return;
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void WorldPlaceShipDraw()
	{
		// The ship is drawn only in bird mode and only while a ship model is held.
		if(!IsBird_2()) return;
		
		if(fly_info.m_place_ship)
		{
			fly_info.m_place_ship.DrawStep(1.0f);
			fly_info.m_place_ship.DrawDirect();
		}
	}

	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void DrawAirEffect()
	{
	}
	
	//---------------------------------------------------------------------
	//---------------------------------------------------------------------
	public static void EndAirEffect()
	{
	}
}
