/*
 * Starts battle playback sequences. Each start function takes a slot from btl_playseq.btlPlaySeq
 * with GetSeq, resets it with Init, tags it with a BTL_PLAY_SEQ_ID, and packs its arguments into
 * the slot's iprm, fprm, vec, str, cnt and step fields. Functions returning int give 0 when a
 * sequence was started and 1 when a slot, character or data lookup failed. A few end existing
 * sequences of the same kind first, so the new one replaces them. BPS_CTRL_START chooses the
 * command script that a control sequence steps through, and BPS_CHARA_MOTION_START rewrites
 * generic motion names into equipment-specific entries of def_name.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class btl_playseqfunc
{
	/// <summary>
	/// Starts a control sequence for scene_id, taking the command for act_id from the motion info
	/// of unit_id. Every failure path calls SetExitTurn on the main scene and returns 1.
	/// </summary>
	public static int BPS_CTRL_START(int unit_id, int scene_id, ACTION_LIST_E act_id)
	{
		dqCScene mainScene = mloop.GetMainScene();
		// Runs before any early return, so the preload mode follows act_id even when no sequence
		// starts.
		SetPreloadMode(act_id);
		if (dq_battle.btlMainInfo.vis_com_obj == null)
		{
			PlaySeqFuncLog(string.Format("BPS_CTRL_START() : VIS_COMMAND_OBJ の取得に失敗 : SCN_ID = {0}, CHR_ID = {1}, ACT_ID = {2}\n", scene_id, unit_id, act_id), displayLog: true);
			btl_playseq.btlPlaySeq.SetExitTurn(mainScene);
			return 1;
		}
		// Called with scene_id before a new slot is taken.
		btl_playseq.btlPlaySeq.DeleteSeqFromActID(scene_id);
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			btl_playseq.btlPlaySeq.SetExitTurn(mainScene);
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_CTRL;
		seq.act_scene_id = scene_id;
		seq.vis_com_obj.Copy(dq_battle.btlMainInfo.vis_com_obj);
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		// From here on the slot is already initialised, so every failure path below also calls
		// seq.End() on it.
		if (charaInfoPtrScene == null)
		{
			PlaySeqFuncLog(string.Format("BPS_CTRL_START() : BTL_CHARA_INFOの取得に失敗 : SCN_ID = {0}, CHR_ID = {1}, ACT_ID = {2}\n", scene_id, unit_id, act_id), displayLog: true);
			btl_playseq.btlPlaySeq.SetExitTurn(mainScene);
			seq.End();
			return 1;
		}
		charaInfoPtrScene.ResetSeq(mainScene);
		// Ids below 4 pass through CheckPCUnitID directly. Ids at or above BTL_USER_UNIT_ID have
		// that offset removed first, so BTL_USER_UNIT_ID + 2 becomes CheckPCUnitID(2). Any other
		// id is used unchanged.
		if (unit_id < 4)
		{
			unit_id = btl_ext_func.CheckPCUnitID(unit_id);
		}
		if (unit_id >= btl_chrinfo.BTL_USER_UNIT_ID)
		{
			unit_id = btl_ext_func.CheckPCUnitID(unit_id - btl_chrinfo.BTL_USER_UNIT_ID);
		}
		if ((seq.mot_info = btl_motinfo.btlMotInfoMan.Search(unit_id, true)) == null)
		{
			PlaySeqFuncLog(string.Format("BPS_CTRL_START() : BTL_MOTION_INFOの取得に失敗 : SCN_ID = {0}, CHR_ID = {1}, ACT_ID = {2}\n", scene_id, unit_id, act_id), displayLog: true);
			btl_playseq.btlPlaySeq.SetExitTurn(mainScene);
			seq.End();
			return 1;
		}
		// Gathers every command of this unit whose id equals act_id; the buffer holds up to 16
		// matches.
		BIC_COMMAND[] candidates = new BIC_COMMAND[16];
		BIC_COMMAND command = null;
		int candidateNum = 0;
		for (int i = 0; i < seq.mot_info.com_num; i++)
		{
			command = seq.mot_info.command[i];
			if (command.id == act_id)
			{
				candidates[candidateNum++] = command;
			}
		}
		if (candidateNum > 0)
		{
			// Picks one match at random. With 3 candidates and rand() returning 7, 7 % 3 = 1
			// selects the second match.
			seq.bic_com.Copy(candidates[Conversion.rand() % candidateNum]);
			seq.bic_com.ResetCodeCnt();
		}
		else
		{
			// With no match in the unit's own command list, falls back to SearchActID on the
			// motion info manager.
			if ((command = btl_motinfo.btlMotInfoMan.SearchActID(unit_id, act_id)) == null)
			{
				PlaySeqFuncLog(string.Format("BPS_CTRL_START() : BIC_COMMANDの取得に失敗 : SCN_ID = {0}, CHR_ID = {1}, ACT_ID = {2}\n", scene_id, unit_id, act_id), displayLog: true);
				btl_playseq.btlPlaySeq.SetExitTurn(mainScene);
				seq.End();
				return 1;
			}
			seq.bic_com.Copy(command);
			seq.bic_com.ResetCodeCnt();
		}
		// In preload mode the chosen command is also copied into the shared static play_bic_com.
		if (bPreload)
		{
			play_bic_com.Copy(seq.bic_com);
		}
		// Execution starts at the code returned by GetCode, with code_step at its first step.
		seq.bic_code.Copy(seq.bic_com.GetCode());
		seq.code_step = 0;
		PlaySeqFuncLog(string.Format("BPS_CTRL_START() : 制御シーケンスを起動 {0}: SCN_ID = {1}, CHR_ID = {2}, ACT_ID = {3}\n", seq.number, scene_id, unit_id, act_id), displayLog: false);
		return 0;
	}

	/// <summary>
	/// Stores blur, frame count and type as shorts in iprm[0..2]. The step counter starts at the
	/// truncated frame count held in iprm[1].
	/// </summary>
	public static int BPS_MOTION_BLUR_START(int blur, int frm, int typ)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_MOTION_BLUR;
		seq.iprm[0] = (short)blur;
		seq.iprm[1] = (short)frm;
		seq.iprm[2] = (short)typ;
		seq.step = seq.iprm[1];
		return 0;
	}

	/// <summary>
	/// Records the scene id in iprm[0] and zeroes iprm[1].
	/// </summary>
	public static int BPS_DEAD_START(int scene_id)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_DEAD;
		seq.iprm[0] = (short)scene_id;
		seq.iprm[1] = 0;
		return 0;
	}

	/// <summary>
	/// Stores the character's current position in vec[0]. Returns 1 if the scene has no character
	/// for scn_id, after the slot has already been initialised.
	/// </summary>
	public static int BPS_CHARA_SHAKE_START(dqCScene scene, int scn_id)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_CHARA_SHAKE;
		CCharacter2 character = scene.GetCharacter(scn_id);
		if (character == null)
		{
			return 1;
		}
		seq.iprm[0] = (short)scn_id;
		seq.vec[0] = character.GetPosition();
		return 0;
	}

	/// <summary>
	/// Slot layout: iprm[0..tgt_num-1] hold target scene ids, iprm[16] the target count, iprm[17]
	/// the interval, iprm[18] starts at 0, iprm[19] the position type; str[0] and str[1] hold the
	/// effect path and motion name. tgt_num must stay at most 16, otherwise target ids run into the
	/// count slot.
	/// </summary>
	public static int BPS_EACH_EFFECT_START(dqCScene scene, VIS_COMMAND_OBJ vis, int[] tgt_scene_id, int tgt_num, string eff_path, string mot_name, int interval, int pos_type)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_EACH_EFFECT;
		seq.vis_com_obj.Copy(vis);
		seq.str[0] = eff_path;
		seq.str[1] = mot_name;
		seq.iprm[16] = (short)tgt_num;
		seq.iprm[17] = (short)interval;
		for (int i = 0; i < tgt_num; i++)
		{
			seq.iprm[i] = (short)tgt_scene_id[i];
		}
		seq.iprm[18] = 0;
		seq.iprm[19] = (short)pos_type;
		seq.cnt = 0;
		seq.step = 0;
		// work[0] starts at 2; cnt and step start at 0.
		seq.work[0] = 2;
		return 0;
	}

	/// <summary>
	/// Builds the list of motion names to play on scene_id and stores it in a new BPS_CHARA_MOTION
	/// sequence. Generic names are replaced by def_name entries that depend on save data and on the
	/// item being used.
	/// </summary>
	public static int BPS_CHARA_MOTION_START(dqCScene scene, int scene_id, string[] mot_name, int num, int delay = 0)
	{
		// Negative ids are rejected. A dead character is accepted only while zaolic_flag is set. A
		// party scene id needs character info, but ids at or above PARTY_SCENE_NUM without info
		// are accepted.
		if (scene_id < 0)
		{
			return 1;
		}
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		if (charaInfoPtrScene != null && !charaInfoPtrScene.IsAlive())
		{
			if (!btl_playseq.btlPlaySeq.zaolic_flag)
			{
				return 1;
			}
		}
		else if (scene_id < CBattleCharaMan.PARTY_SCENE_NUM && charaInfoPtrScene == null)
		{
			return 1;
		}
		string[] motNames = new string[32];
		for (int i = 0; i < num; i++)
		{
			// A null name ends the list early; num becomes the count of names before it.
			if (mot_name[i] == null)
			{
				num = i;
				break;
			}
			// MOT_CALL1, 2 and 3 map to def_name 2/3, 4/5 and 6/7. The first of each pair is used
			// when CheckSwordType(0) returns 1.
			if (mot_name[i] == "MOT_CALL1")
			{
				if (dq_main.SaveData.UserData.CheckSwordType(0) == 1)
				{
					motNames[i] = def_name[2];
				}
				else
				{
					motNames[i] = def_name[3];
				}
				continue;
			}
			if (mot_name[i] == "MOT_CALL2")
			{
				if (dq_main.SaveData.UserData.CheckSwordType(0) == 1)
				{
					motNames[i] = def_name[4];
				}
				else
				{
					motNames[i] = def_name[5];
				}
				continue;
			}
			if (mot_name[i] == "MOT_CALL3")
			{
				if (dq_main.SaveData.UserData.CheckSwordType(0) == 1)
				{
					motNames[i] = def_name[6];
				}
				else
				{
					motNames[i] = def_name[7];
				}
				continue;
			}
			// For party members, MOT_ITEM_UP is resolved by comparing the used item with equip
			// slot 0, then slot 2. The motion is chosen by scene id and the weapon type from
			// CheckSwordType. A weapon type with no case leaves this entry null.
			if (scene_id < CBattleCharaMan.PARTY_SCENE_NUM && mot_name[i] == "MOT_ITEM_UP")
			{
				VIS_COMMAND_OBJ vis_com_obj = dq_battle.btlMainInfo.vis_com_obj;
				if (vis_com_obj == null)
				{
					// Without a command object the entry stays null and num is unchanged.
					continue;
				}
				int use_item_no = vis_com_obj.use_item_no;
				// Equip slot 0 matches use odd def_name indices from 21 to 45.
				if (dq_main.SaveData.UserData.GetNowEquipNo(scene_id, 0) == use_item_no)
				{
					int weaponType = dq_main.SaveData.UserData.CheckSwordType(scene_id);
					switch (scene_id)
					{
					case 0:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[21];
							break;
						case EQUIPTYPE.WTYPE_SPEAR:
							motNames[i] = def_name[25];
							break;
						case EQUIPTYPE.WTYPE_BUMERAN:
							motNames[i] = def_name[23];
							break;
						}
						break;
					case 1:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_TOMAHOKE:
							motNames[i] = def_name[27];
							break;
						case EQUIPTYPE.WTYPE_KNOCK:
							motNames[i] = def_name[29];
							break;
						case EQUIPTYPE.WTYPE_SICKLE:
							motNames[i] = def_name[31];
							break;
						case EQUIPTYPE.WTYPE_CHAIN:
							motNames[i] = def_name[33];
							break;
						}
						break;
					case 2:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_WHIPE:
							motNames[i] = def_name[41];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[35];
							break;
						case EQUIPTYPE.WTYPE_SHOWTSW:
							motNames[i] = def_name[43];
							break;
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[45];
							break;
						}
						break;
					case 3:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
						case EQUIPTYPE.WTYPE_RAYPIA:
							motNames[i] = def_name[21];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[35];
							break;
						case EQUIPTYPE.WTYPE_BOW_BIG:
							motNames[i] = def_name[37];
							break;
						case EQUIPTYPE.WTYPE_BOW_SMALL:
							motNames[i] = def_name[39];
							break;
						}
						break;
					}
				}
				else if (dq_main.SaveData.UserData.GetNowEquipNo(scene_id, 2) == use_item_no)
				{
					int weaponType = dq_main.SaveData.UserData.CheckSwordType(scene_id);
					switch (scene_id)
					{
					case 0:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[47];
							break;
						case EQUIPTYPE.WTYPE_BUMERAN:
							motNames[i] = def_name[49];
							break;
						case EQUIPTYPE.WTYPE_SPEAR:
							motNames[i] = def_name[51];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[53];
							break;
						}
						break;
					case 1:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_TOMAHOKE:
							motNames[i] = def_name[47];
							break;
						case EQUIPTYPE.WTYPE_KNOCK:
							motNames[i] = def_name[49];
							break;
						case EQUIPTYPE.WTYPE_SICKLE:
							motNames[i] = def_name[51];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[53];
							break;
						case EQUIPTYPE.WTYPE_CHAIN:
							motNames[i] = def_name[55];
							break;
						case EQUIPTYPE.WTYPE_BOWGAN:
							break;
						}
						break;
					case 2:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_WHIPE:
							motNames[i] = def_name[47];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[49];
							break;
						case EQUIPTYPE.WTYPE_SHOWTSW:
							motNames[i] = def_name[51];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[53];
							break;
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[55];
							break;
						}
						break;
					case 3:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
						case EQUIPTYPE.WTYPE_RAYPIA:
							motNames[i] = def_name[47];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[49];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[53];
							break;
						case EQUIPTYPE.WTYPE_BOW_BIG:
							motNames[i] = def_name[55];
							break;
						case EQUIPTYPE.WTYPE_BOW_SMALL:
							motNames[i] = def_name[57];
							break;
						}
						break;
					}
				}
				else
				{
					// When neither slot holds the used item, def_name[59] is written and
					// def_name[0] is inserted after it. The loop index and num both advance by
					// one, so the inserted entry is not overwritten on the next pass.
					motNames[i] = def_name[59];
					motNames[++i] = def_name[0];
					num++;
				}
			}
			else if (scene_id < CBattleCharaMan.PARTY_SCENE_NUM && mot_name[i] == "MOT_ITEM_DOWN")
			{
				if (dq_battle.btlMainInfo.vis_com_obj == null)
				{
					continue;
				}
				int use_item_no2 = dq_battle.btlMainInfo.vis_com_obj.use_item_no;
				if (dq_main.SaveData.UserData.GetNowEquipNo(scene_id, 0) == use_item_no2)
				{
					int weaponType = dq_main.SaveData.UserData.CheckSwordType(scene_id);
					switch (scene_id)
					{
					case 0:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[22];
							break;
						case EQUIPTYPE.WTYPE_SPEAR:
							motNames[i] = def_name[26];
							break;
						case EQUIPTYPE.WTYPE_BUMERAN:
							motNames[i] = def_name[24];
							break;
						}
						break;
					case 1:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_TOMAHOKE:
							motNames[i] = def_name[28];
							break;
						case EQUIPTYPE.WTYPE_KNOCK:
							motNames[i] = def_name[30];
							break;
						case EQUIPTYPE.WTYPE_SICKLE:
							motNames[i] = def_name[32];
							break;
						case EQUIPTYPE.WTYPE_CHAIN:
							motNames[i] = def_name[34];
							break;
						}
						break;
					case 2:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_WHIPE:
							motNames[i] = def_name[42];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[36];
							break;
						case EQUIPTYPE.WTYPE_SHOWTSW:
							motNames[i] = def_name[44];
							break;
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[46];
							break;
						}
						break;
					case 3:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
						case EQUIPTYPE.WTYPE_RAYPIA:
							motNames[i] = def_name[22];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[36];
							break;
						case EQUIPTYPE.WTYPE_BOW_BIG:
							motNames[i] = def_name[38];
							break;
						case EQUIPTYPE.WTYPE_BOW_SMALL:
							motNames[i] = def_name[40];
							break;
						}
						break;
					}
				}
				else
				{
					// If neither equip slot holds the used item, the list is cut off at this entry
					// instead of inserting anything.
					if (dq_main.SaveData.UserData.GetNowEquipNo(scene_id, 2) != use_item_no2)
					{
						num = i;
						break;
					}
					int weaponType = dq_main.SaveData.UserData.CheckSwordType(scene_id);
					switch (scene_id)
					{
					case 0:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[48];
							break;
						case EQUIPTYPE.WTYPE_BUMERAN:
							motNames[i] = def_name[50];
							break;
						case EQUIPTYPE.WTYPE_SPEAR:
							motNames[i] = def_name[52];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[54];
							break;
						}
						break;
					case 1:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_TOMAHOKE:
							motNames[i] = def_name[48];
							break;
						case EQUIPTYPE.WTYPE_KNOCK:
							motNames[i] = def_name[50];
							break;
						case EQUIPTYPE.WTYPE_SICKLE:
							motNames[i] = def_name[52];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[54];
							break;
						case EQUIPTYPE.WTYPE_CHAIN:
							motNames[i] = def_name[56];
							break;
						case EQUIPTYPE.WTYPE_BOWGAN:
							break;
						}
						break;
					case 2:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_WHIPE:
							motNames[i] = def_name[48];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[50];
							break;
						case EQUIPTYPE.WTYPE_SHOWTSW:
							motNames[i] = def_name[52];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[54];
							break;
						case EQUIPTYPE.WTYPE_SWORD:
							motNames[i] = def_name[56];
							break;
						}
						break;
					case 3:
						switch ((EQUIPTYPE)weaponType)
						{
						case EQUIPTYPE.WTYPE_SWORD:
						case EQUIPTYPE.WTYPE_RAYPIA:
							motNames[i] = def_name[48];
							break;
						case EQUIPTYPE.WTYPE_STICK:
							motNames[i] = def_name[50];
							break;
						case EQUIPTYPE.WTYPE_NONE:
							motNames[i] = def_name[54];
							break;
						case EQUIPTYPE.WTYPE_BOW_BIG:
							motNames[i] = def_name[56];
							break;
						case EQUIPTYPE.WTYPE_BOW_SMALL:
							motNames[i] = def_name[58];
							break;
						}
						break;
					}
				}
			}
			else
			{
				// Every other name, including the item names for non-party scene ids, is copied
				// unchanged.
				motNames[i] = mot_name[i];
			}
		}
		// Nothing is started if no name survived, for example when the first name is null.
		if (num <= 0)
		{
			return 1;
		}
		BTL_PLAY_SEQ[] motionSeqs = new BTL_PLAY_SEQ[btl_playseq.BTL_PLAY_SEQ_NUM];
		// Ends any motion sequence already running for this scene id, so the character has only
		// the new one.
		int motionSeqNum = btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_CHARA_MOTION, motionSeqs, btl_playseq.BTL_PLAY_SEQ_NUM);
		for (int j = 0; j < motionSeqNum; j++)
		{
			if (motionSeqs[j].iprm[0] == scene_id)
			{
				motionSeqs[j].End();
			}
		}
		BTL_PLAY_SEQ seq = new BTL_PLAY_SEQ();
		if ((seq = btl_playseq.btlPlaySeq.GetSeq()) == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_CHARA_MOTION;
		// Slot layout: iprm[0] holds the scene id, iprm[1] the name count and iprm[2] the delay;
		// str[0..num-1] hold the resolved names.
		seq.iprm[0] = (short)scene_id;
		seq.iprm[1] = (short)num;
		for (int k = 0; k < num; k++)
		{
			seq.str[k] = motNames[k];
		}
		seq.iprm[2] = (short)delay;
		seq.step = 0;
		if (charaInfoPtrScene != null)
		{
			// When the character has an AI target, the rotation of that target's character is
			// stored in vec[0].
			BTL_CHARA_INFO charaInfoPtrGroupList = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(charaInfoPtrScene.ai_params.target_group_id, charaInfoPtrScene.ai_params.target_group_list_id);
			if (charaInfoPtrGroupList != null)
			{
				CCharacter2 character = scene.GetCharacter(charaInfoPtrGroupList.scene_id);
				if (character != null)
				{
					seq.vec[0] = character.GetRotation();
				}
			}
		}
		// This branch runs only when the character info lookup tests false. If the first motion is
		// one of the three listed names, the scene_id character is rescaled by the acting
		// character's size relative to scene character 0.
		if (!charaInfoPtrScene)
		{
			if (motNames[0] == "ためる入り" || motNames[0] == "ためる" || motNames[0] == "ためる全")
			{
				VIS_COMMAND_OBJ vis_com_obj2 = dq_battle.btlMainInfo.vis_com_obj;
				CCharacter2 baseChara = scene.GetCharacter(0);
				CCharacter2 actChara = scene.GetCharacter(vis_com_obj2.act_scene_id);
				CCharacter2 selfChara = scene.GetCharacter(scene_id);
				float baseWidth = baseChara.GetWidth();
				float baseHeight = baseChara.GetHeight();
				float actWidth = actChara.GetWidth();
				float actHeight = actChara.GetHeight();
				string filepath = actChara.unityCharacter.filepath;
				if (filepath != null)
				{
					// The lookup of fixed sizes by model file is built on first use and kept in
					// the static sizeTypeByModelFile.
					if (sizeTypeByModelFile == null)
					{
						Dictionary<string, int> dictionary = new Dictionary<string, int>(8);
						dictionary.Add("chara/en108a.unity3d", 0);
						dictionary.Add("chara/en109a.unity3d", 0);
						dictionary.Add("chara/ookiduchi.unity3d", 1);
						dictionary.Add("chara/en094a.unity3d", 1);
						dictionary.Add("chara/arumira-zi.unity3d", 2);
						dictionary.Add("chara/en078a.unity3d", 3);
						dictionary.Add("chara/en061a.unity3d", 4);
						dictionary.Add("chara/en073a.unity3d", 5);
						sizeTypeByModelFile = dictionary;
					}
					if (sizeTypeByModelFile.TryGetValue(filepath, out var sizeType))
					{
						// For listed model files, the measured width and height of the acting
						// character are replaced by fixed values.
						switch (sizeType)
						{
						case 0:
							actWidth = 10f;
							actHeight = 18f;
							break;
						case 1:
							actWidth = 7f;
							actHeight = 14f;
							break;
						case 2:
							actWidth = 7f;
							actHeight = 8f;
							break;
						case 3:
							actWidth = 8f;
							actHeight = 10f;
							break;
						case 4:
							actWidth = 9f;
							actHeight = 12f;
							break;
						case 5:
							actWidth = 14f;
							actHeight = 17f;
							break;
						}
					}
				}
				// Scale is the size ratio. An acting width of 10 over a base width of 5 gives 2 on
				// X and Z; height gives Y the same way. The checks below use the sizes after any
				// override: 30 by 30 forces 1.7 on all axes, and 24 by 46 forces 1.5.
				float scaleXZ = actWidth / baseWidth;
				float scaleY = actHeight / baseHeight;
				if (actWidth == actHeight && actWidth == 30f)
				{
					scaleY = (scaleXZ = 1.7f);
				}
				else if (actWidth == 24f && actHeight == 46f)
				{
					scaleY = (scaleXZ = 1.5f);
				}
				selfChara.SetScale(scaleXZ, scaleY, scaleXZ);
			}
		}
		// Builds one log line per stored name, read back from seq.str.
		string mot_log = string.Empty;
		for (int l = 0; l < num; l++)
		{
			mot_log += string.Format("\tmot_name[{0}] = {1}\n", l, seq.str[l]);
		}
		PlaySeqFuncLog(string.Format("BPS_CHARA_MOTION_START() : キャラモーションを開始 : scene = {0}\n", seq.iprm[0]), displayLog: false);
		PlaySeqFuncLog("\n" + mot_log, displayLog: false);
		return 0;
	}

	/// <summary>
	/// Starts a BPS_CTRL sequence for chr_id as given, without unit id conversion, preload handling
	/// or exit-turn calls. Both lookups run before a slot is taken, so failure needs no End.
	/// </summary>
	public static int BPS_EXT_CTRL_START(dqCScene scene, VIS_COMMAND_OBJ vis, int chr_id, ACTION_LIST_E act_id, int scene_id)
	{
		BTL_MOTION_INFO motInfo = btl_motinfo.btlMotInfoMan.Search(chr_id, true);
		BIC_COMMAND command = btl_motinfo.btlMotInfoMan.SearchActID(chr_id, act_id);
		if (motInfo == null || command == null)
		{
			return 1;
		}
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_CTRL;
		seq.mot_info = motInfo;
		seq.bic_com.Copy(command);
		// Unlike BPS_CTRL_START, execution begins at command.code[0], and both the code and
		// argument counters are reset.
		seq.bic_code.Copy(command.code[0]);
		seq.code_step = 0;
		seq.bic_com.ResetCodeCnt();
		seq.bic_code.ResetArgCnt();
		seq.vis_com_obj.Copy(vis);
		seq.act_scene_id = scene_id;
		PlaySeqFuncLog(string.Format("BPS_EXT_CTRL_START() : 拡張制御シーケンスを起動します。 {0}: ID {1} / {2}\n", seq.number, chr_id, act_id), displayLog: false);
		return 0;
	}

	/// <summary>
	/// Fades the battle background toward alpha over frm frames, after ending every running
	/// BPS_BG_FADE sequence.
	/// </summary>
	public static int BPS_BG_FADE_START(dqCScene scene, float alpha, int frm)
	{
		// The target alpha is scaled by the current map's m_anten. With no map info it becomes 0.
		BTL_MAPINFO mapInfo = dq_mapinfo.SearchBattleMapInfo(dq_mapjump.GetNowMapNo());
		if (mapInfo == null)
		{
			alpha = 0f;
		}
		else
		{
			alpha *= mapInfo.m_anten;
		}
		// On maps with sun_exist set, the alpha is kept only when the scene time lies in [9, 17).
		// At any other time it becomes 0.
		if (mapInfo != null && mapInfo.sun_exist != 0)
		{
			float time = scene.GetTime();
			if (time < 7f)
			{
				alpha *= 0f;
			}
			else if (time < 9f)
			{
				alpha *= 0f;
			}
			else if (time < 17f)
			{
				alpha *= 1f;
			}
			else if (time < 19f)
			{
				alpha *= 0f;
			}
			else
			{
				alpha *= 0f;
			}
		}
		// The per-frame step covers the distance from the current bl_alpha over the adjusted frame
		// count. From 0.2 to 0.6 over 20 frames it is 0.02.
		int fadeFrm = GameDeltaFrame.TIMESPEED_ADJUSTRATE(frm);
		float diff = alpha - dq_battle.btlMainInfo.bl_alpha;
		float stepAlpha = diff / fadeFrm;
		BTL_PLAY_SEQ[] fadeSeqs = new BTL_PLAY_SEQ[btl_playseq.BTL_PLAY_SEQ_NUM];
		int fadeSeqNum = btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_BG_FADE, fadeSeqs, btl_playseq.BTL_PLAY_SEQ_NUM);
		for (int i = 0; i < fadeSeqNum; i++)
		{
			fadeSeqs[i].End();
		}
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_BG_FADE;
		// cnt holds the adjusted frame count, fprm[0] the target and fprm[1] the per-frame step.
		seq.cnt = fadeFrm;
		seq.fprm[0] = alpha;
		seq.fprm[1] = stepAlpha;
		return 0;
	}

	/// <summary>
	/// Scales a character toward scale over frm frames. vec[0] holds the target and vec[1] the
	/// per-frame increment.
	/// </summary>
	public static int BPS_MOVE_SCALE_START(dqCScene scene, int scene_id, Vector3 scale, int frm)
	{
		// A zero frame count is rejected before it could reach the 1f / frm division below.
		if (frm == 0)
		{
			return 1;
		}
		frm = GameDeltaFrame.TIMESPEED_ADJUSTRATE(frm);
		CCharacter2 character = scene.GetCharacter(scene_id);
		if (character == null)
		{
			return 1;
		}
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_MOVE_SCALE;
		seq.iprm[0] = (short)scene_id;
		seq.vec[0] = scale;
		seq.cnt = frm;
		Vector3 nowScale = character.GetScale();
		// The increment is (target - current) / frames. Going from (1,1,1) to (2,2,2) over 10
		// adjusted frames adds 0.1 per axis each frame.
		mg_calc.mgVu0SubVector(out var diff, scale, nowScale);
		mg_calc.mgVu0ScaleVector(out seq.vec[1], diff, 1f / frm);
		return 0;
	}

	/// <summary>
	/// Stores the sound name in str[0], the play count in iprm[0] and the interval in iprm[1]; cnt
	/// and step start at 0.
	/// </summary>
	public static int BPS_EACH_EXT_SE_START(string se_name, int num, int interval)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_EACH_EXT_SE;
		seq.str[0] = se_name;
		seq.iprm[0] = (short)num;
		seq.iprm[1] = (short)interval;
		seq.cnt = 0;
		seq.step = 0;
		return 0;
	}

	/// <summary>
	/// Sets up a fleeing monster. vec[0] holds a horizontal velocity pointing away from the
	/// character's current facing. The slot is ended if the character is missing.
	/// </summary>
	public static int BPS_ESCAPE_E_START(dqCScene scene, int scene_id)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_ESCAPE_E;
		seq.iprm[0] = (short)scene_id;
		CCharacter2 character = scene.GetCharacter(scene_id);
		if (character == null)
		{
			seq.End();
			return 1;
		}
		// Speed is 0.8 plus 0.2 times BattleRnd.
		float speed = 0.8f + btl_ext_func.BattleRnd() * 0.2f;
		// Adding PI to the Y rotation turns the direction around; mgAngleLimit brings the angle
		// back into its range. sin and cos of that angle give the X and Z parts.
		float angle = mg_calc.mgAngleLimit(character.GetRotation().y + Mathf.PI);
		seq.vec[0].x = Conversion.sin(angle) * speed;
		seq.vec[0].y = 0f;
		seq.vec[0].z = Conversion.cos(angle) * speed;
		// The escape is registered with btlPutMons only after the sequence is set up.
		btl_putmons.btlPutMons.Escape(scene_id);
		return 0;
	}

	/// <summary>
	/// Moves a character in a straight line to pos. vec[0] holds the target and vec[1] the per-step
	/// velocity. A dead character is rejected, but a scene id with no character info is accepted.
	/// </summary>
	public static int BPS_MOVE2_START(dqCScene scene, int scene_id, Vector3 pos, int frame)
	{
		BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		if (charaInfoPtrScene != null && !charaInfoPtrScene.IsAlive())
		{
			return 1;
		}
		CCharacter2 character = scene.GetCharacter(scene_id);
		if (character == null)
		{
			return 1;
		}
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_MOVE2;
		seq.iprm[0] = (short)scene_id;
		seq.vec[0] = pos;
		Vector3 position = character.GetPosition();
		mg_calc.mgVu0SubVector(out var dir, pos, position);
		// Speed is the distance divided by the adjusted frame count: 30 units over an adjusted 15
		// gives 2 per step along the normalised direction. cnt keeps the unadjusted frame value.
		float speed = mg_calc.mgDistVector(dir);
		speed /= GameDeltaFrame.TSPEED_ADJUSTRATE_F(frame);
		mg_calc.mgVu0Normalize(out dir, dir);
		mg_calc.mgVu0ScaleVector(out seq.vec[1], dir, speed);
		seq.cnt = frame;
		return 0;
	}

	/// <summary>
	/// Starts background loading for unit_id. Loading begins on the file side, read_stack is
	/// cleared and then filled by LoadBG, and the slot keeps both stacks along with the unit id in
	/// iprm[0].
	/// </summary>
	public static int BPS_LOADBG_CHARA_START(int unit_id, ref mgCStack read_stack, ref mgCStack stack)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_LOADBG_CHARA;
		@file.StartReadBG();
		read_stack.Clear();
		buildMonster.btlBuildMonster.LoadBG(unit_id, read_stack);
		seq.stack = stack;
		seq.read_stack = read_stack;
		seq.iprm[0] = (short)unit_id;
		return 0;
	}

	/// <summary>
	/// Lines up all num characters first, even when no slot is free, then records at most 8 scene
	/// ids in iprm[0..7], with the stored count in iprm[8].
	/// </summary>
	public static void BPS_SLIME_COMBINE_START(dqCScene scene, int[] scene_id, int num)
	{
		btl_ext_func.BtlCharaLineUpSceneID(scene, scene_id, num);
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq != null)
		{
			seq.Init();
			seq.seq_id = BTL_PLAY_SEQ_ID.BPS_SLIME_COMBINE;
			if (num > 8)
			{
				num = 8;
			}
			for (int i = 0; i < num; i++)
			{
				seq.iprm[i] = (short)scene_id[i];
			}
			seq.step = 0;
			seq.cnt = 0;
			seq.iprm[8] = (short)num;
			seq.iprm[9] = 0;
			// The offset (0, 0, -100) is rotated by the battle field angle, or by that angle plus
			// PI when the first character's IsSide() is nonzero. The result is stored in vec[0];
			// it stays unset if that character has no info.
			Vector3 v = new Vector3(0f, 0f, -100f);
			BTL_CHARA_INFO charaInfoPtrScene = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id[0]);
			if (charaInfoPtrScene != null)
			{
				Matrix4x4 rot;
				if (charaInfoPtrScene.IsSide() == 0)
				{
					mg_calc.mgRotMatrixY(out rot, dq_battle.btlMainInfo.field_angle);
				}
				else
				{
					mg_calc.mgRotMatrixY(out rot, mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + Mathf.PI));
				}
				mg_calc.mgApplyMatrixW0(out seq.vec[0], rot, v);
			}
		}
	}

	/// <summary>
	/// Stores the scene id and type in iprm[0] and iprm[1], and sets cnt to the unadjusted frame
	/// count. Nothing happens when no slot is free.
	/// </summary>
	public static void BPS_DRAW_OFF_FRAME_START(int scene_id, int frame, int type = 0)
	{
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq != null)
		{
			seq.Init();
			seq.seq_id = BTL_PLAY_SEQ_ID.BPS_DRAW_OFF_FRAME;
			seq.iprm[0] = (short)scene_id;
			seq.iprm[1] = (short)type;
			seq.cnt = frame;
		}
	}
}
