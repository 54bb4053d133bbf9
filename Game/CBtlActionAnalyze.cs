using System.Collections.Generic;

/// <summary>
/// Works out what the actions of a round do. It takes the acting units in the order the AI gives
/// (GetOrder, or one unit for an AI trial with GetOrderAI), and for each target of the action runs
/// the action's scripts (btl_actspt, compiled from bin_ext/actinfo_2.txt), whose ext calls turn it
/// into results (brsCAction in a brsCActionResult) through the steps below (ActScriptInfo): damage
/// from the actor's power against the target's defence (or a spell's range), healing and MP from
/// the action's damage entry, status changes through the AI's status rules, death, revival,
/// tension, theft, escape.
/// </summary>
public class CBtlActionAnalyze : CppClass
{
	/// <summary>Where a damage or heal amount starts: the action's own formula, the weapon, the defence, a fixed or a direct amount.</summary>
	public enum DMG_START
	{
		DMG_BASE,
		DMG_WEAPON,
		DMG_DEFENSE,
		DMG_FIX,
		DMG_DIRECT,
	}

	/// <summary>What an action script sees while it runs for one target.</summary>
	public class ActScriptInfo : CppClass
	{
		CBtlActionAnalyze m_act_ana;
		CActionData m_act_data;
		ActCalcInfo m_calc_info;
		NEW_ACTION_INFO m_new_act_info;
		brsCActionResult m_act_result;
		float m_judg_prob = 1.0f;
		bool m_judg_success = true;
		float m_current_dmg;
		bool m_current_dmg_enable;
		float m_mod_kaishin_prob = -1f;
		bool m_reserve_dmg;
		bool m_dmg_reflect;
		bool m_finished;

		public ActScriptInfo(CBtlActionAnalyze act_ana, CActionData act_data, ActCalcInfo calc_info, NEW_ACTION_INFO new_act_info, brsCActionResult act_result)
		{
			m_act_ana = act_ana;
			m_act_data = act_data;
			m_calc_info = calc_info;
			m_new_act_info = new_act_info;
			m_act_result = act_result;
		}

		public CBtlActionAnalyze GetActAna() { return m_act_ana; }
		public CActionData GetActData() { return m_act_data; }
		public ActCalcInfo GetCalcInfo() { return m_calc_info; }
		public NEW_ACTION_INFO GetNewActInfo() { return m_new_act_info; }
		public brsCActionResult GetActRsult() { return m_act_result; }

		public float GetJudgProb() { return m_judg_prob; }
		public bool GetJudgSuccess() { return m_judg_success; }

		/// <summary>The judgment's chance and whether its roll succeeded.</summary>
		public void SetJudgResult(float prob, bool success)
		{
			m_judg_prob = prob;
			m_judg_success = success;
		}

		public bool CurrentDmgEnable() { return m_current_dmg_enable; }
		public float GetCurrentDmg() { return m_current_dmg; }

		public void SetCurrentDmg(float dmg)
		{
			m_current_dmg = dmg;
			m_current_dmg_enable = true;
		}

		/// <summary>A changed chance of a critical hit for the next damage; -1 when none is set.</summary>
		public float GetModKaishinProb() { return m_mod_kaishin_prob; }
		public void ModKaishinProb(float prob) { m_mod_kaishin_prob = prob; }
		public void ResetKaishinProb() { m_mod_kaishin_prob = -1f; }

		public bool GetReserveDmgFlag() { return m_reserve_dmg; }
		public void SetReserveDmgFlag(bool flag) { m_reserve_dmg = flag; }

		public void SetDmgReflectFlag(bool flag) { m_dmg_reflect = flag; }

		public void FinishAction() { m_finished = true; }
		public bool IsFinished() { return m_finished; }
	}

	bcalcRand m_rand;
	CBattleCharaMan m_chara_man;
	CMonsterAI m_ai;
	// Units in the order they act; m_order_pos is the next one.
	readonly List<BTL_CHARA_INFO> m_order = new List<BTL_CHARA_INFO>();
	int m_order_pos;
	bool m_pull_ai;
	bool m_mantan;
	bool m_ai_mode;
	// Damage kept back (reserved) in this action: its total and how many hits.
	float m_reserve_dmg_total;
	int m_reserve_dmg_num;

	public void SetRand(bcalcRand rand) { m_rand = rand; }
	public void SetBattleCharaMan(CBattleCharaMan man) { m_chara_man = man; }
	public void SetActionParamMan(CMonsterAI ai) { m_ai = ai; }

	bcalcRand Rand()
	{
		if (m_rand == null) {
			m_rand = new bcalcRand();
		}
		return m_rand;
	}

	// ---------------------------------------------------------------- orders

	/// <summary>An AI trial: the result is worked out without touching the battle (PushCharaInfo keeps it undoable).</summary>
	public void StartAI() { m_ai_mode = true; }
	public void EndAI() { m_ai_mode = false; }

	/// <summary>
	/// The round's order comes from the AI one actor at a time (GetOrder), so its cursor is on the
	/// actor, a unit's further actions and units it inserts mid-round come in turn. An AI trial
	/// (StartAI first) orders with GetOrderAI and leaves the AI's cursor alone.
	/// </summary>
	public void StartOrder(CMonsterAI ai)
	{
		m_ai = ai;
		m_order.Clear();
		m_order_pos = 0;
		m_pull_ai = ai != null && !m_ai_mode;
		if (m_pull_ai) {
			ai.rewindActionChara();
		}
	}

	/// <summary>Outside battle: each party member that has an item or a field spell to use acts once.</summary>
	public void StartUseItem(CBattleCharaMan man)
	{
		StartParty(man);
	}

	/// <summary>
	/// "Mantan" (full recovery from the menu): each turn the healer btl_playdata's choice names
	/// (get_action_mantanPlayer, its cheapest heal) acts, until nobody is hurt or nobody can heal.
	/// </summary>
	public void StartMantan(CBattleCharaMan man)
	{
		StartParty(man);
		m_mantan = true;
	}

	void StartParty(CBattleCharaMan man)
	{
		m_chara_man = man;
		m_pull_ai = false;
		m_mantan = false;
		m_order.Clear();
		m_order_pos = 0;
		BTL_CHARA_INFO[] party = new BTL_CHARA_INFO[CBattleCharaMan.CHARA_MAX];
		int party_num = man.ChooseGroup(GROUP_ID.HEROES, party, party.Length, true, false, false, -1, false);
		for (int i = 0; i < party_num; i++) {
			BTL_CHARA_INFO info = party[i];
			if (info.ai_params.action_id <= ACTION_LIST_E.NULL) {
				continue;
			}
			m_order.Add(info);
		}
	}

	/// <summary>Hands out the next unit to act; false when the round is over. sub takes the next one for a joint action.</summary>
	public bool GetOrder(BTL_ORDER_INFO order_info, bool sub)
	{
		if (m_pull_ai || m_mantan) {
			BTL_CHARA_INFO next = m_mantan ? btl_playdata.get_action_mantanPlayer(m_chara_man) : m_ai.getActionCharacter(sub);
			order_info.SetCharaInfo(next, sub);
			return next != null;
		}
		while (m_order_pos < m_order.Count) {
			BTL_CHARA_INFO info = m_order[m_order_pos++];
			if (info == null || !info.IsEnable()) {
				continue;
			}
			order_info.SetCharaInfo(info, sub);
			return true;
		}
		order_info.SetCharaInfo(null, sub);
		return false;
	}

	/// <summary>The order of one unit, for an AI trial of its chosen action.</summary>
	public void GetOrderAI(BTL_ORDER_INFO order_info, BTL_CHARA_INFO chara)
	{
		order_info.SetCharaInfo(chara, false);
	}

	public void EndOrder()
	{
		m_pull_ai = false;
		m_mantan = false;
		m_order.Clear();
		m_order_pos = 0;
	}

	public void ClearResult(brsCActionResult result)
	{
		result.Reset();
	}

	// ---------------------------------------------------------------- analysis

	/// <summary>
	/// Works out the ordered unit's action for each of its targets and adds the results. A unit
	/// that cannot act gets a no-action result; an action without MP a failure.
	/// </summary>
	public void ActionAnalyze(brsCActionResult result, BTL_ORDER_INFO order_info, ActionEtcResult etc_result)
	{
		BTL_CHARA_INFO actor = order_info.GetCharaInfo();
		if (actor == null) {
			return;
		}
		BTL_AI_PARAM prm = actor.ai_params;
		etc_result.m_ActionFlag = false;
		etc_result.m_ActorEndState = prm.end_status;
		etc_result.m_OdokasuReaction = prm.threaten;
		if (prm.end_status != BTL_END_STAT.NONE && prm.end_status != BTL_END_STAT.RECOVERY) {
			brsCAction no_act = NewAction(result, actor, actor, brsACTION_TYPE.brsACT_NOACTION);
			no_act.GetNoActionResult().SetNoActionCause(prm.end_status);
			return;
		}
		ACTION_DATA act = prm.p_action_data;
		if (act == null && m_ai != null) {
			act = m_ai.getActionDataPtr(prm.action_id);
		}
		if (act == null || prm.action_id <= ACTION_LIST_E.NULL) {
			return;
		}
		int use_mp = actor.GetUseMp(act.usedMP);
		if (use_mp > actor.GetMp()) {
			brsCAction ng = NewAction(result, actor, actor, brsACTION_TYPE.brsACT_NG);
			ng.GetNGResult().SetNGCause(BTL_CHECK_ACTSTS.NGMP);
			return;
		}
		if (!m_ai_mode) {
			actor.UseMp(use_mp);
			// A used item that is spent goes from its holder's list (use_item_who: a member or the bag).
			if (act.actionType == ACTION_TYPE.ITEM && 0 < actor.sts_param.use_item_no && itemdata.IsItemSpend(actor.sts_param.use_item_no)) {
				etc_result.UseItem(actor.sts_param.use_item_no, actor.sts_param.use_item_who, actor.sts_param.use_item_pos);
			}
		}
		etc_result.m_ActionFlag = true;
		m_reserve_dmg_total = 0f;
		m_reserve_dmg_num = 0;

		BTL_CHARA_INFO[] targets = new BTL_CHARA_INFO[CBattleCharaMan.CHARA_MAX];
		CBattleCharaMan man = m_chara_man ?? dq_battle.btlChrMan;
		int target_num = man.ChooseTarget(actor, targets, targets.Length, act.effectType != ACTION_EFFECT_E.FUKKATSU);
		if (target_num == 0 && act.direction == TARGET_DIR.NONE && etc_result.m_reserved_result == dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_FAILURE) {
			// A field spell that fails (the whistle where no battle boots) says so: the nothing
			// action's result (brsACT_ETC) on its caster, whose message shows.
			Finish(NewAction(result, actor, actor, brsACTION_TYPE.brsACT_ETC), actor, Save(actor), prm.status_flag);
		}
		CActionData act_data = new CActionData();
		act_data.SetActionData(prm.action_id);
		bactEffScriptCode code = new bactEffScriptCode();
		dq_Action_Effect eff = dq_action_effect.GetActionEffect(prm.action_id);
		if (eff != null) {
			btl_actspt.bactSptCompile(eff, code, BytePtr.Null, 0);
		}
		for (int i = 0; i < target_num; i++) {
			BTL_CHARA_INFO target = targets[i];
			ActCalcInfo calc_info = new ActCalcInfo();
			BTL_TARGET_INFO a_info = new BTL_TARGET_INFO();
			BTL_TARGET_INFO t_info = new BTL_TARGET_INFO();
			BTL_EXTRA_INFO extra = new BTL_EXTRA_INFO();
			a_info.SetCharaInfo(actor);
			t_info.SetCharaInfo(target);
			extra.SetTargetInfo(target_num, i, use_mp);
			extra.SetTechInfo(etc_result.m_TeamTechCnt, etc_result.m_TeamTechNum);
			calc_info.SetInfo(a_info, t_info, extra);
			calc_info.SetGenRnd(Rand());
			NEW_ACTION_INFO info = new NEW_ACTION_INFO();
			info.SetInfo(act_data, calc_info);
			info.call = i;
			RunScripts(result, info, code, calc_info, i == target_num - 1);
			if (!m_ai_mode) {
				etc_result.m_EffectiveAction++;
			}
		}
	}

	/// <summary>
	/// Runs the action's scripts (btl_actspt's VM) for one target: the judgment's value is the chance
	/// that it works (none: it does), then the success or the failure script, and after the last
	/// target the effect on the actor. Their ext calls (damage, heal, status ...) make the results.
	/// </summary>
	void RunScripts(brsCActionResult result, NEW_ACTION_INFO info, bactEffScriptCode code, ActCalcInfo calc_info, bool last)
	{
		ActScriptInfo sinfo = new ActScriptInfo(this, info.ActionData(), calc_info, info, result);
		int action_num = result.GetNum();
		if (code.judg_bin) {
			btl_actspt.bactRunScript(sinfo, code.judg_bin);
			float prob = btl_actspt.bactRetValOK() ? btl_actspt.bactGetRetFloat() : 1f;
			sinfo.SetJudgResult(prob, btl_calc.bcalcProbability(calc_info.GetGenRnd(), prob));
		}
		btl_actspt.bactRunScript(sinfo, sinfo.GetJudgSuccess() ? code.success_bin : code.failed_bin);
		if (sinfo.IsFinished() && result.GetNum() == action_num) {
			// An action that only ends (行動終了: the guard, the run, the threaten) does nothing to its target, but its
			// line shows: the nothing action's result (brsACT_ETC).
			BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
			Finish(NewResult(result, info, brsACTION_TYPE.brsACT_ETC), target, Save(target), target.ai_params.status_flag);
		}
		if (last) {
			btl_actspt.bactRunScript(sinfo, code.actor_eff_bin);
		}
	}

	// ---------------------------------------------------------------- results

	brsCAction NewAction(brsCActionResult result, BTL_CHARA_INFO actor, BTL_CHARA_INFO target, brsACTION_TYPE type)
	{
		brsCAction a = result.NewAction();
		a.InitData(type, null);
		a.SetActId_CallNum(actor.ai_params.action_id, 0);
		a.SetInfoID(actor.scene_id, target.scene_id);
		a.SetUnitID(actor.unit_id, target.unit_id);
		// A monster's answer to the party's threaten (its attack shows the sudden attack's line first).
		a.SetOdokasuReaction(actor.ai_params.threaten);
		SetTargetInfo(a.GetBeforeInfo(), target);
		SetTargetInfo(a.GetActorInfo(), actor);
		return a;
	}

	brsCAction NewResult(brsCActionResult result, NEW_ACTION_INFO info, brsACTION_TYPE type)
	{
		ActCalcInfo calc = info.CalcInfo();
		brsCAction a = NewAction(result, calc.GetActor().GetCharaInfo(), calc.GetTarget().GetCharaInfo(), type);
		a.SetActId_CallNum(calc.GetActor().GetCharaInfo().ai_params.action_id, info.call);
		BTL_EXTRA_INFO extra = calc.GetExtra();
		a.SetTargetGroupNum(extra.GetTargetGroupNum(), extra.GetTargetNo());
		info.act_type = type;
		return a;
	}

	public brsCAction NewDamageResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_DAMAGE); }
	public brsCAction NewHealResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_HEAL); }
	public brsCAction NewMpDamageResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_MP_DMG); }
	public brsCAction NewMpHealResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_MP_HEAL); }
	public brsCAction NewTameResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_TAME); }
	public brsCAction NewStatusOnOffResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_ST_ONOFF); }
	public brsCAction NewDeathResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_DEATH); }
	public brsCAction NewRevivalResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_REVIVAL); }
	public brsCAction NewFailedResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_FAILED); }
	public brsCAction NewEscapeResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_ESCAPE); }
	public brsCAction NewStealResult(brsCActionResult result, NEW_ACTION_INFO info) { return NewResult(result, info, brsACTION_TYPE.brsACT_STEAL); }

	static void SetTargetInfo(brsCTargetInfo dst, BTL_CHARA_INFO c)
	{
		dst.SetHP(c.GetHp(), c.GetHpMax());
		dst.SetMaxHPOrg(c.GetHpMaxOrg());
		dst.SetMP(c.GetMp(), c.GetMpMax());
		dst.SetMaxMPOrg(c.GetMpMaxOrg());
		dst.SetTame(c.GetTameLevel());
		dst.SetStatus(c.GetState());
		dst.SetDefPts(c.sts_param.defence[1]);
		dst.SetAgiPtsOrg(c.GetAgilityOrg());
		dst.SetAgiPts(c.sts_param.agility[1]);
		dst.SetStrPtsOrg(c.GetStrengthOrg());
		dst.SetStrPts(c.sts_param.power[1]);
		dst.SetStaPtsOrg(c.GetStaminaOrg());
		dst.SetStaPts(c.sts_param.stamina[1]);
		dst.SetWisPtsOrg(c.GetWisdomOrg());
		dst.SetWisPts(c.sts_param.wisdom[1]);
		if (!c.IsAlive()) {
			dst.Dead();
		}
	}

	/// <summary>The target's state after the action (and, in an AI trial, the change taken back).</summary>
	int Finish(brsCAction action, BTL_CHARA_INFO target, BTL_STS_PARAM saved_sts, long saved_status)
	{
		SetTargetInfo(action.GetAfterInfo(), target);
		action.CheckEffective();
		if (m_ai_mode) {
			target.sts_param.Copy(saved_sts);
			target.ai_params.status_flag = saved_status;
		}
		return 0;
	}

	static BTL_STS_PARAM Save(BTL_CHARA_INFO c)
	{
		BTL_STS_PARAM s = new BTL_STS_PARAM();
		s.Copy(c.sts_param);
		return s;
	}

	/// <summary>All the damage kept back in this action so far.</summary>
	public float GetReserveDmgTotal()
	{
		return m_reserve_dmg_total;
	}

	/// <summary>The damage kept back per hit (0 before any).</summary>
	public float GetReserveDmgAve()
	{
		return m_reserve_dmg_num > 0 ? m_reserve_dmg_total / m_reserve_dmg_num : 0f;
	}

	/// <summary>Damage before the target's defence: the power against the defence for an attack, the spell's range for a spell.</summary>
	public float GetBaseDamage(CActionData act_data, ActCalcInfo calc_info)
	{
		BTL_CHARA_INFO actor = calc_info.GetActor().GetCharaInfo();
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		ACTION_DAMAGE dmg = actor.ai_params.p_damage_data;
		if (dmg != null && actor.ai_params.p_action_data != null && actor.ai_params.p_action_data.damageType > DAMAGE_TYPE.NORMAL) {
			return btl_calc.bcalcSpellDamage(calc_info.GetGenRnd(), dmg, target.IsSide() == GROUP_ABSID.PLAYER, actor.sts_param.wisdom[1]);
		}
		return btl_calc.bcalcBaseDamage(calc_info.GetGenRnd(), actor.sts_param.power[1], target.sts_param.defence[1]);
	}

	/// <summary>Takes the damage off the target's HP (at most 9999; a reserved damage is only recorded) and kills it at 0.</summary>
	public int DamageAction(brsCAction action, CActionData act_data, ActCalcInfo calc_info, float base_dmg, DMG_START dmg_start, float mod_kaishin, bool reserve)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		float dmg = base_dmg;
		if (dmg_start == DMG_START.DMG_BASE) {
			dmg = GetBaseDamage(act_data, calc_info);
		}
		if (btl_chrinfo.is_defence_now(target)) {
			dmg *= btl_calc.bcalcGuardMulDamage(target.ai_params.action_id, target.GetEffectiveTameLevel(), target.IsSide() == GROUP_ABSID.PLAYER);
		}
		brsCDamage res = action.GetDamageResult();
		if (mod_kaishin > 0f && btl_calc.bcalcKaishinProb(calc_info.GetGenRnd(), mod_kaishin)) {
			dmg *= btl_calc.bcalcKaishinMulDamage();
			res.SetKaishinFlag(true);
		}
		int value = btl_calc.bcalcDamageFtoI(btl_calc.bcalcLimitDamage0(dmg));
		res.SetOriginValue(value);
		res.SetReserveDmg(reserve);
		if (reserve) {
			m_reserve_dmg_total += value;
			m_reserve_dmg_num++;
		} else {
			int after = 0;
			target.AddHp(-value, ref after);
			if (after <= 0) {
				target.Die(calc_info.GetActor().GetCharaInfo().ai_params.action_id, calc_info.GetActor().GetCharaInfo(), false);
				// A real kill goes into the battle's defeat record (exp, gold, drops); a trial's does not.
				if (!m_ai_mode) dq_battle.BtlResult.Add(target, calc_info.GetActor().GetCharaInfo().ai_params.action_id, calc_info.GetActor().GetCharaInfo());
			}
		}
		res.SetResultValue(value);
		return Finish(action, target, saved, saved_status);
	}

	/// <summary>Heals the target: the amount given, or a roll in the action's heal range (full for full_heal), up to its maximum HP.</summary>
	public int HealAction(brsCAction action, CActionData act_data, ActCalcInfo calc_info, float heal_pts, DMG_START dmg_start, bool full_heal)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		int value = (int)heal_pts;
		if (full_heal) {
			value = target.GetHpMax();
		} else if (dmg_start == DMG_START.DMG_BASE) {
			value = RollRange(calc_info, calc_info.GetActor().GetCharaInfo().ai_params.p_damage_data);
		}
		int before = target.GetHp();
		int after = 0;
		target.AddHp(value, ref after);
		action.GetHealResult().SetOriginValue(value);
		action.GetHealResult().SetResultValue(after - before);
		return Finish(action, target, saved, saved_status);
	}

	public int MpHealAction(brsCAction action, CActionData act_data, ActCalcInfo calc_info, float heal_pts, DMG_START dmg_start)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		int value = dmg_start == DMG_START.DMG_BASE ? RollRange(calc_info, calc_info.GetActor().GetCharaInfo().ai_params.p_damage_data) : (int)heal_pts;
		int before = target.GetMp();
		int after = 0;
		target.AddMp(value, ref after);
		action.GetMpHealResult().SetOriginValue(value);
		action.GetMpHealResult().SetResultValue(after - before);
		return Finish(action, target, saved, saved_status);
	}

	public int MpDamageAction(brsCAction action, CActionData act_data, ActCalcInfo calc_info, float base_pts, DMG_START dmg_start)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		int value = dmg_start == DMG_START.DMG_BASE ? RollRange(calc_info, calc_info.GetActor().GetCharaInfo().ai_params.p_damage_data) : (int)base_pts;
		int before = target.GetMp();
		int after = 0;
		target.AddMp(-value, ref after);
		action.GetMpDamageResult().SetOriginValue(value);
		action.GetMpDamageResult().SetResultValue(before - after);
		return Finish(action, target, saved, saved_status);
	}

	int RollRange(ActCalcInfo calc_info, ACTION_DAMAGE dmg)
	{
		if (dmg == null) {
			return 0;
		}
		bool player = calc_info.GetActor().IsPlayerSide();
		float min = player ? dmg.player_min : dmg.monster_min;
		float max = player ? dmg.player_max : dmg.monster_max;
		return btl_calc.bcalcDamageFtoI(btl_calc.bcalcProbRange(calc_info.GetGenRnd(), min, max));
	}

	/// <summary>Raises the target's tension by tame_lv steps (pow: the steps it may reach beyond its limit).</summary>
	public int TameAction(brsCAction action, CActionData act_data, ActCalcInfo calc_info, int tame_lv, int pow)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		int limit = target.GetTameLevelLimit() + pow;
		int before = target.GetTameLevel();
		int now = System.Math.Min(before + tame_lv, limit);
		target.sts_param.tame_before = (short)before;
		target.sts_param.tame_level = (short)System.Math.Max(before, now);
		return Finish(action, target, saved, saved_status);
	}

	public int TameResetAction(brsCAction action, ActCalcInfo calc_info)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		target.ResetTameLevel();
		return Finish(action, target, saved, saved_status);
	}

	/// <summary>Puts the effect's status on the target when the roll in the result succeeded (the AI's status rules decide what it becomes).</summary>
	public int StatusOnOffAction(brsCAction action, ACTION_EFFECT_E effect_type, ACTION_DAMAGE_E damage_type, ACTION_SUBEFFECT_E sub, ref ActCalcInfo calc_info, bool is_test)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_CHARA_INFO actor = calc_info.GetActor().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		brsCStatusOnOff res = action.GetStatusOnOffResult();
		CMonsterAI ai = m_ai ?? dq_battle.monsterAI;
		if (res == null) {
			return Finish(action, target, saved, saved_status);
		}
		res.SetEffectInfo(effect_type, sub);
		if (res.Success() && ai != null) {
			long result_status = 0;
			ACTION_SUBSTATUS_E result_sub = ACTION_SUBSTATUS_E.NULL;
			ai.statTurnOn(target, actor.ai_params.action_id, effect_type, sub, actor, STATUS_EFFECT_TYPE.NORMAL, is_test, ref result_status, ref result_sub);
		}
		long now = target.ai_params.status_flag;
		res.SetOnStatus(now & ~saved_status);
		res.SetOffStatus(saved_status & ~now);
		return Finish(action, target, saved, saved_status);
	}

	public int DeathAction(brsCAction action, ActCalcInfo calc_info, bool zibaku)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_CHARA_INFO actor = calc_info.GetActor().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		brsCDeath res = action.GetDeathResult();
		if (res != null && res.Success()) {
			target.Die(actor.ai_params.action_id, actor, false);
			if (!m_ai_mode) dq_battle.BtlResult.Add(target, actor.ai_params.action_id, actor);
		}
		if (zibaku) {
			actor.Die(actor.ai_params.action_id, actor, false);
			if (!m_ai_mode) dq_battle.BtlResult.Add(actor, actor.ai_params.action_id, actor);
		}
		return Finish(action, target, saved, saved_status);
	}

	public int RevivalAction(brsCAction action, float hp_rate, ActCalcInfo calc_info)
	{
		return RevivalAction(action, 1.0f, hp_rate, calc_info);
	}

	/// <summary>Brings a dead target back with the rate of its maximum HP when the roll succeeds.</summary>
	public int RevivalAction(brsCAction action, float prob, float hp_rate, ActCalcInfo calc_info)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		BTL_STS_PARAM saved = Save(target);
		long saved_status = target.ai_params.status_flag;
		bool success = target.GetHp() <= 0 && btl_calc.bcalcProbability(calc_info.GetGenRnd(), prob);
		brsCRevival res = action.GetRevivalResult();
		res.SetResult(success, prob);
		res.SetHealHpRate(hp_rate);
		res.SetTargetAlive(target.GetHp() > 0);
		if (success) {
			target.ai_params.status_flag &= ~(1L << (int)ACTION_STATUS_E.DEAD);
			target.sts_param.hp[1] = System.Math.Max(1, (int)(target.GetHpMax() * hp_rate));
		}
		return Finish(action, target, saved, saved_status);
	}

	public int FailedAction(brsCAction action, ActCalcInfo calc_info, BTL_TARGET_STAT stat)
	{
		action.GetFailedResult().SetFailedCause(stat);
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		return Finish(action, target, Save(target), target.ai_params.status_flag);
	}

	/// <summary>The actor runs away: it leaves the battle unless this is a trial.</summary>
	public int EscapeAction(brsCAction action, ActCalcInfo calc_info)
	{
		BTL_CHARA_INFO actor = calc_info.GetActor().GetCharaInfo();
		if (!m_ai_mode) {
			actor.escape = true;
		}
		return Finish(action, calc_info.GetTarget().GetCharaInfo(), Save(calc_info.GetTarget().GetCharaInfo()), calc_info.GetTarget().GetCharaInfo().ai_params.status_flag);
	}

	/// <summary>Steals the first item the monster carries, when the roll succeeds.</summary>
	public int StealItemAction(brsCAction action, ActCalcInfo calc_info, float prob)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		brsCSteal res = action.GetStealResult();
		bool success = !target.ai_params.is_stole_item && target.ai_params.p_monster_data != null
			&& target.ai_params.p_monster_data.aItem[0] > 0 && btl_calc.bcalcProbability(calc_info.GetGenRnd(), prob);
		res.SetResult(success, prob);
		if (success) {
			res.StealItem(target.ai_params.p_monster_data.aItem[0]);
			if (!m_ai_mode) {
				target.ai_params.is_stole_item = true;
			}
		}
		return Finish(action, target, Save(target), target.ai_params.status_flag);
	}

	public int StealGoldAction(brsCAction action, ActCalcInfo calc_info, int base_pts)
	{
		return StealGoldAction(action, calc_info, 1.0f, base_pts);
	}

	public int StealGoldAction(brsCAction action, ActCalcInfo calc_info, float prob, int base_pts)
	{
		BTL_CHARA_INFO target = calc_info.GetTarget().GetCharaInfo();
		brsCSteal res = action.GetStealResult();
		bool success = btl_calc.bcalcProbability(calc_info.GetGenRnd(), prob);
		res.SetResult(success, prob);
		if (success) {
			res.StealGold(base_pts);
		}
		return Finish(action, target, Save(target), target.ai_params.status_flag);
	}

	/// <summary>
	/// Chance (0 to 1) that the action's status effect takes: the magic type against the target's
	/// resistance level, raised by the actor's tension.
	/// </summary>
	public float GetStatusChangeProb(CActionData act_data, ActCalcInfo calc_info)
	{
		return GetStatusChangeProb(act_data.GetMagicSort(), act_data.GetMagicType(), act_data.GetTameEffect(), calc_info);
	}

	public float GetStatusChangeProb(MAGIC_SORT sort, MAGIC_TYPE type, ACTION_TAME tame, ActCalcInfo calc_info)
	{
		BTL_TARGET_INFO target = calc_info.GetTarget();
		int defence = target.GetSpellDefense((SPELL_DEFENCE)sort);
		float prob = btl_chrinfo.get_spell_effective(type, defence);
		if (tame != ACTION_TAME.OFF) {
			prob = btl_calc.bcalcProbMulTameRate(prob, calc_info.GetActor().GetCharaInfo().GetTamePowerRate());
		}
		return btl_calc.bcalcLimitProb(prob);
	}
}
