/*
 * Runs the field menu's spell casting, destination choice, the SHIEF_NOSE message, the
 * TAC_FULLFILL message playback, the tactics popup, the party-order swap wait and the
 * per-character equipment flow. The work is split between static key handlers and event steps. The
 * key handlers are KEYINIT when a key becomes active, SELKEY on cursor input, OK_2 and CANCEL_2 on
 * confirm and back, and ALWAYS or WAIT handlers each frame. In the _EVM_ event steps, the fast
 * flag marks the first call. Handlers pass control by naming the next key in SetActiveKey or by
 * driving a DQMENU_BANK_E bank, and share data through static fields rather than arguments. A
 * spell moves from k_fld_spell_sel, optionally through k_field_spell_target or k_field_jumpto, to
 * k_fld_spell_decide, which plays the messages built from the result stored with
 * SetSpellActionResult; the equipment flow alternates k_tac_equip and k_tac_equip_wait, moving
 * _tac_equip_progress slot by slot from equipStartItem until it reaches 5.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Schema;
public static class fldcmd_tactics
{
    /// <summary>
    /// Capacity handed to dq_mapinfo.GetRulaMapNo by check_rula_ability when it fills
    /// normal_cmd._rula_map_no, so at most this many destinations can be listed.
    /// </summary>
    public const int RULA_MAPMAX = 160;
    public const int RULA_ONEPAGE_NUM = 7;
    public const int VIEWSTS_SPELLLIST_MAX = 9;
    public const int VIEWSTS_TOKUGILIST_MAX = 9;
    /// <summary>
    /// Size of the shared _tmp_skill_mesinfo buffer; _tmp_skill_mesinfo_make writes at most one
    /// entry per input entry, so a list longer than this would not fit that buffer.
    /// </summary>
    public const int FLD_SKILLINFO_MAX = 64;
    /// <summary>
    /// Besides its name, this count is used by _tacequip_enable_equip_list as the number of
    /// equipment board cells it lays out each time (12, a board four cells wide and three tall).
    /// </summary>
    public const int VIEWSTS_SKILLLIST_MAX = 12;
    public const int DEF_CHG_ORDERALL = 4;
    /// <summary>
    /// Row offset added to the saved tactic's row when the tactics popup cursor is placed; at 0 the
    /// converted tactic row is used unchanged.
    /// </summary>
    public const int TACSEL_OFS_SELL = 0;
    /// <summary>
    /// Number of destinations found by the last check_rula_ability call; _KEY_FIELD_CMD_JUMPTO_OK_2
    /// rejects any selected index at or past this count.
    /// </summary>
    public static short _rula_map_num = default;
    /// <summary>
    /// Reset to 0 by every check_rula_ability call.
    /// </summary>
    public static int _rula_page_no = default;
    /// <summary>
    /// Destination value chosen for the jump: -1 after check_rula_ability, then the _rula_map_no
    /// entry picked in JUMPTO_OK_2, which DECIDE_ALWAYS copies into DQCmdArg.endvol[0] when the
    /// action is RULA.
    /// </summary>
    public static int _rula_jump_no = default;
    /// <summary>
    /// Ability that opened the destination list; when it is RULA the jump-to handlers treat the
    /// flow as a spell, and for any other value they treat it as an item and return to the item
    /// keys.
    /// </summary>
    public static short jumpto_ability = default;
    public static short jumpto_itemno = default;
    /// <summary>
    /// Step of the SHIEF_NOSE message exchange: KEYINIT sets 0, and MES_NEXT sets 10 after showing
    /// the second message, so its next call closes the window.
    /// </summary>
    public static short shief_nose_progress;
    /// <summary>
    /// States of the k_tac_equip_wait ALWAYS handler; WAIT_INIT picks one and the ALWAYS switch
    /// moves between them, returning to LOADWAIT after the curse message.
    /// </summary>
    public enum eTACEQUIP_WAIT_PROGRESS : int
    {
        TACEQWAIT_LOADWAIT = 0, TACEQWAIT_CURSE = 10, TACEQWAIT_NOTEQUIP = 100, TACEQWAIT_THROUGH = 200,
    }

    /// <summary>
    /// Modes of SetupTacEquipChange: FADEIN lays out and fades in the equipment board, FADEOUT
    /// fades it out, OFF hides it; DISPLAY_ON and DISPLAY_OFF call them in that order.
    /// </summary>
    public enum eTACEQ_CHANGE : int
    {
        TACEQ_FADEIN, TACEQ_FADEOUT, TACEQ_OFF,
    }

    /// <summary>
    /// Shared buffer with FLD_SKILLINFO_MAX entries, of the kind filled by _tmp_skill_mesinfo_make.
    /// </summary>
    public static fldcmd_tactics.SKILL_MESINFO[] _tmp_skill_mesinfo = new fldcmd_tactics.SKILL_MESINFO[FLD_SKILLINFO_MAX];
    /// <summary>
    /// One display line group for a learned skill: the action id, its name text, the number of text
    /// lines the name takes (m_gyou) and the skill type; _tmp_skill_mesinfo_make does not set
    /// chara_id.
    /// </summary>
    public struct SKILL_MESINFO
    {
        public short m_action_id;
        public string m_str;
        public short m_gyou;
        public char chara_id;
        public char sk_type;
    }

    public static char tactics_party_change_phase = default;
    /// <summary>
    /// The two party order indexes being swapped; _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT maps each
    /// through the current party line to the unit whose face part has to be reattached.
    /// </summary>
    public static char[] tactics_party_change_chara_order = new char[2];
    /// <summary>
    /// Equipment slot now being edited, as an EQUIP_ITEM value: DISPLAY_ON starts it at
    /// equipStartItem, WAIT_ALWAYS adds _tac_equip_progress_dir after each choice, CANCEL_2 steps
    /// it back, and 5 or more ends the flow.
    /// </summary>
    public static sbyte _tac_equip_progress = default;
    /// <summary>
    /// How far WAIT_ALWAYS moves _tac_equip_progress: KEYINIT sets 0 and the confirm handlers set
    /// 1, so only a confirmed choice moves to the next slot.
    /// </summary>
    public static sbyte _tac_equip_progress_dir = default;
    /// <summary>
    /// Entry chosen for the current slot, read by WAIT_INIT: either an element of
    /// fldcmd_item.g_PickUpList or pDontEquipParam for a removal; WAIT_INIT takes the removal path
    /// when its item_no is not above 0.
    /// </summary>
    public static PICKUP_ITEMINFO pTacticsEquipItem;
    /// <summary>
    /// Reused placeholder entry for a removal; it is reset with Init before each use and assigned
    /// to pTacticsEquipItem.
    /// </summary>
    public static PICKUP_ITEMINFO pDontEquipParam = new PICKUP_ITEMINFO();
    /// <summary>
    /// Current state of the k_tac_equip_wait ALWAYS handler, set by WAIT_INIT on each activation.
    /// </summary>
    public static fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS tac_equip_wait_prog = default;
    public static short tac_equip_wait_cnt = default;
    /// <summary>
    /// Makes tacequip_update rebuild the pickup list only once per wait; WAIT_INIT clears it.
    /// </summary>
    public static bool tac_equip_wait_list_update = default;
    /// <summary>
    /// Set when SetTacEquipMoveItem starts the icon moving from the board to the equipped list;
    /// WAIT_INIT clears it.
    /// </summary>
    public static bool tac_equip_eqchange = default;
    /// <summary>
    /// Set when SetTacRemoveMoveItem starts the icon moving from the equipped list back to the
    /// board.
    /// </summary>
    public static bool tac_remove_eqchange = default;
    public static int[] _save_screen_position = new int[2];
    public static char helpmes_type;
    /// <summary>
    /// Outcome of the WHITLE check made in DECIDE_ALWAYS when its messages end; true only when
    /// CheckWhitleBoot returned more than 0 there.
    /// </summary>
    public static bool successACTION_WHITLE = false;
    /// <summary>
    /// Set by DECIDE_KEYINIT when a control character load was started; DECIDE_ALWAYS then waits
    /// for the load and applies it before leaving the decide key.
    /// </summary>
    public static bool FIELD_CMD_SPELL_NeedCharaBuild = false;
    /// <summary>
    /// First slot of the equipment flow; DISPLAY_ON starts _tac_equip_progress here, and CANCEL_2
    /// on this slot leaves the flow instead of stepping back.
    /// </summary>
    public static EQUIP_ITEM equipStartItem = EQUIP_ITEM.EQUIP_ITEM_WEAPON;
    /// <summary>
    /// Set by WAIT_INIT when the slot already holds a cursed item; WAIT_ALWAYS then does not
    /// advance _tac_equip_progress, so the same slot is shown again after the curse message.
    /// </summary>
    public static bool IsAlreadyCursed = false;

    /// <summary>
    /// Cursor offset for config entry _o on a step of 106: 0 gives -42 and 1 gives 64.
    /// </summary>
    public static int CURSOR_OFS_CONFIG_TVWIDE(int _o)
    {
        return -42 + _o * (43 + 63);
    }

    /// <summary>
    /// Cursor offset for entry _o on a step of 24: entry 2 gives 22 + 48 = 70.
    /// </summary>
    public static int CURSOR_OFS_CONFIG_BGMSE(int _o)
    {
        return 22 + (_o * (24));
    }

    /// <summary>
    /// Cursor offset for entry _o on a step of 70: entry 1 gives 72.
    /// </summary>
    public static int CURSOR_OFS_CONFIG_SOUNDMODE(int _o)
    {
        return 2 + (_o * (35 + 35));
    }

    /// <summary>
    /// Cursor offset for entry _o on a step of 80: entry 1 gives 88.
    /// </summary>
    public static int CURSOR_OFS_CONFIG_CAMERA(int _o)
    {
        return 8 + _o * (30 + 50);
    }

    public static void UpdateDrawFieldCharaSpell(int unit_id)
    {
    }

    public static void UpdateDrawFieldCharaSpellComment(int pos_id)
    {
    }

    public static int _KEY_FIELD_CMD_SPELLMAINSEL_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_SPELLMAINSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_SPELLMAINSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_SPELLMAINSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_SPELLMAINSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    /// <summary>
    /// Gets the caster's unit id by reading fromOrderIndex from the current field menu command and
    /// mapping that party order slot to a unit through GUIUtility.GetUnitIDByOrder. An index
    /// outside 0 to PARTY_NUMBER.MAX - 1 leaves -1, and callers pass the result straight to
    /// btlChrMan.GetCharaInfoPtrScene.
    /// </summary>
    public static int now_spellselected_charaid()
    {
        FieldMenuCommand.RecordMenuCommand r_cmd = null;
        FieldMenuCommand.Get().GetCurrentCommand(ref r_cmd);
        int sel_pos = r_cmd.param.command.fromOrderIndex;
        int sel_chara_id = -1;
        if (0 <= sel_pos && sel_pos < (int)PARTY_NUMBER.MAX)
        {
            sel_chara_id = GUIUtility.GetUnitIDByOrder(sel_pos);
        }

        return sel_chara_id;
    }

    public static int _KEY_FIELD_CMD_SPELL_SEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 1;
    }

    public static int _KEY_FIELD_CMD_SPELL_SEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 1;
    }

    /// <summary>
    /// Confirms the spell picked in k_fld_spell_sel. It reads the action from the current command's
    /// objectIndex and loads that action's defaults into the caster's ai_params. Then it picks the
    /// next key: an MP failure message, the SHIEF_NOSE key, the RULA destination list or a
    /// test-play RULA failure, target choice for single-target spells, or k_fld_spell_decide. Every
    /// path that goes to the decide key first stores a result with SetSpellActionResult, which
    /// DECIDE_KEYINIT consumes. Every path returns 1.
    /// </summary>
    public static int _KEY_FIELD_CMD_SPELL_SEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
        CMenuPartsCtrlIF ctrl_if = callarg.pCtrlIF;
        int spell_id = -1;

        FieldMenuCommand.RecordMenuCommand r_cmd = null;
        FieldMenuCommand.Get().GetCurrentCommand(ref r_cmd);
        // The spell comes from actionCmd.objectIndex, while the caster comes from
        // param.command.fromOrderIndex inside now_spellselected_charaid.
        spell_id = r_cmd.param.actionCmd.objectIndex;

        // battleMan
        int sel_chara_id = now_spellselected_charaid();
        // The battle manager is made before dq_battle.btlChrMan is queried for the caster's info
        // on the next line.
        normal_cmd.make_battle_manager();

        BTL_CHARA_INFO playerinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(sel_chara_id);
        ACTION_DATA act_data = dq_menu.getActionData((ACTION_LIST_E)spell_id);
        // action_id is written first and set_action_default_info then fills the rest of ai_params
        // from the action data; the direction and range read by the switch further down come from
        // ai_params after this call.
        playerinfo.ai_params.action_id = (ACTION_LIST_E)spell_id;
        btl_chrinfo.set_action_default_info(playerinfo.ai_params, act_data);

        // MP
        if (playerinfo && playerinfo.CheckUseActionMP(act_data) == 0)
        {
            // CheckUseActionMP returned 0, so the cast stops here: a talk message naming the
            // caster is shown through SetTalkFunc with k_fld_spell_sel as the key to come back to,
            // and no result is recorded.
            CFIELD_CMN_TALKMES_INFO info = new CFIELD_CMN_TALKMES_INFO();
            info.SetCharaNameScene(0, sel_chara_id);
            info.SetMesNo(1021, false);
            normal_cmd.SetTalkFunc(info, "k_fld_spell_sel", false, normal_cmd._TALKMES_RETKEY_FLDMAIN, 1);
            return 1;
        }

        // k_fld_shief_nose
        if (spell_id == (int)ACTION_LIST_E.SHIEF_NOSE)
        {
            // SHIEF_NOSE skips targeting and result recording; its own key runs the message
            // exchange in _KEY_FIELD_SHIEF_NOSE_KEYINIT and MES_NEXT.
            ctrl_if.SetActiveKey("k_fld_shief_nose", false);
            return 1;
        }

        // k_field_jumpto
        if (spell_id == (int)ACTION_LIST_E.RULA)
        {
            // In the TESTPLAY_BTL show mode RULA is swapped for RULA_FAILURE_DEMO before any
            // destination is listed, and the decide key is opened directly with an unknown result.
            if (mloop_sub.GetGameShowMode() == eTESTPLAY_MODE.TESTPLAY_BTL)
            {
                BTL_CHARA_INFO rulafaile = dq_battle.btlChrMan.GetCharaInfoPtrScene(sel_chara_id);
                ACTION_DATA rulafailedata = dq_menu.getActionData(ACTION_LIST_E.RULA_FAILURE_DEMO);
                rulafaile.ai_params.action_id = ACTION_LIST_E.RULA_FAILURE_DEMO;
                btl_chrinfo.set_action_default_info(rulafaile.ai_params, rulafailedata);

                normal_cmd.SetSpellActionResult(
                    (int)ACTION_LIST_E.RULA_FAILURE_DEMO,
                    dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN);

                callarg.pCtrlIF.SetActiveKey("k_fld_spell_decide", true);
                _rula_jump_no = 10;
                return 1;
            }

            // check_rula_ability fills normal_cmd._rula_map_no and returns how many destinations
            // it found; only a nonzero count opens k_field_jumpto. With none, the handler returns
            // without changing the active key.
            int rule_poss = fldcmd_tactics.check_rula_ability((int)ACTION_LIST_E.RULA, 0);
            if (rule_poss != 0)
            {
                normal_cmd.make_battle_manager();
                ctrl_if.SetActiveKey("k_field_jumpto", true);
                return 1;
            }
        }
        else
        {
            // Every non-RULA spell is routed by the target direction that set_action_default_info
            // wrote into ai_params.
            switch (playerinfo.ai_params.direction)
            {
                case TARGET_DIR.ME:
                    break;

                case TARGET_DIR.SIDE:
                    switch (playerinfo.ai_params.range)
                    {
                        // A single target is chosen in k_field_spell_target, whose OK_2 records
                        // the result afterwards.
                        case TARGET_RANGE.ONE:
                            ctrl_if.SetActiveKey("k_field_spell_target", true);
                            break;

                        // Group and all-target ranges need no pick, so the result is recorded here
                        // as unknown and the decide key opens at once.
                        case TARGET_RANGE.GROUP:
                        case TARGET_RANGE.ALL:
                        case TARGET_RANGE.GROUP_OMIT_SELF:
                        case TARGET_RANGE.ALL_OMIT_SELF:
                            normal_cmd.SetSpellActionResult(
                                spell_id,
                                dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN);

                            ctrl_if.SetActiveKey("k_fld_spell_decide", true);
                            break;
                        default:
                            break;
                    }
                    break;

                // Spells with no target decide their own outcome; any spell not handled below
                // keeps the unknown result.
                case TARGET_DIR.NONE:

                    dq_dat_def.RESERVED_RESULT_E result = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN;
                    if (spell_id == (int)ACTION_LIST_E.RILEMITO)
                    {
                        int rilemito_result;
                        // CheckRilemitBoot is asked about the current map. On failure, out code 3
                        // swaps the action for RILEMITO_FAILURE_2 and any other code for
                        // RILEMITO_FAILURE; spell_id follows, so the failure action is what gets
                        // recorded, with the result still unknown.
                        if (dq_evboot.CheckRilemitBoot(scene, 0, 
                                dq_mapjump.GetNowMapNo(),true, out rilemito_result))
                        {
                            result = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS;
                        }
                        else
                        {
                            if (rilemito_result == 3)
                            {
                                playerinfo.ai_params.action_id = ACTION_LIST_E.RILEMITO_FAILURE_2;
                                spell_id = (int)ACTION_LIST_E.RILEMITO_FAILURE_2;
                            }
                            else
                            {
                                playerinfo.ai_params.action_id = ACTION_LIST_E.RILEMITO_FAILURE;
                                spell_id = (int)ACTION_LIST_E.RILEMITO_FAILURE;
                            }
                        }
                    }
                    else if (spell_id == (int)ACTION_LIST_E.WHITLE)
                    {
                        // WHITLE records failure unless CheckWhitleBoot is nonzero; DECIDE_ALWAYS
                        // runs the check again before ending the menu.
                        result = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_FAILURE;
                        if (dq_evboot.CheckWhitleBoot() != 0)
                        {
                            result = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS;
                        }
                    }
                    else if (spell_id == (int)ACTION_LIST_E.TOHEROSU || spell_id == (int)ACTION_LIST_E.SHINOBI)
                    {
                        // The caster and the action are stored for drawing after the command; for
                        // TOHEROSU, gDrawCommandAfterActionID is then overwritten with HEROHUE, so
                        // the order of these two writes matters.
                        normal_cmd.gDrawCommandAfterMesUnitId = (char)sel_chara_id;
                        normal_cmd.SetDrawCommandAfterActionID(spell_id);
                        result = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS;

                        if (spell_id == (int)ACTION_LIST_E.TOHEROSU)
                        {
                            normal_cmd.gDrawCommandAfterActionID = (int)ACTION_LIST_E.HEROHUE;
                            normal_cmd.SetDrawCommandAfterActionMessage(normal_cmd.eCMDAFTER_ACTIONMES.TOHEROSU);
                        }
                        if (spell_id == (int)ACTION_LIST_E.SHINOBI)
                        {
                            normal_cmd.SetDrawCommandAfterActionMessage(normal_cmd.eCMDAFTER_ACTIONMES.SHINOBI);
                            // SHINOBI ends here through the chara control update bank, without
                            // recording a result or opening the decide key.
                            dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_CTRL_UPDATE, true);
                            return 1;
                        }
                    }

                    // Shared tail for targetless spells: record the result, which may have been
                    // changed above, and open the decide key.
                    normal_cmd.SetSpellActionResult(spell_id, result);
                    ctrl_if.SetActiveKey("k_fld_spell_decide", true);
                    break;
            }
        }

        return 1;
    }

    public static int _KEY_FIELD_CMD_SPELL_SEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        // Backs out of the spell list to the field main menu key.
        normal_cmd.ReturnFieldMainKey();
        return 1;
    }

    /// <summary>
    /// Starts the decide step. It hides the cursor and prepares the status update info. It builds
    /// the playback messages from normal_cmd.spell_action_result, which was stored earlier by
    /// SetSpellActionResult. It starts a control character load when the scene needs one.
    /// DECIDE_ALWAYS then runs each frame on the state left here.
    /// </summary>
    public static int _KEY_FIELD_CMD_SPELL_DECIDE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        fieldcmd_util.UpdateDrawPartyFaceSubWindowAnime(false);

        menu_parts_utl.InitSaveStatusUpdateInfo();
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false);

        // boot
        bool message_exists = normal_cmd.begin_playdata_make(1, normal_cmd.spell_action_result);
        // Whether any message was built is kept in normal_cmd._msg_exists; DECIDE_ALWAYS skips
        // message handling entirely when it is false.
        normal_cmd._msg_exists = message_exists;

        // bootSpell
        dqCScene r_scene = dq_menu.GetCmdEnvInfo().GetScene();
        // Cleared on every activation, so a load flagged by an earlier cast cannot make this cast
        // wait.
        FIELD_CMD_SPELL_NeedCharaBuild = false;
        if (dq_menu.IsNeedLoad_change_control_chara(r_scene))
        {
            dq_menu.Load_change_control_chara(r_scene);
            FIELD_CMD_SPELL_NeedCharaBuild = true;
        }

        return 1;
    }

    /// <summary>
    /// Runs each frame while k_fld_spell_decide is active. It finishes only when the messages are
    /// done (or there were none), a key was pressed this frame, and any control character load has
    /// ended. It then applies the loaded character and refreshes the status display. WHITLE on
    /// success, RULA, RULA_FAILURE when RulaFailCommandEnd is false, RILEMITO and TOHEROSU leave
    /// through another menu bank; every other case goes back to k_fld_spell_sel.
    /// </summary>
    public static int _KEY_FIELD_CMD_SPELL_DECIDE_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        bool mess_flag = false;
        bool inputkey = false;
        bool inputkey_org = false;
        if (normal_cmd._msg_exists == true)
        {
            dq_battle.BtlMess.KeyInput();
            inputkey = dq_battle.BtlMess.IsKeyInput();
            inputkey_org = inputkey;
            // Once all messages have ended, inputkey_org is forced true but inputkey keeps this
            // frame's IsKeyInput value, so closing still needs a key press after the last message.
            if (dq_battle.BtlMess.CheckAllEnd())
            {
                mess_flag = true;
                inputkey_org = true;
            }
        }
        else
        {
            mess_flag = true;
            inputkey = true;
            inputkey_org = true;
        };

        bool proc_end = true;
        // While the control character load reported by IsLoading_change_control_chara is still
        // running, the close is held back even if the messages have ended.
        if (FIELD_CMD_SPELL_NeedCharaBuild == true)
        {
            if (dq_menu.IsLoading_change_control_chara() == true)
            {
                proc_end = false;
            }
            else
            {
                proc_end = true;
            }
        }

        if (mess_flag == true)
        {
            if (inputkey_org == true && inputkey == true && proc_end == true)
            {
                dq_battle.BtlMess.RoundEnd(true);
                dqCScene r_scene = dq_menu.GetCmdEnvInfo().GetScene();

                // The loaded character is applied once and the pointer cleared, so nothing is
                // applied twice.
                if (FIELD_CMD_SPELL_NeedCharaBuild == true)
                {
                    dq_menu.change_control_chara(r_scene, dq_menu.change_control_charaPtr);
                    dq_menu.change_control_charaPtr = (FileBytePtr)BytePtr.Null;
                }

                // GUI
                fieldcmd_util.UpdateDrawPersonSts();

                switch ((ACTION_LIST_E)normal_cmd.spell_action_id)
                {
                    case ACTION_LIST_E.WHITLE:
                        successACTION_WHITLE = false;
                        // The WHITLE check is made again at the moment of closing; only a value
                        // above 0 sets successACTION_WHITLE and ends the menu.
                        int whitle_result = dq_evboot.CheckWhitleBoot();
                        if (whitle_result > 0)
                        {
                            successACTION_WHITLE = true;

                            dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true);
                            return 1;
                        }
                        break;

                    case ACTION_LIST_E.RULA:
                        // The destination chosen in JUMPTO_OK_2 is handed on in endvol[0] along
                        // with the RULA end action.
                        dq_menu.DQCmdArg.endvol[0] = _rula_jump_no;
                        dq_menu.DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_RULA;

                        dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true);
                        return 1;

                    case ACTION_LIST_E.RULA_FAILURE:
                        // When RulaFailCommandEnd returns false the menu ends with no end action;
                        // when it returns true the case falls through and the spell list comes
                        // back.
                        if (dq_evboot.RulaFailCommandEnd(r_scene) == false)
                        {
                            dq_menu.DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_NONE;

                            dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true);
                            return 1;
                        }
                        break;
                    case ACTION_LIST_E.RULA_FAILURE_DEMO:
                        break;
                    case ACTION_LIST_E.RILEMITO:
                        // RILEMITO hands on the current map number with its end action.
                        dq_menu.DQCmdArg.endvol[0] = dq_mapjump.GetNowMapNo();
                        dq_menu.DQCmdArg.endact = DQ_CMDENDACT.DQ_CMDENDACT_RILEMITO;

                        dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true);
                        return 1;

                    case ACTION_LIST_E.TOHEROSU:
                        // tohero
                        dq_ctrl.main_ctrl_info.SetFieldAction(MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_TOHEROSU);

                        dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_CTRL_UPDATE, true);
                        return 1;
                }

                // Every other action returns to the spell list: message drawing and the character
                // sub window are hidden, the cursor comes back and k_fld_spell_sel is reactivated.
                dq_battle.BtlMess.SetDrawFlag(false);

                pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_SUBWIN, false);
                pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);

                fieldcmd_util.UpdateDrawCharaBlueScope(0);


                callarg.pCtrlIF.SetActiveKey("k_fld_spell_sel", false);
            }
        }
        else
        {
            // While messages are still running, CompStatusUpdateInfo(0) is applied once the
            // current message has no next entry, and StepNext advances whenever CheckEnd reports
            // the current one finished.
            if (dq_battle.BtlMess.GetMesListNow() && !dq_battle.BtlMess.GetMesListNow().next)
            {
                menu_parts_utl.CompStatusUpdateInfo(0);
            }
            if (dq_battle.BtlMess.CheckEnd() != 0)
            {
                dq_battle.BtlMess.StepNext(1);
            }
        }
        return 1;
    }

    /// <summary>
    /// Records which ability (and item number, 0 for the spell path) asked for the list, clears the
    /// page and the chosen destination to -1, and has dq_mapinfo fill normal_cmd._rula_map_no up to
    /// RULA_MAPMAX. The count it returns is stored in _rula_map_num as a short.
    /// </summary>
    public static int check_rula_ability(int ability, int boot_item_no)
    {
        jumpto_ability = (short)ability;
        jumpto_itemno = (short)boot_item_no;
        _rula_page_no = 0;
        _rula_jump_no = -1;

        _rula_map_num = (short)dq_mapinfo.GetRulaMapNo(0,
            normal_cmd._rula_map_no,
            RULA_MAPMAX);

        return _rula_map_num;
    }

    public static int CheckMakeRulaNameLengthMax(CMessage pMes)
    {
        int max = 0;

        return max;
    }

    public static void AdjustRulaPageMark()
    {
    }

    public static int _KEY_FIELD_CMD_JUMPTO_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 1;
    }

    public static int _KEY_FIELD_CMD_JUMPTO_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 1;
    }

    /// <summary>
    /// Confirms a destination from the k_field_jumpto list. A spell checks the jump with
    /// CheckRoolaBoot, records the outcome and opens the decide key; an item hides the window and
    /// opens k_fld_itemcmd_use. Either way the chosen value stays in _rula_jump_no for later steps.
    /// </summary>
    public static int _KEY_FIELD_CMD_JUMPTO_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        int pos;

        FieldMenuCommand.RecordMenuCommand r_cmd = null;
        FieldMenuCommand.Get().GetCurrentCommand(ref r_cmd);
        pos = r_cmd.param.actionCmd.objectIndex;

        // Rejects an index at or past the count: with 3 destinations, index 3 gives 3 < 4 and is
        // ignored, while index 2 passes.
        if (_rula_map_num < 1 + pos)
        {
            return 1;
        }

        // A negative entry in the destination list is ignored as well, so the menu stays on the
        // list.
        _rula_jump_no = normal_cmd._rula_map_no[pos];
        if (_rula_jump_no < 0)
        {
            return 1;
        }


        menuutil.MenuSePlay(0);

        ACTION_LIST_E ability = (ACTION_LIST_E)jumpto_ability;

        // battleMan
        int sel_chara_id = -1;
        if (ability == ACTION_LIST_E.RULA)
        {
            sel_chara_id = now_spellselected_charaid();
        }
        else
        {
            sel_chara_id = 0;
        }

        BTL_CHARA_INFO rulaposs = null;

        if (ability == ACTION_LIST_E.RULA)
        {
            rulaposs = dq_battle.btlChrMan.GetCharaInfoPtrScene(sel_chara_id);
            ACTION_DATA act_data = dq_menu.getActionData(ability);
            rulaposs.ai_params.action_id = ability;
            btl_chrinfo.set_action_default_info(rulaposs.ai_params, act_data);

            // The result stays success unless CheckRoolaBoot fails below.
            dq_dat_def.RESERVED_RESULT_E success_st = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS;
            int rula_result;
            if (dq_evboot.CheckRoolaBoot(dq_menu.GetCmdEnvInfo().GetScene(),
                    DQ_CMDENDACT.DQ_CMDENDACT_RULA,
                    _rula_jump_no,
                    false,
                    out rula_result) == false)
            {
                // Out code 3 turns the action into a failure action with an unknown result:
                // RULA_FAILURE_DEMO in any show mode except TESTPLAY_TOWN, RULA_FAILURE in
                // TESTPLAY_TOWN. Any other failure code keeps RULA and records a failure result.
                if (rula_result == 3)
                {
                    success_st = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN;
                    if (mloop_sub.GetGameShowMode() != eTESTPLAY_MODE.TESTPLAY_TOWN)
                    {
                        ability = ACTION_LIST_E.RULA_FAILURE_DEMO;
                        rulaposs.ai_params.action_id = ACTION_LIST_E.RULA_FAILURE_DEMO;
                        act_data = dq_menu.getActionData(ACTION_LIST_E.RULA_FAILURE_DEMO);
                    }
                    else
                    {
                        ability = ACTION_LIST_E.RULA_FAILURE;
                        rulaposs.ai_params.action_id = ACTION_LIST_E.RULA_FAILURE;
                        act_data = dq_menu.getActionData(ACTION_LIST_E.RULA_FAILURE);
                    }
                    // Defaults are loaded again because the action id was replaced.
                    btl_chrinfo.set_action_default_info(rulaposs.ai_params, act_data);
                }
                else
                {
                    success_st = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_FAILURE;
                }
            }

            // The list window, cursor and page mark are hidden before the decide key plays its
            // messages.
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_CMN_WINDOW, false);
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false);
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_PAGEMARK, false);

            // ability may now be one of the failure actions, and DECIDE_ALWAYS will branch on
            // whichever was recorded.
            normal_cmd.SetSpellActionResult((int)ability, success_st);
            callarg.pCtrlIF.SetActiveKey("k_fld_spell_decide", true);
        }
        else
        {
            // The item path leaves the outcome to k_fld_itemcmd_use, which can read the choice
            // from _rula_jump_no.
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_CMN_WINDOW, false);
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_PAGEMARK, false);

            callarg.pCtrlIF.SetActiveKey("k_fld_itemcmd_use", true);
        }
        return 1;
    }

    public static int _KEY_FIELD_CMD_JUMPTO_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        // Hides the list and then goes back to the spell list or the item list, depending on which
        // ability opened it.
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_CMN_WINDOW, false);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_PAGEMARK, false);

        if (jumpto_ability == (int)ACTION_LIST_E.RULA)
        {
            callarg.pCtrlIF.SetActiveKey("k_fld_spell_sel", false);
        }
        else
        {
            callarg.pCtrlIF.SetActiveKey("k_fld_itemsel", false);
        }
        return 1;
    }

    /// <summary>
    /// Prepares single-target choice. The row limit becomes party size minus one, so four members
    /// allow rows 0 to 3. The cursor and the character sub window are attached to the header row of
    /// the current position, with the cursor offset by (-14, 18).
    /// </summary>
    public static int _KEY_FIELD_CMD_SPELL_TARGET_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        callarg.p_now.grid_wh.s1 = (short)(user_param.CheckNowPartyExistNum() - 1);

        pPman.SyncPositionNext((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_FLDCMD_HEADLIST_BEGIN + callarg.p_now.pos.y),
                    eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                    -14, 18);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_SUBWIN, true);
        pPman.SyncPosition((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_FLDCMD_HEADLIST_BEGIN + callarg.p_now.pos.y),
                    eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_SUBWIN, 0, 0);

        fieldcmd_util.UpdateDrawPartyFaceSubWindowAnime(true);
        return 1;
    }

    public static int _KEY_FIELD_CMD_SPELL_TARGET_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        // Clamps the cursor to the row limit set at KEYINIT; the parts are moved again only when
        // the row actually changed.
        callarg.pCtrlIF.CheckOverFlowStatus(callarg.p_now.grid_wh.s1);

        if (0 != callarg.CheckSelectDif(menu_ctrl.eMKEY_SELDIF_MODE.MKEY_SELDIF_Y))
        {
            pPman.SyncPositionNext((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_FLDCMD_HEADLIST_BEGIN + callarg.p_now.pos.y),
                        eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                        -14, 18);
            pPman.SyncPosition((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_FLDCMD_HEADLIST_BEGIN + callarg.p_now.pos.y),
                        eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_SUBWIN, 0, 0);
        }

        return 1;
    }

    /// <summary>
    /// Stores the chosen party row as the target list id within the HEROES group. It records the
    /// action already in ai_params (set by SPELL_SEL_OK_2) with an unknown result, then opens the
    /// decide key.
    /// </summary>
    public static int _KEY_FIELD_CMD_SPELL_TARGET_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        menuutil.MenuSePlay(0);

        BTL_CHARA_INFO playerinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(now_spellselected_charaid());
        playerinfo.ai_params.target_group_id = GROUP_ID.HEROES;

        FieldMenuCommand.RecordMenuCommand r_cmd = null;
        FieldMenuCommand.Get().GetCurrentCommand(ref r_cmd);
        playerinfo.ai_params.target_group_list_id = r_cmd.param.actionCmd.toOrderIndex;

        // spell_action_result
        normal_cmd.SetSpellActionResult((int)playerinfo.ai_params.action_id,
            dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN);

        callarg.pCtrlIF.SetActiveKey("k_fld_spell_decide", true);
        return 1;
    }

    public static int _KEY_FIELD_CMD_SPELL_TARGET_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        // Undoes the target window and returns to the spell list without recording anything.
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CHRSEL_SUBWIN, false);

        fieldcmd_util.UpdateDrawPartyFaceSubWindowAnime(false);

        callarg.pCtrlIF.SetActiveKey("k_fld_spell_sel", false);
        return 1;
    }

    /// <summary>
    /// True only when a treasure manager exists and the field background is not still loading.
    /// </summary>
    public static bool IsSuccessSheifNose()
    {
        CTreasureManager tresma = ScriptFunc.GetTreasureManager();
        if (tresma != null && !dq_fieldmap.IsFieldLoadBG())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the SHIEF_NOSE exchange at step 0 with the talk frame shown and the cursor hidden.
    /// Both outcomes show the same message number, but the unsuccessful one also sets the okuri
    /// flag.
    /// </summary>
    public static int _KEY_FIELD_SHIEF_NOSE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        shief_nose_progress = 0;
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, true);


        CMessage mes = pPman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);
        CFIELD_CMN_TALKMES_INFO info = new CFIELD_CMN_TALKMES_INFO();

        if (IsSuccessSheifNose())
        {
            info.SetMesNo(9010);
        }
        else
        {
            info.SetMesNo(9010);
            info.SetOkuriFlag(true);
        }

        info.UpdateMess(mes);

        return 1;
    }

    /// <summary>
    /// Runs on message input for SHIEF_NOSE and returns 0 until CheckFieldAnaState reports END. At
    /// step 10 it restores the cursor, hides the frame and returns to the spell list. At step 0 a
    /// success sets the after-action message, drives the chara control update bank and stops system
    /// sound effects. Otherwise it shows a second message and moves to step 10, so the following
    /// call closes the window.
    /// </summary>
    public static int _KEY_FIELD_SHIEF_NOSE_MES_NEXT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        if (dq_menu.CheckFieldAnaState(0, 2) != menu_mes.MES_CHKSTATE.END)
        {
            return 0;
        }

        CMessage mes = pPman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);
        if (shief_nose_progress == 10)
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, false);

            callarg.pCtrlIF.SetActiveKey("k_fld_spell_sel", false);
            return 1;
        }

        if (shief_nose_progress == 0)
        {
            if (IsSuccessSheifNose())
            {
                normal_cmd.SetDrawCommandAfterActionMessage(normal_cmd.eCMDAFTER_ACTIONMES.SHIEFNOSE);
                dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_CTRL_UPDATE, true);
                snd_mngr.sndSeAllStop(SND_PORT.SYS);
            }
            else
            {
                menuutil.MenuSePlay(0);

                CFIELD_CMN_TALKMES_INFO info = new CFIELD_CMN_TALKMES_INFO();
                info.SetMesNo(9013);
                info.UpdateMess(mes, true);

                shief_nose_progress = 10;
            }
        }
        return 1;
    }

    public static void UpdateDrawStsCharaPersonal(int chara_id)
    {
    }

    public static int _KEY_FIELD_CMD_STSMAINSEL_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_STSMAINSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_STSMAINSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_STSMAINSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_STSMAINSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        normal_cmd.ReturnFieldMainKey();
        return 1;
    }

    public static int now_viewsts_charaid()
    {
        return 0;
    }

    public static int getpage_viewsts_spell_detailcheck()
    {
        return 0;
    }

    public static void UpdateDrawStsCharaNormal(int unit)
    {
    }

    public static void UpdateDrawStsCharaSpell(int unit, int topline)
    {
    }

    public static void UpdateDrawStsCharaTokugi(int unit, int topline)
    {
    }

    /// <summary>
    /// Builds display entries from listNum learned skills in two passes: the first only notes
    /// whether any entry has the CHECK_MMOTO param type, and the second writes entries. Entries
    /// whose name is null are skipped, so output indexes are packed and can differ from input
    /// indexes. The return value is the count written. meslist must hold as many entries as can be
    /// written.
    /// </summary>
    public static int _tmp_skill_mesinfo_make(fldcmd_tactics.SKILL_MESINFO[] meslist, LEARN_SKILL_INFO[] list, int listNum, CMessage refMes)
    {
        bool exist_mmoto = false;

        for (int i = 0; i < listNum; i++)
        {
            if (list[i].para_type == (int)SKTOKUGI_SPELL_PARAM.CHECK_MMOTO)
            {
                exist_mmoto = true;
            }
        }

        int list_num = 0;
        for (int i = 0; i < listNum; i++)
        {
            string p_name = action_name.GetActionNameEx((ACTION_LIST_E)list[i].action_id);

            // CHECK_SYUJU entries are shown under the SKILL_MP_AUTO_RECOVER name instead of their
            // own action name.
            if (list[i].para_type == (int)SKTOKUGI_SPELL_PARAM.CHECK_SYUJU)
            {
                p_name = action_name.GetActionNameEx(ACTION_LIST_E.SKILL_MP_AUTO_RECOVER);
            }
            else if (list[i].type == 11)
            {
                if ((list[i].para_type == 1) && (exist_mmoto == true))
                {
                }
            }
            else
            {
            }

            // A missing name drops the entry without using an output slot.
            if (p_name == null)
            {
                continue;
            }

            int p_gyou = 0;
            if (refMes != null)
            {
                refMes.MakeMesWin(p_name);

                // The name is laid out in refMes, and lines of nonzero width among the first five
                // are counted: widths 120, 80, 0, 0, 0 give 2. Without refMes the count stays 0.
                for (int g = 0; g < 5; g++)
                {
                    if (0 < refMes.GetGyouW(g))
                        p_gyou++;
                }
            }


            // list_num, not i, indexes the output, which keeps the written entries contiguous.
            meslist[list_num].m_action_id = list[i].action_id;
            meslist[list_num].sk_type = (char)list[i].type;
            meslist[list_num].m_str = p_name;
            meslist[list_num].m_gyou = (short)p_gyou;
            list_num++;
        }


        return list_num;
    }

    public static int GetCharaSkillsMessageGyou()
    {
        return 0;
    }

    public static void UpdateDrawStsCharaSkill(int unit, int topline)
    {
    }

    public static void viewsts_spelllist_update(int topline)
    {
    }

    public static void viewsts_tokugilist_update(int topline)
    {
    }

    public static void viewsts_skilllist_update(int topline)
    {
    }

    public static int _KEY_FIELD_CMD_VIEWSTS_STSSELECT_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_VIEWSTS_STSSELECT_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_VIEWSTS_STSSELECT_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_VIEWSTS_STSSELECT_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void setpos_viewsts_cusorpos(int list_pos, int direct)
    {
    }

    public static int _KEY_FIELD_CMD_VIEWSTS_SPELLLIST_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_VIEWSTS_SPELLLIST_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_VIEWSTS_SPELLLIST_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_MISCMAINSEL_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_MISCMAINSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_MISCMAINSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_MISCMAINSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_MISCMAINSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        normal_cmd.ReturnFieldMainKey();
        return 1;
    }

    /// <summary>
    /// Starts the TAC_FULLFILL playback. It asks the touch control interface, when there is one, to
    /// change screen brightness, hides the cursor and prepares the status update info. It makes the
    /// battle manager and builds mode 2 playback data with an unknown result. TAC_FULLFILL_ALWAYS
    /// reverses the brightness and cursor changes when the messages end.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_FULLFILL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        IControlTouchObject ins = FieldGUIManager.GUIMenu.GetControlInterface();
        if (ins != null)
            ins.ChangeScreenBrightness(true);

        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false);

        menu_parts_utl.InitSaveStatusUpdateInfo();

        // MP
        fieldcmd_util.UpdateDrawCharaBlueScope(1);

        normal_cmd.make_battle_manager();
        normal_cmd.begin_playdata_make(2,
            dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN);

        return 1;
    }

    /// <summary>
    /// Runs each frame for TAC_FULLFILL. KeyInput gets true for every message except the last. When
    /// all messages have ended it refreshes the status display, shows the cursor, resets the
    /// k_fld_main cursor column to 0, returns to the field main key and restores brightness.
    /// Otherwise it steps messages as DECIDE_ALWAYS does.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_FULLFILL_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        if (dq_battle.BtlMess.IsLastMessage() == false)
            dq_battle.BtlMess.KeyInput(true);
        else
            dq_battle.BtlMess.KeyInput();

        if (dq_battle.BtlMess.CheckAllEnd())
        {
            dq_battle.BtlMess.RoundEnd(true);

            // GUI
            fieldcmd_util.UpdateDrawPersonSts();

            fieldcmd_util.UpdateDrawCharaBlueScope(0);

            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);

            MKEY_CTRL_ENV chkenv = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_main");
            // The column is written into k_fld_main's stored environment before ReturnFieldMainKey
            // reactivates it.
            chkenv.pos.x = 0;

            normal_cmd.ReturnFieldMainKey();
            IControlTouchObject ins = FieldGUIManager.GUIMenu.GetControlInterface();
            if (ins != null)
                ins.ChangeScreenBrightness(false);
        }
        else
        {
            if (dq_battle.BtlMess.GetMesListNow() && !dq_battle.BtlMess.GetMesListNow().next)
            {
                menu_parts_utl.CompStatusUpdateInfo(0);
            }
            if (dq_battle.BtlMess.CheckEnd() != 0)
            {
                dq_battle.BtlMess.StepNext(1);
            }
        }
        return 1;
    }

    public static int _KEY_FIELD_CMD_TAC_FULLFILL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_FULLFILL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _get_tactics_orderchange_charaid()
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_CHRSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_CHRSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_CHRSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_CHRSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void _tac_chngorder_tacsel_onoff(int flag)
    {
    }

    /// <summary>
    /// Opens the tactics popup: the six tactic names are joined with newlines into the common
    /// window, and the cursor row comes from the tactic saved for the selected character, converted
    /// to a row by battle_cmd. The window is placed at (80, 100) and the cursor is placed on that
    /// row.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_TACSEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        string command_str = string.Empty;
        for (int i = 0; i < 6;i++)
        {
            command_str += menu_mes.GetTacticsString(i);
            command_str += "\n";
        }

        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_CMN_WINDOW, true);

        int sel_chara = _get_tactics_orderchange_charaid();
        callarg.p_now.pos.y = battle_cmd._convert_tactics_from_id(
            (PLAYER_AI_TYPE)dq_main.SaveData.UserData.GetTactics(sel_chara));
        // A selected index equal to PARTY_NUMBER.MAX forces row 0 instead of the converted saved
        // tactic.
        if (sel_chara == (int)PARTY_NUMBER.MAX)
        {
            // AI
            callarg.p_now.pos.y = 0;
        }

        fieldcmd_util.UpdateDrawPopupWindowMesMake(eMPTS_UNIQUE_ID.MUID_FRM_FLD_CMN_WINDOW, 
            command_str);

        fieldcmd_util.UpdateDrawPopupWindowSetup(10035,
                                                dq_menu.GetFieldCommandString(202), 
                                                -1,
                                                -1, 
                                                4);

        pPman.SetPos(eMPTS_UNIQUE_ID.MUID_FRM_FLD_CMN_WINDOW, 80, 100);

        fieldcmd_util.UpdateDrawPopupWindowCursor(10035,
                                                    eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                TACSEL_OFS_SELL + callarg.p_now.pos.y,
                                                    true);
        return 1;
    }

    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_TACSEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_TACSEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CHNGORDER_TACSEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_PARTYCHANGE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_PARTYCHANGE_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_PARTYCHANGE_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_PARTYCHANGE_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    /// <summary>
    /// Control character data loaded on the first call of PARTYCHANGE_WAIT and kept across frames
    /// until it is built; Null means nothing needs building.
    /// </summary>
    static FileBytePtr _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT_chrmot_adr = (FileBytePtr)BytePtr.Null;
    /// <summary>
    /// Waits after a party order swap. On the first call (fast) it starts loading a new control
    /// character when the first living member differs from the current one, except under the
    /// IsTorodeCtrl or IsShipCtrl_2 controls. It then returns 0 each frame until both swapped face
    /// parts stop moving and no background read is pending. After that it builds the loaded
    /// character, attaches both faces to their order slots and drives the end key bank.
    /// </summary>
    public static int _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT(MEVENT_DRIVEN_ARG env, bool fast)
    {
        dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
        CMenuPartsGroupManager menu_parts_man = menu_base.GetMenuPartsMan();
        int[] now_pline = new int[4];
        dq_main.SaveData.UserData.GetNowPartyLine(now_pline, CUserData.eGETPARTYLINEMODE.GETPARTYLINE_NORMAL);

        // Both order slots are mapped through the party line read on this frame: with order {0,
        // 2}, moveUnitA is now_pline[0] and moveUnitB is now_pline[2].
        int moveUnitA = now_pline[tactics_party_change_chara_order[0]];
        int moveUnitB = now_pline[tactics_party_change_chara_order[1]];

        if (fast)
        {
            _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT_chrmot_adr = (FileBytePtr)BytePtr.Null;

            int topUnit = user_param.GetPartyLiveTop();
            int iCurUnit = scene.GetControlCharaID();
            if (topUnit != iCurUnit)
            {               
                if (false == dq_ctrl_ext.IsTorodeCtrl(scene) && false == ship_ctrl2.IsShipCtrl_2())
                {
                    _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT_chrmot_adr = dq_mainchara.LoadControlCharaPack2(scene, topUnit, iCurUnit, true);
                }
            }
        }

        if (false == menu_parts_man.CheckMoving((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_HYOUJI_TOP + moveUnitA))
            && false == menu_parts_man.CheckMoving((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_HYOUJI_TOP + moveUnitB))
            && @file.ReadBGSync() == false)
        {

            if (false == _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT_chrmot_adr.isNull)
            {

                // The build happens once and the pointer is cleared, so a later frame does not
                // repeat it.
                dq_menu.change_control_chara_build(scene, _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT_chrmot_adr);
                _EVM_FIELD_CMD_TAC_PARTYCHANGE_WAIT_chrmot_adr = (FileBytePtr)BytePtr.Null;
            }

            // Each unit's face part is attached to the order slot whose index was used to look
            // that unit up, then placed at (0, 0) so it sits exactly on that slot.
            menu_parts_man.ChangeParent((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_HYOUJI_TOP + moveUnitB),
                                        (eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + tactics_party_change_chara_order[1]),
                                        true);
            menu_parts_man.ChangeParent((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_HYOUJI_TOP + moveUnitA),
                                        (eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + tactics_party_change_chara_order[0]),
                                        true);

            menu_parts_man.SetPos((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_HYOUJI_TOP + moveUnitA), 0, 0);
            menu_parts_man.SetPos((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_HYOUJI_TOP + moveUnitB), 0, 0);
            fieldcmd_util.UpdateDrawPartyFaceActive(tactics_party_change_chara_order[1]);
            fieldcmd_util.UpdateDrawPartyFaceWindowAnime(true);

            CMenuEventDriven event_driven_man = dq_menu.GetMenuDriver();
            event_driven_man.Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_ENDKEY, true);
        }

        return 0;
    }

    public static void tac_setting_cursor_position(int pos_y, int direct)
    {
    }

    public static int _KEY_FIELD_CMD_TAC_SETTING_SEL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SETTING_SEL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SETTING_SEL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SETTING_SEL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    /// <summary>
    /// Turns a list index counted three per column into a board index counted four per row, and
    /// returns the column and row through ax and ay. Index 7 gives column 2, row 1 and board index
    /// 2 + 1 * 4 = 6.
    /// </summary>
    public static int convert_to_equipboard(int icnt, ref int ax, ref int ay)
    {
        int horz = icnt / 3;
        int verz = icnt % 3;

        int itemBorad = horz + verz * 4;
        ax = horz;
        ay = verz;


        return itemBorad;
    }

    /// <summary>
    /// Inverse of convert_to_equipboard: board index 6 gives horz 2, verz 1 and list index 2 * 3 +
    /// 1 = 7.
    /// </summary>
    public static int convert_to_equiplist(int icnt)
    {
        int horz = icnt % 4;
        int verz = icnt / 4;
        int itemList = horz * 3 + verz;
        return itemList;
    }

    /// <summary>
    /// Clamps the equipment cursor's grid limits to the filled part of the board. Entries fill it
    /// three per column, up to four columns, so index = x * 3 + y. s1 becomes the last filled row
    /// of the cursor's column and s0 the last filled column of its row. With 7 entries, columns
    /// hold rows 0 to 2, 0 to 2, then 0, and row 0 reaches column 2 while rows 1 and 2 stop at
    /// column 1. An empty list is treated like one entry, giving limits 0 and 0.
    /// </summary>
    public static void tac_equip_limmit_check(MKEY_CTRL_ENV p_now)
    {
        if (p_now == null)
            return;

        int pickItemMax = fldcmd_item.g_PickUpListNum - 1;
        if (pickItemMax < 0)
            pickItemMax = 0;

        // These defaults only remain when pos.x is outside 0 to 3 or pos.y is outside 0 to 2,
        // because the loops below overwrite both limits otherwise.
        int sell_h_max = pickItemMax / 3;
        int sell_w_max = 2;
        if (pickItemMax < 2)
            sell_w_max = pickItemMax;

        int[] sell_w = new int[3];

        int[] item_w = new int[4];
        // item_w[h] is the last filled row of column h, capped at 2, or -1 for an empty column:
        // with last index 6, column 2 gives 6 - 6 = 0 and column 3 gives -3, stored as -1.
        for (int h = 3; 0 <= h; --h)
        {
            int i = (pickItemMax) - (3 * h);
            item_w[h] = i;
            if (item_w[h] < 0)
                item_w[h] = -1;
            if (2 < item_w[h])
                item_w[h] = 2;
        }

        // sell_w[w] is the last column that still holds an entry in row w: with last index 6, row
        // 1 checks 5, 2, then -1, so it ends at column 1.
        for (int w = 0; w < 3; w++)
        {
            sell_w[w] = -1;
            for (int h = 0; h < 4; h++)
            {
                int i = (pickItemMax) - ((w) + (3 * h));
                if (i < 0)
                    break;
                sell_w[w] = h;
            }
        }

        p_now.grid_wh.s0 = (short)sell_h_max;
        p_now.grid_wh.s1 = (short)sell_w_max;

        for (int x = 0; x < 4; x++)
        {
            if (x == p_now.pos.x)
            {
                p_now.grid_wh.s1 = (short)item_w[x];
            }
        }

        for (int y = 0; y < 3; y++)
        {
            if (y == p_now.pos.y)
            {
                p_now.grid_wh.s0 = (short)sell_w[y];
            }
        }

        // A -1 from an empty row or column is raised to 0 so the cursor control always gets a
        // valid limit.
        if (p_now.grid_wh.s0 < 0)
            p_now.grid_wh.s0 = 0;

        if (p_now.grid_wh.s1 < 0)
            p_now.grid_wh.s1 = 0;
    }

    /// <summary>
    /// Puts the character selection cursor on order slot pos_y with offset (-10, 20), snapping with
    /// SyncPosition when direct is true and using SyncPositionNext otherwise, and highlights that
    /// party face.
    /// </summary>
    public static void tac_equipchara_cursor_position(int pos_y, bool direct)
    {
        CMenuPartsGroupManager menu_parts_man = menu_base.GetMenuPartsMan();
        int tgt_pos = (int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + pos_y;
        if (direct == true)
            menu_parts_man.SyncPosition((eMPTS_UNIQUE_ID)tgt_pos,
                    eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                    -10, 20);
        else
            menu_parts_man.SyncPositionNext((eMPTS_UNIQUE_ID)tgt_pos,
                    eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                    -10, 20);

        fieldcmd_util.UpdateDrawPartyFaceActive(pos_y);
    }

    /// <summary>
    /// Every equipment handler finds its character here, from the k_tac_equip_charasel cursor row
    /// through the saved party order, so that cursor row has to stay put during the equipment flow.
    /// </summary>
    public static int tac_equipchara_nowchara_id()
    {
        int orderindex = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_tac_equip_charasel").pos.y;
        return dq_main.SaveData.UserData.GetPartyOrder(orderindex);
    }

    /// <summary>
    /// Reads, for the character under the k_tac_equip_charasel cursor, the equipped item number of
    /// each slot from EQUIP_ITEM_WEAPON up to EQUIP_ITEM_NUM into a fresh pickup entry, marking it
    /// equipped with a count of 1 when the number is above 0.
    /// </summary>
    public static void TacEquipFrameDrawUpdate()
    {
        int playerid = tac_equipchara_nowchara_id();

        CUserData localUser = dq_main.SaveData.UserData;

        for (int i = (int)EQUIP_ITEM.EQUIP_ITEM_WEAPON; i < (int)EQUIP_ITEM.EQUIP_ITEM_NUM; i++)
        {
            PICKUP_ITEMINFO equip_item = new PICKUP_ITEMINFO();
            equip_item.Init();
            int itno = localUser.GetNowEquipNo(playerid, i);
            equip_item.item_no = (short)itno;
            if (0 < equip_item.item_no)
            {
                equip_item.equip = 1;
                equip_item.num = 1;

            }
        }
    }


    /// <summary>
    /// Hides equipment board parts that may be left over from an earlier pass, puts the cursor on
    /// the stored row and limits rows to party size minus one.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIPCHARA_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLDTAC_EQBOARD, false);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, false);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM_TYPENAME, false);

        tac_equipchara_cursor_position(callarg.p_now.pos.y, false);
        fieldcmd_util.UpdateDrawPartyFaceWindowAnime(true);

        int maxparty = user_param.CheckNowPartyExistNum();
        callarg.p_now.grid_wh.s1 = (short)(maxparty - 1);

        return 1;
    }

    public static int _KEY_FIELD_CMD_TAC_EQUIPCHARA_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        callarg.pCtrlIF.CheckOverFlowStatus(callarg.p_now.grid_wh.s1);
        tac_equipchara_cursor_position(callarg.p_now.pos.y, false);
        return 1;
    }

    /// <summary>
    /// Clears the face highlight and starts the equipment screen through the CHARA_TACTIC bank.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIPCHARA_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        fieldcmd_util.UpdateDrawPartyFaceWindowAnime(false);
        fieldcmd_util.UpdateDrawPartyFaceActiveCharaID(-1);

        dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_TACTIC, true);
        return 1;
    }

    public static int _KEY_FIELD_CMD_TAC_EQUIPCHARA_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        fieldcmd_util.UpdateDrawPartyFaceActive(-1);
        fieldcmd_util.UpdateDrawPartyFaceWindowAnime(false);

        normal_cmd.ReturnFieldMainKey();
        return 1;
    }

    /// <summary>
    /// Step counter of DISPLAY_ON, kept across frames and reset only on the first call.
    /// </summary>
    static sbyte _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_ON = 0;
    /// <summary>
    /// Opens the equipment screen over several frames and returns 0 on each call. Step 0 fades out
    /// the other faces, moves the selected face to the first slot's parameter position, resets
    /// _tac_equip_progress and fades the board in. Step 1 waits for that move and for every face
    /// fade, then fades in the equipped list. Step 2 waits for the list fade, shows the cursor and
    /// frame, drives the script config bank and activates k_tac_equip.
    /// </summary>
    public static int _EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_ON(MEVENT_DRIVEN_ARG env, bool fast)
    {
        CMenuPartsGroupManager GUIMan = menu_base.GetMenuPartsMan();

        if (fast)
        {
            _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_ON = 0;
        }

        int playerid = tac_equipchara_nowchara_id();
        int orderindex = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_tac_equip_charasel").pos.y;

        switch (_prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_ON)
        {
            case 0:
                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false);

                for (int i = 0; i < (int)PARTY_NUMBER.MAX; i++)
                {
                    int tgt_charaid = dq_main.SaveData.UserData.GetPartyOrder(i);

                    // Empty party slots (negative character id) are left untouched.
                    if (tgt_charaid < 0)
                        continue;

                    if (playerid != tgt_charaid)
                    {
                        GUIMan.SetNextAlpha((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + i), 0, 0.1f);
                    }
                    else
                    {
                        int r_move_x;
                        int r_move_y;
                        // Index 0 is passed, so the selected character's face moves to the first
                        // slot's position whatever its own slot is; DISPLAY_OFF passes the slot's
                        // own index to move it back.
                        fieldcmd_util.GetDrawPartyFacePos(out r_move_x,
                                                        out r_move_y,
                eUPDATEDRAW_FACELIST_DISPLAY.FACELIST_DISPLAY_PARAM,
                                                        0);

                        GUIMan.SetNextPos((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + i), r_move_x, r_move_y, 0.5f);
                    }
                }

                // The slot counter must be reset before FADEIN, because SetupTacEquipChange builds
                // the pickup list for _tac_equip_progress.
                _tac_equip_progress = (sbyte)equipStartItem;

                SetupTacEquipChange(fldcmd_tactics.eTACEQ_CHANGE.TACEQ_FADEIN);

                _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_ON++;
                break;

            case 1:
                // Only the selected character's part is checked for movement, but the palette
                // change check below covers every slot.
                if (GUIMan.CheckMoving((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + orderindex)))
                    return (0);

                bool exec_wait = true;
                for (int i = 0; i < (int)PARTY_NUMBER.MAX; i++)
                {
                    if (GUIMan.IsPalletChange((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + i)))
                    {
                        exec_wait = false;
                    }
                }

                if (exec_wait == false)
                    return (0);

                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST, true);
                GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST, 1.0f, 0.2f);

                TacEquipFrameDrawUpdate();

                _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_ON++;
                break;

            case 2:
                // MUID_FRM_FLD_NOW_EQUIPLIST
                if (GUIMan.IsPalletChange(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST))
                    return (0);

                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);
                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST_ACTIVEWAKU, true);

                dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_SCRIPT_CONFIG, false);
                dq_menu.GetMenuCtrlIF().SetActiveKey("k_tac_equip", true);

                break;
        }
        return (0);
    }
    /// <summary>
    /// Step counter of DISPLAY_OFF, kept across frames and reset only on the first call.
    /// </summary>
    static sbyte _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_OFF = 0;
    /// <summary>
    /// Closes the equipment screen in the reverse order of DISPLAY_ON, returning 0 on each call.
    /// Step 0 hides the frames and cursor and fades the list and board out. Step 1 waits for the
    /// list fade, fades the other faces back in and sends the selected face to its own slot
    /// position. Step 2 waits for that, hides the board, drives the script config bank and
    /// reactivates k_tac_equip_charasel with the cursor snapped to its row.
    /// </summary>
    public static int _EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_OFF(MEVENT_DRIVEN_ARG env, bool fast)
    {
        CMenuPartsCtrlIF ctrlman = dq_menu.GetMenuCtrlIF();
        CMenuPartsGroupManager GUIMan = menu_base.GetMenuPartsMan();

        if (fast)
        {
            _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_OFF = 0;
        }

        int playerid = tac_equipchara_nowchara_id();
        int orderindex = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_tac_equip_charasel").pos.y;

        switch (_prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_OFF)
        {
            case 0:
                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);
                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false);
                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST_ACTIVEWAKU, false);

                GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST, 0.0f, 0.2f);
                SetupTacEquipChange(fldcmd_tactics.eTACEQ_CHANGE.TACEQ_FADEOUT);

                _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_OFF++;
                break;

            case 1:
                // MUID_FRM_FLD_NOW_EQUIPLIST
                if (GUIMan.IsPalletChange(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST))
                    return (0);

                for (int i = 0; i < (int)PARTY_NUMBER.MAX; i++)
                {
                    int tgt_charaid = dq_main.SaveData.UserData.GetPartyOrder(i);

                    if (tgt_charaid < 0)
                        continue;

                    if (playerid != tgt_charaid)
                    {
                        GUIMan.SetNextAlpha((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + i), 1, 0.1f);
                    }
                    else
                    {
                        int r_move_x;
                        int r_move_y;
                        fieldcmd_util.GetDrawPartyFacePos(out r_move_x,
                                                        out r_move_y,
                                                        eUPDATEDRAW_FACELIST_DISPLAY.FACELIST_DISPLAY_PARAM, 
                                                        i);

                        GUIMan.SetNextPos((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + i), r_move_x, r_move_y, 0);
                    }
                }

                _prog_EVM_FIELD_CMD_TAC_EQUIP_DISPLAY_OFF++;
                break;

            case 2:
                if (GUIMan.CheckMoving((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + orderindex)))
                    return (0);

                bool exec_wait = true;
                for (int i = 0; i < (int)PARTY_NUMBER.MAX; i++)
                {
                    if (GUIMan.IsPalletChange((eMPTS_UNIQUE_ID)((int)eMPTS_UNIQUE_ID.MUID_FRM_TACSELT_CHARA_ORDERTOP + i)))
                    {
                        exec_wait = false;
                    }
                }

                if (exec_wait == false)
                    return (0);

                SetupTacEquipChange(fldcmd_tactics.eTACEQ_CHANGE.TACEQ_OFF);

                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST, false);
                fieldcmd_util.UpdateDrawFieldItemWindowAnime(false);
                fieldcmd_util.UpdateDrawSetNowSelectItemCommentInfo(true);

                dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_SCRIPT_CONFIG, false);

                GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);
                ctrlman.SetActiveKey("k_tac_equip_charasel", false);
                tac_equipchara_cursor_position(ctrlman.GetEnv().pos.y, true);

                break;
        }
        return (0);
    }

    /// <summary>
    /// The selection index is pos.x * 3 + pos.y, matching the three-per-column list order used by
    /// convert_to_equipboard. Cursor (2, 1) selects entry 7.
    /// </summary>
    public static int _get_now_select_pickupList()
    {
        MKEY_CTRL_ENV chkenv = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_tac_equip");
        int equip_id = (chkenv.pos.x * 3) + chkenv.pos.y;
        return equip_id;
    }

    /// <summary>
    /// Returns the g_PickUpList entry under the k_tac_equip cursor; tac_equip_limmit_check keeps
    /// that cursor on filled entries, and with an empty list the cursor stays at (0, 0).
    /// </summary>
    public static PICKUP_ITEMINFO get_nowselect_PickUpList()
    {
        int equip_id = _get_now_select_pickupList();
        return fldcmd_item.g_PickUpList[equip_id];
    }

    /// <summary>
    /// Returns the index of the filled entry whose list_pos equals truepos, searching only the
    /// first g_PickUpListNum entries, or -1 if none matches; WAIT_INIT uses it to find where the
    /// old item sits on the board.
    /// </summary>
    public static int get_nowselect_list_truepos(int truepos)
    {
        for (int i = 0; i < fldcmd_item.g_PickUpListNum; i++)
        {
            if (fldcmd_item.g_PickUpList[i].list_pos == truepos)
                return (i);
        }
        return -1;
    }


    public static void ChangeTacticsEquipItem()
    {
    }

    /// <summary>
    /// Refills fldcmd_item.g_PickUpList with what the current character can equip in slot phase
    /// (passing 13 as the limit), moves the active frame over that slot's column of the equipped
    /// list, and lays out all board cells. Each cell's underboard and equip mark get one vertex
    /// colour when the entry has an item or is equipped and the other colour when it does not.
    /// </summary>
    public static void _tacequip_enable_equip_list(int phase)
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        if (pMan == null)
            return;

        int playerid = tac_equipchara_nowchara_id();
        fldcmd_item.g_PickUpListNum = dq_main.SaveData.UserData.GetNowEquipableList(playerid,
                                                                                    phase,
                                                                                    ref fldcmd_item.g_PickUpList,
                                                                                    13);

        int px = 77;

        pMan.SetPosX(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_TYPENAME, px);


        // The frame's x offset is phase * 46 - 6, so slot 2 sits at 86.
        pMan.SyncPosition(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST,
            eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST_ACTIVEWAKU,
            (phase * 46) - 6,
            -4);

        int ax = 0;
        int ay = 0;
        for (int i = 0; i < VIEWSTS_SKILLLIST_MAX; i++)
        {
            int vi = convert_to_equipboard(i, ref ax, ref ay);

            PICKUP_ITEMINFO pickup = fldcmd_item.g_PickUpList[i];

            // Entry i is placed at (48 * (i % 4), 48 * (i / 4)), while its marks use board index
            // vi: entry 5 is placed at (48, 48) and its marks use index 1 + 2 * 4 = 9.
            pMan.SetItemPos(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_ITEM_LIST, i, 48 * (i % 4), 48 * (i / 4));

            if (0 < pickup.item_no)
                pMan.SetPrimAttr(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_ITEM_UNDERBOARD,
                    (int)ePRMS_ATTR.POLY_VERTEX_COLOR, -1, vi);
            else
                pMan.SetPrimAttr(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_ITEM_UNDERBOARD,
                    (int)ePRMS_ATTR.POLY_VERTEX_COLOR, 1, vi);

            if (!(pickup.equip == 0))
                pMan.SetPrimAttr(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_EQUIPMARK,
                    (int)ePRMS_ATTR.POLY_VERTEX_COLOR, -1, vi);
            else
                pMan.SetPrimAttr(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_EQUIPMARK,
                    (int)ePRMS_ATTR.POLY_VERTEX_COLOR, 1, vi);
        }
    }

    /// <summary>
    /// Places the cursor at (2 + 48 * pos_x, 30 + 48 * pos_y) and the active frame at (32 + 48 *
    /// pos_x, 22 + 48 * pos_y), both relative to the base board; cell (1, 2) puts the cursor at
    /// (50, 126) and the frame at (80, 118). Only the cursor follows the direct flag, and the frame
    /// always snaps.
    /// </summary>
    public static void setpos_tac_equip_cursor(int pos_x, int pos_y, bool direct)
    {
        CMenuPartsGroupManager menu_parts_man = menu_base.GetMenuPartsMan();

        const int EQUIP_ITEM_BOARD_SIZE = 48;
        const int EQUIP_POS_X_BASIC = 2;
        const int EQUIP_POS_Y = 30;
        const int EQUIP_CURSOR_X = 32;
        const int EQUIP_CURSOR_Y = 22;

        int cursor_x_pos = EQUIP_POS_X_BASIC + (pos_x * EQUIP_ITEM_BOARD_SIZE);
        int cursor_y_pos = EQUIP_POS_Y + (pos_y * EQUIP_ITEM_BOARD_SIZE);

        int frame_x_pos = EQUIP_CURSOR_X + (pos_x * EQUIP_ITEM_BOARD_SIZE);
        int frame_y_pos = EQUIP_CURSOR_Y + (pos_y * EQUIP_ITEM_BOARD_SIZE);


        if (direct)
        {
            menu_parts_man.SyncPosition(
                eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_BASEBOARD,
                eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                                        cursor_x_pos, cursor_y_pos);
            menu_parts_man.SyncPosition(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_BASEBOARD,
                                        eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU,
                                        frame_x_pos, frame_y_pos);
        }
        else
        {
            menu_parts_man.SyncPositionNext(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_BASEBOARD,
                                            eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                                            cursor_x_pos, cursor_y_pos);
            menu_parts_man.SyncPosition(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_BASEBOARD,
                                        eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU,
                                        frame_x_pos, frame_y_pos);
        }
    }

    /// <summary>
    /// Shows how the slot's stat would change if the slot were emptied. The stat is the one named
    /// by the equipped item's effect type, or by equip_param_convert for an empty slot. The current
    /// value is compared with a value made from the character's base parameters, plus weapon skill
    /// values for STR, DEF and HEAL_RECOVER, plus GetEquipParamRemoveType's values for this slot.
    /// The value part is shown only when the two differ.
    /// </summary>
    public static void UpdateDrawRemoveEquipItem()
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        CUserData localUser = dq_main.SaveData.UserData;
        if (localUser == null || pMan == null)
            return;

        int nowPhaseEquipType = _tac_equip_progress;
        int tgt_chara = tac_equipchara_nowchara_id();
        int nowRapEquipId = localUser.PartyItemData.SearchNowEquip(tgt_chara, nowPhaseEquipType);
        int equipParaId = 2;
        ITEM_EFFECT_VALUE effval;
        int nowEquip = localUser.PartyItemData.GetItemListNo(tgt_chara, nowRapEquipId);
        if (0 < nowEquip)
        {
            effval = itemdata.GetItemEffectiveValue(nowEquip);
            equipParaId = user_param.convert_userparam_voltype(effval.type);
        }
        else
        {
            equipParaId = user_param.equip_param_convert(nowPhaseEquipType);
        }


        int nowStParam = localUser.GetCharaParamOne(tgt_chara, equipParaId,
                                                    (int)eGET_CHARAUPPARAM.USE_NOW, -1);

        int nowRemoveStParam = 0;

        int[] overResultParam = new int[(int)ARRAY_NUM.USER_PARAM_NUM];

        DQ_PERSON_STATUS_PARAM nowRemoveParam = localUser.GetUnitParamCharaID(tgt_chara);
        // Without unit parameters the sums stay 0, so the compared removal value is 0.
        if (nowRemoveParam != null)
        {
            for (int i = (int)USER_PARAM_ID.USER_PARAM_BEGIN; i < (int)ARRAY_NUM.USER_PARAM_NUM;
                 i++)
            {
                overResultParam[i] = nowRemoveParam.GetCharaParam(i);
            }

            SKILL_INDEX_ID nowSkill = localUser.GetActiveWeaponSkillType(tgt_chara);
            // With an item equipped in this slot, the skill values come from SKILL_ID_FIGHT
            // instead of the active weapon skill type.
            if (0 < nowEquip)
            {
                nowSkill = SKILL_INDEX_ID.SKILL_ID_FIGHT;
            }
            int[] skValue = new int[4] { 0, 0, 0, 0 };
            int chkFlag = 0;
            localUser.GetCharaParamSkill(tgt_chara, nowSkill, skValue, ref chkFlag);
            overResultParam[(int)USER_PARAM_ID.USER_PARAM_STR] += skValue[0];
            overResultParam[(int)USER_PARAM_ID.USER_PARAM_DEF] += skValue[2];
            overResultParam[(int)USER_PARAM_ID.USER_PARAM_HEAL_RECOVER] += skValue[3];


            int[] curseItemParam = new int[(int)ARRAY_NUM.USER_PARAM_NUM];
            localUser.GetEquipParamRemoveType(tgt_chara, curseItemParam, nowPhaseEquipType);
            for (int i = (int)USER_PARAM_ID.USER_PARAM_BEGIN; i < (int)ARRAY_NUM.USER_PARAM_NUM;
                 i++)
            {
                overResultParam[i] += curseItemParam[i];
            }
        }

        nowRemoveStParam = overResultParam[equipParaId];


        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_PCE_NOWITEM_SYMBOL, false);
        pMan.MakeMess(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_COMMENT, null);
        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_EQUIP_PARAMFONTGRAPHIC, false);
        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_EQUIP_PARAMVALUE_CURSOR, false);

        if (nowStParam != nowRemoveStParam)
        {
            pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_EQUIP_PARAMVALUE, true);
            pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_EQUIP_PARAMVALUE_CURSOR, true);
            fieldcmd_util.UpdateDrawEquipParamChangeColor(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_EQUIP_PARAMVALUE, 1,
                nowStParam, nowRemoveStParam);
        }
        else
        {
        }
    }

    /// <summary>
    /// Refreshes the preview for the cell under the cursor: an entry with a list_pos of 0 or more
    /// shows that item's details. A cell without one shows the removal preview, and when the list
    /// is empty the no-item view is also drawn.
    /// </summary>
    public static void UpdateDrawTacticsEquipSelChange()
    {
        PICKUP_ITEMINFO pickItem = get_nowselect_PickUpList();
        if (0 <= pickItem.list_pos)
        {
            fieldcmd_util.UpdateDrawFieldNowSelectItemMessDataSyojiList(tac_equipchara_nowchara_id(),
                pickItem.list_pos);
        }
        else if (fldcmd_item.g_PickUpListNum < 1)
        {
            UpdateDrawRemoveEquipItem();
            fieldcmd_util.UpdateDrawEquipmentNoneItem();
        }
        else
        {
            UpdateDrawRemoveEquipItem();
        }
    }

    /// <summary>
    /// Switches the equipment board display. FADEIN reparents and places the board parts, shows
    /// them, fades them in and rebuilds the list and preview for _tac_equip_progress. FADEOUT fades
    /// the three parts to 0 over 0.1 to 0.15. OFF hides the board and the selected-item frame and
    /// sets that frame's alpha back to 1.
    /// </summary>
    public static void SetupTacEquipChange(fldcmd_tactics.eTACEQ_CHANGE in_out)
    {
        CMenuPartsGroupManager GUIMan = menu_base.GetMenuPartsMan();

        if (in_out == fldcmd_tactics.eTACEQ_CHANGE.TACEQ_FADEIN)
        {
            GUIMan.ChangeParent(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM_TYPENAME,
                                    eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, true);
            GUIMan.SetPos(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM_TYPENAME, 50, -18);

            GUIMan.ChangeParent(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_BASEBOARD,
                                    eMPTS_UNIQUE_ID.MUID_FRM_FLDTAC_EQBOARD, true);

            GUIMan.SyncPosition(eMPTS_UNIQUE_ID.MUID_FRM_FLDTAC_EQBOARD,
                                 eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, 0, 0);
            GUIMan.SetPos(eMPTS_UNIQUE_ID.MUID_FLD_FRM_COMMENT_BOARD, 30, 268);

            GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLDTAC_EQBOARD, true);
            GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, true);

            GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FRM_FLDTAC_EQBOARD, 1.0f, 0.2f, 0);
            GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM_TYPENAME, 1.0f, 0.2f, 0);
            GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, 1.0f, 0.1f, 0);

            _tacequip_enable_equip_list(_tac_equip_progress);
            TacEquipFrameDrawUpdate();
            UpdateDrawTacticsEquipSelChange();

            fieldcmd_util.UpdateDrawSetNowSelectItemCommentInfo(false);
        }
        else if (in_out == eTACEQ_CHANGE.TACEQ_FADEOUT)
        {
            GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FRM_FLDTAC_EQBOARD, 0, 0.1f);
            GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM_TYPENAME, 0, 0.15f);
            GUIMan.SetNextAlpha(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, 0, 0.15f);
        }
        else if (in_out == eTACEQ_CHANGE.TACEQ_OFF)
        {
            GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLDTAC_EQBOARD, false);
            GUIMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, false);
            GUIMan.SetAlpha(eMPTS_UNIQUE_ID.MUID_FLD_FRM_PCE_NOWSELITEM, 1.0f);

        }
    }

    public static int _EVM_FIELD_CMD_TACEQUIP_MOVEDISPLAY(MEVENT_DRIVEN_ARG env, int fast)
    {

        int retv = (0);

        return (retv);

    }

    public static int _KEY_FIELD_CMD_TAC_EQUIP_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    /// <summary>
    /// Runs each time k_tac_equip becomes active, once per slot and again after a cancel steps
    /// back. It clears the direction and the choice, resets the removal placeholder, rebuilds the
    /// list for the current slot, snaps the cursor to its stored cell, clamps the grid and
    /// refreshes the preview.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        _tac_equip_progress_dir = 0;
        pTacticsEquipItem = null;
        pDontEquipParam.Init();

        _tacequip_enable_equip_list(_tac_equip_progress);
        TacEquipFrameDrawUpdate();

        setpos_tac_equip_cursor(callarg.p_now.pos.x, callarg.p_now.pos.y, true);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, true);
        fieldcmd_util.UpdateDrawFieldItemWindowAnime(true);

        tac_equip_limmit_check(callarg.p_now);

        fieldcmd_util.UpdateDrawSetNowSelectItemCommentInfo(false);
        UpdateDrawTacticsEquipSelChange();

        return 1;
    }

    /// <summary>
    /// Moving past the top or bottom edge hands the cursor to the remove button key
    /// k_tac_equip_dont. Otherwise the move is clamped with the limits from the last check, the
    /// limits are recomputed for the new cell, and the cursor and preview follow.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        if ((callarg.pCtrlIF.CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_DOWN) == true) ||
            (callarg.pCtrlIF.CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_UP) == true))
        {
            callarg.pCtrlIF.CheckOverFlowStatus(callarg.p_now.grid_wh.s1, callarg.p_now.grid_wh.s0);
            callarg.pCtrlIF.SetActiveKey("k_tac_equip_dont", false);
            return 1;
        }

        callarg.pCtrlIF.CheckOverFlowStatus(callarg.p_now.grid_wh.s1, callarg.p_now.grid_wh.s0);

        tac_equip_limmit_check(callarg.p_now);

        setpos_tac_equip_cursor(callarg.p_now.pos.x, callarg.p_now.pos.y, false);

        UpdateDrawTacticsEquipSelChange();

        return 1;
    }

    /// <summary>
    /// Confirms the cell: direction 1 means the slot advances after the wait. When
    /// k_tac_equip_wait's stored column is 6 the removal placeholder is chosen, and otherwise the
    /// entry under the cursor is chosen. WAIT_INIT reads the same column again when the wait key
    /// activates.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        _tac_equip_progress_dir = 1;

        MKEY_CTRL_ENV chkenv = callarg.pCtrlIF.GetEnvOrder("k_tac_equip_wait");
        if (chkenv.pos.x == 6)
        {
            // 解除処理
            pDontEquipParam.Init();
            pTacticsEquipItem = pDontEquipParam;
        }
        else
        {
            pTacticsEquipItem = get_nowselect_PickUpList();
        }

        callarg.pCtrlIF.SetActiveKey("k_tac_equip_wait", false);

        return 1;
    }

    /// <summary>
    /// Steps back one slot and reopens k_tac_equip, whose KEYINIT rebuilds the list for that slot;
    /// on equipStartItem itself, progress - 1 is below the start, so the flow ends through the
    /// CHARA_TACTIC_FIN bank instead.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        if ((_tac_equip_progress - 1) < (int)equipStartItem)
        {
            dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_TACTIC_FIN, true);
        }
        else
        {
            _tac_equip_progress--;
            callarg.pCtrlIF.SetActiveKey("k_tac_equip", true);
        }

        return 1;
    }

    public static int _KEY_FIELD_CMD_TAC_EQUIP_DONT_KEYINIT_RESET(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    /// <summary>
    /// Moves the cursor onto the remove button at offset (-27, -4), hides the cell frame and shows
    /// what removing the slot would change.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_DONT_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);

        pPman.SyncPositionNext(eMPTS_UNIQUE_ID.MUID_FLD_PCE_DONT_EQUIP_BTN, eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID,
                                 -27, -4);
        UpdateDrawRemoveEquipItem();
        fieldcmd_util.UpdateDrawSetNowSelectItemCommentInfo(false);
        return 1;
    }

    /// <summary>
    /// On the remove button, vertical overflow returns to the board. Up puts the board cursor on
    /// the last filled row of its column (limits are computed, pos.y is set to s1, then limits are
    /// recomputed), and down puts it on row 0. With 7 entries and column 2, up lands on row 0; with
    /// column 0, it lands on row 2.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_DONT_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        if (fldcmd_item.g_PickUpListNum < 1)
            return 1; // NO selected

        if (callarg.pCtrlIF.CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_TATE))
        {
            MKEY_CTRL_ENV chkenv = callarg.pCtrlIF.GetEnvOrder("k_tac_equip");
            if (callarg.pCtrlIF.CheckOverFlowStatus(menu_ctrl.eMKEY_OVER_STATUS.MKEY_OVER_UP))
            {
                tac_equip_limmit_check(chkenv);
                chkenv.pos.y = chkenv.grid_wh.s1;
                tac_equip_limmit_check(chkenv);
            }
            else
            {
                chkenv.pos.y = 0;
            }

            callarg.pCtrlIF.SetActiveKey("k_tac_equip", false);
        }
        return 1;
    }

    /// <summary>
    /// Chooses removal for the slot and blinks the button once before opening the wait key.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_DONT_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        _tac_equip_progress_dir = 1;
        pTacticsEquipItem = pDontEquipParam;

        pPman.SetPalletAnime(eMPTS_UNIQUE_ID.MUID_FLD_PCE_DONT_EQUIP_BTN,
                        eMPARTS_PALANIME.PALANIME_BLINK_RGB_BLINK_1TIME, 1);

        callarg.pCtrlIF.SetActiveKey("k_tac_equip_wait", true);

        return 1;
    }


    public static int _KEY_FIELD_CMD_TAC_EQUIP_DONT_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        // Cancel on the remove button behaves exactly like cancel on the board.
        _KEY_FIELD_CMD_TAC_EQUIP_CANCEL_2(callarg, pPman);
        return 1;
    }

    /// <summary>
    /// Starts the icon moving from board cell pos (column pos / 3, row pos % 3) to slot phase's
    /// column of the equipped list, over 0.5 with a 38 by 38 size. Cell 7 starts at (96, 48), and
    /// slot 2 ends at x 92.
    /// </summary>
    public static void SetTacEquipMoveItem(int pos, int item_no, int phase)
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        const int EQUIP_ITEM_POSIX = 48;
        int px = pos / 3;
        int py = pos % 3;

        pMan.SyncPosition(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_ITEM_LIST,
            eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON,
            px * EQUIP_ITEM_POSIX,
            py * EQUIP_ITEM_POSIX);

        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON, true);
        pMan.SetPrimWH(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON, 0, 38, 38);

        const int EQUIP_ACTIVEWAKU_POSIX = 46;
        pMan.SyncPositionNext(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST,
            eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON,
            (phase * EQUIP_ACTIVEWAKU_POSIX),
            0, 0.5f, 0);

        tac_equip_eqchange = true;
    }

    public static void InitTacEquipMoveItem()
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON, false);
    }

    /// <summary>
    /// Starts the icon moving the other way, from slot phase's list column back to board cell pos
    /// over 0.5, beginning at size 0 by 0. A pos of -1 from get_nowselect_list_truepos gives px 0
    /// and py -1 under C# truncating division and remainder.
    /// </summary>
    public static void SetTacRemoveMoveItem(int phase, int item_no, int pos)
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();

        const int EQUIP_ACTIVEWAKU_POSIX = 46;
        pMan.SyncPosition(eMPTS_UNIQUE_ID.MUID_FRM_FLD_NOW_EQUIPLIST,
            eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON_2,
            (phase * EQUIP_ACTIVEWAKU_POSIX),
            0);

        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON_2, true);
        pMan.SetPrimWH(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON_2, 0, 0, 0);

        const int EQUIP_ITEM_POSIX = 48;
        int px = pos / 3;
        int py = pos % 3;

        pMan.SyncPositionNext(eMPTS_UNIQUE_ID.MUID_FLDTAC_EQ_ITEM_LIST,
            eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON_2,
            px * EQUIP_ITEM_POSIX,
            py * EQUIP_ITEM_POSIX, 0.5f, 0);

        tac_remove_eqchange = true;
    }

    public static void InitTacRemoveMoveItem()
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_ITEM_MOVEICON_2, false);
    }

    /// <summary>
    /// Applies the choice made in k_tac_equip and sets the state for WAIT_ALWAYS. If the slot is
    /// already cursed, a curse message is shown and the slot is not changed. If the chosen item
    /// cannot be equipped by the character, a message is shown and the same slot reopens. Otherwise
    /// the slot is emptied and, for an item, re-equipped, with icon animations and a model load
    /// check. A newly equipped cursed item also leads to the curse message. The Through choice
    /// changes nothing and only advances.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_WAIT_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        MKEY_CTRL_ENV chkenv = callarg.pCtrlIF.GetEnvOrder("k_tac_equip_wait");
        FieldMenuCommand.Sub eqSelect = (FieldMenuCommand.Sub)chkenv.pos.x;

        if (eqSelect == FieldMenuCommand.Sub.Remove)
        {
            // 解除処理
            pDontEquipParam.Init();
            pTacticsEquipItem = pDontEquipParam;
        }

        UIDebug.Log("EQUIP_WAIT_INIT:Action " + eqSelect);

        dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
        CUserData localUser = dq_main.SaveData.UserData;
        int tgt_chara = tac_equipchara_nowchara_id();

        tac_equip_wait_prog = fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_LOADWAIT;
        tac_equip_wait_cnt = 0;
        tac_equip_wait_list_update = false;
        tac_equip_eqchange = false;

        InitTacEquipMoveItem();
        InitTacRemoveMoveItem();

        if (eqSelect == FieldMenuCommand.Sub.Through)
        {
            tac_equip_wait_prog = fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_THROUGH;
            return (1);
        }

        PICKUP_ITEMINFO backup = pTacticsEquipItem;

        // The old item number and list position are read before RemoveEquipType and EquipItem
        // change them, since both are needed for the icon animation and the checks below.
        int oldEquipNo = localUser.GetNowEquipNo(tgt_chara, _tac_equip_progress);
        int oldRapEquipId = localUser.PartyItemData.SearchNowEquip(tgt_chara, _tac_equip_progress);


        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false); //Cursor非表示
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);

        IsAlreadyCursed = false;
        // A cursed slot sets IsAlreadyCursed, which stops WAIT_ALWAYS from advancing the slot once
        // the curse message ends.
        if (user_param.NowCurseEquip(tgt_chara, (EQUIP_ITEM)_tac_equip_progress, 0) != 0)
        {
            IsAlreadyCursed = true;

            CFIELD_CMN_TALKMES_INFO info = new CFIELD_CMN_TALKMES_INFO();
            info.SetGameItemNo(0, localUser.GetNowEquipNo(tgt_chara, _tac_equip_progress));
            info.SetMesNo(1233, false);
            normal_cmd.SetCurseMesInitPosition(info, null, false, null);
            normal_cmd._KEY_FIELD_CMD_CURSEME_INIT(callarg, pPman);

            IControlTouchObject ins = FieldGUIManager.GUIMenu.GetControlInterface();
            if (ins != null)
                ins.ChangeScreenBrightness(true);

            tac_equip_wait_prog = fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_CURSE;
            tac_equip_wait_cnt = 15;
            return (1);
        }
        else if (0 < backup.item_no && itemdata.CheckEquipItemChara(backup.item_no, tgt_chara) == 0)
        {
            // The chosen item is rejected by CheckEquipItemChara: a message naming the character
            // and the item is shown, and the NOTEQUIP state returns to k_tac_equip without
            // advancing.
            menuutil.MenuSePlay(0);
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, false); //Cursor非表示

            // talk_message + talk_message_next
            CFIELD_CMN_TALKMES_INFO info = new CFIELD_CMN_TALKMES_INFO();
            info.SetCharaNameScene(1, tgt_chara);
            info.SetGameItemNo(0, backup.item_no);
            info.SetMesNo(1250, false);
            normal_cmd.set_talkmess_info(info);
            normal_cmd._KEY_FIELD_CMD_TALKMESS_KEYINIT(callarg, pPman);

            tac_equip_wait_prog = fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_NOTEQUIP;
            return (1);
        }
        else
        {
            if (0 < backup.item_no)
            {
                // 装备

                localUser.RemoveEquipType(tgt_chara, _tac_equip_progress);
                // The board-to-list animation only runs when a different entry from the one
                // already equipped is chosen; choosing the same entry only plays the command
                // sound.
                if (oldRapEquipId != pTacticsEquipItem.list_pos)
                {
                    TacEquipFrameDrawUpdate();

                    SetTacEquipMoveItem(_get_now_select_pickupList(), backup.item_no, _tac_equip_progress);
                }
                else
                {
                    //同じ装備アイテムを選択
                    menuutil.MenuSePlay((int)SND_ID_SE.SYS_COMMAND);
                }

                localUser.EquipItem(tgt_chara, backup.list_pos);
                menuutil.MenuSePlay((int)SND_ID_SE.SYS_COMMAND);

            }
            else
            {
                // 解除
                localUser.RemoveEquipType(tgt_chara, _tac_equip_progress);
                // Removal redraws the equipped frame and the attack and defence values straight
                // away.
                TacEquipFrameDrawUpdate();
                fieldcmd_util.UpdateDrawPersonalAtkDefValue(true);
            }

            // If something was equipped before and it is being replaced by a different entry or
            // removed, its icon is animated back to its board cell, found by matching its list
            // position.
            if (0 <= oldRapEquipId)
            {
                if ((0 < backup.item_no && oldRapEquipId != backup.list_pos)
                    || (backup.item_no < 1))
                {
                    SetTacRemoveMoveItem(_tac_equip_progress, oldEquipNo,
                        get_nowselect_list_truepos(oldRapEquipId));
                }
            }

            // Covers equipping the entry that was already equipped and removing from an empty
            // slot.
            if ((0 < oldEquipNo && oldRapEquipId == pTacticsEquipItem.list_pos)
                || (oldEquipNo < 1 && backup.item_no < 1))
            {
                // 同じものを再度装備させてもなんか処理が怪しいから
                tac_equip_wait_cnt = 15;
            }


            //Load Model : boot Equip Weapon Model
            dq_mainchara.GetEquipListMan().LoadCheck(scene, tgt_chara, dq_menu.GetCmdEnvInfo().getStack(), true, false);

            // The curse message appears only when the chosen item has the CURSE bit and its equip
            // field is 0; the double negation reads as bit set and equip equal to 0.
            if (!(itemdata.IsCheckItemBit(backup.item_no, (int)ITEM_FLAG.CURSE) == 0 || backup.equip != 0))
            {
                CFIELD_CMN_TALKMES_INFO info = new CFIELD_CMN_TALKMES_INFO();
                info.SetGameItemNo(0, backup.item_no);
                info.SetMesNo(menu_mes.GetCurseMesNo(tgt_chara), false);
                normal_cmd.SetCurseMesInitPosition(info, null, false, null);
                normal_cmd._KEY_FIELD_CMD_CURSEME_INIT(callarg, pPman);

                IControlTouchObject ins = FieldGUIManager.GUIMenu.GetControlInterface();
                if (ins != null)
                    ins.ChangeScreenBrightness(true);

                tac_equip_wait_prog = fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_CURSE;
                return (1);
            }
        }

        return (1);
    }

    /// <summary>
    /// Rebuilds the pickup list once per wait, and only for slots 0 to 4; the flag is cleared again
    /// by WAIT_INIT.
    /// </summary>
    public static void tacequip_update()
    {
        if (tac_equip_wait_list_update == false)
        {
            if (0 <= _tac_equip_progress && _tac_equip_progress <= 4)
            {
                _tacequip_enable_equip_list(_tac_equip_progress);
            }
            tac_equip_wait_list_update = true;
        }
    }

    /// <summary>
    /// Runs each frame for k_tac_equip_wait and always returns 1. LOADWAIT waits while LoadEndCheck
    /// returns true, then refreshes and advances the slot unless it was already cursed; slot 2 with
    /// direction 1 goes to 3, and 4 goes to 5, which ends through CHARA_TACTIC_FIN. CURSE waits for
    /// the curse message handler to return 1000 and then returns to LOADWAIT. NOTEQUIP waits for
    /// 1000 and reopens k_tac_equip on the same slot. THROUGH advances without any changes.
    /// </summary>
    public static int _KEY_FIELD_CMD_TAC_EQUIP_WAIT_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        switch (tac_equip_wait_prog)
        {
            case fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_LOADWAIT:
                if (dq_mainchara.GetEquipListMan().LoadEndCheck() == true)
                    break;

                pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true); //Cursor表示
                tacequip_update();
                fieldcmd_util.UpdateDrawPersonSts();
                if (IsAlreadyCursed == false)
                {
                    // IsAlreadyCursed holds the slot where it is, so the cursed slot is offered
                    // again instead of moving on.
                    _tac_equip_progress += _tac_equip_progress_dir;
                }

                if (5 <= _tac_equip_progress)
                {
                    fieldcmd_util.UpdateDrawFieldItemWindowAnime(false);

                    dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_TACTIC_FIN, true);
                }
                else
                {
                    callarg.pCtrlIF.SetActiveKey("k_tac_equip", true);
                }
                break;

            case fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_CURSE:
                int curseTalkResult = normal_cmd._KEY_FIELD_CMD_CURSEME_WAIT(callarg, pPman);
                if (curseTalkResult == 1000)
                {
                    // The curse message has closed; brightness is restored and LOADWAIT finishes
                    // the slot on a later frame.
                    tac_equip_wait_prog = fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_LOADWAIT;

                    IControlTouchObject ins = FieldGUIManager.GUIMenu.GetControlInterface();
                    if (ins != null)
                        ins.ChangeScreenBrightness(false);

                }
                break;

            case fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_NOTEQUIP:
                int result3 = normal_cmd._KEY_FIELD_CMD_TALKMESS_MES_NEXT(callarg, pPman, false);

                if (result3 == 1000)
                {
                    pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true); //Cursor表示

                    callarg.pCtrlIF.SetActiveKey("k_tac_equip", true);
                }
                break;

            case fldcmd_tactics.eTACEQUIP_WAIT_PROGRESS.TACEQWAIT_THROUGH:
                // Through moves on by the current direction with no equipment change, ending the
                // flow once the slot reaches 5.
                _tac_equip_progress += _tac_equip_progress_dir;

                

                if (5 <= _tac_equip_progress)
                {
                    fieldcmd_util.UpdateDrawFieldItemWindowAnime(false);

                    dq_menu.GetMenuDriver().Drive((int)dq_menu.DQMENU_BANK_E.DQMENU_BANK_FLD_CHARA_TACTIC_FIN, true);
                }
                else
                {
                    callarg.pCtrlIF.SetActiveKey("k_tac_equip", true);
                }

                break;
        }
        return (1);
    }

    public static int _KEY_FIELD_CMD_TAC_TVMODE_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_TVMODE_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_TVMODE_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_TVMODE_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SCREEN_POSITION_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SCREEN_POSITION_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SCREEN_POSITION_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SCREEN_POSITION_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SOUND_BGMVOL_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SOUND_BGMVOL_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SOUND_BGMVOL_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_SOUND_BGMVOL_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CAMERA_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CAMERA_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CAMERA_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_CAMERA_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static void set_tactics_help_underline(int pos_y)
    {
    }

    public static void set_tactics_help_filter(int flag, int rechain)
    {
    }

    public static int _KEY_FIELD_CMD_TAC_HELP_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_HELP_SELKEY(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_HELP_OK_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _KEY_FIELD_CMD_TAC_HELP_CANCEL_2(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return 0;
    }

    public static int _EVM_FIELD_CMD_TAC_HELPIMAGE(MEVENT_DRIVEN_ARG env, bool fast)
    {

        int retv = (0);

        return (retv);

    }

    public static int _EVM_FIELD_CMD_TAC_HELPMES(MEVENT_DRIVEN_ARG env, bool fast)
    {
        int retv = (0);

        return (retv);

    }
}
