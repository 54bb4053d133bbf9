using System.Collections;
using UnityEngine;

/// <summary>
/// The in-game main loop (mloop mode DQLOOP.MAIN) and the holder of the game's save data and of
/// the objects every field module shares: the boot task queue, the hanging bridge, the barrel,
/// thrown objects, weather, the footprint effects.
/// </summary>
public static class dq_main
{
	//------------------------------------------------------------------
	// セーブデータ
	public static CDqSaveData		SaveData = new CDqSaveData();
	public static CDqSaveData		PrvSaveData = new CDqSaveData();	// 直前のセーブデータ（比較用）
	public static CSystemSaveData	SystemSaveData = new CSystemSaveData();

	//------------------------------------------------------------------
	// ループ制御
	public static LM		MainLoopMode = LM.LM_WALK;
	public static bool		ExitDQMainLoop;			// trueでタイトルへ
	public static short		LastTalkNPCID = -1;
	private static InitLoopArg	JumpArg;	// the map a jump goes to (the main mode's next start)
	public static int		DarkWolfenFlag;
	public static short		dbg_field_jump_oldmapno = -1;

	private static CM		MainCtrlMode = CM.CM_PAD;
	private static bool		CmdOffFlag;
	private static int		ProhibitCmdFrame;
	private static int		ProhibitCmdOpen;
	private static int		DisableTimeStepCnt;
	private static bool		CheckReadTimingFlag;
	private static int		LoadingThreadTime;
	private static bool		LoadingThreadDisplay;
	private static bool		Paused;
	private static eDQ_STRM_TIMING_MODE	StrmTimingMode;

	//------------------------------------------------------------------
	// 共有オブジェクト
	public static CMainBootTask			EvBoot = new CMainBootTask();
	public static CBridge				h_bridge = new CBridge();
	public static CTaru					g_taru_obj = new CTaru();
	public static CThrowObjMan			DqTrowObjMan = new CThrowObjMan();
	public static CRainMod				RainEffect = new CRainMod();
	public static CSnow					SnowEffect = new CSnow();
	public static CMoveRecorder			MoveRecorder = new CMoveRecorder();
	public static CNPCPartyTask[]		NpcTask = { new CNPCPartyTask() };
	public static CWindowManager		ScnMesWinManager = new CWindowManager();
	public static CameraParam			default_cam_param = new CameraParam();

	private static MAIN_DRAW_INFO		MainDrawInfo = new MAIN_DRAW_INFO();
	private static CEffectScriptMan		DqFootEffect = new CEffectScriptMan();
	private static mgCStack[]			SndTempStack = { new mgCStack(), new mgCStack() };
	private static MAINCHECK_BOOTTASK	NowBootTask = new MAINCHECK_BOOTTASK();
	private static IEnumerator			MenuInit;
	private static Vector3				EncLastPos;
	private static bool					EncLastPosSet;

	/// <summary>
	/// Once per boot (mloop.MainLoop_Start): clears the shared state the first mode relies on.
	/// </summary>
	public static void init_dq_main()
	{
		MainLoopMode = LM.LM_WALK;
		MainCtrlMode = CM.CM_PAD;
		ExitDQMainLoop = false;
		LastTalkNPCID = -1;
		DarkWolfenFlag = 0;
		CmdOffFlag = false;
		ProhibitCmdFrame = 0;
		ProhibitCmdOpen = 0;
		DisableTimeStepCnt = 0;
		EvBoot.Initialize();
		DqTrowObjMan.Initialize();
		MoveRecorder.Initialize();
		MainDrawInfo.MainOffBit = 0;
		place_mons.InitPlaceMonster();
	}

	//==================================================================
	//	mloop: DQLOOP.MAIN
	//==================================================================

	/// <summary>
	/// Sets the scene up from the mode argument (map, time, start event) and the field control.
	/// </summary>
	public static IEnumerator dqMainInit(InitLoopArg arg)
	{
		dqCScene scene = GetActiveScene();

		ExitDQMainLoop = false;
		MainLoopMode = LM.LM_WALK;
		MainCtrlMode = CM.CM_PAD;
		CmdOffFlag = false;
		Paused = false;
		EvBoot.Initialize();
		DqTrowObjMan.Initialize();
		MoveRecorder.Initialize();

		// The map table as this start reads it (its entries open their RULA destinations unless it is a new game or a load).
		dq_mapinfo.dqLoadMapName(new BytePtr(new byte[65536]), scene.GetStack(1), 0);
		scene.SetNowMapNo(arg.MapNo);
		dq_mapjump.SetMainMapNo(arg.MapNo);
		scene.SetTime(arg.EnvTime);
		App.unityMain.Init();	// as the title starts it (its exit ended it)
		IEnumerator map_load = scene.LoadMap(arg.MapNo);
		while (map_load.MoveNext()) {
			yield return null;
		}
		// The field monsters placed on the map (the placement table; their characters in the extra slots).
		place_mons.LoadPlaceMonsterInfo(scene.GetReadBufferEasy(), new mgCStack[] { scene.GetStack(1), scene.GetStack(1) }, 0, dq_scene.SCN_EXT_CHARA_TOP);
		// The sound: its tables and the system sounds, the scene's BGM stream and the ME stream (as the
		// title makes its own).
		dq_sound.LoadSndFileInfo(new byte[65536], scene.GetStack(1));	// its own read buffer
		dq_sound.InitAllSound();
		CStrmManager strm = mloop.GetStrmManager();
		if (scene.GetActiveBGMStream().GetHandle() < 0) {	// a map jump keeps them: the map's sound load fades its BGM out
			strm.Initialize();
			scene.InitStreamBGM(new BytePtr(new byte[1024]), 1024);
			scene.CreateStreamBGM();
			strm.AssignStrmDat(eSTRMHDL_ID.STRM_HDL_ID_BGM, scene.GetSceneStreamInfo(0));
			strm.AllocStrmBuff(eSTRMHDL_ID.STRM_HDL_ID_ME, new BytePtr(new byte[1024]), 1024);
			strm.CreateStrm(eSTRMHDL_ID.STRM_HDL_ID_ME, 2);
		}
		ScriptFunc.InitPartyTalk();
		ScriptFunc.InitPartyTalkEnable();
		dq_ctrl.dqMainControlInit(scene);
		scene.GetActiveCamera().SetFov(App.cameraManager.GetUnityCamera(CameraID.MAIN).fieldOfView);	// the field camera's view angle is the scene camera's (the menus' draws set the projection from it)
		dq_ctrl.main_ctrl_info.Initialize();
		default_cam_param.CopyFrom(scene.GetCamera(CameraID.MAIN).GetParam());	// the field camera's, which the ship's end puts back
		DqFootEffect.Initialize(scene.GetStack(1), -1, -1, scene);
		dq_battle.EncountMonsters.initEncountStep();
		EncLastPosSet = false;
		// The party: a character in each of the slots 0..3 (the control character among them),
		// built from the main characters' pack.
		for (int i = 0; i < 4; i++) {
			if (!scene.GetCharacter(i)) {
				CCharacter2 member = new CCharacter2();
				member.Initialize(true);	// as the coffins' are made (a member without a model still has its tables)
				scene.AssignChara(i, member, "mainchara" + i);
			}
		}
		IEnumerator load = dq_mainchara.LoadMainChara(scene, scene.GetStack(1));
		while (load.MoveNext()) {
			yield return null;
		}

		// A suspended game resumes where it stopped (inside the building it stopped in), facing as
		// it did, with its music; the suspend is used up.
		if (arg.ResumeFlag) {
			if (arg.InteriorFlag) {
				dq_mapjump.SetSubMapNo(dq_mapinfo.SearchMapNo(arg.InteriorNowMapName));
				guidmap.InteriorPos = arg.InteriorPosition;
			}
			scene.GetControlChara().SetPosition(arg.Position);
			scene.GetControlChara().SetRotation(arg.Rotation);
			scene.PresetSoundBgmNoID(arg.BgmNo);
			SaveData.SuspendData.Initialize();
			SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.SuspendSlot);
		}
		dq_sound.DqSoundLoad(scene, arg.MapNo, scene.GetOldMapNo());	// the map's sound set and BGM

		StartupNGUI.StartupOnGameMain();
		App.mainEvent.InitEvent(scene);
		// The map's event program, and the scene's message windows on the field's message window (the resident UI's).
		FileBytePtr script = (FileBytePtr)default(BytePtr);
		App.mainEvent.SetEventScript(file.LoadFile2(dq_mapjump.GetMapScriptPath(arg.MapName), ref script) ? script.bytes : null);
		if (MessageWindowManager.Instance) {
			scene.AssignMessages(MessageWindowManager.Instance.Controller);
		}
		// The first event of the mode (a new game's opening, a resumed map's entry event) is booted
		// through the task queue like any other.
		if (0 < arg.EventNo) {
			EvBoot.SetBootTask(1, arg.EventNo);
		}
		mloop.PlayTimeCount(true);
		yield break;
	}

	/// <summary>
	/// One frame per run: boot tasks, then the part the loop mode owns (field control, event,
	/// menu, battle), then the step of the scene. Yields null while it goes on and 1 when the mode
	/// ends (back to the title).
	/// </summary>
	public static IEnumerator dqMainLoop()
	{
		dqCScene scene = GetActiveScene();

		while (true)
		{
			if (ExitDQMainLoop) {
				mloop.NextLoop(JumpArg != null ? DQLOOP.MAIN : DQLOOP.TITLE, JumpArg ?? new InitLoopArg());
				JumpArg = null;
				yield return 1;
				yield break;
			}

			dq_mes.StepMessageClip();	// the message windows' scroll, as the title's frame steps it
			if (0 < ProhibitCmdFrame) {
				ProhibitCmdFrame--;
			}
			if (0 < ProhibitCmdOpen) {
				ProhibitCmdOpen--;
			}

			if (!Paused || MainCtrlMode == CM.CM_TAKA)	// the bird's landing pauses the field and goes on to its fade
			{
				// ブートタスク（イベント・関数）
				if (!Paused && MainCtrlMode != CM.CM_EVENT && !IsMenuMode(1)) {
					RunBootTask(scene);
				}

				switch (MainLoopMode)
				{
				case LM.LM_WALK:
				case LM.LM_RIDEOBJ_LOOP:
				case LM.LM_RIDEOBJ_SEQ:
					if (MainCtrlMode == CM.CM_EVENT) {
						int ev_ret = StepEvent(scene);
						// A battle the event asked for (RunDqEventBattle) is picked up here.
						if (btl_cmn.EventEncount()) {
							MainLoopMode = LM.LM_DQ_PRE_BATTLE;
						}
						if (ev_ret == SPT_DEF.RET_GOTO_SHIP) {
							// _GOTO_SHIP: onto the ship at the point it named (the ship's world, the ship built and begun).
							IEnumerator ship = dq_main_mapjump.MapJumpToShipWorld_2(scene, true, null);
							while (ship.MoveNext()) {
								yield return null;
							}
							SetMainCtrlMode(CM.CM_SHIP);
						} else if (ev_ret == SPT_DEF.RET_GOTO_BIRD) {
							// Onto the bird: its data built, the flight begun from this map in the sky's view.
							dq_fieldmap.LoadFieldBlockData(scene, null, FIELD_AREA.BIRD);
							IEnumerator bird = worldview_2.BirdBaseDataBuild(scene, scene.GetStack(1));
							while (bird.MoveNext()) {
								yield return null;
							}
							bird = worldview_2.BirdBegin(scene, scene.GetNowMapNo());
							while (bird.MoveNext()) {
								yield return null;
							}
							SetMainCtrlMode(CM.CM_TAKA);
						}
					} else if (MainCtrlMode == CM.CM_SHIP) {
						// The ship's own control; once its landing's fade is done (1: onto the field, 2: into the
						// map the landing point names) the ship goes and the party walks from the landing point.
						int ship_ret = ship_ctrl2.ShipCtrl_2(scene, mloop.GetMainPadCtrl());
						dq_ctrl.dqMainCtrlCamera(scene, mloop.GetMainPadCtrl());	// the ship's camera (MoveCameraAssist: ShipCameraCtrl)
						if (ship_ret != 0) {
							ship_ctrl2.ShipCtrlEnd_2(scene);
							string land_block;
							if (ship_ret == 2 && ship_ctrl2.GetShipMapjumpMapNo_2(out land_block)) {
								int land_map = dq_mapinfo.SearchMapNo(land_block.Substring(10));
								scene.SetNowMapNo(land_map);
								dq_mapjump.SetMainMapNo(land_map);
								IEnumerator land = scene.LoadMap(land_map);
								while (land.MoveNext()) {
									yield return null;
								}
							}
							dq_fieldmap.InitFieldLoad(true);	// off the sea
							Land(scene, ship_ctrl2.GetShipFuncPosition());
						}
					} else if (MainCtrlMode == CM.CM_TAKA) {
						// The bird's; 1 when it leaves the flight (its landing's fade done): the party walks from the
						// function point it landed at.
						if (worldview_2.BirdControl_2(scene, false) == 1) {
							string bird_func;
							Vector3 bird_pos;
							worldview_2.GetMapJumpBirdFunction(out bird_func, out bird_pos);
							worldview_2.BirdDataDelete(scene);
							worldview_2.BirdInitialize_2();
							scene.ResetActive(SCNID.CHARA, 32);
							dq_fieldmap.InitFieldLoad(true);	// out of the sky
							NPCVillager_RecoverStatus();	// the field its landing paused, and its villagers' scripts
							npcload.SetVillScriptPause(false);
							Land(scene, bird_pos);
						}
					} else {
						// The pad and the small figure (the walk control runs its topo view).
						IEnumerator it = dq_ctrl.dqMainCtrl(scene, mloop.GetMainPadCtrl());
						while (it.MoveNext()) {
							yield return null;
						}
						if (cNaviWin.navi_talk == cNaviWin.Talk.NPC) {
							cNaviWin.TalkVillager(scene);
						} else if (cNaviWin.navi_talk == cNaviWin.Talk.AccompaniedNPC) {
							cNaviWin.TalkAccompaniedNPC(scene);
						} else if (cNaviWin.GetPressNum() < 0 && EvBoot.CountTask() == 0 && mloop.GetMainPadCtrl().Btn((int)PAD_BIT.A_TRG) && dq_menu.IsCheckPartyTalkEnable() && partytalk.CheckPartyTalk(scene) != 0) {
							MainLoopMode = LM.LM_PRE_LOAD_PARTYTALK;	// the talk button with nobody in reach: the party chat
						}
						dq_ctrl.dqMainCtrlCamera(scene, mloop.GetMainPadCtrl());
						// The field monsters: loaded near the hero, stepped; touching one starts its battle.
						place_mons.LoadingPlaceMonster(scene, scene.GetNowMapNo());
						place_mons.StepPlaceMonster(scene);
						ENCOUNT_MONSTER_LIST place_list;
						if (!btl_cmn.IsRunBattle() && MainCtrlMode == CM.CM_PAD && place_mons.CheckPlaceMonsterBattle(scene, out place_list)) {
							btl_cmn.ScoutEncount(place_list);
						}
						// エンカウント
						btl_cmn.DebugEncount();
						if (!btl_cmn.IsRunBattle() && MainCtrlMode == CM.CM_PAD && StepEncount(scene) && btl_cmn.RandomEncount()) {
							dq_battle.EncountMonsters.initEncountStep();
						}
						if (btl_cmn.IsRunBattle()) {
							MainLoopMode = LM.LM_DQ_PRE_BATTLE;
						}
					}
					break;

				case LM.LM_PRE_LOAD_PARTYTALK:
					// The party chat's files read, the party placed around the hero; then its control.
					partytalk.PreLoadPartyTalk(scene);
					IEnumerator ptalk = partytalk.StartPartyTalk(scene);
					while (ptalk.MoveNext()) {
						yield return null;
					}
					partytalk.ReadyPartyTalk = true;
					MainLoopMode = LM.LM_PARTYTALK;
					break;

				case LM.LM_PARTYTALK:
					IEnumerator pctrl = dq_ctrl.dqMainCtrl(scene, mloop.GetMainPadCtrl());
					while (pctrl.MoveNext()) {
						yield return null;
					}
					if (cNaviWin.navi_talk == cNaviWin.Talk.PartyMember) {
						cNaviWin.TalkPartyMember(scene);	// a member's touch in the chat: his line
					}
					if (mloop.GetMainPadCtrl().Btn((int)PAD_BIT.A_TRG) || (FieldMenuCommand.Get() != null && FieldMenuCommand.Get().IsPressed(pad_def.BTN_PTALK_CANCEL))) {	// the talk button again (or the members' touch close) ends it
						partytalk.ReadyPartyTalk = false;
						partytalk.EndPartyTalk(scene);
						MainLoopMode = dq_menu.DQCmdArg.partytalk ? LM.LM_MENU : LM.LM_WALK;	// the top menu's talk goes back to the menu
						GetMainDrawInfo().SetBit(256, dq_menu.DQCmdArg.partytalk);
						dq_menu.DQCmdArg.partytalk = false;
					}
					break;

				case LM.LM_MENU:
				case LM.LM_MENU_EVENT:
				case LM.LM_MENU_OPENWAIT:
				case LM.LM_DQ_CASINO:
					if (MenuInit != null) {
						// The menu's own init runs over as many frames as it takes first.
						if (MenuInit.MoveNext()) {
							break;
						}
						MenuInit = null;
					}
					if (dq_menu.DQCmdArg.partytalk) {	// the top menu's talk: the party chat, under the menu
						GetMainDrawInfo().SetBit(256, false);	// the field's characters step again (the chat's party, its capture)
						MainLoopMode = LM.LM_PRE_LOAD_PARTYTALK;
						break;
					}
					if (dq_menu.DQCommandKey() == DQ_CMDLOOP.DQ_CMDLOOP_END) {
						dq_menu.DQCommandExit();
						TouchGameUtility.fieldMenuOpened = false;
						// A menu ended by the warp (RULA) runs the map's program for it, where the map has one.
						if (dq_menu.DQCmdArg.endact == DQ_CMDENDACT.DQ_CMDENDACT_RULA && ScriptFunc.CheckEventProgram(SPT_DEF.PROG_RULA)) {
							EvBoot.SetBootTask(1, SPT_DEF.PROG_RULA);
						}
						// A menu an event opened hands back to that event (still CM_EVENT).
						MainLoopMode = LM.LM_WALK;
					} else {
						dq_menu.DQCommandDraw();
					}
					break;

				case LM.LM_DQ_PRE_BATTLE:
				case LM.LM_DQ_BATTLE:
				case LM.LM_DQ_BATTLE_DGB:
					// The battle runs while btl_cmn holds it (one round a frame); afterwards the
					// field resumes.
					if (MainLoopMode == LM.LM_DQ_PRE_BATTLE && btl_cmn.IsRunBattle()) {
						btl_entry.BattleInit();
						MainLoopMode = LM.LM_DQ_BATTLE;
					} else if (btl_cmn.IsRunBattle() && btl_entry.BattleMain()) {
						MainLoopMode = LM.LM_DQ_BATTLE;
					} else {
						btl_cmn.PostEncount();
						// A placed monster's battle takes it off the field; one escaped from moves elsewhere.
						if (place_mons.EndPlaceMonsterBattle(scene, btl_ext_func.GetBattleResult() == BTL_ROUND_RESULT.ESCAPE ? (int)EvBtlData.BTL_ESCAPE : (int)EvBtlData.BTL_WIN) == 1) {
							place_mons.ChangeFieldMonsterPlace();
						}
						// A wipeout (not the arena's loss) runs the map's program for it, where the map has one.
						if (btl_ext_func.GetBattleResult() == BTL_ROUND_RESULT.LOSE && !dq_battle_cond.btlConditionMan.IsInBattleLoad() && ScriptFunc.CheckEventProgram(SPT_DEF.PROG_DEAD_ALL)) {
							EvBoot.SetBootTask(1, SPT_DEF.PROG_DEAD_ALL);
						}
						dq_ctrl_ext.InitDqEventBattle();	// an event battle (the arena's) ends with it
						MainLoopMode = LM.LM_WALK;
					}
					break;

				default:
					if (MainCtrlMode == CM.CM_EVENT) {
						StepEvent(scene);
					}
					break;
				}
			}

			if (0 < DisableTimeStepCnt) {
				DisableTimeStepCnt--;
			}
			dq_step.dqMainStep(scene);	// steps the thrown objects too
			dq_draw.dqMainDraw(scene);
			yield return 0;		// the frame's end: the mode's sound step runs, then the loop again
		}
	}

	public static IEnumerator dqMainExit()
	{
		if (IsMenuMode(1)) {
			dq_menu.DQCommandExit();
		}
		mloop.PlayTimeCount(false);
		StartupNGUI.ShutdownOnGameMain();
		IEnumerator unity_exit = App.unityMain.Exit();	// the map and its scene go, as the title's exit
		while (unity_exit.MoveNext()) {
			yield return null;
		}
		EvBoot.Initialize();
		DqTrowObjMan.Initialize();
		if (mloop.GetNextLoopNo() != DQLOOP.MAIN) mloop.GetStrmManager().Finish();	// the BGM and ME streams the init made go (on to the title), as the title's exit lets its own go
		MainLoopMode = LM.LM_WALK;
		MainCtrlMode = CM.CM_PAD;
		ExitDQMainLoop = false;
		yield break;
	}

	/// <summary>
	/// Takes one waiting task: type 1 starts the event main_val, a task with func_exe calls it.
	/// </summary>
	private static void RunBootTask(dqCScene scene)
	{
		if (!EvBoot.PopTask(NowBootTask)) {
			return;
		}
		if (NowBootTask.func_exe != null) {
			MAINBOOT_FUNCARG arg;
			arg.scene = scene;
			NowBootTask.func_exe(arg);
		}
		if (NowBootTask.type == 1) {
			if (NowBootTask.use_eventdata) {
				scene.GetEventData().CopyFrom(NowBootTask.evdata);	// the point that booted it (a chest's treasure name)
			}
			SetMainCtrlMode(CM.CM_EVENT);
			// An event the loaded script does not hold (-1: none run) leaves the control with the pad.
			if (App.mainEvent.RunEvent(NowBootTask.main_val, scene) == -1) {
				SetMainCtrlMode(CM.CM_PAD);
			}
		}
	}

	/// <summary>
	/// The control character's walk since the last frame counts down the encounter of the tile
	/// under it (and the holy water's steps); true when the countdown has run out.
	/// </summary>
	private static bool StepEncount(dqCScene scene)
	{
		CCharacter2 chara = scene.GetControlChara();
		if (!chara) {
			return false;
		}
		Vector3 pos = chara.GetPosition();
		Vector3 move = EncLastPosSet ? pos - EncLastPos : Vector3.zero;
		move.y = 0f;
		EncLastPos = pos;
		EncLastPosSet = true;
		MAIN_CTRL_INFO info = dq_ctrl.main_ctrl_info;
		info.CheckEncTile(scene, pos);
		int chng;
		info.addWalkDistance(move.magnitude, out chng, true);
		CEncountMonsters enc = dq_battle.EncountMonsters;
		return enc.decEncountStep(info.GetEncountTileNo(), (int)info.enc_poly.attr.foot, move.magnitude, enc.EncountTimeBand(scene.GetTime()), info.GetFieldActionStatus());
	}

	/// <summary>
	/// Steps the running event; when it ends, control goes back to the pad. 17..19 leave the game
	/// (title, new game, retry).
	/// </summary>
	private static int StepEvent(dqCScene scene)
	{
		int ret = App.mainEvent.EventLoop();
		if (ret == 0) {
			return ret;
		}
		if (ret == 2) {
			// The event asked for a menu (_GOTO_MENU); the event goes on when it closes.
			OpenMenu(dq_menu.DQCmdArg.callmode, LM.LM_MENU_EVENT);
			return ret;
		}
		SetMainCtrlMode(CM.CM_PAD);
		if (FieldGUIManager.Get() != null) FieldGUIManager.Get().EVM_FIELD_RESTORE_UI();	// back from the event: the field UI its screens left hidden (a service's talk) shows again
		if (ret == SPT_DEF.RET_TOPO_START) {
			topo_ctrl.InitTopoCtrl(scene);	// the event makes the hero the small figure
			SetMainCtrlMode(CM.CM_TOPO);
		} else if (ret == SPT_DEF.RET_TOPO_END) {
			topo_ctrl.EndTopCtrl(scene);
		}
		if (17 <= ret && ret <= 19) {
			ExitDQMainLoop = true;
		}
		if (ret == SPT_DEF.RET_GOTO_INTERIOR || ret == 7 || ret == 8) {
			// A map jump (_MAP_JUMP, _GOTO_INTERIOR, _GOTO_OUTSIDE): the main mode again on the map the event named, booting its start event.
			JumpArg = new InitLoopArg();
			JumpArg.MapName = App.mainEvent.in_name;
			JumpArg.MapNo = dq_mapinfo.SearchMapNo(JumpArg.MapName);
			JumpArg.EventNo = App.mainEvent.in_start_event;
			JumpArg.EnvTime = scene.GetTime();
			App.mainEvent.in_start_event = -1;
			ExitDQMainLoop = true;
		}
		return ret;
	}

	/// <summary>
	/// The end of a ride (ship, bird): the party (slots 0..3, the hero in control) walks from pos
	/// under the pad, the screen fading back in.
	/// </summary>
	private static void Land(dqCScene scene, Vector3 pos)
	{
		scene.SetControlCharaID(0);
		for (int i = 0; i < 4; i++) {
			scene.SetActive(SCNID.CHARA, i);
		}
		scene.GetControlChara().SetPosition(pos);
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);	// the field's controls the landing hid
		SetMainCtrlMode(CM.CM_PAD);
		scene.FadeIn(30);
	}

	/// <summary>
	/// Opens the command menu in mode cmd; loop is LM_MENU from the field, LM_MENU_EVENT from an
	/// event.
	/// </summary>
	public static void OpenMenu(DQ_CMD cmd, LM loop)
	{
		MainLoopMode = loop;
		MenuInit = dq_menu.DQCommandInit(cmd);
	}

	/// <summary>
	/// The field's command button (ButtonPanelWindow.PressMenuDelegate): the field command menu,
	/// from the walk under the pad only, while no command open is prohibited or loading.
	/// </summary>
	public static void PressFieldMenu()
	{
		if (!IsWalkLoop() || 0 < ProhibitCmdOpen || !dq_menu.IsEnableCmdOpen()) {
			return;
		}
		OpenMenu(DQ_CMD.DQ_CMD_FIELD, LM.LM_MENU);
		if (FieldGUIManager.GUIMenu != null) {
			TouchGameUtility.fieldMenuOpened = true;
			FieldGUIManager.GUIMenu.Open();		// the touch menu's top screen
		}
	}

	//==================================================================
	//	状態
	//==================================================================

	public static dqCScene GetActiveScene()
	{
		return mloop.GetMainScene();
	}

	public static CM GetMainCtrlMode()
	{
		return MainCtrlMode;
	}

	public static void SetMainCtrlMode(CM mode)
	{
		MainCtrlMode = mode;
	}

	/// <summary>
	/// Menu modes. check 0: the menu is open (LM_MENU, LM_MENU_EVENT); 1 also counts the opening
	/// wait and the casino.
	/// </summary>
	public static bool IsMenuMode(int check)
	{
		switch (MainLoopMode) {
		case LM.LM_MENU:
		case LM.LM_MENU_EVENT:
			return true;
		case LM.LM_MENU_OPENWAIT:
		case LM.LM_DQ_CASINO:
			return check != 0;
		}
		return false;
	}

	public static bool IsCheckMenuMode()
	{
		return IsMenuMode(1);
	}

	public static bool IsWalkLoop()
	{
		return MainLoopMode == LM.LM_WALK && MainCtrlMode == CM.CM_PAD;
	}

	/// <summary>
	/// In battle; with pre true the pre-battle load counts as battle too.
	/// </summary>
	public static bool IsBattleMode(bool pre = false)
	{
		switch (MainLoopMode) {
		case LM.LM_DQ_BATTLE:
		case LM.LM_DQ_BATTLE_DGB:
			return true;
		case LM.LM_DQ_PRE_BATTLE:
			return pre;
		}
		return false;
	}

	public static void SetCmdOffFlag(bool flag)
	{
		CmdOffFlag = flag;
	}

	public static bool GetCmdOffFlag()
	{
		return CmdOffFlag;
	}

	public static void SetProhibitCmdFrame(int frame)
	{
		ProhibitCmdFrame = frame;
	}

	public static int IsGetProhibitCmdFrame()
	{
		return ProhibitCmdFrame;
	}

	public static void SetProhibitCmdOpen(int frame)
	{
		ProhibitCmdOpen = frame;
	}

	public static void SetDisableTimeStepCnt(int cnt)
	{
		DisableTimeStepCnt = cnt;
	}

	public static bool IsDisableTimeStep()
	{
		return 0 < DisableTimeStepCnt;
	}

	/// <summary>
	/// Stops the field (pad control and boot tasks; the bird's control goes on to its landing's fade) until the next
	/// mode or NPCVillager_RecoverStatus; the scene still steps.
	/// </summary>
	public static void PauseMainFunc(dqCScene scene)
	{
		Paused = true;
		scene.PauseNPCScript();
	}

	public static MAIN_DRAW_INFO GetMainDrawInfo()
	{
		return MainDrawInfo;
	}

	public static CEffectScriptMan GetDqFootEffect()
	{
		return DqFootEffect;
	}

	/// <summary>
	/// The control character's move record: the walk fills it, the encounter, environment sound
	/// and gangway checks read it (one record, main_ctrl_info's).
	/// </summary>
	public static MoveCheckInfo GetCtrlMoveInfo()
	{
		return dq_ctrl.main_ctrl_info.g_MoveInfo;
	}

	public static CWindowManager GetMainMesWindowMan()
	{
		return ScnMesWinManager;
	}

	public static mgCStack GetSndTempStack(int no)
	{
		return SndTempStack[no];
	}

	/// <summary>
	/// The field of view the map starts with: "normal", or "normal_h" on maps where the horse
	/// (the wagon) comes along.
	/// </summary>
	public static string GetDefaultFovName(dqCScene scene)
	{
		return dq_mapinfo.IsHorseLoad(scene.GetNowMapNo()) ? "normal_h" : "normal";
	}

	//==================================================================
	//	読み込み
	//==================================================================

	/// <summary>
	/// Shows the loading guide after time frames of loading, until EndLoadingThread.
	/// </summary>
	public static void BeginLoadingThread(int time)
	{
		LoadingThreadTime = time;
		LoadingThreadDisplay = true;
		nowload.SetEnableNowLoading(true);
	}

	public static void EndLoadingThread()
	{
		LoadingThreadDisplay = false;
		LoadingThreadTime = 0;
		nowload.SetEnableNowLoading(false);
	}

	public static void CancelLoadThreadDisplay()
	{
		LoadingThreadDisplay = false;
		nowload.SetEnableNowLoading(false);
	}

	/// <summary>
	/// True while background file reads are still running (callers wait on it).
	/// </summary>
	public static bool dqReadBGSync()
	{
		return file.ReadBGSync();
	}

	public static void SetCheckReadTimingFlag(bool flag)
	{
		CheckReadTimingFlag = flag;
	}

	public static void ChangeReadStreamingTiming(dqCScene scene, eDQ_STRM_TIMING_MODE mode)
	{
		StrmTimingMode = mode;
		CheckReadTimingFlag = false;
	}

	/// <summary>
	/// Loads the tables the mode needs from the base data pack into stack.
	/// </summary>
	public static void LoadBaseDataFile2(dqCScene scene, BytePtr read_buff, mgCStack stack, BASEDATA kind)
	{
		dq_mapinfo.dqLoadMapInfo((FileBytePtr)read_buff, stack);
		dq_mapinfo.dqLoadMapName(read_buff, stack, 0);	// the map names: a map is entered by its number
		field_info.LoadWorldBaseInfo((FileBytePtr)read_buff, stack);	// the world areas (the ship's sea, the bird's sky)
		player_grow.LoadPlayerGrowParamData(new BytePtr(new byte[65536]));	// its own work buffer: the tables are read one after another into it
		dq_battle_data.LoadEnemyDataFile(new BytePtr(new byte[65536]));	// the battle's tables (and its message work), likewise
		playerai_data.LoadAIFile(read_buff, stack);	// the party AI's tactics (CPlayerAI2)
		btl_act.LoadActionEffectData(read_buff, null);	// the actions' scripts (btl_actspt), compiled
		itemdata.LoadItemListFile((FileBytePtr)read_buff);
		itemdata.LoadAnalyzeItemString((FileBytePtr)read_buff);
		dq_shop.LoadShopDataFile((FileBytePtr)read_buff, stack);
		dq_renkin.LoadRenkinRecipeInfo((FileBytePtr)read_buff, stack);
		FileBytePtr enc_pack = (FileBytePtr)read_buff;
		if (@file.LoadFile2(dq_battle_data.BTL_DATAPACK_FILEPATH, ref enc_pack)) {
			dq_battle.EncountMonsters.Load(enc_pack);	// the encounter table (TileData_10.bin) of the battle pack
		}
		ScriptFunc.LoadTreasureList((FileBytePtr)read_buff, stack);	// the chests' and pots' contents by their part ids
		if (kind != BASEDATA.TITLE) {
			npcload.InitVillagerSceneData(scene);
		}
	}

	//==================================================================
	//	その他
	//==================================================================

	public static void scRideObjInit()
	{
		ride_obj.RideObjAutoOffInit(GetActiveScene(), false);
	}

	public static void NPCVillager_RecoverStatus()
	{
		Paused = false;
		GetActiveScene().PlayNPCScript();
	}

	/// <summary>
	/// The save data of the ending (com 0: as it is, others: the clear flag of that ending).
	/// </summary>
	public static void EndingSaveSet(int com)
	{
		if (com != 0) {
			SaveData.SetBitFlag(com, true);
		}
	}
}
