/*
 * Decides what one battle character does on its turn and writes the result into
 * pCharInfo.ai_params. Player-AI characters get a scored choice from CPlayerAI2, with a fallback
 * that depends on their AI type. Monsters go through _execMonsterAI, which runs one pattern
 * routine (a weighted table or one of several rotations) unless a debug index forces an action.
 * Each pattern routine offers action slots to _checkAction, which loads the slot's action and
 * filters it; the first slot that passes is kept, and _decideNormalAttack2 is the fallback when
 * none does. Rotation position carries over between turns in m_aActionCounter (per character) and
 * m_aGroupActionCounter (per group), and m_aGroup marks group-shared slots as used.
 */
using UnityEngine;

public partial class CMonsterAI : CppClass {

    protected void _execPlayerAI(BTL_CHARA_INFO pCharInfo)
    {
		// A character that cannot act leaves ai_params exactly as it was.
		if ( pCharInfo.CanAction(false, false) == false ) {
			return;
		}

		CPlayerAI2 pai = new CPlayerAI2 ();

        //パーソナリティデータ
        BTL_AI_PARAM ai_param = pCharInfo.ai_params;

        //AI決定用ワーク
        DQ_AI_THINK_PARAM work = new DQ_AI_THINK_PARAM();
        user_param.DQ_AI_PARAM dqaiparam = new user_param.DQ_AI_PARAM();
        // Loads the parameter set for this scene and AI type; its action_id[0] also serves as the
        // fallback below.
        user_param.GetPlayerAiActionParam(pCharInfo.scene_id, dqaiparam, (int)pCharInfo.ai_params.playerAIType, true);
        pai.SetArgs(null, m_head, dqaiparam);
       
        // CalcBestAct2 replaces the fresh work object; a negative action_id in the result means no
        // action was chosen.
        work = pai.CalcBestAct2(pCharInfo);

		// Fallback with no target: GANGAN, LIFE, BALANCE and NOSPELL take dqaiparam.action_id[0].
		// TENSION accumulates until the tame level reaches the limit. With limit 3 and level 2 it
		// gives ACCMULATE; with level 3 it gives action_id[0].
		if (work.action_id < 0) {
			work.target_group_id = global::GROUP_ID.NONE;
			work.target_group_list_id =  -1;
            switch (pCharInfo.ai_params.playerAIType)
            {
                case PLAYER_AI_TYPE.GANGAN:
                case PLAYER_AI_TYPE.LIFE:
                case PLAYER_AI_TYPE.BALANCE:
                case PLAYER_AI_TYPE.NOSPELL:
                    work.action_id = (ACTION_LIST_E)dqaiparam.action_id[0];
                    break;

                case PLAYER_AI_TYPE.TENSION:
                    work.action_id = ACTION_LIST_E.ACCMULATE;
                    if (btl_chrinfo.getTensionLimit() <= pCharInfo.GetTameLevel())
                    {
                        work.action_id = (ACTION_LIST_E)dqaiparam.action_id[0];
                    }
                    break;

                default:
                    //ここに来ない想定
                    Debug.Assert(false);
                    // Returning here skips every write below, so the character's earlier decision
                    // stays in ai_params.
                    return;
            }
		}

        ai_param.action_id = work.action_id;
        ai_param.target_group_id = work.target_group_id;
        ai_param.target_group_list_id = work.target_group_list_id;

        // Direction and range are copied only when the action table has an entry; otherwise their
        // previous values remain.
        ai_param.p_action_data = getActionDataPtr(ai_param.action_id);
        if (ai_param.p_action_data)
        {
            ai_param.direction = ai_param.p_action_data.direction;
            ai_param.range = ai_param.p_action_data.range;
        }
        // A player-AI decision always covers exactly one action this turn.
        ai_param.action_count = 0;
        ai_param.action_count_max = 1;
        ai_param.action_deny_metamorphose = false;
        // Item fields are written only when the chosen action uses an item; the user is stored as
        // unit_id minus 1000.
        if (work.use_item_id != 0)
        {
            pCharInfo.sts_param.use_item_no = (short)work.use_item_id;
            pCharInfo.sts_param.use_item_who = (short)(pCharInfo.unit_id - 1000);
            pCharInfo.sts_param.use_item_pos = (short)work.use_have_item_id;
        }

        dq_player_ai.AI_PRINTF(string.Format("行動確認：アクションID = {0}({1}) スコア = {2:F2}\n",
            ai_param.action_id, action_name.GetActionNameEx(ai_param.action_id), work.score));
    }


	protected void _execMonsterAI(BTL_CHARA_INFO pCharInfo, int action_count, bool deny_metamorphose = false)
	{
        // action_count is a 1-based index, 1 to 3, into the act_* arrays filled at the end of this
        // method; other values return with nothing written.
        if ( !pCharInfo ) {
			return;
        }

		if (action_count < 1 || action_count > 3) {
			return;
		}

		// Under THREATEN.ATTACK, the four rotation patterns are replaced by table 0, so their
		// stored counters do not advance this turn.
		PATTERN_AI pattern_ai = (PATTERN_AI)pCharInfo.ai_params.p_monster_data.pattern;
		if (pCharInfo.ai_params.threaten == THREATEN.ATTACK) {
			if (pattern_ai == PATTERN_AI.ROT_A
                || pattern_ai == PATTERN_AI.ROT_B
                || pattern_ai == PATTERN_AI.ROT_C
                || pattern_ai == PATTERN_AI.ROT_G)
            {
				pattern_ai = PATTERN_AI.TABLE_0;
            }
		}

        // -1 means no forced debug action. NPC members use their group_list_id as the index,
        // MONSTERS1 to MONSTERS4 use entries 0 to 3, and every other group keeps -1.
        int actIdx = -1;
        switch (pCharInfo.group_id)
        {
            case GROUP_ID.NPC:
                actIdx = BattleDebug.TeamMonsterActIdx[pCharInfo.group_list_id];
                break;

            case GROUP_ID.MONSTERS1:
                actIdx = BattleDebug.MonsterActIdx[0];
                break;

            case GROUP_ID.MONSTERS2:
                actIdx = BattleDebug.MonsterActIdx[1];
                break;

            case GROUP_ID.MONSTERS3:
                actIdx = BattleDebug.MonsterActIdx[2];
                break;

            case GROUP_ID.MONSTERS4:
                actIdx = BattleDebug.MonsterActIdx[3];
                break;
        }

        //デバッグ用に強制行動
        if (actIdx < 0)
        {
            //既に決定した行動はここでは変更しない
            switch (pattern_ai)
            {
                case PATTERN_AI.TABLE_1:
                    _patternTable(1, pCharInfo, deny_metamorphose); break;
                case PATTERN_AI.TABLE_2:
                    _patternTable(2, pCharInfo, deny_metamorphose); break;
                case PATTERN_AI.TABLE_3:
                    _patternTable(3, pCharInfo, deny_metamorphose); break;

                case PATTERN_AI.ROT_A:
                    _patternRotationA(pCharInfo, deny_metamorphose); break;
                case PATTERN_AI.ROT_B:
                    _patternRotationB(pCharInfo, deny_metamorphose); break;
                case PATTERN_AI.ROT_C:
                    _patternRotationC(pCharInfo, deny_metamorphose); break;

                case PATTERN_AI.ROT_G:
                    _patternRotationG(pCharInfo, deny_metamorphose); break;

                // Table 0 is also the choice for any pattern value not listed above.
                case PATTERN_AI.TABLE_0:
                default:
                    _patternTable(0, pCharInfo, deny_metamorphose); break;
            }
            dq_player_ai.AI_PRINTF(string.Format("行動決定処理：終了時 ... ActionID={0}\n", pCharInfo.ai_params.action_id));
        }
        else
        {
            //デバッグパラメータで指定したアクションIDにしたがって行動
            ACTION_LIST_E dbgActionID = (ACTION_LIST_E)pCharInfo.ai_params.p_monster_data.aAction[actIdx];
            // The forced action comes from the monster's own aAction slot actIdx; if the action
            // table has no entry for it, ai_params is not changed here.
            ACTION_DATA pActData = getActionDataPtr(dbgActionID);

            if (pActData)
            {
                pCharInfo.ai_params.action_id = dbgActionID;
                pCharInfo.ai_params.action_no = 3;
                pCharInfo.ai_params.p_action_data = pActData;
                pCharInfo.ai_params.direction = pActData.direction;
                pCharInfo.ai_params.range = pActData.range;
                //以上は一般的な内容
                
                //以下はデバッグ


                GROUP_ID targetGId = GROUP_ID.NONE;
                // The list id stays -1 for every range other than ONE, and for directions not
                // handled below.
                int targetListId = -1;

                //----------------------------------------------------
                //（かなり省略版）一般的なロジックの移植
                switch (pActData.direction)
                {
                    case TARGET_DIR.ME:
                        targetGId = pCharInfo.group_id;
                        targetListId = pCharInfo.group_list_id;
                        break;

                    case TARGET_DIR.SIDE:
                        targetGId = pCharInfo.group_id;
                        switch (pActData.range)
                        {
                            case TARGET_RANGE.ONE:
                                targetListId = pCharInfo.group_list_id;
                                break;
                        }
                        break;

                    case TARGET_DIR.ENEMY:
                        // A PT-side actor aims at MONSTERS1 and anyone else at PC1; a
                        // single-target action always takes list index 0.
                        targetGId = (pCharInfo.IsSide() == GROUP_ABSID.PT)
                            ? GROUP_ID.MONSTERS1
                            : GROUP_ID.PC1;

                        switch (pActData.range)
                        {
                            case TARGET_RANGE.ONE:
                                targetListId = 0;
                                break;
                        }
                        break;
                }
                //----------------------------------------------------

                pCharInfo.ai_params.target_group_id = targetGId;
                pCharInfo.ai_params.target_group_list_id = targetListId;
            }
        }

		// If the pattern or debug path still left a negative action, the normal attack is used.
		if ((int)pCharInfo.ai_params.action_id < 0) {
			_decideNormalAttack2(pCharInfo);
		}

		// Each action of a multi-action turn is recorded in its own slot, so later actions do not
		// overwrite earlier ones.
		pCharInfo.ai_params.act_action_id         [action_count - 1] = pCharInfo.ai_params.action_id;
		pCharInfo.ai_params.act_action_no         [action_count - 1] = pCharInfo.ai_params.action_no;
		pCharInfo.ai_params.act_direction         [action_count - 1] = pCharInfo.ai_params.direction;
		pCharInfo.ai_params.act_range             [action_count - 1] = pCharInfo.ai_params.range;
		pCharInfo.ai_params.act_target_group_id   [action_count - 1] = pCharInfo.ai_params.target_group_id;
		pCharInfo.ai_params.act_target_group_list_id[action_count - 1] = pCharInfo.ai_params.target_group_list_id;
	}


	/// <summary>
	/// Weighted pick over six slots: arand is reduced by each slot's weight until a weight reaches
	/// it. With weights 64,64,64,32,16,16 and arand 150, slot 0 leaves 86, slot 1 leaves 22, and
	/// slot 2 (64 &gt;= 22) is chosen.
	/// </summary>
	protected void _patternTable(int iTable, BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false)
	{
		BATTLE_TABLE pBattleTable = getBattleTablePtr ();

		byte[,] pActTable = (byte[,])pBattleTable.aActionPatternRate;

		// For a non-negative rand value, arand lies between 1 and 256.
		int arand = (Conversion.rand() % (0xff + 1)) + 1;


		int iAction;

		for (iAction = 0; iAction < 6; iAction++) {
			if ((pActTable[iTable, iAction]) >= arand) {
				break;
			}

			arand -= (pActTable[iTable, iAction]);
		}

		// When the weights sum to less than arand, the loop runs out and slot 5 is used.
		if (iAction >= 6) {
			iAction = 5;
		}

		// If the picked slot fails, lower slots are tried in descending order, then higher ones in
		// ascending order. For slot 3 the order is 2, 1, 0, then 4, 5.
		if (_checkAction (iAction, pCharInfo, deny_metamorphose)) {
			return;
		}

		int iAction0;
		int iAction1;


		iAction1 = iAction0 = iAction;


		while ((--iAction0) >= 0) {
			if ( _checkAction (iAction0, pCharInfo, deny_metamorphose)) {
				return;
			}
		}

		while ((++iAction1) < 6) {
			if (_checkAction (iAction1, pCharInfo, deny_metamorphose)) {
				return;
			}
		}

		_decideNormalAttack2 (pCharInfo);
	}


	protected void _patternRotationA(BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false)
	{

		// A negative list index skips the rotation and the counter, going straight to the normal
		// attack.
		int aryIdx = GetCharListIndex(pCharInfo);

		if (0 <= aryIdx)
		{
			// Slots are tried cyclically starting at the stored counter. The counter is written
			// before each check, so the next turn starts after the last slot tried. Counter 4
			// tries 4 first and leaves 5 stored if 4 succeeds.
			int iAction = m_aActionCounter [aryIdx];
			iAction %= 6;

			for (int i = 0; i < 6; i++) {
				int saveIAction = iAction++;
				iAction %= 6;
				m_aActionCounter [aryIdx] = iAction;
				if (_checkAction (saveIAction, pCharInfo, deny_metamorphose)) {
					return;
				}
			}
		}

		_decideNormalAttack2 (pCharInfo);
	}

	protected void _patternRotationB(BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false)
	{
		int aryIdx = GetCharListIndex(pCharInfo);

		if (0 <= aryIdx)
		{
			// The counter walks the pairs (0,1), (2,3), (4,5), and a random bit decides which slot
			// of a pair is tried first. For counter 1 and bit 1, slot 3 is tried, then slot 2, and
			// counter 2 is stored.
			int iAction = m_aActionCounter [aryIdx];
			iAction %= 3;

			for (int i = 0; i < 3; i++) {
				int tmp;
				int iAction0, iAction1;

				tmp = Conversion.rand() & 0x1;

				iAction0 = tmp;
				iAction1 = tmp ^ 0x1;

				tmp = iAction * 2;

				iAction0 += tmp;
				iAction1 += tmp;

				++iAction;
				iAction %= 3;

				m_aActionCounter [aryIdx] = iAction;

				if (_checkAction (iAction0, pCharInfo, deny_metamorphose)) {
					return;
				}

				if (_checkAction (iAction1, pCharInfo, deny_metamorphose)) {
					return;
				}
			}
		}

		_decideNormalAttack2 (pCharInfo);
	}

	protected void _patternRotationC(BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false)
	{
		int aryIdx = GetCharListIndex(pCharInfo);

		if (0 <= aryIdx)
		{
			// Alternates two phases. Phase 0 offers only slot 0. Phase 1 offers slots 1 to 5 from
			// a random start, wrapping around. With n = 5 and wk = 3, the order is 4, 5, 1, 2, 3.
			int iAction = m_aActionCounter [aryIdx];
			iAction %= 2;

			for (int i = 0; i < 2; i++) {
				int r_00;
				int r_05;
				int n;
				int saveAct, wk;

				switch (iAction) {
				case 0:
					r_00 = 0;
					r_05 = 0;
					break;

				default:
					r_00 = 1;
					r_05 = 5;
					break;
				}

				n = (r_05 - r_00 + 1);

				// In phase 0, n is 1, so wk is always 0 and only slot 0 is checked.
				wk = ( Conversion.rand() % n);

				saveAct = r_00;
				r_00 = wk;

				++iAction;
				iAction %= 2;

				m_aActionCounter [aryIdx] = iAction;

				for (wk = 0; wk < n; wk++) {
					int checkAction = saveAct + r_00;
					if (_checkAction (checkAction, pCharInfo, deny_metamorphose)) {
						return;
					}
					++r_00;
					r_00 %= n;
				}
			}
		}

		_decideNormalAttack2 (pCharInfo);
	}

	protected void _patternRotationG(BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false)
	{
		// Works like rotation A, but the counter is indexed by group id, so all members of a group
		// advance one shared position.
		GROUP_ID actorGroup = pCharInfo.group_id;

		int iAction = m_aGroupActionCounter[(int)actorGroup];
		iAction %= 6;

		for (int i = 0; i < 6; i++) {
			int saveIAction = iAction++;
			iAction %= 6;
			m_aGroupActionCounter [(int)actorGroup] = iAction;
			if (_checkAction (saveIAction, pCharInfo, deny_metamorphose)) {
				return;
			}
		}

		_decideNormalAttack2(pCharInfo);
	}

	protected void _decideNormalAttack2(BTL_CHARA_INFO pCharInfo)
	{
		BTL_AI_PARAM ai_param = pCharInfo.ai_params;

		// The action table needs an entry for ATTACK_2, because p_action_data is used without a
		// null check.
		ai_param.action_id = ACTION_LIST_E.ATTACK_2;

		ai_param.p_action_data = getActionDataPtr(ai_param.action_id);
		ai_param.p_damage_data = getDamageDataPtr(ai_param.p_action_data.damageType);
		ai_param.direction = ai_param.p_action_data.direction;
		ai_param.range = ai_param.p_action_data.range;

		_2ndchk_Init (pCharInfo);
		_2ndchk_nocheck();
	}




	protected bool _decideAlreadyAction(BTL_CHARA_INFO pCharInfo)
	{
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;

		// Reports true when the action was already set to running away, threatening, calling a
		// team or sending a team back.
		if (ai_params.action_id == ACTION_LIST_E.RUNAWAY_P
			|| ai_params.action_id == ACTION_LIST_E.THREATEN_P
			|| ai_params.action_id == ACTION_LIST_E.TEAM_CALL
			|| ai_params.action_id == ACTION_LIST_E.TEAM_BACK
		) {
			return true;
		}

		return false;
	}

	protected bool _decideSeireinouta(BTL_CHARA_INFO pCharInfo)
	{
		// Always returns false; pCharInfo is not read.
		return false;
	}

	protected bool _decideMitoreruAction(BTL_CHARA_INFO pCharInfo)
	{
		bool ret = false;

		// Charm applies only to monster-side characters; the checks below switch check_charm off,
		// except that the debug default status UTTORI (slp_flag) overrides the spell-defence
		// check.
		if (pCharInfo.IsSide() != GROUP_ABSID.MONSTER) {
			return ret;
		}

		bool check_charm = true;

		bool slp_flag = (BattleDebug.MonsterDefaultSTEFF == STATUS_EFF.UTTORI);

		if (m_firstAtk == FIRST_ATTACK.MONSTER || pCharInfo.ai_params.threaten == THREATEN.ATTACK) {
			check_charm = false;
		}

		if (pCharInfo.CanAction () == false ||
		    pCharInfo.ai_params.end_status != 0 ||
		    pCharInfo.ai_params.roundFlags != 0
		) {
			check_charm = false;
		}

		if ((pCharInfo.ai_params.status_flag & 0x20080196L)
			!= 0
		) {
			check_charm = false;
		}

		if (( getSpellDefence(pCharInfo,SPELL_DEFENCE.SKIPTURN) >= 3) && !slp_flag ) {
			check_charm = false;
		}

		if (check_charm) {
			ACTION_CHAR_LIST phead = m_head;
			BTL_CHARA_INFO pTarget = null;


			// The walk starts after m_head, so the head node itself is never examined.
			while (phead.nextQueue ) {
				phead = phead.nextQueue;
				BTL_CHARA_INFO pChar = phead.pCharInfo;

				if (!pChar)
					continue;

				if (pChar.group_id != GROUP_ID.PC1) {
					continue;
				}

				// Only the PC1 member with scene_id 2 is considered. The loop stops at that member
				// whether or not it qualifies, leaving pTarget null if it is down, under IsMosyasu
				// or on standby.
				if (pChar.scene_id == 2) {
					if (pChar.GetHp() <= 0)
						break;
					if (pChar.IsMosyasu() != 0)
						break;
					if (pChar.IsStandby() == true)
						break;
					pTarget = pChar;
					break;
				}
			}
			if (pTarget) {
				// The chance is rate / 256. A charm rate of 0.25 gives 64, so a draw in [0.001,
				// 256] succeeds about a quarter of the time.
				float rate = pTarget.GetMitoreruRate () * 256;
				float fRand = dq_monster_ai.AIRandF (0.001f, 256);
				bool mitoreru = false;

				if (fRand <= rate) {
					mitoreru = true;
				}

				// A charmed monster, or any monster under the UTTORI debug default, loses its
				// action: it targets itself with the NULL action and receives the MITORERU status.
				if (mitoreru || (slp_flag)) {
					BTL_AI_PARAM ai_params = pCharInfo.ai_params;
					ai_params.action_id = ACTION_LIST_E.NULL;
					ai_params.direction = TARGET_DIR.ME;
					ai_params.range = TARGET_RANGE.ONE;
					ai_params.target_group_id = pCharInfo.group_id;
					ai_params.target_group_list_id = pCharInfo.group_list_id;
					ai_params.p_action_data = getActionDataPtr(ai_params.action_id);

					statTurnOn (pCharInfo,
						ACTION_LIST_E.NULL,
						ACTION_EFFECT_E.PATH_1,
						ACTION_SUBEFFECT_E.MITORERU,
						pTarget,
						STATUS_EFFECT_TYPE.NORMAL);

					ret = true;
				}
			}
		}

		return ret;
	}

	protected bool _decideNoroiAction(BTL_CHARA_INFO pCharInfo)
	{
		bool ret = false;

		// Curse check for party members who can act this round: each of the five equipment slots
		// with skip-turn data rolls once.
		if (pCharInfo.IsSide () == GROUP_ABSID.PT &&
			pCharInfo.CanAction () == true &&
			pCharInfo.ai_params.end_status == 0 &&
			pCharInfo.ai_params.roundFlags == 0
		) {
			for (int ii = 0; ii < 5; ii++) {
				int iItemid = pCharInfo.GetEquipItemNo ((EQUIP_ITEM)ii);
				if (iItemid < 0)
					continue;

				ITEM_SKIPTURN_INFO skipInfo = new ITEM_SKIPTURN_INFO();

				bool has_skip = btlitemdata.getItemSkipturn (iItemid, skipInfo);
				if (has_skip) {
					// A rate of 0.5 gives 128, so arand values 0 to 127 succeed: 128 out of 256.
					int rate = (int)(0x100 * skipInfo.rate);

					int arand = Conversion.rand () % (0xff + 1);

					if (arand < rate) {
						int beforeState = (int)pCharInfo.GetState();

						statTurnOn (pCharInfo,
							ACTION_LIST_E.NULL,
							ACTION_EFFECT_E.PATH_1,
							(ACTION_SUBEFFECT_E)skipInfo.action_subeffect_id,
							pCharInfo,
							STATUS_EFFECT_TYPE.SELF);

						int afterState = (int)pCharInfo.GetState ();

						// Only a change in GetState counts as the curse taking hold. An unchanged
						// state lets the loop try the next equipment slot. A change ends the turn
						// with no actions (action_count_max 0).
						if (beforeState != afterState) {

							BTL_AI_PARAM ai_params = pCharInfo.ai_params;
							ai_params.action_id = ACTION_LIST_E.NULL;
							ai_params.direction = TARGET_DIR.ME;
							ai_params.range = TARGET_RANGE.ONE;
							ai_params.target_group_id = pCharInfo.group_id;
							ai_params.target_group_list_id = pCharInfo.group_list_id;
							ai_params.action_count = 0;
							ai_params.action_count_max = 0;
							ai_params.p_action_data = getActionDataPtr(ai_params.action_id);

							ret = true;
							break;
						}
					}
				}
			}
		}

		return ret;
	}

	protected bool _decideConfusedAction(BTL_CHARA_INFO pCharInfo)
	{
		// Returns false only when the confusion status bit is clear; past this point the method
		// always returns true.
		if ((dq_monster_ai._g_getCurrentStatus(pCharInfo) & 0x40000L) == 0) {
			return false;
		}


		pCharInfo.ai_params.is_confused_action = true;
		pCharInfo.sts_param.use_item_no = -1;
		pCharInfo.sts_param.use_item_who = -1;

		bool isParty = false;
		// Group id 0 and NPC count as the party side and draw from the party's confusion actions.
		if (pCharInfo.group_id == 0 || pCharInfo.group_id == GROUP_ID.NPC) {
			isParty = true;
		}

		bool use_konran_waza = false;
		int arand = Conversion.rand ();
		// On an odd rand value, the side's CONFUSE action is attempted. Its second check decides
		// whether it is kept.
		if ((arand & 0x1) == 0x1) {
			if (isParty) {
				pCharInfo.ai_params.action_id = ACTION_LIST_E.CONFUSE_P;
			} else {
				pCharInfo.ai_params.action_id = ACTION_LIST_E.CONFUSE_M;
			}

			pCharInfo.ai_params.p_action_data = getActionDataPtr(pCharInfo.ai_params.action_id);
			pCharInfo.ai_params.direction = pCharInfo.ai_params.p_action_data.direction;
			pCharInfo.ai_params.range = pCharInfo.ai_params.p_action_data.range;

			_2ndchk_Init(pCharInfo);
			if (isParty) {
				use_konran_waza = _2ndchk_konran_forP();
			} else {
				use_konran_waza = _2ndchk_konran_forM();
			}
		}


		// Reached when the coin came up even, or when the CONFUSE second check returned false. The
		// party draws from four actions and monsters from five.
		if (use_konran_waza == false) {
			arand = Conversion.rand ();
			if (isParty) {
				switch (arand % 4) {
				case 0:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_MAWARIKOMARE;
					break;

				case 1:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_WAKARANAI;
					break;

				case 2:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_KANASIBARI;
					break;

				case 3:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_UGOKANAI;
					break;
				}
			} else {
				switch (arand % 5) {
				case 0:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_WAKARANAI;
					break;

				case 1:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_KANASIBARI;
					break;

				case 2:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_UGOKANAI;
					break;

				case 3:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_NAKAMAYOBI;
					break;

				case 4:
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_NIGEDASU;
					break;
				}
			}

			pCharInfo.ai_params.p_action_data = getActionDataPtr(pCharInfo.ai_params.action_id);
			pCharInfo.ai_params.direction = pCharInfo.ai_params.p_action_data.direction;
			pCharInfo.ai_params.range = pCharInfo.ai_params.p_action_data.range;

			_2ndchk_Init(pCharInfo);
			use_konran_waza = _2ndchk_nocheck();

			if (pCharInfo.ai_params.action_id == ACTION_LIST_E.KONRAN_KANASIBARI) {
				
				// Freezing in place takes effect only while the character can still act this
				// round; otherwise the action degrades to KONRAN_WAKARANAI.
				if (pCharInfo.CanAction() == true &&
				    pCharInfo.ai_params.end_status == 0 &&
				    pCharInfo.ai_params.roundFlags == 0
				) {
					// Both fields are 0 here because of the condition above. They are restored
					// after statTurnOff and statTurnOn, so the status swap leaves them at their
					// prior values.
					BTL_END_STAT saveEndStatus = pCharInfo.ai_params.end_status;
					int saveRoundFlag = (int)pCharInfo.ai_params.roundFlags;

					statTurnOff (pCharInfo, 18);
					statTurnOn (pCharInfo, 3, pCharInfo.ai_params.action_id, pCharInfo.ai_params.stat_chg_by[18], STATUS_EFFECT_TYPE.SELF);

					pCharInfo.ai_params.end_status = saveEndStatus;
					pCharInfo.ai_params.roundFlags = (uint)saveRoundFlag;

				} else {
					pCharInfo.ai_params.action_id = ACTION_LIST_E.KONRAN_WAKARANAI;
				}
			}
		}
		return true;
	}

	protected bool _decideConcentratedAction(BTL_CHARA_INFO pCharInfo)
	{
		 
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;

		// Applies only to single-enemy actions with effect flag bit 10 set, by characters that
		// _isMonsterNPC accepts.
		if ((ai_params.p_action_data.effect_flags & ((uint)1<<10)) == 0u) {
			return false;
		}

		if (ai_params.direction != TARGET_DIR.ENEMY || ai_params.range != TARGET_RANGE.ONE) {
			return false;
		}

		if (_isMonsterNPC(pCharInfo) == false) {
			return false;
		}

		GROUP_ABSID myside = pCharInfo.IsSide();
		CONCENTRATED_ATTACK concentratedAltkAttack = (CONCENTRATED_ATTACK)ai_params.p_monster_data.concentratedAttack;

		// A mode value out of range is clamped to NOTHING and written back to the monster data.
		if(concentratedAltkAttack >= CONCENTRATED_ATTACK.MAX){
			concentratedAltkAttack = CONCENTRATED_ATTACK.NOTHING;
			ai_params.p_monster_data.concentratedAttack = (byte)CONCENTRATED_ATTACK.NOTHING;
		}

		// The remembered target is kept per side and per mode, so all actors on one side that
		// share a mode focus on the same character.
		int target_scene_id = m_ca_target_scene_id[(int)myside, (int)concentratedAltkAttack];
		int target_iddentification = m_ca_target_identification[(int)myside, (int)concentratedAltkAttack];

		if (concentratedAltkAttack != CONCENTRATED_ATTACK.NOTHING) {
			BTL_CHARA_INFO pTarget = dq_battle.btlChrMan.GetCharaInfoPtrScene(target_scene_id);

			// A matching scene_id alone is not enough: identification must match as well, HP must
			// be above 0, and state bit 0x4 must be clear.
			if(pTarget && (pTarget.identification == target_iddentification)
			   && (pTarget.GetHp() >0)
			   && ((pTarget.GetState() & 0x4L) == 0)){
				ai_params.target_group_id = pTarget.group_id;
				ai_params.target_group_list_id = pTarget.group_list_id;
				return true;
			}
		}

		_2ndchk_Init(pCharInfo);

		// NOTHING clears that memory and returns false; the other modes pick a new target through
		// their second check.
		switch (concentratedAltkAttack) {
		default:
			m_ca_target_scene_id[(int)myside, (int)concentratedAltkAttack] = -1;
			m_ca_target_identification[(int)myside, (int)concentratedAltkAttack] = -1;
			return false;

		case CONCENTRATED_ATTACK.DEAD:
			_2ndchk_life_teki_1_until_die();
			break;

		case CONCENTRATED_ATTACK.HP:
			_2ndchk_life_teki_1_HP_min();
			break;

		case CONCENTRATED_ATTACK.BOTTOM:
			_2ndchk_life_teki_1_bottom();
			break;
		}


		// The newly chosen target is looked up again. If it cannot be resolved the memory is
		// cleared, but the method still returns true.
		BTL_CHARA_INFO pReCheck = dq_battle.btlChrMan.GetCharaInfoPtrGroupList(ai_params.target_group_id, ai_params.target_group_list_id);

		if (pReCheck) {
			m_ca_target_scene_id[(int)myside, (int)concentratedAltkAttack] = pReCheck.scene_id;
			m_ca_target_identification[(int)myside, (int)concentratedAltkAttack] = pReCheck.identification;
		} else {
			m_ca_target_scene_id[(int)myside, (int)concentratedAltkAttack] = -1;
			m_ca_target_identification[(int)myside, (int)concentratedAltkAttack] = -1;
		}

		return true;
	}




	protected bool _decideThreatenAction(BTL_CHARA_INFO pCharInfo)
	{
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;

		// Only RUNAWAY produces an action: a single RUNAWAY_M with a null second check. Every
		// other threaten value returns false.
		if (ai_params.threaten == THREATEN.RUNAWAY) {
			ai_params.action_id = ACTION_LIST_E.RUNAWAY_M;
			ai_params.p_action_data = getActionDataPtr(ai_params.action_id);
			ai_params.direction = ai_params.p_action_data.direction;
			ai_params.range = ai_params.p_action_data.range;

			_2ndchk_Init(pCharInfo);
			_2ndchk_null();

			ai_params.action_count = 0;
			ai_params.action_count_max = 1;

			return true;
		} else
		if (ai_params.threaten == THREATEN.ATTACK) {
			return false;
		} else
		if (ai_params.threaten == THREATEN.SURPRISED) {
			return false;
		} else
		if (ai_params.threaten == THREATEN.NOREACTION) {
			return false;
		}

		return false;
	}

	protected bool _decideSpecialAction(BTL_CHARA_INFO pCharInfo)
	{
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;

		// Applies only to single-enemy actions with effect flag bit 14, by characters that
		// _isMonsterNPC accepts; the second check's result is returned.
		if ((ai_params.p_action_data.effect_flags & ((uint)1 << 14)) == 0u) {
			return false;
		}

		if (ai_params.direction != TARGET_DIR.ENEMY || ai_params.range != TARGET_RANGE.ONE) {
			return false;
		}

		if (_isMonsterNPC(pCharInfo) == false) {
			return false;
		}

		_2ndchk_Init(pCharInfo);

		if (pCharInfo.group_id == 0 || pCharInfo.group_id == GROUP_ID.NPC) {
			return _2ndchk_special_against_monster();
		}

		return _2ndchk_special_against_player();

	}


    //サブルーチン
    protected bool _checkAction(int iAction, BTL_CHARA_INFO pCharInfo, bool deny_metamorphose = false)
	{
        // Loads monster slot iAction into ai_params and filters it: group use, id range, action
        // table entry, first-strike limits, priority and flags, transformation, ally calling, and
        // intelligence checks. Returns true only when the slot is usable.
        if (!pCharInfo)
            return false;

		BTL_AI_PARAM ai_params = pCharInfo.ai_params;

        GROUP_ID actorGroup = pCharInfo.group_id;

        // A group-shared slot is refused once any member of the same group has used it; it is
        // marked used only on success, further below.
        if (ai_params.p_monster_data.aGroup[iAction] != 0)
        {
            if (m_aGroup[(int)actorGroup, iAction] == false)
            {
                return false;
            }
        }

		ai_params = pCharInfo.ai_params;
		// These fields are written before the filters run, so a refused slot still leaves them
		// set. Pattern routines end either with a passing slot or with _decideNormalAttack2, both
		// of which overwrite them.
		ai_params.action_id = (ACTION_LIST_E)(ai_params.p_monster_data.aAction[iAction]);
		ai_params.action_no = iAction;


		if ( (int)ai_params.action_id < 0 ) {
			return false;
		}

		// Valid ids run from 1 to 700; id 0 stands for the normal attack and is accepted without
		// further checks.
		if ((int)ai_params.action_id >= 701) {
			return false;
		}

		if (ai_params.action_id == 0) {
			_decideNormalAttack2 (pCharInfo);
			return true;
		}

		ACTION_DATA pAct = getActionDataPtr (ai_params.action_id);
		ai_params.p_action_data = pAct;
		ai_params.direction = pAct.direction;
		ai_params.range = pAct.range;


		// When monsters struck first, or under THREATEN.ATTACK, only enemy-directed actions and
		// the two ally-calling effects remain allowed.
		if (m_firstAtk == FIRST_ATTACK.MONSTER || ai_params.threaten == THREATEN.ATTACK) {

			if (pAct.direction != TARGET_DIR.ENEMY 
                && pAct.effectType != ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI 
                && pAct.effectType != ACTION_EFFECT_E.ISHU_NAKAMA_YOBI)
            {
				return false;
			}
		}

		uint effectFlags = pAct.effect_flags;
		int Priority = pAct.priority;
		if (ai_params.action_id == ACTION_LIST_E.GUARD_ATTACK) {
			effectFlags |= 0x20000000u;
		}

		// By operator precedence this reads flag OR (priority 1 to 49). GUARD_ATTACK counts as
		// flagged, so it too is refused at the third action and for GOD intelligence.
		if ((effectFlags & 0x20000000u) != 0u || 
			Priority > 0 &&
			Priority < 50) {
			if (ai_params.action_count >= 2) {
				return false;
			}
			if (ai_params.p_monster_data && ai_params.p_monster_data.intelligence == INTELLIGENCE.GOD) {	
				return false;
			}
		}

		if(deny_metamorphose && (pAct.effectType == ACTION_EFFECT_E.PARAMETER_HENKA)){
			return false;
		}


		if (pCharInfo.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX && pCharInfo.IsSide() == GROUP_ABSID.PT) {
			if (pAct.effectType == ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI || pAct.effectType == ACTION_EFFECT_E.ISHU_NAKAMA_YOBI) {
				return false;
			}
		}


		// Ally calling is also blocked while a battle load is in progress within the actor's
		// party.
		if (dq_battle_cond.btlConditionMan.IsInBattleLoad () == true && dq_battle_cond.btlConditionMan.BattleLoadInMyParty () == true) {
			if (pAct.effectType == ACTION_EFFECT_E.DOUSHU_NAKAMA_YOBI || pAct.effectType == ACTION_EFFECT_E.ISHU_NAKAMA_YOBI) {
				return false;
			}
		}
			

        // MAN and GOD run their first check; FOOL and any other intelligence skip it. Every
        // intelligence then faces SecondCheck.
        switch (ai_params.p_monster_data.intelligence) {
            case INTELLIGENCE.MAN:
                if (_1stchk_man(pCharInfo) == false)
                {
                    return false;
                }
                break;

            case INTELLIGENCE.GOD:
                if (_1stchk_god(pCharInfo) == false)
                {
                    return false;
                }
                break;

            case INTELLIGENCE.FOOL:
                break;
        }

		if (SecondCheck(pCharInfo, ai_params.p_monster_data.intelligence) == false) {
            return false;
		}

        if (ai_params.p_monster_data.aGroup[iAction] != 0)
        {
			m_aGroup[(int)actorGroup, iAction] = false;
		}

		return true;
	}



	protected void _checkTripleAction(BTL_CHARA_INFO pCharInfo)
	{
		BTL_AI_PARAM ai_params = pCharInfo.ai_params;

		// Without monster data, the turn is a single action.
		if (!ai_params.p_monster_data) {
			ai_params.action_count_max = 1;
			ai_params.action_count = 0;
			ai_params.action_deny_metamorphose = false;

			return;
		}


		if (m_firstAtk == FIRST_ATTACK.MONSTER || ai_params.threaten == THREATEN.ATTACK) {
			ai_params.action_count_max = 1;
			ai_params.action_count = 0;
			ai_params.action_deny_metamorphose = false;

			return;
		}

		// The ROT variants alternate on round parity. ROT_1_3 gives 1 action on round 4 and 3 on
		// round 5. T1_2 decides with a random bit, and unknown values give 1.
		switch ((TRIPLE_ACTION)ai_params.p_monster_data.tripleAction) {

		default:
		case TRIPLE_ACTION.T1:
			ai_params.action_count_max = 1;
			break;

		case TRIPLE_ACTION.T1_2:
			ai_params.action_count_max = (((Conversion.rand() & 0x1) != 0) ? 1 : 2);
			break;

		case TRIPLE_ACTION.T2:
			ai_params.action_count_max = 2;
			break;

		case TRIPLE_ACTION.T3:
			ai_params.action_count_max = 3;
			break;
		

		case TRIPLE_ACTION.ROT_1_2:
			ai_params.action_count_max = (((m_cRound & 0x1) == 0) ? 1 : 2);
			break;

		case TRIPLE_ACTION.ROT_1_3:
			ai_params.action_count_max = (((m_cRound & 0x1) == 0) ? 1 : 3);
			break;

		case TRIPLE_ACTION.ROT_2_1:
			ai_params.action_count_max = (((m_cRound & 0x1) == 0) ? 2 : 1);
			break;
		
		case TRIPLE_ACTION.ROT_3_1:
			ai_params.action_count_max = (((m_cRound & 0x1) == 0) ? 3 : 1);
			break;

		}

		ai_params.action_count = 0;
		ai_params.action_deny_metamorphose = false;
	}


	protected bool _1stchk_man(BTL_CHARA_INFO pCharInfo)
	{
		// A missing character or missing action data passes unchecked.
		if(!pCharInfo){
			return true;
		}

		BTL_AI_PARAM ai_params = pCharInfo.ai_params;

		if(!ai_params.p_action_data){
			return true;
		}

		// A MAN monster defers to the GOD check only when one of these effect-flag and battleFlags
		// pairs matches. battleFlags bit 0x40 alone sends every action through it.
		if ((ai_params.p_action_data.effect_flags & 0x2u) != 0
		    && (ai_params.battleFlags & 0x58)
		    != 0
		){
			return _1stchk_god(pCharInfo);
		}

		if ((ai_params.p_action_data.effect_flags & 0x4u) != 0
		    && (ai_params.battleFlags & 0x60)
		    != 0
		) {
			return _1stchk_god(pCharInfo);
		}

		if (( ai_params.battleFlags & 0x40
		     ) != 0
		) {
			return _1stchk_god(pCharInfo);
		}

		return true;
	}

	protected bool _1stchk_god(BTL_CHARA_INFO pCharInfo)
	{
        BTL_AI_PARAM ai_params = pCharInfo.ai_params;

        // Refused when the MP cost computed by _g_getUseMP exceeds current MP. A cost of 8 with 5
        // MP fails; equal values pass. Actions with effect flag 0x2 or 0x4 are also refused under
        // SEAL_BITS or MAKAHOUIN_BITS.
        if (dq_monster_ai._g_getUseMP(pCharInfo, ai_params.p_action_data.usedMP) > dq_monster_ai._g_getCurrentMP(pCharInfo)) {
			return false;
		}

		const long SEAL_BITS = 0x8000L;
		if ((ai_params.p_action_data.effect_flags & 0x2u) != 0
		    && ( dq_monster_ai._g_getCurrentStatus(pCharInfo) & SEAL_BITS ) != 0
		) {
			return false;
		}

		const long MAKAHOUIN_BITS = 0x800004000L;
		if ((ai_params.p_action_data.effect_flags & 0x4u) != 0
		    && ( dq_monster_ai._g_getCurrentStatus(pCharInfo) & MAKAHOUIN_BITS ) != 0
		) {
			return false;
		}

		return true;
	}
}
