/*
 * Builds visual command objects and their per-target entries from an ActionResultSum for a few
 * special skills and for tension gain, hold and loss. Every method first returns early if
 * CreateVisCommand_NoActionResult or CreateVisCommand_NGResult reports true. It then walks
 * sum.act_rslt, taking one brsCAction per Get call between a GetStart and a GetEnd, and resolves
 * each target through dq_battle.btlChrMan. For each qualifying entry it calls CreateVISObj, then
 * CreateVISTarget, then usually SetVisAction_All with a NORMAL ActionParam. Several methods walk
 * the same result list more than once, each walk in its own GetStart/GetEnd bracket, and later
 * walks attach follow-up objects to the first walk's object through special_msg_unique_id and
 * delete_reserved. Objects whose outcome should not be shown are dropped again with RemoveVISObj.
 */
using UnityEngine;

/// <summary>
/// ビジュアルコマンド作成処理クラス2
/// (現在はインラインにビジュアルコマンド作成処理が埋め込まれている特定案件だけを行っている)
/// </summary>
public static partial class btl_viscom
{

#region ＷＩＺスキル系

	/// <summary>
	/// 	飲んだくれ姫
	/// </summary>
	public static void CreateVisCommand_TENSHI_CHEESE( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;
		bool revive = false;

		// Either helper returning true ends the method before the result list is opened, so no
		// GetStart/GetEnd pair is left half done.
		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		// The first action is read before the loop so a lead object can be built from it; the loop
		// then reuses that same action at i == 0 instead of calling Get again.
		sum.act_rslt.GetStart();
		VIS_COMMAND_OBJ chk_vis_obj = null;
		act = sum.act_rslt.Get();
		// The lead object is created with both extra arguments 0 and is kept in chk_vis_obj,
		// because the fallback below copies its action_tagid_org and points at its unique_id.
		vis_obj = sum.CreateVISObj( act, (uint)0, (uint)0 );
		if( vis_obj == null ) {
			Debug.Assert( false );
			return;
		}
		chk_vis_obj = vis_obj;

		int revival_cnt = 0;

		for( int i = 0; i < sum.total_num; i++ ) {
			if( i > 0 ) {
				act = sum.act_rslt.Get();
			}

			// A null action means the list ran out before total_num entries, so the walk stops
			// instead of skipping.
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			BTL_CHARA_INFO target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;

			// Standby targets get no revival visual.
			if( target_cinfo.is_standby ) continue;

			// A failed result counts as well as a revival result, so a failed attempt still gets
			// its own object and goes through the DEAD check below.
			revive = false;
			if(act.GetRevivalResult() != null) {
					revive = true;
			}
			if(act.GetFailedResult() != null) {
					revive = true;
			}

			if( revive ) {
				// Each revived or failed target gets its own single-step object rather than an
				// entry on the lead object.
				vis_obj = sum.CreateVISObj( act, 1, 0 );
				if( vis_obj == null ) {
					Debug.Assert( false );
					break;
				}

				vis_obj.action_tagid = ACTION_LIST_E.ZAORIMA_FUKKATSU;



				vis_obj.action_count = 1;
				vis_obj.action_count_max = 1;
				vis_obj.threaten = THREATEN.NONE;

				vis_obj.hide_action_msg = true;

				switem = sum.CreateVISTarget( vis_obj, act );
				if( switem == null ) {
					Debug.Assert( false );
					break;
				}
				switem.msg_info.default_effect = ACTION_EFFECT_E.FUKKATSU;

				ActionParam ap = new ActionParam( vis_obj, switem );
				ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;

				SetVisAction_All( sum, ref ap, act );

				// The reaction is read after SetVisAction_All has filled it in; a target that ends
				// up DEAD has its object removed and is not counted. For example, with three
				// targets of which two stay DEAD, revival_cnt ends at 1 and the fallback is
				// skipped.
				if( switem.reaction == BTL_DMG_REACT.DEAD ) {
					sum.RemoveVISObj( vis_obj );
				}else{
					revival_cnt++;
				}

			}
		}
		sum.act_rslt.GetEnd();

		// When no target showed a revival, a NULL-tagged object is built from the first action so
		// something still plays. It carries the lead object's original tag and message id, is
		// delete_reserved, and its target is marked NO_REACT and not successful.
		if( chk_vis_obj != null && revival_cnt == 0 )
		{
			// The first walk was already closed, so the list is reopened to fetch the first action
			// again.
			sum.act_rslt.GetStart();
			act = sum.act_rslt.Get();

			vis_obj = sum.CreateVISObj( act, 1, 0 );

			if( vis_obj == null ) {
				Debug.Assert( false );
				return;
			}

			// 無効
			vis_obj.action_tagid = ACTION_LIST_E.NULL;
			vis_obj.action_tagid_org = chk_vis_obj.action_tagid_org;
			vis_obj.action_count = 1;
			vis_obj.action_count_max = 1;
			vis_obj.threaten = THREATEN.NONE;

			vis_obj.hide_action_msg = true;
			vis_obj.msg_info_act.special_msg_unique_id = chk_vis_obj.unique_id;
			vis_obj.delete_reserved = true;

			switem = sum.CreateVISTarget( vis_obj, act );
			if( switem == null ) {
				Debug.Assert( false );
				return;
			}

			switem.reaction = BTL_DMG_REACT.NO_REACT;
			switem.msg_info.is_success = false;
			sum.act_rslt.GetEnd();
		}
	}

	/// <summary>
	/// 海・おんぱ
	/// </summary>
	public static void CreateVisCommand_KAIONPA( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;
		bool		b_top;

		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		//敵にVisを作る
		sum.act_rslt.GetStart();
		// Two walks are made: this one collects targets on the side opposite the actor, the second
		// collects the actor's own side.
		b_top = true;
		for( int i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			BTL_CHARA_INFO target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;

			// IsSide is compared between actor and target; same-side targets are left for the
			// second walk.
			if( sum.p_act_chara_info.IsSide() == target_cinfo.IsSide() ) continue;

			// Only the first opposing target creates an object. Later opposing targets are added
			// to that same object by CreateVISTarget, so all of them share one visual. This call
			// passes sum.total_num as the second argument.
			if( b_top ) {
				//味方数以上に回るので、トップの時に味方数を渡す
				vis_obj = sum.CreateVISObj( act, (uint)sum.total_num, 0 );
				
				if( vis_obj == null ) {
					Debug.Assert( false );
					break;
				}
				b_top = false;
			}
			
			switem = sum.CreateVISTarget( vis_obj, act );
			if( switem == null ) {
				Debug.Assert( false );
				break;
			}

			ActionParam ap = new ActionParam( vis_obj, switem );
			ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
			SetVisAction_All( sum, ref ap, act );
		}
		sum.act_rslt.GetEnd();

		//味方にVisを作る
		sum.act_rslt.GetStart();
		// b_top is reset so the same-side targets get a separate shared object, which replaces
		// vis_obj.
		b_top = true;
		for( int i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			BTL_CHARA_INFO target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;

			if( sum.p_act_chara_info.IsSide() != target_cinfo.IsSide() ) continue;

			// This object receives sum.tgt_num as its second argument and is tagged
			// KAI_ONPA_NEXTSTEP with its action message hidden, unlike the opposing-side object,
			// which keeps what CreateVISObj gave it.
			if( b_top ) {
				//味方数以上に回るので、トップの時に味方数を渡す
				vis_obj = sum.CreateVISObj( act, (uint)sum.tgt_num, 0 );

				if( vis_obj == null ) {
					Debug.Assert( false );
					break;
				}
				vis_obj.action_tagid = ACTION_LIST_E.KAI_ONPA_NEXTSTEP;
				vis_obj.action_count = 1;
				vis_obj.action_count_max = 1;
				vis_obj.threaten = THREATEN.NONE;

				vis_obj.hide_action_msg = true;
				b_top = false;
			}
			
			switem = sum.CreateVISTarget( vis_obj, act );
			if( switem == null ) {
				Debug.Assert( false );
				break;
			}

			ActionParam ap = new ActionParam( vis_obj, switem );
			ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
			SetVisAction_All( sum, ref ap, act );
		}
		sum.act_rslt.GetEnd();
	}

	/// <summary>
	/// 愛のものがたり
	/// 遊技者→ヒーロー、ヒーロー→やんがす、やんがす＆ゼシカ→くくう、くくう→ゼシカにステータス追加
	/// </summary>
	public static void CreateVisCommand_LOVE_STORY( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;

		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		sum.act_rslt.GetStart();
		act = sum.act_rslt.Get();
		
		// A lead object for the first action is created before the loop. Its first target slot is
		// then set to the first target's scene id.
		vis_obj = sum.CreateVISObj( act, (uint)1, 0 );
		
		if( vis_obj == null ) {
			Debug.Assert( false );
			return;
		}
		BTL_CHARA_INFO target_cinfo2 = dq_battle.btlChrMan.GetCharaInfoPtrScene( act.GetTargetInfoID() );
		vis_obj.target_info[0].target_scene_id = target_cinfo2.scene_id;

		// As in the revival method, i == 0 reuses the action already read.
		for( int i = 0; i < sum.total_num; i++ ) {

			if( i > 0 ) {
				act = sum.act_rslt.Get();
			}
			if( act == null ) break;
			ACTION_LIST_E act_id = act.GetActionID();

			int target_id = act.GetTargetInfoID();

			// The target info id picks the action tag: 0 gives HERO, 1 YANGASU, 2 ZESICA and 3
			// KUKURU, while any other id also falls back to ZESICA.
			switch (target_id)
			{
			case 0:
				act_id = ACTION_LIST_E.LOVE_STORY_HERO;
				break;
			case 1:
				act_id = ACTION_LIST_E.LOVE_STORY_YANGASU;
				break;
			case 2:
				act_id = ACTION_LIST_E.LOVE_STORY_ZESICA;
				break;
			case 3:
				act_id = ACTION_LIST_E.LOVE_STORY_KUKURU;
				break;
			default:
				act_id = ACTION_LIST_E.LOVE_STORY_ZESICA;
				break;

			}

			// Every target gets its own single-step object, so four targets yield five objects
			// counting the lead.
			vis_obj = sum.CreateVISObj(act, (uint)1, 0);

			if( vis_obj == null ) {
				Debug.Assert( false );
				break;
			}
			vis_obj.action_tagid = act_id;
			vis_obj.action_count = 1;
			vis_obj.action_count_max = 1;
			vis_obj.threaten = THREATEN.NONE;

			vis_obj.hide_action_msg = true;
			
			switem = sum.CreateVISTarget( vis_obj, act );
			if( switem == null ) {
				Debug.Assert( false );
				break;
			}

			ActionParam ap = new ActionParam( vis_obj, switem );
			ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
			SetVisAction_All( sum, ref ap, act );
		}
		sum.act_rslt.GetEnd();
	}
#endregion



#region テンションタメ飴
	/// <summary>
	/// テンションを上げた時のビジュアルを作る
	/// </summary>
	/// <param name="sum"></param>
	public static void CreateVisCommand_TensionUp( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;
		int i;
		bool vis_set;
		BTL_CHARA_INFO	target_cinfo;

		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		//行動可能な敵
		sum.act_rslt.GetStart();
		// First of four walks. Non-standby targets with a tame or failed result are gathered onto
		// one object. That object is created at the first such target with sum.tgt_num*4 as its
		// second argument and is remembered in vis_obj_top for linking in the second walk.
		VIS_COMMAND_OBJ vis_obj_top = null;
		bool b_vis_top = true;
		for( i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;
		
			vis_set = false;
			if( act.GetTameResult() != null ) {
				//タメ成功
				vis_set = true;
			}
			if( act.GetFailedResult() != null ) {
				//タメ失敗
				vis_set = true;
			}
			
			if( vis_set ) {
				if( b_vis_top ) {
					vis_obj = sum.CreateVISObj( act, sum.tgt_num*4, 0 );//アクション時のVIsIDを作る
			
					if( vis_obj == null ) {
						Debug.Assert( false );
						break;
					}
					vis_obj.threaten = THREATEN.NONE;
					
					vis_obj_top = vis_obj;
					b_vis_top = false;
				}
				switem = sum.CreateVISTarget( vis_obj, act );
				if( switem == null ) {
					Debug.Assert( false );
					break;
				}
				
				ActionParam ap = new ActionParam( vis_obj, switem );
				ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All( sum, ref ap, act );

				// Extended messages on the shared entries are suppressed.
				switem.msg_info.hide_extended_msg = true;

				UNIT_CATEGORY tmp_cate = target_cinfo.GetUnitCategory();
				var tmp_tenlv = target_cinfo.GetTensionLevel();

				// For TEAM_TENSION_BOOST, a MONSTER_EX target already at HIGH or SUPER gets its
				// own object in the second walk, where its standard message is shown, so it is
				// hidden here.
				if( sum.action_id == ACTION_LIST_E.TEAM_TENSION_BOOST && tmp_cate == UNIT_CATEGORY.MONSTER_EX ) {
					if( tmp_tenlv == TENSION_LEVEL.HIGH || tmp_tenlv == TENSION_LEVEL.SUPER ) {
						switem.msg_info.hide_standard_msg = true;
					}
				}
			}
		}
		sum.act_rslt.GetEnd();

		//ヒーローにVisを作る
		sum.act_rslt.GetStart();
		// Second walk: non-standby targets whose tame succeeded and whose tension is HIGH or SUPER
		// get an individual object.
		for( i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;

			{
				brsCTame tame = act.GetTameResult();
				if( tame != null ) {
					//タメ成功
					// ヒーローが入っているか
					if( target_cinfo == null ) continue;
					UNIT_CATEGORY tmp_cate = target_cinfo.GetUnitCategory();
					// TEAM_TENSION_BOOST accepts HERO and MONSTER_EX targets; any other action
					// accepts only HERO, so the else branch below always handles a HERO.
					if( sum.action_id == ACTION_LIST_E.TEAM_TENSION_BOOST )
					{

						if( tmp_cate != UNIT_CATEGORY.HERO && tmp_cate != UNIT_CATEGORY.MONSTER_EX ) {
							continue;
						}
					}
					else
					{
						if( tmp_cate != UNIT_CATEGORY.HERO ) {
							continue;
						}
					}

					// A MONSTER_EX in a team boost gets a UP3 tag, SUPER when the effective tame
					// is at least 4 and HIGH otherwise, and keeps its standard message.
					if(sum.action_id == ACTION_LIST_E.TEAM_TENSION_BOOST && tmp_cate == UNIT_CATEGORY.MONSTER_EX ) {
						var tmp_tenlv = target_cinfo.GetTensionLevel();
						//一体のモンスターとタメる時は、入った時のセリフは出さない(別段取り)
						if( tmp_tenlv == TENSION_LEVEL.HIGH || tmp_tenlv == TENSION_LEVEL.SUPER ) {
							vis_obj = sum.CreateVISObj( act, 1, 0 );//アクション時のVIsIDを作る
	
							if( vis_obj == null ) {
								Debug.Assert( false );
								break;
							}

							if( tame.GetEffectiveTame() >= 4 ){
								vis_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_UP3_P;
							}else{
								vis_obj.action_tagid = ACTION_LIST_E.TENSION_HIGH_UP3_P;
							}
					
							// Actor scene, unit and chara info are switched to the target so the
							// object plays on that character rather than on the one who used the
							// action.
							vis_obj.act_scene_id = target_cinfo.scene_id;
							vis_obj.unit_id = (short)target_cinfo.unit_id;
							vis_obj.p_chara_info = target_cinfo;

							vis_obj.action_count = 1;
							vis_obj.action_count_max = 1;
							vis_obj.threaten = THREATEN.NONE;

							vis_obj.hide_action_msg = true;	//エフェクト追加メッセージは出さず
					
							switem = sum.CreateVISTarget( vis_obj, act );
							if( switem == null ) {
								Debug.Assert( false );
								break;
							}
						
							ActionParam ap = new ActionParam( vis_obj, switem );
							ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
							SetVisAction_All( sum, ref ap, act );

							switem.msg_info.hide_standard_msg = false;	//モンスターとタメた時は、通常のメッセージ変更はだします
						}
					}
					else
					{

						// Hero branch: an effective tame of 4 or more selects the SUPER tag, and
						// anything lower selects HIGH_UP2_P.
						if( target_cinfo.GetTensionLevel() == TENSION_LEVEL.HIGH || target_cinfo.GetTensionLevel() == TENSION_LEVEL.SUPER ) {
							vis_obj = sum.CreateVISObj( act, 1, 0 );//アクション時のVIsIDを作る
	
							if( vis_obj == null ) {
								Debug.Assert( false );
								break;
							}

							if( tame.GetEffectiveTame() >= 4 ){
								vis_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_UP_P;

								//スーパーハイテンションになったフラグ（ムービーモード）
								if( _check_is_super_high_tension_visualsp(        	target_cinfo.scene_id ) == true ) {
									// When _check_is_super_high_tension_visualsp returns true, the
									// once-only save bit for this scene id is set and the
									// SUPER_UP_P tag stays. When it returns false, the tag is
									// replaced by SUPER_UP_P_NORMAL.
									dq_main.SaveData.SetBitFlag( save_def.SVBIT_FLG_SUPERHIGHTENSION_ONCE(target_cinfo.scene_id), true );
								}else{
									vis_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_UP_P_NORMAL;	//もっと喜んで
								}

							}else{
								vis_obj.action_tagid = ACTION_LIST_E.TENSION_HIGH_UP2_P;
							}

							vis_obj.act_scene_id = target_cinfo.scene_id;
							vis_obj.unit_id = (short)target_cinfo.unit_id;
							vis_obj.p_chara_info = target_cinfo;

							vis_obj.action_count = 1;
							vis_obj.action_count_max = 1;
							vis_obj.threaten = THREATEN.NONE;

							vis_obj.hide_action_msg = true;	//エフェクト追加メッセージは出さず
					
							switem = sum.CreateVISTarget( vis_obj, act );
							if( switem == null ) {
								Debug.Assert( false );
								break;
							}
						
							ActionParam ap = new ActionParam( vis_obj, switem );
							ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
							SetVisAction_All( sum, ref ap, act );

							// The standard message is hidden for heroes here, the reverse of the
							// MONSTER_EX branch above.
							switem.msg_info.hide_standard_msg = true;	//みんなでタメる時は、通常のメッセージ変更は出さず

							// Only HIGH_UP2_P objects are tied to the first walk's shared object
							// and reserved for deletion. For example, a hero at HIGH with
							// effective tame 3 is linked, while one with 4 is not.
							if( vis_obj.action_tagid == ACTION_LIST_E.TENSION_HIGH_UP2_P ) {
								if( vis_obj_top != null ) {
									vis_obj.msg_info_act.special_msg_unique_id = vis_obj_top.unique_id;
								}
								vis_obj.delete_reserved = true;
							}
						}
					}
				}
			}
		}
		sum.act_rslt.GetEnd();

		//眠っているキャラにVisを作る
		sum.act_rslt.GetStart();
		// Third walk, the reverse of the filter above: only standby targets whose tame succeeded.
		for( i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby == false ) continue;

			{
				brsCTame tame = act.GetTameResult();
				if( tame != null ) {
					//タメ成功
					if( target_cinfo == null ) continue;

					// スタンバイに入れる
					{
						//タメ成功
						vis_obj = sum.CreateVISObj( act, 4, 0 );//アクション時のVIsIDを作る
			
						// Each standby target gets its own object, created with 4 as the second
						// argument and flagged is_okobore with its action message hidden.
						if( vis_obj == null ) {
							Debug.Assert( false );
							break;
						}
						vis_obj.threaten = THREATEN.NONE;
						vis_obj.hide_action_msg = true;	//エフェクト追加メッセージは出さず
						vis_obj.is_okobore = true;
						vis_obj.hide_action_msg = true;

					}
					switem = sum.CreateVISTarget( vis_obj, act );
					if( switem == null ) {
						Debug.Assert( false );
						break;
					}
				
					ActionParam ap = new ActionParam( vis_obj, switem );
					ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All( sum, ref ap, act );

					// SetVisAction_All decides is_success; when it comes back false, the object
					// just built is removed again.
					if( !switem.msg_info.is_success ) {
						//タメ成功フラグがＮＧの時は、つくったビジュアルを消す
						sum.RemoveVISObj( vis_obj );
					}
				}
			}
		}
		sum.act_rslt.GetEnd();

		//残ったらまた起き上がる
		sum.act_rslt.GetStart();
		// Fourth walk: standby HERO targets at HIGH or SUPER tension get a UP3 object, SUPER when
		// effective tame is at least 4.
		for( i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby == false ) continue;

			{
				brsCTame tame = act.GetTameResult();
				if( tame != null ) {
					//タメ成功
					// ヒーローが入っているか
					if( target_cinfo == null ) continue;
					if( target_cinfo.GetUnitCategory() != UNIT_CATEGORY.HERO ) continue;

					if( target_cinfo.GetTensionLevel() == TENSION_LEVEL.HIGH || target_cinfo.GetTensionLevel() == TENSION_LEVEL.SUPER ) {
						vis_obj = sum.CreateVISObj( act, 1, 0 );//アクション時のVIsIDを作る
	
						if( vis_obj == null ) {
							Debug.Assert( false );
							break;
						}

						if( tame.GetEffectiveTame() >= 4 ){
							vis_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_UP3_P;
						}else{
							vis_obj.action_tagid = ACTION_LIST_E.TENSION_HIGH_UP3_P;
						}
					
						vis_obj.act_scene_id = target_cinfo.scene_id;
						vis_obj.unit_id = (short)target_cinfo.unit_id;
						vis_obj.p_chara_info = target_cinfo;
						vis_obj.action_count = 1;
						vis_obj.action_count_max = 1;
						vis_obj.threaten = THREATEN.NONE;

						vis_obj.hide_action_msg = true;	//エフェクト追加メッセージは出さず

						// is_okobore is set for HIGH but left unset when the tension is already
						// SUPER.
						if( target_cinfo.GetTensionLevel() != TENSION_LEVEL.SUPER ){
							vis_obj.is_okobore = true;
						}
					
						switem = sum.CreateVISTarget( vis_obj, act );
						if( switem == null ) {
							Debug.Assert( false );
							break;
						}
						
						ActionParam ap = new ActionParam( vis_obj, switem );
						ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
						SetVisAction_All( sum, ref ap, act );

						// Both the target message and the action message are hidden after
						// SetVisAction_All, so whatever it chose does not show.
						switem.msg_info.hide_msg = true;
						vis_obj.hide_action_msg = true;
						
						if( !switem.msg_info.is_success ) {
							//タメ成功フラグがＮＧの時は、つくったビジュアルを消す
							sum.RemoveVISObj( vis_obj );
						}
					}
				}
			}
		}
		sum.act_rslt.GetEnd();

	}


	/// <summary>
	/// テンションを継続した時のビジュアルを作る（無音）
	/// </summary>
	public static void CreateVisCommand_TensionUpContinue( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;
		
		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		//行動可能な敵
		sum.act_rslt.GetStart();
		// Unlike the tension-up method, every qualifying entry gets its own object created with
		// sum.tgt_num as the second argument, and no shared lead object is kept.
		for( int i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			BTL_CHARA_INFO target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;
		
			{
				bool put = false;
				if( act.GetTameResult() != null ) {
					put = true;
				}
				// A failed result alone qualifies only for the first entry; later entries need a
				// tame result.
				if( act.GetFailedResult() != null && i == 0 ) {
					put = true;
				}
				if( put ) {
					// Entries after the first are skipped when their tame failed or their tame
					// value is the same before and after. For example, an entry at i == 2 with
					// tame 2 before and 2 after gets no object. The first entry is never skipped
					// here.
					if( act.GetTameResult() != null && i > 0 && ( (act.GetTameResult().GetTameFailFlag() == true) || (act.GetBeforeInfo().GetTame() == act.GetAfterInfo().GetTame())) ) {
						continue;
					}

					vis_obj = sum.CreateVISObj( act, sum.tgt_num, 0 );//アクション時のVIsIDを作る
			
					if( vis_obj == null ) {
						Debug.Assert( false );
						break;
					}
					vis_obj.threaten = THREATEN.NONE;

					switem = sum.CreateVISTarget( vis_obj, act );
					if( switem == null ) {
						Debug.Assert( false );
						break;
					}
				
					ActionParam ap = new ActionParam( vis_obj, switem );
					ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All( sum, ref ap, act );
				}
			}
		}
		sum.act_rslt.GetEnd();
	}

	/// <summary>
	/// エフェクトモエルStory
	/// </summary>
	public static void CreateVisCommand_MoeruStory( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;
		int i;
		bool vis_set;
		BTL_CHARA_INFO	target_cinfo = null;

		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		//タメ行動を行ったキャラ
		sum.act_rslt.GetStart();
		// First walk: non-standby targets with a tame or failed result share one object,
		// remembered in vis_obj_top.
		VIS_COMMAND_OBJ vis_obj_top = null;
		bool b_vis_top = true;
		for( i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;
		
			vis_set = false;
			if( act.GetTameResult() != null ) {
				//タメ成功
				vis_set = true;
			}
			if( act.GetFailedResult() != null ) {
				//タメ失敗
				vis_set = true;
			}

			
			if( vis_set ) {
				if( b_vis_top ) {
					vis_obj = sum.CreateVISObj( act, sum.tgt_num, 0 );//アクション時のVIsIDを作る
					if( vis_obj == null ) {
						Debug.Assert( false );
						break;
					}
					vis_obj.threaten = THREATEN.NONE;
					// The shared object's msg_special_id is 2 when sum.tgt_ndmg_v_num is above
					// zero and 3 when it is zero or less.
					vis_obj_top = vis_obj;

					//成功か失敗かでＩＤを分ける
					if( sum.tgt_ndmg_v_num > 0 ){
						//元気が上がった
						vis_obj.msg_special_id = 2;
					}else{
						//もっと元気
						vis_obj.msg_special_id = 3;
					}
					b_vis_top = false;
				}

				switem = sum.CreateVISTarget( vis_obj, act );
				if( switem == null ) {
					Debug.Assert( false );
					break;
				}
				ActionParam ap = new ActionParam( vis_obj, switem );
				ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All( sum, ref ap, act );

				// Target messages are hidden, and a target whose tame value did not change is
				// forced to NO_REACT after SetVisAction_All has set its reaction.
				switem.msg_info.hide_msg = true;
				//失敗なのにREACTがTENSION_SAGEだった場合はNO_REACTにする
				if( act.GetBeforeInfo().GetTame() == act.GetAfterInfo().GetTame() ) {
					switem.reaction = BTL_DMG_REACT.NO_REACT;
				}
			}
		}
		sum.act_rslt.GetEnd();

		//ヒーローにＶｉｓを作る
		sum.act_rslt.GetStart();
		// Second walk: heroes with a tame result at HIGH or SUPER tension get their own object,
		// SUPER_UP2_P when effective tame is at least 4 and HIGH_UP2_P otherwise.
		for( i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;
		
			{
				brsCTame tame = act.GetTameResult();
				if( tame != null ) {
					//タメ成功
					// ヒーローが入っているか
					if( target_cinfo == null ) continue;
					if( target_cinfo.GetUnitCategory() != UNIT_CATEGORY.HERO ) continue;

					if( target_cinfo.GetTensionLevel() == TENSION_LEVEL.HIGH || target_cinfo.GetTensionLevel() == TENSION_LEVEL.SUPER ) {
						vis_obj = sum.CreateVISObj( act, 1, 0 );//アクション時のVIsIDを作る
	
						if( vis_obj == null ) {
							Debug.Assert( false );
							break;
						}

						if( tame.GetEffectiveTame() >= 4 ){
							vis_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_UP2_P;
						}else{
							vis_obj.action_tagid = ACTION_LIST_E.TENSION_HIGH_UP2_P;
						}
					
						vis_obj.act_scene_id = target_cinfo.scene_id;
						vis_obj.unit_id = (short)target_cinfo.unit_id;
						vis_obj.p_chara_info = target_cinfo;
						vis_obj.action_count = 1;
						vis_obj.action_count_max = 1;
						vis_obj.threaten = THREATEN.NONE;

						vis_obj.hide_action_msg = true;	//エフェクト追加メッセージは出さず
					
						switem = sum.CreateVISTarget( vis_obj, act );
						if( switem == null ) {
							Debug.Assert( false );
							break;
						}
						
						ActionParam ap = new ActionParam( vis_obj, switem );
						ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
						SetVisAction_All( sum, ref ap, act );

						switem.msg_info.hide_standard_msg = true;

						// As in the tension-up method, only HIGH_UP2_P objects are linked to the
						// shared object's message and reserved for deletion.
						if( vis_obj.action_tagid == ACTION_LIST_E.TENSION_HIGH_UP2_P ) {
							if( vis_obj_top != null ) {
								vis_obj.msg_info_act.special_msg_unique_id = vis_obj_top.unique_id;
							}
							vis_obj.delete_reserved = true;
						}
						
					}
				}
			}
		}
		sum.act_rslt.GetEnd();
	}

	/// <summary>
	/// テンションを落としたビジュアルを作る
	/// </summary>
	/// <param name="sum"></param>
	public static void CreateVisCommand_TensionDown( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;
		int i;
		bool vis_set;
		BTL_CHARA_INFO	target_cinfo = null;

		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		//タメを解除したキャラ
		sum.act_rslt.GetStart();
		act = sum.act_rslt.Get();
		// An object for the first action is created up front with 0, 0 arguments. The variable is
		// then reused by the loop, so no later code refers to this object.
		vis_obj = sum.CreateVISObj( act, 0, 0 );//アクション時のVIsIDを作る
		if( vis_obj == null ) {
			Debug.Assert( false );
			return;
		}

		//とりあえず最初のコマンドの上にVisを作る
		for( i = 0; i < sum.total_num; i++ ) {
			// i == 0 reuses the action read above.
			if( i > 0 ) {
				act = sum.act_rslt.Get();
			}

			if( act == null ) break;
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;
		
			// A target qualifies when it has a tame or a failed result, and each qualifying target
			// gets its own single-step object.
			vis_set = false;
			ACTION_LIST_E tmp_act_id = act.GetActionID();
			if( act.GetTameResult() != null ) {
				//タメ成功
				vis_set = true;
			}
			if( act.GetFailedResult() != null ) {
				//タメ失敗
				vis_set = true;
			}

			if( vis_set ) {
				brsCTame tame = act.GetTameResult();

				vis_obj = sum.CreateVISObj( act, 1, 0 );
				if( vis_obj == null ) {
					Debug.Assert( false );
					break;
				}
				UNIT_CATEGORY		cate = target_cinfo.GetUnitCategory();
				if( cate == UNIT_CATEGORY.HERO ) {
					vis_obj.action_tagid = ACTION_LIST_E.TENSION_DOWN_P;

					// A hero whose tame result reports the super-high-tension status OFF gets
					// SUPER_KAIJO2_P instead of TENSION_DOWN_P. Non-heroes always get
					// TENSION_DOWN_M.
					if( tame != null && tame.GetSHTensionStatus() == brsCTame.SUPER_HIGH_TENSION.OFF) {
						vis_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_KAIJO2_P;
					}

				}else{
					vis_obj.action_tagid = ACTION_LIST_E.TENSION_DOWN_M;
				}
				vis_obj.act_scene_id = target_cinfo.scene_id;
				vis_obj.unit_id = (short)target_cinfo.unit_id;
				vis_obj.p_chara_info = target_cinfo;

				vis_obj.action_count = 1;
				vis_obj.action_count_max = 1;
				vis_obj.threaten = THREATEN.NONE;

				vis_obj.hide_action_msg = true;	//エフェクト追加メッセージは出さず

				switem = sum.CreateVISTarget( vis_obj, act );
				if( switem == null ) {
					Debug.Assert( false );
					break;
				}
				
				ActionParam ap = new ActionParam( vis_obj, switem );
				ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All( sum, ref ap, act );
				// The action message is hidden again after SetVisAction_All so the value it may
				// have written is overridden.
				vis_obj.hide_action_msg = true;
			}
		}
		sum.act_rslt.GetEnd();
	}
#endregion



#region サバイバルいてつくはどう
	/// <summary>
	/// 鍛えたつなる波動
	/// </summary>
	public static void CreateVisCommand_ITETSUKU_HADOU( ActionResultSum sum )
	{
		VIS_COMMAND_OBJ vis_obj = null;
		BTL_ACTION_TARGETINFO switem = null;
		brsCAction		act;
		bool vis_set;
		BTL_CHARA_INFO	target_cinfo = null;

		if (CreateVisCommand_NoActionResult(sum)) return;
		if (CreateVisCommand_NGResult(sum)) return;

		// First walk. This walk does not look up the target or skip standby entries. Any entry
		// with a status on/off, tame or failed result is added to one shared object, which is kept
		// in chk_vis_obj.
		sum.act_rslt.GetStart();
		VIS_COMMAND_OBJ chk_vis_obj = null;
		int fail_cnt = 0;
		bool b_top = true;

		//行動可能な敵
		vis_obj = null;
		chk_vis_obj = null;
		for( int i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;

			vis_set = false;
			if( act.GetStatusOnOffResult() != null ) {
				vis_set = true;
			}
			if( act.GetTameResult() != null ) {
				//タメ成功
				vis_set = true;
			}
			if( act.GetFailedResult() != null ) {
				//タメ失敗
				vis_set = true;
			}
			
			if( vis_set ) {
				if( b_top ) {
					//味方数以上に回るので、トップの時に味方数を渡す
					vis_obj = sum.CreateVISObj( act, sum.tgt_num, 0 );
					if( vis_obj == null ) {
						Debug.Assert( false );
						break;
					}
					vis_obj.threaten = THREATEN.NONE;
					chk_vis_obj = vis_obj;
					b_top = false;
				}
			
				switem = sum.CreateVISTarget( vis_obj, act );
				if( switem == null ) {
					Debug.Assert( false );
					break;
				}

				ActionParam ap = new ActionParam( vis_obj, switem );
				ap.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All( sum, ref ap, act );

				// After SetVisAction_All, targets whose react_status is 3 are counted.
				if( switem.react_status == 3 ) {
					fail_cnt++;
				}
			}
		}
		// vis_obj is still null when no entry qualified. Otherwise the count is stored in
		// success_cnt, narrowed to sbyte.
		if( vis_obj != null ) {
			vis_obj.success_cnt = (sbyte)fail_cnt;
		}

		sum.act_rslt.GetEnd();

		// Second walk: non-standby targets whose tame value dropped get their own tension-down
		// object.
		sum.act_rslt.GetStart();
		for( int i = 0; i < sum.total_num; i++ ) {
			act = sum.act_rslt.Get();
			if( act == null ) break;
		
			int target_id = act.GetTargetInfoID();
			target_cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene( target_id );
			if( target_cinfo == null ) continue;
			if( target_cinfo.is_standby ) continue;
		
			vis_set = false;
			ACTION_LIST_E tmp_act_id = act.GetActionID();

			// A missing before or after info leaves that value at 0. For example, before 4 and
			// after 0 qualifies, but before 0 and after 0 does not.
			int before_tension	= 0;
			int after_tension = 0;
			if( act.GetBeforeInfo() ){
				before_tension = act.GetBeforeInfo().GetTame();
			}
			if( act.GetAfterInfo() ) {
				after_tension = act.GetAfterInfo().GetTame();
			}
			if( before_tension > after_tension ) {
				vis_set = true;
			}


			if( vis_set ) {
				vis_obj = sum.CreateVISObj( act, 1, 0 );
				if( vis_obj == null ) {
					Debug.Assert( false );
					break;
				}

				UNIT_CATEGORY cate = target_cinfo.GetUnitCategory();
				if( cate == UNIT_CATEGORY.HERO ) {
					vis_obj.action_tagid = ACTION_LIST_E.TENSION_DOWN_P;
					// A hero whose tame was 4 or more before the drop gets SUPER_KAIJO2_P; a lower
					// value keeps TENSION_DOWN_P.
					if( before_tension >= 4 ){
						vis_obj.action_tagid = ACTION_LIST_E.TENSION_SUPER_KAIJO2_P;
					}

				}else{
					vis_obj.action_tagid = ACTION_LIST_E.TENSION_DOWN_M;
				}
				vis_obj.act_scene_id = target_cinfo.scene_id;
				vis_obj.unit_id = (short)target_cinfo.unit_id;
				vis_obj.p_chara_info = target_cinfo;

				vis_obj.action_count = 1;
				vis_obj.action_count_max = 1;
				vis_obj.threaten = THREATEN.NONE;

				vis_obj.hide_action_msg = true;	//エフェクト追加メッセージは出さず

				// SetVisAction_All is not called in this walk. The target's effect, reaction,
				// points and success are written directly below instead.
				switem = sum.CreateVISTarget( vis_obj, act );
				if( switem == null ) {
					Debug.Assert( false );
					break;
				}

				switem.msg_info.default_effect = ACTION_EFFECT_E.TENSION_SAGE;	//エフェクト変更
				switem.reaction = BTL_DMG_REACT.TENSION_SAGE;
				switem.add_point = 0;
				switem.msg_info.is_success = true;
				vis_obj.hide_action_msg = true;
				// Each tension-down object is reserved for deletion and points its message at the
				// first walk's shared object when one exists.
				vis_obj.delete_reserved = true;
				if( chk_vis_obj != null ) {
					vis_obj.msg_info_act.special_msg_unique_id = chk_vis_obj.unique_id;
				}
			}
		}
		sum.act_rslt.GetEnd();
	}

#endregion

}
