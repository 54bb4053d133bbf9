/*
 * Works out which base motions a character plays after an action and writes their names into the
 * shared g_chr_mot array at idx, advancing idx for each name written. SetBaseMotName first checks
 * a party character's down state, then a special case for scene 2, then compares the current base
 * motion with the previous one. Two helpers fire damage at once for specific actions and clear the
 * fields that would fire it again. The delegate types give the signatures of sequence functions
 * and run functions, and MOT is a numbered list of motion kinds ending with its count, DEF_NUM.
 */
using UnityEngine;

//======================================================================
//      btl_play_seq.cs 
//         戦闘再生シーケンス関数
//======================================================================

public static partial class btl_playseqfunc
{
	//----------------------------------------------------------------------
	// @brief ベースモーション番号の取得
	//----------------------------------------------------------------------
	public static void SetBaseMotName(BTL_CHARA_INFO chr_inf, ref int idx , string pre_motname)
	{
		// A null character or a null previous motion name returns with idx unchanged and nothing
		// written.
		if ( chr_inf == null ) {
			return;
		}
		if ( pre_motname == null ) {
			return;
		}
		int scene_id = chr_inf.scene_id;
		int chr_num  = chr_inf.unit_id;

		// Only party scenes, with scene_id below PARTY_SCENE_NUM, get the down handling.
		if (scene_id < CBattleCharaMan.PARTY_SCENE_NUM)
		{
			// ダウンだった場合は、ダウン２にする(start.motionはデカい)
			if (chr_inf.GetNowBaseMotType() == BTLBASE_MOT_TYPE.BTLBASE_MOT_DOWN && pre_motname == btl_ext_func.GetBtlMotNameSceneID(scene_id, BTL_MOT_NAME.DOWN))
			{
				// Each append writes at idx and advances it, so this branch uses two slots and
				// g_chr_mot needs room for both past idx.
				g_chr_mot[idx++] = btl_ext_func.GetBtlMotNameSceneID(scene_id, BTL_MOT_NAME.DOWN2);
				g_chr_mot[idx++] = def_name[0];	//	ここでいったんストップ
				return;
			}
			// ダウンだった場合は、被弾場外開始モーションから再生しない(場外に出ているが、ひっぱり戻てしまうため)
			else if ( pre_motname == btl_ext_func.GetBtlMotNameSceneID(scene_id, BTL_MOT_NAME.DOWN) )
			{
				// This branch writes nothing and leaves idx as it was.
				btl_script2.btlCamera2.RequestBaseMotion(chr_inf.scene_id);	// 場外位置に配置されるので、補正をいれてもどす
				return;
			}
		}

		// 四聖獣の剣イベント専用
		if ( scene_id == 2 && dq_main.SaveData.UserData.CheckSwordType(scene_id) == 11 ) {
			string tame_m = null;
			string tame_m2 = null;

			// Indices 11, 13, 15, 17 and 19 are the positions of WEAK_IN, GUARD_A_IN, GUARD_B_IN,
			// PARALYSIS_IN and SLEEP_IN in MOT. Any other base type leaves tame_m null.
			switch ( chr_inf.GetNowBaseMotType() ) {
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_YOWARI:
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON_HIGH:
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON:
					tame_m = def_name[11];
					break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE:
					tame_m = def_name[13];
					break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE_NON:
					tame_m = def_name[15];
					break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS:
					tame_m = def_name[17];
					break;
				case BTLBASE_MOT_TYPE.BTLBASE_MOT_SLEEP:
					tame_m = def_name[19];
					break;
				default:
					break;
			}
			// The entry motion is written only when the current base motion exists and differs
			// from pre_motname; otherwise the name checks below try an exit motion.
			if ( tame_m != null && chr_inf.GetNowBaseMotion() != null && chr_inf.GetNowBaseMotion() != pre_motname ) {
				g_chr_mot[idx++] = tame_m;
				g_chr_mot[idx++] = def_name[0];	//	ここでいったんストップ
				return;
			}
			else
			{
				// vis_base_mot_watcherに検知されずにすり抜けたり、固有状態異常と通常状態異常が混在した場合などはここに来る
				if ( pre_motname == "弱り" ) {
					// Indices 12, 18 and 20 are the positions of WEAK_OUT, PARALYSIS_OUT and
					// SLEEP_OUT in MOT; any other name leaves tame_m2 null.
					tame_m2 = def_name[12];
				}
				else if ( pre_motname == "マヒ" ) {
					tame_m2 = def_name[18];
				}
				else if ( pre_motname == "眠り" ) {
					tame_m2 = def_name[20];
				}
				// If nothing matched, or the motions are equal, control falls through to the
				// general check below.
				if ( tame_m2 != null && chr_inf.GetNowBaseMotion() != null && chr_inf.GetNowBaseMotion() != pre_motname ) {
					g_chr_mot[idx++] = tame_m2;
					g_chr_mot[idx++] = def_name[0];	//	ここでいったんストップ
					return;
				}
			}
		}

		// A null current base motion writes nothing. Below, names are looked up by unit_id through
		// GetBtlMotName, while the down checks above use scene_id. A new motion other than STAND
		// writes def_name[1].
		if ( chr_inf.GetNowBaseMotion() != null ) {
			// ベースモーションのチェック(前と違ったら追加)
			if ( chr_inf.GetNowBaseMotion() != pre_motname && chr_inf.GetNowBaseMotion() != btl_ext_func.GetBtlMotName(chr_num, BTL_MOT_NAME.STAND) ) {
				// 登録
				g_chr_mot[idx++] = def_name[1];
			}
			else if ( chr_inf.GetNowBaseMotion() == btl_ext_func.GetBtlMotName(chr_num, BTL_MOT_NAME.STAND) ) {
				// A return to STAND after WEAK, SLEEP or PARALYZE writes def_name[1] so that the
				// return plays; a return to STAND from anything else writes def_name[0].
				if ( pre_motname == btl_ext_func.GetBtlMotName(chr_num, BTL_MOT_NAME.WEAK) ||
						pre_motname == btl_ext_func.GetBtlMotName(chr_num, BTL_MOT_NAME.SLEEP) ||
						pre_motname == btl_ext_func.GetBtlMotName(chr_num, BTL_MOT_NAME.PARALYZE) ) {
					// 元に戻す事でステアップ(弱りとスリープなど同じでもぬれる)
					g_chr_mot[idx++] = def_name[1];
				}
				else {
					g_chr_mot[idx++] = def_name[0];	//	ここでいったんストップ
				}
			}
			else {
				// The base motion equals the previous one and is not STAND, so only def_name[0] is
				// written.
				g_chr_mot[idx++] = def_name[0];	//	ここでいったんストップ
			}
		}
	}

	//----------------------------------------------------------------------
	//	@brief	ミラクルソードは、一発目のみダメージを即時発動
	//----------------------------------------------------------------------
	public static void MiracleSwordInstantImpact(dqCScene scene, int act_scene_id, VIS_COMMAND_OBJ vis)
	{
		// Only MIRACLE_SWORD with pending self-reactions qualifies; each entry goes to Impact with
		// its last argument set to true.
		if ( vis.action_tagid == ACTION_LIST_E.MIRACLE_SWORD && vis.selfreaction_num > 0 ) {
			// ダメージを受ける人全員に発動する
			for ( int i=0; i<vis.selfreaction_num; i++ ) {
				Impact(scene, act_scene_id, vis.selfreaction_info[i], true);
			}
			vis.selfreaction_num = 0;	// 再発火を防ぐ為
		}
	}
	//----------------------------------------------------------------------
	//	@brief	共通演出で表示するスティールは、ダメージを即時発動
	//----------------------------------------------------------------------
	public static void StealItemActionInstantImpact(dqCScene scene, int act_scene_id, BTL_PLAY_SEQ seq)
	{
		VIS_COMMAND_OBJ vis = seq.vis_com_obj;

		if ( vis.action_tagid == ACTION_LIST_E.NUSUTTO_GARI ||
				vis.action_tagid == ACTION_LIST_E.OO_DOROBOU_KAMA ) {
			// The effect is applied to target_info[1], so at least two targets are required;
			// seq.iprm[1] is then set to 0.
			if ( 2 <= vis.target_idnum ) {
				ImpactEffect(scene, vis.target_info[1], seq);
				seq.iprm[1] = 0;
			}
		}
	}

  /// <summary>
  /// The FUNC signature receives its arguments in an ST_ARG; the RUN signature gets only the scene
  /// and the sequence slot.
  /// </summary>
  public delegate int BTL_PLAY_SEQ_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg);
  public delegate int BTL_PLAY_SEQ_RUN(dqCScene scene, BTL_PLAY_SEQ seq);

  /// <summary>
  /// DEF_NUM is 61, the number of members before it; adding a member in the middle shifts every
  /// later value, DEF_NUM included.
  /// </summary>
  public enum MOT {
    BASE, BASE_INT, CALL1_S, CALL1, CALL2_S, CALL2, CALL3_S, CALL3, WIN, WIN_L, LOOP, WEAK_IN, WEAK_OUT,
    GUARD_A_IN, GUARD_A_OUT, GUARD_B_IN, GUARD_B_OUT, PARALYSIS_IN, PARALYSIS_OUT, SLEEP_IN, SLEEP_OUT,
    SW_UP, SW_DW, BM_UP, BM_DW, SP_UP, SP_DW, AX_UP, AX_DW, HM_UP, HM_DW, SZ_UP, SZ_DW, ME_UP, ME_DW,
    WD_UP, WD_DW, BB_UP, BB_DW, SB_UP, SB_DW, WP_UP, WP_DW, SS_UP, SS_DW, LS_UP, LS_DW, S1_UP, S1_DW,
    S2_UP, S2_DW, S3_UP, S3_DW, S4_UP, S4_DW, S5_UP, S5_DW, S6_UP, S6_DW, ITEM, SPELL_EFF, DEF_NUM
  };
}
