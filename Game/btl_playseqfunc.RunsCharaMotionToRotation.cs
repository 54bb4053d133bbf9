/*
 * Per-frame handlers for battle play sequences: each call advances one BTL_PLAY_SEQ by one tick
 * against the scene and keeps its progress in seq.step, seq.cnt and the iprm/fprm/vec/str slots
 * between calls. Most counters move by GameDeltaFrame.MOTSPEED_ADJUSTRATE() rather than by 1, so
 * timings follow the motion speed setting; a few count plain calls. A handler finishes by calling
 * seq.End(), and both return codes occur with or without End: several handlers return RET_SEQEND
 * while only waiting for a motion or a background read. Shared battle state in
 * dq_battle.btlMainInfo and btl_playseq.btlPlaySeq is read and written here.
 */
using System;
using UnityEngine;

public static partial class btl_playseqfunc
{

	//-------------------------------------------------------------------------------------------
	// キャラのモーション再生を行います
	// ・パラメータ
	//   seq     : プレイシーケンスワーク
	//         iprm[0] : SceneCharacter用ID
	//         iprm[1] : 仕様str数
	//		   str[0-] : モーション名
	//-------------------------------------------------------------------------------------------
	public static int BPS_CHARA_MOTION_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		//---インターバルを消化中なら終了待ち
		if (seq.iprm[2] > 0)
		{
			// iprm[2] is an interval counter, lowered by the motion speed rate on each call (cast
			// to short); while it stays positive the character is not touched at all.
			seq.iprm[2] -= (short)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
			return FUNC_RET.RET_SEQCONTINUE;
		}
	
		//--- 該当キャラクター判定
		CCharacter2 chara = scene.GetCharacter(seq.iprm[0]);
		// A scene ID with no character ends the whole sequence rather than waiting for one to
		// appear.
		if (chara == null)
		{
			seq.End();
			return FUNC_RET.RET_SEQEND;				// 設定不備による回避
		}
		
		//現在のモーション名称取得
		String m = chara.GetNowMotionName();
		// From the second entry on, if the character's current motion name no longer equals
		// str[step-1], something else has changed its motion, so the sequence stops instead of
		// overriding it; a null or empty current name skips this check.
		if ((seq.step > 0)&&!string.IsNullOrEmpty(m) && (seq.str[seq.step-1] != m))
		{
			seq.End();
			return FUNC_RET.RET_SEQEND;//ループ回避用モーション調査
		}
		
		//現在のモーションを調べる
		CMotionControl.MotionKeyInfo info;
		chara.GetMotionManager().GetNowMotion(0, out info);
		// While the previously started motion is still running, return without advancing step, so
		// the same str entry is tried again next call; the sequence is not ended here.
		if ((seq.step > 0)&&(info.motion) && (info.motion.step != 0) && !chara.CheckMotionEnd())// 前モーションが再生中なら待つ
		{
			return FUNC_RET.RET_SEQEND;
		}

		//--- 表示設定
		scene.SetActive(SCNID.CHARA, seq.iprm[0]);


		//--- 処理終了条件

		//指定モーション数消化する
		if (seq.step >= seq.iprm[1] || seq.str[seq.step] == string.Empty)
		{
			// Reached once all iprm[1] entries are used or an empty entry marks an earlier end;
			// the || short-circuit reads str[step] only while step is below iprm[1].
			seq.End();
			return FUNC_RET.RET_SEQEND;
		}
		
		// "MOT_BASE" and "MOT_BASE_INT" are keywords, not motion names: they return the character
		// to its base motion (NO_INT or PLAY) and end the sequence at once, so any later entries
		// are ignored.
		if (seq.str[seq.step] == "MOT_BASE")
		{
			// ベースモーションを設定する
			btl_ext_func.SetBaseMotion2(scene, seq.iprm[0], MTN.NO_INT);
			seq.End();
			return FUNC_RET.RET_SEQCONTINUE;
		}
		else if (seq.str[seq.step] == "MOT_BASE_INT")
		{
			// ベースモーションを設定する
			btl_ext_func.SetBaseMotion2(scene, seq.iprm[0], MTN.PLAY);
			seq.End();
			return FUNC_RET.RET_SEQCONTINUE;
		}
		//--- モーション設定
		//該当モーションが存在するか
		MOTION_KEY key = btl_ext_func.GetMotionKey(chara, seq.str[seq.step]);
		// An unknown motion name ends the whole sequence rather than skipping to the next entry.
		if (key == null)
		{
			seq.End();
			return FUNC_RET.RET_SEQEND;
		}
		
		//モーション名
		String motion = seq.str[seq.step];
		
		//モーションフラグ算出
		MTN mot_flag = MTN.NO_LOOP | MTN.NO_INT;

		//次のシーケンスにキーがあるかチェック
		if (seq.step < seq.iprm[1]-1)
		{
			// The entry after a motion name may be a flag keyword that replaces the default
			// NO_LOOP|NO_INT; it is consumed here and step moves again at the end, so the name
			// plus keyword use two entries. Example: str = {"攻撃","LOOP",...} with iprm[1]=3 starts
			// 攻撃 with NO_INT and leaves step at 2. Any other string is left as the next motion.
			string key1 = seq.str[seq.step+1];
			{
				switch (key1)
				{
					case "LOOP":	mot_flag = MTN.NO_INT;		seq.step++;		break;
					case "PLAY":	mot_flag = MTN.PLAY;		seq.step++;		break;
					case "STOP":	mot_flag = MTN.STOP|MTN.NO_INT;	seq.step++;	break;
				}
			}
		}
		
		
		// 向き差分
		//--- 相性パラメータ
		//アクションの実行者と受け手を取得する
		if (dq_battle.btlChrMan.GetCharaInfoPtrScene(seq.iprm[0]) != null)
		{
			// Characters known to the battle character manager go through BattleChangeMotion; all
			// others get an optional facing change and a direct SetMotion.
			btl_ext_func.BattleChangeMotion(scene, seq.iprm[0], motion, mot_flag);
		}
		else
		{
			// Facing is forced only when the character has a frame whose ReferenceEnable() is
			// false; the case is chosen by the action currently being shown, and the first two
			// case groups keep the current rotation.
			if (chara.GetFrame() != null && chara.GetFrame().ReferenceEnable() == false)
			{
				switch (dq_battle.btlMainInfo.vis_com_obj.action_tagid)
				{
					case ACTION_LIST_E.FUTSU_CHEESE:
					case ACTION_LIST_E.KARAKUCHI_CHEESE:
					case ACTION_LIST_E.GEKIKARA_CHEESE:
					case ACTION_LIST_E.CHO_GEKIKARA_CHEESE:
					case ACTION_LIST_E.TSUMETAI_CHEESE:
					case ACTION_LIST_E.KOORI_CHEESE:
					case ACTION_LIST_E.KOGOERU_CHEESE:
					case ACTION_LIST_E.KAGAYAKU_CHEESE:
					case ACTION_LIST_E.MEGANTE_M:		//ここから
					case ACTION_LIST_E.PAFUPAFU_M:
					case ACTION_LIST_E.MEGANTE:
					case ACTION_LIST_E.BEGIRAGON:		//ここまで
					case ACTION_LIST_E.SUNAKEMURI:		//砂煙
					case ACTION_LIST_E.PAHUPAHU:		//パフパフ
					case ACTION_LIST_E.NAGIHARAI:		//なぎ払い
					case ACTION_LIST_E.CROSS_CUTTER:
					case ACTION_LIST_E.PAWORFUL_THROW:
					case ACTION_LIST_E.BIRNING_BIRD:		//バーニングバード
					case ACTION_LIST_E.SIBIRE_UCHI:
					case ACTION_LIST_E.AI_MUCHI:		//アイムチ
					case ACTION_LIST_E.LADY_WHIP:		//レディの鞭
					case ACTION_LIST_E.GIGASLASH:		// ギガスラッシュ
					case ACTION_LIST_E.OSSAN_YOBI:		// おっさん
					case ACTION_LIST_E.ATTACK_WHIP_ALL:		// 攻撃・鞭全体
					case ACTION_LIST_E.JIGOKU_KAMA:		// 地獄ノ鎌
					case ACTION_LIST_E.QUEEN_WHIP:		// 女王ノ鞭
					case ACTION_LIST_E.ATTACK_WHIP:		// 攻撃・鞭
					case ACTION_LIST_E.ATTACK_BOOMERANG:		// 攻撃・ブーメラン
					case ACTION_LIST_E.IONAZUN:		// イオナズンなど
					case ACTION_LIST_E.SHINIGAMI_KAMA:
					case ACTION_LIST_E.HITSUJI_YOBI:		// 羊呼び
					case ACTION_LIST_E.BEAM:		// ビーム系
					case ACTION_LIST_E.CHO_PAWORFULL_THROW:
						break;

					case ACTION_LIST_E.RARIHO_M:
					case ACTION_LIST_E.RARIHOMA_M:
					case ACTION_LIST_E.MAHOTON_M:
					case ACTION_LIST_E.SUTETEKO_DANCE_M:
					case ACTION_LIST_E.RARIHO:		// ラリホー
					case ACTION_LIST_E.RARIHOMA:		// ラリホーマ
					case ACTION_LIST_E.MAHOTON:		// マホトーン
					case ACTION_LIST_E.TP_SAGE_ATTACK:
					case ACTION_LIST_E.TP_SAGE_POSE:
					case ACTION_LIST_E.TP_SAGE_DANCE:
					case ACTION_LIST_E.SAMERU_STORY:
					case ACTION_LIST_E.IKAKU_KOUDOU:
					case ACTION_LIST_E.OTAKEBI:
					case ACTION_LIST_E.OTAKEBI_MOS:
					case ACTION_LIST_E.MAGUMA_STAFF:
					case ACTION_LIST_E.MAFUJI_STAFF:
					case ACTION_LIST_E.TEAM_BEHOMAZUN:
					case ACTION_LIST_E.BEHOMAZUN_3:
					case ACTION_LIST_E.FUBAHA:
					case ACTION_LIST_E.BEHOMA:
					case ACTION_LIST_E.BEHOMAZUN:
					case ACTION_LIST_E.ALL_BEHOMA:
					case ACTION_LIST_E.MAGIC_BARIAR:
					case ACTION_LIST_E.SUTETEKO_DANCE:
					case ACTION_LIST_E.OTAKEBI_2:
					case ACTION_LIST_E.HITSUJI_KAZOE_UTA:
					case ACTION_LIST_E.PARUPUNTE_ALLBEHOMA:
					case ACTION_LIST_E.DEVINE_SPELL:
						break;

					case ACTION_LIST_E.ZAKI_P:
					case ACTION_LIST_E.ZAKI_M:
					case ACTION_LIST_E.MERA:			// メラ系（ここから）
					case ACTION_LIST_E.MERAMI:
					case ACTION_LIST_E.MADOUSI_STAFF:
					case ACTION_LIST_E.HYADO:			// （ここまで）
						// Face the yaw stored in seq.vec[0].y, with X and Z rotation cleared.
						chara.SetRotation(0.0f, seq.vec[0].y, 0.0f);
						break;

					case ACTION_LIST_E.MAHI_ATTACK:		// 行動けたたまし最終攻撃（ここから）
					case ACTION_LIST_E.KONRAN_ATTACK:	// 行動けたたまし最終攻撃
					{
						// ここでボスモンスターの向きを、目標モンスターの位置を向くように設定する

						CCharacter2 act_chara, target_chara;

						// Both characters are taken from the shown action: the actor and only the
						// first entry of target_info. The yaw comes from atan2f of the X and Z
						// offsets, passed through mgAngleLimit.
						act_chara    = scene.GetCharacter(dq_battle.btlMainInfo.vis_com_obj.act_scene_id);
						target_chara = scene.GetCharacter(dq_battle.btlMainInfo.vis_com_obj.target_info[0].target_scene_id);
						Vector3 act_pos    = act_chara.GetPosition();
						Vector3 target_pos = target_chara.GetPosition();

						float a = mg_calc.mgAngleLimit(Conversion.atan2f(target_pos.x - act_pos.x, target_pos.z - act_pos.z));

						chara.SetRotation(0.0f, a, 0.0f);
					}
					break;

					case ACTION_LIST_E.SAJIN_YARI:
						// Face opposite the field angle: field_angle plus PI, a half turn, not
						// passed through mgAngleLimit.
						chara.SetRotation(0.0f, (dq_battle.btlMainInfo.field_angle + mg_calc.PI), 0.0f);
						break;

					default:
						// Any other action faces the field angle.
						chara.SetRotation(0.0f, dq_battle.btlMainInfo.field_angle, 0.0f);
						break;
				}
			}

			//バトルキャラではないので、専用処理は行わずそのまま
			chara.SetMotion(motion, mot_flag);
		}


		//スキップ用
		if (btl_playseq.btlPlaySeq.mot2_skip_flg)
		{
			// Skip request: the new motion is stepped once and then moved to skipstart_step, and
			// PlaySeSkip is given a 30-frame search window for its sound effects. Clearing the
			// flag means only the first motion started after a request is affected.
			float steprate = btl_playseq.btlPlaySeq.skipstart_step;
			chara.StepMotion(1.0f);
			chara.SetNowMotionRate(steprate);
			PlaySeSkip(chara, motion, 30/*[frame]_探索枠*/);
			btl_playseq.btlPlaySeq.mot2_skip_flg = false;
		}


		//起動ログ
		PlaySeqFuncLog(string.Format("BPS_CHARA_MOTION_RUN() : モーション開始 : scene_id = {0}, mot_name = {1}  {2:X}\n",
									seq.iprm[0], motion, mot_flag), false);

		// step advances only after a motion has really been started.
		seq.step++;

		return FUNC_RET.RET_SEQCONTINUE;
	}

	/// <summary>
	/// Gathers several slimes in four steps: step 0 sends one slime toward its slot, step 1 waits
	/// 10 and loops back to step 0 for the next slime, step 2 waits 22 and then plays 仲間呼び on all
	/// of them, step 3 waits 36 and ends. Scene IDs sit in iprm[0] to iprm[slime_count-1], ahead of
	/// the count in iprm[8] and the current index in iprm[9].
	/// </summary>
	public static int BPS_SLIME_COMBINE_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		int slime_count;	// 合体するスライムの個数

		// 合体するスライムの個数
		slime_count = seq.iprm[8];

		switch (seq.step)
		{
			// 配置と向く方向を決める
			case 0:
				{
					int seq_index;
					int scene_id;
					BTL_CHARA_INFO pchara;
					CCharacter2 ch;
					Vector3 p;
					float f;
					Vector3 v;
					Matrix4x4 m;

					seq_index = seq.iprm[9];
					// The slime for this pass is picked by the running index; pchara is used
					// without a null check.
					scene_id = seq.iprm[seq_index];
					pchara = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id);
					ch = scene.GetCharacter(scene_id);

					// 最終的な向きを決める
					mg_calc.mgZeroVector(out p);
					// Monster side faces field_angle; the other side faces the half turn from it,
					// passed through mgAngleLimit.
					if (GROUP_ABSID.MONSTER == pchara.IsSide())
					{
						// モンスターチーム
						// 戦場の正面を向く
						f = dq_battle.btlMainInfo.field_angle;
					}
					else
					{
						// 主人公チーム
						// 戦場の正面を向く
						f = mg_calc.mgAngleLimit(dq_battle.btlMainInfo.field_angle + mg_calc.PI);
					}
					p.y = f;

					// 合体する時最終的に集まる座標を決める
					mg_calc.mgRotMatrixY(out m, dq_battle.btlMainInfo.field_angle);
					// The per-slime offset in pos_lst_BPS_SLIME_COMBINE_RUN is rotated by the
					// field angle, so the gathering layout turns with the field.
					mg_calc.mgApplyMatrixW0(out v, m, pos_lst_BPS_SLIME_COMBINE_RUN[seq_index]);
					

					// ポーズ情報を動かす
					pchara.seq.PosDelay(GameDeltaFrame.TIMESPEED_ADJUSTRATE(4));
					pchara.seq.Move(v, GameDeltaFrame.TIMESPEED_ADJUSTRATE(12), 0);

					// ポーズ情報を動かす
					pchara.seq.RotDelay(GameDeltaFrame.TIMESPEED_ADJUSTRATE(4));
					pchara.seq.Rotation(p, GameDeltaFrame.TIMESPEED_ADJUSTRATE(10));

					// モーションを再生する
					pchara.seq.SetMotion("合体スライム", MTN.NO_LOOP | MTN.NO_INT, 1.0f);
					// The combine motion plays once, then 立ち is queued to follow it.
					pchara.seq.NextMotion("立ち", MTN.NO_INT, 1.0f);

					//影響を受けているかもしれないエフェクトを切る
					if(dq_battle.StatusInfoEffectMan != null)
					{
						dq_battle.StatusInfoEffectMan.SetStatusEffectScene(scene_id, 0, ACTION_SUBSTATUS_E.NULL);
					}

					// cnt is reset so step 1's wait starts from zero.
					seq.step++;
					seq.cnt = 0;
				}
				break;

			// 次のスライムを動かすまでのウェイト
			case 1:
				{
					// At a speed rate of 1 this waits 10 calls between slimes.
					seq.cnt += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					if (seq.cnt < 10)
					{
						break;
					}

					// The pre-increment moves to the next slime. With slime_count 3, slimes 0, 1
					// and 2 each get a step 0 pass 10 units apart; after the third wait the index
					// reaches 3 and step moves on to 2.
					if ((++seq.iprm[9]) < slime_count)
					{
						seq.step = 0;
					}
					else
					{
						seq.step++;
						seq.cnt = 0;
						break;
					}
				}
				break;

			// 仲間呼びを再生
			case 2:
				{
					seq.cnt += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					if (seq.cnt < 22)
					{
						break;
					}

					// Slimes whose scene ID has no character are skipped.
					for (int i = 0; i < slime_count; i++)
					{
						CCharacter2 ch;

						ch = scene.GetCharacter(seq.iprm[i]);
						if (ch == null)
						{
							continue;
						}

						ch.SetMotion("仲間呼び", MTN.NO_LOOP | MTN.NO_INT);
					}

					seq.step++;
					seq.cnt = 0;
				}
				break;

			// 処理を終わる
			case 3:
				{
					seq.cnt += (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
					if (seq.cnt < 36)
					{
						break;
					}

					seq.End();
				}
				break;
		}

		return FUNC_RET.RET_SEQCONTINUE;
	}



	//-------------------------------------------------------------------------------------------
	// 一定時間描画を切ります
	// ・パラメータ
	//   seq     : プレイシーケンスワーク
	//   	 iprm[0] : SceneCharacter用ID
	//-------------------------------------------------------------------------------------------
	public static int BPS_DRAW_OFF_FRAME_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		int id, mode;

		// iprm[1] picks the mode: 1 hides the body and its shadow, any other value hides the body
		// only. The draw-off is applied again on every call while cnt stays positive.
		id = seq.iprm[0];
		mode = seq.iprm[1];

		// cnt is lowered before the test. Example at rate 1 with cnt 3: calls one and two hide
		// (cnt 2, 1), call three restores and ends.
		seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		switch (mode)
		{
			// 影も消す
			case 1:
				if (seq.cnt > 0)
				{
					btl_ext_func.SetCharaDrawFlag(scene, id, false);
					scene.SetStatus(SCNID.CHARA, id, SCN_ST.SHADOW_OFF);
				}
				else
				{
					// Shadow status is reset before the body is drawn again.
					scene.ResetStatus(SCNID.CHARA, id, SCN_ST.SHADOW_OFF);
					btl_ext_func.SetCharaDrawFlag(scene, id, true);
					seq.End();
				}
				break;

			// 本体のみ消す
			default:
				if (seq.cnt > 0)
				{
					btl_ext_func.SetCharaDrawFlag(scene, id, false);
				}
				else
				{
					btl_ext_func.SetCharaDrawFlag(scene, id, true);
					seq.End();
				}
				break;
		}

		return FUNC_RET.RET_SEQCONTINUE;
	}

	//-------------------------------------------------------------------------------------------
	// 仲間モンスター読み込み
	// ・パラメータ
	//   seq     : プレイシーケンスワーク
	//         prm[0] : scene_chara用ID
	//-------------------------------------------------------------------------------------------
	public static int BPS_LOAD_FRIEND2_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		// Builds several monsters one after another: seq.cnt counts those left, and iprm[cnt-1]
		// selects each one, so they load from the last slot back to the first. Example: cnt 2
		// loads iprm[1], then iprm[0], then ends.
		switch (seq.step)
		{
			//ファイル読み込み開始
			case 0:
				//--- パッケージ管理開始
				file.StartReadBG();

				// stack_read lives in btlMainInfo and is reused for every monster, so it is
				// cleared before each load starts.
				dq_battle.btlMainInfo.stack_read.Clear();
				buildMonster.btlBuildMonster.LoadBG(seq.iprm[seq.cnt - 1], dq_battle.btlMainInfo.stack_read);
				seq.step = 1;
				break;
			//ファイル読み込み終了
			case 1:
				// While the background read is pending this returns without building or ending,
				// and step stays 1.
				if (dq_main.dqReadBGSync())	// 未読み込みの場合は待つ
					return FUNC_RET.RET_SEQEND;

				buildMonster.btlBuildMonster.Build(scene, seq.iprm[seq.cnt - 1], dq_battle.btlMainInfo.stack_read, false ,false );
				
				//--- カウンタダウン
				seq.cnt--;
				if (seq.cnt <= 0)
				{
					seq.End();
				}
				else
				{
					seq.step = 0;
				}
				break;
		}

		return FUNC_RET.RET_SEQCONTINUE;
	}


	//-------------------------------------------------------------------------------------------
	// ダメージモーションと待機モーション
	// ・引数
	//   seq     : プレイシーケンスワーク
	//-------------------------------------------------------------------------------------------
	public static int BTL_RETHIS_DAMAGE_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		// Step 0 sets ダメージ once and switches the mode to REF; step 1 waits for cnt to run out,
		// then sets 滑空 and the mode ON. A mode of OFF is never changed, and a missing rethis_piece
		// only skips the motion calls.
		switch (seq.step)
		{
			// [ダメージ] モーションを設定
			case 0:
				if (dq_battle.btlMainInfo.rethis_piece != null)
				{
					dq_battle.btlMainInfo.rethis_piece.SetMotion("ダメージ", MTN.NO_LOOP | MTN.NO_INT);
				}
				if (dq_battle.btlMainInfo.rethis != DQ_RETHIS_MODE.OFF)
				{
					dq_battle.btlMainInfo.rethis = DQ_RETHIS_MODE.REF;
				}
				seq.step++;
				break;

			// [待機] モーションを設定
			case 1:
				seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
				if (seq.cnt > 0)
				{
				}
				else
				{
					if (dq_battle.btlMainInfo.rethis_piece != null)
					{
						dq_battle.btlMainInfo.rethis_piece.SetMotion("滑空", MTN.NO_INT);
					}
					if (dq_battle.btlMainInfo.rethis != DQ_RETHIS_MODE.OFF)
					{
						dq_battle.btlMainInfo.rethis = DQ_RETHIS_MODE.ON;
					}
					seq.End();
				}
				break;
		}

		return FUNC_RET.RET_SEQCONTINUE;
	}

	/// <summary>
	/// Fills ret with the default order 0 to unit_num-1 and returns unit_num; ret needs at least
	/// that many slots.
	/// </summary>
	public static int temp_func(int[] ret)
	{
		int i;
		BTL_MONSTERTEAM_INFO mt_info;
		int makimasu_kazu;

		mt_info = btl_monsterteam.GetMTInfo();
		makimasu_kazu = mt_info.unit_num;

		for (i = 0; i < makimasu_kazu; i++)
		{
			ret[i] = i;		// デフォルトのID
		}

		// 松明の大ねずみ特殊並び替え
		if (makimasu_kazu == 3)
		{
			MONSTER_DATA pm0, pm1, pm2;

			pm0 = dq_battle_data.btlMonsterID.GetData(mt_info.unique_id[0]);
			pm1 = dq_battle_data.btlMonsterID.GetData(mt_info.unique_id[1]);
			pm2 = dq_battle_data.btlMonsterID.GetData(mt_info.unique_id[2]);

			// With exactly three units, if the first and third use the same character file and the
			// middle one differs, the order becomes 0,2,1. Example: files A,B,A give ret {0,2,1},
			// placing the two A units next to each other.
			if ((pm0.szCHRFileName == pm2.szCHRFileName)
				&& (pm0.szCHRFileName != pm1.szCHRFileName))
			{
				ret[0] = 0;
				ret[1] = 2;
				ret[2] = 1;
			}
		}

		return makimasu_kazu;
	}


	//-------------------------------------------------------------------------------------------
	// キャラシーンをロードして構築する
	// ・パラメータ
	//   seq     : プレイシーケンスワーク
	//         iprm[0] : 設定すれパフォーマンスワーク
	//-------------------------------------------------------------------------------------------
	public static int BPS_LOADBG_CHARA_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		//--- 読み込み終了すれば構築する
		if (dq_main.dqReadBGSync())		// 未読み込みの場合は待つ
		{
			// While the background read is pending, wait without ending; the build uses this
			// sequence's own read_stack, not the shared stack_read.
			return FUNC_RET.RET_SEQEND;
		}

		buildMonster.btlBuildMonster.Build(scene, seq.iprm[0], seq.read_stack,false,false );//[dir 1.0]

		seq.End();
		return FUNC_RET.RET_SEQCONTINUE;
	}


	//-------------------------------------------------------------------------------------------
	// ライトON/OFF
	// ・パラメータ
	//   seq     : プレイシーケンスワーク
	//         prm[0] : 再設定値
	//-------------------------------------------------------------------------------------------
	public static int BPS_BG_FADE_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{

		// [dir 1.3]_デバッグ視覚化
		if (mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.BTL_LIGHTONOFF) == true)
		{
			// bl_alpha changes only while the BTL_LIGHTONOFF debug flag is set; otherwise the
			// handler only counts down. cnt drops by 1 per call, not by the speed rate.
			dq_battle.btlMainInfo.bl_alpha += seq.fprm[1];
		}

		seq.cnt--;
		if (seq.cnt <= 0)
		{
			if (mloop.DebugInfo.CheckAlwaysFlag(eDBG_VIEW_AL.BTL_LIGHTONOFF) == true)
			{
				// On the last call fprm[1] has already been added once more, then bl_alpha is set
				// to fprm[0]. Example: cnt 10 adds fprm[1] ten times, then sets fprm[0].
				dq_battle.btlMainInfo.bl_alpha = seq.fprm[0];
			}

			seq.End();
		}


		return FUNC_RET.RET_SEQCONTINUE;
	}


	//-------------------------------------------------------------------------------------------
	// 個別の追加演出用SEを流す
	//   seq     : プレイシーケンスワーク
	//   	   prm[0] : シーケンス呼出ID
	//-------------------------------------------------------------------------------------------
	public static int BPS_EACH_EXT_SE_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		SND_ID id;

		//シーケンス呼出ID算出
		seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();		// 秒数管理

		// The first sound plays once the initial cnt has run out.
		if (seq.cnt > 0)
		{
			return FUNC_RET.RET_SEQCONTINUE;
		}

		//発音順処理
		id = (SND_ID)btl_playseq.btlPlaySeq.SearchTmpObjID(seq.str[0]);		// ＩＤ
		// The SE ID is looked up by the name in str[0].
		snd_mngr.sndSePlay(id, 0);		// ＳＥ

		// Plays iprm[0] sounds in total, iprm[1] apart. Example: iprm[0]=3, iprm[1]=20 plays three
		// times, then ends at step 3.
		seq.cnt = seq.iprm[1];	// 次に鳴らすまでの時間

		seq.step++;
		if (seq.iprm[0] <= seq.step)
		{
			seq.End();
		}

		return FUNC_RET.RET_SEQCONTINUE;
	}

	//-------------------------------------------------------------------------------------------
	// シーンスケールを動かす
	// ・パラメータ
	//   seq     : プレイシーケンスワーク
	//     prm[0] : SceneMonster用ID 
	//   vec[1] : 拡大率 (こまに値)
	//-------------------------------------------------------------------------------------------
	public static int BPS_MOVE_SCALE_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		CCharacter2 c;
		Vector3 scale;

		//--- 該当キャラクター判定
		c = scene.GetCharacter(seq.iprm[0]);
		if (c == null)
		{
			seq.End();
			return FUNC_RET.RET_SEQCONTINUE;				// 設定不備による回避
		}

		//--- カウント確認
		seq.cnt -= (int)GameDeltaFrame.MOTSPEED_ADJUSTRATE();
		// The call on which cnt reaches zero ends without adding, so at rate 1 a starting cnt of N
		// gives N-1 scale steps of vec[1].
		if (seq.cnt <= 0)
		{
			seq.End();
			return FUNC_RET.RET_SEQCONTINUE;
		}

		//--- 移動処理
		scale = c.GetScale();
		mg_calc.mgVu0AddVector(out scale, scale, seq.vec[1]);
		c.SetScale(scale);

		return FUNC_RET.RET_SEQCONTINUE;
	}


	//-------------------------------------------------------------------------------------------
	// ESCAPEの場合
	//   seq     : プレイシーケンスワーク
	//       seq->prm[0] : キャラクターユニット番号
	//-------------------------------------------------------------------------------------------
	public static int BPS_ESCAPE_E_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		Vector3 pos, rot, v;
		CCharacter2 c;
		BTL_MOTION_PARAM esc_p;		// モーションパラメータ

		int scene_id = seq.iprm[0];


		//--- 該当チェック

		BTL_CHARA_INFO pinfo;
		// A scene ID unknown to the battle manager is only made inactive; escape is not set in
		// this case, unlike the two later failures.
		if ((pinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(scene_id)) == null)
		{
			scene.ResetActive(SCNID.CHARA, scene_id);
			seq.End();
			return FUNC_RET.RET_SEQEND;	// 該当キャラ見つからず
		}

		// 3Dモデルのハンドルを取得する
		if ((c = scene.GetCharacter(scene_id)) == null)
		{
			scene.ResetActive(SCNID.CHARA, scene_id);
			pinfo.escape = true;
			seq.End();
			return FUNC_RET.RET_SEQEND;
		}

		if ((esc_p = dq_battle_data.btlActParam.GetBattleActionParam(pinfo.unit_id))== null)
		{
			scene.ResetActive(SCNID.CHARA, scene_id);
			pinfo.escape = true;
			seq.End();
			return FUNC_RET.RET_SEQEND;
		}

		pos = c.GetPosition();
		rot = c.GetRotation();

		if (seq.step == 0)
		{
			// Runs once at step 0 for every escape type.
			c.SetSoundID(snd_def.SND_ERROR);
			snd_mngr.sndSePlay(dq_battle.btlMainInfo.BasicSndID, 22);
		}

		// Types 1 and 2 first walk, turning toward the vec[0] direction by at most 0.5235988 rad
		// (30 degrees) per call, then switch to the escape motion at move_st.
		if ((esc_p.escape_type == 1) ||
			(esc_p.escape_type == 2))
		{
			float angle;
			int fm;			// フェードに移行するフレーム
			int move_st;		// 移動開始するフレーム
			int end_frame;		// 逃走が終わるフレーム

			angle = Conversion.atan2f(seq.vec[0].x, seq.vec[0].z);
			rot.y = mg_calc.mgAngleInterpolate(rot.y, angle, 0.5235988f, 0);//0.5235988f==30'des
			c.SetRotation(rot);

			if (seq.step == 0)
			{
				btl_ext_func.BattleChangeMotion(scene, scene_id, "歩き", MTN.NO_INT);
				seq.cnt = 0;
				seq.step++;
			}
			else if (seq.step == 1)
			{
				move_st = (int)GameDeltaFrame.TSPEED_ADJUSTRATE_F(esc_p.escape_frame[0]);
				fm = (int)GameDeltaFrame.TSPEED_ADJUSTRATE_F(esc_p.escape_frame[1]);
				// The end frame is the fade frame plus the 9-frame fade length minus one. Example:
				// fm 20 with TIMESPEED_ADJUSTRATE(9) giving 9 ends at cnt 28.
				end_frame = fm + (GameDeltaFrame.TIMESPEED_ADJUSTRATE(9) - 1);//9frame

				// Exact equality is enough here because cnt climbs by one from zero, passing every
				// non-negative move_st.
				if (seq.cnt == move_st)
				{
					btl_ext_func.BattleChangeMotion(scene, scene_id, BTL_MOT_NAME.ESCAPE, MTN.PLAY);
				}

				if (seq.cnt > move_st)
				{
					// 移動量計算
					mg_calc.mgVu0ScaleVector(out v, seq.vec[0], 6.0f);
					mg_calc.mgVu0AddVector(out pos, pos, v);
					c.SetPosition(pos);
				}

				// キャラが消えてくる
				if ((seq.cnt >= fm) && (c.GetFadeFlag() == false))
				{
					// [2006.04.05] 状態表示開放
					if (dq_battle.StatusInfoEffectMan != null)
					{
						dq_battle.StatusInfoEffectMan.FadeOffScene(scene_id);
					}

					c.SetFadeFlag(true);
					c.SetDrawOffFlag(1);
					c.SetFadeOutStep(GameDeltaFrame.MOTSPEED_ADJUSTRATE(0.11111111f));//0.11111111f==30fps用
					c.ResetAlphaFade();
				}

				seq.cnt++;

				if (seq.cnt >= end_frame)
				{
					c.SetCharaAlpha(0.0f);
					seq.step++;
				}
			}
			else if (seq.step == 2)
			{
				c.SetCharaAlpha(0.0f);
				scene.ResetActive(SCNID.CHARA, scene_id);
				scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);
				pinfo.escape = true;
				btl_ext_func.BattleDeleteMonster(scene, scene_id);
				seq.End();
			}
		}


		// Types 0 and 3 play the escape motion right away: type 3 uses NO_INT only, type 0 adds
		// NO_LOOP. Step 1 then moves, fades and counts in the same way as the walking types.
		if ((esc_p.escape_type == 0) ||
			(esc_p.escape_type == 3))
		{
			int move_st;		// 移動開始するフレーム
			int fm;				// フェードに移行するフレーム
			int zellend_end;	// 完全に影を消すフレーム

			if (seq.step == 0)
			{
				if (esc_p.escape_type == 3)
				{
					btl_ext_func.BattleChangeMotion(scene, scene_id, BTL_MOT_NAME.ESCAPE, MTN.NO_INT);
				}
				else if (esc_p.escape_type == 0)
				{
					btl_ext_func.BattleChangeMotion(scene, scene_id, BTL_MOT_NAME.ESCAPE, (MTN.NO_LOOP | MTN.NO_INT));
				}
				seq.cnt = 0;
				seq.step++;
			}
			else if (seq.step == 1)
			{
				move_st = (int)GameDeltaFrame.TSPEED_ADJUSTRATE_F(esc_p.escape_frame[0]);
				fm = (int)GameDeltaFrame.TSPEED_ADJUSTRATE_F(esc_p.escape_frame[1]);
				zellend_end = fm + (GameDeltaFrame.TIMESPEED_ADJUSTRATE(9) - 1);//9frame


				// モンスターが消えてくる
				if (seq.cnt > move_st)
				{
					// 移動量計算
					mg_calc.mgVu0ScaleVector(out v, seq.vec[0], 6.0f);
					mg_calc.mgVu0AddVector(out pos, pos, v);
					c.SetPosition(pos);
				}

				if ((seq.cnt >= fm) && (c.GetFadeFlag() == false))
				{
					// [2006.04.05] 状態表示開放
					if (dq_battle.StatusInfoEffectMan != null)
					{
						dq_battle.StatusInfoEffectMan.FadeOffScene(scene_id);
					}

					c.SetFadeFlag(true);
					c.SetDrawOffFlag(1);
					c.SetFadeOutStep(GameDeltaFrame.MOTSPEED_ADJUSTRATE(0.11111111f));//0.11111111f==30fps用
					c.ResetAlphaFade();
				}

				seq.cnt++;

				if (seq.cnt >= zellend_end)
				{
					c.SetCharaAlpha(0.0f);
					seq.step++;
				}
			}
			else if (seq.step == 2)
			{
				c.SetCharaAlpha(0.0f);
				scene.ResetActive(SCNID.CHARA, scene_id);
				scene.SetStatus(SCNID.CHARA, scene_id, SCN_ST.SHADOW_OFF);
				pinfo.escape = true;
				btl_ext_func.BattleDeleteMonster(scene, scene_id);
				seq.End();
			}
		}

		// RET_SEQEND is returned on every path of this handler, including frames still in
		// progress.
		return FUNC_RET.RET_SEQEND;
	}

	//-------------------------------------------------------------------------------------------
	// キャラを指定の位置に設置する
	// ・パラメータ
	//   seq     : プレイシーケンスワーク
	//   seq.prm[0] : SceneChara用ID
	//   seq.vec[0] : 移動する座標
	//-------------------------------------------------------------------------------------------
	public static int BPS_MOVE2_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		Vector3 pos;

		//--- 該当キャラクター判定
		CCharacter2 c = scene.GetCharacter(seq.iprm[0]);
		if (c == null)
		{
			seq.End();
			return FUNC_RET.RET_SEQEND;				// 設定不備による回避
		}

		//--- カウント確認
		seq.cnt -= (int)(GameDeltaFrame.MOTSPEED_ADJUSTRATE(1.0f));
		// When cnt runs out the character is placed exactly on vec[0]; until then it moves by
		// vec[1] per call.
		if (seq.cnt <= 0)
		{
			c.SetPosition(seq.vec[0]);
			seq.End();
			return FUNC_RET.RET_SEQCONTINUE;
		}

		//--- 移動処理
		pos = c.GetPosition();
		mg_calc.mgVu0AddVector(out pos, pos, seq.vec[1]);
		c.SetPosition(pos);

		// Scene IDs of 4 and above are also made active on each moving call.
		if (seq.iprm[0] >= 4)
		{
			scene.SetActive(SCNID.CHARA, seq.iprm[0]);
		}

		return FUNC_RET.RET_SEQCONTINUE;
	}


	//シービットに盗まれたボスモンスターのY軸回転処理
	public static int BPS_ROTATION_RUN(dqCScene scene, BTL_PLAY_SEQ seq)
	{
		//--- 該当キャラクター判定
		CCharacter2 c = scene.GetCharacter(seq.iprm[0]);
		if (c == null)
		{
			seq.End();
			return FUNC_RET.RET_SEQEND;			// 設定不備による回避
		}

		// Adds fprm[0] to the Y rotation on each call with no angle limit; cnt drops by 1 per
		// call, not by the speed rate.
		Vector3 rot = c.GetRotation();

		rot.y += (seq.fprm[0]);

		c.SetRotation(rot);

		//--- カウント確認
		seq.cnt--;
		if (seq.cnt <= 0)
		{
			seq.End();
		}

		return FUNC_RET.RET_SEQCONTINUE;
	}

}
