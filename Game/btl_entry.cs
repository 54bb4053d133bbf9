/// <summary>
/// The battle entry of the main loop (dq_main's LM_DQ_PRE_BATTLE / LM_DQ_BATTLE): sets the
/// battle up from the save data and the encounter list (an event battle: its group), plays its battle map's music,
/// loads the battle UI scene over the field and opens the battle's command menu; each turn, once the
/// party's commands are in, runs the round through btl_playdata.MakeDQActionTable, plays its
/// actions' play sequences and then its messages until the round's result decides the battle, then closes the menu, runs the
/// after-battle results, hands the field back through btl_cmn and drops the battle UI.
/// </summary>
public static class btl_entry
{
	/// <summary>
	/// LM_DQ_PRE_BATTLE: the party from the save data, the monsters of the ordered list (a
	/// random battle: the list the encounter tile drew), each group in its own monster group.
	/// Then the battle's command menu opens (DQ_CMD_BATTLE, its first turn).
	/// </summary>
	public static void BattleInit()
	{
		// The battle's music: its battle map's (btl_cmn's, b01 + the map's type + the tile's battle map), whose sound
		// set's BGM loads as a map's does.
		dqCScene scene = mloop.GetMainScene();
		dq_sound.DqSoundLoad(scene, btl_cmn.GetBattleMapNo(), scene.GetNowMapNo());
		CBattleCharaMan man = dq_battle.btlChrMan;
		foreach (BTL_CHARA_INFO info in man.GetCharaInfoPtr()) {
			info.ClearUnitInfo();
		}
		dq_battle.BtlResult.Initialize();
		dq_battle.InitBtlPartyParam(dq_main.SaveData, man);
		dq_battle.UpdateBtlPartyParam(dq_main.SaveData, man, 0);
		// The arena's battle (the battle road) is fought by the monster team the party sent, in the party's place: the
		// team is set up as a team's call sets it, its members on the party's side, the party's members taken out.
		dq_battle.btlMainInfo.btl_mode = dq_battle_cond.btlConditionMan.BattleLoadInMyTeam() ? DQ_BATTLE_MODE.BATTLEROAD : DQ_BATTLE_MODE.NORMAL;
		if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD) {
			btl_monsterteam.InitCallMonsterTeamInfo(dq_battle_cond.btlConditionMan.GetBattleLoadTeamID(), dq_main.SaveData.MonsterTeam, dq_battle_data.btlMonsterTeamInfoEx, dq_battle_data.btlMonsterID);
			btl_monsterteam.BuildMonsterTeamUnitInfoEx(dq_battle_data.btlMonsterTeamInfoEx);
			btl_monsterteam.SetMonsterTeamBattleCharaInfo(man, dq_battle_data.btlMonsterID, dq_battle_data.btlMonsterParam, true);
			btl_monsterteam.SavePlayersInfoToMonsterTeamInfo(man, true);
		}
		// A random battle draws its monsters from the encounter tile, and so does an event battle whose group the event
		// table has not (the arena's: the encounter tile of its rank, as its DecideBtlLoad reads); an ordered one
		// (event, scout, debug) brings its own list.
		ENCOUNT_MONSTER_LIST list = dq_battle.get_encount_list();
		BTL_EVENT_BATTLE_INFO ev = btl_cmn.GetEncountType() == btl_cmn.ENCOUNT_TYPE.EVENT ? dq_battle_data.btlEventInfo.Search(dq_ctrl_ext.GetEventBattleMonsterGroupID()) : null;
		if (btl_cmn.GetEncountType() == btl_cmn.ENCOUNT_TYPE.RANDOM || (btl_cmn.GetEncountType() == btl_cmn.ENCOUNT_TYPE.EVENT && ev == null)) {
			dq_battle.EncountMonsters.set(btl_cmn.GetEncountTileNo(), dq_main.GetActiveScene().GetTime());
			dq_battle.EncountMonsters.executeEncountProcess();
			list = dq_battle.EncountMonsters.getMonsterList();
		}
		// An event battle fights the group its event names (the event battle table's units);
		// the others the list's groups. Units of one kind stand in one monster group.
		var groups = new System.Collections.Generic.List<int[]>();
		if (ev != null) {
			for (int u = 0; u < ev.unit_num && u < BTL_EVENT_BATTLE_INFO.UNIT_MAX; u++) {
				int[] group = groups.Find(gr => gr[0] == ev.unit_id[u]);
				if (group != null) group[1]++; else groups.Add(new[] { ev.unit_id[u], 1 });
			}
		} else {
			for (int g = 0; g < list.groupCount; g++) {
				groups.Add(new[] { dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(list.info[g].monsterID), list.info[g].monsterCount });
			}
		}
		// The only monster stats the code holds are the monster team table's (the enemy row).
		for (int g = 0; g < groups.Count && g < 4; g++) {
			int unit_id = groups[g][0];
			for (int n = 0; n < groups[g][1]; n++) {
				int sub_id = man.GetFreeSubIDForMonster(unit_id, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_NORMAL);
				BTL_CHARA_INFO mons = btl_monsterteam.RegistBattleCharaInfo(man, dq_battle_data.btlMonsterID, dq_battle_data.btlMonsterParam,
					unit_id, man.GetFreeSceneIDForMonster(), GROUP_ID.MONSTER_A + g, n, TEAM_MONS_TYPE_E.TEAM_MONS_TYPE_ENEMY);
				if (mons != null) {
					mons.monster_sub_id = (short)sub_id;
					mons.SetInitialState();
				}
			}
		}

		dq_battle.first_attack = btl_cmn.GetFirstAttack() == FIRST_ATTACK.PLAYER;
		dq_battle.monsterAI.beginBattle(btl_cmn.GetFirstAttack(), 0);
		dq_battle.BtlMess.Initialize(0);
		dq_battle.btlMainInfo.round = 0;
		// The monsters' appearance, in the message window before the first turn's commands.
		dq_battle.BtlMess.RoundInit();
		dq_battle.BtlMess.MakeMsgAppear(btl_cmn.GetFirstAttack(), dq_battle.btlMainInfo.boss_flag);
		dq_battle.BtlMess.StepNext(1);
		appear = true;
		// The round's play: the battle scripts (the camera's from bin/, the actions' from the battle pack), the
		// units' motion info (its default pack, read once: its commands drive each action's control sequence)
		// and the play sequences.
		btl_script2.SecureMemoryBtlScript2(null);
		FileBytePtr pack = (FileBytePtr)BytePtr.Null;
		if (@file.LoadFile2(dq_battle_data.BTL_DATAPACK_FILEPATH, ref pack)) {
			btl_script2.LoadBtlScriptFile2(pack);
		}
		btl_script2.SetupBtlScript2();
		btl_script2.InitBtlSeq(null);
		// What a play's hit shows (BPS_IMPACT): the hit's effect (effect/ts_hit.chr, its model copied for each hit; the
		// load puts it among the background-read files, where BuildHitEffect takes it) and the damage's pop-up.
		dq_battle.btlMainInfo.stack_cmn_eff = new mgCStack();
		dq_battle.btlMainInfo.stack_cmn_eff.SetBuffer(BytePtr.Null, 65536);
		FileBytePtr hit = (FileBytePtr)BytePtr.Null;
		@file.LoadFileBG("effect/ts_hit.chr", ref hit);
		btl_ext_func.BuildHitEffect(scene);
		btl_ext_func.SetBtlHitTexture(pack, dq_battle.btlMainInfo.stack_cmn_eff);
		dq_btleffect.InitDamageScore(dq_battle.btlMainInfo.stack_cmn_eff);
		if (btl_motinfo.btlMotInfoMan == null) {
			FileBytePtr motinfo = (FileBytePtr)BytePtr.Null;
			@file.LoadFileBG(btl_motinfo.GetDefMotInfoPackFilePath(), ref motinfo);
			btl_motinfo.btlMotInfoMan = new CBattleMotionInfoManager();
			btl_motinfo.btlMotInfoMan.Init();
			btl_motinfo.btlMotInfoMan.BuildDefMotInfo();
		}
		dq_battle.btlMainInfo.stack_read = new mgCStack();	// the plays' read buffer (their loads, the play's stacks)
		dq_battle.btlMainInfo.stack_read.SetBuffer(BytePtr.Null, 65536);
		team = dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD;
		if (team) {
			btl_monsterteam.LoadMonsterTeam(dq_battle.btlMainInfo.stack_read, dq_battle_data.btlMonsterID);	// the team's models, built once read
		}
		btl_playseq.btlPlaySeq = new CBtlPlaySeq();
		// The battle's camera, the camera script's follow camera, in the main camera's place until the battle's end; the
		// monsters' models, built a step a frame (BattleMain).
		fieldCamera = scene.GetCamera(CameraID.MAIN);
		CFollowCamera camera = new CFollowCamera();
		scene.AssignCamera(CameraID.MAIN, camera, null);
		camera.ControlOn();
		buildMonster.btlBuildMonster.Load(man, null);
		built = false;
		// The battle UI over the field's (App.LoadGUIScene would drop the field's UI root); its input
		// manager takes the input until the battle's end, and the field's controls are hidden until then (their
		// buttons would answer taps on the battle's), the pad forgetting the press the battle cut short.
		fieldInput = GameInputManager.Get();
		FieldGUIManager.GUIPad.PadEventInit();
		FieldGUIManager.Get().HideRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		UnityEngine.Application.LoadLevelAdditive(App.GUIScene.Battle.ToString());
		commandInit = dq_menu.DQCommandInit(DQ_CMD.DQ_CMD_BATTLE);
	}

	// The command menu's init, run over the first frames of the battle.
	static System.Collections.IEnumerator commandInit;

	/// <summary>
	/// LM_DQ_BATTLE, once a frame: the monsters' models built (a step a frame; then the units' object sequencers and the
	/// monsters' places), the appearance's messages, then the command menu's input
	/// (DQCommandKey) until the party has chosen (a turn's end), then the round and its messages.
	/// True while the battle goes on; when it is decided (MakeDQActionTable has then written the
	/// party back and made the victory or defeat step) a victory's or an escape's results run, then
	/// the battle flag is cleared and false is returned.
	/// </summary>
	public static bool BattleMain()
	{
		dqCScene scene = mloop.GetMainScene();
		if (!built) {
			if (team) {
				if (dq_main.dqReadBGSync()) {
					return true;
				}
				btl_monsterteam.BuildMonsterTeam(scene, dq_battle.btlMainInfo.stack_read, dq_battle_data.btlMonsterID);
				team = false;
			}
			if (dq_battle.btlChrMan.GetAliveMonsters().Count > 0 && !buildMonster.btlBuildMonster.IsDone()) {
				buildMonster.btlBuildMonster.Step(scene, dq_battle.btlMainInfo.stack_read);
				return true;
			}
			built = true;
			// Each unit with a model plays its motions through a battle object sequencer, whose handle is its character;
			// the monsters are put in their places, and the party (the monster team on the battle road) in theirs.
			foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetCharaInfoPtr()) {
				CCharacter2 chr = info.IsEnable() ? scene.GetCharacter(info.scene_id) : null;
				CSceneObjSeq seq = null;
				int no = 0;
				if (chr != null && btl_script2.GetBtlObjSeq(ref seq, ref no)) {
					btl_script2.btlEohMober.Set(no, info.scene_id, chr);
					seq.mEohNo = no;
					info.seq = seq;
				}
			}
			btl_putmons.btlPutMons = new CPutMonster();
			btl_putmons.btlPutMons.Put(scene);
			if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD) {
				btl_monsterteam.PutMT(scene);
			} else {
				// The battle plays over the field: the party's field places are kept for the walk after it.
				for (int i = 0; i < fieldPlaces.Length; i++) {
					CCharacter2 chr = btl_ext_func.GetPartyChara(scene, i);
					fieldPlaces[i] = chr != null ? chr.GetPosition() : UnityEngine.Vector3.zero;
				}
				btl_ext_func.SetPartyCharaStartPosition(scene);
				btl_ext_func.SetActivePlayerAll(scene, true);	// shown at their places (a member's death motion plays only on a shown one)
			}
		}
		// The hits' effects play their motion and go at its end.
		btl_ext_func.DqHitEffect.Step();
		btl_ext_func.DqHitEffect.Draw();
		if (appear) {
			if (PlayMessages()) {
				return true;
			}
			appear = false;
		}
		if (commandInit != null) {
			if (commandInit.MoveNext()) {
				return true;
			}
			commandInit = null;
		}
		if (results != null) {
			return !results.IsExit() || EndBattle();
		}
		if (!messages) {
			if (dq_menu.DQCommandKey() != DQ_CMDLOOP.DQ_CMDLOOP_TURN_END) {
				return true;
			}
			battle_cmd.BtlFinishCommand();	// the round: MakeDQActionTable (the arena's in its battle-load mode)
			dq_battle.btlMainInfo.round++;
			btl_playdata.DQActionTable.Rewind();
			play = true;
			messages = true;
		}
		if (play) {
			if (PlayActions()) {
				return true;
			}
			play = false;
			// The round's messages (MakeEnd left them at their start), unless the round's first hit has started them.
			if (dq_battle.BtlMess.GetMesListNow() == null) dq_battle.BtlMess.StepNext(1);
		}
		if (PlayMessages()) {
			return true;
		}
		messages = false;
		if ((int)dq_battle.BtlResult.GetResultCode() <= 0) {
			// The next turn's commands.
			battle_cmd.DQCommandBattleTurnInit();
			BattleGUIMenu.Get().SetNextTurn();
			BattleGUIMain.Instance.CommandMenuEnd();
			return true;
		}
		dq_menu.DQCommandExit();
		dq_battle.monsterAI.endBattle();
		// The field's music again (its map's sound set), before a victory's or an escape's results (the lists the round's
		// end filled), whose level up's jingle pauses it.
		dq_sound.DqSoundLoad(scene, scene.GetNowMapNo(), btl_cmn.GetBattleMapNo());
		BTL_ROUND_RESULT code = dq_battle.BtlResult.GetResultCode();
		dq_battle.btlMainInfo.battle_result = code;	// the battle's result, as the field and its events read it (btl_ext_func.GetBattleResult)
		if (code == BTL_ROUND_RESULT.WIN || code == BTL_ROUND_RESULT.ESCAPE) {
			results = AfterBattle.Get();
			results.CheckLastMessagePhase();
			results.SetStartBGM(true);
			results.StartMenu();
			return true;
		}
		return EndBattle();
	}

	// The monsters' models are built; the appearance's or the round's messages are playing; the round's actions are playing;
	// the arena's monster team is read, to be built.
	static bool built, appear, messages, play, team;

	// The action playing.
	static VIS_COMMAND_OBJ action;

	/// <summary>
	/// The round's actions, one after another from the action list (battle_cmd.BattleActListSeqStep): each
	/// is the battle's action (btlMainInfo.vis_com_obj) while its play runs: CBtlPlaySeq.Start runs the
	/// battle script's program 100, which starts the actor's control sequence from its motion info
	/// (_BTL_ACTION_PLAY); its commands run once a frame until one ends the action (SetExitTurn). True
	/// until the list is through.
	/// </summary>
	static bool PlayActions()
	{
		dqCScene scene = mloop.GetMainScene();
		CBtlPlaySeq seq = btl_playseq.btlPlaySeq;
		if (action == null || seq.IsExitTurn()) {
			DQ_BTSTEP step = battle_cmd.BattleActListSeqStep(out action);
			dq_battle.btlMainInfo.vis_com_obj = action;
			if (step != DQ_BTSTEP.DQ_BTSTEP_LOOP) {
				action = null;
				return false;
			}
			seq.Start(scene, action);
		}
		btl_script2.btlScript2.Step();
		btl_script2.btlCamera2.Step(scene);
		seq.Run(scene);
		btl_script2.BtlObjSeqStep();
		return true;
	}

	/// <summary>
	/// The appearance's or the round's messages in the message window, one after another as the
	/// play sequences step them (CBtlPlaySeq.MessageLoop: the next once the window is idle); the
	/// last, when it waits for a key, stays until the player has tapped through its window. True until all
	/// have played; their window then closes before the commands (or the results) come.
	/// </summary>
	static bool PlayMessages()
	{
		CBtlMessage mess = dq_battle.BtlMess;
		mess.Step();
		mess.Draw();
		if (mess.IsBusy()) {
			return true;
		}
		bool end = mess.GetPlayState() == CBtlMessage.MESPLAY.END;
		if (!end && !mess.IsLastMessage()) {
			// A window the player has tapped through goes, so the next line opens one anew.
			if (MessageWindowManager.Instance.Controller.IsDrawFinished()) {
				MessageWindowUtility.Close(false);
			}
			mess.StepNext(1);
			return true;
		}
		if (!end && mess.GetMesListNow().wait_cord == BTLMES_WAIT.KEY && MessageWindowManager.IsOpened() && !MessageWindowManager.Instance.Controller.IsDrawFinished()) {
			return true;
		}
		mess.RoundEnd(true);
		MessageWindowUtility.Close(false);
		return false;
	}

	// The after-battle results running, until they exit.
	static AfterBattle results;

	// The field's main camera, which the battle's replaces while it stands.
	static CCameraControl fieldCamera;

	// The party's places on the field (in the party's order), which its battle places replace while the battle stands.
	static UnityEngine.Vector3[] fieldPlaces = new UnityEngine.Vector3[4];

	// The field's input manager, which the battle UI's replaces while it stands.
	static GameInputManager fieldInput;

	// The battle flag is cleared, the battle UI goes and the field comes back, with its input manager and event.
	static bool EndBattle()
	{
		results = null;
		// The plays' state goes with the battle: their temporary objects, the battle scripts and their sequencers.
		dqCScene scene = mloop.GetMainScene();
		btl_playseq.btlPlaySeq.Exit(scene);
		btl_script2.ExitBtlObjSeq();
		btl_script2.ExitBtlScript2();
		if (dq_battle.btlMainInfo.btl_mode == DQ_BATTLE_MODE.BATTLEROAD) {
			btl_monsterteam.DeleteMonsterTeam(scene, dq_battle.btlChrMan);	// the arena's team: its members' state into the save, its models gone
		}
		// The monsters' models and the battle's camera go; of the party (all shown by the plays) the field shows its
		// leader, as its load does.
		foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetCharaInfoPtr()) {
			if (info.IsEnable() && info.IsSide() == GROUP_ABSID.MONSTER) {
				scene.DeleteChara(info.scene_id);
			}
		}
		buildMonster.btlBuildMonster.DeleteOriginAll();
		// The hits' effects and the damage's pop-up go too.
		foreach (CCharacter2 chr in dq_battle.btlMainInfo.chr_hiteffect) {
			if (chr != null) chr.DeleteChara();
		}
		btl_ext_func.InitBtlHitEffect();
		dq_btleffect.InitDamageScore(null);
		scene.AssignCamera(CameraID.MAIN, fieldCamera, null);
		for (int i = 0; i < fieldPlaces.Length && dq_battle.btlMainInfo.btl_mode != DQ_BATTLE_MODE.BATTLEROAD; i++) {
			CCharacter2 chr = btl_ext_func.GetPartyChara(scene, i);
			if (chr != null) chr.SetPosition(fieldPlaces[i]);
		}
		btl_ext_func.SetActivePlayerAll(scene, false);
		scene.SetActive(SCNID.CHARA, user_param.GetPartyLiveTop());
		// The battle's message windows go too (its appearance bound the first to the message window): the field's
		// menus get fresh ones, as the data load made them.
		dq_battle.BtlMess.GenerateInit();
		dq_battle.BtlMess.AllocWork(null);
		btl_cmn.PreCheckSymbolEncount();
		GameInputManager.inputManager = fieldInput;
		fieldInput.ResetGameInputEvent(fieldInput.settingInputEvent);
		FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
		UICamera.genericEventHandler = fieldInput.gameObject;
		if (BattleGUIMain.Instance != null) {
			UnityEngine.Object.Destroy(BattleGUIMain.Instance.gameObject);
		}
		return false;
	}
}
