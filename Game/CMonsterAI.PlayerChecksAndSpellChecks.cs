/*
 * Decides how the monster AI reacts to player-side commands (run, threaten, call allies, step
 * back), to the opening turn and to a confused state, and picks targets for each action through a
 * table of second-check handlers. The player-check methods walk the action queue from m_head
 * through nextQueue, stopping at the node whose priorityQueue is 65535. They mostly cancel actions
 * by zeroing action_count and action_count_max in each unit's ai_params, and keep only the first
 * matching player command. SecondCheck calls _2ndchk_Init, then runs the handler chosen by the
 * action data's secondChk entry for the given intelligence. Most handlers narrow the marked
 * candidates with _erase helpers, count the marks, then choose a side, group or character, and
 * return false when nothing is left.
 */
using UnityEngine;

// モンスターのAIパターンから行動目標各を決める処理
public partial class CMonsterAI : CppClass
{
    // プレイヤー側の逃走判定.
    protected void _checkPlayerRunaway()
    {
        // Starts as a success. It turns false only when the player did not strike first and some
        // living monster-side unit can still act.
        bool success = true;

        // Counts escape attempts across calls. The count chooses the retry odds below, so it has
        // to grow before they are read.
        this.m_cRunaway++;

        if (this.m_firstAtk != FIRST_ATTACK.PLAYER)
        {
            // The walk starts at the node after m_head, so the head itself is never tested. The
            // node whose priorityQueue is 65535 ends the queue.
            ACTION_CHAR_LIST l_alive = this.m_head;
            while (l_alive.nextQueue != null)
            {
                l_alive = l_alive.nextQueue;
                if (l_alive.priorityQueue == 65535)
                {
                    break;
                }
                if (this._isAliveMonsterSide(l_alive))
                {
                    // One monster-side unit that is able to act is enough to block the escape
                    // before the retry odds are rolled.
                    if (l_alive.pCharInfo.CanAction(true, true))
                    {
                        success = false;
                        break;
                    }
                }
            }
        }

        if (!success)
        {
            // The retry odds grow with the attempt count. The first two attempts need a roll of
            // AIRandI(7, 0) below 5, the third needs AIRandI(3, 0) below 3, and from the fourth on
            // the escape always succeeds.
            if (this.m_cRunaway <= 2)
            {
                if (dq_monster_ai.AIRandI(7, 0) < 5)
                {
                    success = true;
                }
            }
            else if (this.m_cRunaway == 3)
            {
                if (dq_monster_ai.AIRandI(3, 0) < 3)
                {
                    success = true;
                }
            }
            else
            {
                success = true;
            }

            // A player side at least 3 levels above the tile forces success, e.g. player level 12
            // against m_tileLevel 9 gives 3. This test runs only when the escape was blocked.
            int levelDiff = this._getPlayerSideLevel() - this.m_tileLevel;
            if (levelDiff >= 3)
            {
                success = true;
            }
        }

        // The overrides below run in order, so a later one wins. First the debug flag, then an
        // event battle forcing failure, then a living MONSTER_EX or SPECIAL unit forcing success
        // even in an event battle, then battle load play mode forcing success.
        if (DebugDefs.BATTLE_100P_RUNAWAY)
        {
            success = true;
        }

        if (dq_ctrl_ext.IsRunEventBattle())
        {
            success = false;
        }

        ACTION_CHAR_LIST l_special = this.m_head;
        while (l_special.nextQueue != null)
        {
            l_special = l_special.nextQueue;
            if (l_special.priorityQueue == 65535)
            {
                break;
            }
            if (this._isAliveMonsterSide(l_special))
            {
                if (l_special.pCharInfo.GetUnitCategory() == UNIT_CATEGORY.MONSTER_EX || l_special.pCharInfo.GetUnitCategory() == UNIT_CATEGORY.SPECIAL)
                {
                    success = true;
                    break;
                }
            }
        }

        if (btl_playdata.IsBattleLoadPlayMode())
        {
            success = true;
        }

        BTL_AI_PARAM param;
        ACTION_CHAR_LIST l_curr = this.m_head;
        bool firstRunaway = true;
        bool firstMonster = true;
        while (l_curr.nextQueue != null)
        {
            l_curr = l_curr.nextQueue;
            if (l_curr.priorityQueue == 65535)
            {
                break;
            }
            if (l_curr.alive)
            {
                param = l_curr.pCharInfo.ai_params;
                GROUP_ID gid = l_curr.pCharInfo.group_id;
                if (success)
                {
                    // On success only the first living unit whose action_id is RUNAWAY_P keeps its
                    // action. Every other living unit on either side has both counts zeroed.
                    if (param.action_id == ACTION_LIST_E.RUNAWAY_P && firstRunaway)
                    {
                        firstRunaway = false;
                    }
                    else
                    {
                        param.action_count = 0;
                        param.action_count_max = 0;
                    }
                }
                else if (gid != GROUP_ID.HEROES && gid != GROUP_ID.NPC)
                {
                    if (firstMonster)
                    {
                        firstMonster = false;
                    }
                    else if (!dq_ctrl_ext.IsRunEventBattle() && dq_monster_ai.AIRandI(2, 0) == 0)
                    {
                        param.action_count = 0;
                        param.action_count_max = 0;
                    }
                }
                else if (param.action_id == ACTION_LIST_E.RUNAWAY_P && firstRunaway)
                {
                    firstRunaway = false;
                    param.end_status = BTL_END_STAT.RUNAWAY_NG;
                    param.end_status_supplier = l_curr.pCharInfo;
                }
                else
                {
                    param.action_count = 0;
                    param.action_count_max = 0;
                }
            }
        }
    }

    // プレイヤー側の威嚇に対するチェック.
    protected void _checkPlayerThreaten()
    {
        BTL_AI_PARAM param = null;
        ACTION_CHAR_LIST l_curr = this.m_head;
        bool firstThreaten = true;

        // Computed once before the loop, because each monster's table row is chosen against the
        // same difference.
        int levelDiff = _getPlayerSideLevel() - m_tileLevel;

        while (l_curr.nextQueue != null)
        {
            l_curr = l_curr.nextQueue;
            if (l_curr.priorityQueue == 65535)
            {
                break;
            }

            if (l_curr.alive)
            {
                param = l_curr.pCharInfo.ai_params;
                GROUP_ID gid = l_curr.pCharInfo.group_id;
                // Each monster-side unit (not HEROES or NPC) gets a threaten reaction. Player-side
                // units only keep the first THREATEN_P action.
                if (gid != GROUP_ID.HEROES && gid != GROUP_ID.NPC)
                {
                    if (dq_ctrl_ext.IsRunEventBattle())
                    {
                        // イベント戦闘の場合

                        if (dq_ctrl_ext.GetEventBattleMonsterGroupID() == EV_BTL.EV_BTL_SRAIM)
                        {
                            // In the EV_BTL_SRAIM event the unit's m_aActionCounter entry drops by
                            // one when the index is valid and the count is positive. rand() % 2
                            // then picks between NOREACTION and SURPRISED.
                            int idx = GetCharListIndex(l_curr.pCharInfo);

                            if (idx >= 0 && m_aActionCounter[idx] > 0)
                                m_aActionCounter[idx]--;

                            if ((Conversion.rand() % 2) == 1)
                                param.threaten = THREATEN.NOREACTION;        // なにもしない
                            else
                                param.threaten = THREATEN.SURPRISED;        // すくんでいる.
                        }
                        else
                        {
                            // Any other event battle makes every monster attack once: it gets one
                            // action and metamorphosis is not denied.
                            param.threaten = THREATEN.ATTACK;            // イベント戦闘の場合は攻撃.
                            param.action_count_max = 1;
                            param.action_count = 0;
                            param.action_deny_metamorphose = false;
                        }
                    }
                    else
                    {

                        // The monster's frighten value indexes aThreatRate. That entry's level is
                        // the threshold for the level difference.
                        BATTLE_TABLE.THREAT_RATE rate = getBattleTablePtr().aThreatRate[param.p_monster_data.frighten];
                        // レベル差で結果テーブルを選ぶ
                        int level = rate.level;
                        int sel;
                        // Row 0 is used when the player side is fewer than rate.level levels above
                        // the tile, and row 1 otherwise. For example, levelDiff 2 against level 3
                        // gives row 0.
                        if (levelDiff < level)
                        {
                            sel = 0;
                        }
                        else
                        {
                            sel = 1;
                        }
                        int resultIdx = sel;
                        // The four outcomes share one roll against a running total, in the fixed
                        // order runaway, surprised, attack, no_reaction. The first outcome whose
                        // cumulative sum reaches the dice wins. With rates 10, 20, 30, 40 and dice
                        // 25, 10 is below 25 and 30 reaches it, so the result is SURPRISED.
                        int dice = dq_monster_ai.AIRandI(1, 100);
                        bool decided = false;
                        int total = 0;
                        // 逃走判定
                        if (!decided)
                        {
                            total += rate.result[resultIdx].runaway;
                            if (total >= dice)
                            {
                                param.threaten = THREATEN.RUNAWAY;
                                decided = true;
                            }
                        }
                        // 威圧判定
                        if (!decided)
                        {
                            total += rate.result[resultIdx].surprised;
                            if (total >= dice)
                            {
                                param.threaten = THREATEN.SURPRISED;
                                decided = true;
                            }
                        }
                        // 攻撃判定
                        if (!decided)
                        {
                            total += rate.result[resultIdx].attack;
                            if (total >= dice)
                            {
                                param.threaten = THREATEN.ATTACK;
                                decided = true;
                                // 1回だけ行動する
                                param.action_count_max = 1;
                                param.action_count = 0;
                                param.action_deny_metamorphose = false;
                            }
                        }
                        // 何もしない判定
                        if (!decided)
                        {
                            total += rate.result[resultIdx].no_reaction;
                            if (total >= dice)
                            {
                                param.threaten = THREATEN.NOREACTION;
                                decided = true;
                            }
                        }
                        // If the four entries sum to less than the dice, the monster falls back to
                        // NOREACTION.
                        if (!decided)
                        {
                            param.threaten = THREATEN.NOREACTION;
                            decided = true;
                        }
                    }
                    // A monster that cowers or does nothing loses its turn on that end status (its line, 700 + the status).
                    if (param.threaten == THREATEN.SURPRISED) param.end_status = BTL_END_STAT.SUKUMI;
                    if (param.threaten == THREATEN.NOREACTION) param.end_status = BTL_END_STAT.NOREACTION;
                }
                else if (param.action_id == ACTION_LIST_E.THREATEN_P && firstThreaten)
                {
                    // Only the first living player-side unit choosing THREATEN_P keeps its action.
                    // Later ones, and player-side units with other actions, are cancelled.
                    firstThreaten = false;
                }
                else
                {
                    param.action_count = 0;
                    param.action_count_max = 0;
                }
            }
        }
    }

    // プレイヤー側の仲間を呼ぶのチェック
    protected void _checkPlayerTeamcall()
    {
        BTL_AI_PARAM param;
        ACTION_CHAR_LIST l_curr = this.m_head;
        bool first = true;
        while (l_curr.nextQueue != null)
        {
            l_curr = l_curr.nextQueue;
            if (l_curr.priorityQueue == 65535)
            {
                break;
            }
            if (l_curr.alive)
            {
                param = l_curr.pCharInfo.ai_params;
                GROUP_ID gid = l_curr.pCharInfo.group_id;
                // Every living monster-side unit loses its action while the player calls allies.
                if (gid != GROUP_ID.HEROES && gid != GROUP_ID.NPC)
                {
                    param.action_count = 0;
                    param.action_count_max = 0;
                }
                else if (param.action_id == ACTION_LIST_E.TEAM_CALL && first)
                {
                    // On the player side only the first TEAM_CALL unit in queue order keeps its
                    // action.
                    first = false;
                }
                else
                {
                    param.action_count = 0;
                    param.action_count_max = 0;
                }
            }
        }
    }


    // プレイヤー側の下がるのチェック
    protected void _checkPlayerTeamback()
    {
        BTL_AI_PARAM param;
        ACTION_CHAR_LIST l_curr = this.m_head;
        bool first = true;
        while (l_curr.nextQueue != null)
        {
            l_curr = l_curr.nextQueue;
            if (l_curr.priorityQueue == 65535)
            {
                break;
            }
            if (l_curr.alive)
            {
                param = l_curr.pCharInfo.ai_params;
                GROUP_ID gid = l_curr.pCharInfo.group_id;
                // Monster-side units are cancelled, as in _checkPlayerTeamcall.
                if (gid != GROUP_ID.HEROES && gid != GROUP_ID.NPC)
                {
                    param.action_count = 0;
                    param.action_count_max = 0;
                }
                else if (param.action_id == ACTION_LIST_E.TEAM_BACK && first)
                {
                    // The first player-side TEAM_BACK unit is reset. Its status_flag, both
                    // substatus slots and end_status are cleared, and it gets exactly one action.
                    // Other player-side units are cancelled.
                    first = false;

                    // 状態効果と終了ステータスの解除
                    {
                        param.status_flag = 0;
                        for (int ii = 0; ii < 2; ii++)
                        {
                            param.substatus[ii] = ACTION_SUBSTATUS_E.NULL;
                        }

                        param.end_status = BTL_END_STAT.NONE;

                        param.action_count = 0;
                        param.action_count_max = 1;
                        param.action_deny_metamorphose = false;
                    }
                }
                else
                {
                    param.action_count = 0;
                    param.action_count_max = 0;
                }
            }
        }
    }

    // 戦闘開始直後のモードチェック.
    protected void _firstAttack()
    {
        BTL_AI_PARAM param;
        ACTION_CHAR_LIST l_curr = this.m_head;
        bool first = true;
        while (l_curr.nextQueue != null)
        {
            l_curr = l_curr.nextQueue;
            if (l_curr.priorityQueue == 65535)
            {
                break;
            }
            if (l_curr.alive)
            {
                param = l_curr.pCharInfo.ai_params;
                GROUP_ID gid = l_curr.pCharInfo.group_id;
                // When the player strikes first, monster-side units lose their actions and the
                // player side is left as it is.
                if (this.m_firstAtk == FIRST_ATTACK.PLAYER)
                {
                    if (gid != GROUP_ID.HEROES && gid != GROUP_ID.NPC)
                    {
                        param.action_count = 0;
                        param.action_count_max = 0;
                    }
                }
                else if (this.m_firstAtk == FIRST_ATTACK.MONSTER)
                {
                    // When monsters strike first, every player-side unit is cancelled. The first
                    // monster in queue order keeps its action, and each later one loses it when
                    // AIRandI(2, 0) returns 0. Any other m_firstAtk value changes nothing.
                    if (gid != GROUP_ID.HEROES && gid != GROUP_ID.NPC)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else if (dq_monster_ai.AIRandI(2, 0) == 0)
                        {
                            param.action_count = 0;
                            param.action_count_max = 0;
                        }
                    }
                    else
                    {
                        param.action_count = 0;
                        param.action_count_max = 0;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Walks the whole queue up to the 65535 sentinel. For each affected unit it rewrites slot 0 of
    /// the act_ arrays, then copies that slot into the live action fields so the two agree.
    /// </summary>
    protected void _adjustConfusedPlayers()
    {
        ACTION_CHAR_LIST l_curr = m_head;

        while (l_curr.nextQueue != null)
        {
            l_curr = l_curr.nextQueue;
            if (l_curr.priorityQueue == 0xFFFF)
            {
                break;
            }

            // Only player-side units, that is GROUP_ID.HEROES, are changed here. Their alive flag is
            // not checked.
            GROUP_ID gid = l_curr.pCharInfo.group_id;
            if (gid == GROUP_ID.HEROES)
            {
                if ((l_curr.pCharInfo.GetState() & 262144L) != 0L)
                {
                    // こんらん中のプレイヤーは「わからない」行動にする.

                    l_curr.pCharInfo.ai_params.act_action_id[0] = ACTION_LIST_E.KONRAN_WAKARANAI;
                    // Action number -1, with a ONE-range target in ME direction on the unit's own
                    // group and list id, makes the unit target itself.
                    l_curr.pCharInfo.ai_params.act_action_no[0] = -1;
                    l_curr.pCharInfo.ai_params.act_direction[0] = TARGET_DIR.ME;
                    l_curr.pCharInfo.ai_params.act_range[0] = TARGET_RANGE.ONE;
                    l_curr.pCharInfo.ai_params.act_target_group_id[0] = l_curr.pCharInfo.group_id;
                    l_curr.pCharInfo.ai_params.act_target_group_list_id[0] = l_curr.pCharInfo.group_list_id;

                    // Slot 0 is copied into the current action fields so that later steps reading
                    // action_id, direction and the target fields see the replacement.
                    l_curr.pCharInfo.ai_params.action_id = l_curr.pCharInfo.ai_params.act_action_id[0];
                    l_curr.pCharInfo.ai_params.action_no = l_curr.pCharInfo.ai_params.act_action_no[0];
                    l_curr.pCharInfo.ai_params.direction = l_curr.pCharInfo.ai_params.act_direction[0];
                    l_curr.pCharInfo.ai_params.range = l_curr.pCharInfo.ai_params.act_range[0];
                    l_curr.pCharInfo.ai_params.target_group_id = l_curr.pCharInfo.ai_params.act_target_group_id[0];
                    l_curr.pCharInfo.ai_params.target_group_list_id = l_curr.pCharInfo.ai_params.act_target_group_list_id[0];
                    // Damage data is looked up from the action data's damageType only when action
                    // data exists. Otherwise it is set to null so no earlier damage entry remains.
                    l_curr.pCharInfo.ai_params.p_action_data = getActionDataPtr(l_curr.pCharInfo.ai_params.action_id);
                    if (l_curr.pCharInfo.ai_params.p_action_data)
                    {
                        l_curr.pCharInfo.ai_params.p_damage_data = getDamageDataPtr(l_curr.pCharInfo.ai_params.p_action_data.damageType);
                    }
                    else
                    {
                        l_curr.pCharInfo.ai_params.p_damage_data = null;
                    }
                }
            }
        }
    }

    // プレイヤー側のレベルを返す（ユニット1000がいればそのレベル、いなければ最大値）
    protected int _getPlayerSideLevel()
    {
        // Defaults to 1 when no living HEROES unit is found.
        int ret = 1;
        ACTION_CHAR_LIST l_curr = m_head;

        while (l_curr.nextQueue != null)
        {
            l_curr = l_curr.nextQueue;
            if (l_curr.priorityQueue == 0xFFFF)
            {
                break;
            }

            // 生死チェック.
            if (l_curr.alive == false)
                continue;

            GROUP_ID gid = l_curr.pCharInfo.group_id;
            if (gid != GROUP_ID.HEROES)
            {
                continue;
            }
            // Unit 1000 wins outright, even if an earlier hero was higher. For example, heroes at
            // 15 and then unit 1000 at 10 give 10, while heroes at 8 and 15 with no unit 1000 give
            // 15.
            if (l_curr.pCharInfo.unit_id == 1000)
            {
                ret = dq_monster_ai._g_getLevel(l_curr.pCharInfo);
                break;
            }
            if (ret < dq_monster_ai._g_getLevel(l_curr.pCharInfo))
            {
                ret = dq_monster_ai._g_getLevel(l_curr.pCharInfo);
            }
        }
        return ret;
    }

    // 第2チェック（行動のターゲット決定）
    public bool SecondCheck(BTL_CHARA_INFO pCharInfo, INTELLIGENCE intelligence)
    {
        // The handlers take no arguments and read m_pOwn and the marks, so _2ndchk_Init with
        // pCharInfo comes before the handler call.
        _2ndchk_Init(pCharInfo);
        int idx = pCharInfo.ai_params.p_action_data.secondChk[(int)intelligence];
        // afnSecondChk is indexed 0 to 117. An out-of-range entry asserts and falls back to
        // handler 0.
        if (idx < 0 || idx >= 118)
        {
            Debug.Assert(false);
            idx = 0;
        }
        // The handler's bool is the result: false means the action found no fitting target.
        bool ret = afnSecondChk[idx]();
        return ret;
    }

    protected bool _2ndchk_nocheck()
    {
        // Picks a targeting routine from direction and range alone, with no filtering, and always
        // returns true. The tests run in order, so NONE in either field, and then ME or BOTH
        // direction, take priority over any range.
        BTL_AI_PARAM param = m_pOwn.ai_params;
        if (param.direction == TARGET_DIR.NONE || param.range == TARGET_RANGE.NONE)
        {
            _2ndchk_null();
        }
        else if (param.direction == TARGET_DIR.ME)
        {
            _2ndchk_jibun_1();
        }
        else if (param.direction == TARGET_DIR.BOTH)
        {
            // BOTH goes to _2ndchk_zentai, which only sets the caller as the target.
            _2ndchk_zentai();
        }
        else if (param.range == TARGET_RANGE.ALL || param.range == TARGET_RANGE.ALL_OMIT_SELF)
        {
            _2ndchk_teki_or_mikata_zentai();
        }
        else if (param.range == TARGET_RANGE.GROUP || param.range == TARGET_RANGE.GROUP_OMIT_SELF)
        {
            _2ndchk_life_teki_or_mikata_group();
        }
        else if (param.range == TARGET_RANGE.ONE)
        {
            _2ndchk_life_teki_or_mikata_1();
        }
        else
        {
            // An unknown range asserts and falls back to targeting self.
            Debug.Assert(false);
            _2ndchk_null();
        }
        return true;
    }

    // 自分をターゲットにする
    protected bool _2ndchk_jibun_1()
    {
        // With no m_pOwn nothing is set, yet the method still returns true.
        if (m_pOwn != null)
        {
            BTL_AI_PARAM param = m_pOwn.ai_params;
            param.target_group_id = m_pOwn.group_id;
            param.target_group_list_id = m_pOwn.group_list_id;
        }
        return true;
    }

    /// <summary>
    /// This method and _2ndchk_null both just delegate to _2ndchk_jibun_1, so they target the
    /// caller.
    /// </summary>
    protected bool _2ndchk_zentai()
    {
        _2ndchk_jibun_1();
        return true;
    }

    protected bool _2ndchk_null()
    {
        _2ndchk_jibun_1();
        return true;
    }

    protected bool _2ndchk_teki_or_mikata_zentai()
    {
        // The side is left to _chooseSide with no filtering, and the method cannot fail.
        _chooseSide();
        return true;
    }

    protected bool _2ndchk_life_teki_or_mikata_group()
    {
        // Dead targets are removed first, so the random group or character is picked among the
        // rest.
        _eraseDeadTargetSide();
        _chooseRandomGroup();
        return true;
    }

    protected bool _2ndchk_life_teki_or_mikata_1()
    {
        _eraseDeadTargetSide();
        _chooseRandomChar();
        return true;
    }

    protected bool _2ndchk_life_mikata_1_confused()
    {
        BTL_AI_PARAM param = m_pOwn.ai_params;
        BTL_CHARA_INFO target = null;
        // Drops dead targets and the caller, then aims at the marked unit that _getNearestChar
        // returns for the caller's group and list id. Returns false when no mark remains or
        // nothing is returned.
        _eraseDeadTargetSide();
        _eraseMyself();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            target = _getNearestChar(m_pOwn.group_id, m_pOwn.group_list_id, true);
            if (!target)
            {
                return false;
            }
            param.target_group_id = target.group_id;
            param.target_group_list_id = target.group_list_id;
            return true;
        }
        return false;
    }

    protected bool _2ndchk_life_teki_1_until_die()
    {
        BTL_AI_PARAM param = m_pOwn.ai_params;
        _eraseDeadTargetSide();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            // The stored aim is reused while _isFoundChar still finds it. Otherwise a random
            // target is chosen and saved as the new aim, so the unit stays on one target across
            // turns until it is gone.
            if (_isFoundChar(param.aim_group_id, param.aim_group_list_id))
            {
                param.target_group_id = param.aim_group_id;
                param.target_group_list_id = param.aim_group_list_id;
                return true;
            }
            _chooseRandomChar();
            param.aim_group_id = param.target_group_id;
            param.aim_group_list_id = param.target_group_list_id;
            return true;
        }
        return false;
    }

    protected bool _2ndchk_life_teki_1_HP_min()
    {
        _eraseDeadTargetSide();
        _eraseHPFine();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_life_teki_1_bottom()
    {
        BTL_AI_PARAM param = m_pOwn.ai_params;
        _eraseDeadTargetSide();
        // Every group index from 0 to 5 except the current target_group_id is erased, leaving only
        // units in the preset target group.
        for (int group = 0; group < 6; group++)
        {
            if (group != (int)param.target_group_id)
            {
                _eraseGroup(group);
            }
        }
        // Walks backward from m_tail, so the last marked unit in queue order is chosen. Returns
        // false when none is marked.
        ACTION_CHAR_LIST l_curr = m_tail;
        while (l_curr.prevQueue != null)
        {
            l_curr = l_curr.prevQueue;
            if (l_curr.mark)
            {
                param.target_group_id = l_curr.pCharInfo.group_id;
                param.target_group_list_id = l_curr.pCharInfo.group_list_id;
                return true;
            }
        }
        return false;
    }

    protected bool _2ndchk_special_against_monster()
    {
        _eraseDeadTargetSide();
        // _calcDamage runs before the filters. Each status filter is followed by _undoMarks when
        // it leaves no mark at all.
        _calcDamage();
        _eraseStatusOn(8L);
        if (_getTargetCharCount(CHAR_E.MARK) <= 0)
        {
            _undoMarks();
        }
        _eraseStatusOn(262144L);
        if (_getTargetCharCount(CHAR_E.MARK) <= 0)
        {
            _undoMarks();
        }
        // _eraseHP_GT_Min has no undo step, so if it leaves nothing the method returns false.
        _eraseHP_GT_Min();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_special_against_player()
    {
        int count, dice, pos, rate;
        BTL_AI_PARAM param = m_pOwn.ai_params;
        _eraseDeadTargetSide();
        // The marked count minus one selects the row of aTargetPlayerRate. The dice runs from 1 to
        // 100 via rand() % 100 + 1.
        count = _getTargetCharCount(CHAR_E.MARK);
        if (count > 0)
        {
            count--;
            dice = Conversion.rand() % 100 + 1;
            pos = 0;
            // Subtracts each column's rate from the dice until a rate reaches what is left. With
            // row rates 50, 30, 20 and dice 70, column 0 leaves 20 and column 1 (30) reaches it,
            // so pos is 1. If no column reaches it, pos ends at 5.
            for (; pos < 5; pos++)
            {
                BATTLE_TABLE table = getBattleTablePtr();
                rate = table.aTargetPlayerRate[count, pos];
                if (rate >= dice)
                {
                    break;
                }
                dice -= rate;
            }
            // pos is capped at the last marked index, so it always names an existing marked unit.
            if (pos > count)
            {
                pos = count;
            }
            ACTION_CHAR_LIST l_curr = m_head;
            while (l_curr.nextQueue != null)
            {
                l_curr = l_curr.nextQueue;
                if (l_curr.priorityQueue == 0xFFFF)
                {
                    break;
                }
                if (!l_curr.mark)
                {
                    continue;
                }
                // pos counts down over marked units in queue order, and the unit met when it
                // reaches zero becomes the target. For example, pos 1 picks the second marked
                // unit.
                if (pos-- == 0)
                {
                    param.target_group_id = l_curr.pCharInfo.group_id;
                    param.target_group_list_id = l_curr.pCharInfo.group_list_id;
                    return true;
                }
            }
        }
        return false;
    }

    protected bool _2ndchk_seireinouta()
    {
        // Same as _2ndchk_teki_or_mikata_zentai: the side comes from _chooseSide and the method
        // always returns true.
        _chooseSide();
        return true;
    }

    protected bool _2ndchk_life_mikata_1_tanin_yuusen()
    {
        _eraseDeadTargetSide();
        // Allies other than the caller come first. Only when none is marked does it fall back to
        // itself, so it always returns true.
        _eraseMyself();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
        }
        else
        {
            _2ndchk_jibun_1();
        }
        return true;
    }

    protected bool _2ndchk_mahokantakei_1()
    {
        _eraseDeadTargetSide();
        // Drops candidates for which _eraseStatusOn with 2048 applies, then picks at random.
        // Returns false if no one is left.
        _eraseStatusOn(2048L);
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mahokantakei_group()
    {
        _eraseDeadTargetSide();
        _eraseStatusOn(2048L);
        // A group is kept only when its m_cChar is more than two thirds of its m_cCharAlive. For
        // example, 3 against 4 gives 9 > 8 and the group stays, while 2 against 3 gives 6 <= 6 and
        // it is erased.
        for (int group = 0; group < 6; group++)
        {
            if (m_cChar[group] * 3 <= m_cCharAlive[group] * 2)
            {
                _eraseGroup(group);
            }
        }
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mahokantakei_zentai()
    {
        _eraseDeadTargetSide();
        // Counts marks before and after the 2048 filter, and the side is chosen only when more
        // than two thirds remain. For example, 3 of 3 passes, while 2 of 3 gives 6 > 6, which is
        // false, so it fails.
        int before = _getTargetCharCount(CHAR_E.MARK);
        _eraseStatusOn(2048L);
        int after = _getTargetCharCount(CHAR_E.MARK);
        if (after * 3 > before * 2)
        {
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_megante_forN()
    {
        // Usable only at or below a third of max HP. With max 90, current 30 gives 90, which is
        // not above 90, so the side is chosen; 31 gives 93 and fails.
        if (dq_monster_ai._g_getCurrentHP(m_pOwn) * 3 > dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            return false;
        }
        _chooseSide();
        return true;
    }

    protected bool _2ndchk_megante_forK()
    {
        // This variant's threshold is half. With max 90, current 45 passes and 46 fails.
        if (dq_monster_ai._g_getCurrentHP(m_pOwn) * 2 > dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            return false;
        }
        _chooseSide();
        return true;
    }

    protected bool _2ndchk_rariho_forN()
    {
        _eraseDeadTargetSide();
        _eraseStatusOn(16L);
        // The choice is at group level: returns false when _getTargetGroupCount finds no marked
        // group after the dead and 16 filters.
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_rariho_forK()
    {
        // These _forK handlers run a _2ndchk_mahokantakei handler first. They go on to the
        // matching _forN handler only when the first one succeeded, and return the _forN result.
        if (_2ndchk_mahokantakei_group())
        {
            return _2ndchk_rariho_forN();
        }
        return false;
    }

    protected bool _2ndchk_manusa_forNK()
    {
        _eraseDeadTargetSide();
        _eraseStatusOn(448L);
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mahoton_forN()
    {
        _eraseDeadTargetSide();
        _eraseStatusOn(32768L);
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mahoton_forK()
    {
        _eraseDeadTargetSide();
        // Adds two filters on top of those in _2ndchk_mahoton_forN: the 2048 status filter and
        // _eraseMPZero.
        _eraseStatusOn(32768L);
        _eraseStatusOn(2048L);
        _eraseMPZero();
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_medapani_forP_forN()
    {
        _eraseDeadTargetSide();
        _eraseStatusOn(262144L);
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_medapani_forP_forK()
    {
        if (_2ndchk_mahokantakei_group())
        {
            return _2ndchk_medapani_forP_forN();
        }
        return false;
    }

    protected bool _2ndchk_medapani_forM_forN()
    {
        // Uses the same filters as _2ndchk_medapani_forP_forN but picks one character instead of a
        // group.
        _eraseDeadTargetSide();
        _eraseStatusOn(262144L);
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_medapani_forM_forK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            return _2ndchk_medapani_forM_forN();
        }
        return false;
    }

    protected bool _2ndchk_mahotora_forN()
    {
        _eraseDeadTargetSide();
        _eraseMPZero();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mahotora_forK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            return _2ndchk_mahotora_forN();
        }
        return false;
    }

    protected bool _2ndchk_mahokanta_forN()
    {
        // Fails when the caller's own status already has the 2048 bit. Otherwise it targets
        // itself.
        if ((dq_monster_ai._g_getCurrentStatus(m_pOwn) & 2048L) != 0L)
        {
            return false;
        }
        _2ndchk_jibun_1();
        return true;
    }

    protected bool _2ndchk_mahokanta_forK()
    {
        // direction is switched to ENEMY while the mark helpers run, and set back to ME on both
        // return paths.
        m_pOwn.ai_params.direction = TARGET_DIR.ENEMY;
        _eraseDeadTargetSide();
        _eraseStatusOn(32768L);
        _eraseMPZero();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            // Restored before delegating, since _2ndchk_mahokanta_forN decides on the caller
            // itself.
            m_pOwn.ai_params.direction = TARGET_DIR.ME;
            return _2ndchk_mahokanta_forN();
        }
        m_pOwn.ai_params.direction = TARGET_DIR.ME;
        return false;
    }

    protected bool _2ndchk_rukani_forN()
    {
        _eraseDeadTargetSide();
        _eraseDefenceZero();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_rukani_forK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            _eraseRukaniMax();
            return _2ndchk_rukani_forN();
        }
        return false;
    }

    protected bool _2ndchk_rukanan_forN()
    {
        _eraseDeadTargetSide();
        _eraseDefenceZero();
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_rukanan_forK()
    {
        if (_2ndchk_mahokantakei_group())
        {
            _eraseRukaniMax();
            return _2ndchk_rukanan_forN();
        }
        return false;
    }

    protected bool _2ndchk_sukara_forN()
    {
        _eraseDeadTargetSide();
        _eraseDefenceMax();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_sukara_forK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            return _2ndchk_sukara_forN();
        }
        return false;
    }

    protected bool _2ndchk_jisukara_forNK()
    {
        // Targets self only while current defence is strictly below the limit from
        // _getLimitDefence. At or above the limit the method returns false.
        int limit = _getLimitDefence(m_pOwn);
        if (dq_monster_ai._g_getCurrentDefence(m_pOwn) < limit)
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_tasukara_forN()
    {
        _eraseDeadTargetSide();
        _eraseDefenceMax();
        _eraseMyself();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        // With no other candidate left, the result falls back to _2ndchk_jisukara_forNK, which
        // targets the caller if its own defence is below the limit.
        return _2ndchk_jisukara_forNK();
    }

    protected bool _2ndchk_tasukara_forK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            return _2ndchk_tasukara_forN();
        }
        return false;
    }

    protected bool _2ndchk_sukuruto_forNK()
    {
        _eraseDeadTargetSide();
        _eraseDefenceMax();
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_piorimu_forNK()
    {
        _eraseDeadTargetSide();
        _eraseAgilityMax();
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bomios_forN()
    {
        _eraseDeadTargetSide();
        _eraseAgilityZero();
        if (_getTargetGroupCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomGroup();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bomios_forK()
    {
        if (_2ndchk_mahokantakei_group())
        {
            return _2ndchk_bomios_forN();
        }
        return false;
    }

    protected bool _2ndchk_fubaha_forNK()
    {
        // Needs bit 1 of battleFlags. Without it the method fails before any marking.
        if ((m_pOwn.ai_params.battleFlags & 1) == 0)
        {
            return false;
        }
        _eraseDeadTargetSide();
        _eraseStatusOn(1024L);
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            // A whole side becomes the target once any mark survives the 1024 status filter.
            _chooseSide();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bikilt_forN()
    {
        _eraseDeadTargetSide();
        _eraseStatusOn(512L);
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_bikilt_forK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            return _2ndchk_bikilt_forN();
        }
        return false;
    }

    protected bool _2ndchk_mosyasu_forN()
    {
        _eraseDeadTargetSide();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_mosyasu_forK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            // After _2ndchk_mahokantakei_1 passes, dead units are dropped again and
            // _eraseStillMosyasu is applied before the random pick.
            _eraseDeadTargetSide();
            _eraseStillMosyasu();
            if (_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
            return false;
        }
        return false;
    }

    protected bool _2ndchk_hoimi_forNK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            // _eraseHP_GE_Half is applied only after _2ndchk_mahokantakei_1 has passed. The random
            // pick follows it.
            _eraseHP_GE_Half();
            if (_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
        }
        return false;
    }

    protected bool _2ndchk_jihoimi_forNK()
    {
        // Requires HP strictly below half. With max 100, current 49 gives 98 < 100 and the unit
        // targets itself, while 50 does not.
        if (dq_monster_ai._g_getCurrentHP(m_pOwn) * 2 < dq_monster_ai._g_getMaxHP(m_pOwn))
        {
            _2ndchk_jibun_1();
            return true;
        }
        return false;
    }

    protected bool _2ndchk_tahoimi_forNK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            _eraseHP_GE_Half();
            _eraseMyself();
            if (_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
            // When no other marked unit remains, falls back to _2ndchk_jihoimi_forNK on the
            // caller.
            return _2ndchk_jihoimi_forNK();
        }
        return false;
    }

    protected bool _2ndchk_behomara_forNK()
    {
        _eraseDeadTargetSide();
        _eraseHP_GE_Half();
        int marked = _getTargetCharCount(CHAR_E.MARK);
        int alive = _getTargetCharCount(CHAR_E.ALIVE);
        // Goes on when marked units are at least two thirds of the ALIVE count, e.g. 2 of 3 gives
        // 6 >= 6. The result then comes from _2ndchk_mahokantakei_zentai.
        if (marked * 3 >= alive * 2)
        {
            return _2ndchk_mahokantakei_zentai();
        }
        return false;
    }

    protected bool _2ndchk_zaoriku_forNK()
    {
        _eraseAliveTargetSide();
        if (_getTargetCharCount(CHAR_E.MARK) > 0)
        {
            _chooseRandomChar();
            // After the random pick, the chosen target is looked up in the caller's side list from
            // ChooseSide to get its unit_id.
            int unitId = -1;
            BTL_CHARA_INFO target = null;
            // The list holds at most 32 entries, the limit passed to ChooseSide.
            BTL_CHARA_INFO[] list = new BTL_CHARA_INFO[32];
            int sideNum = dq_battle.btlChrMan.ChooseSide(m_pOwn.IsSide(), list, 32, false, true, false, -1, false);
            if (sideNum <= 0)
            {
                return false;
            }
            for (int ii = 0; ii < sideNum; ii++)
            {
                target = list[ii];
                if (target.group_id == m_pOwn.ai_params.target_group_id && target.group_list_id == m_pOwn.ai_params.target_group_list_id)
                {
                    unitId = target.unit_id;
                    break;
                }
            }
            // If the target is not in the list, unitId stays -1 and the method fails.
            if (target == null || unitId <= 0)
            {
                return false;
            }
            // HERO units pass at once. Any other unit passes only when MemoryCheck2 reports its
            // one unit id as loaded.
            if (target.GetUnitCategory() == UNIT_CATEGORY.HERO)
            {
                return true;
            }
            // Only the first slot of the 12-entry array is filled, and it is passed with a count
            // of 1.
            int[] units = new int[12];
            units[0] = unitId;
            int loaded = buildMonster.btlBuildMonster.MemoryCheck2(units, 1);
            return loaded == 1;
        }
        return false;
    }

    protected bool _2ndchk_megazaru_forNK()
    {
        _eraseAliveTargetSide();
        int dead = _getTargetCharCount(CHAR_E.MARK);
        int exist = _getTargetCharCount(CHAR_E.EXIST);
        // Goes on when the marks are at least half of the EXIST count, e.g. 2 of 4 gives 4 >= 4.
        if (dead * 2 >= exist)
        {
            _chooseSide();
            // When IsSide() is 0 or below, the side choice stands without the memory check.
            if (m_pOwn.IsSide() <= 0)
            {
                return true;
            }
            BTL_CHARA_INFO chara = null;
            BTL_CHARA_INFO[] list = new BTL_CHARA_INFO[32];
            int sideNum = dq_battle.btlChrMan.ChooseSide(m_pOwn.IsSide(), list, 32, false, true, false, -1, false);
            if (sideNum <= 0)
            {
                return false;
            }
            int[] units = new int[12];
            int unitNum = 0;
            // Collects the unit ids of the non-HERO units on the side. Success needs MemoryCheck2
            // to report all of them as loaded.
            for (int ii = 0; ii < sideNum; ii++)
            {
                chara = list[ii];
                if (chara.GetUnitCategory() != UNIT_CATEGORY.HERO)
                {
                    units[unitNum++] = chara.unit_id;
                }
            }
            int loaded = buildMonster.btlBuildMonster.MemoryCheck2(units, unitNum);
            if (loaded == unitNum)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    protected bool _2ndchk_kiari_forNK()
    {
        if (_2ndchk_mahokantakei_1())
        {
            // After _2ndchk_mahokantakei_1 passes, _eraseStatusOff with the 6291456 mask is
            // applied, then one unit is picked at random.
            _eraseStatusOff(6291456L);
            if (_getTargetCharCount(CHAR_E.MARK) > 0)
            {
                _chooseRandomChar();
                return true;
            }
        }
        return false;
    }
}
