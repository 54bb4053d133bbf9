/*
 * Turns the ordered action results held in an ActionResultSum into visual command objects for team
 * skills, each holding per-target entries filled by SetVisAction_All. Every builder first returns
 * early when CreateVisCommand_NoActionResult or CreateVisCommand_NGResult reports it handled the
 * case. It then walks the shared result cursor in sum.act_rslt (GetStart, Get, Back, GetEnd) in
 * fixed phases, so each phase consumes results in stored order and the next phase continues where
 * the previous one stopped. Attack phases gather damage or failed results into one command and
 * promote each target's reaction to a damage or faint variant; follow-up phases attach a later
 * result to a new command or to one saved earlier. Several skill entry points only forward to the
 * two shared reserve-damage builders.
 */
using UnityEngine;

public static partial class btl_viscom
{
    // 2103 RADICALSTOME
	public static void CreateVisCommand_TEAM_RADICAL_STOME(ActionResultSum sum)
	{
		// Makes three passes over the same results, each restarted with GetStart. FUBAHA effects
		// on non-standby targets are grouped into one command, and MAGIC_BARRIER effects on
		// non-standby targets into a second. MAGIC_BARRIER effects on standby targets each get
		// their own command, which is removed again when its message did not succeed.
		VIS_COMMAND_OBJ pVisCommand = null;
		BTL_ACTION_TARGETINFO pVisTarget;
		brsCAction p_act_rslt;
	
		if (CreateVisCommand_NoActionResult(sum)) {
			return;
		}
	
		if (CreateVisCommand_NGResult(sum)) {
			return;
		}
	
		// コマンド処理
		sum.act_rslt.GetStart();
		p_act_rslt = sum.act_rslt.Get();
		// Created unconditionally from the first result with zero as the second argument, before
		// any FUBAHA check; when a FUBAHA result is found later, the reference is replaced by a
		// new object built with sum.tgt_num.
		pVisCommand = sum.CreateVISObj(p_act_rslt, 0, 0, true);
		if (!pVisCommand) {
			Debug.Assert(false);
			return;
		}
		// isFirst lets only the first matching result create the shared command; later matches in
		// this pass only add targets to it.
		bool isFirst = true;
		for (int tgt_idx = 0; tgt_idx < sum.total_num; ++tgt_idx) {
			// Index 0 uses the result already read after GetStart above, so skipping Get here
			// keeps the loop from dropping the first result.
			if (tgt_idx > 0) {
				p_act_rslt = sum.act_rslt.Get();
			}
			if (!p_act_rslt) {
				break;
			}
			// The target info ID resolves the scene character, so missing and standby characters
			// are filtered out before any command is built.
			int tgt_charaid = p_act_rslt.GetTargetInfoID();
			BTL_CHARA_INFO p_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgt_charaid);
			if (!p_chara_info) {
				continue;
			}
			// 死亡キャラクターは無視
			if (p_chara_info.is_standby) {
				continue;
			}
	
			// 効果結果
			bool isFindEffect = false;
			ACTION_LIST_E exActionId = p_act_rslt.GetActionID();
			// A result with no status on/off part fails the first test and is passed over without
			// building anything.
			if (p_act_rslt.GetStatusOnOffResult() && (p_act_rslt.GetStatusOnOffResult().GetEffectType() == ACTION_EFFECT_E.FUBAHA)) {
				exActionId = ACTION_LIST_E.RADICALSTOME_FUBAHA;
				isFindEffect = true;
			}
			if (isFindEffect == true) {
				if (isFirst == true) {
					// Replaces the object created before the loop; sum.tgt_num is passed so this
					// one command holds every FUBAHA target of the pass.
					pVisCommand = sum.CreateVISObj(p_act_rslt, sum.tgt_num, 0, true);
					if (!pVisCommand) {
						Debug.Assert(false);
						return;
					}
					pVisCommand.action_tagid = exActionId;
					pVisCommand.action_count = 1;
					pVisCommand.action_count_max = 1;
					pVisCommand.threaten = THREATEN.NONE;
					// The value 2 here and 3 in the barrier pass give the two grouped commands
					// different msg_special_id values, while both keep sum.action_id_org as their
					// message action through msg_info_act.
					pVisCommand.msg_special_id = 2;
					pVisCommand.msg_info_act.action_id_msg = (short)sum.action_id_org;
					pVisCommand.msg_info_act.is_use_action_id_msg = true;
					isFirst = false;
				}
	
				// A failed target creation ends only this pass with break and the barrier passes
				// below still run, whereas a failed command creation above returns from the whole
				// method.
				pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
				if (!pVisTarget) {
					Debug.Assert(false);
					break;
				}
				ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
				actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All(sum, ref actionParam, p_act_rslt);
				// Assigned after SetVisAction_All, so whatever that call leaves in hide_msg is
				// replaced with true for every target in this group.
				pVisTarget.msg_info.hide_msg = true;
			}
		}
		sum.act_rslt.GetEnd();
	
		////------------------------------------------------------------
		// 魔法バリアに関してメッセージを出す
		////------------------------------------------------------------
		sum.act_rslt.GetStart();
		// Unlike the first pass, this one calls Get on every iteration, so after the restart it
		// reads the results in the same order from the first one.
		isFirst = true;
		for (int tgt_idx = 0; tgt_idx < sum.total_num; ++tgt_idx) {
			p_act_rslt = sum.act_rslt.Get();
			if (!p_act_rslt) {
				break;
			}
			int tgt_charaid = p_act_rslt.GetTargetInfoID();
			BTL_CHARA_INFO p_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgt_charaid);
			if (!p_chara_info) {
				continue;
			}
			// 死亡キャラクターは無視
			if (p_chara_info.is_standby) {
				continue;
			}
	
			// 効果結果
			bool isFindEffect = false;
			ACTION_LIST_E exActionId = p_act_rslt.GetActionID();
			// 魔法バリアを消去
			if (p_act_rslt.GetStatusOnOffResult() && (p_act_rslt.GetStatusOnOffResult().GetEffectType() == ACTION_EFFECT_E.MAGIC_BARRIER)) {
				// Only MAGIC_BARRIER effects match here; a result whose effect type is FUBAHA
				// fails this test.
				exActionId = ACTION_LIST_E.RADICALSTOME_MAGICBARRIER;
				isFindEffect = true;
			}
			if (isFindEffect == true) {
				if (isFirst == true) {
					pVisCommand = sum.CreateVISObj(p_act_rslt, sum.tgt_num, 0, true);
					if (!pVisCommand) {
						Debug.Assert(false);
						return;
					}
					pVisCommand.action_tagid = exActionId;
					pVisCommand.action_count = 1;
					pVisCommand.action_count_max = 1;
					pVisCommand.threaten = THREATEN.NONE;
					pVisCommand.msg_special_id = 3;
					pVisCommand.msg_info_act.action_id_msg = (short)sum.action_id_org;
					pVisCommand.msg_info_act.is_use_action_id_msg = true;
					isFirst = false;
				}
	
				pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
				if (!pVisTarget) {
					Debug.Assert(false);
					break;
				}
				ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
				actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All(sum, ref actionParam, p_act_rslt);
				pVisTarget.msg_info.hide_msg = true;
			}
		}
		sum.act_rslt.GetEnd();
	
	
		////------------------------------------------------------------
		// 魔法バリアに関してメッセージを出す
		//  死亡キャラに対しての場合は、おこぼれとしてメッセージを出す
		////------------------------------------------------------------
		sum.act_rslt.GetStart();
		// Cleared so this pass starts without a command; each matching standby target builds its
		// own below.
		pVisCommand = null;
		p_act_rslt = sum.act_rslt.Get();
		for (int tgt_idx = 0; tgt_idx < sum.total_num; ++tgt_idx) {
			if (tgt_idx > 0) {
				// Index 0 reuses the first result, read just after this GetStart().
				p_act_rslt = sum.act_rslt.Get();
			}
			if (!p_act_rslt) {
				break;
			}
			// In this pass the standby test is inverted: targets that are not standby are skipped,
			// so only standby ones can reach the command creation.
			int tgt_charaid = p_act_rslt.GetTargetInfoID();
			BTL_CHARA_INFO p_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgt_charaid);
			if (!p_chara_info) {
				continue;
			}
			// 生きていて場合はスルー
			if (!p_chara_info.is_standby) {
				continue;
			}
	
			// 効果結果
			bool isFindEffect = false;
			ACTION_LIST_E exActionId = p_act_rslt.GetActionID();
			// 『魔法バリア』を消去
			if (p_act_rslt.GetStatusOnOffResult() && (p_act_rslt.GetStatusOnOffResult().GetEffectType() == ACTION_EFFECT_E.MAGIC_BARRIER)) {
				exActionId = ACTION_LIST_E.RADICALSTOME_MAGICBARRIER;
				isFindEffect = true;
			}
			if (isFindEffect == true) {
				// There is no isFirst flag here, so every matching standby target gets a separate
				// command; a pass with three such targets creates three commands, each passed 1.
				pVisCommand = sum.CreateVISObj(p_act_rslt, 1, 0, true); // 対象へのメッセージが出ないようにするために『1』を指定
				if (!pVisCommand) {
					Debug.Assert(false);
					break;
				}
				pVisCommand.action_tagid = exActionId;
				pVisCommand.action_count = 1;
				pVisCommand.action_count_max = 1;
				pVisCommand.threaten = THREATEN.NONE;
				// おこぼれ用パラメータセット
				pVisCommand.is_okobore = true;
				pVisCommand.hide_action_msg = true;
	
				pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
				if (!pVisTarget) {
					Debug.Assert(false);
					break;
				}
				ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
				actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All(sum, ref actionParam, p_act_rslt);
				pVisTarget.msg_info.hide_msg = true;
	
				// Read after SetVisAction_All has filled msg_info; when is_success is false,
				// RemoveVISObj discards this target's command again, so only successful results
				// keep one.
				if (!pVisTarget.msg_info.is_success) {
					sum.RemoveVISObj(pVisCommand);
				}
			}
		}
		sum.act_rslt.GetEnd();
	
	
	}
	
	
	
	
	/*======================================================================================*/
	/*  Function : Normal                                                                   */
	/*======================================================================================*/
	// 2104 NAGU_RUKANAN
	public static void CreateVisCommand_TEAM_NAGU_RUKANAN(ActionResultSum sum) {
		// Runs three phases on one cursor without restarting it. The first team_tech_num results
		// form the attack command. The next result forms a second command tagged
		// NAGURUKANAN_RUKANAN, and the result after that, when it has a status on/off part, is
		// added as a further target of that second command.
		VIS_COMMAND_OBJ pVisCommand = null;
		BTL_ACTION_TARGETINFO pVisTarget;
		brsCAction p_act_rslt;
		if (CreateVisCommand_NoActionResult(sum)) {
			return;
		}
		if (CreateVisCommand_NGResult(sum)) {
			return;
		}
	
		// 攻撃フェイズ：分離する
		sum.act_rslt.GetStart();
		{
			// Starts true and is cleared once the attack command exists, so the first damage or
			// failed result creates it and later ones only add targets.
			bool bCreatedVisObj = true;
			for (int t = 0; t < sum.team_tech_num; ++t) {
				// Results without a damage or failed part are still consumed by this Get, so they
				// count toward team_tech_num and are not seen by later phases.
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					break;
				}
				bool bFindEffect = false;
				if (p_act_rslt.GetDamageResult()) {
					bFindEffect = true;
				}
				if (p_act_rslt.GetFailedResult()) {
					bFindEffect = true;
				}
				if (bFindEffect) {
				if (bCreatedVisObj) {
						// Passes team_tech_num, for example 3 for a three-member technique, so one
						// command holds all attack targets of this phase.
						pVisCommand = sum.CreateVISObj(p_act_rslt, sum.team_tech_num, 0, true);
						if (!pVisCommand) {
							Debug.Assert(false);
							break;
						}
						bCreatedVisObj = false;
					}
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						break;
					}
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					pVisTarget.msg_info.hide_msg = true;
					// リアクションをダメージにできるモノはする
					if (p_act_rslt.GetDamageResult()) {
						// For a damaged target, NODMG or zero becomes DMG and NODMG2 becomes DMG2;
						// any other reaction SetVisAction_All produced, such as DEAD, is left
						// unchanged.
						if ((pVisTarget.reaction == BTL_DMG_REACT.NODMG) || (pVisTarget.reaction == 0)) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG;
						} else if (pVisTarget.reaction == BTL_DMG_REACT.NODMG2) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG2;
						}
					} else {
						// Reached only for failed results without a damage part: FAINT or FAINT2
						// is kept, otherwise a wide-range hit on a target that is not alone
						// becomes FAINT and every other case becomes FAINT2.
						if ((pVisTarget.reaction != BTL_DMG_REACT.FAINT) && (pVisTarget.reaction != BTL_DMG_REACT.FAINT2)) {
							if (pVisTarget.is_wide_range && !pVisTarget.is_alone) {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT;
							} else {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT2;
							}
						}
					}
				}
			}
		}
	
		// ルカニー or ルカニ
		{
			VIS_COMMAND_OBJ pVisCommandLast = null;
			// The single-iteration loop lets break act as an early exit. When the cursor is
			// already exhausted after the attack phase, Back steps one result back so the last one
			// read is reused for this command.
			for (int t = 0; t < 1; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					if (t == 0) {
						sum.act_rslt.Back();
						p_act_rslt = sum.act_rslt.Get();
						if (!p_act_rslt) {
							break;
						}
					} else {
						break;
					}
				}
				bool bFindEffect = false;
				ACTION_LIST_E action_id = p_act_rslt.GetActionID();
				if (p_act_rslt.GetDamageResult()) {
					bFindEffect = true;
				}
				if (p_act_rslt.GetFailedResult()) {
					bFindEffect = true;
				}
				if (bFindEffect) {
					// Passed 2; the next phase can add a second target to this command through
					// pVisCommandLast.
					pVisCommand = sum.CreateVISObj(p_act_rslt, 2, 0, true);
		
					if (!pVisCommand) {
						Debug.Assert(false);
						return;
					}
					pVisCommand.action_tagid = ACTION_LIST_E.NAGURUKANAN_RUKANAN;
					pVisCommand.action_count = 1;
					pVisCommand.action_count_max = 1;
					pVisCommand.threaten = THREATEN.NONE;
					pVisCommand.hide_action_msg = true;
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						return;
					}
		
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					// Saved so the status phase uses this command as the holder for its target
					// rather than creating another.
					pVisCommandLast = pVisCommand;
					break;
				}
			}
			// 能力が下がる場合
			for (int t = 0; t < 1; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					break;
				}
				bool bFindEffect = false;
				ACTION_LIST_E action_id = p_act_rslt.GetActionID();
				if (p_act_rslt.GetStatusOnOffResult()) {
					bFindEffect = true;
				}
				if (bFindEffect) {
					// The status target joins the command from the previous phase instead of
					// getting its own.
					pVisCommand = pVisCommandLast;
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						return;
					}
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					break;
				}
			}
		}
		sum.act_rslt.GetEnd();
	}
	
	
	
	
	/*======================================================================================*/
	/*  Function : Normal                                                                   */
	/*======================================================================================*/
	// 2104 NAGU_GOLD
	public static void CreateVisCommand_TEAM_NAGU_GOLD(ActionResultSum sum) {
		// Same three-phase layout as NAGU_RUKANAN, except that the second command's tag depends on
		// whether the following result stole gold, and the last phase attaches a steal result
		// rather than a status result.
		VIS_COMMAND_OBJ pVisCommand = null;
		BTL_ACTION_TARGETINFO pVisTarget;
		brsCAction p_act_rslt;
		if (CreateVisCommand_NoActionResult(sum)) {
			return;
		}
		if (CreateVisCommand_NGResult(sum)) {
			return;
		}
	
		// 攻撃フェイズ：分離する
		sum.act_rslt.GetStart();
		{
			bool bCreatedVisObj = true;
			for (int t = 0; t < sum.team_tech_num; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					break;
				}
				bool bFindEffect = false;
				if (p_act_rslt.GetDamageResult()) {
					bFindEffect = true;
				}
				if (p_act_rslt.GetFailedResult()) {
					bFindEffect = true;
				}
				if (bFindEffect) {
					if (bCreatedVisObj) {
						pVisCommand = sum.CreateVISObj(p_act_rslt, sum.team_tech_num, 0, true);
						if (!pVisCommand) {
							Debug.Assert(false);
							break;
						}
						bCreatedVisObj = false;
					}
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						break;
					}
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					// リアクションをダメージにできるモノはする
					if (p_act_rslt.GetDamageResult()) {
						if ((pVisTarget.reaction == BTL_DMG_REACT.NODMG) || (pVisTarget.reaction == 0)) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG;
						} else if (pVisTarget.reaction == BTL_DMG_REACT.NODMG2) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG2;
						}
					} else {
						if ((pVisTarget.reaction != BTL_DMG_REACT.FAINT) && (pVisTarget.reaction != BTL_DMG_REACT.FAINT2)) {
							if (pVisTarget.is_wide_range && !pVisTarget.is_alone) {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT;
							} else {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT2;
							}
						}
					}
					pVisTarget.msg_info.hide_msg = true;
				}
			}
		}
	
		// ルカニー or ルカニ
		{
			VIS_COMMAND_OBJ pVisCommandLast = null;
			for (int t = 0; t < 1; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					if (t == 0) {
						sum.act_rslt.Back();
						p_act_rslt = sum.act_rslt.Get();
						if (!p_act_rslt) {
							break;
						}
					} else {
						break;
					}
				}
				bool bFindEffect = false;
				ACTION_LIST_E action_id = p_act_rslt.GetActionID();
				if (p_act_rslt.GetDamageResult()) {
					bFindEffect = true;
				}
				if (p_act_rslt.GetFailedResult()) {
					bFindEffect = true;
				}
				if (bFindEffect) {
					pVisCommand = sum.CreateVISObj(p_act_rslt, 2, 0, true);
	
					if (!pVisCommand) {
						Debug.Assert(false);
						return;
					}
		
					// Peeks at the following result: Get advances the cursor and Back moves it
					// back, so the steal phase below reads this same result again.
					brsCAction p_act_rslt_s = sum.act_rslt.Get();
					sum.act_rslt.Back();
					brsCSteal p_steal = null;
					if (p_act_rslt_s) {
						p_steal = p_act_rslt_s.GetStealResult();
					}
		
					// Falls back to TEAM_TRIPLE_SWORD_EX when there is no following result, it has
					// no steal part, or the stolen gold is below 1; a steal of 0 gold gives
					// TEAM_TRIPLE_SWORD_EX and a steal of 50 gives NAGUGOLD_STEAL.
					if (!p_act_rslt_s || !p_steal || (p_steal && (p_steal.GetStealGold() < 1))) {
						pVisCommand.action_tagid = ACTION_LIST_E.TEAM_TRIPLE_SWORD_EX;
					} else {
						pVisCommand.action_tagid = ACTION_LIST_E.NAGUGOLD_STEAL;
					}
					pVisCommand.action_count = 1;
					pVisCommand.action_count_max = 1;
					pVisCommand.threaten = THREATEN.NONE;
					pVisCommand.hide_action_msg = true;
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						return;
					}
		
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					pVisCommandLast = pVisCommand;
					break;
				}
			}
			// 能力が下がる場合
			for (int t = 0; t < 1; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					break;
				}
				bool bFindEffect = false;
				ACTION_LIST_E action_id = p_act_rslt.GetActionID();
				// Only a result with a steal part is attached, as a further target of the command
				// saved in pVisCommandLast.
				if (p_act_rslt.GetStealResult()) {
					action_id = ACTION_LIST_E.NAGUGOLD_STEAL;
					bFindEffect = true;
				}
				if (bFindEffect) {
					pVisCommand = pVisCommandLast;
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						return;
					}
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					break;
				}
			}
		}
		sum.act_rslt.GetEnd();
	}
	
	/*==============================================================================*/
	/*  [ガンガンアタック]																												*/
	/*==============================================================================*/
	// 2107 MIND_BREAK
	public static void CreateVisCommand_TEAM_MIND_BREAK(ActionResultSum sum) {
		// Builds one command holding the attack results and the result that follows them. Unless
		// that result left its target DEAD or DEAD2, a status result after it is added to the same
		// command, which is kept in g_pVisCommand for that last phase.
		VIS_COMMAND_OBJ pVisCommand = null;
		BTL_ACTION_TARGETINFO pVisTarget;
		brsCAction p_act_rslt;
		BTL_ACTION_TARGETINFO pVisTargetLast = null;
	
		if (CreateVisCommand_NoActionResult(sum)) {
			return;
		}
		if (CreateVisCommand_NGResult(sum)) {
			return;
		}
		// 攻撃フェイズ：分離する
		sum.act_rslt.GetStart();
	
		int act_target_count = sum.tgt_grp_actnum;
		// Here total_act_num equals total_result_num. With team_tech_num 2 and tgt_grp_actnum 3
		// both are 6, so up to six results are read and the command is created with 2 + 6 = 8.
		int total_act_num = sum.team_tech_num * (act_target_count);
		int total_result_num = sum.team_tech_num * sum.tgt_grp_actnum;
	
		bool bCreatedVisObj = true;
		VIS_COMMAND_OBJ g_pVisCommand = null;
		for (int t = 0; t < total_result_num; ++t) {
			p_act_rslt = sum.act_rslt.Get();
			if (!p_act_rslt) {
				break;
			}
			bool bFindEffect = false;
			if (p_act_rslt.GetDamageResult()) {
				bFindEffect = true;
			}
			if (p_act_rslt.GetFailedResult()) {
				bFindEffect = true;
			}
			if (bFindEffect) {
				if (bCreatedVisObj) {
					pVisCommand = sum.CreateVISObj(p_act_rslt, (2 + total_act_num), 0, true);
					if (!pVisCommand) {
						Debug.Assert(false);
						break;
					}
					pVisCommand.threaten = THREATEN.NONE;
					g_pVisCommand = pVisCommand;
					bCreatedVisObj = false;
				}
	
				// num_divide target entries are made from one result; it is raised to
				// act_target_count only for a failed result when tgt_grp_actnum is below
				// act_target_count.
				int num_divide = 1;
				brsCFailed failed_result = p_act_rslt.GetFailedResult();
				if (failed_result && (sum.tgt_grp_actnum < act_target_count)) {
					num_divide = act_target_count;
				}
				for (int num = 0; num < num_divide; ++num) {
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						break;
					}
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					// リアクションをダメージにできるモノはする
					if (p_act_rslt.GetDamageResult()) {
						if ((pVisTarget.reaction == BTL_DMG_REACT.NODMG) || (pVisTarget.reaction == 0)) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG;
						} else if (pVisTarget.reaction == BTL_DMG_REACT.NODMG2) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG2;
						}
					} else {
						if ((pVisTarget.reaction != BTL_DMG_REACT.FAINT) && (pVisTarget.reaction != BTL_DMG_REACT.FAINT2)) {
							if (pVisTarget.is_wide_range && !pVisTarget.is_alone) {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT;
							} else {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT2;
							}
						}
					}
					pVisTarget.msg_info.hide_msg = true;
					pVisTargetLast = pVisTarget;
				}
			}
		}
	
		// ルカニー or ルカニ
		bool bDead = false;
		// The next result is added to the same attack command rather than a new one; an exhausted
		// cursor falls back to re-reading the last result through Back, as in the other builders.
		for (int t = 0; t < 1; ++t) {
			p_act_rslt = sum.act_rslt.Get();
			if (!p_act_rslt) {
				// ルカニー or ルカニの効果が一つ回目しかない可能性がある
				if (t == 0) {
					sum.act_rslt.Back();
					p_act_rslt = sum.act_rslt.Get();
					if (!p_act_rslt) {
						break;
					}
				} else {
					break;
				}
			}
			bool bFindEffect = false;
			if (p_act_rslt.GetDamageResult()) {
				bFindEffect = true;
			}
			if (p_act_rslt.GetFailedResult()) {
				bFindEffect = true;
			}
			if (bFindEffect) {
				pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
				if (!pVisTarget) {
					Debug.Assert(false);
					return;
				}
				ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
				actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All(sum, ref actionParam, p_act_rslt);
				BattleDebug.Log("pVisTarget.reaction:" + pVisTarget.reaction + "\n");
				// DEAD or DEAD2 on this target sets bDead, which skips the status phase below.
				if (pVisTarget.reaction == BTL_DMG_REACT.DEAD || pVisTarget.reaction == BTL_DMG_REACT.DEAD2) {
					bDead = true;
				}
				break;
			}
		}
	
		// 死亡している場合はこれら能力低下はないので、処理しない
		// 同時に、「おこぼれ」の対象もいなくなった
		if (!bDead) {
			// 能力が下がる場合
			for (int t = 0; t < 1; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					break;
				}
				bool bFindEffect = false;
				ACTION_LIST_E action_id = p_act_rslt.GetActionID();
				if (p_act_rslt.GetStatusOnOffResult()) {
					bFindEffect = true;
				}
				if (bFindEffect) {
					// The status target is attached to g_pVisCommand, the command created in the
					// attack phase.
					pVisCommand = g_pVisCommand;
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						return;
					}
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					break;
				}
			}
		}
		sum.act_rslt.GetEnd();
	}
	// 2111 TEAM_TRIPLE_SWORD
	public static void CreateVisCommand_TEAM_TRIPLE_SWORD(ActionResultSum sum) {
		// Forwards to the shared reserve-damage builder, whose first phase adds no attack targets
		// for this action ID.
		CreateVisCommand_ReserveDamage(sum);
	}
	
	// 2113 TEAM_REPPPU_JUJINZAN
	public static void CreateVisCommand_TEAM_REPPPU_JUJINZAN(ActionResultSum sum) {
		// This is the one action ID for which the shared builder creates the attack command in its
		// first phase.
		CreateVisCommand_ReserveDamage(sum);
	}
	// 2116 TEAM_RIDERS_CARNIVAL
	public static void CreateVisCommand_TEAM_RIDERS_CARNIVAL(ActionResultSum sum) {
		// Forwards 2116 as the tag of the message command, with action_num left at 0, which the
		// builder replaces with tgt_grp_actnum.
		CreateVisCommand_ReserveDamage_AddDamege(sum, 2116);
	}
	// 2117 TEAM_MACHINE_RUSH_2
	public static void CreateVisCommand_TEAM_MACHINE_RUSH_2(ActionResultSum sum) {
		CreateVisCommand_ReserveDamage_AddDamege(sum, 2117);
	}
	// 2118 TEAM_JET_KILLER_ATTACK
	public static void CreateVisCommand_TEAM_JET_KILLER_ATTACK(ActionResultSum sum) {
		// Passes action_num 2, so each attack result counts as two actions; with tgt_grp_actnum 1,
		// a failed result becomes two target entries.
		CreateVisCommand_ReserveDamage_AddDamege(sum, 2118, 2);
	}
	// 2119 TEAM_SURA_STRIKE_2
	public static void CreateVisCommand_TEAM_SURA_STRIKE_2(ActionResultSum sum) {
		CreateVisCommand_ReserveDamage_AddDamege(sum, 2119);
	}
	
	// アクション予約型の連続攻撃
	public static void CreateVisCommand_ReserveDamage(ActionResultSum sum) {
		// Reads team_tech_num attack results and then one more. Only for TEAM_REPPPU_JUJINZAN does
		// the first phase create a command and add damage or failed targets to it. For any other
		// action ID the first phase only moves the cursor past those results, and the next phase
		// creates the command with 1 + add_num.
		VIS_COMMAND_OBJ pVisCommand = null;
		BTL_ACTION_TARGETINFO pVisTarget;
		brsCAction p_act_rslt;
	
		if (CreateVisCommand_NoActionResult(sum)) {
			return;
		}
		if (CreateVisCommand_NGResult(sum)) {
			return;
		}
	
		bool bCreatedVisObj = true;
		// 攻撃フェイズ：分離する
		sum.act_rslt.GetStart();
		{
			for (int t = 0; t < sum.team_tech_num; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					break;
				}
				if (sum.action_id == ACTION_LIST_E.TEAM_REPPPU_JUJINZAN) {
					if (bCreatedVisObj) {
						// Created from the first result read, whether or not it has a damage or
						// failed part; with team_tech_num 3 and add_num 1 the argument is 5.
						pVisCommand = sum.CreateVISObj(p_act_rslt, (1 + sum.team_tech_num + sum.add_num), 0, true);
						if (!pVisCommand) {
							Debug.Assert(false);
							return;
						}
						pVisCommand.action_count = 1;
						pVisCommand.action_count_max = 1;
						pVisCommand.threaten = THREATEN.NONE;
						bCreatedVisObj = false;
					}
					bool bFindEffect = false;
					if (p_act_rslt.GetDamageResult()) {
						bFindEffect = true;
					}
					if (p_act_rslt.GetFailedResult()) {
						bFindEffect = true;
					}
					if (bFindEffect) {
						pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
						if (!pVisTarget) {
							Debug.Assert(false);
							break;
						}
						ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
						actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
						SetVisAction_All(sum, ref actionParam, p_act_rslt);
						// リアクションをダメージにできるモノはする
						if (p_act_rslt.GetDamageResult()) {
							if ((pVisTarget.reaction == BTL_DMG_REACT.NODMG) || (pVisTarget.reaction == 0)) {
								pVisTarget.reaction = BTL_DMG_REACT.DMG;
							} else if (pVisTarget.reaction == BTL_DMG_REACT.NODMG2) {
								pVisTarget.reaction = BTL_DMG_REACT.DMG2;
							}
						} else {
							if ((pVisTarget.reaction != BTL_DMG_REACT.FAINT) && (pVisTarget.reaction != BTL_DMG_REACT.FAINT2)) {
								if (pVisTarget.is_wide_range && !pVisTarget.is_alone) {
									pVisTarget.reaction = BTL_DMG_REACT.FAINT;
								} else {
									pVisTarget.reaction = BTL_DMG_REACT.FAINT2;
								}
							}
						}
						pVisTarget.msg_info.hide_msg = true;
					}
				}
			}
		}
	
		// ルカニー or ルカニ
		{
			// The follow-up result joins the JUJINZAN command when one exists; otherwise
			// bCreatedVisObj is still true and a command with 1 + add_num is created for it.
			for (int t = 0; t < 1; ++t) {
				p_act_rslt = sum.act_rslt.Get();
				if (!p_act_rslt) {
					// ルカニー or ルカニの効果が一つしかない可能性がある
					if (t == 0) {
						sum.act_rslt.Back();
						p_act_rslt = sum.act_rslt.Get();
						if (!p_act_rslt) {
							break;
						}
					} else {
						break;
					}
				}
				bool bFindEffect = false;
				if (p_act_rslt.GetDamageResult()) {
					bFindEffect = true;
				}
				if (p_act_rslt.GetFailedResult()) {
					bFindEffect = true;
				}
				if (bFindEffect) {
					if (bCreatedVisObj) {
						pVisCommand = sum.CreateVISObj(p_act_rslt, (1 + sum.add_num), 0, true);
						if (!pVisCommand) {
							Debug.Assert(false);
							return;
						}
						pVisCommand.action_count = 1;
						pVisCommand.action_count_max = 1;
						pVisCommand.threaten = THREATEN.NONE;
						bCreatedVisObj = false;
					}
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						return;
					}
		
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					break;
				}
			}
		}
		sum.act_rslt.GetEnd();
	}
	
	/// <summary>
	/// Builds an attack command over team_tech_num times tgt_grp_actnum results, then a separate
	/// message command tagged with exActionId for the next result. action_num sets how many actions
	/// each technique member counts for; 0 or less means tgt_grp_actnum.
	/// </summary>
	public static void CreateVisCommand_ReserveDamage_AddDamege(ActionResultSum sum, int exActionId, int action_num = 0) {
		VIS_COMMAND_OBJ pVisCommand = null;
		BTL_ACTION_TARGETINFO pVisTarget;
		brsCAction p_act_rslt;
	
		if (CreateVisCommand_NoActionResult(sum)) {
			return;
		}
		if (CreateVisCommand_NGResult(sum)) {
			return;
		}
	
		// 攻撃フェイズ：分離する
		sum.act_rslt.GetStart();
	
		BTL_ACTION_TARGETINFO pVisTargetLast = null;
	
		bool bCreatedVisObj = true;
		if (action_num <= 0) {
			action_num = sum.tgt_grp_actnum;
		}
		// With team_tech_num 3, tgt_grp_actnum 1 and action_num 2, total_act_num is 6 for the
		// command argument, but total_result_num gives only 3 results to read.
		int total_act_num = sum.team_tech_num * ( action_num );
		int total_result_num = sum.team_tech_num * sum.tgt_grp_actnum;
		for (int t = 0; t < total_result_num; ++t) {
			p_act_rslt = sum.act_rslt.Get();
			if (!p_act_rslt) {
				break;
			}
	
			bool bFindEffect = false;
			if (p_act_rslt.GetDamageResult()) {
				bFindEffect = true;
			}
			if (p_act_rslt.GetFailedResult()) {
				bFindEffect = true;
			}
			if (bFindEffect) {
				if (bCreatedVisObj) {
					pVisCommand = sum.CreateVISObj(p_act_rslt, (total_act_num), 0, true);
					if (!pVisCommand) {
						Debug.Assert(false);
						break;
					}
					bCreatedVisObj = false;
				}
				int num_divide = 1;
				brsCFailed failed_result = p_act_rslt.GetFailedResult();
				// With those numbers a failed result yields two target entries from the same
				// result, so entries can reach total_act_num while only three results are read.
				if (failed_result && (sum.tgt_grp_actnum < action_num)) {
					num_divide = action_num;
				}
		for (int num = 0; num < num_divide; ++num) {
					pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
					if (!pVisTarget) {
						Debug.Assert(false);
						break;
					}
					ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
					actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
					SetVisAction_All(sum, ref actionParam, p_act_rslt);
					// リアクションをダメージにできるモノはする
					if (p_act_rslt.GetDamageResult()) {
						if ((pVisTarget.reaction == BTL_DMG_REACT.NODMG) || (pVisTarget.reaction == 0)) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG;
						} else if (pVisTarget.reaction == BTL_DMG_REACT.NODMG2) {
							pVisTarget.reaction = BTL_DMG_REACT.DMG2;
						}
					} else {
						if ((pVisTarget.reaction != BTL_DMG_REACT.FAINT) && (pVisTarget.reaction != BTL_DMG_REACT.FAINT2)) {
							if (pVisTarget.is_wide_range && !pVisTarget.is_alone) {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT;
							} else {
								pVisTarget.reaction = BTL_DMG_REACT.FAINT2;
							}
						}
					}
					pVisTarget.msg_info.hide_msg = true;
					pVisTargetLast = pVisTarget;
				}
			}
		}
		VIS_COMMAND_OBJ g_pVisCommand = null;
		// メッセージ
		bCreatedVisObj = true;
		// bCreatedVisObj was reset just above, so this phase always creates a new command even
		// though the attack phase already made one.
		for (int t = 0; t < 1; ++t) {
			p_act_rslt = sum.act_rslt.Get();
			if (!p_act_rslt) {
				if (t == 0) {
					sum.act_rslt.Back();
					p_act_rslt = sum.act_rslt.Get();
					if (!p_act_rslt) {
						break;
					}
				} else {
					break;
				}
			}
	
			bool bFindEffect = false;
			if (p_act_rslt.GetDamageResult()) {
				bFindEffect = true;
			}
			if (p_act_rslt.GetFailedResult()) {
				bFindEffect = true;
			}
			if (bFindEffect) {
				if (bCreatedVisObj) {
					pVisCommand = sum.CreateVISObj(p_act_rslt, (1 + sum.add_num), 0, true);
					if (!pVisCommand) {
						Debug.Assert(false);
						break;
					}
					// exActionId is cast to ACTION_LIST_E, so callers pass the numeric action ID,
					// for example 2116.
					pVisCommand.action_tagid = (ACTION_LIST_E)exActionId;
					pVisCommand.action_count = 1;
					pVisCommand.action_count_max = 1;
					pVisCommand.threaten = THREATEN.NONE;
					pVisCommand.hide_action_msg = true;
					g_pVisCommand = pVisCommand;
					bCreatedVisObj = false;
				}
				pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
				if (!pVisTarget) {
					Debug.Assert(false);
					break;
				}
	
				ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
				actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
				SetVisAction_All(sum, ref actionParam, p_act_rslt);
				pVisTargetLast = pVisTarget;
				break;
			}
		}
	}
	
	// 2121 V3_KURAYAMI_SONG
	public static void CreateVisCommand_TEAM_KURAYAMI_SONG(ActionResultSum sum) {
		// Makes two passes over all total_num results, each restarted with GetStart. Non-standby
		// targets on the other side from the acting character form the first command with its
		// default tag. Non-standby targets on the actor's own side form a second command tagged
		// TEAM_KURAYAMI_SONG_NEXTSTEP with its action message hidden.
		VIS_COMMAND_OBJ pVisCommand = null;
		BTL_ACTION_TARGETINFO pVisTarget;
		brsCAction p_act_rslt;
	
		if (CreateVisCommand_NoActionResult(sum)) {
			return;
		}
		if (CreateVisCommand_NGResult(sum)) {
			return;
		}
	
		// １ターン目
		sum.act_rslt.GetStart();
		bool isFirst = true;
		for (int tgt_idx = 0; tgt_idx < sum.total_num; ++tgt_idx) {
			p_act_rslt = sum.act_rslt.Get();
			if (!p_act_rslt) {
				// A missing result returns from the whole method, so the second pass does not run
				// either, unlike the break used in the other builders.
				return;
			}
			int tgt_charaid = p_act_rslt.GetTargetInfoID();
			BTL_CHARA_INFO p_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgt_charaid);
			if (!p_chara_info) {
				continue;
			}
			// 死亡キャラクターは無視
			if (p_chara_info.is_standby) {
				continue;
			}
			// 使用者パーティの場合は無視
			if (sum.p_act_chara_info.IsSide() == p_chara_info.IsSide()) {
				// IsSide values of actor and target are compared; equal values are skipped here,
				// and the second pass keeps only those.
				continue;
			}
	
			// The command is created only when the first matching target appears, so a pass with
			// no such target creates nothing.
			if (isFirst == true) {
				pVisCommand = sum.CreateVISObj(p_act_rslt, sum.tgt_num, 0, true);
				if (!pVisCommand) {
					Debug.Assert(false);
					break;
				}
				isFirst = false;
			}
	
			pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
			if (!pVisTarget) {
				Debug.Assert(false);
				break;
			}
			ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
			actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
			SetVisAction_All(sum, ref actionParam, p_act_rslt);
		}
		sum.act_rslt.GetEnd();
	
		// 2ターン目
		sum.act_rslt.GetStart();
		isFirst = true;
		for (int tgt_idx = 0; tgt_idx < sum.total_num; ++tgt_idx) {
			p_act_rslt = sum.act_rslt.Get();
			if (!p_act_rslt) {
				return;
			}
			int tgt_charaid = p_act_rslt.GetTargetInfoID();
			BTL_CHARA_INFO p_chara_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(tgt_charaid);
			if (!p_chara_info) {
				continue;
			}
			// 死亡キャラクターは無視
			if (p_chara_info.is_standby) {
				continue;
			}
			// 敵パーティの場合は無視
			if (sum.p_act_chara_info.IsSide() != p_chara_info.IsSide()) {
				continue;
			}
	
			if (isFirst == true) {
				pVisCommand = sum.CreateVISObj(p_act_rslt, sum.tgt_num, 0, true);
				if (!pVisCommand) {
					Debug.Assert(false);
					break;
				}
				pVisCommand.action_tagid = ACTION_LIST_E.TEAM_KURAYAMI_SONG_NEXTSTEP;
				pVisCommand.action_count = 1;
				pVisCommand.action_count_max = 1;
				pVisCommand.threaten = THREATEN.NONE;
				pVisCommand.hide_action_msg = true;
				isFirst = false;
			}
	
			pVisTarget = sum.CreateVISTarget(pVisCommand, p_act_rslt);
			if (!pVisTarget) {
				Debug.Assert(false);
				break;
			}
			ActionParam actionParam = new ActionParam(pVisCommand, pVisTarget);
			actionParam.CurrentTargetType = ActionParam.AP_TARGET_TYPE.NORMAL;
			SetVisAction_All(sum, ref actionParam, p_act_rslt);
		}
		sum.act_rslt.GetEnd();
	}
}
