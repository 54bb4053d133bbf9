/*
 * Holds the handler functions that battle play sequences run for their script commands. Each
 * handler takes the scene, a control sequence and script arguments, and reads its arguments from
 * the sequence's current BIC code. It returns 0 when it is done, 2 while a waited-for condition is
 * still unmet, and 1 when a lookup fails or the command has no work to do. The move, back, impact
 * and magic handlers take a free sequence from btlPlaySeq.GetSeq, pass it the control sequence's
 * state with Succee, then set its seq_id and parameters. Handlers share static state: bUsePreload
 * and bPreload, g_chr_mot, play_bic_com, and the flags on the global btlPlaySeq (skip_flag,
 * combo_flag, skipstart_mot, skipstart_step). The wait handlers keep their progress in wait_step
 * and cnt between calls and reset wait_step to 0 when they finish.
 */
using UnityEngine;

public static partial class btl_playseqfunc
{
	/// <summary>
	/// bUsePreload becomes true only when act_id appears in usePreloadActions. An empty list, or no
	/// match, leaves both flags false.
	/// </summary>
	public static void SetPreloadMode(ACTION_LIST_E act_id)
	{
		btl_playseqfunc.bUsePreload = false;
		for (int i = 0; i < btl_playseqfunc.usePreloadActions.Length; i++)
		{
			if (btl_playseqfunc.usePreloadActions[i] == act_id)
			{
				btl_playseqfunc.PlaySeqFuncLog(string.Format(">>>>>>>>>>>>>>\n先読みシーケンスに移行", new object[0]), false);
				btl_playseqfunc.bUsePreload = true;
				break;
			}
		}
		// bPreload starts out equal to bUsePreload. BPS_PRELOAD_END_FUNC later clears only
		// bPreload, so bUsePreload still records which mode this action chose.
		btl_playseqfunc.bPreload = btl_playseqfunc.bUsePreload;
	}

	/// <summary>
	/// Clears every motion slot and empties play_bic_com, the code list that BPS_PRELOAD_END_FUNC
	/// copies into a rebuilt control sequence.
	/// </summary>
	public static void ClearGlobalMembers()
	{
		for (int i = 0; i < btl_playseqfunc.g_chr_mot.Length; i++)
		{
			btl_playseqfunc.g_chr_mot[i] = null;
		}
		btl_playseqfunc.play_bic_com.Clear();
	}

	public static bool GetBicCode(BTL_PLAY_SEQ ctrl_seq, out BIC_CODE code)
	{
		code = ctrl_seq.GetBicCode();
		return !code.isNull();
	}

	/// <summary>
	/// arg is set to BIC_ARG.Null first, so it is assigned even when there is no code. The method
	/// returns true only when a code and its current argument both exist.
	/// </summary>
	public static bool GetBicCodeArg(BTL_PLAY_SEQ ctrl_seq, out BIC_CODE code, out BIC_ARG arg)
	{
		arg = BIC_ARG.Null;
		code = ctrl_seq.GetBicCode();
		if (!code.isNull())
		{
			arg = code.GetArg();
		}
		return !arg.isNull();
	}

	public static void PlaySeqFuncLog(string str, bool err = false)
	{
		if (DebugDefs.BATTLE_PLAYSEQ_LOG_OUT)
		{
			if (err)
			{
				BattleDebug.LogError("btl_playseqfunc : " + str);
			}
			else
			{
				BattleDebug.Log("btl_playseqfunc : " + str);
			}
		}
	}

	public static int BPS_NONE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		return 0;
	}

	public static int BPS_CTRL_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		return 0;
	}

	/// <summary>
	/// Plays the motion named by the first argument on the acting character. It returns 1 when the
	/// character info or the scene character cannot be found.
	/// </summary>
	public static int BPS_MOTION_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		int act_scene_id = ctrl_seq.act_scene_id;
		BTL_CHARA_INFO charaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(act_scene_id);
		float startRate = 0f;
		if (charaInfo == null)
		{
			return 1;
		}
		BIC_CODE code = ctrl_seq.GetBicCode();
		BytePtr dat = code.GetArg().dat;
		string mname = dat.PeekStringAll();
		CCharacter2 character = scene.GetCharacter(act_scene_id);
		if (character == null)
		{
			return 1;
		}
		// Skip mode applies only to the first motion of a control sequence, when no combo is
		// running and skip_flag, skipstart_mot and the motion name are all set. Under skip, any
		// other motion returns 1 without playing. The matching motion starts at skipstart_step
		// instead of 0.
		if (!btl_playseq.btlPlaySeq.combo_flag && btl_playseq.btlPlaySeq.skip_flag && ctrl_seq.first_mot && !string.IsNullOrEmpty(btl_playseq.btlPlaySeq.skipstart_mot) && !string.IsNullOrEmpty(mname))
		{
			if (mname != btl_playseq.btlPlaySeq.skipstart_mot)
			{
				return 1;
			}
			MOTION_KEY motionKey = btl_ext_func.GetMotionKey(character, mname);
			if (motionKey == null)
			{
				return 1;
			}
			startRate = btl_playseq.btlPlaySeq.skipstart_step;
			btl_playseqfunc.PlaySeSkip(character, mname, 30);
		}
		// Clearing first_mot sends later calls on this control sequence to the else branch.
		// SetNowMotionRate runs last, so startRate decides where the motion starts: 0 normally, or
		// skipstart_step under skip.
		if (ctrl_seq.first_mot)
		{
			charaInfo.seq.SetMotion(mname, MTN.NO_LOOP | MTN.NO_INT, 1f);
			ctrl_seq.first_mot = false;
			btl_ext_func.BattleChangeMotion(scene, act_scene_id, mname, MTN.NO_LOOP | MTN.NO_INT, -1f, false);
			character.StepMotion(1f);
			character.SetNowMotionRate(startRate);
		}
		else
		{
			btl_playseqfunc.PlaySeqFuncLog(string.Format("BPS_MOTION_FUNC : Not First Mot SetMotion {0} : {1}\n", mname, character.GetNowMotionStatus()), false);
			// When CheckMotionNot is true the motion is set at once. Otherwise NextMotion is
			// called with the same name and flags.
			if (character.CheckMotionNot())
			{
				charaInfo.seq.SetMotion(mname, MTN.NO_LOOP | MTN.NO_INT, 1f);
			}
			else
			{
				charaInfo.seq.NextMotion(mname, MTN.NO_LOOP | MTN.NO_INT, 1f);
			}
		}
		btl_playseqfunc.PlaySeqFuncLog(string.Format("BPS_MOTION_FUNC : SetMotion() {0} : {1} : {2}\n", mname, act_scene_id, startRate), false);
		// Ends each running BPS_CHARA_MOTION sequence whose iprm[0] equals this actor's scene id.
		// Sequences for other actors keep running.
		BTL_PLAY_SEQ[] seqList = new BTL_PLAY_SEQ[btl_playseq.BTL_PLAY_SEQ_NUM];
		int seqCount = btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_CHARA_MOTION, seqList, btl_playseq.BTL_PLAY_SEQ_NUM);
		for (int i = 0; i < seqCount; i++)
		{
			if (seqList[i].iprm[0] == act_scene_id)
			{
				seqList[i].End();
			}
		}
		return 0;
	}

	/// <summary>
	/// Sets up a new BPS_MOVE sequence that carries the actor toward the target. It reads four
	/// arguments in this order: start motion name, start rate, end motion name and end rate.
	/// </summary>
	public static int BPS_MOVE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BTL_PLAY_SEQ moveSeq = btl_playseq.btlPlaySeq.GetSeq();
		if (moveSeq == null)
		{
			return 1;
		}
		ctrl_seq.Succee(moveSeq);
		moveSeq.seq_id = BTL_PLAY_SEQ_ID.BPS_MOVE;
		BIC_CODE code = moveSeq.GetBicCode();
		BIC_ARG arg = code.GetArg();
		string mname = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		float startRate = arg.dat.PeekFloat();
		code.NextArg();
		arg = code.GetArg();
		string mname2 = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		float endRate = arg.dat.PeekFloat();
		code.NextArg();
		int act_scene_id = (int)ctrl_seq.act_scene_id;
		// The target is the entry at btlPlaySeq.target_index in the new sequence's vis_com_obj.
		int target_scene_id = (int)moveSeq.vis_com_obj.target_info[(int)btl_playseq.btlPlaySeq.target_index].target_scene_id;
		CCharacter2 character = scene.GetCharacter(act_scene_id);
		CCharacter2 targetCharacter = scene.GetCharacter(target_scene_id);
		BTL_CHARA_INFO actInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(act_scene_id);
		BTL_CHARA_INFO targetInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_scene_id);
		Vector3 actPos;
		actInfo.GetBasePosAtk(out actPos);
		Vector3 targetPos;
		targetInfo.GetBasePosAtk(out targetPos);
		Vector3 dir;
		mg_calc.mgVu0SubVector(out dir, targetPos, actPos);
		// Zeroing y keeps the move on the ground plane. The distance is measured before
		// normalizing. Both GetBtlDistance and btl_dist are then taken off it: a 10-unit gap with
		// a battle distance of 2 and a btl_dist of 1 gives a 7-unit move, so movePos = actPos +
		// dir*7.
		dir[1] = 0f;
		float dist = mg_calc.mgDistVector(dir);
		mg_calc.mgVu0Normalize(out dir, dir);
		dist -= btl_ext_func.GetBtlDistance(scene, actInfo, targetInfo);
		dist -= moveSeq.btl_dist;
		Vector3 movePos;
		mg_calc.mgVu0ScaleVector(out movePos, dir, dist);
		mg_calc.mgVu0AddVector(out movePos, movePos, actPos);
		MOTION_KEY motionKey = btl_ext_func.GetMotionKey(character, mname);
		MOTION_KEY motionKey2 = btl_ext_func.GetMotionKey(character, mname2);
		if (motionKey == null || motionKey2 == null)
		{
			moveSeq.End();
			return 1;
		}
		// A motion's length in frames is (end_key - start_key) / step; keys 0 to 60 with step 2
		// give 30 frames.
		float startFrames = (float)(motionKey.end_key - motionKey.start_key) / motionKey.step;
		float endFrames = (float)(motionKey2.end_key - motionKey2.start_key) / motionKey2.step;
		float frames;
		// When both names resolve to the same key, the move lasts from startRate to endRate of
		// that one motion: 30*0.8 - 30*0.2 = 18. Otherwise it lasts the rest of the first motion
		// plus part of the second: 30*(1-0.5) + 20*1 = 35.
		if (motionKey == motionKey2)
		{
			frames = endFrames * endRate - startFrames * startRate;
		}
		else
		{
			frames = startFrames * (1f - startRate) + endFrames * endRate;
		}
		float moveFrames = frames;
		moveFrames = (float)GameDeltaFrame.TSPEED_ADJUSTRATE_F(moveFrames);
		float skipFrames = 0f;
		// Under skip, skipFrames is how much of the move has already passed at skipstart_step. If
		// the skip motion is the start motion, it is startFrames*(skipstart_step - startRate), for
		// example 30*(0.7-0.5) = 6. If it is the end motion, the rest of the start motion is
		// added, and fprm[0] keeps only the part inside the second motion. If neither motion
		// matches, the move sequence ends and 1 is returned.
		if (!btl_playseq.btlPlaySeq.combo_flag && btl_playseq.btlPlaySeq.skip_flag && !string.IsNullOrEmpty(btl_playseq.btlPlaySeq.skipstart_mot) && !string.IsNullOrEmpty(mname))
		{
			if (btl_playseq.btlPlaySeq.skipstart_mot == mname)
			{
				skipFrames = startFrames * (btl_playseq.btlPlaySeq.skipstart_step - startRate);
				moveSeq.fprm[0] = skipFrames;
			}
			else
			{
				if (!(btl_playseq.btlPlaySeq.skipstart_mot == mname2))
				{
					moveSeq.End();
					return 1;
				}
				skipFrames = endFrames * btl_playseq.btlPlaySeq.skipstart_step + startFrames * (1f - startRate);
				moveSeq.fprm[0] = endFrames * btl_playseq.btlPlaySeq.skipstart_step;
			}
			if (skipFrames > 0f)
			{
				moveSeq.step = 1;
			}
			// A skip point before startRate makes fprm[0] negative, for example 30*(0.3-0.5) = -6.
			// Both values are then clamped to 0, although step may already have been set from a
			// positive skipFrames.
			if (moveSeq.fprm[0] < 0f)
			{
				skipFrames = 0f;
				moveSeq.fprm[0] = 0f;
			}
			skipFrames = (float)GameDeltaFrame.TSPEED_ADJUSTRATE_F(skipFrames);
			moveSeq.fprm[0] = (float)GameDeltaFrame.TSPEED_ADJUSTRATE_F(moveSeq.fprm[0]);
			// When the target is not the actor, the target is reset: its sequence state is
			// cleared, it is put back at its base position with its base motion, and its play
			// sequences are deleted.
			if (act_scene_id != targetInfo.scene_id)
			{
				targetInfo.ResetSeq(scene);
				targetCharacter.SetPosition(targetPos);
				btl_ext_func.BattleResetMotion(scene, targetInfo.scene_id);
				btl_ext_func.SetBaseMotion2(scene, targetInfo.scene_id, MTN.NO_INT);
				btl_playseq.btlPlaySeq.DeleteSeqFromActID(targetInfo.scene_id);
			}
		}
		moveSeq.vec[0] = movePos;
		moveSeq.vec[1] = dir;
		// Both frame counts are truncated to short. iprm[0] holds the frames still to run: 35.8
		// total and 6.4 skipped give 35 - 6 = 29.
		short totalFrame = (short)moveFrames;
		short skipFrame = (short)skipFrames;
		moveSeq.iprm[0] = (short)(totalFrame - skipFrame);
		// The actor is placed as far along the path as the skipped frames reach. A 7-unit move
		// over 35 frames is 0.2 per frame, so 6 skipped frames move it 1.2 units.
		if (btl_playseq.btlPlaySeq.skip_flag && skipFrames > 0f)
		{
			float stepDist = dist / (float)totalFrame;
			btl_playseqfunc.PlaySeqFuncLog(string.Format("SKIP_DIST = {0},{1},{2}\n", stepDist, skipFrames, stepDist * skipFrames), false);
			Vector3 skipOffset;
			mg_calc.mgVu0ScaleVector(out skipOffset, dir, stepDist * (float)skipFrame);
			mg_calc.mgVu0AddVector(out actPos, actPos, skipOffset);
			character.SetPosition(actPos);
		}
		btl_playseq.btlPlaySeq.impact_rot_flg = true;
		return 0;
	}

	/// <summary>
	/// Sets up a BPS_BACK sequence that returns the actor to its own base attack position. It uses
	/// the same four arguments and frame formula as BPS_MOVE_FUNC and stores no direction.
	/// </summary>
	public static int BPS_BACK_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BTL_PLAY_SEQ backSeq = btl_playseq.btlPlaySeq.GetSeq();
		if (backSeq == null)
		{
			return 1;
		}
		ctrl_seq.Succee(backSeq);
		backSeq.seq_id = BTL_PLAY_SEQ_ID.BPS_BACK;
		BIC_CODE code = backSeq.GetBicCode();
		BIC_ARG arg = code.GetArg();
		string mname = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		float startRate = arg.dat.PeekFloat();
		code.NextArg();
		arg = code.GetArg();
		string mname2 = arg.dat.PeekStringAll();
		code.NextArg();
		arg = code.GetArg();
		float endRate = arg.dat.PeekFloat();
		code.NextArg();
		int act_scene_id = ctrl_seq.act_scene_id;
		CCharacter2 character = scene.GetCharacter(act_scene_id);
		BTL_CHARA_INFO actInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(act_scene_id);
		Vector3 basePos;
		actInfo.GetBasePosAtk(out basePos);
		MOTION_KEY motionKey = btl_ext_func.GetMotionKey(character, mname);
		MOTION_KEY motionKey2 = btl_ext_func.GetMotionKey(character, mname2);
		if (motionKey == null || motionKey2 == null)
		{
			backSeq.End();
			return 1;
		}
		float startFrames = (float)(motionKey.end_key - motionKey.start_key) / motionKey.step;
		float endFrames = (float)(motionKey2.end_key - motionKey2.start_key) / motionKey2.step;
		float moveFrames;
		if (motionKey == motionKey2)
		{
			moveFrames = endFrames * endRate - startFrames * startRate;
		}
		else
		{
			moveFrames = startFrames * (1f - startRate) + endFrames * endRate;
		}
		// Half a frame is removed before the speed adjustment and truncation. At rate 1, 20 frames
		// become 19.5 and are stored as 19.
		moveFrames -= 0.5f;
		moveFrames = (float)GameDeltaFrame.TSPEED_ADJUSTRATE_F(moveFrames);
		backSeq.vec[0] = basePos;
		backSeq.iprm[0] = (short)moveFrames;
		// With end_base_mot set, BPS_END_FUNC restores the actor's base motion.
		ctrl_seq.end_base_mot = true;
		btl_playseqfunc.PlaySeqFuncLog(string.Format("BPS_BACK_FUNC() : 帰り移動シーケンスを起動しました。CHR {0} : {1} : {2:F2} : {3} : {4:F2} : 移動先 {5:F2}, {6:F2}, {7:F2} : 移動フレーム数 {8}\n", new object[]
		{
			act_scene_id,
			mname,
			startRate,
			mname2,
			endRate,
			basePos.x,
			basePos.y,
			basePos.z,
			(int)moveFrames
		}), false);
		return 0;
	}

	/// <summary>
	/// The first argument is the interval. The second argument is the type, read only when arg_num
	/// is above 1; otherwise the type stays 0.
	/// </summary>
	public static int BPS_IMPACT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BIC_CODE code;
		if (!btl_playseqfunc.GetBicCode(ctrl_seq, out code))
		{
			return 1;
		}
		BIC_ARG arg = code.GetArg();
		int interval = arg.dat.PeekInt32();
		code.NextArg();
		int type = 0;
		if (code.arg_num > 1)
		{
			arg = code.GetArg();
			type = arg.dat.PeekInt32();
		}
		VIS_COMMAND_OBJ vis_com_obj = ctrl_seq.vis_com_obj;
		BTL_PLAY_SEQ impactSeq = null;
		int actSceneId = ctrl_seq.act_scene_id;
		// The new BPS_IMPACT sequence gets a copy of the control sequence's vis_com_obj, the actor
		// id, the interval in iprm[0] and the type in iprm[1], with step and cnt zeroed. The
		// camera then moves to its next cut.
		if ((impactSeq = btl_playseq.btlPlaySeq.GetSeq()) == null)
		{
			return 1;
		}
		ctrl_seq.Succee(impactSeq);
		impactSeq.seq_id = BTL_PLAY_SEQ_ID.BPS_IMPACT;
		impactSeq.vis_com_obj.Copy(vis_com_obj);
		impactSeq.act_scene_id = (short)actSceneId;
		impactSeq.iprm[0] = (short)interval;
		impactSeq.step = 0;
		impactSeq.cnt = 0;
		impactSeq.iprm[1] = (short)type;
		btl_script2.btlCamera2.NextCut();
		btl_playseqfunc.PlaySeqFuncLog(string.Format("BPS_IMPACT_FUNC() : interval = {0}, type = {1}, scene_id = {2}\n", interval, type, actSceneId), false);
		return 0;
	}

	/// <summary>
	/// Returns 2 while any sequence other than this one is still working. After that it builds a
	/// fresh BPS_CTRL sequence from the main info's vis_com_obj and play_bic_com, rewinds it to its
	/// first code, resets the actor and clears bPreload.
	/// </summary>
	public static int BPS_PRELOAD_END_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		if (btl_playseq.btlPlaySeq.anyOtherSequenceIsWorking(ctrl_seq.number))
		{
			return 2;
		}
		BTL_CHARA_INFO charaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(ctrl_seq.act_scene_id);
		if (charaInfo == null)
		{
			return 1;
		}
		BTL_PLAY_SEQ newCtrlSeq = btl_playseq.btlPlaySeq.GetSeq();
		newCtrlSeq.seq_id = BTL_PLAY_SEQ_ID.BPS_CTRL;
		newCtrlSeq.vis_com_obj.Copy(dq_battle.btlMainInfo.vis_com_obj);
		newCtrlSeq.bic_com.Copy(btl_playseqfunc.play_bic_com);
		newCtrlSeq.act_scene_id = ctrl_seq.act_scene_id;
		newCtrlSeq.Rewind();
		charaInfo.ResetSeq(scene);
		btl_playseqfunc.bPreload = false;
		btl_playseqfunc.PlaySeqFuncLog(string.Format("BPS_PRELOAD_END() : 先読みシーケンス終了：制御シーケンスを再起動 {0}\n>>>>>>>>>>>>>>\n", newCtrlSeq.number), false);
		return 0;
	}

	/// <summary>
	/// The base motion is restored before the character info is checked, so it happens even when
	/// the lookup then returns 1. When turn_end is set, the function returns 1 without SetExitTurn.
	/// </summary>
	public static int BPS_END_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		int act_scene_id = ctrl_seq.act_scene_id;
		if (ctrl_seq.end_base_mot)
		{
			btl_ext_func.SetBaseMotion2(scene, act_scene_id, MTN.NO_INT);
		}
		BTL_CHARA_INFO charaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(act_scene_id);
		if (charaInfo == null)
		{
			return 1;
		}
		charaInfo.ResetSeq(scene);
		if (ctrl_seq.turn_end)
		{
			return 1;
		}
		btl_playseq.btlPlaySeq.SetExitTurn(scene);
		return 0;
	}

	/// <summary>
	/// Passes control to a new sequence marked BPS_NONE. It clears first_mot, so a later
	/// BPS_MOTION_FUNC on this control sequence takes the non-first branch and skips the skip
	/// handling.
	/// </summary>
	public static int BPS_MAGIC_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BTL_PLAY_SEQ magicSeq;
		if ((magicSeq = btl_playseq.btlPlaySeq.GetSeq()) == null)
		{
			return 1;
		}
		ctrl_seq.Succee(magicSeq);
		magicSeq.seq_id = BTL_PLAY_SEQ_ID.BPS_NONE;
		ctrl_seq.first_mot = false;
		return 0;
	}

	public static int BPS_INIT_CAMERA_MOTION_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		btl_script2.btlCamera2.InitCameraMotion(scene);
		return 0;
	}

	/// <summary>
	/// Returns 0 when the character's current motion is the named one, and 2 otherwise. An empty
	/// current or requested name also returns 0.
	/// </summary>
	public static int BPS_CHECK_PLAYMOTION_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		int act_scene_id = ctrl_seq.act_scene_id;
		BTL_CHARA_INFO charaInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(act_scene_id);
		BIC_CODE code = ctrl_seq.GetBicCode();
		BIC_ARG arg = code.GetArg();
		string motName = arg.dat.PeekStringAll();
		CCharacter2 character = scene.GetCharacter(act_scene_id);
		if (character == null)
		{
			return 1;
		}
		string checkName = motName;
		string nowMotionName = character.GetNowMotionName();
		if (string.IsNullOrEmpty(nowMotionName) || string.IsNullOrEmpty(checkName))
		{
			btl_playseqfunc.PlaySeqFuncLog("BPS_CHECK_PLAYMOTION_FUNC() : Not NowMotionName\n", false);
			return 0;
		}
		// "MOT_BASE" stands for the actor's current base motion, or the STAND motion name when no
		// base motion is set. charaInfo is used only on this path.
		if (motName == "MOT_BASE")
		{
			checkName = charaInfo.GetNowBaseMotion();
			if (string.IsNullOrEmpty(checkName))
			{
				checkName = btl_ext_func.GetBtlMotNameSceneID(act_scene_id, BTL_MOT_NAME.STAND);
			}
		}
		if (nowMotionName == checkName)
		{
			return 0;
		}
		return 2;
	}

	/// <summary>
	/// Returns 1 when camera_flg is off. When the debug camera is on, script 0 runs instead of the
	/// argument.
	/// </summary>
	public static int BPS_CAMERA_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		if (!btl_playseq.btlPlaySeq.camera_flg)
		{
			return 1;
		}
		if (mloop.DebugInfo.DebugBtlCamera != 0)
		{
			btl_script2.btlCamera2.RunScript(scene, 0, true);
		}
		else
		{
			BIC_CODE code = ctrl_seq.GetBicCode();
			BIC_ARG arg = code.GetArg();
			int cameraId = arg.dat.PeekInt32();
			if (btl_playseq.btlPlaySeq.cant_combo_flg)
			{
				btl_playseq.btlPlaySeq.combo_flag = false;
				btl_script2.btlCamera2.RunScript(scene, cameraId, true);
				return 0;
			}
			// Once cant_combo_flg has been handled, combo_flag survives only through the branch
			// that switches 1000 to 1090. Every other path clears it or keeps the camera
			// unchanged.
			int rnd = Conversion.rand() % 2;
			if (cameraId != 1000)
			{
				btl_playseq.btlPlaySeq.combo_flag = false;
			}
			// A combo that is still running, with rnd 0, a previous combo attack, id 1000 and an
			// actor that projects onto the screen, keeps the current camera. The message steps
			// forward and mess_step_flg is cleared instead.
			if (btl_playseq.btlPlaySeq.combo_flag && rnd == 0 && btl_ext_func.CheckComboAttackPrev() && cameraId == 1000)
			{
				VIS_COMMAND_OBJ vis_com_obj = ctrl_seq.vis_com_obj;
				CCharacter2 character = scene.GetCharacter(vis_com_obj.act_scene_id);
				if (character != null)
				{
					Vector3 position = character.GetPosition();
					Vector3 screenPos;
					if (mglib.mgTransWorldScreen(out screenPos, position))
					{
						btl_playseqfunc.PlaySeqFuncLog("BPS_CAMERA_FUNC() : ### カメラ変更なし\n", false);
						dq_battle.BtlMess.StepNext(1);
						btl_script2.btlCamera2.mess_step_flg = false;
						return 0;
					}
				}
			}
			if (!btl_playseq.btlPlaySeq.combo_flag && rnd == 0)
			{
				if (btl_ext_func.CheckComboAttackNext() && cameraId == 1000)
				{
					cameraId = 1090;
					btl_playseq.btlPlaySeq.combo_flag = true;
				}
				else
				{
					btl_playseq.btlPlaySeq.combo_flag = false;
				}
			}
			else
			{
				btl_playseq.btlPlaySeq.combo_flag = false;
			}
			btl_script2.btlCamera2.RunScript(scene, cameraId, true);
		}
		return 0;
	}

	/// <summary>
	/// Works as a state machine in wait_step. Step 0 waits for the named motion to become current,
	/// step 1 waits until the given frame is reached, and step 2 counts cnt down. The arguments are
	/// the motion name and the frame.
	/// </summary>
	public static int BPS_WAIT_MOTION_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BTL_PLAY_SEQ seq = ctrl_seq;
		if (seq == null)
		{
			return 1;
		}
		BIC_CODE code;
		if (!btl_playseqfunc.GetBicCode(ctrl_seq, out code))
		{
			return 1;
		}
		BIC_ARG arg = code.GetArg();
		if (arg.isNull())
		{
			return 2;
		}
		BIC_ARG arg2 = code.GetArg();
		string mname = arg2.dat.PeekStringAll();
		code.NextArg();
		arg2 = code.GetArg();
		float frame = arg2.dat.PeekFloat();
		code.NextArg();
		int sceneId = ctrl_seq.act_scene_id;
		// With three arguments and two string parameters, sprm[1] chooses the waited character
		// through GetSceneID. "c002_bigbang_cam" instead uses a fixed countdown per cut name; for
		// any other name, cnt keeps its earlier value.
		if (st_arg.arg_num == 3 && st_arg.snum == 2)
		{
			if (st_arg.sprm[1] == "c002_bigbang_cam")
			{
				if (seq.wait_step == 0)
				{
					seq.wait_step = 2;
					if (mname == "cut1")
					{
						seq.cnt = 38;
					}
					else if (mname == "cut2L")
					{
						seq.cnt = 30;
					}
					else if (mname == "cut3")
					{
						seq.cnt = 158;
					}
				}
				if (seq.wait_step == 2)
				{
					// Each call subtracts the truncated MOTSPEED_ADJUSTRATE value. The wait ends
					// once cnt drops below 0, so at rate 1 a cnt of 30 finishes on the 31st call.
					seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					if (seq.cnt < 0)
					{
						seq.wait_step = 0;
						return 0;
					}
				}
				return 2;
			}
			int sceneID = btl_playseqfunc.GetSceneID(st_arg.sprm[1], ctrl_seq);
			if (sceneID >= 0)
			{
				sceneId = sceneID;
			}
		}
		CCharacter2 character = scene.GetCharacter(sceneId);
		if (character == null)
		{
			return 2;
		}
		if (seq.wait_step == 0)
		{
			string nowMotionName = character.GetNowMotionName();
			btl_playseqfunc.PlaySeqFuncLog(string.Format("WAIT_MOTION 0 {0} {1}:{2}\n", sceneId, nowMotionName, mname), false);
			// Both checks run in the same call. A missing motion key overrides a match and
			// switches to a 30-frame countdown.
			if (!string.IsNullOrEmpty(nowMotionName) && nowMotionName == mname)
			{
				seq.wait_step++;
			}
			if (btl_ext_func.GetMotionKey(character, mname) == null)
			{
				seq.wait_step = 2;
				seq.cnt = 30;
			}
		}
		// Step 1 ends when the frame is passed or within 0.01 of the target, or when the character
		// has no motion or another motion. A target of 20 against a current frame of 19.995 gives
		// a gap of 0.005, so the wait ends.
		if (seq.wait_step == 1)
		{
			string nowMotionName2 = character.GetNowMotionName();
			float nowFrameWait = character.GetNowFrameWait();
			float diff = Conversion.fabs(frame - nowFrameWait);
			bool isPast = frame < nowFrameWait;
			bool isReached = diff < 0.01f;
			bool noMotion = string.IsNullOrEmpty(nowMotionName2);
			bool otherMotion = nowMotionName2 != mname;
			btl_playseqfunc.PlaySeqFuncLog(string.Format("WAIT_MOTION 1 {0} {1}:{2} / {3}:{4} / {5} / {6}:{7}:{8}:{9}\n", new object[]
			{
				sceneId,
				nowMotionName2,
				mname,
				nowFrameWait,
				frame,
				diff,
				isPast,
				isReached,
				noMotion,
				otherMotion
			}), false);
			if (isPast || isReached || noMotion || otherMotion)
			{
				seq.wait_step = 0;
				return 0;
			}
		}
		if (seq.wait_step == 2)
		{
			seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			if (seq.cnt < 0)
			{
				seq.wait_step = 0;
				return 0;
			}
		}
		return 2;
	}

	/// <summary>
	/// Unlike BPS_WAIT_MOTION_FUNC, step 0 returns 0 at once when another motion is playing, or
	/// when no motion plays and the character is inactive. There is no special camera case, and the
	/// motion name is read once for both steps.
	/// </summary>
	public static int BPS_WAIT_MOTION_FUNC_2(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BTL_PLAY_SEQ seq = ctrl_seq;
		if (seq == null)
		{
			return 1;
		}
		BIC_CODE code;
		if (!btl_playseqfunc.GetBicCode(ctrl_seq, out code))
		{
			return 1;
		}
		BIC_ARG arg = code.GetArg();
		if (arg.isNull())
		{
			return 2;
		}
		BIC_ARG arg2 = code.GetArg();
		string mname = arg2.dat.PeekStringAll();
		code.NextArg();
		arg2 = code.GetArg();
		float frame = arg2.dat.PeekFloat();
		code.NextArg();
		int sceneId = ctrl_seq.act_scene_id;
		if (st_arg.arg_num == 3 && st_arg.snum == 2)
		{
			int sceneID = btl_playseqfunc.GetSceneID(st_arg.sprm[1], ctrl_seq);
			if (sceneID >= 0)
			{
				sceneId = sceneID;
			}
		}
		CCharacter2 character = scene.GetCharacter(sceneId);
		if (character == null)
		{
			return 2;
		}
		string nowMotionName = character.GetNowMotionName();
		if (seq.wait_step == 0)
		{
			if (!string.IsNullOrEmpty(nowMotionName))
			{
				if (!(mname == nowMotionName))
				{
					return 0;
				}
				seq.wait_step++;
			}
			else if (!scene.IsActive(SCNID.CHARA, sceneId))
			{
				return 0;
			}
			if (btl_ext_func.GetMotionKey(character, mname) == null)
			{
				seq.wait_step = 2;
				seq.cnt = 30;
			}
		}
		if (seq.wait_step == 1)
		{
			float nowFrameWait = character.GetNowFrameWait();
			if (frame < nowFrameWait || Conversion.fabs(frame - nowFrameWait) < 0.01f || string.IsNullOrEmpty(nowMotionName) || mname != nowMotionName)
			{
				seq.wait_step = 0;
				return 0;
			}
		}
		if (seq.wait_step == 2)
		{
			seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			if (seq.cnt < 0)
			{
				seq.wait_step = 0;
				return 0;
			}
		}
		return 2;
	}

	/// <summary>
	/// wait_step counts calls here. An adjusted wait of 3 returns 2 for wait_step 0, 1 and 2, and 0
	/// on the fourth call; a wait of 0 finishes on the first call.
	/// </summary>
	public static int BPS_WAIT_FRAME_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BTL_PLAY_SEQ seq = ctrl_seq;
		if (seq == null)
		{
			return 1;
		}
		BIC_CODE code;
		BIC_ARG firstArg;
		if (!btl_playseqfunc.GetBicCodeArg(ctrl_seq, out code, out firstArg))
		{
			return 1;
		}
		BIC_ARG arg = code.GetArg();
		int waitFrame = arg.dat.PeekInt32();
		waitFrame = GameDeltaFrame.TIMESPEED_ADJUSTRATE(waitFrame);
		if (waitFrame <= seq.wait_step)
		{
			seq.wait_step = 0;
			return 0;
		}
		seq.wait_step++;
		return 2;
	}

	public static int BPS_DISTANCE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		BTL_PLAY_SEQ seq = ctrl_seq;
		if (seq == null)
		{
			return 1;
		}
		BIC_CODE code;
		BIC_ARG firstArg;
		if (!btl_playseqfunc.GetBicCodeArg(ctrl_seq, out code, out firstArg))
		{
			return 1;
		}
		BIC_ARG arg = code.GetArg();
		float dist = arg.dat.PeekFloat();
		// The stored value is twice the argument. BPS_MOVE_FUNC subtracts its sequence's btl_dist
		// from the approach distance.
		ctrl_seq.btl_dist = dist * 2f;
		return 0;
	}

	public static int BPS_NEXT_CUT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		btl_script2.btlCamera2.NextCut();
		return 0;
	}

	public static int BPS_NEXT_MESS_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg)
	{
		btl_playseq.btlPlaySeq.MesNext();
		return 0;
	}
}
