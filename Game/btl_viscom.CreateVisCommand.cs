/*
 * Turns the per-target results of one battle action into visual command objects and their
 * messages. The SetVisAction helpers write a target's reaction, success flag and points from one
 * result, and count successes on the owning visual object. CreateVisCommand reads every result
 * once between GetStart and GetEnd and tallies it into an ActionResultSum by kind: first-call
 * targets, later calls and counters, each split by damage, positive damage, no damage and effect.
 * It then picks a builder by action id to fill sum.pVisObjList. Several passes over that list
 * follow, in a fixed order: messages, message-only tags, item and heal overrides, counter
 * retargeting, deletion and the mirror tag.
 */
using Debug = cpp.Debug;
public static partial class btl_viscom {
	/// <summary>
	/// Returns without writing anything if the parameter-up result, the before or after info, the
	/// visual object or the target is missing. Only effective actions get points: add_point is the
	/// sum of the six actual stat gains, so +2 strength and +3 agility with nothing else gives 5,
	/// and result_point copies it.
	/// </summary>
	public static void SetVisAction_ParameterChange(ActionResultSum sum, ref ActionParam param, brsCAction result) {
		brsCParamUp param_res = result.GetParamUpResult();
		if(!param_res){
			return;
		}
		brsCTargetInfo bef_info = result.GetBeforeInfo();
		brsCTargetInfo aft_info = result.GetAfterInfo();
		VIS_COMMAND_OBJ pVisObj = param.pVisObj;
		BTL_ACTION_TARGETINFO pVisTarget = param.pVisTarget;
		
		if(!bef_info){
			return;
		}
		if(!aft_info){
			return;
		}
		if(!pVisObj){
			return;
		}
		if(!pVisTarget){
			return;
		}
		if(result.IsEffectiveAction() == true){
			pVisTarget.add_point = param_res.GetActualStr() +
									param_res.GetActualAgi() +
									param_res.GetActualSta() +
									param_res.GetActualWis() +
									param_res.GetActualMhp() +
									param_res.GetActualMmp();
			pVisTarget.result_point = pVisTarget.add_point;
		}else{
			// A non-effective action shows 0 points, but add_point is left unchanged here, and the
			// reaction test below reads add_point, not result_point.
			pVisTarget.result_point = 0;
		}
		// Only a positive total is a success: it sets the PARAMETER_CHG reaction and raises the
		// object's success_cnt by one. A zero or negative total gives NO_REACT and no success.
		if(pVisTarget.add_point > 0){
			pVisTarget.reaction = BTL_DMG_REACT.PARAMETER_CHG;
			pVisTarget.msg_info.is_success = true;
			++pVisObj.success_cnt;
		}else{
			pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
			pVisTarget.msg_info.is_success = false;
		}
	}

	/// <summary>
	/// Uses the same guards as the parameter handler and returns early if any piece is missing. The
	/// outcome comes from sum.info.reserved_result rather than from the result itself: success,
	/// failure, or any other value treated as no reaction.
	/// </summary>
	public static void SetVisAction_ETC(ActionResultSum sum, ref ActionParam param, brsCAction result) {
		brsCEtc etc_res = result.GetEtcResult();
		if(!etc_res){
			return;
		}
		brsCTargetInfo bef_info = result.GetBeforeInfo();
		brsCTargetInfo aft_info = result.GetAfterInfo();
		VIS_COMMAND_OBJ pVisObj = param.pVisObj;
		BTL_ACTION_TARGETINFO pVisTarget = param.pVisTarget;
		
		if(!bef_info){
			return;
		}
		if(!aft_info){
			return;
		}
		if(!pVisObj){
			return;
		}
		if(!pVisTarget){
			return;
		}
		if(param.pVisTarget){
			if(sum.info.reserved_result == dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS){
				param.pVisTarget.reaction = BTL_DMG_REACT.ABOUT_SUCCESS;
				param.pVisTarget.msg_info.is_success = true;
				++pVisObj.success_cnt;
				
				/* ここで直接種マンタ貯めちゃえ */
				if(sum.action_id == ACTION_LIST_E.SKILL_TANE || sum.action_id == ACTION_LIST_E.SEED_SKILL_SUPER) {
					// Seed skills add skill points straight to the target's info id, and only on a
					// reserved success: 10 for SEED_SKILL_SUPER and 5 for SKILL_TANE.
					int t = result.GetTargetInfoID();
					int add_point = (sum.action_id == ACTION_LIST_E.SEED_SKILL_SUPER) ? 10 : 5;
					SkillUtility.AddRemainSkillPoint(t, add_point);
				}
			}else if(sum.info.reserved_result == dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_FAILURE){
				param.pVisTarget.reaction = BTL_DMG_REACT.ABOUT_FAILURE;
				param.pVisTarget.msg_info.is_success = false;
			}else{
				param.pVisTarget.reaction = BTL_DMG_REACT.NO_REACT;
				param.pVisTarget.msg_info.is_success = false;
			}
		}
	}

	/// <summary>
	/// Builds every visual command for one action result set; the builders and later passes read
	/// only the totals and first targets gathered in sum.
	/// </summary>
	public static void CreateVisCommand(VIS_COMMAND viscom, brsCActionResult act_rslt, CREATE_VIS_INFO info, VIS_TECH_INFO p_tech_info) {
		ActionResultSum sum = new ActionResultSum(viscom, act_rslt, info, p_tech_info);

		// GetStart must come before the Get loop, and GetEnd closes it after Get returns null.
		// With no results the loop never runs and all counts stay at zero.
		act_rslt.GetStart();
		brsCAction result = null;

		bool first = true;
		
		while((result = sum.act_rslt.Get()) != null) {
			PrintResultInfoForDebug(sum, result);

			// Action id, actor, action counts and group and team numbers are copied from the first
			// result only; later results don't change them.
			if(first) {
				sum.InitActionInfo(
					result.GetActionID(),
					result.GetActorInfo().GetActionCnt(),
					result.GetActorInfo().GetActionCntMax(),
					result.GetActorInfo(),
					result.GetActorInfoID(),
					result.GetActorUnitID()
				);

				// The group and team counts are cast to byte, so values above 255 wrap.
				sum.tgt_grp_num = (byte)result.GetTargetGroupNum();
				sum.tgt_grp_actnum = (byte)result.GetGroupActNum();
				sum.team_tech_num = (byte)result.GetTeamTechNum();

				first = false;
			}

			// Keeps the largest call count seen: results with call counts 1, 3, 2 leave
			// act_cnt_max at 3.
			if(sum.act_cnt_max < result.GetActionCallCnt()) {
				sum.act_cnt_max = (byte)result.GetActionCallCnt();
			}

			int tuid = result.GetTargetUnitID();
			int tsid = result.GetTargetInfoID();

			
			// When the target's scene id resolves to a character, its first_unit_id replaces the
			// unit id from the result, so the unit grouping below compares one id per character.
			BTL_CHARA_INFO tp_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(tsid);
			if(tp_chara_info != null) {
				/* 抵抗されても攻撃元と対象のunit_idは同じ */
				tuid = tp_chara_info.first_unit_id;
			}

			// Every result adds to total_num, including counters.
			++sum.total_num;

			// Non-counter results with call count 1 are the main targets (tgt_*). Non-counter
			// results with any other call count go to the follow-up buckets (add_*), and counter
			// results go to ctr_*.
			if(result.GetCounterFlag() == false){
				
				if(result.GetActionCallCnt() == 1){
					
					++sum.tgt_num;
					
					// Each bucket uses the same pattern. The first result sets the top entry's
					// after info and ids and starts both flags as true. Later results clear
					// is_same_unit when the unit id differs and is_alone when the scene id
					// differs. For example, scene ids 3, 3 keep is_alone true, while 3, 5 clear
					// it.
					if(sum.tgt_top == null){
						
						sum.tgt_top = result.GetAfterInfo();
						sum.tgt_top_uid = (ushort)tuid;
						sum.tgt_top_sid = (ushort)tsid;
						sum.tgt_is_same_unit = true;
						sum.tgt_is_alone = true;
					}else{
						
						if(sum.tgt_top_uid != tuid){
							sum.tgt_is_same_unit = false;
						}
						if(sum.tgt_top_sid != tsid){
							sum.tgt_is_alone = false;
						}
					}
					
					// Counts main targets that are also the actor, i.e. self-targeted hits.
					if(tsid == result.GetActorInfoID()){
						
						++sum.tgt_self_num;
					}

					// Having a damage result at all puts a target in the dmg bucket even when its
					// value is zero. The positive-damage dmg_v bucket needs GetValue() above 0.
					brsCDamage damage_res = result.GetDamageResult();
					if(damage_res) {

						++sum.tgt_dmg_num;
						
						if((sum.tgt_dmg_top == null)){
							
							sum.tgt_dmg_top = result.GetAfterInfo();
							sum.tgt_dmg_top_uid = (ushort)tuid;
							sum.tgt_dmg_top_sid = (ushort)tsid;
							sum.tgt_dmg_is_same_unit = true;
							sum.tgt_dmg_is_alone = true;

							//攻撃側
							int ap_id = result.GetActorInfoID();
							// Checked only once, for the first damaged main target: item 7 or 8 in
							// the attacker's first equip slot sets tgt_dmg_by_hayabusa_ken.
							BTL_CHARA_INFO attacker_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(ap_id);
							if(attacker_info) {
								int equip_item_no = attacker_info.sts_param.equip_item_no[0];
								switch(equip_item_no) {
								case 7:
								case 8:
									sum.tgt_dmg_by_hayabusa_ken = true;
									break;
								}
							}
							
						}else{
							
							if(sum.tgt_dmg_top_uid != tuid){
								sum.tgt_dmg_is_same_unit = false;
							}
							if(sum.tgt_dmg_top_sid != tsid){
								sum.tgt_dmg_is_alone = false;
							}
						}
						if(damage_res.GetValue() > 0){
							
							++sum.tgt_dmg_v_num;
							
							if(sum.tgt_dmg_v_top == null){
								
								sum.tgt_dmg_v_top = result.GetAfterInfo();
								sum.tgt_dmg_v_top_uid = (ushort)tuid;
								sum.tgt_dmg_v_top_sid = (ushort)tsid;
								sum.tgt_dmg_v_is_same_unit = true;
								sum.tgt_dmg_v_is_alone = true;
							} else {
								if(sum.tgt_dmg_v_top_uid != tuid){
									sum.tgt_dmg_v_is_same_unit = false;
								}
								if(sum.tgt_dmg_v_top_sid != tsid){
									sum.tgt_dmg_v_is_alone = false;
								}
							}
						}
						// Counts damaged main targets whose sleep was broken by the hit.
						if(damage_res.IsRecoverSleep() == true) {
							++sum.tgt_recover_num;
						}
					} else {
					
						// Main targets without a damage result. The ndmg_v sub-bucket keeps only
						// those where IsEffectiveAction is true.
						++sum.tgt_ndmg_num;
						
						if(sum.tgt_ndmg_top == null){
							
							sum.tgt_ndmg_top = result.GetAfterInfo();
							sum.tgt_ndmg_top_uid = (ushort)tuid;
							sum.tgt_ndmg_top_sid = (ushort)tsid;
							sum.tgt_ndmg_is_same_unit = true;
							sum.tgt_ndmg_is_alone = true;
						}else{
							if(sum.tgt_ndmg_top_uid != tuid){
								sum.tgt_ndmg_is_same_unit = false;
							}
							if(sum.tgt_ndmg_top_sid != tsid){
								sum.tgt_ndmg_is_alone = false;
							}
						}
						if(result.IsEffectiveAction() == true){
							
							++sum.tgt_ndmg_v_num;
							
							if(sum.tgt_ndmg_v_top == null){
								
								sum.tgt_ndmg_v_top = result.GetAfterInfo();
								sum.tgt_ndmg_v_top_uid = (ushort)tuid;
								sum.tgt_ndmg_v_top_sid = (ushort)tsid;
								sum.tgt_ndmg_v_is_same_unit = true;
								sum.tgt_ndmg_v_is_alone = true;
							}else{
								
								if(sum.tgt_ndmg_v_top_uid != tuid){
									sum.tgt_ndmg_v_is_same_unit = false;
								}
								if(sum.tgt_ndmg_v_top_sid != tsid){
									sum.tgt_ndmg_v_is_alone = false;
								}
							}
						}
					}
				} else {
					
					// Follow-up calls are tallied like main targets, but have no self count, no
					// sleep count and no equipment check.
					++sum.add_num;
					
					if(sum.add_top == null){
						
						sum.add_top = result.GetAfterInfo();
						sum.add_top_uid = (ushort)tuid;
						sum.add_top_sid = (ushort)tsid;
						sum.add_is_same_unit = true;
						sum.add_is_alone = true;
					}else{
						
						if(sum.add_top_uid != tuid){
							sum.add_is_same_unit = false;
						}
						if(sum.add_top_sid != tsid){
							sum.add_is_alone = false;
						}
					}
					
					
					brsCDamage damage_res = result.GetDamageResult();
					if(damage_res){
						
						++sum.add_dmg_num;
						
						if(sum.add_dmg_top == null){
							
							sum.add_dmg_top = result.GetAfterInfo();
							sum.add_dmg_top_uid = (ushort)tuid;
							sum.add_dmg_top_sid = (ushort)tsid;
							sum.add_dmg_is_same_unit = true;
							sum.add_dmg_is_alone = true;
						} else {
							if(sum.add_dmg_top_uid != tuid){
								sum.add_dmg_is_same_unit = false;
							}
							if(sum.add_dmg_top_sid != tsid){
								sum.add_dmg_is_alone = false;
							}
						}
						if(damage_res.GetValue() > 0){
							
							++sum.add_dmg_v_num;;
							if(sum.add_dmg_v_top == null){
								
								sum.add_dmg_v_top = result.GetAfterInfo();
								sum.add_dmg_v_top_uid = (ushort)tuid;
								sum.add_dmg_v_top_sid = (ushort)tsid;
								sum.add_dmg_v_is_same_unit = true;
								sum.add_dmg_v_is_alone = true;
							} else {
								if(sum.add_dmg_v_top_uid != tuid){
									sum.add_dmg_v_is_same_unit = false;
								}
								if(sum.add_dmg_v_top_sid != tsid){
									sum.add_dmg_v_is_alone = false;
								}
							}
						}
					} else {
						
						++sum.add_ndmg_num;
						
						if(sum.add_ndmg_top == null) {
							
							sum.add_ndmg_top = result.GetAfterInfo();
							sum.add_ndmg_top_uid = (ushort)tuid;
							sum.add_ndmg_top_sid = (ushort)tsid;
							sum.add_ndmg_is_same_unit = true;
							sum.add_ndmg_is_alone = true;
						} else {
							if(sum.add_ndmg_top_uid != tuid){
								sum.add_ndmg_is_same_unit = false;
							}
							if(sum.add_ndmg_top_sid != tsid) {
								sum.add_ndmg_is_alone = false;
							}
						}
						if(result.IsEffectiveAction() == true){
							
							++sum.add_ndmg_v_num;
							
							if(sum.add_ndmg_v_top == null){
								
								sum.add_ndmg_v_top = result.GetAfterInfo();
								sum.add_ndmg_v_top_uid = (ushort)tuid;
								sum.add_ndmg_v_top_sid = (ushort)tsid;
								sum.add_ndmg_v_is_same_unit = true;
								sum.add_ndmg_v_is_alone = true;
							}else{
								
								if(sum.add_ndmg_v_top_uid != tuid){
									sum.add_ndmg_v_is_same_unit = false;
								}
								if(sum.add_ndmg_v_top_sid != tsid){
									sum.add_ndmg_v_is_alone = false;
								}
							}
						}
					}
				}
				
			}else{
				
				// Counter results are tallied the same way. ctr_dmg_cause_item_no is recorded only
				// from the first damaged counter.
				++sum.ctr_num;
				
				if(sum.ctr_top == null){
					
					sum.ctr_top = result.GetAfterInfo();
					sum.ctr_top_uid = (ushort)tuid;
					sum.ctr_top_sid = (ushort)tsid;
					sum.ctr_is_same_unit = true;
					sum.ctr_is_alone = true;
				}else{
					
					if(sum.ctr_top_uid != tuid){
						sum.ctr_is_same_unit = false;
					}
					if(sum.ctr_top_sid != tsid){
						sum.ctr_is_alone = false;
					}
				}
				
				brsCDamage ct_damage_res = result.GetDamageResult();
				if(ct_damage_res){
					
					++sum.ctr_dmg_num;
					
					if(sum.ctr_dmg_top == null){
						
						sum.ctr_dmg_top = result.GetAfterInfo();
						sum.ctr_dmg_top_uid = (ushort)tuid;
						sum.ctr_dmg_top_sid = (ushort)tsid;
						sum.ctr_dmg_cause_item_no = (ushort)result.GetCauseItemNo();
						sum.ctr_dmg_is_same_unit = true;
						sum.ctr_dmg_is_alone = true;
					} else {
						if(sum.ctr_dmg_top_uid != tuid){
							sum.ctr_dmg_is_same_unit = false;
						}
						if(sum.ctr_dmg_top_sid != tsid){
							sum.ctr_dmg_is_alone = false;
						}
					}
					if(ct_damage_res.GetValue() > 0){
						
						++sum.ctr_dmg_v_num;
						
						if(sum.ctr_dmg_v_top == null){
							
							sum.ctr_dmg_v_top = result.GetAfterInfo();
							sum.ctr_dmg_v_top_uid = (ushort)tuid;
							sum.ctr_dmg_v_top_sid = (ushort)tsid;
							sum.ctr_dmg_v_is_same_unit = true;
							sum.ctr_dmg_v_is_alone = true;
						} else {
							if(sum.ctr_dmg_v_top_uid != tuid){
								sum.ctr_dmg_v_is_same_unit = false;
							}
							if(sum.ctr_dmg_v_top_sid != tsid){
								sum.ctr_dmg_v_is_alone = false;
							}
						}

						//守備側
						int atk_id = result.GetActorInfoID();
						// Unlike the attacker check above, this runs for every counter with
						// positive damage. It reads the second equip slot of the result's actor,
						// and item 141 sets ctr_dmg_v_by_yaiba_yoroi, which the default builder
						// case reads.
						BTL_CHARA_INFO defender_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(atk_id);
						if(defender_info) {
							int equip_item_no = defender_info.sts_param.equip_item_no[1];
							switch(equip_item_no) {
							case 141:
								sum.ctr_dmg_v_by_yaiba_yoroi = true;
								break;
							}
						}
					}
				} else {
					
					++sum.ctr_ndmg_num;
					
					if(sum.ctr_ndmg_top == null){
						
						sum.ctr_ndmg_top = result.GetAfterInfo();
						sum.ctr_ndmg_top_uid = (ushort)tuid;
						sum.ctr_ndmg_top_sid = (ushort)tsid;
						sum.ctr_ndmg_is_same_unit = true;
						sum.ctr_ndmg_is_alone = true;
					} else {
						if(sum.ctr_ndmg_top_uid != tuid){
							sum.ctr_ndmg_is_same_unit = false;
						}
						if(sum.ctr_ndmg_top_sid != tsid){
							sum.ctr_ndmg_is_alone = false;
						}
					}
					if(result.IsEffectiveAction() == true){
						
						++sum.ctr_ndmg_v_num;
						if(sum.ctr_ndmg_v_top == null){
							
							sum.ctr_ndmg_v_top = result.GetAfterInfo();
							sum.ctr_ndmg_v_top_uid = (ushort)tuid;
							sum.ctr_ndmg_v_top_sid = (ushort)tsid;
							sum.ctr_ndmg_v_is_same_unit = true;
							sum.ctr_ndmg_v_is_alone = true;
						}else{
							if(sum.ctr_ndmg_v_top_uid != tuid){
								sum.ctr_ndmg_v_is_same_unit = false;
							}
							if(sum.ctr_ndmg_v_top_sid != tsid){
								sum.ctr_ndmg_v_is_alone = false;
							}
						}
					}
					// Counts undamaged counters that carry a metamorphose result.
					if(result.GetMetamorphoseResult()) {
						++sum.ctr_metamorphose;
					}
				}
			}
		}
		act_rslt.GetEnd();

		// 全て回避などした場合の対策
		if(sum.action_id == ACTION_LIST_E.TEAM_CALL) {
			sum.total_num = sum.tgt_num = sum.tgt_ndmg_num = sum.tgt_ndmg_v_num = 4;
		}

		// Each builder fills sum.pVisObjList and VisObjListNum from the totals above. All the
		// passes after the switch work only on that list.
		switch(sum.action_id){
		case ACTION_LIST_E.TEAM_CALL:
			CreateVisCommand_CALL_TEAM(sum);
			break;
		case ACTION_LIST_E.TEAM_BACK:
			CreateVisCommand_TEAM_BACK(sum);
			break;
		
		case ACTION_LIST_E.BASIRURA:
			CreateVisCommand_BASIRURA(sum);
			break;
		
		case ACTION_LIST_E.PARAM_HENKA_33:
		case ACTION_LIST_E.PARAM_HENKA_34:
			CreateVisCommand_CHANGE_RINRIN_LV5(sum);
			break;
		
		case ACTION_LIST_E.MEGANTE_M:
		case ACTION_LIST_E.MEGANTE:
		case ACTION_LIST_E.SYOU_BAKUHATSU:
			CreateVisCommand_MEGANTE(sum, true);
			break;
			
		case ACTION_LIST_E.MEGAZARU:
		case ACTION_LIST_E.MEGAZARU_DANCE:
			CreateVisCommand_MEGAZARU(sum);
			break;
		
		case ACTION_LIST_E.TENSHI_CHEESE:
			CreateVisCommand_TENSHI_CHEESE(sum);
			break;
		
		case ACTION_LIST_E.KAI_ONPA:
			CreateVisCommand_KAIONPA(sum);
			break;
		
		case ACTION_LIST_E.LOVE_STORY:
			CreateVisCommand_LOVE_STORY(sum);
			break;
		
		/* テンションアップ系 */
		case ACTION_LIST_E.TEAM_TENSION_BOOST:
		case ACTION_LIST_E.HARIKIRI_CHEESE:
		case ACTION_LIST_E.FUSHIGI_TAMBOURINE:
			CreateVisCommand_TensionUp(sum);
			break;
		
		case ACTION_LIST_E.MOERU_STORY:
			CreateVisCommand_MoeruStory(sum);
			break;
			
		case ACTION_LIST_E.TP_SAGE_POSE:
		case ACTION_LIST_E.TP_SAGE_DANCE:
		/* サメルスートリ */
		case ACTION_LIST_E.SAMERU_STORY:
			CreateVisCommand_TensionDown(sum);
			break;
		
		case ACTION_LIST_E.ACCMULATE_5:
			CreateVisCommand_TensionUpContinue(sum);
			break;
		
		case ACTION_LIST_E.ITETSUKU_HADOU:
			CreateVisCommand_ITETSUKU_HADOU(sum);
			break;
			
		case ACTION_LIST_E.LADY_WHIP:
		case ACTION_LIST_E.SERIREI_YA:
		case ACTION_LIST_E.QUEEN_WHIP:
		case ACTION_LIST_E.FAIRY_ARROW:
		case ACTION_LIST_E.MIRACLE_MOON:
			CreateVisCommand_Standard(sum, true);
			break;
		case ACTION_LIST_E.MAHOTORA:
			CreateVisCommand_MAHOTORA(sum);
			break;
		case ACTION_LIST_E.MAHOAGERU:
			CreateVisCommand_MAHOAGERU(sum);
			break;
		
		/* 全体べホマラー／べホマズン */
		case ACTION_LIST_E.TEAM_BEHOMARA:
		case ACTION_LIST_E.TEAM_BEHOMAZUN:
			CreateVisCommand_TEAM_BEHOMARA(sum);
			break;
		/* 全体ザオリマー */
		case ACTION_LIST_E.TEAM_ZAORIMA:
			CreateVisCommand_TEAM_ZAORIMA(sum);
			break;
		
		/* 全体マスタアゾーン */
		case ACTION_LIST_E.TEAM_MASTERZONE:
			CreateVisCommand_TEAM_MASTERZONE(sum);
			break;
		case ACTION_LIST_E.TEAM_RADICAL_STOME:
			CreateVisCommand_TEAM_RADICAL_STOME(sum);
			break;
		/* 全体ナグルカナン／ナグルゴールド */
		case ACTION_LIST_E.TEAM_NAGU_RUKANAN:
			CreateVisCommand_TEAM_NAGU_RUKANAN(sum);
			break;
		case ACTION_LIST_E.TEAM_NAGU_GOLD:
			CreateVisCommand_TEAM_NAGU_GOLD(sum);
			break;
		/* 全体マインドブレイク */
		case ACTION_LIST_E.TEAM_MIND_BREAK:
			CreateVisCommand_TEAM_MIND_BREAK(sum);
			break;
		/* 全体さんれんぎりかけ */
		case ACTION_LIST_E.TEAM_TRIPLE_SWORD:
			CreateVisCommand_TEAM_TRIPLE_SWORD(sum);
			break;

		case ACTION_LIST_E.TEAM_REPPPU_JUJINZAN:
			CreateVisCommand_TEAM_REPPPU_JUJINZAN(sum);
			break;
		case ACTION_LIST_E.TEAM_RIDERS_CARNIVAL:
			CreateVisCommand_TEAM_RIDERS_CARNIVAL(sum);
			break;
		case ACTION_LIST_E.TEAM_MACHINE_RUSH_2:
			CreateVisCommand_TEAM_MACHINE_RUSH_2(sum);
			break;
		case ACTION_LIST_E.TEAM_JET_KILLER_ATTACK:
			CreateVisCommand_TEAM_JET_KILLER_ATTACK(sum);
			break;

		case ACTION_LIST_E.TEAM_SURA_STRIKE_2:
			CreateVisCommand_TEAM_SURA_STRIKE_2(sum);
			break;

		case ACTION_LIST_E.TEAM_KURAYAMI_SONG:
			CreateVisCommand_TEAM_KURAYAMI_SONG(sum);
			break;

		/* ばーむーれんのすず */
		case ACTION_LIST_E.BAUMUREN_SUZU:
			CreateVisCommand_BAUMUREN_SUZU(sum);
			break;

		/* Act2 1vs1/実戦アイテムの追加 */
		case ACTION_LIST_E.BANNO_MEDICINE:
		case ACTION_LIST_E.CHO_BANNO_MEDICINE:
		case ACTION_LIST_E.KITSUKESOU:
		case ACTION_LIST_E.JOU_DOKUKESHISOU:
		case ACTION_LIST_E.TOKU_DOKUKESHISOU:
		case ACTION_LIST_E.TSUKI_MEGUMI: // 満月の祈り Act2 実戦で追加
			CreateVisCommand_OnlyEffectiveAction(sum);
			break;
		
		default:
			
			// Actions with no builder of their own use the standard builder; a positive counter
			// against equip item 141 switches its second argument to true.
			if(sum.ctr_dmg_v_by_yaiba_yoroi) {
				CreateVisCommand_Standard(sum, true);
			} else {
				CreateVisCommand_Standard(sum, false);
			}
			break;
		}
		// The first object is marked as the turn's first, and also as a confused action when its
		// character acted while confused. Messages are built only for objects shown on screen.
		VIS_COMMAND_OBJ pPreVOBJ = null;
		int vis_num = sum.VisObjListNum;
		for (int cnt=0; cnt<vis_num; cnt++) {
			VIS_COMMAND_OBJ pVOBJ = sum.pVisObjList[cnt];
			if (pVOBJ == null) {
				Debug.Assert(false);
				continue;
			}

			if (cnt == 0) {
				pVOBJ.msg_info_act.is_turn_action_first_visobj = true;
				// プレイ中キャラが混乱状態で攻撃する、防御する、逃走して失敗するなどした場合
				if (pVOBJ.p_chara_info != null
					&& pVOBJ.p_chara_info.ai_params.is_confused_action) {
					pVOBJ.msg_info_act.is_confused_action_msg = true;
				}
			}

			if (!pVOBJ.no_visual) {
				CreateVisObjMessage(pVOBJ, sum.info);
			}
			pPreVOBJ = pVOBJ;
		}
		// pPreVOBJ is the last non-null object in the list, or null if the list was empty or held
		// only nulls; the after-action message is attached to it.
		CreateVisObjMessage_for_AfterAction(pPreVOBJ, sum.info);
		
		/* メッセージだけ発声する処理のタグ付け */
		for(int i = 0; i < vis_num; ++i) {
			VIS_COMMAND_OBJ pVisObj = sum.pVisObjList[i];
			if(pVisObj == null) {
				Debug.AssertMsg(false, "cnt/vis_num = {0}/{1}", i, vis_num);
				continue;
			}
			
			// Objects flagged is_okobore are retagged so they only speak their message.
			if(pVisObj.is_okobore) {
				pVisObj.action_tagid = ACTION_LIST_E.ONLY_MESSAGE;
			}
		}

		for(int viscnt = 0; viscnt < vis_num; ++viscnt) {
			VIS_COMMAND_OBJ pVisObj = sum.pVisObjList[viscnt];
			if(pVisObj == null) {
				Debug.AssertMsg(false, "cnt/vis_num = {0}/{1}", viscnt, vis_num);
				continue;
			}
			
			/* 秘薬の科白の修正 */
			if(pVisObj.success_cnt <= 0) {
				ACTION_DATA pActData = pVisObj.p_action_data;
				if(pActData){
					if(btl_playdata.IsBattlePlayMode()) {
						if(((int)pActData.actionRadius & 8)>0){
							pVisObj.action_tagid = ACTION_LIST_E.BTLITEM_NONE;
						}
					}else{
						if(((int)pActData.actionRadius & 4)>0){
							pVisObj.action_tagid = ACTION_LIST_E.NORITEM_NONE;
						}
					}
				}
				
			}
			
			/* 特定のaction以外なら差し替え */
			if(pVisObj.action_tagid != ACTION_LIST_E.BTLITEM_NONE &&
				pVisObj.action_tagid != ACTION_LIST_E.NORITEM_NONE) {
				
				// Pass 1 walks target_info and pass 2 walks selfreaction_info, so lines spoken
				// after a counter are covered too. A recovery effect forces the HEAL reaction and
				// MP_ADD forces MP_HEAL. add_point is zeroed only when the reaction actually
				// changes, so a target already showing HEAL keeps its points.
				for(int aftcnt = 1; aftcnt <= 2; ++aftcnt) {
					int aft_num = pVisObj.target_idnum;
					BTL_ACTION_TARGETINFO[] tgt_info = pVisObj.target_info;
					
					if(aftcnt == 2) {
						/* 反撃されてから出す科白にも対応 */
						aft_num = pVisObj.selfreaction_num;
						tgt_info = pVisObj.selfreaction_info;
					}
					
					for(int i = 0; i < aft_num; ++i) {
						if(tgt_info[i].msg_info.default_effect == ACTION_EFFECT_E.KAIFUKU ||
							tgt_info[i].msg_info.default_effect == ACTION_EFFECT_E.ZENKAIFUKU) {
							
							if(tgt_info[i].reaction != BTL_DMG_REACT.HEAL) {
								tgt_info[i].reaction = BTL_DMG_REACT.HEAL;
								tgt_info[i].add_point = 0;
							}
						}
   
						if(tgt_info[i].msg_info.default_effect == ACTION_EFFECT_E.MP_ADD) {
							if(tgt_info[i].reaction != BTL_DMG_REACT.MP_HEAL) {
								tgt_info[i].reaction = BTL_DMG_REACT.MP_HEAL;
								tgt_info[i].add_point = 0;
							}
						}
					}
				}
			}
			/* 反撃ダメージ、全体自動回復なら反撃時のtargetに差し替え */
			if(pVisObj.action_tagid == ACTION_LIST_E.COUNTER_DAMAGE || pVisObj.action_tagid == ACTION_LIST_E.COUNTER_RECOVER) {
				// Counter damage and counter recovery objects take their scene id, unit id and
				// character from the first self-reaction entry, which needs at least one such
				// entry. The unit id is narrowed to short.
				if(pVisObj.selfreaction_num > 0) {
					pVisObj.act_scene_id = pVisObj.selfreaction_info[0].target_scene_id;
					pVisObj.unit_id = (short)pVisObj.selfreaction_info[0].target_unit_id;
					pVisObj.p_chara_info = pVisObj.selfreaction_info[0].p_chara_info;
				}
			}
		}
		
		/* 消してよい VisObj は消す */
		int del_num = 0;
		// Walks backwards, so removing objects doesn't shift slots not yet visited. Each deleted
		// slot is set to null and vis_num shrinks by the deleted count. The next loop scans only
		// the first vis_num slots.
		for(int i = vis_num - 1; i >= 0; --i) {
			VIS_COMMAND_OBJ pVisObj = sum.pVisObjList[i];
			if(pVisObj == null) {
				continue;
			}
			
			if(pVisObj.delete_reserved) {
				sum.RemoveVISObj(pVisObj);
				sum.pVisObjList[i] = null;
				++del_num;
			}
		}
		vis_num -= del_num;
		
		/* 魔法のかがみの対応 */
		for(int cnt = 0; cnt < vis_num; ++cnt) {
			VIS_COMMAND_OBJ pVisObj = sum.pVisObjList[cnt];
			if(pVisObj == null) {
				Debug.AssertMsg(false, "cnt/vis_num = {0}/{1}", cnt, vis_num);
				continue;
			}
			
			// A MAGIC_MIRROR action whose item number is 352 is retagged SUN_MIRROR.
			if(pVisObj.action_tagid == ACTION_LIST_E.MAGIC_MIRROR && pVisObj.use_item_no == 352) {
				pVisObj.action_tagid = ACTION_LIST_E.SUN_MIRROR;
			}
		}
	}
}
