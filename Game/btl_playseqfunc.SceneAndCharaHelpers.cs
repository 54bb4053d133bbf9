/*
 * Helpers for the battle play sequence that either apply a visual change to a scene object at once
 * or reserve a slot from btl_playseq.btlPlaySeq.GetSeq() and fill it with an ID, a frame count and
 * per-frame deltas for that system to run later. The fade, rotation, scaling, delayed-impact and
 * voice helpers share one pattern: Init the slot first, then write seq_id, cnt and the iprm, fprm
 * or vec parameters. Resolvers turn script tokens into scene IDs, camera position IDs or load
 * paths, reading the current command in dq_battle.btlMainInfo and the temporary object table.
 * Costume swap, monster replacement, SE offset and impact position helpers act directly on the
 * scene and character manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// バトルプレイシーケンスヘルパー
/// </summary>
public static partial class btl_playseqfunc
{
	/// <summary>
	/// キャラクターのフェード
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="scene_id"></param>
	/// <param name="start"></param>
	/// <param name="end"></param>
	/// <param name="frm"></param>
	/// <param name="isout"></param>
	/// <returns></returns>
	public static int SET_CHARA_FADE(dqCScene scene, int scene_id, float start, float end, int frm, bool isout)
	{
		// 指定したシーンが見つからない場合は失敗
		CCharacter2 chara = scene.GetCharacter(scene_id);
		// A missing character makes the call fail with 1, and no sequence slot is taken.
		if (chara == null)
		{
			return 1;
		}

		// 省略指定
		if (frm == 0)
		{
			chara.SetCharaAlpha(end);
			return 0;
		}

		// シーケンスの登録
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		// GetSeq returns null when no slot is free, and then the fade fails with 1.
		if (seq == null)
		{
			return 1;
		}
		// Init must come before the fields are set so that no values are left over from a slot's
		// earlier use.
		seq.Init();
		seq.seq_id = isout ? BTL_PLAY_SEQ_ID.BPS_FADE_OUT : BTL_PLAY_SEQ_ID.BPS_FADE_IN;
		// This is the per-frame step. For example, start 0, end 1 and frm 10 give 0.1 per frame
		// over 10 frames.
		float delta = ((end - start) / frm);
		seq.cnt = frm;
		seq.iprm[0] = (short)scene_id;	// 対象シーンのID
		// The fade direction is stored twice, once as the sequence ID and once as a 0/1 flag that
		// says whether the character ends up hidden.
		seq.iprm[1] = (short)((isout) ? 1 : 0);	//キャラクターが消えるか

		seq.fprm[0] = start;	// 開始値
		seq.fprm[1] = delta;	// D値

		return 0;
	}
	/// <summary>
	/// フレームのフェードを設定
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="pf"></param>
	/// <param name="start"></param>
	/// <param name="end"></param>
	/// <param name="frm"></param>
	/// <param name="delay"></param>
	public static void SET_FRAME_FADE(dqCScene scene, ref mgCFrame pf, float start, float end, int frm, int delay = 0)
	{
		// 補正
		if (pf == null)
		{
			// A null frame or a zero frame count leaves the frame's current fade untouched and
			// queues nothing.
			return;
		}

		// 省略指定
		if (frm == 0)
		{
			return;
		}

		// シーケンスの登録
		BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
		if (seq == null)
		{
			return;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_FRAME_FADE;
		float delta = ((end - start) / frm);
		// Unlike the character fade, the end value is also stored in fprm[2], and the delay goes
		// into iprm[0] as a short.
		seq.cnt = frm;
		seq.pf = pf;
		seq.fprm[0] = start;	// 開始値
		seq.fprm[1] = delta;	// D値
		seq.fprm[2] = end;	// 終了値
		seq.iprm[0] = (short)delay;	// ディレイ
	}
	/// <summary>
	/// バトルプレイシーケンス・回転
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="scene_id"></param>
	/// <param name="rot"></param>
	/// <param name="frm"></param>
	/// <returns></returns>
	public static int BPS_ROTATION_START(dqCScene scene, int scene_id, float rot, int frm)
	{
		// 指定したシーンが見つからない場合は失敗
		CCharacter2 chara = scene.GetCharacter(scene_id);
		if (chara == null)
		{
			return 1;
		}
		//目標の角度に向くようにつくる
		Vector3 chara_rot = chara.GetRotation();
		// Only the Y (yaw) component is turned, starting from the character's current yaw.
		float start = chara_rot.y;	//スタート時の角度
		float end = rot;	//目標の角度
		// The frame count is adjusted for game speed before the step is derived, so d and cnt both
		// use the adjusted count. For example, a yaw of 0, a target of 1.5 and an adjusted count
		// of 30 give d = 0.05.
		frm = GameDeltaFrame.TIMESPEED_ADJUSTRATE(frm);
		float d = (end - start) / frm;	//  d値

		// シーケンスの登録
		BTL_PLAY_SEQ seq;
		if ((seq = btl_playseq.btlPlaySeq.GetSeq()) == null)
		{
			return 1;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_ROTATION;
		seq.iprm[0] = (short)scene_id;
		seq.fprm[0] = d;
		// The target angle is stored next to the step so that the final value can be reached
		// exactly.
		seq.fprm[1] = end;
        seq.cnt = frm;
		return 0;
	}
	/// <summary>
	/// Scales a character (typ 0), map part (typ 1) or map piece (typ 2) toward x, y, z over frm
	/// frames. obj is cast to the type that matches typ, so a mismatch throws an invalid cast. A
	/// typ outside 0 to 2 sets no target and leaves the starting scale at zero.
	/// </summary>
	public static void SET_SCALING(dqCScene scene, int typ, System.Object obj, float x, float y, float z,int frm, string sub_name)
	{
        Vector3 nSc = Vector3.zero;

		if (obj == null)
		{
			return;
		}

		// シーケンスの登録
		BTL_PLAY_SEQ seq;
		if ((seq = btl_playseq.btlPlaySeq.GetSeq()) == null)
		{
			return;
		}
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_SCALING;

		switch (typ)
		{
			case 0:
				seq.chara = (CCharacter2)obj;
				nSc = seq.chara.GetScale();
				break;
			case 1:
				seq.parts = (CMapParts)obj;
				nSc = seq.parts.GetScale();
				break;
			case 2:
				seq.piece = (CMapPiece)obj;
				nSc = seq.piece.GetScale();
				break;
		}

        // The step divides by a speed-adjusted float count, while cnt stays at the raw frm. For
        // example, a scale of 1 going to 2 over an adjusted 10 gives a step of 0.1 per axis.
        float delta = GameDeltaFrame.TSPEED_ADJUSTRATE_F(frm);
        seq.vec[0] = new Vector3((x - nSc.x) / delta, (y - nSc.y) / delta, (z - nSc.z) / delta);
		seq.vec[1] = new Vector3(x, y, z);
		seq.cnt = frm;
		seq.obj_typ = typ;

		// A non-positive frame count applies the target scale at once and ends the slot that was
		// just reserved.
		if (frm <= 0)
		{
			switch (typ)
			{
				case 0:
					seq.chara.SetScale(x, y, z);
					break;
				case 1:
					seq.parts.SetScale(x, y, z);
					break;
				case 2:
					seq.piece.SetScale(x, y, z);
					break;
			}
			seq.End();
		}

		return;
	}
	/// <summary>
	/// 勝利モーションの開始
	/// </summary>
	/// <param name="scene">シーン</param>
	public static void SetWinMotion(dqCScene scene)
	{
		// Only the first three entries are filled, and the count 3 passed below limits the motion
		// lookup to them.
		String[] hash = new String[4];

		// 登録設定
		hash[0] = def_name[8];
		hash[1] = def_name[9];
		hash[2] = def_name[10];

		//パーティキャラクター勝利モーション
		for (int i = 0; i < user_param.CheckNowPartyExistNum(); i++)
		{
			int id;
			// A negative ID marks an empty party slot, and IDs above 3 are not party characters,
			// so both are skipped.
			if ((id = user_param.GetPartyCharaID(i, 0)) < 0)
			{
				continue;
			}
			if (id > 3)
			{
				continue;
			}

			BPS_CHARA_MOTION_START(scene, id, hash, 3, 0);
			btl_ext_func.SetCharaDrawFlag(scene, id, true);
			// テクスチャの止め処理
			CCharacter2 chara;
			if ((chara = scene.GetCharacter(id)) != null)
			{
				chara.TexAnimeAllOff();
			}
			// 武器OBJのためのシーンONと武器装着消し
			scene.SetActive(SCNID.CHARA, 8 + (id * 3));		// 剣のOBJ描画
			scene.SetActive(SCNID.CHARA, 8 + (id * 3) + 1);	// 刃のOBJ描画
			scene.SetActive(SCNID.CHARA, 8 + (id * 3) + 2);	// 鞘のOBJ描画
			// Equipment 0 is set on the character's PC info after the three separate weapon
			// objects have been activated.
			btl_pcinfo.btlPCInfo[id].ChangeWeapon(0);
		}
		//チャゴス勝利モーション
		if (dq_battle.btlMainInfo.chagos_scene_id != 0)
		{
			BPS_CHARA_MOTION_START(scene, dq_battle.btlMainInfo.chagos_scene_id, hash, 3, 0);
		}
		return;
	}
	/// <summary>
	/// 指定したキャラクターのインパクト要求
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="act_scene_id"></param>
	/// <param name="vis"></param>
	/// <param name="tgt_idx"></param>
	/// <param name="delay"></param>
	public static void BPS_DELAY_IMPACT_START(dqCScene scene, int act_scene_id, VIS_COMMAND_OBJ vis, int tgt_idx, int delay)
	{
		// 補正
		if (scene == null)
		{
			return;
		}
		if (vis == null)
		{
			return;
		}

		// ディレイ
		if (delay > 0)
		{
			// シーケンスの登録
			BTL_PLAY_SEQ seq = btl_playseq.btlPlaySeq.GetSeq();
			if (seq == null)
			{
				return;
			}
			seq.Init();
			seq.seq_id = BTL_PLAY_SEQ_ID.BPS_DELAY_IMPACT;
			seq.act_scene_id = act_scene_id;
			// The command object is copied into the slot, so later changes to vis do not affect
			// the queued impact.
			seq.vis_com_obj.Copy(vis);
			// The delay is speed-adjusted and then narrowed to a short, like the target index.
			seq.iprm[0] = (short)GameDeltaFrame.TIMESPEED_ADJUSTRATE(delay);
			seq.iprm[1] = (short)tgt_idx;
		}
		else
		{
			// With no delay, the impact on target tgt_idx happens now, followed by the instant
			// impact step that uses the whole command.
			BTL_ACTION_TARGETINFO targetinfo = vis.target_info[tgt_idx];
			Impact(scene, act_scene_id, targetinfo, false);
			MiracleSwordInstantImpact(scene, act_scene_id, vis);
		}
	}
	/// <summary>
	/// モンスター及びキャラクターが声を出すストリーム処理起動（プレイシーケンス）
	/// </summary>
	/// <param name="scene_id"></param>
	/// <param name="type"></param>
	/// <param name="delay"></param>
	public static void BPS_STREAM_PLAY(int scene_id, int type, int delay = -1)
	{
		BTL_PLAY_SEQ seq;
		if ((seq = btl_playseq.btlPlaySeq.GetSeq()) == null)
		{
			return;
		}
		// The slot is reserved and tagged for voice, but the file name is resolved and the stream
		// is started right away through btl_strm with the given delay.
		seq.Init();
		seq.seq_id = BTL_PLAY_SEQ_ID.BPS_VOICE_PLAY;

		string file = string.Empty;

		// 各状態のSE登録ファイル名取得
		btl_ext_func.GetBattleVoiceFileName(ref file, scene_id, (btl_ext_func.BTLVOICE)type);

		// SE登録
		btl_strm.PlayBtlStream(scene_id, file, delay);

		return;
	}
	/// <summary>
	/// シーンＩＤを全取得
	/// </summary>
	/// <param name="_pbuf">格納先</param>
	public static void GetSceneIDAll(BTL_PLAY_SEQ seq, int[] _pbuf)
	{
		// Only enabled, alive and non-escaped entries write their scene ID, at the same index as
		// the entry. Other indices keep whatever the caller put there, so the buffer must be
		// pre-filled and hold at least CHARA_MAX items.
		BTL_CHARA_INFO[] _chinf = dq_battle.btlChrMan.GetCharaInfoPtr();

        for (int ent_no = 0; ent_no < CBattleCharaMan.CHARA_MAX; ent_no++)
        {
			if (_chinf[ent_no].IsEnable() == false)
			{
				continue;
			}
			if (_chinf[ent_no].IsAlive() == false)
			{
				continue;
			}
			if (_chinf[ent_no].IsEscape() == true)
			{
				continue;
			}
            _pbuf[ent_no] = _chinf[ent_no].scene_id;
		}
	}
	/// <summary>
	/// シーン名からＩＤを得る
	/// </summary>
	/// <param name="str">シーン名</param>
	/// <param name="seq">実行中のシーケンス</param>
	/// <returns>シーンＩＤ</returns>
	public static int GetSceneID(String str, BTL_PLAY_SEQ seq)
	{
		// The token families are tested in order with Contains. Because the Remove calls below
		// strip the prefix by its length from the start, each prefix is assumed to begin the
		// string.
		if (str == null) return -1;

		if (str.Contains("CHR_ACT"))
		{
			if (str == "CHR_ACT_WEAPON")
			{
				// Weapon tokens exist only for party scene IDs 0 to 3, and any other value returns
				// -1.
				if(seq.act_scene_id >= 4 ) return -1;
				//スティック天地
				if ( dq_main.SaveData.UserData.CheckSwordType(seq.act_scene_id) == (int)EQUIPTYPE.WTYPE_SHOWTSW )				return (int)SCNID.NARI_STICK;
				//セクシー天地
				if ( dq_main.SaveData.UserData.CheckSwordType(seq.act_scene_id) == (int)EQUIPTYPE.WTYPE_KNOCK )				return (int)SCNID.SEXY_STICK;

				// Weapon scene IDs are three apart for each character. For example, act_scene_id 1
				// gives KEN_X + 3, unless a sword type check above has already picked one of the
				// two fixed scene IDs.
				return ((int)SCNID.KEN_X) + (seq.act_scene_id * 3);
			}
			else if (str == "CHR_ACT_BLADE")
			{
				if(seq.act_scene_id >= 4 ) return -1;
				// Blade scene IDs are one apart, so act_scene_id 2 maps to HA_X + 2.
				return ((int)SCNID.HA_X) + (seq.act_scene_id);
			}

			// Any other CHR_ACT token resolves to the actor's own scene ID.
			return seq.act_scene_id;
		}
		else if (str.Contains("CHR_TGT"))
		{
			// Target tokens read the command currently held in dq_battle.btlMainInfo, not the one
			// copied into seq.
			if (dq_battle.btlMainInfo.vis_com_obj == null)
			{
				return -1;
			}
			if (dq_battle.btlMainInfo.vis_com_obj.target_info == null)
			{
				return -1;
			}

			if (str.Contains("CHR_TGT_"))
			{
				string st = str.Remove(0, "CHR_TGT_".Length);
				PlaySeqFuncLog(String.Format("str = {0}, p = {1}\n", str, st));
				int tgt_id;
				// A suffix that does not parse falls back to target 0. For example, CHR_TGT_2
				// reads target_info[2], and CHR_TGT_x reads target_info[0].
				if (!int.TryParse(st, out tgt_id))
				{
					tgt_id = 0;
				}
				if (tgt_id > dq_battle.btlMainInfo.vis_com_obj.target_idnum)
				{
					return -1;
				}

				return dq_battle.btlMainInfo.vis_com_obj.target_info[tgt_id].target_scene_id;
			}
			else
			{
				// A plain CHR_TGT without an index suffix means the first target.
				return dq_battle.btlMainInfo.vis_com_obj.target_info[0].target_scene_id;
			}
		}
		else if (str.Contains("UNIT_"))
		{
			string st = str.Remove(0, "UNIT_".Length);
			// int.Parse throws if the suffix is not numeric.
			int unit_id = int.Parse(st);

			BTL_CHARA_INFO[] chara_info = dq_battle.btlChrMan.GetCharaInfoPtr();

			// Returns the scene ID of the first live, non-escaped, enabled entry whose unit_id
			// matches, or -1 if none matches.
			for (int i = 0; i < CBattleCharaMan.CHARA_MAX; i++)
			{
				if (!chara_info[i].IsEnable())
				{
					continue;
				}
				if (!chara_info[i].IsAlive())
				{
					continue;
				}
				if (chara_info[i].IsEscape())
				{
					continue;
				}

				if (chara_info[i].unit_id == unit_id)
				{
					return chara_info[i].scene_id;
				}
			}

			return -1;
		}
		else if (str.Contains("SCENE_"))
		{
			string st = str.Remove(0, "SCENE_".Length);
			// SCENE_n returns n directly, with no check that the scene exists.
			return int.Parse(st);
		}
		else if (str.Contains("TEAM_"))
		{
			if (dq_battle.btlMainInfo.vis_com_obj == null)
			{
				return -1;
			}
			if (dq_battle.btlMainInfo.vis_com_obj.pVisTechInfo == null)
			{
				return -1;
			}

			string org = string.Empty;
			// sorted is a permutation of indices into act_scene_id. It stays as the identity for
			// plain TEAM_ tokens.
			int[] sorted = { 0, 1, 2, 3 };

			if (str.Contains("TEAM_L") == true)
			{
				// シーンIDを並び替えて、PC、ネコ、NPCで並ぶようにしたものを作る
				int i, j, temp;
				int max = dq_battle.btlMainInfo.vis_com_obj.pVisTechInfo.act_num;

				// More than 4 actors would overrun the four-entry permutation, so such a command
				// yields -1.
				if (max > 4)
				{
					return -1;
				}

				// This sorts the indices so that act_scene_id[sorted[k]] ascends. For example,
				// act_scene_id {3,0,2} with act_num 3 gives sorted {1,2,0}, so TEAM_L0 resolves to
				// 0, TEAM_L1 to 2 and TEAM_L2 to 3.
				for (i = 0; i < max - 1; i++)
				{
					for (j = i + 1; j < max; j++)
					{
						if (dq_battle.btlMainInfo.vis_com_obj.pVisTechInfo.act_scene_id[sorted[i]] < dq_battle.btlMainInfo.vis_com_obj.pVisTechInfo.act_scene_id[sorted[j]])
						{
							continue;
						}
						temp = sorted[i];
						sorted[i] = sorted[j];
						sorted[j] = temp;
					}
				}
				org = str.Remove(0, "TEAM_L".Length);
			}
			else
			{
				org = str.Remove(0, "TEAM_".Length);
			}

			// int.Parse throws on a non-numeric suffix. The checks that follow cap the index at 3
			// and at act_num.
			int ti = int.Parse(org);

			if (ti > 3)
			{
				return -1;
			}

			if (ti > dq_battle.btlMainInfo.vis_com_obj.pVisTechInfo.act_num)
			{
				return -1;		//敵側の人数
			}

			return dq_battle.btlMainInfo.vis_com_obj.pVisTechInfo.act_scene_id[sorted[ti]]; //敵側の人数
		}
		else
		{
			// Any other token is a temporary object name. All matching scene IDs are collected,
			// and the sequence's current eff_index chooses which one is used, giving -1 when the
			// index is out of range.
			int index_num = btl_playseq.BTL_TMP_OBJ_NUM;
			int[] scene_id = new int[btl_playseq.BTL_TMP_OBJ_NUM];
			int index = btl_playseq.btlPlaySeq.eff_index;

			int found_num = btl_playseq.btlPlaySeq.SearchTmpObjID(str, scene_id, index_num);
			if ((0 <= index) && (index < found_num))
			{
				return scene_id[index];
			}
			else
			{
				return -1;
			}
		}
	}
	/// <summary>
	/// ポジション指定名に対する変換
	/// </summary>
	/// <param name="str">ポジション指定名</param>
	/// <returns>変換後のID</returns>
	public static int GetPosID(String str)
	{
		// Matching is exact and case-sensitive. An unknown name, or null, falls through to 0.
		if (str == "POS_ACT")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_ACT;
		}
		else if (str == "POS_TGT")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT;
		}
		else if (str == "POS_ACT_CHR")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_ACT_CHR;
		}
		else if (str == "POS_TGT_CHR")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_CHR;
		}
		else if (str == "POS_ACT_SIDE")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_ACT_SIDE;
		}
		else if (str == "POS_TGT_SIDE")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_SIDE;
		}
		else if (str == "POS_TGT_SIDE_F")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_SIDE_FROM;
		}
		else if (str == "POS_ACT_CHR_F")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_ACT_CHR_FROM;
		}
		else if (str == "POS_TGT_CHR_F")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_CHR_FROM;
		}
		else if (str == "POS_ACT_CTR_F")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_ACT_CTR_FROM;
		}
		else if (str == "POS_TGT_CTR_F")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_CTR_FROM;
		}
		else if (str == "POS_ACT_CHR_ATK")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_ACT_CHR_ATK;
		}
		else if (str == "POS_TGT_CHR_ATK")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_CHR_ATK;
		}
		else if (str == "POS_ACT_CHR_CMD")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_ACT_CHR_CMD;
		}
		else if (str == "POS_TGT_CHR_CMD")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_CHR_CMD;
		}
		else if (str == "POS_TGT_F")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_FROM;
		}
		else if (str == "POS_TGT_GRP")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_GROUP;
		}
		else if (str == "POS_TGT_GRP_F")
		{
			return (int)BTL_POS_ABS_ID.BtlCameraPos_TGT_GRP_FROM;
		}
		else
		{
			return 0;
		}
	}
	/// <summary>
	/// 衣装変更
	/// </summary>
	/// <param name="scene">シーン管理ポインタ</param>
	/// <param name="scene_id">変更シーンID</param>
	/// <param name="type_name">変更種類</param>
	/// <returns>処理結果</returns>
	public static int ChangeSkin(dqCScene scene, int scene_id, string type_name, bool active = true)
	{
		BTL_TMP_OBJ_INFO inf;
		CCharacter2 chara;

		// キャラ以外は対象外
		if ((scene_id < 0) || (scene_id > 3))
		{
			return 0;
		}

		//補正
		if (type_name == null)
		{
			return 1;
		}

		// 登録情報獲得（テンポラリオブジェクトからSEARCH）
		inf = btl_playseq.btlPlaySeq.SearchTmpObj(type_name);
		if (inf == null)
		{
			return 1;
		}

		//チェック2:対象のシーンにCCharacterの登録がされていないならエラー
		chara = scene.GetCharacter(scene_id);
		if (chara == null)
		{
			return 1;
		}

		// 表示中ならスキン変更をキャンセルして非表示にする
		if (scene.IsActive(SCNID.CHARA, scene_id))
		{
			chara.TexAnimeAllOff();
			scene.ResetActive(SCNID.CHARA, scene_id);
			return 2;
		}

		// キャラクターからイメージ削除
		chara.DeleteImage(0);

		// パーツ削除
		btl_pcinfo.BtlPCAddPartsDelete(scene_id);

		// スタック取得
		mgCStack stk = dq_mainchara.GetDressStack(scene_id);
		stk.Clear();

		// ロード情報セット
		btl_cmn.sLoadInfo.Init();
		btl_cmn.sLoadInfo.pack = inf.adr;		// パックデータ
		btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
		btl_cmn.sLoadInfo.model_stack = stk;
		btl_cmn.sLoadInfo.motion_stack = stk;
		btl_cmn.sLoadInfo.ol_flag = true;

		// 現在表示しているキャラクターのモーション名とループフラグを取得
		string savemotion = chara.GetNowMotionName();
		MTN saveloopflg = chara.unityCharacter.playMotionType;
		float nowFrame = chara.unityCharacter.nowMotionTime;

		// モーション書き換え
		chara.LoadSkinFile(btl_cmn.sLoadInfo);

		// テクスチャアニメーションを作り直しておく
		chara.RebuildTexAnime(3);

		// 書き換えたImageListを１つめに持ってくるように入れ替える
		chara.MoveImageList(0, 1);
		chara.MoveImageList(3, 0);

		// モーションはアタッチ前に読み込んでおいたものをセットする
		chara.SetMotion(savemotion, saveloopflg);
		chara.unityCharacter.SetNowMotionTime(nowFrame);

		// Only these two names change the character data bit. The first also builds extra parts
		// from the pack, and the second turns its face texture animation back on.
		if (type_name == "SKIN_HIGHTENSION")
		{
			btl_pcinfo.BtlPCAddPartsBuild(scene_id, inf.adr);
			dq_battle.btlChrMan.SetCharaDataBit(scene_id, (int)CharaDataBit.TENZEN, true);
		}
		else if (type_name == "SKIN_NORMAL")
		{
			dq_battle.btlChrMan.SetCharaDataBit(scene_id, (int)CharaDataBit.TENZEN, false);
			chara.TexAnimeOn("戦闘顔");
			chara.SetTexAnimeFlag(true);
		}

		PlaySeqFuncLog(String.Format("dress_stack : {0} / {1}\n", stk.GetUsed(), stk.GetSize()));

		// パーティキャラクターの場合は装備を付け直す
		if ((0 <= scene_id) && (scene_id < CBattleCharaMan.PARTY_SCENE_NUM))
		{
			dq_mainchara.AttachMainCharaEquipment(scene, scene_id);	// 装備つける
		}

		// 正常終了
		if (active)
		{
			scene.SetActive(SCNID.CHARA, scene_id);
		}
		return 0;
	}
	/// <summary>
	/// マップ言語ファイル名 及び エフェクト言語ファイル名　取得
	/// </summary>
	/// <param name="src">ソース文字列</param>
	/// <param name="dst">取得するインスタンス</param>
	/// <returns>言語コードの有無</returns>
	public static bool GetBtlLanguageDataFile(string src, ref string dst)
	{
		// 補正
		if ((src == null) || (dst == null))
		{
			// Returns false and leaves dst unchanged unless src has at least 4 characters and
			// contains _lng.
			return false;
		}
		int max = src.Length;
		if (max < 4)
		{
			return false;
		}
		if (src.Contains("_lng"))
		{
			dst = src;
			// Every _lng is replaced with an underscore followed by the current language code. For
			// example, a code of en turns fire_lng into fire_en.
			dst = dst.Replace("_lng", string.Format("_{0}", lang_func.GetLanguageCode()));
			return true;
		}
		return false;
	}
	/// <summary>
	/// ロードするファイル名を取得
	/// </summary>
	/// <param name="path">ファイル名</param>
	/// <param name="seq">シーケンスコマンドへのポインタ</param>
	/// <param name="inf">テンポラリオブジェクト情報</param>
	public static void GetLoadFileName(ref string path, BTL_PLAY_SEQ seq, BTL_TMP_OBJ_INFO inf)
	{
		// path is written only for the sequence IDs handled here. Other IDs, and branches that
		// assign nothing, leave the caller's value as it was.
		switch (seq.seq_id)
		{
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_EFFECT):					// エフェクト
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_MOT_CAM):						// モーションカメラ
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_BLUR):
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_HEAL_EFF):		// 回復エフェクト
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_CURSE_BREAK):	// 呪い解除エフェクト
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_CRITICAL_EFF):	// クリティカルエフェクト
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_CAMERA_OBJECT):	// カメラオブジェクト
				{
					// For this named effect, the file is chosen by scene time using the limits 9,
					// 17 and 19, which split it into four bands. For example, a time of 12 selects
					// paf_hiru.
					if (inf.path == "ぱふぱふ")
					{
						dqCScene scene = mloop.GetMainScene();
						float dtime = scene.GetTime();
						if (dtime < 9)
						{
							path = "effect/paf_asa.chr";
						}
						else if (dtime < 17)
						{
							path = "effect/paf_hiru.chr";
						}
						else if (dtime < 19)
						{
							path = "effect/paf_yuu.chr";
						}
						else
						{
							path = "effect/paf_yoru.chr";
						}
					}
					else
					{
						string lang_name = string.Empty;
						// 言語ファイルが存在したら言語ファイル名に変換
						if (GetBtlLanguageDataFile(inf.path, ref lang_name))
						{
							path = string.Format("effect/{0}.chr", lang_name);
						}
						else
						{
							path = string.Format("effect/{0}.chr", inf.path);
						}
					}

					break;
				}
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_EXT_MOT):
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_WEAPON_EXT_MOT):
				{
					if (inf.path == "ザオリク")
					{
						// For these special names, the first target's scene ID is written back
						// into the temporary object info before the file name is built from it.
						inf.scene_id = seq.vis_com_obj.target_info[0].target_scene_id;
						GetZaolicFileName(ref path, inf.scene_id);
						btl_playseq.btlPlaySeq.zaolic_flag = true;
					}
					else if (inf.path == "ためる")
					{
						inf.scene_id = seq.vis_com_obj.target_info[0].target_scene_id;
						GetTameFileName(ref path, inf.scene_id);
					}
					else if (inf.path == "アイテム")
					{
						VIS_COMMAND_OBJ rec_obj = seq.vis_com_obj;
						int act_scene_id = rec_obj.act_scene_id;
						int item_no = rec_obj.use_item_no;

						// シーンＩＤが正しければ、そのキャラクタの装備から適当なものを選ぶ
						if ((0 <= act_scene_id) && (act_scene_id < CBattleCharaMan.PARTY_SCENE_NUM))
						{
							// スタイルデータバッファの先頭
							int[] chr_id = { 1, 2, 4, 3 };
							// アイテム装備ならＩＤ２番のデータを読み込むようにする。
							if (dq_main.SaveData.UserData.GetNowEquipNo(act_scene_id, 0) == item_no)
							{
								int[] chr_num = { 27, 29, 22, 22 };
								path = btl_file.GetEffectCharacterFilePath(chr_id[act_scene_id], chr_num[act_scene_id]);
							}
							else if (dq_main.SaveData.UserData.GetNowEquipNo(act_scene_id, (int)EquipSlot.EQUIP_SLOT_TOGU) == item_no)
							{
								int[] chr_num = { 4, 4, 3, 4 };
								path = btl_file.GetEffectCharacterFilePath(chr_id[act_scene_id], chr_num[act_scene_id]);
							}
							else
							{
								path = string.Empty;
							}
						}
						else
						{
							path = string.Empty;
						}
					}
					else if (inf.path == "スーパーハイテンション")
					{
						VIS_COMMAND_OBJ rec_obj = seq.vis_com_obj;
						int act_scene_id = rec_obj.act_scene_id;
						int waepon_no = dq_main.SaveData.UserData.CheckSwordType(act_scene_id);

						switch (act_scene_id)
						{
							case 0:
								switch ((EQUIPTYPE)waepon_no)
								{
									case EQUIPTYPE.WTYPE_NONE:
										// D3 pads the character number to three digits. For
										// example, with no weapon this gives
										// chara/c001_bt4_tame_usa.chr. A weapon type not listed
										// here leaves path unchanged.
										path = string.Format("chara/c{0:D3}_bt{1}_tame_usa.chr", 0x000001, 0x0004);
										break;
									case EQUIPTYPE.WTYPE_SWORD:
										path = string.Format("chara/c{0:D3}_bt{1}_tame_usa.chr", 0x000001, 0x0001);
										break;
									case EQUIPTYPE.WTYPE_SPEAR:
										path = string.Format("chara/c{0:D3}_bt{1}_tame_usa.chr", 0x000001, 0x0003);
										break;
									case EQUIPTYPE.WTYPE_BUMERAN:
										path = string.Format("chara/c{0:D3}_bt{1}_tame_usa.chr", 0x000001, 0x0002);
										break;
								}
								break;
							case 1:
							case 2:
							case 3:
								// Scene IDs 1 to 3 reuse the ordinary charge file of the first
								// target, and other IDs leave path unchanged.
								inf.scene_id = seq.vis_com_obj.target_info[0].target_scene_id;
								GetTameFileName(ref path, inf.scene_id);
								break;
						}
					}
					else if (System.IO.Path.HasExtension(inf.path) == true)
					{
						path = string.Empty;
					}
					else
					{
						path = string.Format("chara/{0}.chr", inf.path);
					}

					break;
				}
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_CAMERA_SCRIPT):		// カメラモーションスクリプト
				{
					path = string.Format("btl/{0}.stb", inf.path);
					break;
				}
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_EXT_SE):						// 外部SE
				{
					path = string.Format("snd2/sp/{0}.snd", inf.path);
					break;
				}
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_SKIN):					// テクスチャ変更ファイル
				{
					// The skin path is built from the sequence's actor and the temporary object's
					// name.
					btl_ext_func.GetSkinFileName(seq.act_scene_id, inf.path, ref path);
					break;
				}
			case (BTL_PLAY_SEQ_ID.BPS_LOAD_MOT_INFO):					// モーションインフォ
				{
					path = string.Format("btl/{0}.bin", inf.path);
					break;
				}
			default:
			{
				break;
			}
		}
		return;
	}
	// PC固有のIDを取得している。
	public static bool GetPCID(int scene_id, ref int chr_id, ref int wpn_id)
	{
		// シーンＩＤを見てＰＣのIDを設定する
		if ((0 <= scene_id) && (scene_id <= 4))
		{
			switch (scene_id)
			{
				case 0: // 主人公
					// 武器タイプを確認して、モーションファイルを読むようにする
					switch ((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(scene_id))
					{
						case EQUIPTYPE.WTYPE_SWORD:
							wpn_id = 1;
							break;
						case EQUIPTYPE.WTYPE_BUMERAN:
							wpn_id = 2;
							break;
						case EQUIPTYPE.WTYPE_SPEAR:
							wpn_id = 3;
							break;
						case EQUIPTYPE.WTYPE_NONE:
							wpn_id = 4;
							break;
					}
						chr_id = 1;
					break;
				case 1:
					// 武器タイプを確認して、モーションファイルを読むようにする
					switch ((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(scene_id))
					{
						case EQUIPTYPE.WTYPE_TOMAHOKE:
							wpn_id = 1;
							break;
						case EQUIPTYPE.WTYPE_KNOCK:
							wpn_id = 2;
							break;
						case EQUIPTYPE.WTYPE_SICKLE:
							wpn_id = 3;
							break;
						case EQUIPTYPE.WTYPE_NONE:
							wpn_id = 4;
							break;
						case EQUIPTYPE.WTYPE_CHAIN:
							wpn_id = 5;
							break;
					}
						chr_id = 2;
					break;
				case 2:
					// 武器タイプを確認して、モーションファイルを読むようにする
					switch ((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(scene_id))
					{
						case EQUIPTYPE.WTYPE_WHIPE:
							wpn_id = 1;
							break;
						case EQUIPTYPE.WTYPE_STICK:
							wpn_id = 2;
							break;
						case EQUIPTYPE.WTYPE_SHOWTSW:
							wpn_id = 3;
							break;
						case EQUIPTYPE.WTYPE_NONE:
							wpn_id = 4;
							break;
						case EQUIPTYPE.WTYPE_SWORD:
							wpn_id = 5;
							break;
					}
						chr_id = 4;
					break;
				case 3:
					// 武器タイプを確認して、モーションファイルを読むようにする
					switch ((EQUIPTYPE)dq_main.SaveData.UserData.CheckSwordType(scene_id))
					{
						case EQUIPTYPE.WTYPE_RAYPIA:
							wpn_id = 1;
							break;
						case EQUIPTYPE.WTYPE_SWORD:
							wpn_id = 1;
							break;
						case EQUIPTYPE.WTYPE_STICK:
							wpn_id = 2;
							break;
						case EQUIPTYPE.WTYPE_NONE:
							wpn_id = 4;
							break;
						case EQUIPTYPE.WTYPE_BOW_BIG:
							wpn_id = 5;
							break;
						case EQUIPTYPE.WTYPE_BOW_SMALL:
							wpn_id = 6;
							break;
					}
						chr_id = 3;
					break;
			}
		}
		else
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// ザオリク用のファイル名を取得
	/// </summary>
	/// <param name="filename">ファイル名</param>
	/// <param name="scene_id">シーンＩＤ</param>
	public static void GetZaolicFileName(ref string filename, int scene_id)
	{
		int chr_id = 0;
		int wpn_id = 0;

		// For example, scene 1 with a KNOCK weapon gives chr_id 2 and wpn_id 2, which becomes
		// chara/c002_bt2_zao.chr. An ID outside 0 to 4 gives an empty name.
		if (GetPCID(scene_id, ref chr_id, ref wpn_id))
		{
			filename = string.Format("chara/c{0:D3}_bt{1}_zao.chr", chr_id, wpn_id);
		}
		else
		{
			filename = string.Empty;
		}
	}
	/// <summary>
	/// ためる用のファイル名を取得
	/// </summary>
	/// <param name="filename">ファイル名</param>
	/// <param name="scene_id">シーンＩＤ</param>
	public static void GetTameFileName(ref string filename, int scene_id)
	{
		int chr_id = 0;
		int wpn_id = 0;

		// This builds the same way as the revive file name but with the _tame suffix. For example,
		// scene 0 holding a sword gives chara/c001_bt1_tame.chr.
		if (GetPCID(scene_id, ref chr_id, ref wpn_id))
		{
			filename = string.Format("chara/c{0:D3}_bt{1}_tame.chr", chr_id, wpn_id);
		}
		else
		{
			filename = String.Empty;
		}
	}
	/// <summary>
	/// モンスター派生
	/// </summary>
	/// <param name="scene">シーン管理ポインタ</param>
	/// <param name="scene_id">変更シーンＩＤ</param>
	/// <param name="unit_id">変更ユニットＩＤ</param>
	/// <returns>処理結果</returns>
	public static int ChangeChara(dqCScene scene, int scene_id, int unit_id)
	{
		// Replaces the character at scene_id with the monster for unit_id, keeping its battle info
		// entry.
		BTL_CHARA_INFO chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
		if (chara_info == null)
		{
			return 1;
		}

		// デバッグ指定時はプレイヤー側以外のHPを1にする
		if ((chara_info.IsSide() != EBtlSide.SIDE_PLAYER) && DebugDefs.BATTLE_HP1_ENEMY)
		{
			chara_info.sts_param.hp[0] = 1;
			chara_info.sts_param.hp[1] = 1;
			chara_info.sts_param.br_hp[0] = 1;
			chara_info.sts_param.br_hp[1] = 1;
		}

		int blur_scene_id = chara_info.blur_scene_id;

		CCharacter2 old_pchara;
		CCharacter2 new_pchara = new CCharacter2();
		CCharacter2 new_pchara2 = new CCharacter2();

		// １回削除。
		if ((old_pchara = scene.GetCharacter(scene_id)) != null)
		{
			scene.ResetActive(SCNID.CHARA, scene_id);
			buildMonster.btlBuildMonster.Delete(old_pchara);
		}
		if ((old_pchara = scene.GetCharacter(blur_scene_id)) != null)
		{
			scene.ResetActive(SCNID.CHARA, blur_scene_id);
			buildMonster.btlBuildMonster.Delete(old_pchara);
		}

		//新規追加モンスターのキャラクターとブラー用キャラクターを取得
		buildMonster.btlBuildMonster.GetChara(unit_id, ref new_pchara, ref new_pchara2);

		// エラー
		if (new_pchara == null)
		{
			return 1;
		}

		// エフェクトフラッシュがかかっていたら現在の色で止める
		dq_btleffect.DeleteCharaFlushSeq(scene_id);

		if (new_pchara != null)
		{
			scene.AssignChara(scene_id, new_pchara);
			// The new character is marked loaded, active and assigned, and starts in the standing
			// motion. The entry is revived by setting alive to true and escape to false.
			scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
			scene.SetType(SCNID.CHARA, scene_id, SCN_TYPE.NPC);
			scene.SetActive(SCNID.CHARA, scene_id);
			new_pchara.SetMotion("立ち", MTN.NO_INT);

			chara_info.alive = true;
			chara_info.escape = false;
		}

		if (new_pchara2 != null)
		{
			// The blur copy always lives 16 scene IDs above its owner, and the new value is stored
			// back into the info entry.
			blur_scene_id = scene_id + 16;
			chara_info.blur_scene_id = (short)blur_scene_id;
			scene.AssignChara(blur_scene_id, new_pchara2);
			scene.SetStatus(SCNID.CHARA, blur_scene_id, SCN_ST.LOAD | SCN_ST.ACTIVE | SCN_ST.ASSIGN);
			scene.SetType(SCNID.CHARA, blur_scene_id, SCN_TYPE.EFFECT_REFRECT);
			scene.SetActive(SCNID.CHARA, blur_scene_id);
			new_pchara2.SetMotion("立ち", MTN.NO_INT);
		}

		// ユニットＩＤ設定。ＨＰ設定。ここで設定できる項目はここで設定。ものによってはチャーコンテキストへポイントでもいいかもしれないが
		// とりあえずここに設定。
		chara_info.unit_id = unit_id;
		// The monster data is replaced only when the lookup finds an entry, otherwise the previous
		// mons_dat stays.
		MONSTER_DATA mons_data = dq_battle_data.btlMonsterID.GetData(chara_info.unit_id);
		if (mons_data != null)
		{
			chara_info.mons_dat = mons_data;
		}

		// まずはポジションの設定。
		Vector3 dir = new Vector3(0.0f, 0.0f, 100.0f);
		Matrix4x4 mtx;
		mg_calc.mgRotMatrixY(out mtx, dq_battle.btlMainInfo.field_angle);
		// This rotates (0, 0, 100) about Y by the field angle, placing the monster 100 units out
		// along the field's facing direction.
		mg_calc.mgApplyMatrixW0(out dir, mtx, dir);
		new_pchara.SetPosition(dir);
		// Player-side units face the field angle, and others face the opposite way, with the angle
		// plus pi wrapped by mgAngleLimit.
		new_pchara.SetRotation(0.0f, (chara_info.IsSide() == EBtlSide.SIDE_PLAYER) ? dq_battle.btlMainInfo.field_angle : mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + (float)Math.PI), 0.0f);

		// 続いて各情報の設定。
		dq_battle.btlChrMan.CharaSyncObjSeqAll(scene);

		//LoopステータスのBTLIDリセット
		btl_ext_func.SetInfoBattleIdlingMotion(scene);	// LoopStatusのBaseMotion再取得
		btl_ext_func.SetBaseMotion2(scene, scene_id, MTN.NO_INT);

		if (dq_battle.StatusInfoEffectMan != null)
		{
			dq_battle.StatusInfoEffectMan.DeleteEffectInfo(scene_id);
			dq_battle.StatusInfoEffectMan.EnterEffectInfo(scene_id);
		}
		return 0;
	}
	/// <summary>
	/// SEIDオフセットの設定
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="se_id_offset"></param>
	/// <param name="act_scene_id"></param>
	public static void SetSeIdOffset(dqCScene scene,int se_id_offset, int act_scene_id)
	{
		CCharacter2 chara;
		// 実行キャラクターとテンポラリオブジェクトで読み込まれたキャラクタにオフセットを設定する
		if ((chara = scene.GetCharacter(act_scene_id)) != null)
		{
			chara.SetSeIdOffset(se_id_offset);
		}

		// Besides the actor, only temporary objects of type NONE, CHARA or MOT that have a
		// character get the offset. The value is also kept on the sequence for later use.
		for (int i = 0; i < btl_playseq.BTL_TMP_OBJ_NUM; i++)
		{
			switch (btl_playseq.btlPlaySeq.tmpobj[i].type)
			{
				case BTL_TMP_OBJ_TYPE.NONE:
				case BTL_TMP_OBJ_TYPE.CHARA:
				case BTL_TMP_OBJ_TYPE.MOT:
					break;
				default:
					continue;
			}
			if ((chara = scene.GetCharacter(btl_playseq.btlPlaySeq.tmpobj[i].scene_id)) == null)
			{
				continue;
			}
			chara.SetSeIdOffset(se_id_offset);
		}

		btl_playseq.btlPlaySeq.se_id_offset = se_id_offset;
		return;
	}

	// SEの再生
	public static void PlaySeSkip(CCharacter2 chara, string mot_name, int se_id_offset)
	{
		// 自分自身のSEをチェック
		CHRINFO.SE_HEADER[] adr = new CHRINFO.SE_HEADER[4];
		for (int i = 0; i < 4; i++)
		{
			adr[i] = new CHRINFO.SE_HEADER(); 
		}

		// Up to four SE entries are looked up for the motion in the time window from 0 to 0.01,
		// which covers only cues at its start.
		int se_num = chara.SearchSeInfo(mot_name, 0f, 0.01f, adr, 4);
		float vol, pan;
		chara.GetVolPan(out vol, out pan);
		for (int i = 0; i < se_num; i++)
		{
			// キャラからの外部SE
			if (adr[i].se_type == 2)
			{
				snd_mngr.sndSePlayVPf(chara.GetSoundID(), adr[i].se_id + se_id_offset, vol, pan, 0);
			}
			// エフェクトからの外部SE
			if (adr[i].se_type == 3)
			{
				snd_mngr.sndSePlayVPf(chara.GetExSoundID(), adr[i].se_id + se_id_offset, vol, pan, 0);
			}
		}
	}
	/// <summary>
	/// インパクトエフェクトの位置情報を取得
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="scene_id"></param>
	/// <param name="pos"></param>
	/// <param name="type"></param>
	public static void GetImpactEffPos(dqCScene scene, int scene_id, out Vector3 pos, int type)
	{
		// pos starts at zero, so a missing character or frame returns the origin, not a world
		// position.
		mg_calc.mgZeroVector(out pos);
		CCharacter2 chara = scene.GetCharacter(scene_id);
		if (chara == null)
		{
			return;
		}
		//フレームの位置が足元
		mgCFrame pFrame = chara.GetFrame();
		if (pFrame == null)
		{
			return;
		}
		// Types pick a local offset from the foot frame: 0 is the feet, 1 is forward by the model
		// length, 2 is mid-height plus float, and 3 combines 1 and 2. For example, height 2 and
		// float 0.5 give y = 1.5.
		switch (type)
		{
			case 0:
				break;
			case 1:
				float ch_zz = btl_ext_func.GetBtlChrLength(scene, scene_id); //モデルの長さ取得
				pos.z = ch_zz;
				break;
			case 2:
				float ch_yy = btl_ext_func.GetBtlChrHeight(scene, scene_id);	//モデルの身長取得
				float ch_fly = btl_ext_func.GetBtlChrFly(scene_id);	//浮遊距離（モデル中心からの）
				pos.y = (ch_yy / 2.0f) + ch_fly;
				break;
			case 3:
				ch_zz = btl_ext_func.GetBtlChrLength(scene, scene_id);
				ch_yy = btl_ext_func.GetBtlChrHeight(scene, scene_id);	//モデルの身長取得
				ch_fly = btl_ext_func.GetBtlChrFly(scene_id);	//浮遊距離（モデル中心からの）
				pos.y = (ch_yy / 2.0f) + ch_fly;
				pos.z = ch_zz;
				break;
		}
		// The local offset is converted through the character frame, so it follows the model's
		// position and facing.
		pFrame.GetWorldPosition(out pos, pos);
	}
	/// <summary>
	/// インパクトエフェクトの回転情報を取得
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="scene_id"></param>
	/// <param name="rot"></param>
	/// <param name="type"></param>
	public static void GetImpactEffRot(dqCScene scene, int scene_id, out Vector3 rot, int type)
	{
		// A missing character yields a zero rotation. Type 1 turns the yaw by pi (wrapped), facing
		// the effect back toward the opposite side, and other types keep the character's rotation.
		mg_calc.mgZeroVector(out rot);
		CCharacter2 chara = scene.GetCharacter(scene_id);
		if (chara == null)
		{
			return;
		}
		rot = chara.GetRotation();
		switch (type)
		{
			case 0:
				break;
			case 1:
				rot.y = mg_calc.mgAngleLimit(rot.y + (float)Math.PI);
				break;
		}
	}
}
