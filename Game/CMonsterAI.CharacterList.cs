/*
 * Handles monster calling during battle, the per-round action-order and arrangement lists, and
 * debug dumps of the battle characters, as part of CMonsterAI. CanCallMonsters checks a call
 * against a total cap, loading room and field width, then claims free character slots and IDs, and
 * records the requested and placed counts that the getters report. _beginRound clears the 32 list
 * nodes and resets the head and tail sentinels, so it must run before _makeChara. _makeChara links
 * each character into two doubly linked lists: one ordered by action priority and one by a packed
 * group key. _killList removes nodes marked killRequest from both lists, and the predicates,
 * _countAliveChar and the print methods read those lists or the 32-entry character array.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using Debug = UnityEngine.Debug;

// サーバー側のソースを移植するために、わざと処理をC++的に書いているコードがある。

public partial class CMonsterAI : CppClass
{
    /// <summary>
    /// Returns how many requested monsters were actually placed (0 on any refusal) and fills
    /// result_num on each request entry. Example: 3 on field, 10 defeated, requests {A x3, B x7}
    /// give cInsert = 86 and id_array = A,A,A,B,B,B,B,B. If the memory check allows 8 but only 5
    /// fit, the call is refused, because there are two entries. With a single entry of 7, it would
    /// instead place 5.
    /// </summary>
    public int CanCallMonsters(
        ACTION_LIST_E action_id,
        int my_unit_id,
        GROUP_ID my_group_id,
        int my_group_list_id,
        int num_of_array,
        CALL_UNIT_INFO[] call_monster,
        bool memory_check_enabled = true,
        bool width_check_enabled = true)
    {
        // Both counters are cleared at entry so that every early return leaves them at zero.
        m_cCallMonsters = 0;
        m_cAllowCallMonsters = 0;

        // 現在の総数.
        int uiCurrentNum = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, 32, true, false, false, -1, false);

        // 撤退数.
        int uiEscapeNum = dq_battle.BtlResult.GetDefeatedCount();

        // 残りの数
        int cInsert = 99 - uiCurrentNum - uiEscapeNum;

        // At most 8 IDs are collected, because the inner break stops at 8. The outer loop also
        // checks the cap, so no later request writes past it.
        int[] id_array = new int[12];

        // cMaxNum is the flattened request length, always 8 or fewer. cInsert above is the
        // remaining room under the 99-unit total cap, counting monsters on the field and those
        // already defeated; printCharacterList3 prints the same 99 as the maximum.
        int cMaxNum = 0;

        for (int i = 0; i < num_of_array; i++){
            // Each request entry contributes its unit_id num times, in request order, so earlier
            // entries take priority when the cap of 8 cuts the list.
            int call_unit_id = call_monster[i].unit_id;
            
            for (int j = 0; j < call_monster[i].num; j++) {
                id_array[cMaxNum++] = call_unit_id;
                if (cMaxNum >= 8) {
                    break;
                }
            }
            if (cMaxNum >= 8) {
                break;
            }
        }

        // 空き状況から判定.
        int cEmpty = 0;
        // cEmpty becomes the placement budget: how many of the flattened IDs can be loaded, or all
        // of them when the memory check is skipped.
        if (memory_check_enabled){
            cEmpty = buildMonster.btlBuildMonster.MemoryCheck2(id_array, cMaxNum);
        } 
        else {
            cEmpty = cMaxNum;
        }
        // A call is refused outright when nothing can be loaded.
        if (cEmpty <= 0) {
            return 0;
        }
        // With two or more request entries the call is all-or-nothing. A single entry may be
        // placed partially, up to the budget.
        if (num_of_array > 1 && cEmpty < cMaxNum){
            return 0;
        }

        // 置けるか.
        int cCanPut = 0;
        // cCanPut is how many of the IDs fit on the field beside the caller's party.
        if (width_check_enabled){
            cCanPut = buildMonster.btlBuildMonster.PartyWidthCheck(my_unit_id, my_group_id, id_array, cMaxNum);
        } 
        else {
            // When the width check is skipped, the field limit comes from the tile. A value of 0
            // is read as 12, and anything above 12 is clamped to 12.
            int cMonsterMax = dq_battle.EncountMonsters.TileInfo().cMaxMonster;
            if (cMonsterMax == 0) {
                cMonsterMax = 12;
            }
            if (cMonsterMax > 12) {
                cMonsterMax = 12;
            }

            // The field limit is measured against the monsters currently standing. Example: a
            // limit of 8 with 5 on field and cMaxNum 4 gives cCanPut = 3.
            int uiStayMonsterNum = dq_battle.btlChrMan.ChooseSide(GROUP_ABSID.MONSTER, null, 32, true, false, false, -1, false);

            cCanPut = cMaxNum;
            if (cCanPut > cMonsterMax - uiStayMonsterNum) {
                cCanPut = cMonsterMax - uiStayMonsterNum;
            }
        }
        // The same refusal rules as for cEmpty apply here: refuse when nothing fits, and refuse a
        // multi-entry call that does not fit completely.
        if (cCanPut <= 0) {
            return 0;
        }
        if (num_of_array > 1 && cCanPut < cMaxNum) {
            return 0;
        }

        // After this block cEmpty holds the smaller of the loadable and placeable counts, so the
        // placement loop below is bounded by both checks.
        if (cCanPut < cEmpty) {
            if (cCanPut <= 0) {
                return 0;
            }
            if (num_of_array > 1 && cCanPut < cMaxNum) {
                return 0;
            }
            // 置く数は都合上減っていれば置ける数であり、空いている数に合わせる。
            cEmpty = cCanPut;
        }

        // 配置.
        int ix_monster = 0;

        // ptr_ary collects the newly claimed character infos in placement order. Only its count is
        // used below, as the stop test.
        BTL_CHARA_INFO[] ptr_ary = new BTL_CHARA_INFO[32];
        int ptr_ary_num = 0;

        // The counters are cleared again before placement. From here on, m_cCallMonsters sums the
        // raw num of each visited entry, which is not capped at 8.
        m_cCallMonsters = 0;

        m_cAllowCallMonsters = 0;

        for (int i = 0; i < num_of_array; i++)
        {
            int call_unit_id = call_monster[i].unit_id;
            int num = call_monster[i].num;

            // result_num starts at zero for every visited entry, so callers can read per-entry
            // success even for entries that place nothing.
            call_monster[i].result_num = 0;

            m_cCallMonsters += num;

            GROUP_ID tmp_id = GROUP_ID.NONE;
            // A group is looked up only while both budgets remain. Any answer other than MONSTER_A
            // to MONSTER_D is turned into NONE, which blocks placement for the whole entry.
            if (cInsert > 0 && cEmpty > 0) {
                tmp_id = dq_battle.btlChrMan.GetProperGroupIDForMonster(
                    call_unit_id,
                    my_group_id,
                    call_monster[i].deny_to_call_to_free_group,
                    call_monster[i].deny_to_call_to_used_group);
                if (tmp_id != GROUP_ID.MONSTER_A &&
                    tmp_id != GROUP_ID.MONSTER_B &&
                    tmp_id != GROUP_ID.MONSTER_C &&
                    tmp_id != GROUP_ID.MONSTER_D) {
                    tmp_id = GROUP_ID.NONE;
                }
            }

            // Every copy of the entry is tried, but each placement spends one unit of cInsert and
            // one of cEmpty. Once either budget reaches zero, the remaining copies are skipped.
            for (int j = 0; j < num; j++){
                int scene_id = -1;
                int list_id = -1;
                int sub_id = -1;
                // tmp_id is NONE or a monster group here, so this comparison passes only when a
                // monster group was found. NONE sorts below HEROES, as _beginRound's
                // first-candidate test also relies on.
                if (tmp_id > GROUP_ID.HEROES && cInsert > 0 && cEmpty > 0)
                {
                    scene_id = dq_battle.btlChrMan.GetFreeSceneIDForMonster();
                    list_id = dq_battle.btlChrMan.GetFreeGroupListIDForMonster(tmp_id);
                    sub_id = dq_battle.btlChrMan.GetFreeSubIDForMonster(call_unit_id, SUBID_CONTROL_MODE_E.SUBID_CONTROL_MODE_NORMAL);
                }

                // A scene ID of 0 counts as unavailable, while sub and list IDs of 0 are accepted.
                // All three IDs must be free before a character slot is taken.
                if (scene_id > 0 && sub_id >= 0 && list_id >= 0 && cInsert > 0 && cEmpty > 0)
                {
                    BTL_CHARA_INFO tmp = dq_battle.btlChrMan.GetFreeCharaInfoForMonster(-1, -1);

                    // When no free character info is returned, the monster is skipped without
                    // spending budget.
                    if (tmp)
                    {
                        // unit_id and first_unit_id both start as the called unit, and the scene,
                        // group and sub IDs come from the free IDs found above.
                        tmp.unit_id = call_unit_id;
                        tmp.first_unit_id = call_unit_id;
                        tmp.scene_id = (short)scene_id;

                        tmp.group_id = tmp_id;
                        tmp.group_list_id = (short)list_id;
                        tmp.monster_sub_id = (short)sub_id;

                        ptr_ary[ptr_ary_num++] = tmp;
                        // call_reserved_tmp marks the slot as claimed by this call.
                        tmp.call_reserved_tmp = true;

                        call_monster[i].result_num += 1;

                        --cInsert;
                        --cEmpty;

                        ++ix_monster;
                    }
                }
            }

            // Placement stops after the entry that brings the count to 8. The check runs only
            // between entries, so an entry is never split by it.
            if( ptr_ary_num >= 8){
                break;
            }
        }

        // m_cAllowCallMonsters is the placed count, while m_cCallMonsters is the requested count.
        // Comparing the two gives how many were refused.
        m_cAllowCallMonsters = ix_monster;

        return ix_monster;
    }
    /// <summary>
    /// Clears only the requested count. The placed count has its own reset below.
    /// </summary>
    public void ResetCallMonsters()
    {
        m_cCallMonsters = 0;
    }

    public void ResetAllowCallMonsters()
    {
        m_cAllowCallMonsters = 0;
    }

    /// <summary>
    /// These getters report the values left by the last CanCallMonsters call or reset.
    /// </summary>
    public int GetCallMonsters() { return m_cCallMonsters; }
    public int GetAllowCallMonsters() { return m_cAllowCallMonsters; }

    // チーム技.
    public void ResetTeamTechCount()
    {
        team_tech_count = 0;
    }
    /// <summary>
    /// Increments before returning, so the first call after ResetTeamTechCount returns 1.
    /// </summary>
    public int CountupTeamTechCount()
    {
        return ++team_tech_count;
    }
    public int GetTeamTechCount()
    {
        return team_tech_count;
    }

    /// <summary>
    /// Has an effect only while an event battle runs with the EV_BTL_BOSS_RAPUSON_01 monster group.
    /// In that case it looks up unit 441 and turns on status 38 on it, with that unit as both
    /// source and target.
    /// </summary>
    public void SetSpecialCondtion()
    {
        if( dq_ctrl_ext.IsRunEventBattle() ){
            EV_BTL battle_id = dq_ctrl_ext.GetEventBattleMonsterGroupID();

            if (battle_id == EV_BTL.EV_BTL_BOSS_RAPUSON_01)
            {
                BTL_CHARA_INFO tmp;

                // When the unit is not found, nothing is applied.
                tmp = dq_battle.btlChrMan.SearchUnit(441, true, false, -1, false);
                if( tmp){
                    statTurnOn(tmp, 38, ACTION_LIST_E.NULL, tmp, STATUS_EFFECT_TYPE.SELF);
                }
            }
        }
    }

    /// <summary>
    /// Builds a single debug text in three parts: all 32 character slots, the action-order list,
    /// and the arrangement queue. It then prints the text with one Print call.
    /// </summary>
    public void printCharacterList()
    {
        BattleDebugString str = new BattleDebugString();

        // The loop below reads 32 entries from this array, and tests such as "if (ptr)" act as
        // null checks on entries and links.
        BTL_CHARA_INFO[] ptr_ary = dq_battle.btlChrMan.GetCharaInfoPtr();

        str.Add(string.Format("=========== [ Round : {0} ] ===========\n", getRoundCount()));
        str.Add("- Character List for All -\n");

        string charastr = string.Empty;
        for (int i = 0; i < 32; i++)
        {
            BTL_CHARA_INFO ptr = ptr_ary[i];

            int identification = -1;
            int unit_id = -1;
            int first_unit_id = -1;
            int begin_unit_id = -1;
            int mon_sub_id = -1;
            int mon_metamor_unit_id = -1;

            int scene_id = -1;
            GROUP_ID group_id = GROUP_ID.NONE;
            int group_list_id = -1;

            int cHP = -1;

            int ai_params_action_count = -1;
            int ai_params_action_count_max = -1;
            ACTION_LIST_E ai_params_action_id = ACTION_LIST_E.NONE;

            int appear_round = -1;
            int dead_round = -1;

            bool extinction = false;

            bool is_standby = false;

            // Fields stay at -1, NONE or false for an empty slot, and such a slot is dropped by
            // the check below.
            if (ptr)
            {
                identification = ptr.identification;

                unit_id = ptr.unit_id;
                first_unit_id = ptr.first_unit_id;
                begin_unit_id = ptr.begin_unit_id;
                mon_sub_id = ptr.monster_sub_id;
                mon_metamor_unit_id = ptr.metamorphose_unit_id;

                scene_id = ptr.scene_id;
                group_id = ptr.group_id;
                group_list_id = ptr.group_list_id;

                cHP = ptr.GetHp();

                ai_params_action_count = ptr.ai_params.action_count;
                ai_params_action_count_max = ptr.ai_params.action_count_max;
                ai_params_action_id = ptr.ai_params.action_id;

                appear_round = ptr.appear_round;
                dead_round = ptr.dead_round;

                extinction = ptr.extinction;

                // is_standby is read only for a positive unit_id; otherwise it shows as not
                // standing by.
                if (unit_id > 0)
                {
                    is_standby = ptr.is_standby;
                }
            }
            // A slot is skipped only when both scene_id and unit_id are -1. A slot with just one
            // of them set is still printed.
            if (scene_id == -1 && unit_id == -1)
            {
                continue;
            }

            // The uid part prints as unit(<begin<first):sub and then the metamorphose unit id, and
            // the text ends with "del" for extinction and "<Stay>" for standby.
            charastr += string.Format("[{0:d}]sid={1:d},uid[{2:d}(<{3:d}<{4:d}):{5:d}](m:{6:d}),grp[id={7:d}:listid={8:d}],act[id={9:d},cnt={10:d}/{11:d}],id={12:d},hp={13:d},Appear={14:d},Die={15:d}{16}{17}\n",
                i,
                scene_id, unit_id, begin_unit_id, first_unit_id, mon_sub_id, mon_metamor_unit_id,
                group_id, group_list_id,
                ai_params_action_id, ai_params_action_count, ai_params_action_count_max,
                identification,
                cHP, appear_round, dead_round,
                extinction ? "del" : string.Empty,
                is_standby ? "<Stay>" : string.Empty);
        }
        str.Add(charastr);

        // The walk starts at the head sentinel, which is never printed. It advances before
        // printing and stops when the reached node has no next, so after _beginRound the last row
        // is m_tail with priority FFFFH.
        ACTION_CHAR_LIST pList = m_head;
        int i2 = 0; // id.
        str.Add("- Character List for Action Order -\n");
        while (pList.next)
        {
            pList = pList.next;
            BTL_CHARA_INFO ptr = pList.pCharInfo;

            int unit_id = -1;       //!< キャラID.T単位でクリアする事になっただけで、アクション順確保時点ではUIDが入っているとは限らない。
            int monster_sub_id = -1;
            int scene_id = -1;      //!< 対象入れ物ID.&bconf の何番か.
            GROUP_ID group_id = GROUP_ID.NONE;          //!< 対象陣営ID.
            int group_list_id = -1; //!< 対象陣営内ID.

            if (ptr)
            {
                unit_id = ptr.unit_id;
                monster_sub_id = ptr.monster_sub_id;
                scene_id = ptr.scene_id;
                group_id = ptr.group_id;
                group_list_id = ptr.group_list_id;
            }

            // prio prints the action priority in hex. Equal priorities appear in the order they
            // were inserted, because _makeChara inserts after existing equal priorities.
            str.Add(string.Format("[{0:d}]sid={1:d},uid[{2:d}:{3:d}],grp[{4:d}:{5:d}],prio={6:x}H,alive={7:d}\n", i2, scene_id, unit_id, monster_sub_id, group_id, group_list_id, pList.priority, pList.alive));
            i2++;
        }

        ACTION_CHAR_LIST pList2 = m_head;
        int j2 = 0; // id.
        str.Add("- Character List for Arrangement -");

        string strings = string.Empty;
        // The arrangement queue is walked through nextQueue, and the 0xffff test stops before the
        // tail sentinel, so only real nodes are listed.
        while (pList2.nextQueue)
        {
            pList2 = pList2.nextQueue;
            // 0xffff is the priorityQueue that _beginRound gives m_tail.
            if (pList2.priorityQueue == 0xffff)
            {
                break;
            }
            BTL_CHARA_INFO ptr = pList2.pCharInfo;

            int unit_id = -1;       //!< キャラID.T単位でクリアする事になっただけで、アクション順確保時点ではUIDが入っているとは限らない。
            int monster_sub_id = -1;
            int scene_id = -1;      //!< 対象入れ物ID.&bconf の何番か.
            GROUP_ID group_id = GROUP_ID.NONE;              //!< 対象陣営ID.
            int group_list_id = -1; //!< 対象陣営内ID.

            if (ptr)
            {
                unit_id = ptr.unit_id;
                monster_sub_id = ptr.monster_sub_id;
                scene_id = ptr.scene_id;
                group_id = ptr.group_id;
                group_list_id = ptr.group_list_id;
            }

            // prioQ is the packed group key from _makeChara, with the group id in the high byte
            // and the list id in the low byte, printed in hex.
            strings += string.Format("[{0:d}]sid={1:d},uid[{2:d}:{3:d}],grp[{4:d}:{5:d}],prioQ={6:x}H,alive={7:d}\n", j2, scene_id, unit_id, monster_sub_id, group_id, group_list_id, pList2.priorityQueue, pList2.alive);
            j2++;
        }
        str.Add(strings);

        str.Add("===========================================\n");
        str.Print();
    }

    /// <summary>
    /// Logs each node of the action-order list as three lines: scene and name with status, then
    /// stats, then tame, IDs, action counters and rounds. The header shows the current battle
    /// round.
    /// </summary>
    public void printCharacterList2()
    {
        BattleDebug.Log(string.Format("========== StartStatus Action Order:Round={0} ============\n", dq_battle_cond.GetCurrentBattleRound()));

        // As in printCharacterList, the head is skipped. The tail, if it has no character info,
        // falls to -1 IDs and is dropped by the scene/unit check.
        ACTION_CHAR_LIST pList = m_head;
        while (pList.next)
        {
            pList = pList.next;
            BTL_CHARA_INFO ptr = pList.pCharInfo;

            int unit_id = -1;       //!< キャラID.T単位でクリアする事になっただけで、アクション順確保時点ではUIDが入っているとは限らない。
            int monster_sub_id = -1;

            int scene_id = -1;      //!< 対象入れ物ID.&bconf の何番か.
            GROUP_ID group_id = GROUP_ID.NONE;              //!< 対象陣営ID.
            int group_list_id = -1; //!< 対象陣営内ID.

            int level = -1;
            int hp_current = -1;
            int hp_max = -1;
            int mp_current = -1;
            int mp_max = -1;
            int attack = -1;

            int def_stand = -1;
            int def = -1;

            int agi_stand = -1;
            int agi = -1;

            long state = 0;
            ACTION_SUBSTATUS_E substate = ACTION_SUBSTATUS_E.NULL;

            int tame_level = 0;
            int tame_level_limit = 0;

            int ai_params_action_count = -1;
            int ai_params_action_count_max = -1;
            ACTION_LIST_E ai_params_action_id = ACTION_LIST_E.NONE;

            int appear_round = -1;
            int dead_round = -1;

            bool extinction = false;

            bool is_standby = false;

            string name = string.Empty;

            string sCharStatus = string.Empty;

            string status_tmp = null;
            string substatus_tmp = null;

            if (ptr)
            {
                unit_id = ptr.unit_id;
                monster_sub_id = ptr.monster_sub_id;
                scene_id = ptr.scene_id;
                group_id = ptr.group_id;
                group_list_id = ptr.group_list_id;

                level = ptr.sts_param.level;
                hp_current = ptr.GetHp();
                hp_max = ptr.GetHpMax();
                mp_current = ptr.GetMp();
                mp_max = ptr.GetMpMax();
                // Attack is taken from index 1 of power. Defence and agility print index 1 first
                // and index 0 after the slash.
                attack = ptr.sts_param.power[1];

                def_stand = ptr.sts_param.defence[0];
                def = ptr.sts_param.defence[1];

                agi_stand = ptr.sts_param.agility[0];
                agi = ptr.sts_param.agility[1];

                state = ptr.GetState();
                substate = ptr.GetSubState((int)ACTION_STATUS_ROW.SUBSTATUS);

                tame_level = ptr.GetTameLevel();
                tame_level_limit = ptr.GetTameLevelLimit();

                ai_params_action_count = ptr.ai_params.action_count;
                ai_params_action_count_max = ptr.ai_params.action_count_max;
                ai_params_action_id = ptr.ai_params.action_id;

                appear_round = ptr.appear_round;
                dead_round = ptr.dead_round;

                extinction = ptr.extinction;

                if (unit_id > 0)
                {
                    is_standby = ptr.is_standby;
                }

                // The name is filled through the ref parameter.
                btl_mess.automake_chara_name(unit_id, ptr, ref name, true);

                status_tmp = dq_battle.monsterAI.GetStatusMarkAll(state, ptr.ai_params.status_timer);
                substatus_tmp = dq_battle.monsterAI.GetSubstatusName(ACTION_STATUS_E.SKIPTURN, substate);

                // Without any status mark the status shows as "正常". A substatus name, when
                // present, is appended in brackets.
                if (string.IsNullOrEmpty(status_tmp)) status_tmp = "正常";  // normal

                if (!string.IsNullOrEmpty(substatus_tmp))
                {
                    sCharStatus = string.Format("{0} [{1}]", status_tmp, substatus_tmp);
                }
                else
                {
                    sCharStatus = status_tmp;
                }
            }

            // Nodes whose character has both IDs at -1, or that have no character at all, produce
            // no log output.
            if (scene_id == -1 && unit_id == -1)
            {
                continue;
            }

            if (string.IsNullOrEmpty(status_tmp)) status_tmp = string.Empty;
            if (string.IsNullOrEmpty(substatus_tmp)) substatus_tmp = string.Empty;

            string strings = string.Empty;

            // 1行めを連結
            strings += string.Format("{0:}:{1}  状態={2}{3}\n", scene_id, name, sCharStatus, is_standby ? "<待機>" : string.Empty);

            // 2行めを連結
            strings += string.Format("    LV{0},HP{1}/{2},MP{3}/{4},AT{5},DF{6}/{7},AG{8}/{9}\n",
                level,
                hp_current, hp_max, mp_current, mp_max,
                attack,
                def, def_stand, agi, agi_stand);

            // 3行めを連結
            strings += string.Format("    TAME{0}/{1},UID{2}:{3},GID{4}:{5},ACT{6}:{7}/{8},始R{9},終R{10}{11}\n",
                tame_level, tame_level_limit,
                unit_id, monster_sub_id,
                group_id, group_list_id,
                ai_params_action_id, ai_params_action_count, ai_params_action_count_max,
                appear_round,
                dead_round,
                extinction ? "<消>" : string.Empty);

            // ログに出力
            BattleDebug.Log(strings);
        }

        BattleDebug.Log("==========================================\n");
    }
    
    /// <summary>
    /// Logs the 32 character slots in array order rather than list order, with a header of the
    /// defeated count against the 99 cap. Each slot gets three lines like printCharacterList2, with
    /// an English status text.
    /// </summary>
    public void printCharacterList3()
    {
        BattleDebug.Log(string.Format("============= Finish：Defeated={0}/{1}MAX =============\n", dq_battle.BtlResult.GetDefeatedCount(), 99));

        BTL_CHARA_INFO[] ptr_ary = dq_battle.btlChrMan.GetCharaInfoPtr();
        for (int i = 0; i < 32; i++)
        {
            BTL_CHARA_INFO ptr = ptr_ary[i];

            int unit_id = -1;       //!< キャラID.ターンを跨いだユニットIDとしても使う.
            int first_unit_id = -1; //!< ターンを跨がないユニットID.ターン毎に同じという保証なし.
            int begin_unit_id = -1; //!< 最初の生成時のユニットID.
            int monster_sub_id = -1;

            int scene_id = -1;//!< 対象入れ物ID.&bconf の何番か.
            GROUP_ID group_id = GROUP_ID.NONE;//!< 対象陣営ID.
            int group_list_id = -1; //!< 対象陣営内ID.

            int level = -1;
            int hp_current = -1;
            int hp_max = -1;
            int mp_current = -1;
            int mp_max = -1;
            int attack = -1;

            int def_stand = -1;
            int def = -1;

            int agi_stand = -1;
            int agi = -1;

            long state = 0;
            ACTION_SUBSTATUS_E substate = ACTION_SUBSTATUS_E.NULL;

            int tame_level = 0;
            int tame_level_limit = 0;

            int ai_params_action_count = -1;
            int ai_params_action_count_max = -1;
            ACTION_LIST_E ai_params_action_id = ACTION_LIST_E.NONE;

            int appear_round = -1;
            int dead_round = -1;

            bool extinction = false;

            bool is_standby = false;

            string name = string.Empty;

            string sCharStatus = string.Empty;

            string status_tmp = null;
            string substatus_tmp = null;

            if (ptr)
            {
                unit_id = ptr.unit_id;
                first_unit_id = ptr.first_unit_id;
                begin_unit_id = ptr.begin_unit_id;
                monster_sub_id = ptr.monster_sub_id;
                scene_id = ptr.scene_id;
                group_id = ptr.group_id;
                group_list_id = ptr.group_list_id;

                level = ptr.sts_param.level;
                hp_current = ptr.GetHp();
                hp_max = ptr.GetHpMax();
                mp_current = ptr.GetMp();
                mp_max = ptr.GetMpMax();
                attack = ptr.sts_param.power[1];

                def_stand = ptr.sts_param.defence[0];
                def = ptr.sts_param.defence[1];

                agi_stand = ptr.sts_param.agility[0];
                agi = ptr.sts_param.agility[1];

                state = ptr.GetState();
                substate = ptr.GetSubState((int)ACTION_STATUS_ROW.SUBSTATUS);

                tame_level = ptr.GetTameLevel();
                tame_level_limit = ptr.GetTameLevelLimit();

                ai_params_action_count = ptr.ai_params.action_count;
                ai_params_action_count_max = ptr.ai_params.action_count_max;
                ai_params_action_id = ptr.ai_params.action_id;

                appear_round = ptr.appear_round;
                dead_round = ptr.dead_round;

                extinction = ptr.extinction;

                if (unit_id > 0)
                {
                    is_standby = ptr.is_standby;
                }

                btl_mess.automake_chara_name(unit_id, ptr, ref name, true);

                status_tmp = dq_battle.monsterAI.GetStatusMarkAll(state, ptr.ai_params.status_timer);
                substatus_tmp = dq_battle.monsterAI.GetSubstatusName(ACTION_STATUS_E.SKIPTURN, substate);

                if (string.IsNullOrEmpty(status_tmp)) status_tmp = "Normal";  // normal

                if (!string.IsNullOrEmpty(substatus_tmp))
                {
                    sCharStatus = string.Format("{0} [{1}]", status_tmp, substatus_tmp);
                }
                else
                {
                    sCharStatus = status_tmp;
                }
            }

            if (scene_id == -1 && unit_id == -1)
            {
                continue;
            }

            if (string.IsNullOrEmpty(status_tmp)) status_tmp = string.Empty;
            if (string.IsNullOrEmpty(substatus_tmp)) substatus_tmp = string.Empty;

            string strings = string.Empty;

            // 1行めを連結
            strings += string.Format("{0}:{1} Status={2}{3}\n", scene_id, name, sCharStatus, is_standby ? "<Stay>" : string.Empty);

            // 2行めを連結
            strings += string.Format("    LV{0}, HP{1}/{2}, MP{3}/{4}, AT{5}, DF{6}/{7}, AG{8}/{9}\n",
                level,
                hp_current, hp_max, mp_current, mp_max,
                attack,
                def, def_stand, agi, agi_stand);

            // 3行めを連結
            strings += string.Format("    TAME{0}/{1}, UID{2}:{3}, GID{4}:{5}, ACT{6}:{7}/{8}, 始R{9}, 終R{10}{11}\n",
                tame_level, tame_level_limit,
                unit_id, monster_sub_id,
                group_id, group_list_id,
                ai_params_action_id, ai_params_action_count, ai_params_action_count_max,
                appear_round,
                dead_round,
                extinction ? "<消>" : string.Empty);

            // An extra line appears when the current unit_id differs from either stored id. It
            // prints first_unit_id, begin_unit_id and unit_id in that order.
            if (unit_id != first_unit_id || unit_id != begin_unit_id)
            {
                strings += string.Format("      UIDChng：Init={0} . Rstart={1} . Rend={2}\n", first_unit_id, begin_unit_id, unit_id);
            }

            // ログに出力
            BattleDebug.Log(strings);
        }

        BattleDebug.Log("===========================================\n");
    }

    /// <summary>
    /// Reports m_ExecWholeAction.
    /// </summary>
    public bool GetExecWholeAction() { return m_ExecWholeAction; }

    /// <summary>
    /// Takes a free node from the 32-node pool, links it into both lists and returns it, or returns
    /// null when the pool is full. A node counts as free while its pCharInfo is empty, so
    /// _beginRound or _killList must have cleared it first.
    /// </summary>
    protected ACTION_CHAR_LIST _makeChara(BTL_CHARA_INFO pCharInfo, int priority)
    {
        int i;
        ACTION_CHAR_LIST ptr = null;
        ACTION_CHAR_LIST next = null;

        // ACTION_CHAR_LIST構造体の空を探す.
        for (i = 0; i < 32; ++i)
        {
            next = m_aCharList[i];
            if (!next.pCharInfo) break;
        }
        // Running out of nodes trips the assert and yields null, and nothing is linked.
        if (i >= 32)
        {
            Debug.Assert(false); // BTL_CHARA_INFO分あれば足りてるはず.
            return null;
        }

        // 行動順番リストに差し込む.
        ptr = m_head;
        // The loop stops at the first node with a greater priority, or at m_tail, whose next is
        // empty. The new node always goes before that node, never after the tail. Example: with
        // priorities 10,20,20,30, a new 20 lands between the second 20 and 30.
        while (ptr.next)
        {
            ptr = ptr.next;
            if (ptr.priority > priority) break;
        }

        // The node is spliced in before ptr. ptr.prev is always set here because the head sentinel
        // precedes every node.
        next.prev = ptr.prev;
        next.next = ptr;
        ptr.prev.next = next;
        ptr.prev = next;

        // The key packs the group id into the high byte and the list id into the low byte, the
        // same formula as MAKE_PRIORITY. Example: group value 3 with list id 2 gives 0x0302.
        ushort tmp = (ushort)((((int)pCharInfo.group_id & 0xff) << 8) | (pCharInfo.group_list_id & 0xff));
        ptr = m_head;
        // The queue is sorted by the packed key in ascending order, and the walk stops at the tail
        // sentinel (0xffff).
        while (ptr.nextQueue)
        {
            ptr = ptr.nextQueue;
            if (ptr.priorityQueue == 0xffff) break;

            // On an equal key, a coin flip on the low byte of Conversion.rand() decides whether
            // the new node goes before this equal node or keeps walking. Ties therefore end up in
            // random order.
            if (ptr.priorityQueue == tmp)
            {
                if (Conversion.rand() % 256 < 128)
                    break;
            }
            else if (ptr.priorityQueue > tmp)
                break;
        }

        // This splice mirrors the action-list one, placing the node before ptr in the queue.
        next.prevQueue = ptr.prevQueue;
        next.nextQueue = ptr;
        ptr.prevQueue.nextQueue = next;
        ptr.prevQueue = next;

        // The fields are set after linking. A non-empty pCharInfo is what marks the node as used
        // for the next free-node search.
        next.alive = true;
        next.killRequest = false;
        next.firstPriority = false;
        next.priority = (ushort)priority;
        next.priorityQueue = tmp;
        next.pCharInfo = pCharInfo;

        return next;
    }

    /// <summary>
    /// Starts a round: it advances the round counter, marks every m_aGroup flag true, empties all
    /// list nodes, re-links the head and tail sentinels, recomputes the shared target tables, and
    /// points m_pCurrent at the head.
    /// </summary>
    protected void _beginRound()
    {
        if ((++m_cRound) < 0) m_cRound = 0; // プレイ時間中にオーバーフローすると死んでしまう

        // GROUP_ID用のフラグをクリア.
        for (int i = 0; i < 6; ++i)
            for (int j = 0; j < 6; ++j)
                m_aGroup[i, j] = true;

        // ACTION_CHAR_LIST構造体のクリア.
        for (int i = 0; i < 32; ++i)
            m_aCharList[i].ZeroClear();

        // The head sentinel links straight to the tail in both lists, so both lists start empty.
        m_head.ZeroClear();
        m_head.prev = null;
        m_head.prevQueue = null;
        m_head.next = m_tail;
        m_head.nextQueue = m_tail;

        // The tail gets 0xffff in both priority fields. The 0xffff checks in the queue walks and
        // the insertion loops in _makeChara rely on this value.
        m_tail.ZeroClear();
        m_tail.prev = m_head;
        m_tail.prevQueue = m_head;
        m_tail.priority = 0xffff;
        m_tail.priorityQueue = 0xffff;

        // 共有データをClear
        for (int t = 0; t <= 1; ++t)
        {
            // ppTarget is filled by ChooseSide, and num is how many entries it wrote.
            BTL_CHARA_INFO[] ppTarget = new BTL_CHARA_INFO[32];
            // Row t = 0 takes side value 1, and row t = 1 takes side value 0.
            int tmp = ((0 == t) ? 1 : 0);
            GROUP_ABSID absid = (GROUP_ABSID)tmp;
            int num = dq_battle.btlChrMan.ChooseSide(absid, ppTarget, 32,
                                 true, false, false, -1, false);

            // Only columns 2 and 3 of each row are computed. Columns 0 and 1, and any column with
            // no candidates, hold -1 in both tables.
            for (int i = 0; i < 4; ++i)
            {
                // 最もHPの低い味方.
                if (2 == i)
                {
                    m_ca_target_scene_id[t, i] = -1;
                    m_ca_target_identification[t, i] = -1;

                    int temp_HP = -1;

                    for (int j = 0; j < num; j++)
                    {
                        BTL_CHARA_INFO ptr = ppTarget[j];

                        // A negative temp_HP accepts the first candidate. After that, only a
                        // strictly lower HP replaces it, so ties keep the earliest in ppTarget
                        // order. Example: HP 30, 12, 12 picks the second.
                        if (ptr.GetHp() < temp_HP || temp_HP < 0)
                        {
                            m_ca_target_scene_id[t, i] = ptr.scene_id;
                            m_ca_target_identification[t, i] = ptr.identification;

                            temp_HP = ptr.GetHp();
                        }
                    }
                }
                // 最も仲間キャラ番号の大きい誰か.
                else if (3 == i)
                {
                    m_ca_target_scene_id[t, i] = -1;
                    m_ca_target_identification[t, i] = -1;
                    GROUP_ID tempgroup_id = GROUP_ID.NONE;
                    int templist_id = -1;

                    for (int j = 0; j < num; j++)
                    {
                        BTL_CHARA_INFO ptr = ppTarget[j];

                        bool flg = false;
                        // The first candidate is taken because tempgroup_id starts as NONE, which
                        // is below HEROES. After that, the choice goes to the largest group id,
                        // and then the largest list id within that group.
                        if (tempgroup_id < GROUP_ID.HEROES || templist_id < 0)
                        {
                            flg = true;
                        }
                        else
                        {
                            if (ptr.group_id > tempgroup_id)
                            {
                                flg = true;
                            }
                            if ((ptr.group_id == tempgroup_id) && (ptr.group_list_id > templist_id))
                            {
                                flg = true;
                            }
                        }
                        if (flg)
                        {
                            m_ca_target_scene_id[t, i] = ptr.scene_id;
                            m_ca_target_identification[t, i] = ptr.identification;
                            tempgroup_id = ptr.group_id;
                            templist_id = ptr.group_list_id;
                        }
                    }
                }
                else
                {
                    m_ca_target_scene_id[t, i] = -1;
                    m_ca_target_identification[t, i] = -1;
                }
            }
        }

        // Round iteration starts at the head sentinel, and the _isActiveChar and _isAliveChar
        // checks read m_pCurrent.
        m_pCurrent = m_head;
    }

    /// <summary>
    /// True when the current node is live, has no kill request, and its action count has not
    /// reached the maximum. HP is not checked here.
    /// </summary>
    protected bool _isActiveChar()
    {
        if (false == m_pCurrent.alive) return false;
        if (false != m_pCurrent.killRequest) return false;
        if (m_pCurrent.pCharInfo.ai_params.action_count >= m_pCurrent.pCharInfo.ai_params.action_count_max) return false;
        return true;
    }

    /// <summary>
    /// The same as _isActiveChar, plus the current HP must be above 0.
    /// </summary>
    protected bool _isAliveChar()
    {
        if (false == m_pCurrent.alive) return false;
        if (false != m_pCurrent.killRequest) return false;
        if (m_pCurrent.pCharInfo.ai_params.action_count >= m_pCurrent.pCharInfo.ai_params.action_count_max) return false;
        if (dq_monster_ai._g_getCurrentHP(m_pCurrent.pCharInfo) <= 0) return false;
        return true;
    }

    /// <summary>
    /// Nodes flagged firstPriority count as not alive for these side checks. The group-range tests
    /// depend on MONSTER_A to MONSTER_D being numbered consecutively.
    /// </summary>
    protected bool _isAliveMonsterSide(ACTION_CHAR_LIST pList)
    {
        if (false == pList.alive) return false;
        if (false != pList.killRequest) return false;
        if (false != pList.firstPriority) return false;
        if (pList.pCharInfo.group_id < GROUP_ID.MONSTER_A) return false;
        if (pList.pCharInfo.group_id > GROUP_ID.MONSTER_D) return false;
        if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0) return false;
        return true;
    }

    /// <summary>
    /// The player side is every group from HEROES to NPC, in enum order.
    /// </summary>
    protected bool _isAlivePlayerSide(ACTION_CHAR_LIST pList)
    {
        if (false == pList.alive) return false;
        if (false != pList.killRequest) return false;
        if (false != pList.firstPriority) return false;
        if (pList.pCharInfo.group_id < GROUP_ID.HEROES) return false;
        if (pList.pCharInfo.group_id > GROUP_ID.NPC) return false;
        if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0) return false;
        return true;
    }

    /// <summary>
    /// Counts only HEROES, excluding NPC.
    /// </summary>
    protected bool _isAlivePlayer(ACTION_CHAR_LIST pList)
    {
        if (false == pList.alive) return false;
        if (false != pList.killRequest) return false;
        if (false != pList.firstPriority) return false;
        if (pList.pCharInfo.group_id != GROUP_ID.HEROES) return false;
        if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0) return false;
        return true;
    }

    /// <summary>
    /// Counts only NPC.
    /// </summary>
    protected bool _isAliveNPC(ACTION_CHAR_LIST pList)
    {
        if (false == pList.alive) return false;
        if (false != pList.killRequest) return false;
        if (false != pList.firstPriority) return false;
        if (pList.pCharInfo.group_id != GROUP_ID.NPC) return false;
        if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) <= 0) return false;
        return true;
    }

    /// <summary>
    /// True for an occupied monster-side node that is not alive, has a kill request, or has HP of 0
    /// or less. Unlike the alive checks, firstPriority is ignored, so a firstPriority node with
    /// positive HP is neither alive nor dead.
    /// </summary>
    protected bool _isDeadMonsterSide(ACTION_CHAR_LIST pList)
    {
        // A node without character info, or with a negative unit_id, never counts as dead.
        if (!pList.pCharInfo) return false;
        if (pList.pCharInfo.unit_id < 0) return false;
        if (pList.pCharInfo.group_id < GROUP_ID.MONSTER_A) return false;
        if (pList.pCharInfo.group_id > GROUP_ID.MONSTER_D) return false;
        if (false == pList.alive) return true;
        if (false != pList.killRequest) return true;
        if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) > 0) return false;
        return true;
    }

    /// <summary>
    /// Player-side counterpart of _isDeadMonsterSide, over the HEROES to NPC range.
    /// </summary>
    protected bool _isDeadPlayerSide(ACTION_CHAR_LIST pList)
    {
        if (!pList.pCharInfo) return false;
        if (pList.pCharInfo.unit_id < 0) return false;
        if (pList.pCharInfo.group_id < GROUP_ID.HEROES) return false;
        if (pList.pCharInfo.group_id > GROUP_ID.NPC) return false;
        if (false == pList.alive) return true;
        if (false != pList.killRequest) return true;
        if (dq_monster_ai._g_getCurrentHP(pList.pCharInfo) > 0) return false;
        return true;
    }


    /// <summary>
    /// Every group other than HEROES counts here, including NPC and NONE.
    /// </summary>
    protected bool _isMonsterNPC(BTL_CHARA_INFO pCharInfo)
    {
        return (GROUP_ID.HEROES != pCharInfo.group_id);
    }

    /// <summary>
    /// Counts the living characters per group into m_cCharAlive, indexed by the high byte of each
    /// node's queue key, which is the group id as packed in _makeChara.
    /// </summary>
    protected void _countAliveChar()
    {
        for (int i = 0; i < 6; ++i) m_cCharAlive[i] = 0;

        ACTION_CHAR_LIST pList = m_head;
        while (pList.nextQueue)
        {
            pList = pList.nextQueue;
            // The walk stops at the tail sentinel, so the tail is never counted.
            if (pList.priorityQueue == 0xffff) break;

            if (_isAlivePlayerSide(pList) ||
                 _isAliveMonsterSide(pList))
                m_cCharAlive[pList.priorityQueue >> 8]++;
        }
    }

    /// <summary>
    /// Walks the action list from the head and removes each node with killRequest from both lists,
    /// then clears it so _makeChara can reuse it.
    /// </summary>
    protected void _killList()
    {
        ACTION_CHAR_LIST ptr = m_head;
        ACTION_CHAR_LIST next = null;
        while (ptr)
        {
            // next is read before the node is cleared, so the walk can continue past a removed
            // node. The loop ends when the tail's empty next is reached.
            next = ptr.next;
            if (ptr.killRequest)
            {
                ptr.prev.next = ptr.next;
                ptr.next.prev = ptr.prev;

                ptr.prevQueue.nextQueue = ptr.nextQueue;
                ptr.nextQueue.prevQueue = ptr.prevQueue;

                ptr.ZeroClear();
            }
            ptr = next;
        }
    }

    /// <summary>
    /// Packs a group id and a list id the same way as the queue key in _makeChara. Example: group
    /// value 2 with list id 5 gives 0x0205.
    /// </summary>
    private int MAKE_PRIORITY(GROUP_ID gid, int glid)
    {
        return (((int)gid & 0xff) << 8) | (glid & 0xff);
    }

    /**
     * 距離的に一番近いキャラを探す.
     * @param   group_id        種族ID
     * @param   group_list_id   グループリストID
     */
    protected BTL_CHARA_INFO _getNearestChar(GROUP_ID group_id, int group_list_id, bool confused = false)
    {
        // The distance between two characters is the absolute difference of their packed keys, so
        // list ids within one group count 1 per step and each group step counts 256.
        int my_priority = MAKE_PRIORITY(group_id, group_list_id);
        BTL_CHARA_INFO target = null;
        int tmp = -1;
        BTL_CHARA_INFO[] ptr_ary = dq_battle.btlChrMan.GetCharaInfoPtr();
        for (int i = 0; i < 32; i++)
        {
            BTL_CHARA_INFO ptr = ptr_ary[i];

            // A player-side caller (HEROES or NPC) only considers player-side characters, and any
            // other caller only considers non-player characters.
            if ((group_id == GROUP_ID.HEROES || group_id == GROUP_ID.NPC)
                 && (ptr.group_id != GROUP_ID.HEROES && ptr.group_id != GROUP_ID.NPC))
            {
                continue;
            }
            if (group_id != GROUP_ID.HEROES && group_id != GROUP_ID.NPC
                 && (ptr.group_id == GROUP_ID.HEROES || ptr.group_id == GROUP_ID.NPC))
            {
                continue;
            }
            if (ptr.GetHp() <= 0) continue;
            if (ptr.IsStandby()) continue;
            // When confused, the caller's own group and list slot is excluded, so it cannot pick
            // itself.
            if (confused && ptr.group_id == group_id && ptr.group_list_id == group_list_id) continue;

            int tar_priority = MAKE_PRIORITY(ptr.group_id, ptr.group_list_id);

            int a = Conversion.abs(my_priority - tar_priority);
            // A negative tmp accepts the first candidate. After that, only a strictly smaller
            // distance wins, so ties keep the lowest array index. Example: from list 2, candidates
            // at lists 1 and 3 both sit at distance 1, and list 1 wins if it comes first.
            if (tmp > a || tmp < 0)
            {
                target = ptr;
                tmp = a;
            }
        }

        // When no candidate passes the filters, the assert fires and null is returned.
        Debug.Assert(target);

        return target;
    }

    /**
     * プレイヤーの行動予約パート.
     * @param   pCharInfo   BTL_CHARA_INFOのポインタ.
     */
    protected void _execPlayerAIReserve(BTL_CHARA_INFO pCharInfo)
    {
        // Characters that cannot act get no reservation, and their ai_params stay unchanged.
        if (!pCharInfo.CanAction(false, false))
        {
            return;
        }
        // The planner receives the head of the action-order list and the AI data loaded for this
        // character's scene and AI type.
        CPlayerAI2 cPlayerAI = new CPlayerAI2();
        BTL_AI_PARAM pAI = pCharInfo.ai_params;
        DQ_AI_THINK_PARAM pThinkData;
        user_param.DQ_AI_PARAM pAIDataPtr = new user_param.DQ_AI_PARAM();
        user_param.GetPlayerAiActionParam(pCharInfo.scene_id, pAIDataPtr, (int)pCharInfo.ai_params.playerAIType, false);

        cPlayerAI.SetArgs(null, m_head, pAIDataPtr);

        pThinkData = cPlayerAI.CalcReserveAct(pCharInfo);
        // A result with an action id of 0 or below writes nothing to the AI params.
        if ((int)pThinkData.action_id > 0)
        {
            pAI.action_id = pThinkData.action_id;
            pAI.target_group_id = pThinkData.target_group_id;
            pAI.target_group_list_id = pThinkData.target_group_list_id;

            // Direction and range are copied only when action data exists for the chosen id.
            // Otherwise the previous values remain.
            pAI.p_action_data = getActionDataPtr(pAI.action_id);
            if (pAI.p_action_data)
            {
                pAI.direction = pAI.p_action_data.direction;
                pAI.range = pAI.p_action_data.range;
            }

            // 連続で使用できないアクションは事前に抜いているので、
            // その事をこの行動選択で使用したという事はありえない.
            pAI.action_count = 0;
            // The reserved action is set up for exactly one execution this round.
            pAI.action_count_max = 1;
            pAI.action_deny_metamorphose = false;

            dq_player_ai.AI_PRINTF(string.Format("AI予約系行動確認：アクションID = {0}({1}) スコア = {2:F2}\n", pAI.action_id, action_name.GetActionNameEx(pAI.action_id), pThinkData.score));
        }
    }
}
