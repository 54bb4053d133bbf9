/*
 * Holds the static battle state and the per-round logic that turns each character's chosen action
 * into a table of visual commands and battle messages for playback. MakeDQActionTable drives one
 * round: it refreshes equipment stats, lets the monster AI decide, walks the order list from
 * CBtlActionAnalyze, tries team and combination techniques, settles items, gold, steals and drops,
 * and appends interrupt and turn-end entries. It then runs round-end recovery and poison, checks
 * for a wipe-out and finishes the battle result. The mode in DQCharaActionMode, set through
 * ChangeDQActionMode or InitDQActionTable, decides which battle or field branches run throughout.
 * Field full-heal planning, the level-up info pool and the per-round damage tally are separate
 * services that share the same static tables.
 */
using System;
using UnityEngine;

//----------------------------------------------
// 戦闘の演出を行うときに必要となるゲーム独自のデータ
//----------------------------------------------
public static class btl_playdata
{
	// マンタンモードで実行される行動の数
	public const int MANTAN_ACTION_NUM = 5;

	// レベルアップ情報テーブルのサイズ
	public const int LVUP_INFONUM = 396;
	
	/// <summary>
	/// Counts the orders handled in the current MakeDQActionTable call. It is reset to 0 before the
	/// order loop and incremented before any skip test, so skipped orders count too. A MANTAN run
	/// that gets no orders at all leaves it at 0, which triggers the "nothing happened" message.
	/// </summary>
	public static int total_turn_count = 0;

	/// <summary>
	/// BTL, ORDER_PLAY and KAKUTOJYO count as battle modes (IsBattlePlayMode); NORMAL and MANTAN
	/// count as field modes (IsFieldPlayMode). InitDQActionTable resets it to BTL.
	/// </summary>
	public static ACT_PLAY_MODE DQCharaActionMode = ACT_PLAY_MODE.BTL;

	/// <summary>
	/// Round cap used only in KAKUTOJYO mode. If the round ends with no result and the current
	/// battle round is at or above this value, the result becomes HIKIWAKE. ChangeDQActionMode
	/// overwrites it on every call, using 0 when the caller omits it.
	/// </summary>
	public static int DQLimitOfBattleRound = 0;

	/// <summary>
	/// Output of MakeDQActionTable. Commands are appended through
	/// SearchSpaceVISCOMMAND/InitVISCOMMAND, and the list is closed by a terminator entry whose
	/// unit and scene ids are -1. _chk_basemotion_2 and CheckDmgPerformance rewind it and scan it
	/// again after it is built.
	/// </summary>
	public static VIS_COMMAND DQActionTable = new VIS_COMMAND();


	/// <summary>
	/// Read cursor for PopLvUpInfo. InitLvUpInfo resets it to 0.
	/// </summary>
	public static short LvupInfoCnt = 0;
	/// <summary>
	/// Allocated once by AssignLvUpInfo with LVUP_INFONUM entries. An entry whose unit_id is
	/// negative counts as free.
	/// </summary>
	public static LVUP_INFO[] LvupInfo = null;


	/// <summary>
	/// Slots are keyed by scene id, and scene_id -1 marks a free slot. CheckDmgPerformance clears
	/// it with InitDmgPerformance, then sums damage into it through SetDmgInfo.
	/// </summary>
	public static MAXDMG_SEARCH[] maxdmg_info = mg_memory.NEW_TABLE<MAXDMG_SEARCH>(null, 32); 	// 被ダメージ量のもっとも大きいものを探索する構造体配列


	// 状態変化技の成功失敗の判定条件に特殊な定義を用いるものは、その定義をテーブル化したもの
	public static readonly NOTDMG_ACTION_RESULTINFO[] notdmg_action_resultinfo =
	{
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.NEMURI, 1, 16L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.KONRAN, 1, 262144L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DOKU, 1, 4194304L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MOUDOKU, 1, 2097152L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DOKU_KAIJYO, 3, 6291456L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MAHI_KAIJYO, 3, 8L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.NEMURI_KAIJYO, 3, 16L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MAHI_NEMURI_KAIJYO, 3, 24L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.BAIKIRUTO, 1, 512L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.PATH_1, 1, 524288L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MAHOTON, 1, 32768L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MANUSA, 1, 64L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.FUBAHA, 1, 1024L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MAHOKANTA, 1, 2048L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MOSYASU, 1, 131072L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.TAMEKEI, 1, 4096L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DORAGORAM, 1, 65536L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DEFENCE_UP, 1, 8388608L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.AGILITY_UP, 1, 16777216L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.KOORITSUKI, 1, 536870912L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MABUSIIHIKARI, 1, 256L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.ODORIFUUJI, 1, 16384L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MAGIC_BARRIER, 1, 1048576L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DEFENCE_DOWN, 1, 8388608L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.AGILITY_DOWN, 1, 16777216L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.BUKIMI_HIKARI, 1, 268435456L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DODESUGATEN, 1, 17179869184L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DIVINE_SPELL, 1, 68719476736L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.HANKIRUTO, 1, 1073741824L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.CHANGE_FOOL, 1, 8589934592L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.ITETSUKU_HADOU, 3, 206654643780L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.SUNAKEMURI, 1, 128L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.MIGAWARI, 1, 2147483648L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.TENCHI_KAMAE, 1, 4294967296L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.PESUKATORE, 1, 34359738368L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.ICE_SHIELD, 1, 134217728L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.FIRE_SHIELD, 1, 67108864L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.GUARD, 1, 8192L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.KONRAN_KAIJO, 3, 262144L),
		new NOTDMG_ACTION_RESULTINFO(ACTION_EFFECT_E.DARK_SONG, 1, 137438953472L)
	};

	/// <summary>
	/// Scratch buffer shared by every EnableUseAction call. Its length of 128 is the capacity
	/// passed to GetUseableActMagicList, and each call overwrites it.
	/// </summary>
	static int[] magic_table_for_EnableUseAction = new int[128];

	/// <summary>
	/// Pairs a status mask with the idle motion to use when any bit of that mask is set.
	/// </summary>
	private struct table_for_check_base_motion_type
	{
		/// <summary>
		/// Mask tested with a bitwise AND against the character's state.
		/// </summary>
		public long status;
		public BTLBASE_MOT_TYPE mot;
		public table_for_check_base_motion_type(long s_, BTLBASE_MOT_TYPE m_) { this.status = s_; this.mot = m_; }
	}

	/// <summary>
	/// check_base_motion_type scans the rows in order, and every match overwrites the previous one,
	/// so the later row wins. With 4194304L and 8L both set, for example, the result is PARALYSIS,
	/// not POISON.
	/// </summary>
	private static readonly table_for_check_base_motion_type[] chk_st_tbl_check_base_motion_type = new table_for_check_base_motion_type[]
	{
		new table_for_check_base_motion_type(4194304L, BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON),
		new table_for_check_base_motion_type(2097152L, BTLBASE_MOT_TYPE.BTLBASE_MOT_POISON),
		new table_for_check_base_motion_type(16L, BTLBASE_MOT_TYPE.BTLBASE_MOT_SLEEP),
		new table_for_check_base_motion_type(8L, BTLBASE_MOT_TYPE.BTLBASE_MOT_PARALYSIS),
	};

	/// <summary>
	/// Pairs a cure effect with the status bits the target must already have for the cure to count
	/// as a success.
	/// </summary>
	private struct CHK_STATUS_TYPE_for_func_check_chng_status
	{
		public ACTION_EFFECT_E type;
		public long check_status;
		/// <summary>
		/// Defaults of NULL and 0 exist so a default-constructed entry never matches a real effect.
		/// </summary>
		public CHK_STATUS_TYPE_for_func_check_chng_status(ACTION_EFFECT_E t_ = ACTION_EFFECT_E.NULL, long s_ = 0)
		{ this.type = t_; this.check_status = s_; }
	}
	/// <summary>
	/// Read by _func_check_chng_status. For these cure effects, success means the target currently
	/// has at least one bit of the mask, and this replaces whatever statIsPossibleChg decided. Each
	/// mask equals the one in the notdmg_action_resultinfo row for the same effect; DOKU_KAIJYO's
	/// 6291456 is 4194304 | 2097152, the two masks the motion table maps to poison.
	/// </summary>
	private static readonly CHK_STATUS_TYPE_for_func_check_chng_status[] CST_for_func_check_chng_status = new CHK_STATUS_TYPE_for_func_check_chng_status[]
	{
		new CHK_STATUS_TYPE_for_func_check_chng_status(ACTION_EFFECT_E.DOKU_KAIJYO, 6291456L),
		new CHK_STATUS_TYPE_for_func_check_chng_status(ACTION_EFFECT_E.MAHI_KAIJYO, 8L),
		new CHK_STATUS_TYPE_for_func_check_chng_status(ACTION_EFFECT_E.NEMURI_KAIJYO, 16L),
		new CHK_STATUS_TYPE_for_func_check_chng_status(ACTION_EFFECT_E.MAHI_NEMURI_KAIJYO, 24L),
		new CHK_STATUS_TYPE_for_func_check_chng_status(ACTION_EFFECT_E.KONRAN_KAIJO, 262144L),
	};

	/// <summary>
	/// Two reusable tech-info slots, indexed by the caller's side cast to int when
	/// MakeDQActionTable pairs a MESSAGE_17 caller with a partner. The slots live across rounds, so
	/// a later pairing on the same side overwrites the earlier one.
	/// </summary>
	static VIS_TECH_INFO[] tech_info_for_MakeDQActionTable = mg_memory.NEW_TABLE<VIS_TECH_INFO>(null, 2);

	/// <summary>
	/// Heal spells that get_heal_action_id tries, in this order. The order matters in its second
	/// pass, which keeps the first single-target spell in this list that is cheap enough and whose
	/// minimum heal covers the neediest target.
	/// </summary>
	private static readonly ACTION_LIST_E[] action_tbl_for_get_heal_action_id =
	{
		ACTION_LIST_E.HOIMI,
		ACTION_LIST_E.BEHOIMI,
		ACTION_LIST_E.BEHOMA,
		ACTION_LIST_E.BEHOMARA,
		ACTION_LIST_E.BEHOMAZUN
	};

	/// <summary>
	/// Fills a visual command for a character whose action does not proceed, with fields chosen by
	/// end_status. RECOVERY and the *_RECOVER cases use status_error_action 3 and clear end_status.
	/// PARALYSIS and SLEEP use 2 and keep the end status and supplier. ASTRON, DEAD and the
	/// reaction states copy only unit, scene and end status. Every handled case except RECOVERY
	/// also builds the "cannot act" message. Unlisted states change nothing.
	/// </summary>
	public static void _disable_action_func(BTL_END_STAT end_status, VIS_COMMAND_OBJ pVisObj, BTL_CHARA_INFO action_chara, ref CBtlMessage.BTL_MESMAKE_ARGINFO mes_inf)
	{
		BTL_AI_PARAM ai_param = action_chara.ai_params;
		switch (end_status)
		{
		case BTL_END_STAT.RUNAWAY_NG:
			// RUNAWAY_NG only builds a message, with the acting character standing in for the
			// supplier; pVisObj is left untouched.
			dq_battle.BtlMess.make_action_disable(ref mes_inf, end_status, action_chara);
			break;
		case BTL_END_STAT.RECOVERY:
			pVisObj.unit_id = (short)action_chara.unit_id;
			pVisObj.act_scene_id = action_chara.scene_id;
			pVisObj.action_tagid = ai_param.action_id;
			pVisObj.action_tagid_org = ai_param.action_id;
			pVisObj.status_error_action = 3;
			pVisObj.status_error_info = 0;
			// GetState is read here, after the change, so the command carries the state as it is
			// now.
			pVisObj.status_error_info_result = action_chara.GetState();
			// Only the two substatus words are copied into the command.
			for (int s = 0; s < 2; ++s)
			{
				pVisObj.substatus[s] = action_chara.ai_params.substatus[s];
			}
			pVisObj.end_status = BTL_END_STAT.NONE;
			pVisObj.end_status_supplier = null;
			pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
			pVisObj.target_idnum = 0;
			pVisObj.selfreaction_num = 0;
			break;
		case BTL_END_STAT.PARALYSIS:
		case BTL_END_STAT.SLEEP:
			pVisObj.unit_id = (short)action_chara.unit_id;
			pVisObj.act_scene_id = action_chara.scene_id;
			pVisObj.action_tagid = ai_param.action_id;
			pVisObj.action_tagid_org = ai_param.action_id;
			pVisObj.status_error_action = 2;
			pVisObj.status_error_info = 0;
			pVisObj.status_error_info_result = action_chara.GetState();
			for (int s = 0; s < 2; ++s)
			{
				pVisObj.substatus[s] = action_chara.ai_params.substatus[s];
			}
			// These two keep the disabling status on the command, unlike the recovery cases below,
			// which clear it.
			pVisObj.end_status = ai_param.end_status;
			pVisObj.end_status_supplier = ai_param.end_status_supplier;
			pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
			dq_battle.BtlMess.make_action_disable(ref mes_inf, ai_param.end_status, ai_param.end_status_supplier);
			pVisObj.target_idnum = 0;
			pVisObj.selfreaction_num = 0;
			break;
		case BTL_END_STAT.PARALYSIS_RECOVER:
		case BTL_END_STAT.SLEEP_RECOVER:
		case BTL_END_STAT.CONFUSE_RECOVER:
			pVisObj.unit_id = (short)action_chara.unit_id;
			pVisObj.act_scene_id = action_chara.scene_id;
			pVisObj.action_tagid = ai_param.action_id;
			pVisObj.action_tagid_org = ai_param.action_id;
			pVisObj.status_error_action = 3;
			pVisObj.status_error_info_result = action_chara.GetState();
			for (int s = 0; s < 2; ++s)
			{
				pVisObj.substatus[s] = action_chara.ai_params.substatus[s];
			}
			// Reset to 0 before the ORs, so only the bit for the recovered state ends up set. For
			// example, SLEEP_RECOVER yields 16, the mask that chk_st_tbl maps to the sleep motion,
			// and CONFUSE_RECOVER yields 262144.
			pVisObj.status_error_info = 0;
			if (ai_param.end_status == BTL_END_STAT.PARALYSIS_RECOVER)
			{
				pVisObj.status_error_info |= 8;
			}
			if (ai_param.end_status == BTL_END_STAT.SLEEP_RECOVER)
			{
				pVisObj.status_error_info |= 16;
			}
			if (ai_param.end_status == BTL_END_STAT.CONFUSE_RECOVER)
			{
				pVisObj.status_error_info |= 262144;
			}
			// end_status is cleared on the command, but the message below still receives the
			// ai_param end status, so its text names which recovery happened.
			pVisObj.end_status = BTL_END_STAT.NONE;
			pVisObj.end_status_supplier = null;
			pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
			dq_battle.BtlMess.make_action_disable(ref mes_inf, ai_param.end_status, ai_param.end_status_supplier);
			pVisObj.target_idnum = 0;
			pVisObj.selfreaction_num = 0;
			break;
		case BTL_END_STAT.ASTRON:
		case BTL_END_STAT.DEAD:
			// Action ids and status-error fields are not written for these states, so they keep
			// whatever pVisObj already held.
			pVisObj.unit_id = (short)action_chara.unit_id;
			pVisObj.act_scene_id = action_chara.scene_id;
			pVisObj.end_status = ai_param.end_status;
			pVisObj.end_status_supplier = ai_param.end_status_supplier;
			pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
			dq_battle.BtlMess.make_action_disable(ref mes_inf, ai_param.end_status, ai_param.end_status_supplier);
			pVisObj.target_idnum = 0;
			pVisObj.selfreaction_num = 0;
			break;
		case BTL_END_STAT.ODORI:
		case BTL_END_STAT.KOROBI:
		case BTL_END_STAT.SUKUMI:
		case BTL_END_STAT.UTTORI:
		case BTL_END_STAT.UTTORI2:
		case BTL_END_STAT.MITORE:
		case BTL_END_STAT.MIBURUI:
		case BTL_END_STAT.WARAI:
		case BTL_END_STAT.RYUUJIN:
		case BTL_END_STAT.NOROI:
		case BTL_END_STAT.KUBIWA:
		case BTL_END_STAT.IBARA:
		case BTL_END_STAT.TOMADOI:
		case BTL_END_STAT.NOREACTION:
		case BTL_END_STAT.ODOROKI:
		case BTL_END_STAT.ODOROKI2:
		case BTL_END_STAT.KOROBI2:
		case BTL_END_STAT.KOORITSUKI:
			// Each of these reaction states is handled like ASTRON/DEAD: only unit, scene, end
			// status and the message.
			pVisObj.unit_id = (short)action_chara.unit_id;
			pVisObj.act_scene_id = action_chara.scene_id;
			pVisObj.end_status = ai_param.end_status;
			pVisObj.end_status_supplier = ai_param.end_status_supplier;
			pVisObj.action_result = BTL_CHECK_ACTSTS.OK;
			dq_battle.BtlMess.make_action_disable(ref mes_inf, ai_param.end_status, ai_param.end_status_supplier);
			pVisObj.target_idnum = 0;
			pVisObj.selfreaction_num = 0;
			break;
		default:
			break;
		}
	}

	public static void _chk_actionchara_state_disable(VIS_COMMAND_OBJ pVisObj, ref CBtlMessage.BTL_MESMAKE_ARGINFO mes_inf)
	{
		// Builds the execution-error message for the four failures listed, passing the result as
		// its int value. NOT_SPELL_EFFECTIVE, OK and any other value produce no message here.
		switch (pVisObj.action_result)
		{
		case BTL_CHECK_ACTSTS.NGMP:			// MP不足
		case BTL_CHECK_ACTSTS.MAHOTON:		// 呪文封じ
		case BTL_CHECK_ACTSTS.NOT_CALLTEAM:	// 呼び出せるチームがない
		case BTL_CHECK_ACTSTS.ODORIHUJI:	// 踊り封じ
			dq_battle.BtlMess.make_action_exeerr(ref mes_inf, (int)pVisObj.action_result);
			break;
		case BTL_CHECK_ACTSTS.NOT_SPELL_EFFECTIVE:
			break;
		}
	}

	/// <summary>
	/// Runs the turn-end natural recovery and builds a recovery message for the bits it returns. It
	/// does nothing outside battle modes or for a null or standby character. The character only
	/// gates the call and becomes the message's actor; checkStatusRecovery_forTurnEnd itself takes
	/// no character. MakeDQActionTable compares order_info status before and after to decide
	/// whether to add a visual entry.
	/// </summary>
	public static void _chk_turnend_auto_recover_status(BTL_CHARA_INFO p_action_chara ,int cmd_unique_id)
	{
		if (p_action_chara == null) { return; }
		if (p_action_chara.is_standby) { return; }

		// 自然回復性のステータスを回復させる
		if (IsBattlePlayMode())
		{
			// Bitmask of the states that recovered. It is passed on unchanged, including 0.
			long recov = dq_battle.monsterAI.checkStatusRecovery_forTurnEnd();

			// 状態異常回復のメッセージを作る
			CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
			// Initialize runs before the fields are set, so defaults do not overwrite them.
			make_mes_inf.Initialize();
			make_mes_inf.action_chara = p_action_chara;
			// No visual command is attached. The message is tied to the command only through
			// unique_id.
			make_mes_inf.visobj = null;
			make_mes_inf.unique_id = cmd_unique_id;

			dq_battle.BtlMess.make_action_status_recover(ref make_mes_inf, 1, recov);
		}
		return;
	}

	/// <summary>
	/// Round-end HP regeneration from equipment, for living HERO units in battle. Each of the five
	/// equip slots holding a non-negative item id adds getItemRoundAfterHP when that value is
	/// positive, so effects stack: two items worth 5 each add 10. No message is made here;
	/// _roundend_process measures HP before and after to build the visual entry.
	/// </summary>
	public static void _chk_roundend_auto_recover_hp1(BTL_CHARA_INFO p_action_chara, int cmd_unique_id)
	{
		if (p_action_chara == null) { return; }
		if (p_action_chara.is_standby) { return; }

		// 戦闘中のみ発生する
		if (IsBattlePlayMode())
		{
			if (p_action_chara.GetHp() > 0 && p_action_chara.GetUnitCategory() == UNIT_CATEGORY.HERO)
			{
				// The slot index 0..4 is cast straight to EQUIP_ITEM, so the enum order defines
				// which slot is which.
				for (int eitem_pos = 0; eitem_pos < 5; ++eitem_pos)
				{
					int item_id = p_action_chara.GetEquipItemNo((EQUIP_ITEM)eitem_pos);
					if (item_id < 0) { continue; }
					int item_round_after_hp = btlitemdata.getItemRoundAfterHP(item_id);
					if (item_round_after_hp > 0)
					{
						int _dmy = 0;
						int _hp_1 = p_action_chara.GetHp();
						// The value AddHp writes to its second parameter is not used.
						p_action_chara.AddHp(item_round_after_hp, ref _dmy);
						int _hp_2 = p_action_chara.GetHp();
					}
				}
			}
		}
		return;
	}

	/// <summary>
	/// Round-end HP regeneration for living HERO, MONSTER_EX or SPECIAL units that have monster
	/// data. The monster's recovery value indexes aRecoveryHP, and AIRandI draws an amount from
	/// that row's min and max. Units without p_monster_data gain nothing. _roundend_process calls
	/// this only for the monster-side queue and makes no visual entry for it.
	/// </summary>
	public static void _chk_roundend_auto_recover_hp2(BTL_CHARA_INFO p_action_chara, int cmd_unique_id)
	{
		if (p_action_chara == null) { return; }
		if (p_action_chara.is_standby) { return; }

		if (IsBattlePlayMode())
		{
			if (p_action_chara.GetHp() > 0)
			{
				if (p_action_chara.GetUnitCategory() == UNIT_CATEGORY.HERO || p_action_chara.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX || p_action_chara.GetUnitCategory() == UNIT_CATEGORY.SPECIAL)
				{
					BTL_AI_PARAM ai = p_action_chara.ai_params;
					if (ai.p_monster_data != null)
					{
						int recovery = ai.p_monster_data.recovery;
						// A row whose min and max are both 0 can only give 0, so nothing is added.
						int recov_hp = dq_monster_ai.AIRandI(dq_battle.monsterAI.getBattleTablePtr().aRecoveryHP[recovery].min, dq_battle.monsterAI.getBattleTablePtr().aRecoveryHP[recovery].max);
						if (recov_hp > 0)
						{
							int _dmy = 0;
							int _hp_1 = p_action_chara.GetHp();
							p_action_chara.AddHp(recov_hp, ref _dmy);
							int _hp_2 = p_action_chara.GetHp();
						}
					}
				}
			}
		}
		return;
	}

	/// <summary>
	/// Adds GetMPAutoRecover to MP when it is positive. _roundend_process calls this for both sides
	/// and detects the gain by comparing MP before and after.
	/// </summary>
	public static void _chk_roundend_auto_recover_mp(BTL_CHARA_INFO p_action_chara , int cmd_unique_id)
	{
		if (p_action_chara == null) { return; }
		if (p_action_chara.is_standby) { return; }

		if (IsBattlePlayMode())
		{
			int add_mp = p_action_chara.GetMPAutoRecover();
			if (add_mp > 0)
			{
				int _dmy = 0;
				int _mp_1 = p_action_chara.GetMp();
				p_action_chara.AddMp(add_mp, ref _dmy);
				int _mp_2 = p_action_chara.GetMp();
			}
		}
		return;
	}

	/// <summary>
	/// Round-end poison damage, applied only when state bit 2097152L is set. Damage is one eighth
	/// of max HP with integer division, capped by the POISON_HIGH_DAMAGE damage entry: player_limit
	/// for heroes, monster_limit for everyone else. Example: max HP 200 gives 25, or 20 with a
	/// limit of 20. Max HP 7 gives 0, so HP does not change and no entry appears.
	/// </summary>
	public static void _chk_roundend_auto_damage(BTL_CHARA_INFO p_action_chara , int cmd_unique_id)
	{
		if (p_action_chara == null) { return; }
		if (p_action_chara.is_standby) { return; }

		if (IsBattlePlayMode())
		{
			#region 猛毒状態中はダメージを受ける
			if ((p_action_chara.GetState() & 2097152L) != 0)
			{
				// Either lookup can fail. dmg_limit then stays 0, which means no cap.
				ACTION_DATA p_action_data = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.POISON_HIGH_DAMAGE);
				ACTION_DAMAGE p_damage_data = null;
				if (p_action_data != null)
				{
					p_damage_data = dq_battle.monsterAI.getDamageDataPtr(p_action_data.damageType);
				}

				// 毒のダメージ
				int poison_damage = 0;
				// A limit of 0 or less leaves the damage uncapped.
				int dmg_limit = 0;

				int _hp_max = 0;
				int _hp = p_action_chara.GetHp(ref _hp_max);

				if (p_action_chara.GetUnitCategory() == UNIT_CATEGORY.HERO)
				{
					// 最大HPの8分の1ダメージ
					poison_damage = _hp_max/8;
					if (p_damage_data != null)
					{
						dmg_limit = p_damage_data.player_limit;
					}
				}
				else
				{
					// 最大HPの8分の1ダメージ
					poison_damage = _hp_max/8;
					if (p_damage_data != null)
					{
						dmg_limit = p_damage_data.monster_limit;
					}
				}

				// 毒ダメージには上限がある
				if (poison_damage > dmg_limit && dmg_limit > 0)
				{
					poison_damage = dmg_limit;
				}

				int _dmy = 0;
				int _hp_1 = p_action_chara.GetHp();
				// HP may reach 0 here. Death is handled by _roundend_process, which sees hp_after
				// <= 0 and calls Die.
				p_action_chara.AddHp(-poison_damage, ref _dmy);
				int _hp_2 = p_action_chara.GetHp();
			}
			#endregion

		}
		return;
	}

	/// <summary>
	/// Updates tension (tame) after an action and returns sub_bit with bit 1 set when the level was
	/// reset and bit 2 set when a tension-down message was made. A null character returns 0; a
	/// level of 0 returns sub_bit unchanged. For a hero whose action has tameEffecive other than
	/// OFF, the power rate goes to child tension and 1 + level, capped by getTensionLimit, goes to
	/// mother tension. Example: level 4 with a limit of 3 adds 3.
	/// </summary>
	public static int _chk_tame_tension_off(int sub_bit, BTL_CHARA_INFO action_chara, int btl_result, int cmd_unique_id)
	{
		if (action_chara == null)
		{
			return 0;
		}
		CSaveBattleData BattleData = dq_main.SaveData.BattleData;

		if (0 < action_chara.GetTameLevel())
		{
			int tame_mod_bit = 0;

			BTL_AI_PARAM ai = action_chara.ai_params;

			ACTION_DATA p_action = ai.p_action_data;
			if (p_action != null)
			{
				// The level is released only when bit 0 of the action's tameBit is clear. A set
				// bit keeps the tension.
				if ((p_action.tameBit & 1) == 0)
				{
					tame_mod_bit |= 1;
				}

				if (p_action.tameEffecive != ACTION_TAME.OFF && action_chara.GetUnitCategory() == UNIT_CATEGORY.HERO)
				{
					float tame_power = action_chara.GetTamePowerRate();
					BattleData.AddTensionChild(tame_power);

					int tension_up = 1 + action_chara.GetTameLevel();

					int limit = (int)btl_chrinfo.getTensionLimit();
					if (limit < tension_up)
					{
						tension_up = limit;
					}

					BattleData.AddTensionMother(tension_up);
				}
			}

			// 必要な場合はためを解除する
			if ((tame_mod_bit & 0x01) != 0)
			{
				// This runs after the tension record above, so GetTameLevel there still read the
				// level before the reset.
				action_chara.ResetTameLevel();
				sub_bit |= 1;
			}

			// tame_mod_bit can only hold bit 1, so the message is made when the level was reset
			// and btl_result is 0 or less.
			if (tame_mod_bit != 0 && btl_result <= 0)
			{
				sub_bit |= 2;

				// ためのデクリメント
				CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
				make_mes_inf.Initialize();
				make_mes_inf.action_chara = action_chara;
				make_mes_inf.visobj = null;
				make_mes_inf.unique_id = cmd_unique_id;
				dq_battle.BtlMess.make_tension_down(ref make_mes_inf, 0);
			}
		}
		return sub_bit;
	}

	/// <summary>
	/// True only if order_action is among the actions the character can use in use_scene. The list
	/// is capped at 128 entries, and only the first act_num returned entries are compared.
	/// </summary>
	public static bool EnableUseAction(int chara_id, ACTION_RADIUS use_scene, ACTION_LIST_E order_action, ACTION_TYPE action_Type = ACTION_TYPE.NULL, int now_equip_check = 0)
	{
		int index;

		// Clearing means slots past what GetUseableActMagicList writes hold 0 instead of ids left
		// by an earlier call.
		for (index = 0; index < magic_table_for_EnableUseAction.Length; ++index)
		{
			magic_table_for_EnableUseAction[index] =0;
		}

		// Writing starts at index 0, and the buffer length is passed as the capacity.
		int act_num = user_param.GetUseableActMagicList(chara_id, use_scene, magic_table_for_EnableUseAction, 0, magic_table_for_EnableUseAction.Length, action_Type, now_equip_check);

		// Any count below 1, including a negative one, means the action is not usable.
		if (act_num < 1)
		{
			return false;
		}

		bool result = false;
		for (index = 0; index < act_num; ++index)
		{
			if (magic_table_for_EnableUseAction[index] == (int)order_action)
			{
				result= true;
				break;
			}
		}
		return result;

	}


	/// <summary>
	/// The int is cast to ACT_PLAY_MODE with no range check. The round limit is always replaced;
	/// with the default 0, the KAKUTOJYO draw check at the end of MakeDQActionTable is met by any
	/// round number of 0 or more.
	/// </summary>
	public static void ChangeDQActionMode(int chng_mode, int limit_of_round = 0)
	{
		DQCharaActionMode = (ACT_PLAY_MODE)chng_mode;
		DQLimitOfBattleRound = limit_of_round;
	}

	public static bool IsFieldPlayMode()
	{
		return (DQCharaActionMode == ACT_PLAY_MODE.NORMAL || DQCharaActionMode == ACT_PLAY_MODE.MANTAN);
	}

	public static bool IsBattlePlayMode()
	{
		// KAKUTOJYO counts as battle here and is also the only mode IsBattleLoadPlayMode accepts.
		return (DQCharaActionMode == ACT_PLAY_MODE.BTL || DQCharaActionMode == ACT_PLAY_MODE.ORDER_PLAY || DQCharaActionMode == ACT_PLAY_MODE.KAKUTOJYO);
	}

	public static bool IsBattleLoadPlayMode()
	{
		return (DQCharaActionMode == ACT_PLAY_MODE.KAKUTOJYO);
	}

	public static BTLBASE_MOT_TYPE check_base_motion_type(BTL_CHARA_INFO btl_info)
	{
		// A null character yields NONCTRL without reading any stats.
		if (btl_info == null) { return BTLBASE_MOT_TYPE.BTLBASE_MOT_NONCTRL; }
		int hp_max = 0;
		int hp = btl_info.GetHp(ref hp_max);
		long status = btl_info.GetState();
		return check_base_motion_type(hp, hp_max, status);
	}

	/// <summary>
	/// Picks the idle motion by rising priority: BASE, then YOWARI at 25% HP or below, then the
	/// chk_st_tbl status rows (later rows win), then DEAD below 1 HP. Example: 30/120 HP is exactly
	/// 0.25, giving YOWARI; with 16L also set it becomes SLEEP; at 0 HP it is DEAD whatever the
	/// status. A max_hp of 0 leaves the rate at 1, so YOWARI cannot trigger.
	/// </summary>
	public static BTLBASE_MOT_TYPE check_base_motion_type(int hp, int max_hp, long status)
	{
		BTLBASE_MOT_TYPE mot = BTLBASE_MOT_TYPE.BTLBASE_MOT_BASE;
		float hp_rateF = 1;
		if (max_hp > 0)
		{
			hp_rateF = ((float)hp) / ((float)max_hp);
		}

		mot = BTLBASE_MOT_TYPE.BTLBASE_MOT_BASE;
		if (hp_rateF <= 0.25f) mot = BTLBASE_MOT_TYPE.BTLBASE_MOT_YOWARI;

 		foreach (table_for_check_base_motion_type k in chk_st_tbl_check_base_motion_type)
 		{
			if ((k.status & status) != 0) { mot = k.mot; }
 		}
		if (hp < 1) mot = BTLBASE_MOT_TYPE.BTLBASE_MOT_DEAD;

		return mot;
	}

	/// <summary>
	/// Checks whether the chosen action can run, in this order: enough MP, spell seal (effect flag
	/// 2 with state 32768L), dance seal (flag 4 with state 16384L), and for TEAM_CALL whether
	/// target_info[3].result_point names a callable team. The first failure is returned. MP and
	/// spell-seal failures also set battleFlags 64 and 8. A null character reports NGMP. The ref
	/// parameters are never reassigned.
	/// </summary>
	public static BTL_CHECK_ACTSTS _checkActionExeShindan(ref VIS_COMMAND_OBJ pVisObj, ref CBattleCharaMan btlman, ref BTL_CHARA_INFO action_chara)
	{
		if (action_chara == null)
		{
			return BTL_CHECK_ACTSTS.NGMP;
		}

		BTL_AI_PARAM ai_param = action_chara.ai_params;

		// p_action_data is read from here on without a null check, so the AI must already have
		// filled it.
		if (action_chara.CheckUseActionMP(ai_param.p_action_data) == 0)
		{
			ai_param.battleFlags |= 64;
			return BTL_CHECK_ACTSTS.NGMP;
		}

		if (((ai_param.p_action_data.effect_flags & 2u) != 0) && action_chara.CheckState(32768L))
		{
			ai_param.battleFlags |= 8;
			return BTL_CHECK_ACTSTS.MAHOTON;
		}

		if (((ai_param.p_action_data.effect_flags & 4u) != 0) && action_chara.CheckState(16384L))
		{
			return BTL_CHECK_ACTSTS.ODORIHUJI;
		}

		if (ai_param.action_id == ACTION_LIST_E.TEAM_CALL)
		{
			// _call_party_monsterteam stores the team id in target_info[3].result_point. A
			// negative id fails before EnableCallTeam is called.
			if (pVisObj.target_info[3].result_point < 0 || !dq_main.SaveData.MonsterTeam.EnableCallTeam(pVisObj.target_info[3].result_point))
			{
				return BTL_CHECK_ACTSTS.NOT_CALLTEAM;
			}
		}
		return BTL_CHECK_ACTSTS.OK;
	}

	public static bool IsPlayerGroup(BTL_CHARA_INFO action_chara)
	{
		if (action_chara == null)
		{
			return false;
		}
		// Only GROUP_ID.HEROES counts, so other player-side groups such as NPC return false.
		if (action_chara.group_id == GROUP_ID.HEROES)
		{
			return true;
		}
		return false;
	}

	public static bool IsTeamMonster(BTL_CHARA_INFO action_chara)
	{
		if (action_chara == null)
		{
			return false;
		}
		UNIT_CATEGORY category = action_chara.GetUnitCategory();
		// TryTeamTechAction uses this to accept only these two categories as team-technique
		// starters.
		if (category == UNIT_CATEGORY.MONSTER_EX || category == UNIT_CATEGORY.SPECIAL) return true;
		return false;
	}

	public static bool IsMonsterTech(ACTION_LIST_E action_id)
	{
		ACTION_DATA action_data = dq_battle.monsterAI.getActionDataPtr(action_id);
		// An action id with no data returns false.
		return action_data != null && action_data.actionType == ACTION_TYPE.MONSTER_TECH;
	}

	/* この行動で何回攻撃を行うか */
	public static int _get_PlayerAttackNum(BTL_CHARA_INFO action_chara)
	{
		// Only HAYABUSAGIRI strikes twice. A null character or any other action gives 1.
		int attack_num = 1;

		if (action_chara == null)
		{
			return attack_num;
		}
		if (action_chara.ai_params.action_id == ACTION_LIST_E.HAYABUSAGIRI)
		{
			attack_num = 2;
		}
		return attack_num;
	}

	/// <summary>
	/// Chooses targets for an automatic action and writes them to
	/// target_group_id/target_group_list_id. A player-side single-target enemy action with effect
	/// flag 16384 simulates the action on each monster and takes the best score. Otherwise GROUP
	/// and ONE ranges pick a random member of the chosen side, and ALL ranges pick that side's
	/// first group. Targets start at NONE/-1, so any other range leaves the character with no
	/// target.
	/// </summary>
	public static void _set_AiAutoTargetEnemy(BTL_CHARA_INFO pParam)
	{
		if (pParam == null) return;

		BTL_AI_PARAM ai_param = pParam.ai_params;

		ai_param.target_group_id = GROUP_ID.NONE;
		ai_param.target_group_list_id = -1;

		// pData is dereferenced only when the side and range tests before it pass, because &&
		// short-circuits.
		ACTION_DATA pData = dq_battle.monsterAI.getActionDataPtr(ai_param.action_id);
		
		if ((pParam.IsSide() == GROUP_ABSID.PLAYER) && ai_param.range == TARGET_RANGE.ONE && ((pData.effect_flags & 16384u) != 0) && ai_param.direction == TARGET_DIR.ENEMY)
		{
			// At most 32 monsters are considered.
			BTL_CHARA_INFO[] charInfo = new BTL_CHARA_INFO[32];
			int _targetnum = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, charInfo, 32);
			
			int[] _weight = new int[32];
			for(int i = 0; i < _weight.Length; i++)
			{
				_weight[i] = 0;
			}
			
			// A separate analyser with its own bcalcRandAvg source is built, so these simulations
			// never touch the round analyser created in MakeDQActionTable.
			CBtlActionAnalyze analyze = new CBtlActionAnalyze();
			brsCActionResult action_result = new brsCActionResult();
			ActionEtcResult judge_result = new ActionEtcResult();
			
			bcalcRandAvg avg_rand = new bcalcRandAvg(0);
			
			BTL_ORDER_INFO order_info = new BTL_ORDER_INFO();
			analyze.SetRand(avg_rand);
			analyze.SetBattleCharaMan( dq_battle.btlChrMan );
			analyze.SetActionParamMan( dq_battle.monsterAI );

			int intelligence;
			if (ai_param.p_monster_data != null)
			{
				intelligence = (int)ai_param.p_monster_data.intelligence;
			}
			else
			{
				// Characters without monster data, such as heroes, are simulated at intelligence
				// 2.
				intelligence = 2;
			}

			INTELLIGENCE chr_intelligence = (INTELLIGENCE)intelligence;

			BTL_AI_PARAM store = ai_param;
			// SecondCheck runs once, before scoring. ai_param is then taken again from the
			// reference saved in store.
			dq_battle.monsterAI.SecondCheck(pParam, chr_intelligence);

			ai_param = store;
			for (int i = 0; i < _targetnum; i++)
			{
				BTL_CHARA_INFO tar_chara = charInfo[i];

				if (tar_chara == null) { continue; }

				ACTION_CHAR_LIST clst = dq_battle.monsterAI.GetCharListNode(tar_chara);
				if (clst == null)
				{
					continue;
				}
				bool markStat = (clst.mark);
				BTL_AI_PARAM ai_param1 = ai_param;
				// The candidate is written into the character's own targets so GetOrderAI
				// simulates the action against it.
				pParam.ai_params.target_group_id = charInfo[i].group_id;
				pParam.ai_params.target_group_list_id = charInfo[i].group_list_id;

				// Each simulation is bracketed by StartAI/StartOrder and EndOrder/EndAI, and the
				// result is cleared afterwards, so candidates do not see each other's results.
				analyze.StartAI();
				analyze.StartOrder(dq_battle.monsterAI);
				analyze.GetOrderAI(order_info, pParam);
				
				analyze.ActionAnalyze(action_result, order_info, judge_result);
				
				analyze.EndOrder();
				analyze.EndAI();
				
				brsCAction Action = null;
				action_result.GetStart();
				int dmgtotal = 0;
				while ((Action = action_result.Get()) != null)
				{
					brsCDamage dmg = Action.GetDamageResult();
					if (dmg != null)
					{
						// Damage from every action in the result is summed, so a multi-hit action
						// counts all of its hits.
						dmgtotal += dmg.GetResultValue();
					}
				}
				action_result.GetEnd();
				analyze.ClearResult(action_result);
				ai_param = ai_param1;
				
				int cnow = dq_monster_ai._g_getCurrentHP(tar_chara);
				bool forceKiruze = false;
				// Damage that meets or exceeds current HP is capped at that HP and the candidate
				// is marked lethal.
				if (dmgtotal >= cnow)
				{
					dmgtotal = cnow;
					forceKiruze = true;
				}
				
				if (markStat)
				{
					// The score packs priorities into bit fields so a higher rule always outranks
					// all lower ones: marked 1<<20, 8L clear 1<<19, 262144L clear 1<<18, lethal
					// 1<<17, then a low 16-bit term. Example: unmarked, both masks clear, 100 HP
					// taking 40 scores 524288+262144+(65535-60)=851907. The same target at 30 HP
					// would be lethal: 786432+131072+30=917534, so it wins.
					_weight[i] += (1 << 20);
				}
				if (!tar_chara.CheckState(8L))
				{
					_weight[i] += (1 << 19);
				}
				if (!tar_chara.CheckState(262144L))
				{
					_weight[i] += (1 << 18);
				}
				if (forceKiruze)
				{
					_weight[i] += (1 << 17);
				}
				
				if (forceKiruze)
				{
					_weight[i] += cnow;
				}
				else
				{
					_weight[i] += (((1 << 16) - 1) - (cnow - dmgtotal));
				}
			}
			
			int idx_max = -1;
			int weig_max = -1;
			
			for (int i = 0; i < _targetnum; i++)
			{
				// The strict > means ties keep the earliest monster. idx_max stays -1 only when
				// there were no monsters.
				if (_weight[i] > weig_max)
				{
					idx_max = i;
					weig_max = _weight[i];
				}
			}
			
			// With no candidates the code falls through to the range-based choice below.
			if (idx_max >= 0)
			{
				if (charInfo[idx_max] != null)
				{
					ai_param.target_group_id = charInfo[idx_max].group_id;
					ai_param.target_group_list_id = charInfo[idx_max].group_list_id;
				}
				return;
			}
		}
		
		if ((ai_param.range == TARGET_RANGE.GROUP) || (ai_param.range == TARGET_RANGE.GROUP_OMIT_SELF) || (ai_param.range == TARGET_RANGE.ONE))
		{
			BTL_CHARA_INFO[] info = new BTL_CHARA_INFO[32];
			
			GROUP_ABSID side = GROUP_ABSID.UNKNOWN;
			GROUP_ID group_min = GROUP_ID.NONE;
			GROUP_ID group_max = GROUP_ID.NONE;

			// The side is the opponent's for ENEMY direction and the actor's own otherwise. A
			// player-side actor's enemies are the monsters, and a monster-side actor's enemies are
			// the players.
			if (pParam.IsSide() == GROUP_ABSID.PLAYER)
			{
				if (ai_param.direction == TARGET_DIR.ENEMY)
				{
					side = GROUP_ABSID.MONSTER;
					group_min = GROUP_ID.MONSTERS1;
					group_max = GROUP_ID.MONSTERS4;
				}
				else
				{
					side = GROUP_ABSID.PLAYER;
					group_min = GROUP_ID.HEROES;
					group_max = GROUP_ID.NPC;
				}
			}
			else
			{
				if (ai_param.direction == TARGET_DIR.ENEMY)
				{
					side = GROUP_ABSID.PLAYER;
					group_min = GROUP_ID.HEROES;
					group_max = GROUP_ID.NPC;
				}
				else
				{
					side = GROUP_ABSID.MONSTER;
					group_min = GROUP_ID.MONSTERS1;
					group_max = GROUP_ID.MONSTERS4;
				}
			}
			
			int side_num = dq_battle.btlChrMan.ChooseSide(side, info, 32);
			
			if (side_num > 0)
			{
				// Picks a uniformly indexed member by rand modulo the count. Group ranges target
				// the whole group through list id 0; ONE targets that exact member.
				int index = (Conversion.rand()) % side_num;
				BTL_CHARA_INFO selected = info[index];
				if (selected != null)
				{
					if (ai_param.range == TARGET_RANGE.GROUP || ai_param.range == TARGET_RANGE.GROUP_OMIT_SELF)
					{
						ai_param.target_group_id = selected.group_id;
						ai_param.target_group_list_id = 0;
					}
					else
					{
						ai_param.target_group_id = selected.group_id;
						ai_param.target_group_list_id = selected.group_list_id;
					}
				}
			}
		}
		else if (ai_param.range == TARGET_RANGE.ALL || ai_param.range == TARGET_RANGE.ALL_OMIT_SELF)
		{
			// ALL ranges always name the first group of the side, MONSTERS1 or HEROES, with list
			// id 0.
			GROUP_ID group = GROUP_ID.NONE;
			if (pParam.IsSide() == GROUP_ABSID.PLAYER)
			{
				if (ai_param.direction == TARGET_DIR.ENEMY)
				{
					group = GROUP_ID.MONSTERS1;
				}
				else
				{
					group = GROUP_ID.HEROES;
				}
			}
			else
			{
				if (ai_param.direction == TARGET_DIR.ENEMY)
				{
					group = GROUP_ID.HEROES;
				}
				else
				{
					group = GROUP_ID.MONSTERS1;
				}
			}

			ai_param.target_group_id = group;
			ai_param.target_group_list_id = 0;
		}
	}

	public static void _set_AiAutoTargetPlayer(BTL_CHARA_INFO pParam)
	{
		// Always targets the hero group as a whole. pParam must not be null, since it is not
		// checked here.
		BTL_AI_PARAM ai_param = pParam.ai_params;
		ai_param.target_group_id = GROUP_ID.HEROES;
		ai_param.target_group_list_id = 0;
		return;
	}

	/// <summary>
	/// Returns true when the action misses before damage is calculated. Checks in order: null
	/// character; ZETTAI_MISS always; MAJINGIRI misses when an mgRnd draw exceeds 0.375 × tame
	/// power rate (rate 2 gives 0.75); missing action data; effect flag 16 with any state in 448L
	/// misses on a draw below 0.625; finally a miss-causing equipped item.
	/// </summary>
	public static bool _check_PlayerActionMiss(BTL_CHARA_INFO action_chara)
	{
		if (action_chara == null) { return true; }
		switch (action_chara.ai_params.action_id)
		{
		case ACTION_LIST_E.ZETTAI_MISS:
			return true;
		case ACTION_LIST_E.MAJINGIRI:
			float _rnd = 0.375f * action_chara.GetTamePowerRate();
			if(_rnd < mg_calc.mgRnd()) { return true; }
			break;
		}

		ACTION_DATA pActionData = action_chara.ai_params.p_action_data;
		if (pActionData == null) { return true; }

		// 命中率が下がる状態で成功失敗判定がある場合
		if ((pActionData.effect_flags & 16u) != 0 && action_chara.CheckState(448L))
		{
			float rnd = mg_calc.mgRnd();
			if (rnd < 0.625f)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		
		// ミス確定の装備品を持っている場合
		if( dq_calc_damage.g_isMissItem(action_chara) ) return true;

		return false;
	}

	/// <summary>
	/// Rates one target, in order: a missing character gives NOT_EXIST; a target below 1 HP gives
	/// DEAD unless misc_flags bit 8 allows dead targets; then a dodge check gives MIKAWASHI; then
	/// _check_PlayerActionMiss gives MISS. The dodge is tested first, so a dodged target never
	/// reaches the miss roll.
	/// </summary>
	public static BTL_TARGET_STAT _checkTargetShindan(BTL_CHARA_INFO action_chara, BTL_CHARA_INFO target_chara)
	{
		if (action_chara == null || target_chara == null)
		{
			return BTL_TARGET_STAT.NOT_EXIST;
		}

		BTL_AI_PARAM ai_param = action_chara.ai_params;
		// p_action_data is assumed non-null here. _func_action_shindan_taisyou checks it before
		// calling.
		if ((ai_param.p_action_data.misc_flags & 8) == 0)
		{
			if (target_chara.GetHp() < 1)
			{
				return BTL_TARGET_STAT.DEAD;
			}
		}

		if (dq_calc_damage.g_isSuccessStepOut(action_chara, target_chara, dq_battle.monsterAI.getBattleTablePtr()))
		{
			return BTL_TARGET_STAT.MIKAWASHI;
		}

		if (_check_PlayerActionMiss(action_chara))
		{
			return BTL_TARGET_STAT.MISS;
		}
		return BTL_TARGET_STAT.OK;
	}

	public static BTL_ACT_DMG _check_is_dmg_action(BTL_AI_PARAM pAi_param)
	{
		if (pAi_param == null)
		{
			return BTL_ACT_DMG.NOT_FUNC;
		}

		// The action is looked up from its id rather than taken from p_action_data.
		ACTION_DATA pAction_data = dq_battle.monsterAI.getActionDataPtr(pAi_param.action_id);
		if (pAction_data == null)
		{
			return BTL_ACT_DMG.NOT_FUNC;
		}
		// Only DAMAGE effects return FUNC. This method never returns NODECIDE.
		if (pAction_data.effectType == ACTION_EFFECT_E.DAMAGE)
		{
			return BTL_ACT_DMG.FUNC;
		}
		return BTL_ACT_DMG.NOT_FUNC;
		
	}

	// チーム必殺技のダメージはメンバー全員分を合計する
	public static int GetMonsterTechDmg(int team_id, int action_id, BTL_CHARA_INFO boot_chr, BTL_CHARA_INFO target_chara)
	{
		int ret = 0;
		CMonsterTeamData mt = dq_main.SaveData.MonsterTeam;
		// The member count bounds the loop. Members are read from scene ids 160 + i.
		int member_num = mt.GetPartyInfo(team_id);
		// The critical flag is shared by reference across every member's calculation, and its
		// final value is not returned.
		int kaishin = 0;

		for (int i = 0; i < member_num; ++i)
		{
			BTL_CHARA_INFO btl_info = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + i);
			if (btl_info == null) { continue; }
			// Members other than the starter get the starter's action, data and damage data
			// written into their own ai_params, so every member calculates the same technique.
			if (boot_chr != btl_info)
			{
				btl_info.ai_params.action_id = boot_chr.ai_params.action_id;
				btl_info.ai_params.p_action_data = boot_chr.ai_params.p_action_data;
				btl_info.ai_params.p_damage_data = boot_chr.ai_params.p_damage_data;
			}

			CCalcDamage calc_dmg = new CCalcDamage();
			calc_dmg.setCharacter(btl_info, target_chara);
			int dmg = calc_dmg.getFinalDamage(ref kaishin);
			ret += dmg;
		}
		return ret;
	}
	public static int _getFinalDamage(BTL_CHARA_INFO action_chara, BTL_CHARA_INFO target_chara, DMG_HOSEI_INFO hosei_info)
	{
		// Damage for one target, with the target count and position passed so order-based
		// corrections apply. The critical flag is written back into hosei_info.kaishin.
		CCalcDamage calc_dmg = new CCalcDamage();
		calc_dmg.setCharacter(action_chara, target_chara);
		calc_dmg.setCharaOrderNo(hosei_info.target_num, hosei_info.target_no);
		int ret = calc_dmg.getFinalDamage(ref hosei_info.kaishin);

		// For a monster technique the single result is replaced by the team total for the team
		// being called now, and sub_point is zeroed. The first calculation still ran, so its
		// kaishin value stays in hosei_info.
		if(IsMonsterTech(action_chara.ai_params.action_id))
		{
			ret = GetMonsterTechDmg(battle_cmd.DQCmdBattleMan.IsNowTeamCallingID(), (int)action_chara.ai_params.action_id, action_chara, target_chara);
			hosei_info.sub_point = 0;
			BattleDebug.Log(string.Format("hisatsu: {0},{1}\n", ret, (hosei_info.sub_point)));
		}
		return ret;
	}

	public static int _func_action_shindan_taisyou(BTL_CHARA_INFO action_chara, VIS_COMMAND_OBJ pVisObj, _TARGET_SHINDAN_STR[] target_list, bool no_sindan = false)
	{
		// Fills target_list and pVisObj.target_info and returns how many targets remain. A null
		// argument returns 0 and writes nothing.
		if (action_chara == null)
		{
			return 0;
		}

		if (pVisObj == null || target_list == null)
		{
			return 0;
		}

		int participant = 0;
		BTL_CHARA_INFO[] target = new BTL_CHARA_INFO[32];
		
		// ChooseTarget supplies up to 32 targets, so target_list and target_info must hold at
		// least that many entries.
		participant = dq_battle.btlChrMan.ChooseTarget(action_chara, target, 32, no_sindan);
		for (int i = 0; i < participant; ++i)
		{
			target_list[i].btl_info = target[i];
			target_list[i].result = 0;
			target_list[i].dmg_type = BTL_ACT_DMG.NODECIDE;
			target_list[i].before_status = 0;
			target_list[i].after_status = 0;
		}

		// With no_sindan, every chosen target is kept with result 0 and no per-target checks run.
		if (no_sindan == false)
		{
			if (action_chara.ai_params.action_id != ACTION_LIST_E.ACTION_NON)
			{
				if (action_chara.ai_params.p_action_data != null)
				{
					for (int i = 0; i < participant; ++i)
					{
						target_list[i].result = (int)_checkTargetShindan(action_chara, target_list[i].btl_info);
					}

					// みがわりは死亡した対象を除外しない
					bool remove_hetero_dead_target = true;
					if (action_chara.ai_params.action_id == ACTION_LIST_E.MIGAWARI)
					{
						remove_hetero_dead_target = false;
					}

					// Dead targets are removed unless the action is MIGAWARI or misc_flags bit 8
					// allows dead targets.
					if (remove_hetero_dead_target && ((action_chara.ai_params.p_action_data.misc_flags & 8) == 0))
					{
						for (int i = 0; i < participant; ++i)
						{
							if (target_list[i].result == (int)BTL_TARGET_STAT.DEAD)
							{
								// Later entries shift left by one. Example: [OK, DEAD, DEAD, OK]
								// becomes [OK, OK] with participant 2. The --i re-checks the slot
								// that just received the next entry, so consecutive DEAD results
								// are all removed. Only result and btl_info move; the other fields
								// were reset to the same values above.
								for (int j = i; j < (participant - 1); ++j)
								{
									target_list[j].result = target_list[j + 1].result;
									target_list[j].btl_info = target_list[j + 1].btl_info;
								}
								--participant;
								--i;
							}
						}
						if (participant < 0)
						{
							participant = 0;
						}
					}
				}
			}
		}

		for (int i = 0; i < participant; ++i)
		{
			BTL_ACTION_TARGETINFO pVisTar = pVisObj.target_info[i];
			_TARGET_SHINDAN_STR pSdTar = target_list[i];
			BTL_CHARA_INFO pTarInfo = pSdTar.btl_info;
			
			// Sub ids are 1-based, in final target order.
			pVisTar.sub_unique_id = (short)(i + 1);
			pVisTar.target_scene_id = pTarInfo.scene_id;
			pVisTar.target_unit_id = pTarInfo.unit_id;
			pVisTar.p_chara_info = pTarInfo;
			// The substitution source is moved from the target's temporary field into this command
			// and cleared, so it applies to this action only.
			pVisTar.migawari_from = pTarInfo.tmp_migawari_from; pTarInfo.tmp_migawari_from = null;
			pVisTar.msg_cnt = 0;
			pVisTar.msg_cnt_n = 0;
			pVisTar.msg_cnt_be = 0;
			pVisTar.msg_cnt_ae = 0;
		}
		
		return participant;
	}

	public static void _btl_add_function(VIS_COMMAND_OBJ pVisObj, BTL_ACTION_TARGETINFO pTarget)
	{
		if (pVisObj == null)
		{
			return;
		}
		return;
	}

	public static int _get_chng_state_effecttype(int action_id, ACTION_DATA info)
	{
		// action_id is ignored; only info.effectType is used, and info must not be null.
		return _get_chng_state_effecttype(info.effectType);
	}

	public static int _get_chng_state_effecttype(ACTION_EFFECT_E action_effectType)
	{
		ACTION_EFFECT iPossibleType = dq_battle.monsterAI.getActionEffectDataPtr(action_effectType);
		// Returns the effect's status id as an int, or the int of ACTION_STATUS_E.NULL when the
		// effect has no data.
		return (int)(iPossibleType != null ? iPossibleType.action_status_id : ACTION_STATUS_E.NULL);
	}

	public static NOTDMG_ACTION_RESULTINFO get_notdmg_sts_chnginfo(ACTION_EFFECT_E ae)
	{
		// Linear search that returns the first row for the effect, or null if none exists.
		foreach (NOTDMG_ACTION_RESULTINFO k in notdmg_action_resultinfo)
		{
			if (k.act_type == ae) { return k; }
		}
		return null;
	}

	/// <summary>
	/// Decides whether a status-changing effect can succeed on btl_info. The result starts true. If
	/// the effect maps to a positive status id, statIsPossibleChg decides, and its status outputs
	/// are discarded. Cure effects in CST_for_func_check_chng_status then override it: success only
	/// if the target has a bit of the mask. FUKKATSU overrides last: success only at 0 HP or below.
	/// Example: DOKU_KAIJYO on a target with neither poison bit fails even if statIsPossibleChg
	/// allowed it.
	/// </summary>
	public static bool _func_check_chng_status(BTL_CHARA_INFO btl_info, ACTION_EFFECT_E effectType, ACTION_LIST_E action_id)
	{
		bool result = true;

		int status_type = _get_chng_state_effecttype(effectType);

		if (0 < status_type)
		{
			ACTION_STATUS status1 = null;
			ACTION_SUBSTATUS status2 = null;

			result = dq_battle.monsterAI.statIsPossibleChg(btl_info, status_type, action_id, ref status1, ref status2);
		}

		foreach (var k in CST_for_func_check_chng_status)
		{
			if (effectType == k.type)
			{
				result = ((btl_info.GetState() & k.check_status) != 0);
			}
		}

		if (effectType == ACTION_EFFECT_E.FUKKATSU)
		{
			result = (0 >= btl_info.GetHp());
		}

		return result;
	}


	/// <summary>
	/// Rolls an item drop from dropper at drop_item_rate, unless the dropper's item was already
	/// stolen. On a positive item id it sets is_dropped_item, gives the item to the party and
	/// records who took it in CreateVisInfo. Returns whether anything dropped. The take_item_*
	/// fields are written only on a drop; MakeDQActionTable resets them before calling.
	/// </summary>
	public static bool _checkDropItem(CREATE_VIS_INFO CreateVisInfo, BTL_CHARA_INFO dropper, int drop_item_rate)
	{
		if (dropper == null)
		{
			return false;
		}
		bool is_drop = false;

		// 盗まれている場合は落とさない
		if (!dropper.ai_params.is_stole_item)
		{
			int dropper_unitid = dropper.unit_id;
			int item_id = dq_battle.monsterAI.JudgeDropItem(dropper_unitid, drop_item_rate);
			if (item_id > 0)
			{
				is_drop = true;
				dropper.ai_params.is_dropped_item = true;
				
				int target_unit_id = dropper.unit_id;
				// A taker of -1 with in_hukuro false lets TakeItemImmediately start from the first
				// top party character. The item then goes to the bag unless it has a special
				// pickup message.
				int taker_unit_id = -1;
				bool in_hukuro = false;
				TakeItemImmediately(item_id, ref taker_unit_id, target_unit_id, ref in_hukuro, true);

				CreateVisInfo.take_item_id = item_id;
				CreateVisInfo.take_item_actor = dq_battle.btlChrMan.SearchUnit(taker_unit_id);
				CreateVisInfo.take_item_target = dropper;
				CreateVisInfo.take_item_in_hukuro = in_hukuro;
			}
		}

		return is_drop;
	}

	/// <summary>
	/// Returns the round result after an action: NONE outside battle, the debug result when instant
	/// results are on, otherwise the outcome of a side count. A player count of 0 loses, except
	/// that it wins when a team is called outside the battle-load own-team case and the monsters
	/// are also at 0. Monsters at 0 win, and a RUNAWAY_P action escapes. Losing is tested before
	/// winning, so a mutual wipe is LOSE in every other case.
	/// </summary>
	public static BTL_ROUND_RESULT _checkZenmetsu(CMonsterAI ai, CBattleCharaMan btlman, BTL_CHARA_INFO trg_chara)
	{
		if (!IsBattlePlayMode())
		{
			return BTL_ROUND_RESULT.NONE;
		}

		if (DebugDefs.BATTLE_INSTANT_RESULT)
		{
			return BattleDebug.BattleDebugResult;
		}
		
		// This first player count is always replaced below by a group count: NPC when a team is
		// called or the battle-load match includes the own team, HEROES otherwise.
		int sideNum_safe = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, null, 32);
		int sideNum_evil = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, 32);

		if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled() || dq_battle_cond.btlConditionMan.BattleLoadInMyTeam())
		{
			sideNum_safe = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.NPC, null, 32);
		}
		else
		{
			sideNum_safe = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.HEROES, null, 32);
		}

		if (sideNum_safe <= 0)
		{
			if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled() && !dq_battle_cond.btlConditionMan.BattleLoadInMyTeam() && sideNum_evil <= 0)
			{
				return BTL_ROUND_RESULT.WIN;
			}
			return BTL_ROUND_RESULT.LOSE;
		}

		if (sideNum_evil <= 0)
		{
			return BTL_ROUND_RESULT.WIN;
		}

		if (trg_chara != null && trg_chara.ai_params.action_id == ACTION_LIST_E.RUNAWAY_P)
		{
			return BTL_ROUND_RESULT.ESCAPE;
		}
		return BTL_ROUND_RESULT.NONE;
	}

	/// <summary>
	/// Returns the team being called, or the battle-load team when one is running, and writes its
	/// members into member_id[0..2]. Unused slots get -1. member_id needs at least three entries.
	/// </summary>
	public static int GetCallTeamID(int[] member_id)
	{
		int team_id = battle_cmd.DQCmdBattleMan.NowCallTeam();
		if(dq_battle_cond.btlConditionMan.IsInBattleLoad())
		{
			team_id = dq_battle_cond.btlConditionMan.GetBattleLoadTeamID();
		}

		int[] party_id = new int[3];
		int member_num = dq_main.SaveData.MonsterTeam.GetPartyInfo(team_id, party_id);
		
		for (int i = 0; i < 3; i++)
		{
			member_id[i] = -1;
		}

		for (int i = 0; i < member_num; i++)
		{
			member_id[i] = party_id[i];
		}

		return team_id;
	}

	public static bool CheckCallTeam(int team_id)
	{
		// Negative ids are never callable, and they are rejected before the save data is queried.
		if (team_id < 0) { return false; }
		return dq_main.SaveData.MonsterTeam.EnableCallTeam(team_id);
	}

	/// <summary>
	/// Stores the current call team's three member ids in target_info[0..2].result_point and the
	/// team id in target_info[3].result_point, where _checkActionExeShindan later reads it for
	/// TEAM_CALL. The team id also goes into the message arguments. Always returns 0.
	/// </summary>
	public static int _call_party_monsterteam(VIS_COMMAND_OBJ pVisObj, ref CBtlMessage.BTL_MESMAKE_ARGINFO mes_inf)
	{
		int team_id = battle_cmd.DQCmdBattleMan.NowCallTeam();

		int[] party_id = new int[3];

		int member_num = dq_main.SaveData.MonsterTeam.GetPartyInfo(team_id, party_id);

		for (int i = 0; i < 3; ++i)
		{
			pVisObj.target_info[i].result_point = party_id[i];
		}

		pVisObj.target_info[3].result_point = team_id;
		mes_inf.team_id[0] = team_id;
		return 0;
	}

	public static int GetCurrentTurnCnt()
	{
		// Reports the counter that MakeDQActionTable resets at the start of each round.
		return total_turn_count;
	}
	// 行動オーダーテーブルを初期化
	public static void InitDQActionTable()
	{
		// Empties the command table by giving it a null buffer and size 0, and puts the mode back
		// to BTL, so a field use afterwards needs ChangeDQActionMode again.
		DQActionTable.Initialize(BytePtr.Null, 0);
		DQCharaActionMode = ACT_PLAY_MODE.BTL;
	}

	// 1ラウンド分の行動テーブルを作成する
	public static void MakeDQActionTable(dqCScene scene, CMonsterAI ai_sys, CBattleCharaMan btlman, CUserData userData, dq_dat_def.RESERVED_RESULT_E reserved_result)
	{
		// Builds the visual command table for one round. Setup covers checks, equipment stats,
		// team-leave detection, AI decisions, base motions, messages and starting the analyser for
		// the mode. Then come an optional primary team technique and the order loop, where each
		// order is analysed, settled and turned into commands, with interrupt and turn-end entries
		// after it. Last come round-end work, the terminator, damage-record and defence passes,
		// the party update, the final result and closing the messages.
		dq_battle.BtlMess.ResetRegulation();
		CSaveBattleData BattleData = dq_main.SaveData.BattleData;
		bool is_battle = IsBattlePlayMode();
		if (is_battle)
		{
			// These Begin calls are paired with the End calls near the end of the method, in
			// reverse order and under the same condition.
			buildMonster.btlBuildMonster.BeginPartyWidthCheck();
			buildMonster.btlBuildMonster.BeginMemoryCheck();
		}
		// Runs before decideMonsterAction, so the recalculated stats are in place when actions are
		// chosen.
		_preset_equip_param(btlman);

		// チームが戦闘から離脱する行動を選んでいるか
		bool team_leave = false;
		if (is_battle)
		{
			ai_sys.SetSpecialCondtion();
			if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled())
			{
				// Scene ids 160..163 hold the called team. A TEAM_BACK or BASIRURA from any member
				// sets team_leave, which ends the round after the first order that is processed
				// and blocks the team's return message at round end.
				for (int i = 0; i < 4; i++)
				{
					BTL_CHARA_INFO team_chara = dq_battle.btlChrMan.GetCharaInfoPtrScene(160 + i);
					if (team_chara != null)
					{
						ACTION_LIST_E team_action = team_chara.ai_params.action_id;
						if (team_action == ACTION_LIST_E.TEAM_BACK || team_action == ACTION_LIST_E.BASIRURA)
						{
							team_leave = true;
						}
					}
				}
			}
		}
		// decideMonsterAction runs between PushCharaInfo and PopCharaInfo on the character
		// manager.
		dq_battle.btlChrMan.PushCharaInfo();
		ai_sys.decideMonsterAction(btlman.GetCharaInfoPtr());
		dq_battle.btlChrMan.PopCharaInfo();

		CHK_ODOKASU_INFO odokasu_info = new CHK_ODOKASU_INFO(false, 0, 0, 0, 0);
		if (is_battle)
		{
			// Idle motions are set after the AI decisions and before any action is analysed.
			_chk_basemotion_1(btlman);
		}

		dq_battle.BtlMess.SetUseMode(is_battle ? BTLMES_MODE.BATTLE : BTLMES_MODE.FIELD);
		dq_battle.BtlMess.SetBtlSndID(scene.GetSeBattleID());
		dq_battle.BtlMess.RoundInit();

		bool round_end = false;
		int[] team_tech_used = new int[2];
		VIS_TECH_INFO tech_info = null;
		CBtlActionAnalyze analyze = new CBtlActionAnalyze();
		// The round's real random source is seeded from Conversion.rand and shared with the
		// item-break roll below.
		bcalcRand rand = new bcalcRand((uint)Conversion.rand());
		analyze.SetRand(rand);
		analyze.SetBattleCharaMan(btlman);
		analyze.SetActionParamMan(ai_sys);
		btl_rslt.brsInitDrawResultText(string.Empty, 0);

		// Only these four modes start an order source. Any other mode leaves the analyser as it
		// was constructed.
		switch (DQCharaActionMode)
		{
		case ACT_PLAY_MODE.BTL:
		case ACT_PLAY_MODE.KAKUTOJYO:
			analyze.StartOrder(ai_sys);
			break;
		case ACT_PLAY_MODE.NORMAL:
			analyze.StartUseItem(btlman);
			break;
		case ACT_PLAY_MODE.MANTAN:
			analyze.StartMantan(btlman);
			break;
		}

		BTL_ORDERPLAY_INFO orderplay_info = null;
		// Saves every character's HP and status before any action, so later code can compare
		// against them.
		_prepare_for_start_action();
		btl_rslt.brsDebugPrintEnable(true);
		dq_battle.monsterAI.printCharacterList2();
		btl_rslt.brsDebugPrintEnable(false);

		bool primary_tech = false;
		tech_info = null;
		bool team_called = battle_cmd.DQCmdBattleMan.IsNowTeamCalled();
		bool in_battle_load = dq_battle_cond.btlConditionMan.IsInBattleLoad();
		// The primary technique is tried once, before the loop, with no starting character.
		// TryTeamTechAction accepts only tech id 321 for this call.
		if (is_battle && !ai_sys.GetExecWholeAction())
		{
			if (team_called || in_battle_load)
			{
				tech_info = TryTeamTechAction(null, true);
				if (tech_info != null)
				{
					team_tech_used[0] = 1;
					primary_tech = true;
				}
			}
		}

		total_turn_count = 0;
		BTL_ORDER_INFO order_info = new BTL_ORDER_INFO();
		brsCActionResult action_result = new brsCActionResult();
		CREATE_VIS_INFO CreateVisInfo = new CREATE_VIS_INFO();
		ActionEtcResult etc_result = new ActionEtcResult();

		// Orders are pulled with false here. The tech loop below pulls extra orders with true for
		// its later performers.
		while (analyze.GetOrder(order_info, false))
		{
			round_end = false;
			total_turn_count++;
			BTL_CHARA_INFO current_chara = null;
			if (is_battle)
			{
				current_chara = ai_sys.getCurrentCharaInfo();
			}
			BTL_CHARA_INFO order_chara = order_info.GetCharaInfo();
			// An order is skipped when roundFlags is nonzero and the end status is NONE or
			// RECOVERY, or when roundFlags has 256 or 512 set. Example: roundFlags 128 with
			// end_status SLEEP passes all three tests, so the sleeping turn still gets its entry.
			if (order_chara.ai_params.roundFlags != 0 && (order_chara.ai_params.end_status == BTL_END_STAT.NONE || order_chara.ai_params.end_status == BTL_END_STAT.RECOVERY))
			{
				continue;
			}
			if ((order_chara.ai_params.roundFlags & 256) != 0)
			{
				continue;
			}
			if ((order_chara.ai_params.roundFlags & 512) != 0)
			{
				continue;
			}
			if (!is_battle)
			{
				BTL_CHARA_INFO user = order_info.GetCharaInfo();
				// In field modes, an order with no chosen action (id 0 or below) is skipped.
				if ((int)user.ai_params.action_id <= 0)
				{
					continue;
				}
			}
			// A primary technique stays attached only to the first order processed after it was
			// chosen, because primary_tech is cleared below.
			if (!primary_tech)
			{
				tech_info = null;
			}
			if (is_battle)
			{
				bool try_tech = false;
				// At most one normal team technique per round, tracked in team_tech_used[0].
				if (team_tech_used[0] == 0)
				{
					// && binds tighter than ||, so battle load alone enables the attempt even when
					// team_leave is set.
					if (team_called && !team_leave || in_battle_load)
					{
						try_tech = true;
					}
				}
				if (primary_tech)
				{
					try_tech = false;
				}
				BTL_CHARA_INFO tech_chara = order_info.GetCharaInfo();
				// A character on its second or later action of the round does not start a team
				// technique.
				if (tech_chara.ai_params.action_count >= 2)
				{
					try_tech = false;
				}
				if (try_tech)
				{
					tech_info = TryTeamTechAction(tech_chara, false);
					if (tech_info != null)
					{
						team_tech_used[0] = 1;
					}
				}
			}
			primary_tech = false;
			// Combination actions are tried only when no team technique applies to this order.
			if (is_battle && tech_info == null)
			{
				BTL_CHARA_INFO combi_chara = order_info.GetCharaInfo();
				tech_info = TryCombinationAction(combi_chara);
			}

			int drop_item_rate = 0;
			etc_result.Initialize();
			etc_result.m_reserved_result = reserved_result;
			CreateVisInfo.call_team_id = -1;
			if (is_battle)
			{
				BTL_CHARA_INFO caller = order_info.GetCharaInfo();
				// For TEAM_CALL, the team is resolved before analysis so order_info carries the
				// callable flag and team id. The team-tech count is reset, and save short flag 40
				// (team 0) or 42 (any other team) is incremented.
				if (caller.ai_params.action_id == ACTION_LIST_E.TEAM_CALL)
				{
					int[] member_id = new int[3];
					int team_id = GetCallTeamID(member_id);
					CreateVisInfo.call_team_id = team_id;
					BattleDebug.Log(string.Format("team_id:{0}, {1}, {2}, {3}\n", team_id, member_id[0], member_id[1], member_id[2]));
					if (team_id >= 0)
					{
						order_info.SetCallTeamOK(CheckCallTeam(team_id));
						order_info.SetCallTeamID(team_id);
						ai_sys.ResetTeamTechCount();
						if (team_id == 0)
						{
							dq_main.SaveData.AddShortFlag(40, 1);
						}
						else
						{
							dq_main.SaveData.AddShortFlag(42, 1);
						}
					}
				}
			}

			// Cleared once per order. Within a technique the analyses below add to the same
			// result, so every performer's action ends up in one command set.
			analyze.ClearResult(action_result);
			if (tech_info != null)
			{
				// A technique is analysed exec_num times. The first analysis uses the current
				// order, and each later one pulls a sub-order with GetOrder(..., true). If no
				// sub-order comes, the remaining performers are dropped.
				etc_result.m_TeamTechNum = tech_info.exec_num;
				for (int tech_cnt = 0; tech_cnt < etc_result.m_TeamTechNum; tech_cnt++)
				{
					etc_result.m_TeamTechCnt = tech_cnt;
					BattleDebug.Log(string.Format("チーム必殺技 {0}/{1}\n", tech_cnt, etc_result.m_TeamTechNum));
					BTL_ORDER_INFO sub_order = new BTL_ORDER_INFO();
					if (tech_cnt > 0)
					{
						if (analyze.GetOrder(sub_order, true))
						{
							btl_rslt.brsDebugPrintEnable(true);
							analyze.ActionAnalyze(action_result, sub_order, etc_result);
							btl_rslt.brsDebugPrintEnable(false);
						}
						else
						{
							break;
						}
					}
					else
					{
						btl_rslt.brsDebugPrintEnable(true);
						analyze.ActionAnalyze(action_result, order_info, etc_result);
						btl_rslt.brsDebugPrintEnable(false);
					}
				}
			}
			else
			{
				btl_rslt.brsDebugPrintEnable(true);
				analyze.ActionAnalyze(action_result, order_info, etc_result);
				btl_rslt.brsDebugPrintEnable(false);
			}
			BattleDebug.Log(string.Format("効果行動数 = {0}\n", etc_result.m_EffectiveAction));

			if (is_battle)
			{
				dq_battle.btlChrMan.AdjustMonsterSubID();
				// Records the boss-battle attack flags for the order's character after every order
				// in battle.
				UpdateSpecialBattleRecordForAction(order_info.GetCharaInfo());
				if (tech_info != null)
				{
					ACTION_LIST_E tech_action = tech_info.action_id;
					ACTION_DATA tech_data = dq_battle.monsterAI.getActionDataPtr(tech_action);
					if (tech_data != null)
					{
						// Technique MP is charged to every participant listed in act_scene_id,
						// each through its own GetUseMp, after the analysis.
						int used_mp = tech_data.usedMP;
						if (used_mp > 0)
						{
							// 技に参加した全員のMPを消費する
							for (int m = 0; m < tech_info.act_num; m++)
							{
								int member_scene_id = tech_info.act_scene_id[m];
								BTL_CHARA_INFO member = dq_battle.btlChrMan.GetCharaInfoPtrScene(member_scene_id);
								int use_mp = member.GetUseMp(used_mp);
								member.UseMp(use_mp);
							}
						}
					}
					if (team_called && !in_battle_load)
					{
						// These combining techniques reset the called team's turn, but only
						// outside battle load.
						if (tech_action == ACTION_LIST_E.TEAM_GATTAI_SLIME || tech_action == ACTION_LIST_E.TEAM_GATTAI_DORAKI || tech_action == ACTION_LIST_E.TEAM_IKARI_MAJIN)
						{
							btl_monsterteam.MonsterTeamResetTurnForGattai();
						}
					}
				}
			}

			CreateVisInfo.call_team_result = false;
			if (is_battle)
			{
				BTL_CHARA_INFO actor = order_info.GetCharaInfo();
				// The round ends early after a successful team call, any team leave, or a BASIRURA
				// whose actor has no end state and status 0.
				if (actor.ai_params.action_id == ACTION_LIST_E.TEAM_CALL && etc_result.m_CallTeamSuccess)
				{
					CreateVisInfo.call_team_result = true;
					round_end = true;
				}
				if (team_leave)
				{
					round_end = true;
				}
				if (actor.ai_params.action_id == ACTION_LIST_E.BASIRURA && etc_result.m_ActorEndState == BTL_END_STAT.NONE && etc_result.m_ActorStatus == 0)
				{
					CreateVisInfo.basirura_success = true;
					round_end = true;
				}
				// The tension gained by this order is added right away. Save bit flag 12 is set
				// the first time super-high tension occurs.
				BattleData.AddTensionChild(etc_result.m_AddTensionChild);
				BattleData.AddTensionMother(etc_result.m_AddTensionMother);
				if (etc_result.m_SuperHighTension && !dq_main.SaveData.GetBitFlag(12))
				{
					dq_main.SaveData.SetBitFlag(12, true);
				}
			}

			// 使用したアイテムの消費
			CreateVisInfo.break_item_id = -1;
			// Items are consumed after the analysis, so the action has already used them.
			int use_item_num = etc_result.m_UseItemNum;
			for (int u = 0; u < use_item_num; u++)
			{
				ActionEtcResult.USE_ITEM use_item = etc_result.m_UseItem[u];
				// Item 228 is the only item with a break roll. With probability 0.1 it is recorded
				// as broken and consumed; otherwise the continue skips consumption entirely. Every
				// other used item is always consumed.
				if (use_item.id == 228)
				{
					float break_rate = 0.1f;
					if (!btl_calc.bcalcProbability(rand, break_rate))
					{
						continue;
					}
					BattleDebug.Log(string.Format("壊れた{0} (p={1})", use_item.id, break_rate));
					CreateVisInfo.break_item_id = use_item.id;
				}
				// Owner index 4 is the bag (TakeItemImmediately uses it that way), so only party
				// members have equipment removed first.
				if (use_item.who != 4 && userData.CheckEquipListNo(use_item.who, use_item.pos) > 0)
				{
					userData.RemoveEquip(use_item.who, use_item.pos, 1);
				}
				userData.DeleteItemOrder(use_item.who, use_item.pos, 1, true);
			}

			// 盗んだアイテム
			CreateVisInfo.steal_item_id = -1;
			CreateVisInfo.steal_item_actor = null;
			CreateVisInfo.steal_item_target = null;
			CreateVisInfo.steal_item_target_id = -1;
			CreateVisInfo.steal_item_in_hukuro = false;
			// Only the first stolen item is handled, because of the break. in_hukuro starts true
			// and the thief's positive unit id is passed, so TakeItemImmediately always puts
			// stolen items in the bag.
			foreach (ActionEtcResult.GET_ITEM get_item in etc_result.m_GetItem)
			{
				BTL_CHARA_INFO thief = order_info.GetCharaInfo();
				int steal_id = get_item.id;
				int steal_target_id = get_item.target_unit_id;
				int taker_unit_id = thief.unit_id;
				bool in_hukuro = true;
				TakeItemImmediately(steal_id, ref taker_unit_id, steal_target_id, ref in_hukuro, true);
				CreateVisInfo.steal_item_id = steal_id;
				CreateVisInfo.steal_item_actor = thief;
				CreateVisInfo.steal_item_target_id = steal_target_id;
				CreateVisInfo.steal_item_in_hukuro = in_hukuro;
				break;
			}

			// 盗んだお金
			CreateVisInfo.steal_gold = -1;
			CreateVisInfo.steal_gold_actor = null;
			CreateVisInfo.steal_gold_target = null;
			CreateVisInfo.steal_gold_target_id = -1;
			if (etc_result.m_GetGold > 0)
			{
				// Gold is credited immediately. The return value of TakeGoldImmediately is not
				// used.
				TakeGoldImmediately(etc_result.m_GetGold);
				CreateVisInfo.steal_gold = etc_result.m_GetGold;
				CreateVisInfo.steal_gold_actor = order_info.GetCharaInfo();
			}

			// おどかすの反応
			if (is_battle)
			{
				// Counts reactions to the threaten action. A RUNAWAY reaction also sets a drop
				// rate of 50, which makes the actor roll a drop below.
				THREATEN threaten = etc_result.m_OdokasuReaction;
				if (threaten != THREATEN.NONE)
				{
					CHK_ODOKASU_INFO info = odokasu_info;
					if (info != null)
					{
						info.flag = true;
						if (threaten == THREATEN.ATTACK)
						{
							info.battle++;
						}
						if (threaten == THREATEN.RUNAWAY)
						{
							info.escape++;
							drop_item_rate = 50;
						}
						if (threaten == THREATEN.SURPRISED)
						{
							info.sukumi++;
						}
						if (threaten == THREATEN.NOREACTION)
						{
							info.no_reaction++;
						}
					}
				}
			}

			CreateVisInfo.take_item_id = -1;
			CreateVisInfo.take_item_actor = null;
			CreateVisInfo.take_item_target = null;
			CreateVisInfo.take_item_target_id = -1;
			// drop_item_rate is positive only after a RUNAWAY reaction, so this is the only path
			// that drops items.
			if (is_battle && drop_item_rate > 0)
			{
				BTL_CHARA_INFO dropper = order_info.GetCharaInfo();
				_checkDropItem(CreateVisInfo, dropper, drop_item_rate);
			}

			// MANTAN stops at the first order with no effective action. This check comes before
			// the command is created, so that order gets no entry.
			if (DQCharaActionMode == ACT_PLAY_MODE.MANTAN && etc_result.m_EffectiveAction == 0)
			{
				break;
			}

			if (is_battle && etc_result.m_ActionFlag)
			{
				// The wipe-out check runs only when the analysis reports m_ActionFlag. A result
				// stored here stops the loop further down, after this order's command is created.
				BTL_ROUND_RESULT zenmetsu = _checkZenmetsu(ai_sys, btlman, order_info.GetCharaInfo());
				if (zenmetsu != BTL_ROUND_RESULT.NONE)
				{
					dq_battle.BtlResult.SetResultCode(zenmetsu);
				}
			}
			CreateVisInfo.reserved_result = etc_result.m_reserved_result;

			// 仲間と一緒に行う行動
			if (is_battle)
			{
				BTL_CHARA_INFO caller = order_info.GetCharaInfo();
				// MESSAGE_17 looks for a partner among the monster ids in general_parameter[0..3],
				// in that order. The first unit on the caller's side with a matching unit id that
				// can act is paired with the caller as a two-member technique in this side's
				// shared slot.
				if (caller.ai_params.action_id == ACTION_LIST_E.MESSAGE_17)
				{
					BTL_CHARA_INFO partner = null;
					GROUP_ABSID side = caller.IsSide();
					BTL_CHARA_INFO[] side_info = new BTL_CHARA_INFO[32];
					int side_num = dq_battle.btlChrMan.ChooseSide(side, side_info, 32);
					for (int p = 0; p < 4; p++)
					{
						int monster_id = caller.ai_params.p_action_data.general_parameter[p];
						int partner_unit_id = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(monster_id);
						for (int s = 0; s < side_num; s++)
						{
							BTL_CHARA_INFO candidate = side_info[s];
							if (candidate.unit_id == partner_unit_id && candidate.CanAction(false, false))
							{
								partner = candidate;
								break;
							}
						}
						if (partner != null)
						{
							break;
						}
					}
					if (partner != null)
					{
						VIS_TECH_INFO partner_tech = tech_info_for_MakeDQActionTable[(int)side];
						partner_tech.action_id = caller.ai_params.action_id;
						partner_tech.act_num = 2;
						partner_tech.exec_num = 1;
						partner_tech.act_scene_id[0] = caller.scene_id;
						partner_tech.act_scene_id[1] = partner.scene_id;
						tech_info = partner_tech;
					}
				}
			}

			btl_rslt.brsDebugPrintEnable(true);
			action_result.PrintResult();
			// Turns this order's analysis, item, steal and call data and any technique into
			// commands appended to DQActionTable.
			btl_viscom.CreateVisCommand(DQActionTable, action_result, CreateVisInfo, tech_info);
			btl_rslt.brsDebugPrintEnable(false);

			if (is_battle)
			{
				BTL_CHARA_INFO next_chara = ai_sys.getCurrentCharaInfo();
				// If the AI's current character changed during the order, interrupts and turn-end
				// recovery are skipped for it.
				bool chara_changed = (current_chara != next_chara);
				// The id is bumped before each extra entry so messages and commands pair by unique
				// id.
				CreateVisInfo.msg_unique_id++;
				BTL_CHARA_INFO actor = order_info.GetCharaInfo();
				BTL_CHARA_INFO reaction_chara = null;
				ACTION_LIST_E warikomi_action = ACTION_LIST_E.NULL;
				bool warikomi = !chara_changed && _chk_warikomi_shindan(CreateVisInfo.msg_unique_id, actor, ref warikomi_action, ref reaction_chara);
				if (warikomi)
				{
					VIS_COMMAND_OBJ visobj = DQActionTable.SearchSpaceVISCOMMAND(0, 0);
					DQActionTable.InitVISCOMMAND(visobj, orderplay_info, reaction_chara, (short)CreateVisInfo.msg_unique_id);
					visobj.action_tagid = warikomi_action;
					visobj.action_tagid_org = warikomi_action;
				}
				// A decided result (above 0) stops the round here, skipping turn-end recovery and
				// the turn counter.
				if ((int)dq_battle.BtlResult.GetResultCode() > 0)
				{
					break;
				}
				if ((int)dq_battle.BtlResult.GetResultCode() <= 0 && !round_end && !chara_changed && !actor.IsStandby())
				{
					CreateVisInfo.msg_unique_id++;
					// Two separate recovery steps run. Each adds a command only when order_info's
					// status differs before and after it; the second one is labelled
					// NOTICE_STATUS.
					long status_before = order_info.GetStatus();
					_chk_turnend_auto_recover_status(actor, CreateVisInfo.msg_unique_id);
					long status_after = order_info.GetStatus();
					if (status_before != status_after)
					{
						VIS_COMMAND_OBJ visobj = DQActionTable.SearchSpaceVISCOMMAND(1, 0);
						DQActionTable.InitVISCOMMAND(visobj, orderplay_info, actor, (short)CreateVisInfo.msg_unique_id);
						visobj.status_error_action = 3;
						visobj.status_error_info_result = status_after;
						for (int s = 0; s < 2; s++)
						{
							visobj.substatus[s] = actor.ai_params.substatus[s];
						}
						BTL_ACTION_TARGETINFO target = DQActionTable.GetVISCOMMANDNextTarget(visobj, actor);
						target.msg_info.default_effect = ACTION_EFFECT_E.NULL;
					}

					status_before = order_info.GetStatus();
					ai_sys.checkStatusRecovery_forTurnEnd2();
					status_after = order_info.GetStatus();
					if (status_before != status_after)
					{
						CreateVisInfo.msg_unique_id++;
						VIS_COMMAND_OBJ visobj = DQActionTable.SearchSpaceVISCOMMAND(1, 0);
						DQActionTable.InitVISCOMMAND(visobj, orderplay_info, actor, (short)CreateVisInfo.msg_unique_id);
						visobj.action_tagid = ACTION_LIST_E.NOTICE_STATUS;
						visobj.action_tagid_org = visobj.action_tagid;
						visobj.status_error_action = 3;
						visobj.status_error_info_result = status_after;
						visobj.end_status = BTL_END_STAT.NONE;
						for (int s = 0; s < 2; s++)
						{
							visobj.substatus[s] = actor.ai_params.substatus[s];
						}
						BTL_ACTION_TARGETINFO target = DQActionTable.GetVISCOMMANDNextTarget(visobj, actor);
						target.msg_info.default_effect = ACTION_EFFECT_E.NULL;
					}
				}
			}

			// Counts orders that reached this point and feeds the runaway-loop guard below.
			CreateVisInfo.turn_count++;
			if (is_battle)
			{
				dq_battle.btlChrMan.PurgeDeadCharaInfo();
				BTL_CHARA_INFO actor = order_info.GetCharaInfo();
				// Outside the 524288L status, a set roundFlags bit 128 is cleared together with
				// end_status once the turn is over.
				if (actor != null && (actor.ai_params.status_flag & 524288L) == 0 && (actor.ai_params.roundFlags & 128) != 0)
				{
					actor.ai_params.end_status = BTL_END_STAT.NONE;
					actor.ai_params.roundFlags &= ~128u;
				}
			}
			if (round_end)
			{
				break;
			}
			// Safety stop after 10000 processed orders.
			if (CreateVisInfo.turn_count > 9999)
			{
				BattleDebug.Log("無限ループ!!!\n");
				break;
			}
		}
		// Runs however the loop ended, including every break.
		analyze.EndOrder();

		// 格闘場はラウンド数の上限で引き分け
		if (IsBattleLoadPlayMode() && dq_battle.BtlResult.GetResultCode() == BTL_ROUND_RESULT.NONE)
		{
			// KAKUTOJYO with no result at the end of the round: reaching DQLimitOfBattleRound is a
			// draw.
			int round = dq_battle_cond.GetCurrentBattleRound();
			if (round >= DQLimitOfBattleRound)
			{
				dq_battle.BtlResult.SetResultCode(BTL_ROUND_RESULT.HIKIWAKE);
			}
		}

		if (is_battle)
		{
			// 呼び出したチームの残りターンが尽きたら帰還させる
			if (battle_cmd.DQCmdBattleMan.IsNowTeamCalled() && !team_leave && dq_battle.BtlResult.GetResultCode() == BTL_ROUND_RESULT.NONE)
			{
				// When the called team's remaining turns are exactly 0, the first NPC gets a
				// TEAM_BACK command and message. This is skipped when the team is already leaving
				// or the battle is decided.
				BTL_MONSTERTEAM_INFO mt_info = btl_monsterteam.GetMTInfo();
				if (mt_info != null)
				{
					int rest_turn = mt_info.rest_turn;
					if (rest_turn == 0)
					{
						BTL_CHARA_INFO[] npc_info = new BTL_CHARA_INFO[1];
						dq_battle.btlChrMan.ChooseGroup(GROUP_ID.NPC, npc_info, 1);
						if (npc_info[0] != null)
						{
							VIS_COMMAND_OBJ visobj = DQActionTable.SearchSpaceVISCOMMAND(1, 0);
							CreateVisInfo.msg_unique_id++;
							DQActionTable.InitVISCOMMAND(visobj, null, npc_info[0], (short)CreateVisInfo.msg_unique_id);
							visobj.action_tagid = ACTION_LIST_E.TEAM_BACK;
							visobj.action_tagid_org = visobj.action_tagid;
							CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
							make_mes_inf.Initialize();
							make_mes_inf.action_chara = npc_info[0];
							make_mes_inf.visobj = visobj;
							make_mes_inf.unique_id = visobj.unique_id;
							make_mes_inf.team_id[0] = battle_cmd.DQCmdBattleMan.IsNowTeamCallingID();
							dq_battle.BtlMess.MakeActionMsg(ref make_mes_inf);
						}
					}
				}
			}
			// The round-end interrupt is checked only when the battle is not decided. It is
			// reserved with arguments 20, 1.
			if ((int)dq_battle.BtlResult.GetResultCode() <= 0)
			{
				CreateVisInfo.msg_unique_id++;
				BTL_CHARA_INFO last_chara = order_info.GetCharaInfo();
				BTL_CHARA_INFO reaction_chara = null;
				ACTION_LIST_E warikomi_action = ACTION_LIST_E.NULL;
				bool warikomi = _chk_warikomi_shindan_roundend(CreateVisInfo.msg_unique_id, last_chara, ref warikomi_action, ref reaction_chara);
				if (warikomi)
				{
					VIS_COMMAND_OBJ visobj = DQActionTable.SearchSpaceVISCOMMAND(20, 1);
					DQActionTable.InitVISCOMMAND(visobj, orderplay_info, reaction_chara, (short)CreateVisInfo.msg_unique_id);
					visobj.action_tagid = warikomi_action;
					visobj.action_tagid_org = warikomi_action;
				}
			}
			// Round-end recovery and poison are skipped when the round ended early (team call,
			// team leave, BASIRURA) or the battle is decided.
			if ((int)dq_battle.BtlResult.GetResultCode() <= 0 && !round_end)
			{
				_roundend_process(ai_sys, btlman, CreateVisInfo);
			}
		}

		// マンタンで何も行わなかった
		if (DQCharaActionMode == ACT_PLAY_MODE.MANTAN && total_turn_count == 0)
		{
			// MANTAN with no orders at all gets one "nothing happened" command with no actor.
			VIS_COMMAND_OBJ visobj = DQActionTable.SearchSpaceVISCOMMAND(20, 1);
			DQActionTable.InitVISCOMMAND(visobj, null, null, (short)CreateVisInfo.msg_unique_id);
			CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
			make_mes_inf.Initialize();
			make_mes_inf.action_chara = null;
			make_mes_inf.visobj = visobj;
			make_mes_inf.unique_id = visobj.unique_id;
			dq_battle.BtlMess.make_happen_nothing(ref make_mes_inf, 1);
		}

		if (is_battle)
		{
			buildMonster.btlBuildMonster.EndMemoryCheck();
			buildMonster.btlBuildMonster.EndPartyWidthCheck();
		}

		// 終端
		VIS_COMMAND_OBJ terminator = DQActionTable.SearchSpaceVISCOMMAND(0, 0);
		// Marks the end of the table with unit and scene id -1.
		if (terminator != null)
		{
			terminator.unit_id = -1;
			terminator.act_scene_id = -1;
		}

		if (is_battle)
		{
			bool skip_performance = false;
			if (in_battle_load)
			{
				// The maximum-damage record is skipped in battle load.
				skip_performance = true;
			}
			if (!skip_performance)
			{
				CheckDmgPerformance(DQActionTable, btlman);
			}
			CHK_ODOKASU_INFO.AddOdokashiData(odokasu_info);
			// Runs after the table is complete, because it rewrites reactions in commands already
			// built.
			_chk_basemotion_2(btlman);
		}
		// The party parameters are updated every round, in field modes as well.
		dq_battle.UpdateBtlPartyParam(dq_main.SaveData, btlman, 1);

		if (is_battle && (int)dq_battle.BtlResult.GetResultCode() > 0)
		{
			bool do_finish = true;
			// A loss while a team is called outside battle load does not finish the battle.
			if (dq_battle.BtlResult.GetResultCode() == BTL_ROUND_RESULT.LOSE && battle_cmd.DQCmdBattleMan.IsNowTeamCalled() && !dq_battle_cond.btlConditionMan.IsInBattleLoad())
			{
				do_finish = false;
			}
			if (do_finish)
			{
				_battle_finish_result(btlman, dq_battle.BtlResult.GetResultCode());
			}
		}
		dq_battle.BtlMess.MakeEnd();
		btl_rslt.brsDebugPrintEnable(true);
		dq_battle.monsterAI.printCharacterList();
		btl_rslt.brsDebugPrintEnable(false);
		dq_battle.btlChrMan.PrepareForVisualProcess();
		dq_battle.BtlMess.DebugPrint();
	}

	public static void MakeDQActionTable(dq_dat_def.RESERVED_RESULT_E reserved_result = default(dq_dat_def.RESERVED_RESULT_E))
	{
		// Uses the active scene and the global AI, character manager and user data.
		MakeDQActionTable(dq_main.GetActiveScene(), dq_battle.monsterAI, dq_battle.btlChrMan, dq_main.SaveData.UserData, reserved_result);
	}

	// 装備とスキルのパラメータを戦闘キャラに反映する
	public static void _preset_equip_param(CBattleCharaMan btlman)
	{
		// For every character, enabled heroes get equipment ids from the party item data (party
		// index is unit_id minus 1000) and five skill params by scene id. All other characters get
		// -1 equipment and 0 skills. Then every stat and the skill effects are recalculated.
		CUserData ud = dq_main.SaveData.UserData;
		foreach (BTL_CHARA_INFO chara in btlman.GetCharaInfoPtr())
		{
			int[] equip_no = new int[] { -1, -1, -1, -1, -1 };
			int[] skill_point = new int[5];
			if (chara.group_id == GROUP_ID.HEROES && chara.IsEnable())
			{
				ud.PartyItemData.GetEquipItemNoList(chara.unit_id - 1000, equip_no);
				for (int i = 0; i < 5; i++)
				{
					skill_point[i] = ud.GetUnitParamCharaID(chara.scene_id).GetSkillParam(i);
				}
			}
			for (int i = 0; i < 5; i++)
			{
				chara.sts_param.equip_item_no[i] = (short)equip_no[i];
			}
			for (int i = 0; i < 5; i++)
			{
				// The value is narrowed to sbyte, so values outside -128..127 wrap.
				chara.sts_param.skill_point[i] = (sbyte)skill_point[i];
			}
			chara.CalcHpMax();
			chara.CalcMpMax();
			chara.CalcPower();
			chara.CalcAgility();
			chara.CalcDefence();
			chara.CalcWisdom();
			chara.CalcLuck();
			chara.AnalyzeSkillEffect();
		}
	}

	/// <summary>
	/// MP is spent for OK, MAHOTON, NOT_SPELL_EFFECTIVE and ODORIHUJI, so a sealed action still
	/// costs MP; NGMP and other results cost nothing. A non-hero with mp[0] of 255 pays nothing. A
	/// usedMP of 255 drains mp[1] to 0. Otherwise the GetUseMp cost is subtracted and clamped at 0:
	/// 10 MP with a cost of 12 leaves 0.
	/// </summary>
	public static void _action_used_mp(CBattleCharaMan btlman, BTL_CHARA_INFO p_action_chara, BTL_CHECK_ACTSTS act_result)
	{
		ACTION_DATA p_action = p_action_chara.ai_params.p_action_data;
		if (act_result == BTL_CHECK_ACTSTS.MAHOTON || act_result == BTL_CHECK_ACTSTS.OK || act_result == BTL_CHECK_ACTSTS.NOT_SPELL_EFFECTIVE || act_result == BTL_CHECK_ACTSTS.ODORIHUJI)
		{
			// MP無限のモンスターは消費しない
			if (p_action_chara.GetUnitCategory() != UNIT_CATEGORY.HERO && p_action_chara.sts_param.mp[0] == 255)
			{
				return;
			}
			if (p_action.usedMP == 255)
			{
				p_action_chara.sts_param.mp[1] = 0;
			}
			else
			{
				p_action_chara.sts_param.mp[1] -= (short)p_action_chara.GetUseMp(p_action.usedMP);
				if (p_action_chara.sts_param.mp[1] < 0)
				{
					p_action_chara.sts_param.mp[1] = 0;
				}
			}
		}
	}

	public static void _chk_target_state_disable(BTL_ACTION_TARGETINFO pVisTar, BTL_TARGET_STAT target_state, int target_list_num)
	{
		// DEAD changes only the reaction and leaves nondmg_flag as it is. MIKAWASHI uses FAINT2
		// when the list has more than one target. Other states change nothing.
		switch (target_state)
		{
		case BTL_TARGET_STAT.DEAD:
			pVisTar.reaction = BTL_DMG_REACT.DEAD_ALREADY;
			break;
		case BTL_TARGET_STAT.ASTRON:
			pVisTar.reaction = BTL_DMG_REACT.ASTRON;
			pVisTar.nondmg_flag = false;
			break;
		case BTL_TARGET_STAT.MIKAWASHI:
			pVisTar.reaction = BTL_DMG_REACT.FAINT;
			if (1 < target_list_num)
			{
				pVisTar.reaction = BTL_DMG_REACT.FAINT2;
			}
			pVisTar.nondmg_flag = false;
			break;
		case BTL_TARGET_STAT.MISS:
			pVisTar.reaction = BTL_DMG_REACT.NODMG;
			pVisTar.nondmg_flag = false;
			break;
		default:
			break;
		}
	}

	// ラウンド終了時の処理（ため解除・自然回復・毒ダメージ）
	public static void _roundend_process(CMonsterAI ai_sys, CBattleCharaMan btlman, CREATE_VIS_INFO CreateVisInfo)
	{
		// Round-end phases run in a fixed order: tension release for every action character,
		// equipment HP regeneration for players, player MP, monster HP (no visual), monster MP,
		// then poison on monsters and then on players, with a wipe-out check after each poison
		// pass. Each phase that changes anything collects its targets into one command, created at
		// the first change, with msg_unique_id bumped.
		int unique_id = CreateVisInfo.msg_unique_id;
		BTL_CHARA_INFO chara = null;

		// ためが解除されたキャラ
		dq_battle.monsterAI.rewindActionChara();
		while ((chara = dq_battle.monsterAI.nextActionChara()) != null)
		{
			if (chara.GetHp() <= 0) { continue; }
			if (chara.IsStandby()) { continue; }

			long old_status = chara.GetState();
			int tame_before = chara.GetTameLevel();
			// The recovery check takes no character. The tension level is compared before and
			// after it for the character in hand.
			dq_battle.monsterAI.checkStatusRecovery_forRoundEnd2();
			int tame_after = chara.GetTameLevel();
			// Only a full release (level from above 0 to 0 or below) produces a command.
			if (tame_before > 0 && tame_after <= 0)
			{
				unique_id = ++CreateVisInfo.msg_unique_id;
				VIS_COMMAND_OBJ visobj = DQActionTable.SearchSpaceVISCOMMAND(1, 0);
				DQActionTable.InitVISCOMMAND(visobj, null, chara, unique_id);
				BTL_ACTION_TARGETINFO target = DQActionTable.GetVISCOMMANDNextTarget(visobj, chara);
				target.msg_info.default_effect = ACTION_EFFECT_E.NULL;
				visobj.action_tagid = ACTION_LIST_E.TENSION_KAIJO_P;
				visobj.action_tagid_org = visobj.action_tagid;
				visobj.sub_bit = 1;
				// A hero at level 4 or more gets the SUPER release action. DOWN_SUPER is used for
				// level 4 or more on any unit.
				if (chara.GetUnitCategory() == UNIT_CATEGORY.HERO && tame_before >= 4)
				{
					visobj.action_tagid = ACTION_LIST_E.TENSION_SUPER_KAIJO_P;
				}
				if (tame_before > tame_after)
				{
					if (tame_before >= 4)
					{
						target.tame_chg_status = TAME_CHG_STATUS.DOWN_SUPER;
					}
					else
					{
						target.tame_chg_status = TAME_CHG_STATUS.DOWN;
					}
				}
				CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
				make_mes_inf.Initialize();
				make_mes_inf.action_chara = chara;
				make_mes_inf.visobj = visobj;
				make_mes_inf.unique_id = visobj.unique_id;
				make_mes_inf.team_id[0] = -1;
				make_mes_inf.team_id[1] = -1;
				dq_battle.BtlMess.make_tension_down(ref make_mes_inf, 0);
			}
			// Called for every living, non-standby character with the status saved before the
			// check, whether or not tension changed.
			chara.AdjustStatusAll(old_status, false, false, false);
		}

		// 味方の装備品によるHP回復
		GROUP_ABSID hp_side = GROUP_ABSID.PLAYER;
		// The side count is used as the command's target capacity.
		int hp_side_num = dq_battle.btlChrMan.ChooseSide(hp_side, null, 32);
		if (hp_side_num > 0)
		{
			VIS_COMMAND_OBJ visobj = null;
			dq_battle.monsterAI.rewindActionCharaQueue(hp_side);
			while ((chara = dq_battle.monsterAI.nextActionCharaQueue(hp_side)) != null)
			{
				if (chara.GetHp() <= 0) { continue; }
				if (chara.IsStandby()) { continue; }

				int hp_before = chara.GetHp();
				_chk_roundend_auto_recover_hp1(chara, unique_id);
				int hp_after = chara.GetHp();
				if (hp_before < hp_after)
				{
					int heal = hp_after - hp_before;
					// All healed characters share one RECOVER_HP command, with the first healed
					// character as its actor. Each target still gets its own message.
					if (visobj == null)
					{
						unique_id = ++CreateVisInfo.msg_unique_id;
						visobj = DQActionTable.SearchSpaceVISCOMMAND(hp_side_num, 0);
						DQActionTable.InitVISCOMMAND(visobj, null, chara, unique_id);
						visobj.action_tagid = ACTION_LIST_E.RECOVER_HP;
						visobj.action_tagid_org = visobj.action_tagid;
						visobj.need_personal_msg = true;
					}
					BTL_ACTION_TARGETINFO target = DQActionTable.GetVISCOMMANDNextTarget(visobj, chara);
					target.msg_info.default_effect = ACTION_EFFECT_E.KAIFUKU;
					target.result_point = hp_before;
					target.add_point = heal;
					target.reaction = BTL_DMG_REACT.HEAL;
					target.is_effective = true;
					target.msg_info.is_success = true;
					CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
					make_mes_inf.Initialize();
					make_mes_inf.action_chara = chara;
					make_mes_inf.visobj = visobj;
					make_mes_inf.unique_id = visobj.unique_id;
					make_mes_inf.team_id[0] = -1;
					make_mes_inf.team_id[1] = -1;
					dq_battle.BtlMess.make_self_recover_hp(ref make_mes_inf, target);
				}
			}
		}

		// 味方のMP回復
		GROUP_ABSID mp_side = GROUP_ABSID.PLAYER;
		int mp_side_num = dq_battle.btlChrMan.ChooseSide(mp_side, null, 32);
		if (mp_side_num > 0)
		{
			VIS_COMMAND_OBJ visobj = null;
			dq_battle.monsterAI.rewindActionCharaQueue(mp_side);
			while ((chara = dq_battle.monsterAI.nextActionCharaQueue(mp_side)) != null)
			{
				if (chara.GetHp() <= 0) { continue; }
				if (chara.IsStandby()) { continue; }

				int mp_before = chara.GetMp();
				_chk_roundend_auto_recover_mp(chara, unique_id);
				int mp_after = chara.GetMp();
				if (mp_before < mp_after)
				{
					int heal = mp_after - mp_before;
					if (visobj == null)
					{
						unique_id = ++CreateVisInfo.msg_unique_id;
						visobj = DQActionTable.SearchSpaceVISCOMMAND(mp_side_num, 0);
						DQActionTable.InitVISCOMMAND(visobj, null, chara, unique_id);
						visobj.action_tagid = ACTION_LIST_E.RECOVER_MP;
						visobj.action_tagid_org = visobj.action_tagid;
						visobj.need_personal_msg = true;
					}
					BTL_ACTION_TARGETINFO target = DQActionTable.GetVISCOMMANDNextTarget(visobj, chara);
					target.msg_info.default_effect = ACTION_EFFECT_E.MP_ADD;
					target.result_point = mp_before;
					target.add_point = heal;
					target.reaction = BTL_DMG_REACT.MP_HEAL;
					target.is_effective = true;
					target.msg_info.is_success = true;
					CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
					make_mes_inf.Initialize();
					make_mes_inf.action_chara = chara;
					make_mes_inf.visobj = visobj;
					make_mes_inf.unique_id = visobj.unique_id;
					make_mes_inf.team_id[0] = -1;
					make_mes_inf.team_id[1] = -1;
					dq_battle.BtlMess.make_self_recover_mp(ref make_mes_inf, target);
				}
			}
		}

		// モンスターのHP自然回復
		GROUP_ABSID monster_hp_side = GROUP_ABSID.MONSTER;
		dq_battle.monsterAI.rewindActionCharaQueue(monster_hp_side);
		while ((chara = dq_battle.monsterAI.nextActionCharaQueue(monster_hp_side)) != null)
		{
			if (chara.GetHp() <= 0) { continue; }
			if (chara.IsStandby()) { continue; }
			// Monster HP regeneration changes HP with no command or message.
			_chk_roundend_auto_recover_hp2(chara, unique_id);
		}

		// モンスターのMP回復
		GROUP_ABSID monster_mp_side = GROUP_ABSID.MONSTER;
		int monster_mp_num = dq_battle.btlChrMan.ChooseSide(monster_mp_side, null, 32);
		if (monster_mp_num > 0)
		{
			VIS_COMMAND_OBJ visobj = null;
			dq_battle.monsterAI.rewindActionCharaQueue(monster_mp_side);
			while ((chara = dq_battle.monsterAI.nextActionCharaQueue(monster_mp_side)) != null)
			{
				if (chara.GetHp() <= 0) { continue; }
				if (chara.IsStandby()) { continue; }

				int mp_before = chara.GetMp();
				_chk_roundend_auto_recover_mp(chara, unique_id);
				int mp_after = chara.GetMp();
				if (mp_before < mp_after)
				{
					int heal = mp_after - mp_before;
					if (visobj == null)
					{
						unique_id = ++CreateVisInfo.msg_unique_id;
						visobj = DQActionTable.SearchSpaceVISCOMMAND(monster_mp_num, 0);
						DQActionTable.InitVISCOMMAND(visobj, null, chara, unique_id);
						visobj.action_tagid = ACTION_LIST_E.RECOVER_MP;
						visobj.action_tagid_org = visobj.action_tagid;
						visobj.need_personal_msg = true;
					}
					BTL_ACTION_TARGETINFO target = DQActionTable.GetVISCOMMANDNextTarget(visobj, chara);
					target.msg_info.default_effect = ACTION_EFFECT_E.MP_ADD;
					target.result_point = mp_before;
					target.add_point = heal;
					target.reaction = BTL_DMG_REACT.MP_HEAL;
					target.is_effective = true;
					target.msg_info.is_success = true;
					CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
					make_mes_inf.Initialize();
					make_mes_inf.action_chara = chara;
					make_mes_inf.visobj = visobj;
					make_mes_inf.unique_id = visobj.unique_id;
					make_mes_inf.team_id[0] = -1;
					make_mes_inf.team_id[1] = -1;
					dq_battle.BtlMess.make_self_recover_mp(ref make_mes_inf, target);
				}
			}
		}

		// 猛毒ダメージ（モンスター側、味方側の順）
		for (int pass = 1; pass <= 2; pass++)
		{
			// Pass 1 damages monsters and pass 2 players. The command's actor is the first
			// character of the other side, or null when that side is empty.
			GROUP_ABSID damage_side = GROUP_ABSID.MONSTER;
			GROUP_ABSID other_side = GROUP_ABSID.PLAYER;
			if (pass == 2)
			{
				damage_side = GROUP_ABSID.PLAYER;
				other_side = GROUP_ABSID.MONSTER;
			}
			int damage_side_num = dq_battle.btlChrMan.ChooseSide(damage_side, null, 32);
			if (damage_side_num > 0)
			{
				BTL_CHARA_INFO opponent = null;
				BTL_CHARA_INFO[] other_info = new BTL_CHARA_INFO[1];
				int other_num = dq_battle.btlChrMan.ChooseSide(other_side, other_info, 1);
				if (other_num >= 1)
				{
					opponent = other_info[0];
				}
				VIS_COMMAND_OBJ visobj = null;
				dq_battle.monsterAI.rewindActionCharaQueue(damage_side);
				while ((chara = dq_battle.monsterAI.nextActionCharaQueue(damage_side)) != null)
				{
					if (chara.GetHp() <= 0) { continue; }
					if (chara.IsStandby()) { continue; }

					int hp_before = chara.GetHp();
					_chk_roundend_auto_damage(chara, unique_id);
					int hp_after = chara.GetHp();
					if (hp_before > hp_after)
					{
						int damage = hp_before - hp_after;
						ACTION_LIST_E damage_action = ACTION_LIST_E.POISON_HIGH_DAMAGE;
						BTL_DMG_REACT reaction = BTL_DMG_REACT.DMG;
						// Slot 21 of stat_chg_by is credited with a poison kill. Without one, the
						// victim is credited.
						BTL_CHARA_INFO poisoner = chara.ai_params.stat_chg_by[21];
						if (poisoner == null)
						{
							poisoner = chara;
						}
						// Poison deaths are processed here: Die and BtlResult.Add for the credited
						// character.
						if (hp_after <= 0)
						{
							reaction = BTL_DMG_REACT.DEAD;
							chara.Die(damage_action, poisoner, false);
							dq_battle.BtlResult.Add(chara, damage_action, poisoner);
						}
						if (visobj == null)
						{
							unique_id = ++CreateVisInfo.msg_unique_id;
							visobj = DQActionTable.SearchSpaceVISCOMMAND(damage_side_num, 0);
							DQActionTable.InitVISCOMMAND(visobj, null, opponent, unique_id);
							visobj.action_tagid = damage_action;
							visobj.action_tagid_org = damage_action;
						}
						BTL_ACTION_TARGETINFO target = DQActionTable.GetVISCOMMANDNextTarget(visobj, chara);
						target.msg_info.default_effect = ACTION_EFFECT_E.DAMAGE;
						target.result_point = hp_before;
						target.add_point = damage;
						target.reaction = reaction;
						target.is_effective = true;
						target.msg_info.is_success = true;
					}
				}
				// One message covers the whole side's poison damage, with no acting character.
				if (visobj != null)
				{
					CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
					make_mes_inf.Initialize();
					make_mes_inf.action_chara = null;
					make_mes_inf.visobj = visobj;
					make_mes_inf.unique_id = visobj.unique_id;
					make_mes_inf.team_id[0] = -1;
					make_mes_inf.team_id[1] = -1;
					make_mes_inf.for_selfreaction = false;
					make_mes_inf.summary_action_effect = 0;
					dq_battle.BtlMess.make_action_faction_damage(ref make_mes_inf);
				}
				// chara is null when the queue loop ends, so the ESCAPE test inside _checkZenmetsu
				// cannot fire here. A decided result stops before the player pass.
				BTL_ROUND_RESULT result = _checkZenmetsu(ai_sys, btlman, chara);
				if (result != BTL_ROUND_RESULT.NONE)
				{
					dq_battle.BtlResult.SetResultCode(result);
					break;
				}
			}
		}
		// Round data is purged after every phase.
		dq_battle.monsterAI.purge_round_info();
	}

	// 行動直後に割り込むイベントの判定
	public static bool _chk_warikomi_shindan(int cmd_unique_id, BTL_CHARA_INFO action_chara, ref ACTION_LIST_E action_id, ref BTL_CHARA_INFO reaction_chara)
	{
		// Checks for events that interrupt right after an action, returning true and filling
		// action_id and reaction_chara when one fires. For JIGO_FLUSH while scenario chapter 11 is
		// below 2, the first living party member (scenes 0–3) holding item 351 and using
		// MAGIC_MIRROR has it replaced by 352, and chapter 11 and shop flag 11 move to 2. For
		// SINCHOU_TSUE by an actor that can act, a prayer is counted, and a completed count
		// summons the next sage.
		if (action_chara == null)
		{
			return false;
		}
		bool result = false;
		bool is_event_battle = dq_ctrl_ext.IsRunEventBattle();
		EV_BTL event_group = dq_ctrl_ext.GetEventBattleMonsterGroupID();
		reaction_chara = null;
		CScenario scenario = dq_main.SaveData.Scenario;

		if (action_chara.ai_params.action_id == ACTION_LIST_E.JIGO_FLUSH)
		{
			if (scenario.GetChapter(11) < 2)
			{
				for (int i = 0; i < 4; i++)
				{
					BTL_CHARA_INFO member = dq_battle.btlChrMan.GetCharaInfoPtrScene(i);
					if (member == null) { continue; }
					if (member.GetHp() < 1) { continue; }
					if (member.sts_param.use_item_no == 351 && member.ai_params.action_id == ACTION_LIST_E.MAGIC_MIRROR)
					{
						action_id = ACTION_LIST_E.GET_MIRROR_OF_SUN;
						reaction_chara = member;
						// The item is deleted before its replacement is given, so the slot used by
						// 351 is free for 352.
						dq_main.SaveData.UserData.DeleteItemOrder(i, member.sts_param.use_item_pos, 1, true);
						dq_main.SaveData.UserData.GetItem(i, 352, 1);
						member.sts_param.use_item_no = 352;
						scenario.SetChapter(11, 2);
						ScriptFunc.GetPartyTalkMesMan().SetOutlineFlag(false);
						CFlagShop.SetFlagSet(11, 2);
						CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
						make_mes_inf.Initialize();
						make_mes_inf.action_chara = member;
						make_mes_inf.visobj = null;
						make_mes_inf.unique_id = cmd_unique_id;
						dq_battle.BtlMess.make_kairyu_event(ref make_mes_inf);
						result = true;
						break;
					}
				}
			}
		}
		else if (action_chara.ai_params.action_id == ACTION_LIST_E.SINCHOU_TSUE && action_chara.CanAction(false, true))
		{
			dq_battle_cond.btlConditionMan.IncrementInoriNum();
			if (dq_battle_cond.btlConditionMan.IsCompleteInoriNum())
			{
				result = true;
				int kenja_num = dq_battle_cond.btlConditionMan.IncrementKenjaNum();
				// The sage count picks KENJA_YOBI_1..7. Any other count leaves action_id as the
				// caller passed it.
				switch (kenja_num)
				{
				case 1:
					action_id = ACTION_LIST_E.KENJA_YOBI_1;
					break;
				case 2:
					action_id = ACTION_LIST_E.KENJA_YOBI_2;
					break;
				case 3:
					action_id = ACTION_LIST_E.KENJA_YOBI_3;
					break;
				case 4:
					action_id = ACTION_LIST_E.KENJA_YOBI_4;
					break;
				case 5:
					action_id = ACTION_LIST_E.KENJA_YOBI_5;
					break;
				case 6:
					action_id = ACTION_LIST_E.KENJA_YOBI_6;
					break;
				case 7:
					action_id = ACTION_LIST_E.KENJA_YOBI_7;
					break;
				}
				// The reaction character comes from getTopChara, with the flags loosened step by
				// step until someone is found.
				reaction_chara = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, true, true, false, -1);
				if (reaction_chara == null)
				{
					reaction_chara = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, true, false, false, -1);
				}
				if (reaction_chara == null)
				{
					reaction_chara = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, false, false, false, -1);
				}
				CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
				make_mes_inf.Initialize();
				make_mes_inf.action_chara = null;
				make_mes_inf.visobj = null;
				make_mes_inf.unique_id = cmd_unique_id;
				dq_battle.BtlMess.make_rapuson_event_kenja_success(ref make_mes_inf);
				// Once every sage is summoned the battle result becomes COMPLETE, which stops the
				// order loop.
				if (dq_battle_cond.btlConditionMan.IsCompleteKenjaNum())
				{
					dq_battle.BtlResult.SetResultCode(BTL_ROUND_RESULT.COMPLETE);
				}
			}
		}
		return result;
	}

	// ラウンド終了時に割り込むイベントの判定
	public static bool _chk_warikomi_shindan_roundend(int cmd_unique_id, BTL_CHARA_INFO action_chara, ref ACTION_LIST_E action_id, ref BTL_CHARA_INFO reaction_chara)
	{
		// Fires only in event battle EV_BTL_BOSS_RAPUSON_01 when at least one prayer was counted
		// but the count is not complete. It makes the failure message and returns KENJA_YOBI_FAIL.
		// action_chara is only checked for null.
		if (action_chara == null)
		{
			return false;
		}
		reaction_chara = null;
		bool result = false;
		bool is_event_battle = dq_ctrl_ext.IsRunEventBattle();
		EV_BTL event_group = dq_ctrl_ext.GetEventBattleMonsterGroupID();
		CScenario scenario = dq_main.SaveData.Scenario;
		if (is_event_battle && event_group == EV_BTL.EV_BTL_BOSS_RAPUSON_01 && dq_battle_cond.btlConditionMan.GetInoriNum() >= 1 && !dq_battle_cond.btlConditionMan.IsCompleteInoriNum())
		{
			result = true;
			CBtlMessage.BTL_MESMAKE_ARGINFO make_mes_inf = new CBtlMessage.BTL_MESMAKE_ARGINFO();
			make_mes_inf.Initialize();
			make_mes_inf.action_chara = null;
			make_mes_inf.visobj = null;
			make_mes_inf.unique_id = cmd_unique_id;
			dq_battle.BtlMess.make_rapuson_event_kenja_fail(ref make_mes_inf);
			action_id = ACTION_LIST_E.KENJA_YOBI_FAIL;
			reaction_chara = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, true, true, false, -1);
			if (reaction_chara == null)
			{
				reaction_chara = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, true, false, false, -1);
			}
			if (reaction_chara == null)
			{
				reaction_chara = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, false, false, false, -1);
			}
		}
		return result;
	}

	public static void _chk_basemotion_1(CBattleCharaMan btlman)
	{
		// Characters with a negative scene id are skipped.
		foreach (BTL_CHARA_INFO chara in btlman.GetCharaInfoPtr())
		{
			if (chara.scene_id < 0) { continue; }
			chara.SetNowBaseMotType(check_base_motion_type(chara));
		}
	}

	// 防御中のキャラのモーションとリアクションを防御用に差し替える
	public static void _chk_basemotion_2(CBattleCharaMan btlman)
	{
		// For each defending character, sets the DEFENCE motion (DEFENCE_NON for a player-side
		// unit without a shield) and rewrites every command target on that scene. react_mot 1 or 2
		// becomes the defence motion. For player-side targets, NODMG/NODMG2 move 2 places forward
		// in BTL_DMG_REACT, or 4 without a shield, so this relies on the enum order after those
		// two values.
		foreach (BTL_CHARA_INFO chara in btlman.GetCharaInfoPtr())
		{
			if (chara.scene_id < 0) { continue; }
			if (btl_chrinfo.is_defence_now(chara))
			{
				BTLBASE_MOT_TYPE mot = BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE;
				if (chara.IsSide() == GROUP_ABSID.PLAYER && !chara.IsEquipShield())
				{
					mot = BTLBASE_MOT_TYPE.BTLBASE_MOT_DEFENCE_NON;
				}
				chara.SetNowBaseMotType(mot);

				VIS_COMMAND_OBJ visobj = null;
				DQActionTable.Rewind();
				while ((visobj = DQActionTable.GetVISInfo()) != null)
				{
					foreach (BTL_ACTION_TARGETINFO target in visobj.target_info)
					{
						if (target.target_scene_id != chara.scene_id) { continue; }
						if (target.react_mot == 1 || target.react_mot == 2)
						{
							target.react_mot = (sbyte)mot;
						}
						if (target.p_chara_info != null && target.p_chara_info.IsSide() == GROUP_ABSID.PLAYER)
						{
							if (target.reaction == BTL_DMG_REACT.NODMG || target.reaction == BTL_DMG_REACT.NODMG2)
							{
								target.reaction += 2;
								if (!target.p_chara_info.IsEquipShield())
								{
									target.reaction += 2;
								}
							}
						}
					}
				}
				// The table is rewound after each scan, so the next reader starts at the first
				// command.
				DQActionTable.Rewind();
			}
		}
	}

	// 行動前のHPと状態を保存しておく
	public static void _prepare_for_start_action()
	{
		// Copies both hp values, the status flags and both substatus words into the br_ fields for
		// every action character. The cursor is rewound before and after, so callers start fresh.
		BTL_CHARA_INFO chara = null;
		dq_battle.monsterAI.rewindActionChara();
		while ((chara = dq_battle.monsterAI.nextActionChara()) != null)
		{
			chara.sts_param.br_hp[0] = chara.sts_param.hp[0];
			chara.sts_param.br_hp[1] = chara.sts_param.hp[1];
			chara.ai_params.br_status_flag = chara.ai_params.status_flag;
			for (int s = 0; s < 2; s++)
			{
				chara.ai_params.br_substatus[s] = chara.ai_params.substatus[s];
			}
		}
		dq_battle.monsterAI.rewindActionChara();
	}

	// 戦闘終了時の結果処理
	public static void _battle_finish_result(CBattleCharaMan btlman, BTL_ROUND_RESULT btl_result)
	{
		// Settles a decided battle. CalcResult runs first, then BTL_RESULTINFO is filled. Outside
		// battle load, party scenes 0–3 add their tension, criticals and deaths to the battle
		// record. The per-result branches then make messages and change money. A LOSE in BTL heals
		// the party and halves the money unless the event battle switches that off. Example: 101
		// gold minus 101>>1 leaves 51.
		CUserData ud = dq_main.SaveData.UserData;
		CSaveBattleData BattleData = dq_main.SaveData.BattleData;
		BTL_RESULTINFO result_info = new BTL_RESULTINFO();
		dq_battle.BtlResult.CalcResult(btl_result);
		result_info.result = (int)btl_result;
		result_info.dead_num = 0;
		result_info.first_attack = dq_battle.first_attack;
		result_info.kaishin_num = 0;
		result_info.end_inf = dq_battle.BtlResult.GetResult();

		bool in_battle_load = false;
		if (dq_battle_cond.btlConditionMan.IsInBattleLoad())
		{
			in_battle_load = true;
		}
		if (result_info.end_inf.is_acted_genki)
		{
			// A result that used the genki action lowers the genki count by one.
			BattleUtility.AddGenkiCount(-1);
		}
		if (!in_battle_load)
		{
			for (int i = 0; i < 4; i++)
			{
				BTL_CHARA_INFO member = btlman.GetCharaInfoPtrScene(i);
				if (member == null) { continue; }
				BattleData.AddTensionMother(member.GetTameLevel());
				BattleData.AddTensionSuka(member.GetTameLevel());
				result_info.kaishin_num += member.kaishin_count;
				if (member.GetHp() < 1)
				{
					result_info.dead_num++;
				}
			}
			BattleData.AddBattleResult(result_info);
		}

		switch (btl_result)
		{
		case BTL_ROUND_RESULT.LOSE:
			if (DQCharaActionMode == ACT_PLAY_MODE.BTL)
			{
				if (!battle_cmd.DQCmdBattleMan.IsNowTeamCalled())
				{
					dq_battle.BtlMess.MakeMsgLose();
				}
				EV_BTL_INFO_SET ev_info = dq_ctrl_ext.GetRunEventBtlInfo();
				if (!(dq_ctrl_ext.IsRunEventBattle() && ev_info.btl_lose_off != 0))
				{
					// 全回復して所持金が半分になる
					user_param.HealPartyAllParamAll(7);
					ud.Money -= ud.Money >> 1;
				}
				dq_battle.UpdateSpecialBattleRecordForLose();
			}
			else if (DQCharaActionMode == ACT_PLAY_MODE.KAKUTOJYO)
			{
				if (!dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
				{
					dq_battle.BtlMess.MakeMsgLose_BattleLoad();
				}
				else
				{
					dq_battle.BtlMess.MakeMsgLose_BattleLoad_InMyParty();
				}
			}
			dq_battle.BtlMess.MakeMsgGengki(dq_battle.BtlResult, true, null);
			break;
		case BTL_ROUND_RESULT.ESCAPE:
			if (DQCharaActionMode == ACT_PLAY_MODE.BTL)
			{
				dq_battle.BtlMess.MakeMsgEscape();
				dq_battle.UpdateSpecialBattleRecordForLose();
			}
			else if (DQCharaActionMode == ACT_PLAY_MODE.KAKUTOJYO)
			{
				if (!dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
				{
					dq_battle.BtlMess.MakeMsgLose_BattleLoad();
				}
				else
				{
					dq_battle.BtlMess.MakeMsgLose_BattleLoad_InMyParty();
				}
			}
			StateFlowBaseTemplate<AfterBattle, AfterBattleStatus>.Get().SetEscapePlayer(true);
			dq_battle.BtlMess.MakeMsgGengki(dq_battle.BtlResult, false, null);
			break;
		case BTL_ROUND_RESULT.WIN:
			if (DQCharaActionMode == ACT_PLAY_MODE.BTL)
			{
				// The party parameters are updated again before the victory message and gold.
				dq_battle.UpdateBtlPartyParam(dq_main.SaveData, btlman, 1);
				dq_battle.BtlMess.MakeMsgVictory(dq_battle.BtlResult);
				ud.Money += result_info.end_inf.gold;
				dq_battle.UpdateSpecialBattleRecordForWin();
			}
			else if (DQCharaActionMode == ACT_PLAY_MODE.KAKUTOJYO)
			{
				// A battle-load win that includes a combining monster on the player side restores
				// up to three players (hp[1] 9999, mp[1] 255, status cleared) before their state
				// is pushed.
				if (!dq_battle_cond.btlConditionMan.BattleLoadInMyParty() && !dq_battle_cond.btlConditionMan.BattleLoadIsFinalBattle())
				{
					BTL_CHARA_INFO[] players = new BTL_CHARA_INFO[3];
					int player_num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, players, 3, true, true, false, -1, false);
					bool gattai = false;
					for (int i = 0; i < player_num; i++)
					{
						MONSTER_E monster = (MONSTER_E)players[i].unit_id;
						if (monster == MONSTER_E.MONSTER_ULTRA_SLIME || monster == MONSTER_E.MONSTER_GREAT_DORAKIE || monster == MONSTER_E.MONSTER_IKARI_MAJIN)
						{
							gattai = true;
							break;
						}
					}
					// 合体モンスターがいれば全回復させる
					if (gattai)
					{
						for (int i = 0; i < player_num; i++)
						{
							BTL_CHARA_INFO player = players[i];
							player.sts_param.hp[1] = 9999;
							player.sts_param.mp[1] = 255;
							player.ai_params.status_flag = 0;
						}
					}
					dq_battle_cond.btlConditionMan.PushPlayerSideStatus();
				}
				if (!dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
				{
					dq_battle.BtlMess.MakeMsgVictory_BattleLoad();
				}
				else
				{
					dq_battle.BtlMess.MakeMsgVictory_BattleLoad_InMyParty();
				}
			}
			dq_battle.BtlMess.MakeMsgGengki(dq_battle.BtlResult, false, null);
			break;
		case BTL_ROUND_RESULT.HIKIWAKE:
			if (DQCharaActionMode == ACT_PLAY_MODE.KAKUTOJYO)
			{
				dq_battle.BtlMess.MakeMsgHikiwake_BattleLoad();
			}
			break;
		// COMPLETE pays gold and records like a win in BTL, but makes no victory message.
		case BTL_ROUND_RESULT.COMPLETE:
			if (DQCharaActionMode == ACT_PLAY_MODE.BTL)
			{
				dq_battle.UpdateBtlPartyParam(dq_main.SaveData, btlman, 1);
				ud.Money += result_info.end_inf.gold;
				dq_battle.UpdateSpecialBattleRecordForWin();
			}
			break;
		default:
			break;
		}
	}

	public static void set_auto_ai_param(ACTION_LIST_E action_id, ref BTL_CHARA_INFO btl_info)
	{
		// Gives the character one use of the action with its default targets. btl_info itself is
		// not reassigned.
		BTL_AI_PARAM ai_param = btl_info.ai_params;
		ai_param.action_id = action_id;
		ai_param.p_action_data = dq_battle.monsterAI.getActionDataPtr(action_id);
		btl_chrinfo.set_action_default_info(ai_param, ai_param.p_action_data);
		ai_param.action_count = 0;
		ai_param.action_count_max = 1;
		ai_param.action_deny_metamorphose = false;
	}

	public static bool check_FULL_HEAL_INFO_SUB(FULL_HEAL_INFO_SUB s1, FULL_HEAL_INFO_SUB s2)
	{
		// Comparator for the exchange sort in get_heal_action_id: true means s2 should come before
		// s1. Entries with b == 0 sink to the end, a higher b comes first, and an equal b puts the
		// larger a first. Example: s1{b=1,a=30} and s2{b=1,a=50} give true, so they swap.
		if (s1.b == 0 && s2.b == 0)
		{
			return false;
		}

		if (s2.b == 0)
		{
			return false;
		}

		if (s1.b == 0 && s2.b > 0)
		{
			return true;
		}
		
		if (s1.b > s2.b)
		{
			return true;
		}

		if (s1.b == s2.b && s1.a < s2.a)
		{
			return true;
		}
		return false;
	}

	public static void swap_FULL_HEAL_INFO(FULL_HEAL_INFO src, FULL_HEAL_INFO des)
	{
		// Contents are swapped through copies, so each array slot keeps its own object.
		FULL_HEAL_INFO temp = new FULL_HEAL_INFO(src);
		des.CopyTo(src);
		temp.CopyTo(des);
		return;
	}

	public static BTL_CHARA_INFO get_actioner_party(CBattleCharaMan btlman, int party_id)
	{
		// Returns the first enabled, living, player-side character whose group_list_id matches, or
		// null.
		foreach (BTL_CHARA_INFO inf in btlman.GetCharaInfoPtr())
		{
			if (inf.IsEnable() != true) { continue; }
			if (inf.IsSide() != GROUP_ABSID.PLAYER) { continue; }
			if (inf.GetHp() < 1) { continue; }
			if (inf.group_list_id == party_id)
			{
				return inf;
			}
		}
		return null;
	}

	/// <summary>
	/// For one caster, estimates the MP needed to heal every listed target with each usable heal
	/// spell and keeps the cheapest plan. Casts per target are ceil(missing / average heal), or 1
	/// for BEHOMA and BEHOMAZUN. Single-target spells cost total casts × MP, group spells cost the
	/// largest cast count × MP. Returns how many spells were evaluated, or 0 with heal_info
	/// untouched.
	/// </summary>
	public static int get_heal_action_id(BTL_CHARA_INFO player, BTL_CHARA_INFO[] target, ref FULL_HEAL_INFO heal_info)
	{
		ACTION_DATA pActionData = null;
		ACTION_DAMAGE pDamageData = null;
		// A fresh table on each call, with one slot per spell in the list.
		FULL_HEAL_INFO[] fhi_tbl = mg_memory.NEW_TABLE<FULL_HEAL_INFO>(null, action_tbl_for_get_heal_action_id.Length);
		int fhi_num = 0;

		FULL_HEAL_INFO best = null;
		int minpoint = 0;

		for (int i = 0; i < action_tbl_for_get_heal_action_id.Length; i++)
		{
			ACTION_LIST_E act = action_tbl_for_get_heal_action_id[i];
			if(EnableUseAction(player.scene_id, ACTION_RADIUS.FIELD, act, ACTION_TYPE.SPELL) != true) {
				continue;
			}

			pActionData = dq_battle.monsterAI.getActionDataPtr(act);
			if(pActionData == null) { continue; }

			pDamageData = dq_battle.monsterAI.getDamageDataPtr(pActionData.damageType);
			if(pDamageData == null) { continue; }

			if(player.CheckUseActionMP(pActionData) == 0) {
				continue;
			}
			
			// The average heal is (min + max) >> 1. A spell averaging 0 is skipped, which avoids
			// dividing by it below.
			int heal_cpoint = ((pDamageData.player_min + pDamageData.player_max) >> 1);
			
			if(heal_cpoint == 0) { continue; }
			
			FULL_HEAL_INFO fh = fhi_tbl[fhi_num]; fhi_num++;
			fh.player_id = player.scene_id;
			fh.action_id = act;
			fh.p_action = pActionData;
			
			int use_mp = player.GetUseMp(pActionData.usedMP);
			fh.use_mp = use_mp;
			fh.heal_minpts = pDamageData.player_min;
			
			int _hpmax = 0;
			int max__hp = 0, tot__hp = 0;
			// target must be null-terminated. get_action_mantanPlayer passes a five-slot array
			// that holds at most four members.
			for (int j = 0;target[j] != null;j++)
			{
				if (1.0f <= target[j].CheckHpRate()) { continue; }
				int _hp = target[j].GetHp(ref _hpmax);
				FULL_HEAL_INFO_SUB sub = fh.sub_info[j];
				
				sub.target_id = target[j].group_list_id;
				sub.a = _hpmax - _hp;
				if(sub.a < 1)
				{
					BattleDebug.Log( string.Format("warning Heal!!!! {0}", sub.a) );
					sub.a = 1;
				}
				
				// Rounds up. Example: 75 missing with an average of 30 is 75/30 = 2, remainder 15,
				// so 3 casts.
				int count = sub.a / heal_cpoint;
				if (sub.a % heal_cpoint != 0)
				{
					count++;
				}
				if (count == 0)
				{
					count = 1;
				}
				if (fh.action_id == ACTION_LIST_E.BEHOMA || fh.action_id == ACTION_LIST_E.BEHOMAZUN)
				{
					count = 1;
				}
				sub.b = count;
				tot__hp += count;
				if (count > max__hp)
				{
					max__hp = count;
				}
			}
			
			int _minp = tot__hp;
			if (fh.action_id == ACTION_LIST_E.BEHOMARA || fh.action_id == ACTION_LIST_E.BEHOMAZUN)
			{
				_minp = max__hp;
			}
			else
			{
				// 回復回数の多い順に並べる
				for (int s = 0;s < 4;s++)
				{
					// Sorts the first four sub entries with check_FULL_HEAL_INFO_SUB, so
					// sub_info[0] becomes the neediest target.
					for (int k = s + 1;k < 4;k++)
					{
						if (check_FULL_HEAL_INFO_SUB(fh.sub_info[s], fh.sub_info[k]) != false)
						{
							FULL_HEAL_INFO_SUB temp = new FULL_HEAL_INFO_SUB(fh.sub_info[s]);
							fh.sub_info[k].CopyTo(fh.sub_info[s]);
							temp.CopyTo(fh.sub_info[k]);
						}
					}
				}
			}
			
			fh.total_mp = _minp * use_mp;
			
			// A strict < keeps the earlier spell in table order when costs tie.
			if (best == null || fh.total_mp < minpoint)
			{
				minpoint = fh.total_mp;
				best = fh;
			}
		}

		if (best == null)
		{
			return 0;
		}
		// 単体回復なら、足りる範囲でより消費MPの少ない呪文に切り替える
		if (best.action_id != ACTION_LIST_E.BEHOMARA && best.action_id != ACTION_LIST_E.BEHOMAZUN)
		{
			// For a single-target best, switches to the first single-target spell in table order
			// that costs no more MP and whose player_min covers sub_info[0].a. Only action_id and
			// p_action change; total_mp and use_mp keep the original spell's values.
			for (int i = 0; i < action_tbl_for_get_heal_action_id.Length; i++)
			{
				ACTION_LIST_E act = action_tbl_for_get_heal_action_id[i];
				if(EnableUseAction(player.scene_id, ACTION_RADIUS.FIELD, act, ACTION_TYPE.SPELL) == false) {
					continue;
				}
				
				pActionData = dq_battle.monsterAI.getActionDataPtr(act);
				if (pActionData == null)
				{
					continue;
				}
				if (act == ACTION_LIST_E.BEHOMARA || act == ACTION_LIST_E.BEHOMAZUN)
				{
					continue;
				}
				int use_mp = player.GetUseMp(pActionData.usedMP);
				if (best.use_mp < use_mp)
				{
					continue;
				}
				
				pDamageData = dq_battle.monsterAI.getDamageDataPtr(pActionData.damageType);
				if(pDamageData == null) { continue; }
				
				if(player.CheckUseActionMP(pActionData) == 0) {
					continue;
				}
				
				int heal_cpoint = pDamageData.player_min;
				if (best.sub_info[0].a <= heal_cpoint)
				{
					best.action_id = act;
					best.p_action = pActionData;
					break;
				}
			}
		}

		// heal_info ends up pointing at a slot of this call's local table.
		heal_info = best;
		return fhi_num;
	}

	public static BTL_CHARA_INFO get_action_mantanPlayer(CBattleCharaMan btlman)
	{
		// Chooses the single action for one MANTAN step, or returns null. A cure comes first:
		// casters are scanned from party index 3 down to 0, and if any member has a 6291456L bit
		// (the DOKU_KAIJYO mask) and the caster can cast KIARY with enough MP, that caster cures
		// the first such member. Otherwise every caster's cheapest heal plan is compared and the
		// plan with the lowest total MP is applied.
		BTL_CHARA_INFO actioner = null;
		ACTION_DATA pCureData = null;
		BTL_CHARA_INFO playerchara = null;
		int cnt = 3;

		// 毒の仲間がいればキアリーを使う
		pCureData = dq_battle.monsterAI.getActionDataPtr(ACTION_LIST_E.KIARY);
		for(cnt = 3;cnt >= 0;cnt--)
		{
			playerchara = get_actioner_party(btlman, cnt);
			if (playerchara == null) continue;

			bool enable_use = EnableUseAction(playerchara.scene_id, ACTION_RADIUS.FIELD, ACTION_LIST_E.KIARY, ACTION_TYPE.SPELL);
			
			int target_idx = -1;
			for(int i = 0;i < 4;i++)
			{
				BTL_CHARA_INFO pMemberInfo = get_actioner_party(btlman, i);
				if(pMemberInfo == null) { continue; }
				if(pMemberInfo.CheckState(6291456L))
				{
					target_idx = i;
					break;
				}
			}
			
			// The poisoned-member search does not depend on the caster, so finding none ends the
			// cure scan at once.
			if (target_idx < 0) { break; }
			if (!enable_use || (playerchara.CheckUseActionMP(pCureData) == 0)) { continue; }

			actioner = playerchara;
			BTL_AI_PARAM ai_param = actioner.ai_params;
			ai_param.action_id = ACTION_LIST_E.KIARY;
			btl_chrinfo.set_action_default_info(ai_param, pCureData);
			ai_param.action_count = 0;
			ai_param.action_count_max = 1;
			ai_param.action_deny_metamorphose = false;
			ai_param.target_group_id = GROUP_ID.HEROES;
			ai_param.target_group_list_id = target_idx;
			break;
		}

		if (actioner != null) { return actioner; }

		// This loop always runs once; each path leaves through a break.
		while (true)
		{
			// HPが減っている仲間をリストアップ
			int hc_num = 0;
			BTL_CHARA_INFO[] heal_list_chara = new BTL_CHARA_INFO[5];
			bool hc_antheal = true;
			
			for(int i = 0; i < 4;i++)
			{
				playerchara = get_actioner_party(btlman, i);
				if (playerchara == null) { continue; }
				if (playerchara.CheckHpRate() < 1.0f)
				{
					heal_list_chara[hc_num++] = playerchara;
					hc_antheal = false;
				}
			}
			// Nobody below full HP means nothing to do.
			if(hc_antheal) { break; }
			
			int hc_spellnum = 0;
			FULL_HEAL_INFO[] hc_spell = new FULL_HEAL_INFO[4];
			
			for(cnt = 3;cnt >= 0;cnt--)
			{
				playerchara = get_actioner_party(btlman, cnt);
				if (playerchara == null) { continue; }
				// Each caster with at least one usable heal spell adds a plan, so at most four.
				if (0 < get_heal_action_id(playerchara, heal_list_chara, ref hc_spell[hc_spellnum]))
				{
					hc_spellnum++;
				}
			}
			
			// 総消費MPの少ない順に並べる
			for (int i = 0; i < hc_spellnum; i++)
			{
				// Orders plans by total MP, smallest first, swapping contents.
				for (int j = i + 1; j < hc_spellnum; j++)
				{
					if (hc_spell[i].total_mp > hc_spell[j].total_mp)
					{
						swap_FULL_HEAL_INFO(hc_spell[i], hc_spell[j]);
					}
				}
			}
			
			if(0 < hc_spellnum && hc_spell[0].p_action != null)
			{
				FULL_HEAL_INFO target_fi = hc_spell[0];
				
				actioner = btlman.GetCharaInfoPtrScene(target_fi.player_id);
				BTL_AI_PARAM ai_param = actioner.ai_params;
				ai_param.action_id = target_fi.action_id;
				btl_chrinfo.set_action_default_info(ai_param, target_fi.p_action);
				ai_param.action_count = 0;
				ai_param.action_count_max = 1;
				ai_param.action_deny_metamorphose = false;
				ai_param.target_group_id = GROUP_ID.HEROES;
				ai_param.target_group_list_id = 0;
				
				// Single-target spells aim at the neediest target; group spells use list id 0.
				if (target_fi.p_action.range == TARGET_RANGE.ONE)
				{
					ai_param.target_group_list_id = target_fi.sub_info[0].target_id;
				}
			}
			break;
		}
		return actioner;
	}

	public static void AssignLvUpInfo(mgCStack stack)
	{
		// Allocates once from the given stack and initialises; later calls change nothing.
		if (LvupInfo == null)
		{
			LvupInfo = mg_memory.NEW_TABLE<LVUP_INFO>(stack, LVUP_INFONUM);
			InitLvUpInfo();
		}
	}

	public static void InitLvUpInfo()
	{
		// Rewinds the cursor and marks every entry free.
		LvupInfoCnt = 0;

		for (int i = 0; i < LVUP_INFONUM; ++i)
		{
			LvupInfo[i].unit_id = -1;
			LvupInfo[i].bonus_p = 0;
		}
	}

	/// <summary>
	/// Returns the first free entry without marking it, so two calls before it is filled return the
	/// same entry.
	/// </summary>
	public static LVUP_INFO SearchLvUpInfo()
	{
		if (LvupInfo != null)
		{
			foreach (LVUP_INFO lvup_inf in LvupInfo)
			{
				if ((lvup_inf).unit_id < 0)
				{
					return lvup_inf;
				}
			}
		}
		return null;
	}

	public static void SetLvUpInfo(ref LVUP_INFO lv)
	{
		lv = SearchLvUpInfo();
	}

	/// <summary>
	/// Reads forward from LvupInfoCnt and returns the first entry with a positive bonus_p, moving
	/// the cursor past it. If the table ends first, the last entry read is returned, so a
	/// non-positive bonus_p means none was found.
	/// </summary>
	public static LVUP_INFO PopLvUpInfo()
	{
		LVUP_INFO ret = null;

		do
		{
			ret = LvupInfo[LvupInfoCnt];
			LvupInfoCnt++;

			if (ret.bonus_p > 0)
			{
				break;
			}

		} while (ret != null && LvupInfoCnt < LVUP_INFONUM);
		return ret;
	}

	public static void InitDmgPerformance()
	{
		// Marks all 32 slots free with zero damage.
		foreach (MAXDMG_SEARCH p_search in maxdmg_info)
		{
			p_search.scene_id = -1;
			p_search.dmg_p = 0;
		}
		return;
	}

	/// <summary>
	/// Adds dmg to the slot that already holds this scene id, or otherwise to the first free slot
	/// seen. Example: hits of 50 then 30 on scene 5 leave one slot with 80.
	/// </summary>
	public static void SetDmgInfo(int scene_id, int dmg)
	{
		MAXDMG_SEARCH infmax = null;
		MAXDMG_SEARCH infpmin = null;

		foreach (MAXDMG_SEARCH search_ptr in maxdmg_info)
		{
			if (search_ptr.scene_id == scene_id)
			{
				infmax = search_ptr;
				break;
			}
			else if (search_ptr.scene_id < 0 && infpmin == null)
			{
				infpmin = search_ptr;
			}
		}

		if (infmax == null)
		{
			infmax = infpmin;
		}

		infmax.scene_id = scene_id;
		infmax.dmg_p += dmg;
		return;
	}

	/// <summary>
	/// Returns the first slot holding the largest total, because a strict &lt; keeps earlier slots
	/// on ties. With nothing recorded this is slot 0, holding scene -1 and 0 damage.
	/// </summary>
	public static MAXDMG_SEARCH ChooseDmgInfo()
	{
		MAXDMG_SEARCH pMax = maxdmg_info[0];
		for (int i = 1; i < 32; i++)
		{
			if (pMax.dmg_p < maxdmg_info[i].dmg_p)
			{
				pMax = maxdmg_info[i];
			}
		}
		return pMax;
	}

	/// <summary>
	/// Totals damage per monster from DMG, DMG2, DEAD and DEAD2 reactions across the whole table,
	/// then reports the most-damaged monster's unit id and total to CheckMaxPerformance. When the
	/// chosen scene has no character, the unit id is -1.
	/// </summary>
	public static void CheckDmgPerformance(VIS_COMMAND VisInfo, CBattleCharaMan btlman)
	{
		InitDmgPerformance();

		VIS_COMMAND_OBJ p_visobj = null;

		VisInfo.Rewind();
		while ((p_visobj = VisInfo.GetVISInfo()) != null)
		{
			for (int j = 0; j < p_visobj.target_idnum; j++)
			{
				BTL_ACTION_TARGETINFO target = p_visobj.target_info[j];

				int scene_id = target.target_scene_id;
				int add_point = target.add_point;
				BTL_CHARA_INFO inf = btlman.GetCharaInfoPtrScene(scene_id);
				if (inf != null && inf.IsSide() == GROUP_ABSID.MONSTER)
				{
					if (target.reaction == BTL_DMG_REACT.DMG || target.reaction == BTL_DMG_REACT.DMG2 || target.reaction == BTL_DMG_REACT.DEAD || target.reaction == BTL_DMG_REACT.DEAD2)
					{
						SetDmgInfo(scene_id, add_point);
					}
				}
			}
		}
		VisInfo.Rewind();

		MAXDMG_SEARCH p_search = ChooseDmgInfo();
		if (p_search != null)
		{
			BTL_CHARA_INFO pCharaInfo = btlman.GetCharaInfoPtrScene(p_search.scene_id);
			int unit_id = (pCharaInfo != null) ? pCharaInfo.unit_id : -1;

			CSaveBattleData BattleData = dq_main.SaveData.BattleData;
			if (BattleData != null)
			{
				BattleData.CheckMaxPerformance(unit_id, p_search.dmg_p, 1);
			}
		}

		return;
	}

	/// <summary>
	/// Gives an item to the party and reports where it went. Without a taker, the first top player
	/// receives it; a positive taker_unit_id picks that member. The item goes to the bag (index 4)
	/// unless in_hukuro is false and the item has a special pickup message or a taker was given.
	/// Returns false only for item_id 0 or below or when no top player exists.
	/// </summary>
	public static bool TakeItemImmediately(int item_id, ref int taker_unit_id, int target_unit_id, ref bool in_hukuro, bool save_data)
	{
		if (item_id <= 0)
		{
			return false;
		}

		CUserData ud = dq_main.SaveData.UserData;
		BTL_CHARA_INFO pActionChara = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, true, false, false, -1);
		
		if (pActionChara == null) { return false; }

		if (taker_unit_id > 0)
		{
			pActionChara = dq_battle.btlChrMan.GetPartyCharaInfoPtrByUnit(taker_unit_id);
		}

		int real_party_idx = 4;

		if (dq_mes.IsGetItemMessageSp(item_id) && !in_hukuro)
		{
			real_party_idx = pActionChara.scene_id;
		}

		if (taker_unit_id > 0 && !in_hukuro)
		{
			real_party_idx = pActionChara.scene_id;
		}

		BTL_CHARA_INFO giver_chr = pActionChara;

		if (real_party_idx != 4)
		{
			// 持ち物に空きのある仲間を探す
			BTL_CHARA_INFO takerChr = pActionChara;
			// When the current receiver is full, the next top characters are tried in order, up to
			// four attempts. A fixed taker is never replaced.
			for (int order_no = 1; order_no <= 4; order_no++)
			{
				if (ud.CheckItemSpaceNum(real_party_idx, item_id) >= 1)
				{
					ud.GetItem(real_party_idx, (short)item_id, 1);
					break;
				}
				else
				{
					// A fixed taker with no room sends the item to the bag.
					if (taker_unit_id > 0) { takerChr = null; break; }

					takerChr = dq_battle.monsterAI.getTopChara(GROUP_ABSID.PLAYER, true, false, false, order_no + 1);
					if (takerChr == null) { break; }

					real_party_idx = takerChr.scene_id;
				}
			}
			if (takerChr != null)
			{
				giver_chr = takerChr;
			}
			else
			{
				real_party_idx = 4;
			}
		}

		if (giver_chr != null)
		{
			// Tells the caller whose unit received it.
			taker_unit_id = giver_chr.unit_id;
		}

		// 誰も持てなければふくろに入れる
		if (real_party_idx == 4)
		{
			// Reached when the item was bag-bound from the start or no character took it. The
			// caller learns this through in_hukuro.
			ud.GetItem(real_party_idx, (short)item_id, 1);
			in_hukuro = true;
		}

		// Drops are counted only with a positive source unit and save_data set.
		if (target_unit_id > 0)
		{
			// ドロップ数の集計
			if (save_data)
			{
				CSaveBattleData SavedBattleData = dq_main.SaveData.BattleData;
				SavedBattleData.CountupMonstersItem(target_unit_id, item_id);
			}
		}

		return true;
	}

	public static bool TakeGoldImmediately(int gold)
	{
		// お金の集計
		dq_main.SaveData.UserData.Money += gold;
		CSaveBattleData SavedBattleData = dq_main.SaveData.BattleData;
		SavedBattleData.AddBattleMoney(gold);
		return false;
	}

	public static VIS_TECH_INFO TryTeamTechAction(BTL_CHARA_INFO chara, bool for_primary_tech = false)
	{
		// Tries to start a team technique. A null chara means the round's opening (primary)
		// attempt. Otherwise chara must be a team monster on the acting side (monster side when
		// the battle-load match includes the own party, player side otherwise) that can act and
		// has no end status or roundFlags. Other side members that can act and still have actions
		// join after chara.
		if (chara != null && IsTeamMonster(chara) == false)
		{
			return null;
		}
		if (chara != null)
		{
			if (dq_battle_cond.btlConditionMan.IsInBattleLoad() && dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
			{
				if (chara.IsSide() != GROUP_ABSID.MONSTER)
				{
					return null;
				}
			}
			else
			{
				if (chara.IsSide() != GROUP_ABSID.PLAYER)
				{
					return null;
				}
			}
		}
		if (chara != null)
		{
			if (chara.CanAction(false, false) == false)
			{
				return null;
			}
			if (chara.ai_params.end_status != BTL_END_STAT.NONE)
			{
				return null;
			}
			if (chara.ai_params.roundFlags != 0)
			{
				return null;
			}
		}
		
		BTL_CHARA_INFO[] side_info = new BTL_CHARA_INFO[3];
		int side_num = 0;
		if (dq_battle_cond.btlConditionMan.IsInBattleLoad() && dq_battle_cond.btlConditionMan.BattleLoadInMyParty())
		{
			side_num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, side_info, 3);
		}
		else
		{
			side_num = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.PLAYER, side_info, 3);
		}
		
		int act_num = 0;
		BTL_CHARA_INFO[] team_act_order = new BTL_CHARA_INFO[3];
		if (chara != null)
		{
			// The starter is placed first, so it becomes the main performer.
			team_act_order[act_num++] = chara;
		}
		for (int i = 0; i < side_num; i++)
		{
			BTL_CHARA_INFO team_m_cinfo = side_info[i];
			if (team_m_cinfo == chara)
			{
				continue;
			}
			if (team_m_cinfo.CanAction(false, false) == false)
			{
				continue;
			}
			if (team_m_cinfo.ai_params.action_count >= team_m_cinfo.ai_params.action_count_max)
			{
				continue;
			}
			team_act_order[act_num++] = team_m_cinfo;
		}
		
		int team_tech_count = dq_battle.monsterAI.GetTeamTechCount();
		
		MONSTER_TECH_DATA tech_data = mons_tech.MonsterTech.DecideTeamTechAction(team_act_order, act_num, team_tech_count);

		if (tech_data == null)
		{
			return null;
		}

		bool is_primary = false;
		// Tech id 321 is the only one accepted by the primary call, and it is refused in every
		// other call.
		if (tech_data.action_id == 321)
		{
			is_primary = true;
		}

		if (for_primary_tech)
		{
			if (!is_primary) return null;
		}
		else
		{
			if (is_primary) return null;
		}
		
		VIS_TECH_INFO retinfo = new VIS_TECH_INFO();
		retinfo.action_id = (ACTION_LIST_E)tech_data.action_id;
		retinfo.act_num = tech_data.member_num;
		retinfo.exec_num = tech_data.actor_num;
		for (int j = 0; j < retinfo.act_num; j++)
		{
			// Members are taken in join order, so act_num must not exceed the members gathered.
			retinfo.act_scene_id[j] = team_act_order[j].scene_id;
		}
		
		BTL_CHARA_INFO pMainChara = team_act_order[0];
		BTL_AI_PARAM pAiPrm = pMainChara.ai_params;
		pAiPrm.action_id = retinfo.action_id;
		pAiPrm.p_action_data = dq_battle.monsterAI.getActionDataPtr(pAiPrm.action_id);
		if (pAiPrm.p_action_data != null)
		{
			pAiPrm.p_damage_data = dq_battle.monsterAI.getDamageDataPtr(pAiPrm.p_action_data.damageType);
			pAiPrm.direction = pAiPrm.p_action_data.direction;
			pAiPrm.range = pAiPrm.p_action_data.range;

			// The main performer targets through the same automatic choice used for AI actions.
			_set_AiAutoTargetEnemy(pMainChara);
			
			for (int i = 0; i < retinfo.act_num; i++)
			{
				BTL_CHARA_INFO pActChara = team_act_order[i];
				if (pActChara == pMainChara)
				{
					// With no starter, the main performer is requeued as a fresh single action
					// with roundFlags bit 512 cleared, so MakeDQActionTable does not skip its
					// order.
					if (chara == null)
					{
						dq_battle.monsterAI.deleteActionCharacter(pActChara, true);
						dq_battle.monsterAI.insertActionCharacter(pActChara, false, false, false);
						pActChara.ai_params.action_id = retinfo.action_id;
						pActChara.ai_params.action_count = 0;
						pActChara.ai_params.action_count_max = 1;
						pActChara.ai_params.action_deny_metamorphose = false;
						pActChara.ai_params.roundFlags &= ~512u;
					}
					else
					{
						// A starter that is already acting uses up its remaining actions for the
						// round.
						pActChara.ai_params.action_count_max = pActChara.ai_params.action_count;
					}
				}
				else if (i < retinfo.exec_num)
				{
					// Each performer inside exec_num is requeued with a copy of the main
					// performer's action.
					dq_battle.monsterAI.deleteActionCharacter(pActChara, true);
					dq_battle.monsterAI.insertActionCharacter(pActChara, false, false, false);
					pActChara.CopyActionParam(pMainChara.ai_params);
					pActChara.ai_params.action_count = 0;
					pActChara.ai_params.action_count_max = 1;
					pActChara.ai_params.action_deny_metamorphose = false;
				}
				else
				{
					// Members outside exec_num are removed from the action queue and lose their
					// turn.
					dq_battle.monsterAI.deleteActionCharacter(pActChara, true);
				}
			}
		}
		// The count rises only when a technique is returned, even if its action data is missing.
		dq_battle.monsterAI.CountupTeamTechCount();
		
		return retinfo;
	}

	public static VIS_TECH_INFO TryCombinationAction(BTL_CHARA_INFO main_chara)
	{
		// PARAM_HENKA_33 and PARAM_HENKA_34 are performed by the actor's whole group (up to 8).
		// The other members are requeued with a copy of the actor's action, and act_num and
		// exec_num equal the group size. Any other action returns null.
		if (main_chara == null)
		{
			return null;
		}
		
		VIS_TECH_INFO retinfo = null;
		ACTION_LIST_E action_id = main_chara.ai_params.action_id;
		
		if (action_id == ACTION_LIST_E.PARAM_HENKA_33 || action_id == ACTION_LIST_E.PARAM_HENKA_34)
		{
			// 同じグループの全員で行う
			BTL_CHARA_INFO[] side_info = new BTL_CHARA_INFO[8];
			int side_num = dq_battle.btlChrMan.ChooseGroup(main_chara.group_id, side_info, 8);
			VIS_TECH_INFO retinfo2 = new VIS_TECH_INFO();
			retinfo2.action_id = action_id;
			retinfo2.act_num = (short)side_num;
			retinfo2.exec_num = (short)side_num;
			for (int i = 0; i < side_num; i++)
			{
				BTL_CHARA_INFO pActChara = side_info[i];
				retinfo2.act_scene_id[i] = pActChara.scene_id;
				if (pActChara == main_chara)
				{
					continue;
				}
				dq_battle.monsterAI.deleteActionCharacter(pActChara, true);
				dq_battle.monsterAI.insertActionCharacter(pActChara, false, false, false);
				pActChara.CopyActionParam(main_chara.ai_params);
				pActChara.ai_params.action_count = 0;
				pActChara.ai_params.action_count_max = 1;
				pActChara.ai_params.action_deny_metamorphose = false;
			}
			retinfo = retinfo2;
		}
		return retinfo;
	}

	// 特定のボス戦でダメージ行動を行ったかを記録する
	public static void UpdateSpecialBattleRecordForAction(BTL_CHARA_INFO chara)
	{
		// Decides whether the action counts as an attack for specific boss battles, then sets that
		// battle's save flag. Only HERO and MONSTER_EX units with a DAMAGE action qualify. Spells,
		// items and monster techniques count; ATTACK counts only with an item in equip slot 0;
		// SKILL counts unless it is in the excluded list. MONSTER_EX counts for any damage action.
		if (chara == null)
		{
			return;
		}
		if (chara.GetUnitCategory() != UNIT_CATEGORY.HERO && chara.GetUnitCategory() != UNIT_CATEGORY.MONSTER_EX)
		{
			return;
		}
		ACTION_DATA action_data = chara.ai_params.p_action_data;
		if (action_data == null)
		{
			return;
		}

		bool is_attack = false;
		if (action_data.effectType == ACTION_EFFECT_E.DAMAGE)
		{
			if (action_data.actionType == ACTION_TYPE.SPELL)
			{
				is_attack = true;
			}
			else if (action_data.actionType == ACTION_TYPE.ITEM)
			{
				is_attack = true;
			}
			else if (action_data.actionType == ACTION_TYPE.MONSTER_TECH)
			{
				is_attack = true;
			}
			else if (action_data.actionType == ACTION_TYPE.ATTACK)
			{
				// 武器を装備している場合のみ
				if (chara.sts_param.equip_item_no[0] > 0)
				{
					is_attack = true;
				}
			}
			else if (action_data.actionType == ACTION_TYPE.SKILL)
			{
				ACTION_LIST_E action_id = chara.ai_params.action_id;
				bool excluded = action_id == ACTION_LIST_E.SEKEN_DUKI || action_id == ACTION_LIST_E.SHINKUHA || action_id == ACTION_LIST_E.BAKURETSUKEN || action_id == ACTION_LIST_E.MOON_SALT || action_id == ACTION_LIST_E.MIRACLE_MOON || action_id == ACTION_LIST_E.NAGE_KISS || action_id == ACTION_LIST_E.HIP_ATTACK || action_id == ACTION_LIST_E.SEXY_BEAM || action_id == ACTION_LIST_E.PINK_TAIHOON || action_id == ACTION_LIST_E.ANGEL_EYE || action_id == ACTION_LIST_E.MIWAKU_NO_MANAZASHI || action_id == ACTION_LIST_E.OSSAN_YOBI;
				if (!excluded)
				{
					is_attack = true;
				}
			}
			if (chara.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX)
			{
				is_attack = true;
			}
		}

		EV_BTL event_group = dq_ctrl_ext.GetEventBattleMonsterGroupID();
		CDqSaveData save_data = dq_main.SaveData;
		// Each boss group sets its own short flag. Every RYUJINO group also increments flag 56, so
		// that flag counts attacks across those battles.
		if (event_group == EV_BTL.EV_BTL_BOSS_RAPUSON_02)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(39, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_1)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(36, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_2A || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_2B)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(38, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_3A || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_3B)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(44, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_4A || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_4B)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(45, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_5A || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_5B)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(46, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_6A || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_6B)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(47, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_7A || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_7B)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(48, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
		else if (event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8A || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8B || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8C || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8D || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8E || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8F || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8G || event_group == EV_BTL.EV_BTL_URABOSS_RYUJINO_8H)
		{
			if (is_attack)
			{
				save_data.SetShortFlag(49, 1);
				save_data.AddShortFlag(56, 1);
			}
		}
	}
}
