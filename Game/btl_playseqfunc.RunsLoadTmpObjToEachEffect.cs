/*
 * Runs the per-frame handlers for battle play sequences. Each handler takes the scene and one
 * sequence record, moves forward through seq.step over repeated calls, and stops itself with
 * seq.End(). The loader goes through these stages: a background file read, an optional sound bank,
 * then building data that depends on seq_id. It passes the buffer address, size, path and sound ID
 * between calls through the shared btl_playseq.btlPlaySeq object. The other handlers wait on
 * motion names and frames to skip staging or cut the camera, run a unit's death in stages, shake a
 * character, fade motion blur, and place temporary objects one after another.
 */
using System;
using UnityEngine;

public static partial class btl_playseqfunc {
	/// <summary>
	/// The stages are: 0 starts the read, 1 waits for it and registers motion info and a sound
	/// bank, 2 waits for the bank, 3 builds the object, and 4 waits for an extra SE load. Locals do
	/// not survive between calls, so everything a later step needs is stored on btlPlaySeq or on p.
	/// The method always returns 0.
	/// </summary>
	public static int BPS_LOAD_TMP_OBJ_RUN(dqCScene scene, BTL_PLAY_SEQ seq) {
		mgCTextureManager textman;
		mgCStack stack = btl_playseq.btlPlaySeq.read_stack;
		mgCStack copy_stack = btl_playseq.btlPlaySeq.copy_stack;
		BTL_TMP_OBJ_INFO p = seq.tmpobj_info;
		BTL_TMP_OBJ_INFO tmp_info;
		FileBytePtr filebuff,copy_filebuff;

		int i,buff_size;
		CCharacter2 chara;
		BG_READ_INFO read_info;
		string path = string.Empty;
		SND_ID sndID;
		BytePtr work;
		bool load_sound_flg = false;

		
		switch(seq.step){
		case 0:
			// Only one background load runs at a time; breaking here leaves step at 0, so the
			// start is retried next frame.
			if(btl_playseq.btlPlaySeq.IsLoading()) break;

			p.loading = BPS_LOAD_STAT.NOWLOAD;
			file.StartReadBG();

			GetLoadFileName(ref path, seq, p);
			// The destination is the end of copy_stack's free region, its address plus its
			// remaining size.
			FileBytePtr ptr = (FileBytePtr)(copy_stack.GetAddress() + copy_stack.GetRemain());
			if (string.IsNullOrEmpty(path)) {
				filebuff = FileBytePtr.Null;
			} else {
				filebuff = file.LoadFileBottomBG(path, ref ptr, out btl_playseq.btlPlaySeq.size);
			}
			// If the name from GetLoadFileName is empty or fails to load, p.path is tried as a
			// fallback.
			if(!filebuff){
				if (string.IsNullOrEmpty(p.path)) {
					filebuff = FileBytePtr.Null;
				} else {
					filebuff = file.LoadFileBottomBG(p.path, ref ptr, out btl_playseq.btlPlaySeq.size);
				}
			}

			if(filebuff){
				btl_playseq.btlPlaySeq.adr = (BytePtr)filebuff;
				btl_playseq.btlPlaySeq.filepath = filebuff.filepath;
			} else{
				// When neither name loads, the slot is reset and the sequence ends at step 0, so
				// no later step runs with an empty adr.
				btl_playseq.btlPlaySeq.InitTmpObj(p);
				seq.End();
				break;
			}
			seq.step++;
			
			break;

		case 1:
			// While this returns true the read is still in progress, and the step repeats next
			// frame.
			if(dq_main.dqReadBGSync()) break;
			// path is a local that starts empty on every call, so the name has to be worked out
			// again here.
			GetLoadFileName(ref path, seq, p);

			if ((read_info = file.GetReadBGFile(path)) != null || (read_info = file.GetReadBGFile(p.path)) != null) {
				switch(seq.seq_id){
				// A motion info file is parsed from adr and registered whole. The sequence ends
				// here, which skips the sound lookup and step 3.
				case BTL_PLAY_SEQ_ID.BPS_LOAD_MOT_INFO:
					BTL_MOTION_INFO mot_info = new BTL_MOTION_INFO();
					BytePtr temp = btl_playseq.btlPlaySeq.adr;
					mot_info.Load(ref temp);
					btl_motinfo.btlMotInfoMan.Set(mot_info);
					p.motinfo_id = mot_info.id;
					btl_playseq.btlPlaySeq.load_motinfo_flg = true;
					BattleDebug.Log(string.Format("btl_playseqfunc : BPS_LOAD_TMP_OBJ_RUN A : LoadFile = {0} \n" , path));
					p.loading = BPS_LOAD_STAT.END;
					seq.End();
					return 0;
				default:
					int size;
					BytePtr mot_ptr;
					// For every other ID, a motinfo.bin packed inside the read file is registered
					// by pointer and size, but only if it is present.
					if ((bool)(mot_ptr = (BytePtr)file.GetPackFile(read_info.adr, "motinfo.bin", out size))) {
						BytePtr file_p = mot_ptr;
						BTL_MOTION_INFO mot_info1 = new BTL_MOTION_INFO();
						mot_info1.Load(ref file_p);
						btl_motinfo.btlMotInfoMan.Set(mot_info1.id, mot_ptr, size);
						p.motinfo_id = mot_info1.id;
						btl_playseq.btlPlaySeq.load_motinfo_flg = true;
					}
					break;
				}
			}

			filebuff = (FileBytePtr)btl_playseq.btlPlaySeq.adr;
			buff_size = btl_playseq.btlPlaySeq.size;
			string sndPath = null;
			// The sound table is keyed on the second segment of the path; for example "a/b/c"
			// gives "b". The path must contain at least one separator.
			string[] pathStrs = btl_playseq.btlPlaySeq.filepath.Split(PathManager.GetRelativePathSeparator(), StringSplitOptions.None);
			sndPath = App.charaAttr.GetTable(pathStrs[1], CharacterAttribute.TYPE.SOUND);
			if (!string.IsNullOrEmpty(sndPath)) {
				dq_sound.SetSndReturnVal(snd_mngr.CreateID(8,
					snd_mngr.GetPortInfo(SND_PORT.SP).GetBankNo(sndPath)));
				load_sound_flg = true;
			}
			
			// With a bank requested, step 2 waits for it; without one, the sequence goes straight
			// to step 3 and snd_id is left as it was.
			if(load_sound_flg){
				//サウンドを読み込む・・・
				seq.step = 2;
			} else {
				seq.step = 3;
				break;
			}
			break;
		
		case 2:
			// The loaded ID is stored on btlPlaySeq.snd_id, and step 3 applies it to the built
			// characters through SetExSoundID.
			if(dq_sound.LoadSoundSync()) break;
			sndID = dq_sound.GetLoadSoundID();
			dq_sound.DeleteLoadSoundThread();
			btl_playseq.btlPlaySeq.snd_id = sndID;
			seq.step = 3;
			break;

		case 3:
			// The buffer is rebuilt from the shared state because filebuff from an earlier call is
			// gone, and its path is put back onto it.
			filebuff = (FileBytePtr)btl_playseq.btlPlaySeq.adr;
			filebuff.filepath = btl_playseq.btlPlaySeq.filepath;
			buff_size = btl_playseq.btlPlaySeq.size;

			switch(seq.seq_id){
			case BTL_PLAY_SEQ_ID.BPS_LOAD_EFFECT:
			case BTL_PLAY_SEQ_ID.BPS_LOAD_MOT_CAM:
			case BTL_PLAY_SEQ_ID.BPS_LOAD_BLUR:
			case BTL_PLAY_SEQ_ID.BPS_LOAD_HEAL_EFF:
			case BTL_PLAY_SEQ_ID.BPS_LOAD_CURSE_BREAK:
			case BTL_PLAY_SEQ_ID.BPS_LOAD_CRITICAL_EFF:
			case BTL_PLAY_SEQ_ID.BPS_LOAD_CAMERA_OBJECT:
				BattleDebug.Log(string.Format("btl_playseqfunc : BPS_LOAD_TMP_OBJ_RUN B : LoadFile = {0} \n" , btl_playseq.btlPlaySeq.filepath));

				copy_filebuff = filebuff;	//複製用バッファにコピー
				textman = mglib.mgGetTextureManager();
				// The name prefix is set before LoadChrFile and cleared with null afterwards, so
				// it brackets this one load.
				textman.TextureNameCat("tmpobj");
				// Each loaded object takes the next texture block. For example, with tex_num 2 it
				// gets TOP_NO+2 and tex_num becomes 3; whatever block already held that number is
				// deleted first.
				p.tex_no = (short)(btl_playseq.BTL_TMP_OBJ_EFF_TEXB_TOP_NO + btl_playseq.btlPlaySeq.tex_num++);
				textman.DeleteBlock(p.tex_no);

				int stack_used = 0;

				// preset_num goes in as the table's capacity of 8 and is passed by ref, so the
				// call can change it before it is copied into sLoadInfo.
				LoadChrInfo.PresetInfo[] preset = mg_memory.NEW_TABLE<LoadChrInfo.PresetInfo>(null, 8);
				int preset_num = 8;
				// The pointer that comes back from the preset scan is the one used as the pack for
				// the character load.
				copy_filebuff = character.chrCreatePresetInfo((BytePtr)copy_filebuff, stack, preset, ref preset_num);

				//バッファをもとにモデルを作成・・・
				chara = mg_memory.NEW<CCharacter2>(stack);
				// The character object, its model and its motions are all allocated from
				// read_stack.
				chara.Initialize(true);
				chara.SetEffectMngr(mloop.GetEffectManager());
				chara.SetSeLoopMan(scene.GetLoopSeMngr());
				btl_cmn.sLoadInfo.Init();
				btl_cmn.sLoadInfo.pack = copy_filebuff;
				btl_cmn.sLoadInfo.pack.filepath = filebuff.filepath;
				btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
				btl_cmn.sLoadInfo.model_stack = stack;
				btl_cmn.sLoadInfo.motion_stack = stack;
				btl_cmn.sLoadInfo.ol_flag = true;
				btl_cmn.sLoadInfo.pPresetInfoTbl = preset;
				btl_cmn.sLoadInfo.PresetInfoNum = preset_num;
				chara.LoadChrFile(btl_cmn.sLoadInfo);

				//シーンに割り当てる・・・
				scene.AssignChara(p.scene_id, chara);
				scene.SetCharaConfig(chara);	//ロードしたときの設定にセットアップ…。
				textman.TextureNameCat(null);

				// Blur objects get EFFECT_REFRECT, motion cameras get CAMERA_PASS and also record
				// the active camera's field of view, and all other IDs get EFFECT.
				switch(seq.seq_id){
				case BTL_PLAY_SEQ_ID.BPS_LOAD_BLUR:
					scene.SetType(SCNID.CHARA, p.scene_id, SCN_TYPE.EFFECT_REFRECT);
					break;
				case BTL_PLAY_SEQ_ID.BPS_LOAD_CAMERA_OBJECT:
					scene.SetType(SCNID.CHARA, p.scene_id, SCN_TYPE.EFFECT);
					break;
				case BTL_PLAY_SEQ_ID.BPS_LOAD_MOT_CAM:
					scene.SetType(SCNID.CHARA, p.scene_id, SCN_TYPE.CAMERA_PASS);
					btl_script2.btlCamera2.SetMotCameraFov(scene.GetActiveCamera().GetFov());
					break;
				default:
					scene.SetType(SCNID.CHARA, p.scene_id, SCN_TYPE.EFFECT);
					break;
				}
				chara = scene.GetCharacter(p.scene_id);
				// The extra sound ID and SE offset are set only when a bank was loaded; the base
				// battle sound ID is set in either case.
				if(chara != null && btl_playseq.btlPlaySeq.snd_id != snd_def.SND_ERROR){
					chara.SetExSoundID(btl_playseq.btlPlaySeq.snd_id);
					chara.SetSeIdOffset(btl_playseq.btlPlaySeq.se_id_offset);
				}
				if(chara != null){
					chara.SetSoundID(dq_battle.btlMainInfo.BasicSndID);
				}

				btl_playseq.btlPlaySeq.eff_num++;

				//複製残像対応
				for(i = 0 ; i < seq.iprm[0] ; i++){
					if((tmp_info = btl_playseq.btlPlaySeq.GetTmpObjInfo()) == null) break;

					stack_used = stack.GetUsed();
					tmp_info.scene_id = btl_playseq.BTL_TMP_OBJ_EFF_TOP_ID + btl_playseq.btlPlaySeq.scn_id_num++;
				
					tmp_info.tex_no = p.tex_no;
					tmp_info.path = p.path;
					tmp_info.type = p.type;
					tmp_info.loading = BPS_LOAD_STAT.END;
					tmp_info.used = true;
					// A copy keeps the blur type when the original is blur and otherwise becomes
					// EFFECT, even if the original was CAMERA_PASS.
					scene.CopyChara(tmp_info.scene_id , p.scene_id , stack);
					if(seq.seq_id == BTL_PLAY_SEQ_ID.BPS_LOAD_BLUR){
						scene.SetType(SCNID.CHARA, tmp_info.scene_id, SCN_TYPE.EFFECT_REFRECT);
					} else{
						scene.SetType(SCNID.CHARA, tmp_info.scene_id, SCN_TYPE.EFFECT);
					}
					chara = scene.GetCharacter(tmp_info.scene_id);
					if(chara != null && btl_playseq.btlPlaySeq.snd_id != snd_def.SND_ERROR){
						chara.SetExSoundID(btl_playseq.btlPlaySeq.snd_id);
						chara.SetSeIdOffset(btl_playseq.btlPlaySeq.se_id_offset);
					}
					
					PlaySeqFuncLog(string.Format("BPS_LOAD_TMP_OBJ_RUN() : ***Used Memory(Copy) : {0} K***\n" , (stack.GetUsed() - stack_used) * 16 / 1024));
					btl_playseq.btlPlaySeq.eff_num++;
				}
				
				break;

			case BTL_PLAY_SEQ_ID.BPS_LOAD_EXT_MOT:
			case BTL_PLAY_SEQ_ID.BPS_LOAD_WEAPON_EXT_MOT:
				// The extra motions are added to the character that already sits at p.scene_id,
				// not to a new one.
				dq_battle.BuildExtMotion(scene, stack, p.scene_id, filebuff, false);
				chara = scene.GetCharacter(p.scene_id);
				if(chara != null && btl_playseq.btlPlaySeq.snd_id != snd_def.SND_ERROR){
					chara.SetExSoundID(btl_playseq.btlPlaySeq.snd_id);
					chara.SetSeIdOffset(btl_playseq.btlPlaySeq.se_id_offset);
				}
				break;
			case BTL_PLAY_SEQ_ID.BPS_LOAD_CAMERA_SCRIPT:
				// The block count is buff_size shifted right by four plus one; for example, 100
				// bytes gives 7. The whole buffer is then copied into the new block.
				work = btl_cmn.Alloc64(((buff_size>>4) + 1), stack);
				Conversion.memcpy(work , (BytePtr)filebuff , buff_size);
				btl_script2.ResetCameraScript(work);
				PlaySeqFuncLog(string.Format("BPS_LOAD_TMP_OBJ_RUN() : **Used Memory : {0} K**\n" , buff_size/1024));
				break;
			case BTL_PLAY_SEQ_ID.BPS_LOAD_EXT_SE:
				// p.scene_id holds -1 until step 4 stores the loaded sound ID in it, and
				// load_sound_flg sends the sequence on to step 4.
				dq_sound.LoadSoundStart(SND_PORT.SP, filebuff,
					dq_main.GetSndTempStack(1), 0, 0);
				p.scene_id = -1;
				load_sound_flg = true;
				break;

			case BTL_PLAY_SEQ_ID.BPS_LOAD_SKIN:
				work = btl_cmn.Alloc64(((buff_size>>4) + 1), stack);
				Conversion.memcpy(work , (BytePtr)filebuff , buff_size);
				// The skin is kept as a copy in p.adr and p.size, together with the file path, for
				// later use.
				p.adr = (FileBytePtr)work;
				p.adr.filepath = filebuff.filepath;
				p.size = buff_size;
				break;
			default:
				break;
			}

			// Only EXT_SE sets the flag here, so it is the only ID that goes from step 3 on to 4.
			if(load_sound_flg){
				seq.step++;
			} else{
				p.loading = BPS_LOAD_STAT.END;
				seq.End();
				break;
			}
			break;

		case 4:
			if (dq_sound.LoadSoundSync()) break;
			if(seq.seq_id == BTL_PLAY_SEQ_ID.BPS_LOAD_EXT_SE){
				sndID = dq_sound.GetLoadSoundID();
				dq_sound.DeleteLoadSoundThread();
				p.scene_id = (int)sndID;
			}
			p.loading = BPS_LOAD_STAT.END;
			seq.End();
			break;
		}

		return 0;
	}

	//スキップ演出を監視。指定のモーションかつフレームカウントが入ってきたら、演出シーケンスを終了する。
	public static int BPS_SKIP_RUN(dqCScene scene, BTL_PLAY_SEQ seq) {
		// Ends at once if the watched character is gone or a motion info file was loaded.
		int scn_id = seq.act_scene_id;
		CCharacter2 chara = scene.GetCharacter(scn_id);
		if(chara == null)
		{
			seq.End();
			return 0;
		}
		if(btl_playseq.btlPlaySeq.load_motinfo_flg) {
			seq.End();
			return 0;
		}

		// Step 0 waits until the current motion is skipend_mot or there is no motion. It returns 1
		// when no skip motion is set, and once it advances it falls into step 1 in the same call.
		if(seq.step == 0) {
			string work3 = chara.GetNowMotionName();
			if(btl_playseq.btlPlaySeq.skipend_mot == null) {
				seq.End();
				return 1;
			}
			if(string.IsNullOrEmpty(work3)) {
				seq.step++;
			} else if(btl_playseq.btlPlaySeq.skipend_mot == work3) {
				seq.step++;
			}
		}
		if(seq.step == 1) {
			string mot_name = chara.GetNowMotionName();
			float frame = chara.GetNowFrameWait();
			// Once the frame count passes skipend_step the turn is exited. If the motion ends or
			// changes before then, the watch simply stops.
			if(btl_playseq.btlPlaySeq.skipend_step < frame)
			{
				btl_playseq.btlPlaySeq.SetExitTurn(scene);
				PlaySeqFuncLog(string.Format("SKIP EXIT TURN {0}\n", scn_id));
				seq.End();
				return 0;
			}
			if(string.IsNullOrEmpty(mot_name)){
				seq.End();
				return 0;
			}
			if(btl_playseq.btlPlaySeq.skipend_mot != mot_name){
				seq.End();
				return 0;
			}
		}
		
		//演出が解除されている場合は、シーケンスを終了する。
		if(btl_playseq.btlPlaySeq.IsExitTurn()){
			seq.End();
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// iprm[0] is the peak strength, iprm[1] the divisor, and iprm[2] the curve: 0 is constant, 1
	/// linear, 2 a quarter sine. For example, with step 10, iprm[1]=20 and iprm[0]=10, curve 1
	/// gives 5 and curve 2 gives sin(π/4)·10, which truncates to 7.
	/// </summary>
	public static int BPS_MOTION_BLUR_RUN(dqCScene scene, BTL_PLAY_SEQ seq){
		float wt = 1.0f;
		switch(seq.iprm[2]){
		case 0: break;
		case 1:
			wt = (float)seq.step / (float)(seq.iprm[1]);
			break;
		case 2:
			wt = (float)seq.step / (float)(seq.iprm[1]);
			wt *= Mathf.PI * 0.5f;
			wt = Conversion.sin(wt);
			break;
		}
		scene.MotionBlur((int)(wt * (float)(seq.iprm[0])));
		
		// step counts down after each frame's blur is applied; when it goes below zero, the blur
		// is cleared and the sequence ends.
		if((seq.step -= 1) < 0)
		{
			scene.MotionBlur(0);
			seq.End();
		}
		return 0;
	}

	/// <summary>
	/// Waits for motion str[0] to start; once its frame passes fprm[0], it moves the camera to the
	/// next cut. If the motion changes first, it ends without a cut.
	/// </summary>
	public static int BPS_NEXT_CUT2_RUN(dqCScene scene, BTL_PLAY_SEQ seq) {
		int scn_id = seq.act_scene_id;
		CCharacter2 chara = scene.GetCharacter(scn_id);
		if(chara == null) {
			seq.End();
			return 1;
		}
		if(seq.step == 0 && seq.str[0] == chara.GetNowMotionName()) {
			seq.step++;
		}
		if(seq.step == 1) {
			if(seq.fprm[0] < chara.GetNowFrameWait()) {
				btl_script2.btlCamera2.NextCut();
				seq.End();
				return 0;
			}
			if(seq.str[0] != chara.GetNowMotionName()) {
				seq.End();
				return 0;
			}
		}
		return 0;
	}

	public static int BPS_DEAD_RUN(dqCScene scene, BTL_PLAY_SEQ seq) {
		// iprm[0] is the dying unit's scene ID; the sequence ends with 1 when the character, its
		// battle info or its action params are missing.
		int scn_id = seq.iprm[0];
		CCharacter2 chara = scene.GetCharacter(scn_id);
		BTL_CHARA_INFO binfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(scn_id) as BTL_CHARA_INFO;
		if(chara == null || binfo == null) {
			seq.End();
			return 1;
		}
		int monster_id = binfo.unit_id;
		// Unit IDs at or above BTL_USER_UNIT_ID are rebased by subtracting it, so
		// BTL_USER_UNIT_ID+5 reads the action params at 5.
		if(monster_id >= btl_chrinfo.BTL_USER_UNIT_ID)
		{ 
			monster_id -= btl_chrinfo.BTL_USER_UNIT_ID;
		}
		BTL_MOTION_PARAM act_param = dq_battle_data.btlActParam.GetBattleActionParam(monster_id);
		CCharacter2 shadow_chara;
		int alive_mons_num;

		if(act_param == null)
		{
			seq.End();
			return 1;
		}
		
		// Step 0 starts the death, steps 1–2 run the camera and quake until the motion ends, and
		// step 3 waits and then hides the unit.
		switch(seq.step){
		case 0:
			//死亡モーションを再生・・・

			//死亡対象の再行動シーケンス中断
			//死亡対象が行動シーケンス中の場合は、
			//中断しておかないとだめぽ・・・
			BTL_PLAY_SEQ[] seq_table = new BTL_PLAY_SEQ[btl_playseq.BTL_PLAY_SEQ_NUM];
			int seq_num = btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_CHARA_MOTION , seq_table , btl_playseq.BTL_PLAY_SEQ_NUM);
			for(int i = 0 ; i < seq_num ; i++)
			{
				if(seq_table[i].iprm[0] == scn_id)
				{
					seq_table[i].End();
				}
			}
			
			btl_ext_func.BattleChangeMotion(scene, scn_id, BTL_MOT_NAME.DEAD, MTN.NO_LOOP | MTN.NO_INT);
			binfo.SetNowBaseMotType(BTLBASE_MOT_TYPE.BTLBASE_MOT_DEAD);

			//影にも反映
			shadow_chara = scene.GetCharacter(189);
			// The shadow at scene 189 follows only monster deaths, copying the dying unit's
			// position and rotation.
			if(binfo.IsSide() == GROUP_ABSID.MONSTER && shadow_chara != null)
			{
				shadow_chara.ResetMotion();
				shadow_chara.SetMotion("死に", MTN.NO_LOOP | MTN.NO_INT);
				scene.SetActive(SCNID.CHARA, 189);
				Vector3 pos = chara.GetPosition();
				Vector3 rot = chara.GetRotation();
				shadow_chara.SetPosition(pos);
				shadow_chara.SetRotation(rot);
			}
			//ダメージリストから除外
			if((bool)binfo){
				binfo.ResetSeq(scene);
				binfo.alive = false;
			}


			//モンスターが残っているか見てみる・・・
			alive_mons_num = btl_ext_func.GetAliveNum(binfo.IsSide());
			if(alive_mons_num < 1){
				if(binfo.IsSide() != GROUP_ABSID.PLAYER){
					//戦闘終了時にBGMが無くなるのを防ぐ行為。
					if(dq_battle.btlMainInfo.boss_flag) {
						// The fade volume is set to 0.6 before the six-count fade-out starts.
						BGM_INFO bgm = scene.GetActiveBgmInfo();
						if(bgm != null)bgm.NowFadeBgmVol = 0.6f;
						scene.FadeOutBGM(6);
					}
				}
			}
			if(act_param.GetDeadCameraID() > 0 || monster_id == 423){
				//カメラスクリプトを走らせる・・・
				btl_script2.ResetCameraScript();
				btl_script2.btlCamera2.RunScript(1);//死亡カメラワーク・・・
			}
			//死亡させる。
			if(binfo.IsSide() == GROUP_ABSID.MONSTER && act_param.use_dead_effect > 0){
				// For the four listed IDs the flush fade is used only while others on the same
				// side are still alive; every other monster with a dead effect always gets it.
				switch((MONSTER_E)monster_id){
				case MONSTER_E.MONSTER_DOLMAGES:
				case MONSTER_E.MONSTER_DOLMAGES_2:
				case MONSTER_E.MONSTER_DOLMAGES_4:
				case MONSTER_E.MONSTER_DOLMAGES_3:
				//敵がまだ残っていたら、透過で死ぬ
					if(btl_ext_func.GetAliveNum(binfo.IsSide())> 0)
					{
						dq_btleffect.SetCharaFlushSeqType(binfo.scene_id, CHRFLUSH_MODE.DEAD_2);
					}
					break;
				default:
					dq_btleffect.SetCharaFlushSeqType(binfo.scene_id, CHRFLUSH_MODE.DEAD_2);
					break;
				}
			}

			seq.step++;
			break;

		case 1:
		case 2:
			// Step 1 runs once and falls into 2. From then on, each frame checks the quake timing
			// and the end of the motion.
			if(seq.step == 1){
				//カメラワークを実行して死亡カメラに遷移・・・
				if(act_param.GetDeadCameraID() > 0 &&
					dq_battle.btlMainInfo.vis_com_obj != null &&
					dq_battle.btlMainInfo.vis_com_obj.target_idnum > 0)
				{
					btl_script2.btlCamera2.RunScript(act_param.GetDeadCameraID());
					dq_battle.btlMainInfo.dead_camera_enable = true;
				}
				seq.step++;
			}
			//揺れを混ぜる。
			if(act_param.dead_quake_timing > 0.0f) {
				float frame = chara.GetNowFrameWait();
				// iprm[1] makes the quake one-shot: it is set once the timing is reached, even if
				// a running quake stopped a new one from starting.
				if(seq.iprm[1] == 0 && frame >= act_param.dead_quake_timing) {
					if(btl_script2.btlCameraSeq.CheckEndQuake()) {
						int frm;
						Vector3 vec;
						vec.x = act_param.dead_quake_amp;
						vec.y = act_param.dead_quake_amp;
						vec.z = act_param.dead_quake_amp;
						frm = act_param.dead_quake_frame;
						btl_script2.btlCameraSeq.Quake2(vec, GameDeltaFrame.TIMESPEED_ADJUSTRATE(frm));
					}
					seq.iprm[1] = 1;
				}
			}
			//モーションが終わったら、エフェクトを有効にする。
			if(!chara.CheckMotionEnd()) break;

			//エフェクト
			bool effect_on = true;
			// Party scene IDs only clear their flush. Monsters get the death particles, which use
			// the earth variant unless the monster is one of the four listed first.
			if(scn_id < CBattleCharaMan.PARTY_SCENE_NUM){
				dq_btleffect.DeleteCharaFlushSeq(scn_id);
			} else{
				bool earth_off_effect = true;
				switch((MONSTER_E)monster_id){
				case MONSTER_E.MONSTER_BLLIZARD_BULIZADO:
				case MONSTER_E.MONSTER_BLLIZARD_MATTSUN:
				case MONSTER_E.MONSTER_FLAME_FRAIN:
				case MONSTER_E.MONSTER_FLAME_ITTSUN:
					earth_off_effect = false;
					break;
				case MONSTER_E.MONSTER_DOLMAGES:
				case MONSTER_E.MONSTER_DOLMAGES_2:
				case MONSTER_E.MONSTER_DOLMAGES_4:
				case MONSTER_E.MONSTER_DOLMAGES_3:
				//全滅した時は、エフェクトが出ない。
					alive_mons_num = btl_ext_func.GetAliveNum(binfo.IsSide());
					if(alive_mons_num < 1) {
						effect_on = false;
					}
					break;
				}
				//死亡エフェクトが出ない
				if(act_param.use_dead_effect == 0)
				{
					effect_on = false;
				}

				if(effect_on == true)
				{
					dq_btleffect.BtlDeadEffectOn(scene, scn_id, earth_off_effect ? BTLEFF_DEAD.DEAD_PARTICLE_ON_EARTH : BTLEFF_DEAD.DEAD_PARTICLE_ON, true);
					scene.SetStatus(SCNID.CHARA, scn_id, SCN_ST.SHADOW_OFF);//線影を消す・・・
				}
			}

			//ドラゴンクエスト8の再現を行う
			if(monster_id == 423){
				dq_battle.btlMainInfo.pre_win_camera = true;
			}
			btl_ext_func.SetActiveAura(chara,false);
			// cnt is reset to be step 3's timer.
			seq.cnt = 0;
			seq.step++;
			break;

		case 3:
			// cnt grows by the motion speed rate each frame until it reaches 22; for example, a
			// rate of 2 takes 11 frames.
			if(seq.cnt < 22)
			{
				seq.cnt += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			} else{
				//キャラを非表示にする
				if(4 < scn_id && scn_id < 160 && act_param.use_dead_effect != 0){
					switch((MONSTER_E)monster_id){
					case MONSTER_E.MONSTER_DOLMAGES:
					case MONSTER_E.MONSTER_DOLMAGES_2:
					case MONSTER_E.MONSTER_DOLMAGES_4:
					case MONSTER_E.MONSTER_DOLMAGES_3:
						if(btl_ext_func.GetAliveNum(binfo.IsSide())> 0)
						{
							btl_ext_func.BattleDeleteMonster(scene, scn_id);
						}
						break;
					default:
						btl_ext_func.BattleDeleteMonster(scene, scn_id);
						break;
					}
				}

				//モンスターが残っているか見てみる・・・
				alive_mons_num = btl_ext_func.GetAliveNum(binfo.IsSide());
				if(alive_mons_num < 1)
				{
					if(binfo.IsSide() == GROUP_ABSID.MONSTER)
					{
						//戦闘終了時にBGMが無くなるのを防ぐ行為。
						if(dq_battle.btlMainInfo.boss_flag) {
							BGM_INFO bgm = scene.GetActiveBgmInfo();
							if(bgm != null)bgm.NowFadeBgmVol = 0.6f;
							scene.StopBGM(0);
						}
					}
				}
				//エフェクトを削除する。
				dq_btleffect.DeleteCharaFlushSeq(scn_id);
				seq.End();
			}
			break;
		}
		return 0;
	}
	
	public static int BPS_CHARA_SHAKE_RUN(dqCScene scene, BTL_PLAY_SEQ seq) {
		CCharacter2 chara;
		if((chara = scene.GetCharacter(seq.iprm[0])) == null){
			seq.End();
			return 1;
		}
		// vec[0] is the base position. x and z get random jitter each frame until step reaches 6,
		// and then the base position is put back.
		if(seq.step < 6){
			Vector3 pos = seq.vec[0];
			pos.x += dq_btleffect.BattleRnd2();
			pos.z += dq_btleffect.BattleRnd2();
			chara.SetPosition(pos);
			seq.step += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		} else{
			chara.SetPosition(seq.vec[0]);
			seq.End();
		}
		return 0;
	}

	/// <summary>
	/// work[0] delays the start by whole frames and cnt sets the wait between placements. Each turn
	/// puts the tmp object found by name str[0] on the character at iprm[step]. iprm[17] is the
	/// interval, iprm[16] the number of placements, iprm[18] the rotating object index, and
	/// iprm[19] the placement mode.
	/// </summary>
	public static int BPS_EACH_EFFECT_RUN(dqCScene scene, BTL_PLAY_SEQ seq) {
		
		VIS_COMMAND_OBJ comobj = seq.vis_com_obj;
		// The number of matches is returned, and the sequence ends with 1 when there are none.
		int[] tmpids = new int[btl_playseq.BTL_TMP_OBJ_NUM];

		if(seq.work[0] > 0){
			seq.work[0]--;
			return 0;
		}
		
		//時間監視。
		seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		if(seq.cnt > 0)return 0;

		//登録された一時オブジェクトの数を取得。
		int tmpnum;
		if((tmpnum = btl_playseq.btlPlaySeq.SearchTmpObjID(seq.str[0], tmpids, btl_playseq.BTL_TMP_OBJ_NUM)) == 0){
			seq.End();
			return 1;
		}
		int id0 = seq.iprm[seq.step];
		int id1 = tmpids[seq.iprm[18]];
		CCharacter2 chara0 , chara1;
		chara0 = scene.GetCharacter(id0);
		chara1 = scene.GetCharacter(id1);
		if(chara0 == null || chara1 == null){
			seq.End();
			return 1;
		}

		Vector3 wpos;
		wpos = Vector3.zero;
		mgCFrame frame0 = chara0.GetFrame();
		mgCFrame frame1 = null;

		Vector3 rot0 = chara0.GetRotation();
		// Mode 1 takes the world position of the character's first object frame, or of its root
		// frame if that is missing; other modes use the character's position.
		switch(seq.iprm[19]){
		case 1:
			if((frame1 = chara0.GetFrame(chara0.GetObjectID(0))) == null)
				frame1 = frame0;
			if((bool)frame1) {
				frame1.GetWorldPosition0(out wpos);
			} else {
				rot0 = chara0.GetRotation();
			}
			break;
		default:
			wpos = chara0.GetPosition();
			break;
		}

		//ふばは＆ふばふばチーズの場合、カメラの方向に向かせる。
		if(comobj.action_tagid == ACTION_LIST_E.FUBAHA
			|| comobj.action_tagid == ACTION_LIST_E.FUBAFUBA_CHEESE
			|| comobj.action_tagid == ACTION_LIST_E.RADICALSTOME_FUBAHA
			|| comobj.action_tagid == ACTION_LIST_E.GRAND_CROSS
			|| comobj.action_tagid == ACTION_LIST_E.PESUKATORE)
		{
			Vector3 pos0 = chara0.GetPosition();
			// The Unity camera's local position is converted to game coordinates, and the yaw is
			// set from atan2 of the horizontal direction so the object faces the camera.
			Vector3 pos1 = Conversion.ToDQ8Pos( App.cameraManager.GetActiveUnityCamera().transform.localPosition );
			Vector3 dir = pos1 - pos0;
			dir.y = 0.0f;
			rot0.y = mg_calc.mgAngleLimit( Conversion.atan2f( dir.x , dir.z ) );
		}
		chara1.SetPosition(wpos);
		chara1.SetRotation(rot0);
		chara1.ResetMotion();
		chara1.SetMotion(seq.str[1], MTN.NO_LOOP | MTN.NO_INT);
		scene.SetActive(SCNID.CHARA, id1);
		seq.iprm[18]++;
		// The index wraps around the matched objects; with three matches it runs 0, 1, 2, 0.
		seq.iprm[18] = (short)(seq.iprm[18] % tmpnum);
		//次の時間を設定する。
		seq.cnt = seq.iprm[17];
		seq.step++;
		// After iprm[16] placements, step is clamped to that value and the sequence ends.
		if(seq.iprm[16] <= seq.step){
			seq.step = seq.iprm[16];
			seq.End();
		}

		return 0;
	}
}
