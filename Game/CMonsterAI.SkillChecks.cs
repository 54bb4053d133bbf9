/*
 * Second-stage checks that CMonsterAI runs once an action has been picked, one method per action,
 * each deciding whether the action can be used now and, if so, setting its target. Most of them
 * work on the candidate list that starts at m_head. They narrow the marked entries with the
 * _erase* filters, count what is still marked, and call one of the _choose* methods (side, random
 * group or random character) before returning true. Some checks briefly switch
 * m_pOwn.ai_params.direction to SIDE so that _eraseDeadTargetSide runs against the caller's own
 * side, and they restore it before reading the per-group counts in m_cChar. The summoning checks
 * also share m_cCallMonsters and m_cAllowCallMonsters through CanCallMonsters, so callers reset
 * these counters before any call whose results they read.
 */
using UnityEngine;

public partial class CMonsterAI : CppClass
{
    protected bool _2ndchk_kiariku_forNK()
    {
        // Dead targets are removed first so that the status filter and the count below only see
        // living entries.
        _eraseDeadTargetSide();
        _eraseStatusOff(24L);
        // Any entry left after the status-24 filter hands the decision to
        // _2ndchk_mahokantakei_zentai, and its result is returned as is.
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            return _2ndchk_mahokantakei_zentai();
        }
        return false;
    }

    protected bool _2ndchk_parupunte_forN()
    {
        // The caller's side sets how many random outcomes there are: side 0 draws from 12 cases
        // and any other side from 9.
        int side;
        side = _getSide();
        float rank;
        rank = 0f;
        if (side == 0)
        {
            rank = 12f;
        }
        else
        {
            rank = 9f;
        }
        bool ret;
        ret = false;
        // The random draw is truncated to a case index. With mgRnd() = 0.8, side 0 gives 9.6,
        // which becomes case 9; another side gives 7.2, which becomes case 7. With rank 9, cases 9
        // to 11 need mgRnd() of at least 1. Each case writes action_id and direction before
        // calling its helper, and every helper returns true. An index that matches no case leaves
        // ret false.
        switch ((int)(mg_calc.mgRnd() * rank))
        {
            case 0:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALLBEHOMA;
                m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
                ret = _2ndchk_parupunte_both_side();
                break;
            }
            case 1:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_BIG_RARIHO;
                m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
                ret = _2ndchk_parupunte_both_side();
                break;
            }
            case 2:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_MP_0;
                m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
                ret = _2ndchk_parupunte_both_side();
                break;
            }
            case 3:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_YAMABIKO;
                m_pOwn.ai_params.direction = TARGET_DIR.NONE;
                ret = _2ndchk_parupunte_no_side();
                break;
            }
            case 4:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_BACK_TO_BEGIN;
                m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
                ret = _2ndchk_parupunte_both_side();
                break;
            }
            case 5:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALL_BEHOMA_ZAORIKU;
                m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
                ret = _2ndchk_parupunte_my_side();
                break;
            }
            case 6:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALL_ZAORIKU;
                m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
                ret = _2ndchk_parupunte_both_side();
                break;
            }
            case 7:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_MP_KAIFUKU;
                m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
                ret = _2ndchk_parupunte_both_side();
                break;
            }
            case 8:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_RYUSEI;
                m_pOwn.ai_params.direction = TARGET_DIR.BOTH;
                ret = _2ndchk_parupunte_both_side();
                break;
            }
            case 9:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_KUDAKECHIRU;
                m_pOwn.ai_params.direction = TARGET_DIR.ENEMY;
                ret = _2ndchk_parupunte_enemy_side();
                break;
            }
            case 10:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_ALL_TENSHION_MAX;
                m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
                ret = _2ndchk_parupunte_my_side();
                break;
            }
            case 11:
            {
                m_pOwn.ai_params.action_id = ACTION_LIST_E.PARUPUNTE_TEAM_YOBI;
                m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
                ret = _2ndchk_parupunte_my_side();
                break;
            }
        }
        return ret;
    }

    protected bool _2ndchk_parupunte_forK()
    {
        if (dq_monster_ai._g_getCurrentHP(m_pOwn) * 2 > dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            return false;
        }
        return false;
    }

    protected bool _2ndchk_attack_forK()
    {
        // The own status is tested against mask 448 before any target filtering, so no candidate
        // list work is done when one of those bits is set.
        if ((dq_monster_ai._g_getCurrentStatus(m_pOwn) & 448L) != 0)
        {
            return false;
        }
        _eraseDeadTargetSide();
        _eraseDefenceHigh();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            // Targets are only chosen once the dead entries and the _eraseDefenceHigh entries have
            // been removed.
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_meisou_forNK()
    {
        // The check passes when HP is below one third of max. For example, with max 90, HP 29
        // gives 87 < 90 and passes, while HP 30 gives 90 and fails.
        if (dq_monster_ai._g_getCurrentHP(m_pOwn) * 3 < dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_magicbarrier_forN()
    {
        // The current direction is saved because _2ndchk_mahoton_forK runs with direction ENEMY as
        // a precondition. The saved value is put back on both the success path and the failure
        // path.
        TARGET_DIR run_direction_store;
        run_direction_store = m_pOwn.ai_params.direction;
        m_pOwn.ai_params.direction = TARGET_DIR.ENEMY;
        if (_2ndchk_mahoton_forK())
        {
            m_pOwn.ai_params.direction = run_direction_store;
            // _markAllChar resets the marks, because the mahoton check has already narrowed the
            // list. The barrier target is then filtered again from scratch.
            _markAllChar();
            _eraseDeadTargetSide();
            _eraseStatusOn(1048576L);
            if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
            {
                _chooseSide();
                return true;
            }
        }
        m_pOwn.ai_params.direction = run_direction_store;
        return false;
    }

    protected bool _2ndchk_magicbarrier_forK()
    {
        ACTION_CHAR_LIST check;
        bool detected;
        int side;
        detected = false;
        side = _getSide();
        // m_head acts as a list head, so the walk starts from its nextQueue. A node whose
        // priorityQueue is 65535 ends the walk before the null link is reached.
        check = m_head;
        while (check.nextQueue != null)
        {
            check = check.nextQueue;
            if (check.priorityQueue == 65535)
            {
                break;
            }
            if (!check.mark)
            {
                continue;
            }
            // For side 0 only alive player-side entries count, and for other sides only alive
            // monster-side entries. Battle flag bit 4 must be set on the marked entry.
            if (side == 0)
            {
                if (_isAlivePlayerSide(check) && (check.pCharInfo.ai_params.battleFlags & 4) != 0)
                {
                    detected = true;
                    break;
                }
            }
            else if (_isAliveMonsterSide(check) && (check.pCharInfo.ai_params.battleFlags & 4) != 0)
            {
                detected = true;
                break;
            }
        }
        // _2ndchk_magicbarrier_forN is only consulted once a flagged entry has been found, and its
        // result becomes this check's result.
        if (detected)
        {
            return _2ndchk_magicbarrier_forN();
        }
        return false;
    }

    protected bool _2ndchk_hustledance_forNK()
    {
        int target_char_count_all;
        int target_char_count_std;
        _eraseDeadTargetSide();
        // After this filter, only living targets below half HP stay marked. They are compared with
        // the full alive count.
        _eraseHP_GE_Half();
        target_char_count_all = _getTargetCharCount(CMonsterAI.CHAR_E.MARK);
        target_char_count_std = _getTargetCharCount(CMonsterAI.CHAR_E.ALIVE);
        // This requires at least two thirds of the living targets to be below half HP. With 3
        // alive, 2 marked gives 6 >= 6 and passes, while 1 marked gives 3 >= 6 and fails. With 0
        // alive and 0 marked, 0 >= 0 holds and the side is still chosen.
        if (target_char_count_all * 3 >= target_char_count_std * 2)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_odorifuuji_forNK()
    {
        // Own battle flag bit 2 must be set before any target filtering happens.
        if ((m_pOwn.ai_params.battleFlags & 2) == 0)
        {
            return false;
        }
        _eraseDeadTargetSide();
        _eraseStatusOn(16384L);
        _eraseStatusOn(34359738368L);
        // The count is taken over groups, not characters, because the target is chosen as a random
        // group.
        if (_getTargetGroupCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_dokunoiki_forNK()
    {
        _eraseDeadTargetSide();
        // Entries with any status bit of mask 6291456 set are filtered out; a group is needed for
        // the random group choice.
        _eraseStatusOn(6291456L);
        if (_getTargetGroupCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_yaketsukuiki_forNK()
    {
        _eraseDeadTargetSide();
        // This has the same shape as the check above, with status mask 8.
        _eraseStatusOn(8L);
        if (_getTargetGroupCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_sunakemuri_forNK()
    {
        int target_count_all;
        int target_count_std;
        _eraseDeadTargetSide();
        _eraseStatusOn(448L);
        target_count_all = _getTargetCharCount(CMonsterAI.CHAR_E.MARK);
        target_count_std = _getTargetCharCount(CMonsterAI.CHAR_E.ALIVE);
        // This requires at least half of the living targets to be free of status mask 448. With 4
        // alive, 2 remaining gives 4 >= 4 and passes, while 1 gives 2 >= 4 and fails.
        if (target_count_all * 2 >= target_count_std)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_itetsukuhadou_forNK()
    {
        _eraseDeadTargetSide();
        // Three filters are tried in turn, and the first one that leaves a target chooses the
        // side. This first pass uses status mask 202579460.
        _eraseStatusOff(202579460L);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        // The marks are reset and the dead removed again, because the previous filter has already
        // unmarked entries that this second pass must see.
        _markAllChar();
        _eraseDeadTargetSide();
        _eraseDefenceNoUped();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        // The third pass filters with _eraseAgilityNoUped. If it also leaves nothing, the action
        // is rejected.
        _markAllChar();
        _eraseDeadTargetSide();
        _eraseAgilityNoUped();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_slime_gattai_forK()
    {
        int count_same_group;
        ACTION_CHAR_LIST check;
        int count_need;
        count_same_group = 0;
        check = m_head;
        // This counts living, marked entries whose unit_id and group_id both equal the caller's
        // own. Entries with a null pCharInfo or HP of 0 or less are skipped.
        while (check.nextQueue != null)
        {
            check = check.nextQueue;
            if (check.priorityQueue == 65535)
            {
                break;
            }
            if (!check.mark)
            {
                continue;
            }
            if (check.pCharInfo == null)
            {
                continue;
            }
            if (check.pCharInfo.GetHp() <= 0)
            {
                continue;
            }
            if (m_pOwn.unit_id == check.pCharInfo.unit_id && m_pOwn.group_id == check.pCharInfo.group_id)
            {
                ++count_same_group;
            }
        }
        // The needed count comes from general_parameter[1] of the action data. A value of 0 or
        // less lets the check pass with no matching entries.
        count_need = m_pOwn.ai_params.p_action_data.general_parameter[1];
        if (count_same_group >= count_need)
        {
            // The marks are reset and the target side removed, so that _chooseSide works from the
            // caller's side.
            _markAllChar();
            _eraseTargetSide();
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_syoubakuhatu_forNK()
    {
        // The check passes only below half HP. With max 100, HP 49 gives 98 < 100 and passes,
        // while HP 50 fails.
        if (dq_monster_ai._g_getCurrentHP(m_pOwn) * 2 < dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_nigeru_forNK()
    {
        int enc_level;
        int own_level;
        int wk;
        int max_level;
        ACTION_CHAR_LIST check;
        int side;
        enc_level = dq_battle.EncountMonsters.GetEncLevel();
        own_level = m_pOwn.sts_param.level;
        // The encounter level is replaced by the lower of itself and the caller's own level.
        if (enc_level < own_level)
        {
            wk = enc_level;
        }
        else
        {
            wk = own_level;
        }
        enc_level = wk;
        max_level = 0;
        side = _getSide();
        check = m_head;
        while (check.nextQueue != null)
        {
            bool target;
            int lv;
            check = check.nextQueue;
            if (check.priorityQueue == 65535)
            {
                break;
            }
            if (!check.mark)
            {
                continue;
            }
            target = false;
            lv = 0;
            // Side 0 looks at alive monster-side entries and other sides at alive player-side
            // entries. The highest level among the marked ones is kept.
            if (side == 0)
            {
                if (_isAliveMonsterSide(check))
                {
                    lv = check.pCharInfo.sts_param.level;
                    target = true;
                }
            }
            else
            {
                if (_isAlivePlayerSide(check))
                {
                    lv = check.pCharInfo.sts_param.level;
                    target = true;
                }
            }
            if (target && max_level < lv)
            {
                max_level = lv;
            }
        }
        // The check passes when that highest level is at least 6 above the lowered level. For
        // example, encounter 10, own 12 and highest 16 give 16 - 10 = 6 and pass. With no matching
        // entry, max_level stays 0 and the check fails.
        if (max_level - enc_level >= 6)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_yobi_doushu_A_forNK()
    {
        BTL_AI_PARAM param;
        ACTION_LIST_E act_id;
        int call_unit_id;
        GROUP_ID call_group_id;
        int call_group_list_id;
        bool consider_used_group;
        int count_group_member;
        int max_for_call;
        int max_call;
        CALL_UNIT_INFO[] call_unit_list;
        int ret;
        param = m_pOwn.ai_params;
        act_id = param.action_id;
        call_unit_id = m_pOwn.unit_id;
        call_group_id = m_pOwn.group_id;
        call_group_list_id = m_pOwn.group_list_id;
        consider_used_group = true;
        // A monster whose intelligence is 0 calls CanCallMonsters with both used-group flags set
        // to false. Missing monster data keeps them true.
        if (m_pOwn.ai_params.p_monster_data != null && m_pOwn.ai_params.p_monster_data.intelligence == 0)
        {
            consider_used_group = false;
        }
        int[] unit_count_list;
        // CountUnit fills one count per group, and the caller's own group count is taken from it
        // by group_id.
        unit_count_list = new int[6];
        dq_battle.btlChrMan.CountUnit(call_unit_id, unit_count_list, true, false, false, -1, false);
        count_group_member = unit_count_list[(int)call_group_id];
        // The call count is capped by the room left in a group of 8 and by general_parameter[0],
        // both clamped at 0. For example, 5 members leave room for 3, so a parameter of 4 becomes
        // 3, and a parameter of -1 becomes 0 and the check fails.
        max_for_call = 8 - count_group_member;
        if (max_for_call < 0)
        {
            max_for_call = 0;
        }
        max_call = param.p_action_data.general_parameter[0];
        if (max_call < 0)
        {
            max_call = 0;
        }
        if (max_call > max_for_call)
        {
            max_call = max_for_call;
        }
        if (max_call >= 1)
        {
            call_unit_list = new CALL_UNIT_INFO[1];
            // A single request is made for the caller's own unit and group, for max_call monsters.
            call_unit_list[0] = new CALL_UNIT_INFO(m_pOwn.unit_id, m_pOwn.group_id, max_call, true, false, 0, null);
            ret = CanCallMonsters(act_id, call_unit_id, call_group_id, call_group_list_id, 1, call_unit_list, consider_used_group, consider_used_group);
            return ret > 0;
        }
        return false;
    }

    protected bool _2ndchk_yobi_ishu_A_forNK()
    {
        BTL_AI_PARAM param;
        ACTION_LIST_E act_id;
        int call_unit_id;
        GROUP_ID call_group_id;
        int call_group_list_id;
        bool consider_used_group;
        int i;
        CALL_UNIT_INFO[] call_unit_list;
        int num_call_unit;
        int total_num;
        int target_unit_id;
        int wk;
        int ret;
        param = m_pOwn.ai_params;
        act_id = param.action_id;
        call_unit_id = m_pOwn.unit_id;
        call_group_id = m_pOwn.group_id;
        call_group_list_id = m_pOwn.group_list_id;
        consider_used_group = true;
        if (m_pOwn.ai_params.p_monster_data != null && m_pOwn.ai_params.p_monster_data.intelligence == 0)
        {
            consider_used_group = false;
        }
        call_unit_list = new CALL_UNIT_INFO[2];
        total_num = 0;
        num_call_unit = 0;
        // The action data holds up to two pairs of monster id and count, at general_parameter
        // [0],[1] and [2],[3]. A zero count ends the list, so a zero in the first pair leaves
        // num_call_unit at 0.
        for (i = 0; i < 2; i++)
        {
            target_unit_id = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(param.p_action_data.general_parameter[i * 2]);
            wk = param.p_action_data.general_parameter[i * 2 + 1];
            if (wk == 0)
            {
                break;
            }
            call_unit_list[i] = new CALL_UNIT_INFO(target_unit_id, GROUP_ID.NONE, wk, false, false, 0, null);
            // Only YOBI_DOUSHU_6 marks its requests as denied for used groups.
            if (act_id == ACTION_LIST_E.YOBI_DOUSHU_6)
            {
                call_unit_list[i].deny_to_call_to_used_group = true;
            }
            total_num += wk;
            ++num_call_unit;
        }
        // Both counters are reset before CanCallMonsters, so a value read afterwards is zero
        // unless that call set it. The D and E checks read them after calling this method.
        m_cCallMonsters = 0;
        m_cAllowCallMonsters = 0;
        ret = CanCallMonsters(act_id, call_unit_id, call_group_id, call_group_list_id, num_call_unit, call_unit_list, consider_used_group, consider_used_group);
        return ret > 0;
    }

    protected bool _2ndchk_yobi_oogoe_A_forNK()
    {
        BTL_AI_PARAM param;
        bool consider_used_group;
        ACTION_LIST_E act_id;
        int call_unit_id;
        GROUP_ID call_group_id;
        int call_group_list_id;
        CALL_UNIT_INFO[] call_unit_list;
        int num_call_unit;
        int total_num;
        int i;
        int target_unit_id;
        int wk;
        int ret;
        param = m_pOwn.ai_params;
        consider_used_group = true;
        if (m_pOwn.ai_params.p_monster_data != null && m_pOwn.ai_params.p_monster_data.intelligence == 0)
        {
            consider_used_group = false;
        }
        act_id = param.action_id;
        call_unit_id = m_pOwn.unit_id;
        call_group_id = m_pOwn.group_id;
        call_group_list_id = m_pOwn.group_list_id;
        call_unit_list = new CALL_UNIT_INFO[2];
        total_num = 0;
        num_call_unit = 0;
        // This uses the same two-pair request layout as _2ndchk_yobi_ishu_A_forNK. However, it
        // neither resets m_cCallMonsters and m_cAllowCallMonsters nor sets the used-group deny
        // flag.
        for (i = 0; i < 2; i++)
        {
            target_unit_id = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(param.p_action_data.general_parameter[i * 2]);
            wk = param.p_action_data.general_parameter[i * 2 + 1];
            if (wk == 0)
            {
                break;
            }
            call_unit_list[i] = new CALL_UNIT_INFO(target_unit_id, GROUP_ID.NONE, wk, false, false, 0, null);
            total_num += wk;
            ++num_call_unit;
        }
        ret = CanCallMonsters(act_id, call_unit_id, call_group_id, call_group_list_id, num_call_unit, call_unit_list, consider_used_group, consider_used_group);
        return ret > 0;
    }

    protected bool _2ndchk_100sleep_forNK()
    {
        _eraseDeadTargetSide();
        // This check and _2ndchk_hitsuji_uta_forNK filter on the same status bit 16. This one ends
        // with a single random character instead of a side.
        _eraseStatusOn(16L);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mpfull_forNK()
    {
        // The check passes with MP at 0 or below, and then targets through _2ndchk_jibun_1.
        if (dq_monster_ai._g_getCurrentMP(m_pOwn) <= 0)
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_tame_A_forNK()
    {
        // The check passes while the tame level is 2 or lower.
        if (dq_monster_ai._g_getTameLevel(m_pOwn) <= 2)
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_konran_forP()
    {
        _eraseDeadTargetSide();
        // The caller itself is removed, so the random pick can only land on another living entry.
        _eraseMyself();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_konran_forM()
    {
        _eraseDeadTargetSide();
        _eraseMyself();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_migawari_forN()
    {
        _eraseDeadTargetSide();
        _eraseMyself();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_migawari_forK()
    {
        _eraseDeadTargetSide();
        _eraseMyself();
        // On top of the _2ndchk_migawari_forN filters, _eraseHP_GE_percent_of_max is called with 1
        // and 3 as its arguments.
        _eraseHP_GE_percent_of_max(1, 3);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_shukufuku_forNK()
    {
        _eraseDeadTargetSide();
        // Only living targets left marked after _eraseHP_GE_Half can be picked.
        _eraseHP_GE_Half();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_iceshield_forNK()
    {
        // Own battle flag bit 256 gates this check. Targets with status bit 134217728 are then
        // filtered out.
        if ((m_pOwn.ai_params.battleFlags & 256) == 0)
        {
            return false;
        }
        _eraseDeadTargetSide();
        _eraseStatusOn(134217728L);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_fireshield_forNK()
    {
        // Own battle flag bit 128 gates this check, and the status mask here is 67108864.
        if ((m_pOwn.ai_params.battleFlags & 128) == 0)
        {
            return false;
        }
        _eraseDeadTargetSide();
        _eraseStatusOn(67108864L);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_miwaku_eye_forNK()
    {
        _eraseDeadTargetSide();
        // Targets with status bit 262144 are filtered out before the side is chosen.
        _eraseStatusOn(262144L);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_call_team_forNK()
    {
        // Only own battle flag bit 512 is tested; no target filtering happens before the side is
        // chosen.
        if ((m_pOwn.ai_params.battleFlags & 512) == 0)
        {
            return false;
        }
        _chooseSide();
        return true;
    }

    protected bool _2ndchk_extinct_team_forNK()
    {
        bool h_gorisho;
        ACTION_CHAR_LIST check;
        _eraseDeadTargetSide();
        h_gorisho = false;
        check = m_head;
        while (check.nextQueue != null)
        {
            check = check.nextQueue;
            if (check.priorityQueue == 65535)
            {
                break;
            }
            // Each visited node's mark is copied into mark_prev before the mark test. The copy
            // covers only nodes reached before the walk breaks.
            check.mark_prev = check.mark;
            if (!check.mark)
            {
                continue;
            }
            // Only marked entries in group NPC are looked at, and the walk stops at the first one
            // whose unit category is MONSTER_EX or SPECIAL.
            if (check.pCharInfo.group_id == GROUP_ID.NPC)
            {
                if (check.pCharInfo.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX || check.pCharInfo.GetUnitCategory() == UNIT_CATEGORY.SPECIAL)
                {
                    h_gorisho = true;
                    break;
                }
                continue;
            }
        }
        if (h_gorisho)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_hiniku_warai_forNK()
    {
        _eraseDeadTargetSide();
        // Targets removed by _eraseTameLevelZero drop out; any that remain lead to the side being
        // chosen.
        _eraseTameLevelZero();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_miburui_forNK()
    {
        _eraseDeadTargetSide();
        // Substatus slot 19 is tested for MIBURUI. The same pattern, with other substatus values,
        // is used by the kubiwa, noroi and ibara checks.
        _eraseSubstatusOn(19, ACTION_SUBSTATUS_E.MIBURUI);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_hitsuji_uta_forNK()
    {
        _eraseDeadTargetSide();
        _eraseStatusOn(16L);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bukimi_hikari_forNK()
    {
        _eraseDeadTargetSide();
        // Characters are counted here, but the target is chosen as a random group.
        _eraseStatusOn(268435456L);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_tensi_utagoe_forNK()
    {
        // Living entries are removed, so only dead targets stay marked for the random pick.
        _eraseAliveTargetSide();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_tp_sage_pose_forNK()
    {
        _eraseDeadTargetSide();
        _eraseTameLevelZero();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_tp_sage_dance_forNK()
    {
        _eraseDeadTargetSide();
        _eraseTameLevelZero();
        // The caller's own state is checked against mask 34359754752 after the filters run, so a
        // match rejects the action even when targets remain.
        if ((m_pOwn.GetState() & 34359754752L) != 0)
        {
            return false;
        }
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_moeru_story_forNK()
    {
        int target_count_all;
        int target_count_std;
        _eraseDeadTargetSide();
        // The marked count is taken before and after _eraseTameLevelMax. Equal counts mean that
        // filter removed nobody. For example, 3 alive with one at max gives 3 against 2 and fails.
        // With no living targets, 0 equals 0 and the check passes.
        target_count_all = _getTargetCharCount(CMonsterAI.CHAR_E.MARK);
        _eraseTameLevelMax();
        target_count_std = _getTargetCharCount(CMonsterAI.CHAR_E.MARK);
        if (target_count_all == target_count_std)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_kubiwa_forNK()
    {
        _eraseDeadTargetSide();
        _eraseSubstatusOn(19, ACTION_SUBSTATUS_E.KUBIWA);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_noroi_forNK()
    {
        _eraseDeadTargetSide();
        _eraseSubstatusOn(19, ACTION_SUBSTATUS_E.NOROI);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_ibara_sibari_forNK()
    {
        _eraseDeadTargetSide();
        _eraseSubstatusOn(19, ACTION_SUBSTATUS_E.IBARA);
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_sp_param_henka_forNK()
    {
        // No conditions of its own; the result of _2ndchk_nocheck is returned.
        return _2ndchk_nocheck();
    }

    protected bool _2ndchk_zenmetsu_kyoku_forNK()
    {
        TARGET_DIR run_direction_store;
        run_direction_store = m_pOwn.ai_params.direction;
        // Direction is switched to SIDE only for the dead filter, then restored before m_cChar is
        // read.
        m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
        _eraseDeadTargetSide();
        m_pOwn.ai_params.direction = run_direction_store;
        // The check passes only when the caller's own group count is exactly 8.
        if (m_cChar[(int)m_pOwn.group_id] == 8)
        {
            _markAllChar();
            _eraseTargetSide();
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_yobi_doushu_B_forNK()
    {
        TARGET_DIR run_direction_store;
        int i;
        int cnt;
        run_direction_store = m_pOwn.ai_params.direction;
        m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
        _eraseDeadTargetSide();
        m_pOwn.ai_params.direction = run_direction_store;
        cnt = 0;
        // The counts of all 6 groups are summed. The check goes on only when exactly one character
        // is counted in total.
        for (i = 0; i < 6; ++i)
        {
            cnt += m_cChar[i];
        }
        if (cnt != 1)
        {
            return false;
        }
        return _2ndchk_yobi_doushu_A_forNK();
    }

    protected bool _2ndchk_yobi_ishu_B_forNK()
    {
        TARGET_DIR run_direction_store;
        run_direction_store = m_pOwn.ai_params.direction;
        m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
        _eraseDeadTargetSide();
        m_pOwn.ai_params.direction = run_direction_store;
        // The summon is tried only when the caller's own group count is exactly 8.
        if (m_cChar[(int)m_pOwn.group_id] != 8)
        {
            return false;
        }
        return _2ndchk_yobi_ishu_A_forNK();
    }

    protected bool _2ndchk_yobi_ishu_C_forNK()
    {
        bool l_run_ConsiderUsedGroup;
        BTL_AI_PARAM param;
        ACTION_LIST_E act_id;
        int call_unit_id;
        GROUP_ID call_group_id;
        int call_group_list_id;
        int i;
        CALL_UNIT_INFO[] call_unit_list;
        int num_call_unit;
        int wk;
        int target_unit_id;
        int total_num;
        int ret;
        ACTION_CHAR_LIST check;
        int side_std;
        int j;
        int k;
        l_run_ConsiderUsedGroup = true;
        if (m_pOwn.ai_params.p_monster_data != null && m_pOwn.ai_params.p_monster_data.intelligence == 0)
        {
            l_run_ConsiderUsedGroup = false;
        }
        param = m_pOwn.ai_params;
        act_id = param.action_id;
        call_unit_id = m_pOwn.unit_id;
        call_group_id = m_pOwn.group_id;
        call_group_list_id = m_pOwn.group_list_id;
        call_unit_list = new CALL_UNIT_INFO[2];
        num_call_unit = 0;
        total_num = 0;
        // The request list is built the same way as in _2ndchk_yobi_ishu_A_forNK. total_num holds
        // the sum of the requested counts.
        for (i = 0; i < 2; ++i)
        {
            target_unit_id = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(param.p_action_data.general_parameter[i * 2]);
            wk = param.p_action_data.general_parameter[i * 2 + 1];
            if (wk == 0)
            {
                break;
            }
            call_unit_list[i] = new CALL_UNIT_INFO(target_unit_id, GROUP_ID.NONE, wk, false, false, 0, null);
            ++num_call_unit;
            total_num += wk;
        }
        m_cCallMonsters = 0;
        m_cAllowCallMonsters = 0;
        ret = CanCallMonsters(act_id, call_unit_id, call_group_id, call_group_list_id, num_call_unit, call_unit_list, l_run_ConsiderUsedGroup, l_run_ConsiderUsedGroup);
        // The list walk runs only when at least one monster was counted and every counted one was
        // allowed.
        if (m_cCallMonsters > 0 && m_cAllowCallMonsters == m_cCallMonsters)
        {
            side_std = _getSide();
            check = m_head;
            while (check.nextQueue != null)
            {
                check = check.nextQueue;
                if (check.priorityQueue == 65535)
                {
                    break;
                }
                check.mark_prev = check.mark;
                if (!check.mark)
                {
                    continue;
                }
                if (side_std == 0)
                {
                    if (_isAlivePlayerSide(check) == false)
                    {
                        continue;
                    }
                }
                else if (_isAliveMonsterSide(check) == false)
                {
                    continue;
                }
                // Each marked living entry whose unit_id matches a requested unit lowers that
                // request's result_num and ret by one. Both loops stop once ret reaches 0.
                k = check.pCharInfo.unit_id;
                j = 0;
                while (j < num_call_unit)
                {
                    if (k == call_unit_list[j].unit_id)
                    {
                        call_unit_list[j].result_num = call_unit_list[j].result_num - 1;
                        ret = ret - 1;
                        if (ret == 0)
                        {
                            break;
                        }
                    }
                    ++j;
                }
                if (ret == 0)
                {
                    break;
                }
            }
            // The check passes only if ret still equals the total requested. For example, requests
            // of 2 and 1 give 3; if CanCallMonsters returns 3 and one matching living entry is
            // found, ret becomes 2 and the check fails.
            return ret == total_num;
        }
        return false;
    }

    protected bool _2ndchk_yobi_ishu_D_forNK()
    {
        TARGET_DIR run_direction_store;
        GROUP_ID wk_g1;
        GROUP_ID wk_g2;
        int num_g1;
        int num_g2;
        bool ret;
        run_direction_store = m_pOwn.ai_params.direction;
        m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
        _eraseDeadTargetSide();
        m_pOwn.ai_params.direction = run_direction_store;
        wk_g1 = GROUP_ID.NONE;
        wk_g2 = GROUP_ID.NONE;
        // The two other monster groups are picked from the caller's own group. MONSTERS1 pairs
        // with MONSTERS2 and MONSTERS3, MONSTERS3 pairs with MONSTERS1 and MONSTERS2, and any
        // other group uses the enum values just below and above its own.
        if (m_pOwn.group_id == GROUP_ID.MONSTERS1)
        {
            wk_g1 = GROUP_ID.MONSTERS2;
            wk_g2 = GROUP_ID.MONSTERS3;
        }
        else if (m_pOwn.group_id == GROUP_ID.MONSTERS3)
        {
            wk_g1 = GROUP_ID.MONSTERS1;
            wk_g2 = GROUP_ID.MONSTERS2;
        }
        else
        {
            wk_g1 = m_pOwn.group_id - 1;
            wk_g2 = m_pOwn.group_id + 1;
        }
        num_g1 = m_cChar[(int)wk_g1];
        num_g2 = m_cChar[(int)wk_g2];
        // The summon is tried only when at least one of those two groups is empty. It then needs
        // the A check to pass and every counted monster to be allowed.
        if (num_g1 == 0 || num_g2 == 0)
        {
            m_cCallMonsters = 0;
            m_cAllowCallMonsters = 0;
            ret = _2ndchk_yobi_ishu_A_forNK();
            if (ret && m_cCallMonsters > 0 && m_cAllowCallMonsters == m_cCallMonsters)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    protected bool _2ndchk_yobi_ishu_E_forNK()
    {
        TARGET_DIR run_direction_store;
        int i;
        int cnt;
        bool ret;
        run_direction_store = m_pOwn.ai_params.direction;
        m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
        _eraseDeadTargetSide();
        m_pOwn.ai_params.direction = run_direction_store;
        cnt = 0;
        for (i = 0; i < 6; ++i)
        {
            cnt += m_cChar[i];
        }
        // This runs the same summon test as _2ndchk_yobi_ishu_D_forNK, but only when exactly one
        // character is counted across all 6 groups.
        if (cnt == 1)
        {
            m_cCallMonsters = 0;
            m_cAllowCallMonsters = 0;
            ret = _2ndchk_yobi_ishu_A_forNK();
            if (ret && m_cCallMonsters > 0 && m_cAllowCallMonsters == m_cCallMonsters)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    protected bool _2ndchk_param_henka_B_forNK()
    {
        // HP above one third of max rejects the action. With max 90, HP 30 gives 90 > 90, which is
        // false, so the check goes on to the C check.
        if (dq_monster_ai._g_getCurrentHP(m_pOwn) * 3 > dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            return false;
        }
        return _2ndchk_param_henka_C_forNK();
    }

    protected bool _2ndchk_param_henka_C_forNK()
    {
        int param_value;
        int id;
        int[] id_list;
        int cnt;
        int result;
        param_value = m_pOwn.ai_params.p_action_data.general_parameter[0];
        // The monster id in general_parameter[0] is turned into a unit id and passed to
        // MemoryCheck2 as a one-entry list in a 12-slot array. A result of 1 or more passes.
        id = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(param_value);
        id_list = new int[12];
        cnt = 1;
        id_list[0] = id;
        result = buildMonster.btlBuildMonster.MemoryCheck2(id_list, cnt);
        if (result >= 1)
        {
            return true;
        }
        return false;
    }

    protected bool _2ndchk_param_henka_D_forNK()
    {
        TARGET_DIR run_direction_store;
        int param_value;
        int[] id_list;
        int cnt;
        int result;
        run_direction_store = m_pOwn.ai_params.direction;
        m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
        _eraseDeadTargetSide();
        m_pOwn.ai_params.direction = run_direction_store;
        // The own group must hold exactly 8. This check passes general_parameter[0] to
        // MemoryCheck2 directly, without MonsterIDtoUnitID.
        if (m_cChar[(int)m_pOwn.group_id] == 8)
        {
            param_value = m_pOwn.ai_params.p_action_data.general_parameter[0];
            id_list = new int[12];
            cnt = 1;
            id_list[0] = param_value;
            result = buildMonster.btlBuildMonster.MemoryCheck2(id_list, cnt);
            if (result >= 1)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    protected bool _2ndchk_tame_B_forNK()
    {
        // The check passes while the tame level is 3 or lower.
        if (dq_monster_ai._g_getTameLevel(m_pOwn) <= 3)
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_zaoriku_forB()
    {
        // The target side and the caller are removed. If nobody remains, the action falls back to
        // _2ndchk_jibun_1, so this check returns true on both paths.
        _eraseTargetSide();
        _eraseMyself();
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
        }
        else
        {
            _2ndchk_jibun_1();
        }
        return true;
    }

    protected bool _2ndchk_parupunte_no_side()
    {
        // The result of _2ndchk_nocheck is ignored, and true is returned. The other three
        // parupunte helpers follow the same pattern.
        _2ndchk_nocheck();
        return true;
    }

    protected bool _2ndchk_parupunte_both_side()
    {
        _2ndchk_nocheck();
        return true;
    }

    protected bool _2ndchk_parupunte_my_side()
    {
        _2ndchk_nocheck();
        return true;
    }

    protected bool _2ndchk_parupunte_enemy_side()
    {
        _2ndchk_nocheck();
        return true;
    }

    protected bool _2ndchk_nakama()
    {
        TARGET_DIR run_direction_store;
        bool detected;
        BTL_CHARA_INFO[] chara_list;
        int chara_count;
        int i;
        int id;
        int unit_id;
        int ii;
        BTL_CHARA_INFO check;
        run_direction_store = m_pOwn.ai_params.direction;
        m_pOwn.ai_params.direction = TARGET_DIR.SIDE;
        _eraseDeadTargetSide();
        m_pOwn.ai_params.direction = run_direction_store;
        detected = false;
        chara_list = new BTL_CHARA_INFO[32];
        // Up to 32 characters on the caller's side are collected for the unit search below.
        chara_count = dq_battle.btlChrMan.ChooseSide(m_pOwn.IsSide(), chara_list, 32, true, false, false, -1, false);
        // The four monster ids in general_parameter[0] to [3] are each turned into a unit id. The
        // search stops at the first collected character with that unit id that passes
        // CanAction(false, false).
        for (i = 0; i < 4; ++i)
        {
            id = m_pOwn.ai_params.p_action_data.general_parameter[i];
            unit_id = dq_battle_data.btlMonsterParam.MonsterIDtoUnitID(id);
            for (ii = 0; ii < chara_count; ++ii)
            {
                check = chara_list[ii];
                if (check.unit_id != unit_id)
                {
                    continue;
                }
                if (check.CanAction(false, false))
                {
                    detected = true;
                    break;
                }
            }
            if (detected)
            {
                break;
            }
        }
        if (detected)
        {
            // Once a match is found, the marks are reset and the target side removed. The side is
            // then chosen, followed by a random character within it.
            _markAllChar();
            _eraseTargetSide();
            _chooseSide();
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_ta_yakusou_forNK()
    {
        _eraseDeadTargetSide();
        _eraseHP_GE_Half();
        _eraseMyself();
        // If no one other than the caller is alive and below half HP, the decision falls back to
        // _2ndchk_jihoimi_forNK.
        if (_getTargetCharCount(CMonsterAI.CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return _2ndchk_jihoimi_forNK();
    }
}
