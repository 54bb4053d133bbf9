/*
 * Holds the shared state and the per-frame step functions of the field command menu. There are
 * event handlers (the _EVM_ functions, run by the menu event driver) and key handlers (the _KEY_
 * functions, run for the active menu key). Most event handlers are small state machines: a call
 * with fast set resets their private progress counter and does any one-time setup, and each later
 * call advances at most one step and returns 1 once finished. Setup loads the menu data and then
 * hands over to "k_fld_main". The return-to-field waits read gDrawCommandAfterActionMesType and
 * drive a follow-up event (a message, an echo, a screen effect or an item scene). Talk and yes/no
 * prompts keep their text, next key and callback in the static field_cmn_messinfo until the
 * message ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class normal_cmd
{
    /// <summary>
    /// A saved position made of a page, an index, a set flag and a list id, kept in the static
    /// Hukuro_pos.
    /// </summary>
    public struct HUKURO_POS_SAVE
    {
        public byte Page;
        public byte Index;
        public byte SetFlg;
        public int ListID;
    }

    public enum _FLDCURSOR_CTRLMODE
    {
        _FLDCURSOR_MAIN = 0,
        _FLDCURSOR_ITEMMAIN,
        _FLDCURSOR_SPELLMAIN,
        _FLDCURSOR_STSMAIN,
        _FLDCURSOR_MISCMAIN,
        _FLDCURSOR_SPELL_SELECT
    };

    public enum FIELD_ITEMMODE
    {
        WHOSE = 0,
        ITEMSEL,
        USETYPE,
        USE_TARGET,
        WATASU_TARGET,
        USED,
        WATASU_DOKONI,
        WATASUEXE,
        EQUIPEXE,
        TRUSH_CONFIRM,
        DOKOHE,
        ITEM_SEIRI,
        HUKURO_SEIRI,
        ITEM_NARABIKAE,
        NOT_HAVE,
        NOW_DEAD,
        NOW_CURSE,
        NOT_RENKIN,
        NOW_CURSE_2,
        NOW_YAMABIKO,
        NOW_DEAD_HUKURO
    };

    public enum eCMDAFTER_ACTIONMES : int
    {
        NONE = 0,
        SHIEFNOSE,
        TOHEROSU,
        SHINOBI,
        SEISUI,
        TOKAGE_EKISU,
        ECHO_FLUTE
    }

    /// <summary>
    /// Members with equal values alias each other: NUM equals MOSTEAM (8) and NUM_true equals DEBUG
    /// (9). A switch can't have both labels, and converting 8 or 9 back to a name picks only one of
    /// them.
    /// </summary>
    public enum DQ_FLDCMD_TACTICS
    {
        MAIN = 0,
        FILL,
        CHANGE_TACTICS,
        SWAP,
        EQUIP,
        CONFIG,
        BATTLE_SCORE,
        BATTLE_NOTE_RENKIN,
        MOSTEAM,
        NUM = 8,
        DEBUG = 9,
        NUM_true = 9
    }

    public enum eFLDTAC_MENU_LIST
    {
        FLDTAC_FULL = 0,
        FLDTAC_CHNGTAC,
        FLDTAC_CHNGORDER,
        FLDTAC_EQUIP,
        FLDTAC_SETTING,
        FLDTAC_HELP,
        FLDTAC_BATTLE_RECORD,
        FLDTAC_ALCHEMIST,
        FLDTAC_MONSTEAM,
        FLDTAC_DEBUG,
        FLDTAC_NUM,
    };

    public enum eFLD_YESNO_ID
    {
        FLD_YESNO_YES = 0,
        FLD_YESNO_NO,
    };

    /// <summary>
    /// Loaded by _EVM_FIELD_CMD_MAIN_PREDRIVE through the language-aware loader. Its result is
    /// fetched later with GetReadBGFile(0), so it must remain the first file queued in that phase.
    /// </summary>
    public const string DEF_MENUDATA_PAC = "menu/nml.pac";

    public const int DQ_ITEMHUKURO_POS_NOSET = 0;
    public const int DQ_ITEMHUKURO_POS_SET = 1;

    /// <summary>
    /// Indexed by return mode in ReturnFieldMainKey(int); entries 1 to 5 hold key names. The array
    /// has 12 entries, so a mode of 12 or more throws IndexOutOfRangeException.
    /// </summary>
    public static readonly string[] field_main_jump_table = new string[]
    {
        string.Empty,
        "k_fld_itemsel",
        "k_fld_spell_sel",
        "k_fld_sts_main",
        "k_fld_misc_main",
        "k_tac_fullfill_key",
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
    };

    public static HUKURO_POS_SAVE Hukuro_pos;

    /// <summary>
    /// Set from begin_playdata_make's result by the follow-up handlers. When false, their message
    /// step treats the messages as already finished and completes on its first pass.
    /// </summary>
    public static bool _msg_exists = false;

    public static short NowSelectMagicianUnit_ID;

    public static int itemListPosSave;
    public static USER_PERSON_ITEM_DATA nowSelectItemList = null;
    public static int itemListPage;
    public static short itemListMenuNum;
    public static USECMD_ITEM_INFO usecmd_item_info = new USECMD_ITEM_INFO();
    public static USECMD_ITEM_INFO watasucmd_item_info = new USECMD_ITEM_INFO();
    public static short dq_local_itemselect_phase = 0x0;
    public static short dq_local_magicselect_phase = 0x0;
    public static short dq_local_magicselect_backphase = 0x0;

    public static PICKUP_ITEMINFO g_CursorItem = new PICKUP_ITEMINFO();
    public static short item_page_no;
    public static short item_page_limit;
    public static C_KEY_FIELD_CMD_TALKMESS field_cmn_messinfo = new C_KEY_FIELD_CMD_TALKMESS();
    public static int field_yesno_cursor_id;
    public static bool field_talkinfo_crear_cancel;
    public static int[] _rula_map_no = new int[1];
    public static char dq_local_status_phase;
    public static char dq_local_status_unit;

    /// <summary>
    /// Selects which follow-up event the return-to-field waits drive. Any value above NONE routes
    /// them to their step 10. _EVM_FIELD_CMD_MAIN_PREDRIVE resets it to NONE each time the command
    /// menu starts.
    /// </summary>
    public static eCMDAFTER_ACTIONMES gDrawCommandAfterActionMesType = normal_cmd.eCMDAFTER_ACTIONMES.NONE;
    public static char gDrawCommandAfterMesUnitId = '\0';
    public static short gDrawCommandAfterActionID = 0;
    /// <summary>
    /// Recorded by SetSpellActionResult. _EVM_FIELD_CMD_ACTION_AFTER_MES picks its closing effect
    /// from spell_action_id, and _EVM_FIELD_RETURN_MAIN_WAIT checks it against 257.
    /// </summary>
    public static short spell_action_id;
    public static dq_dat_def.RESERVED_RESULT_E spell_action_result;

    /// <summary>
    /// Both are overwritten by _KEY_FIELD_CMD_TALKMESS_KEYINIT (false and 2). Their setters only
    /// take effect when called after that init.
    /// </summary>
    public static bool talkmess_end_windowclose_flag;
    public static int talkmess_mess_okuri_snd;
    /// <summary>
    /// One progress counter per event handler, each reset by that handler's fast call. They are
    /// static, so a second concurrent run of the same handler would share and disturb the counter.
    /// </summary>
    private static sbyte _prog_SHIEF_NOSE = 0;
    private static sbyte yamabiko_prog = 0x0;
    private static sbyte yamabiko_ret = 0x0;
    private static sbyte _prog_toherosu_effect = 0;
    private static sbyte _prog_shinobi_bashiri_effect = 0;
    private static sbyte _prog_ACTION_AFTER_MES = 0;
    private static sbyte _prog_ACTION_AFTER_USEITEM_TOKAGE_EKISU = 0;
    private static int _EVM_FIELD_RETURN_MAIN_WAIT_progress = 0;
    private static int _EVM_FIELD_RETURN_MAIN_NOUI_WAIT_progress = 0;
    private static int field_cmd_data_phase = 0;

    private static sbyte progress_SENREKI = 0;
    private static sbyte _phase_ALCHEMISTS_CAULDRON = 0;
    private static sbyte _phase_MONSTEAM_HENSEI = 0;
    public static char talkmess_auto_step = '\0';

    /// <summary>
    /// Yes/no prompt state: the starting cursor row, the last answer (0 for the first button, 1 for
    /// any other) and the step of _KEY_FIELD_CMD_YESNO_ALWAYS.
    /// </summary>
    public static sbyte _yesno_init_position;
    public static sbyte _yesno_answer;
    public static sbyte _yesno_progress;
    /// <summary>
    /// Cleared by both return-to-field waits in their fast call. It is then set again through
    /// CancelExitCommandFadeOut for the KILLER_PANTHER end action, or for RULA while ship control 2
    /// is active.
    /// </summary>
    public static bool command_exit_fade_cancel;

    /// <summary>
    /// The chosen type stays in effect until the next command session's setup resets it. The
    /// return-to-field waits read it to choose the follow-up event.
    /// </summary>
    public static void SetDrawCommandAfterActionMessage(eCMDAFTER_ACTIONMES type)
    {
        gDrawCommandAfterActionMesType = type;
    }

    /// <summary>
    /// The id is stored as a short, so values outside its range wrap; for example, 70000 becomes
    /// 70000 - 65536 = 4464.
    /// </summary>
    public static void SetDrawCommandAfterActionID(int id)
    {
        gDrawCommandAfterActionID = (short)id;
    }

    /// <summary>
    /// Returns true only when nothing blocks leaving the command menu. Any one condition clears
    /// can_cancel and it is never set back. The conditions are: the equip list's LoadEndCheck
    /// returning true, the battle message being in use, the talk frame being drawn, the curse sound
    /// playing, or any listed event being driven.
    /// </summary>
    public static bool check_field_allcmd_cancel()
    {
        dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        CMenuEventDriven driver = dq_menu.GetMenuDriver();
        bool can_cancel = true;
        // By the code, a true result from LoadEndCheck blocks cancelling.
        if (dq_mainchara.GetEquipListMan().LoadEndCheck())
        {
            can_cancel = false;
        }
        if (dq_battle.BtlMess.IsUsing())
        {
            can_cancel = false;
        }
        if (pMan.IsDraw(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM))
        {
            can_cancel = false;
        }
        if (dq_sound.CurseSePlayNow(scene))
        {
            can_cancel = false;
        }
        // The list ends with a -1 sentinel that stops the loop below. New event ids must be placed
        // before it, or the loop reads past the array's end.
        menu_drive_id.eMENU_EV_ID[] idary = new menu_drive_id.eMENU_EV_ID[]
        {
            menu_drive_id.eMENU_EV_ID.MENUEVID_TAC_PARTYCHANGE_WAIT,
            menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_DATALOAD,
            menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_RECOVER_WAIT,
            menu_drive_id.eMENU_EV_ID.MENUEVID_WORLD_MAP,
            menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_SENREKI,
            menu_drive_id.eMENU_EV_ID.MENUEVID_ALCHEMISTS_CAULDRON,
            menu_drive_id.eMENU_EV_ID.MENUEVID_MONSTEAM_HENSEI,
            menu_drive_id.eMENU_EV_ID.MENUEVID_SHIEF_NOSE_MSG,
            menu_drive_id.eMENU_EV_ID.MENUEVID_ACTION_AFTER_MES,
            menu_drive_id.eMENU_EV_ID.MENUEVID_ECHO_FLUTE,
            (menu_drive_id.eMENU_EV_ID)(-1)
        };
        // Stops at the first event found running, because one is enough to refuse.
        for (int i = 0; idary[i] >= 0; i++)
        {
            if (driver.IsCheckDriveEvent(idary[i]))
            {
                can_cancel = false;
                break;
            }
        }
        return can_cancel;
    }

    /// <summary>
    /// The per-frame entry of the field command menu. While the touch field menu is open, the
    /// driver simply steps. While it is closed and nothing blocks cancelling, the hand item is
    /// recovered and the recover-wait event is driven instead, and 0 is returned without stepping
    /// this frame. Otherwise 1 is returned whenever the driver's Step gives a non-zero result.
    /// </summary>
    public static int DQCommandFieldKey(int selectkey, int pushkey)
    {
        CMenuEventDriven driver = dq_menu.GetMenuDriver();

        bool cancel_flag = false;
        // The blocking checks are evaluated only while the field menu is closed, so an open menu
        // never triggers the recover path.
        if (!TouchGameUtility.fieldMenuOpened)
            cancel_flag = check_field_allcmd_cancel();
        if (cancel_flag)
        {
            RecoverHandItem();
            driver.Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_RECOVER_WAIT);
            return 0;
        }
        // Any non-zero driver result is folded to 1, so callers can't tell different driver codes
        // apart.
        int ret = driver.Step();
        if (ret != 0)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Returns true (disabled) as soon as one check hits. The checks run in order: horse sound
    /// playing, scenario progress equal to 18, a current map that does not allow it, then the
    /// command check below.
    /// </summary>
    public static bool IsDisableRenkin()
    {
        if (partytalk.IsHorseSePlay())
        {
            return true;
        }
        else if (dq_main.SaveData.Scenario.GetProgress() == 18)
        {
            return true;
        }
        if (!dq_mapinfo.IsEnableRenkin(dq_mapjump.GetNowMapNo()))
        {
            return true;
        }
        // By the code, a true result from CheckDqCommandEnable for RENKIN also reports the command
        // as disabled.
        if (dq_menu.CheckDqCommandEnable(DQCMD_TYPE.RENKIN))
        {
            return true;
        }
        return false;
    }

    public static int make_tuyosa_action_sts_mes(char[] buf, LEARN_SKILL_INFO[] list, int listNum, bool when_string = true)
    {
        return 0;
    }

    public static int Check_Range_Type(int action_id)
    {
        return 0;
    }

    /// <summary>
    /// Builds one round of battle-style play data outside battle so the field can show action
    /// messages. The steps run in a fixed order: monster AI start, message reset, action table
    /// init, setting the mode, then building the table with the given reserved result. Returns
    /// whether messages were produced; if so, the message queue is already moved to its first
    /// entry.
    /// </summary>
    public static bool begin_playdata_make(int mode, dq_dat_def.RESERVED_RESULT_E result = dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN)
    {
        dq_battle.monsterAI.beginBattle(FIRST_ATTACK.NG, 0);
        dq_battle.BtlMess.Initialize(0);
        btl_playdata.InitDQActionTable();
        btl_playdata.ChangeDQActionMode(mode, 0);
        btl_playdata.MakeDQActionTable(dq_menu.GetCmdEnvInfo().GetScene(), dq_battle.monsterAI, dq_battle.btlChrMan, dq_main.SaveData.UserData, result);

        // ResetOption's result decides whether there is anything to show. Only then is the first
        // message stepped in.
        bool use_message = dq_battle.BtlMess.ResetOption();
        if (use_message)
        {
            dq_battle.BtlMess.StepNext(1);
        }

        return use_message;
    }

    /// <summary>
    /// Rebuilds the battle party from the save data and clears each present member's AI type and
    /// action, visiting them in party order. Callers set the acting unit's action afterwards, so
    /// that unit starts from a clean state.
    /// </summary>
    public static void make_battle_manager()
    {
        dq_battle.InitBtlPartyParam(dq_main.SaveData, dq_battle.btlChrMan);
        // The party count is re-read on every pass, and index i is mapped through GetPartyOrder to
        // the scene character.
        for (int i = 0; i < user_param.CheckNowPartyExistNum(); i++)
        {
            BTL_CHARA_INFO ppci = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(i));
            ppci.ai_params.playerAIType = PLAYER_AI_TYPE.NULL;
            ppci.ai_params.action_id = ACTION_LIST_E.NULL;
        }
        dq_battle.UpdateBtlPartyParam(dq_main.SaveData, dq_battle.btlChrMan, 0);
    }

    public static int CheckTacticsMesInfo(ref int _tactics_listnum, int[] _id_tbl)
    {
        return 0;
    }

    public static void ReturnFieldMainKey()
    {
        dq_menu.GetMenuCtrlIF().SetActiveKey("k_fld_main");
    }

    /// <summary>
    /// Hides the item-board frame and the config index frame, drops the sub-window-only face mode,
    /// then activates the key stored in field_main_jump_table for return_mode.
    /// </summary>
    public static void ReturnFieldMainKey(int return_mode)
    {
        CMenuPartsGroupManager p_man = menu_base.GetMenuPartsMan();
        p_man.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);

        // return_mode is compared against DQ_FLDCMD_TACTICS.EQUIP (4), which has the same value as
        // _FLDCURSOR_MISCMAIN. Returning to "k_fld_misc_main" therefore also resets the party face
        // highlight.
        if (return_mode == (int)DQ_FLDCMD_TACTICS.EQUIP)
        {
            fieldcmd_util.UpdateDrawPartyFaceActive(-1);
        }

        p_man.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FLD_CONFIG_BIGINDEX_WAKU, false);
        fieldcmd_util.UpdateDrawPartyFaceSubWindowOnlyFlg(false);

        // The same number indexes the table, so mode 4 activates "k_fld_misc_main" and mode 1
        // activates "k_fld_itemsel".
        dq_menu.GetMenuCtrlIF().SetActiveKey(field_main_jump_table[return_mode]);
    }

    /// <summary>
    /// Maps the cursor row of "k_fld_item_main" through the party order to a character id.
    /// </summary>
    public static int now_selected_charaid_itemmode()
    {
        int charaID = dq_main.SaveData.UserData.GetPartyOrder(dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_item_main").pos.y);
        // Any id outside 0 to 3 is clamped to 4. For example, a party order result of -1 or 7 both
        // give 4, while 2 stays 2.
        if ((charaID < 0) || (4 <= charaID))
        {
            charaID = 4;
        }
        return charaID;
    }

    public static void setpos_maincategory_cursor(int mode, int y, bool direct)
    {
    }

    /// <summary>
    /// Shows the cursor part and hides the item-board frame. If the main menu's cursor column is on
    /// 4 (EQUIP), the party face highlight is also reset. Always returns 1.
    /// </summary>
    public static int _TALKMES_RETKEY_FLDMAIN(CMenuPartsGroupManager pPman)
    {
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, true);
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_ITEMBORAD_ACTIVEWAKU, false);
        int pos_x = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_main").pos.x;
        if (pos_x == (int)DQ_FLDCMD_TACTICS.EQUIP)
        {
            fieldcmd_util.UpdateDrawPartyFaceActive(-1);
        }
        return 1;
    }

    /// <summary>
    /// Walks parts 10021 to 10021 + num - 1 and makes only the one at index category blink; every
    /// other part is hidden and its palette animation reset. For example, with num 4, category 2
    /// and flag true, part 10023 blinks and 10021, 10022 and 10024 are hidden. A false flag, or a
    /// category outside 0 to num - 1, hides all of them.
    /// </summary>
    public static void UpdateDrawFieldMainFolderActiveMarkPman(bool flag, int category, int num, CMenuPartsGroupManager pPman)
    {
        for (int i = 0; i < num; i++)
        {
            eMPTS_UNIQUE_ID parts_id = (eMPTS_UNIQUE_ID)(10021 + i);
            // A part blinks only when both its index matches category and flag is set.
            bool blink = i == category && flag;
            if (!blink)
            {
                pPman.SetVisibilityEx(parts_id, false);
                pPman.InitPalletAnime(parts_id);
            }
            else
            {
                pPman.SetVisibilityEx(parts_id, true);
                pPman.SetPalletAnime(parts_id, eMPARTS_PALANIME.PALANIME_BLINK_ALPSIN_0_100, 1);
                pPman.SetAlpha(parts_id, 1f);
            }
        }
    }

    /// <summary>
    /// Uses the global parts manager and four folders unless num says otherwise.
    /// </summary>
    public static void UpdateDrawFieldMainFolderActiveMark(bool flag, int category, int num = 4)
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        UpdateDrawFieldMainFolderActiveMarkPman(flag, category, num, pMan);
    }

    public static void UpdateDrawBaseFolderCursorPman(bool flag, int category, int num, CMenuPartsGroupManager pPman)
    {
    }

    public static void UpdateDrawBaseFolderCursor(bool flag, int category, int num = 4)
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        UpdateDrawBaseFolderCursorPman(flag, category, num, pMan);
    }

    public static void InitItemPage()
    {
    }
    public static void CheckItemPage()
    {
    }
    public static void CheckItemPage(int chara_id)
    {
    }
    public static void SetItemCtrl(PICKUP_ITEMINFO item, int flag)
    {
    }
    public static void SetCursorItem(PICKUP_ITEMINFO pickItem)
    {
    }
    public static void RecoverHandItem()
    {
    }
    /// <summary>
    /// The stored pair is read later by the follow-up message handler and by the return-to-field
    /// wait.
    /// </summary>
    public static void SetSpellActionResult(int action_id, dq_dat_def.RESERVED_RESULT_E ret)
    {
        spell_action_id = (short)action_id;
        spell_action_result = ret;
    }
    /// <summary>
    /// Shows a message about the treasure on the current map, then closes it. Step 0 builds the
    /// talk window and picks the message. Step 1 waits for the message to end, then tears down the
    /// window and restores the field UI, returning 1.
    /// </summary>
    public static int _EVM_FIELD_CMD_SHIEF_NOSE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        CDQMes pMes = dq_menu.DqCommand.AnalyzeMes[0];

        // The fast call does not return, so step 0 runs within the same call.
        if (fast)
        {
            _prog_SHIEF_NOSE = 0;
        }
        switch (_prog_SHIEF_NOSE)
        {
            case 0:
                {
                    pMan.Enable();
                    pMan.SetIndexEntry(menu_parts_tbl._menu_parts_talkwin, eMPARTS_LAYER.MPTS_LAYER_BASE, false);
                    pMan.AssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES, pMes);

                    int treasure_num;
                    int dig_max = 9011;
                    menu_mes.MessageOkuriSwitch(pMes, false);

                    CTreasureManager pTreasure = ScriptFunc.GetTreasureManager();
                    string map_name = dq_mapinfo.GetMapName(dq_mapjump.GetNowMapNo());
                    treasure_num = pTreasure.GetTreasureContentsNum(map_name);
                    // The message is chosen by the treasure count for the current map's name: 9011
                    // when it is above zero and 9012 otherwise. For example, 3 treasures gives
                    // 9011 with the value 3, and 0 gives 9012.
                    if (0 < treasure_num)
                    {
                        dig_max = 9011;
                    }
                    else
                    {
                        dig_max = 9012;
                    }

                    // The count goes into value slot 0 before the window is built, so the message
                    // text can show it.
                    pMes.SetValue(0, treasure_num);
                    pMes.MakeMesWinForce(dig_max);
                    pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, true);
                    _prog_SHIEF_NOSE++;
                }
                break;
            case 1:
                {
                    menu_mes.MES_CHKSTATE ret_state = menu_mes.CheckMessageState(pMes);
                    // Cleanup runs only once the message reports END; until then the handler keeps
                    // returning 0.
                    if (ret_state == menu_mes.MES_CHKSTATE.END)
                    {
                        pMan.ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_BASE, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);
                        pMan.Disable();
                        EVM_MESCLOSE_RESTOREUI(pMes);
                        return 1;
                    }
                }
                break;
        }
        return 0;
    }

    /// <summary>
    /// Runs the echo check for the current map, waits for the fade, plays the echo sequence, then
    /// shows the result message. It returns 1 after that message closes.
    /// </summary>
    public static int _EVM_FIELD_CMD_ECHO_FLUTE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        CDQMes pMes = dq_menu.DqCommand.AnalyzeMes[0];
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();

        dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();

        // Unlike most handlers here, the fast call does its setup and returns 0 without running a
        // step.
        if (fast)
        {
            yamabiko_prog = 0;

            int nonuse_fue = 0;
            // The check's result is kept as an sbyte in yamabiko_ret. Both the echo loop and the
            // message number in step 1 depend on it.
            yamabiko_ret = (sbyte)field_use_item.IsYamabikoMeCheck(dq_mapjump.GetNowMapNo(), ref nonuse_fue);
            field_use_item.yamabikohue_init(yamabiko_ret);
            field_use_item.use_yamabiko_no_fue(nonuse_fue);
            return 0;
        }

        switch (yamabiko_prog)
        {
            case 0:
                {
                    // Waits until FadeCheck(1) reports non-zero before the echo loop starts.
                    if (scene.FadeCheck(1) != 0)
                    {
                        yamabiko_prog++;
                    }
                }
                break;
            case 1:
                {
                    // yamabiko_loop is called every frame until it returns 1, and only then is the
                    // window built.
                    int ret = field_use_item.yamabiko_loop(scene);
                    if (ret == 1)
                    {
                        pMan.Enable();
                        pMan.SetIndexEntry(menu_parts_tbl._menu_parts_talkwin, eMPARTS_LAYER.MPTS_LAYER_BASE, false);
                        pMan.AssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES, pMes);
                        pMan.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, true);
                        // The message number is 9021 offset by the check result; for example, a
                        // result of 2 gives 9023.
                        pMes.MakeMesWin(9021 + yamabiko_ret);
                        yamabiko_prog++;
                    }
                }
                break;
            case 2:
                {
                    // The field message is polled with key flag 0 and sound value 2 until it
                    // reports END.
                    menu_mes.MES_CHKSTATE ret_state = dq_menu.CheckFieldAnaState(0x00, 2);
                    if (ret_state == menu_mes.MES_CHKSTATE.END)
                    {
                        pMan.ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_BASE, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);
                        pMan.Disable();
                        EVM_MESCLOSE_RESTOREUI(pMes);
                        return 1;
                    }
                }
                break;
        }
        return 0;
    }
    /// <summary>
    /// Either part may be missing: a null message skips the close, and a missing GUI manager skips
    /// the UI restore.
    /// </summary>
    public static void EVM_MESCLOSE_RESTOREUI(CDQMes pMes)
    {
        if (pMes != null)
        {
            pMes.CloseMesWin();
        }
        if (FieldGUIManager.Get() != null)
            FieldGUIManager.Get().EVM_FIELD_RESTORE_UI();
    }

    /// <summary>
    /// A two-step screen effect helper. A call with init non-zero only resets the step and returns
    /// 0. The first call with 0 starts effect 2. Later calls return 1 once the effect is no longer
    /// running, and keep returning 1 until the next reset.
    /// </summary>
    public static int _toherosu_effect(int init)
    {
        // Reset does not start the effect, so the effect begins on the first call with 0, one
        // frame after the reset.
        if (init != 0x00)
        {
            _prog_toherosu_effect = 0x00;
            return 0x00;
        }
        switch (_prog_toherosu_effect)
        {
            case 0x00:
                dq_draw.enc_screen_info.Begin(2);
                _prog_toherosu_effect++;
                break;
            case 0x01:
                // Returns 0 while the effect is running; 1 comes back only after IsExe turns
                // false.
                if (dq_draw.enc_screen_info.IsExe())
                {
                }
                else
                {
                    return 0x01;
                }

                break;
        }
        return 0x00;
    }
    /// <summary>
    /// Like _toherosu_effect but for effect 3. A reset here does not return: it falls into step 0
    /// and starts the effect in the same call.
    /// </summary>
    public static int _shinobi_bashiri_effect(int init)
    {
        // Because of the fall-through, _shinobi_bashiri_effect(1) already begins the effect, and
        // the next call with 0 is already waiting for its end.
        if (init != 0x00)
        {
            _prog_shinobi_bashiri_effect = 0x00;
        }
        switch (_prog_shinobi_bashiri_effect)
        {
            case 0x00:
                dq_draw.enc_screen_info.Begin(3);
                _prog_shinobi_bashiri_effect++;
                break;
            case 0x01:
                if (dq_draw.enc_screen_info.IsExe())
                {
                }
                else
                {
                    return 0x01;
                }

                break;
        }
        return 0x00;
    }
    /// <summary>
    /// Shows the action messages that follow the command menu, then runs the matching screen
    /// effect. The fast call rebuilds the party, sets up the acting unit's action and builds the
    /// play data. Step 0 plays the messages, and steps 0x0a and 0x14 wait for the effect.
    /// </summary>
    public static int _EVM_FIELD_CMD_ACTION_AFTER_MES(MEVENT_DRIVEN_ARG env, bool fast)
    {
        // The fast call does not return, so step 0 runs right after setup in the same call.
        if (fast)
        {
            _prog_ACTION_AFTER_MES = 0x00;
            make_battle_manager();
            // The acting unit and its action come from the values stored earlier through the
            // gDrawCommandAfter fields.
            BTL_CHARA_INFO bci = dq_battle.btlChrMan.GetCharaInfoPtrScene(gDrawCommandAfterMesUnitId);
            ACTION_DATA ad = dq_menu.getActionData((ACTION_LIST_E)gDrawCommandAfterActionID);
            bci.ai_params.action_id = (ACTION_LIST_E)gDrawCommandAfterActionID;
            btl_chrinfo.set_action_default_info(bci.ai_params, ad);
            // TOHEROSU and SEISUI share one path: spell result 697 with an unknown reserved
            // result.
            if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.TOHEROSU
                || gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SEISUI)
            {
                SetSpellActionResult(697, dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_UNKNOWN);
                bool use_message = begin_playdata_make(1);
                _msg_exists = use_message;
            }
            // SHINOBI records 506 and passes a success reserved result into the play data.
            if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SHINOBI)
            {
                SetSpellActionResult(506, dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS);
                bool use_message = begin_playdata_make(1, dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS);
                _msg_exists = use_message;
            }
            // The enforced message position stays on for the whole message step and is turned off
            // when the messages finish.
            if (dq_battle.BtlMess != null)
            {
                dq_battle.BtlMess.ApplyEnforcePosition = true;
            }
        }
        switch (_prog_ACTION_AFTER_MES)
        {
            case 0x00:
                {
                    bool end_frm_expired = false;
                    bool key_input = false;
                    bool action_end = false;
                    // With messages, keys are fed each frame and the step ends only once all
                    // messages have ended and the message system reports a key input in that same
                    // frame.
                    if (_msg_exists)
                    {
                        dq_battle.BtlMess.KeyInput();
                        key_input = dq_battle.BtlMess.IsKeyInput();
                        if (dq_battle.BtlMess.CheckAllEnd())
                        {
                            end_frm_expired = true;
                            action_end = true;
                        }
                    }
                    else
                    {
                        end_frm_expired = true;
                        key_input = true;
                        action_end = true;
                    }
                    // If all messages ended but no key input came this frame, nothing happens and
                    // the check repeats next frame.
                    if (end_frm_expired)
                    {
                        if (action_end && key_input)
                        {
                            dq_battle.BtlMess.RoundEnd(true);
                            dq_battle.BtlMess.SetDrawFlag(false);
                            // The closing effect is chosen from the stored spell id cast to
                            // ACTION_LIST_E.
                            switch ((ACTION_LIST_E)spell_action_id)
                            {
                                case ACTION_LIST_E.TOHEROSU_SEISUI_SUCCESS_MSG:
                                    // Steps 0x0a and 0x14 run the spell's screen effect to its
                                    // end, then restore the UI and finish.
                                    _prog_ACTION_AFTER_MES = 0x0a;
                                    _toherosu_effect(1);
                                    break;
                                // The field action counter for SHINOBI is set at the moment the
                                // effect starts.
                                case ACTION_LIST_E.SINOBIBASIRI:
                                    _prog_ACTION_AFTER_MES = 0x14;
                                    _shinobi_bashiri_effect(1);
                                    dq_ctrl.main_ctrl_info.SetFieldAction(MAIN_CTRL_INFO.F_ACTCNT.F_ACTCNT_SHINOBI);
                                    break;
                                default:
                                    break;
                            }
                            if (dq_battle.BtlMess != null)
                            {
                                dq_battle.BtlMess.ApplyEnforcePosition = false;
                            }
                        }
                    }
                    else if (dq_battle.BtlMess.CheckEnd() != 0)
                    {
                        // While messages remain, the queue is advanced whenever the current one
                        // reports its end.
                        dq_battle.BtlMess.StepNext(1);
                    }
                }
                break;
            case 0x0a:
                {
                    if (_toherosu_effect(0x00) == 0x00)
                        break;
                    if (FieldGUIManager.Get() != null)
                        FieldGUIManager.Get().EVM_FIELD_RESTORE_UI();
                    return 0x01;
                }
            case 0x14:
                {
                    if (_shinobi_bashiri_effect(0x00) == 0x00)
                        break;
                    if (FieldGUIManager.Get() != null)
                        FieldGUIManager.Get().EVM_FIELD_RESTORE_UI();
                    return 0x01;
                }
        }
        return 0x00;
    }
    /// <summary>
    /// Plays the item scene for item 347 and its messages, then applies its results. Setup builds
    /// the party action. Steps 0 to 3 load, play and remove the item motion and effect characters.
    /// Step 0x64 plays the messages and then sets the scenario values and removes the item.
    /// </summary>
    public static int _EVM_FIELD_CMD_ACTION_AFTER_USEITEM_TOKAGE_EKISU(MEVENT_DRIVEN_ARG env, bool fast)
    {
        dqCScene scene = dq_menu.GetCmdEnvInfo().GetScene();
        DQCMDENV_INFO env_info = dq_menu.GetCmdEnvInfo();
        // The paths are rebuilt on every call, one with the flag false and one with it true. The
        // steps below look them up by name.
        string[] path = new string[] { string.Empty, string.Empty };
        field_use_item._make_itemeffect_path(347, false, ref path[0]);
        field_use_item._make_itemeffect_path(347, true, ref path[1]);
        // Fixed scene character ids for the effect models. Step 3 deletes both ids, since both are
        // positive.
        int[] base_chr_id = new int[2];
        base_chr_id[0] = 160;
        base_chr_id[1] = 161;
        // The fast call does not return on success, so step 0 runs in the same call.
        if (fast)
        {
            _prog_ACTION_AFTER_USEITEM_TOKAGE_EKISU = 0x00;
            USECMD_ITEM_INFO tmp_uii = usecmd_item_info;

            make_battle_manager();
            BTL_CHARA_INFO ppci = dq_battle.btlChrMan.GetCharaInfoPtrScene(tmp_uii.who);
            ACTION_DATA p_ad;
            ACTION_LIST_E action_id = (ACTION_LIST_E)itemdata.GetActionNormalID(347);

            p_ad = dq_menu.getActionData(action_id);

            // Missing action data or a missing character ends the event at once with 1, before any
            // loading or message.
            if (!p_ad || !ppci)
            {
                return 0x01;
            }
            ppci.ai_params.action_id = action_id;
            // The item number, user and list position come from usecmd_item_info, so it must
            // describe this use before the event starts.
            ppci.sts_param.use_item_no = 347;
            ppci.sts_param.use_item_who = (short)tmp_uii.who_exe;
            ppci.sts_param.use_item_pos = (short)tmp_uii.list_no;
            btl_chrinfo.set_action_default_info(ppci.ai_params, p_ad);
            bool use_message = begin_playdata_make(1);
            _msg_exists = use_message;
        }
        // Both characters are fetched again on every call rather than kept between frames.
        CCharacter2 dq_chr = scene.GetControlChara();
        CCharacter2 dq_chr2 = scene.GetCharacter(160);
        switch (_prog_ACTION_AFTER_USEITEM_TOKAGE_EKISU)
        {
            case 0x00:
                {
                    // Stops any pending background reads before queuing the motion and effect
                    // files.
                    file.BreakReadBG();
                    file.StartReadBG();
                    // Loads the common event motion for the first living party member at the
                    // current stack address.
                    BytePtr stk_adr = env_info.StkGetAddress(MENV_GETADR.MENV_GETADR_NOW);
                    int size = dq_mainchara.LoadEventCommonMotion((FileBytePtr)stk_adr, user_param.GetPartyLiveTop(), true);
                    // The stack is advanced by the size divided by 16, rounded down, plus one. For
                    // example, 4660 bytes give 291 + 1 = 292 units. A size of 0 leaves the stack
                    // where it is.
                    if (0 < size)
                    {
                        env_info.StkAlloc((size >> 4) + 1);
                    }
                    FileBytePtr work_adr = (FileBytePtr)env_info.StkGetAddress(MENV_GETADR.MENV_GETADR_NOW);
                    // Each effect file starts on a 64-aligned stack address, and the stack grows
                    // by the same size rule.
                    env_info.StkAlign64();
                    if (file.LoadFileBG(path[0], ref work_adr, out size))
                    {
                        env_info.StkAlloc((size >> 4) + 1);
                    }
                    env_info.StkAlign64();
                    if (file.LoadFileBG(path[1], ref work_adr, out size))
                    {
                        env_info.StkAlloc((size >> 4) + 1);
                    }
                    _prog_ACTION_AFTER_USEITEM_TOKAGE_EKISU++;
                }
                break;
            case 0x01:
                {
                    // Waits while the background read is still in progress.
                    if (file.ReadBGSync())
                    {
                        break;
                    }
                    // Entry 0 is the first read, the common motion, applied to the controlled
                    // character unless ship control 2 is active.
                    BG_READ_INFO tmp = file.GetReadBGFile(0);
                    if (!ship_ctrl2.IsShipCtrl_2())
                    {
                        dq_mainchara.EasyLoadChrFile(dq_chr, tmp.adr, dq_menu.GetCmdEnvInfo().getStack(), true);
                        dq_chr.SetMotion("アイテム", MTN.NO_LOOP | MTN.NO_INT);
                    }
                    SCN_TYPE[] _scn_type = new SCN_TYPE[]
                    {
                        SCN_TYPE.EFFECT,
                        SCN_TYPE.EFFECT_REFRECT
                    };
                    // With a loop bound of 1 only path[0] is placed, as character 160 with type
                    // EFFECT. A file that failed to read is skipped.
                    for (int i = 0; i < 1; i++)
                    {
                        tmp = file.GetReadBGFile(path[i]);
                        if (!tmp)
                        {
                            continue;
                        }
                        int chr_id = base_chr_id[i];
                        scene.LoadChara(chr_id, tmp.adr, mloop._chara_build_cfgname, dq_menu.GetCmdEnvInfo().getStack(), false);
                        scene.SetStatus(SCNID.CHARA, chr_id, SCN_ST.DRAW_OK);
                        scene.SetType(SCNID.CHARA, chr_id, _scn_type[i]);
                        CCharacter2 dq_chr3 = scene.GetCharacter(chr_id);
                        if (dq_chr3)
                        {
                            dq_chr3.SetMotion("アイテム", MTN.NO_LOOP | MTN.NO_INT);
                        }
                        // Copies the controlled character's 3D data to the effect character so it
                        // appears where that character is.
                        dq_mainchara.SyncChara3DData(dq_chr, dq_chr3);
                    }
                    _prog_ACTION_AFTER_USEITEM_TOKAGE_EKISU++;
                }
                break;
            case 0x02:
                // Step 2 ends when character 160's motion has finished. The controlled character
                // is then put back into its standing motion.
                if (dq_chr2.CheckMotionEnd())
                {
                    dq_chr.SetMotion(dq_ctrl.GetStandMotion(scene), MTN.NO_INT);
                    _prog_ACTION_AFTER_USEITEM_TOKAGE_EKISU++;
                }
                break;
            case 0x03:
                // Frees the event motion from the controlled character before both effect
                // characters are deleted.
                if (dq_chr)
                {
                    dq_mainchara.DeleteExtCharaData(dq_chr, DEF_DQ_MOTID.DQ_MOTID_EVENT_GENERAL);
                }
                for (int i = 0; i < 2; i++)
                {
                    if (0 < base_chr_id[i])
                    {
                        scene.DeleteChara(base_chr_id[i]);
                    }
                }
                // Jumps to the message step, 0x64.
                _prog_ACTION_AFTER_USEITEM_TOKAGE_EKISU = 0x64;
                break;
            case 0x64:
                {
                    bool end_frm_expired = false;
                    bool key_input = false;
                    bool action_end = false;
                    // Same message rules as _EVM_FIELD_CMD_ACTION_AFTER_MES: completion needs all
                    // messages ended and a key input in the same frame, or no messages at all.
                    if (_msg_exists)
                    {
                        dq_battle.BtlMess.KeyInput();
                        key_input = dq_battle.BtlMess.IsKeyInput();
                        if (dq_battle.BtlMess.CheckAllEnd())
                        {
                            end_frm_expired = true;
                            action_end = true;
                        }
                    }
                    else
                    {
                        end_frm_expired = true;
                        key_input = true;
                        action_end = true;
                    }
                    if (end_frm_expired)
                    {
                        if (action_end && key_input)
                        {
                            dq_battle.BtlMess.RoundEnd(true);
                            dq_battle.BtlMess.SetDrawFlag(false);
                            // Scenario values and the item change only after the messages finish,
                            // so leaving earlier leaves item 347 in the inventory.
                            CScenario scenario = dq_main.SaveData.Scenario;
                            scenario.SetChapter(10, 9);
                            CFlagShop.SetFlagSet(10, 9);
                            scenario.SetMapCounter(98, 9);
                            // Removes one of item 347 from the party's items.
                            dq_main.SaveData.UserData.DeleteItem(347, 1);
                            if (FieldGUIManager.Get() != null)
                                FieldGUIManager.Get().EVM_FIELD_RESTORE_UI();
                            return 0x01;
                        }
                    }
                    else if (dq_battle.BtlMess.CheckEnd() != 0)
                    {
                        dq_battle.BtlMess.StepNext(1);
                    }
                }
                break;
        }
        return 0x00;
    }
    /// <summary>
    /// Clears the shared message info first, so nothing from an earlier prompt survives, then
    /// copies the given info into it.
    /// </summary>
    public static void set_talkmess_info(CFIELD_CMN_TALKMES_INFO messinfo)
    {
        field_cmn_messinfo.Init();
        messinfo.CopyTo(field_cmn_messinfo.m_mesinfo);
    }
    /// <summary>
    /// Stores the text, the key to activate afterwards (n), its reset flag (r) and a callback for
    /// _KEY_FIELD_CMD_TALKMESS_MES_NEXT to use when the message ends.
    /// </summary>
    public static void SetTalkFunc(CFIELD_CMN_TALKMES_INFO messinfo, string n, bool r, C_KEY_FIELD_CMD_TALKMESS.TALKMES_RETKEY func, int to_talkfunc = 1)
    {
        set_talkmess_info(messinfo);
        field_cmn_messinfo.SetNextKey(n, r);
        field_cmn_messinfo.m_reset_func = func;
        // When to_talkfunc is non-zero (the default is 1), the talk key becomes active on the
        // global control interface right away.
        if (to_talkfunc != 0)
        {
            dq_menu.GetMenuCtrlIF().SetActiveKey("k_fld_talk");
        }
        if (!String.IsNullOrEmpty(n))
        {
            UIDebug.Log(string.Format("{0}:{1}\n", "SetTalkFunc", n));
        }
    }
    /// <summary>
    /// Like SetTalkFunc but activates "k_fld_talk" on the given control interface. A null interface
    /// only stores the data.
    /// </summary>
    public static void SetTalkFuncExt(CFIELD_CMN_TALKMES_INFO messinfo, string n, bool r, C_KEY_FIELD_CMD_TALKMESS.TALKMES_RETKEY func, CMenuPartsCtrlIF pCtrlIF)
    {
        set_talkmess_info(messinfo);
        field_cmn_messinfo.SetNextKey(n, r);
        field_cmn_messinfo.m_reset_func = func;
        if (pCtrlIF != null)
        {
            pCtrlIF.SetActiveKey("k_fld_talk");
        }
        if (!String.IsNullOrEmpty(n))
        {
            UIDebug.Log(string.Format("{0}:{1}\n", "SetTalkFuncExt", n));
        }
    }
    /// <summary>
    /// Shows the talk frame and writes the stored text into the message part. It then resets the
    /// close flag, the advance sound and the clear-cancel flag to their defaults, and returns 1.
    /// </summary>
    public static int _KEY_FIELD_CMD_TALKMESS_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, true);
        CMessage pMes = pPman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);
        field_cmn_messinfo.SetAutoLinefeedWCommand(pMes);
        field_cmn_messinfo.UpdateMess(pMes, false);

        // The defaults are set here, so SetTalkMessOkuriSound, SetTalkMessAfterClose and
        // CancelTalkInfoClear must be called after this init.
        talkmess_mess_okuri_snd = 2;
        talkmess_end_windowclose_flag = false;
        field_talkinfo_crear_cancel = false;

        return 1;
    }
    public static void SetTalkMessAfterClose(bool flag)
    {
        talkmess_end_windowclose_flag = flag;
    }
    public static void SetTalkMessOkuriSound(int snd_bit)
    {
        talkmess_mess_okuri_snd = snd_bit;
    }
    public static void CancelTalkInfoClear()
    {
        field_talkinfo_crear_cancel = true;
    }
    public static int _KEY_FIELD_CMD_TALKMESS_MES_NEXT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        return _KEY_FIELD_CMD_TALKMESS_MES_NEXT(callarg, pPman, false);
    }
    /// <summary>
    /// Polls the field message each frame and returns 1 while it runs. On END it sets the frame's
    /// visibility, runs the callback, activates the stored next key, clears the stored info unless
    /// clearing was cancelled, and returns 1000.
    /// </summary>
    public static int _KEY_FIELD_CMD_TALKMESS_MES_NEXT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman, bool key_on)
    {
        // key_on becomes key flag 1; the advance sound comes from talkmess_mess_okuri_snd.
        menu_mes.MES_CHKSTATE state = dq_menu.CheckFieldAnaState(key_on == true ? 1 : 0, talkmess_mess_okuri_snd);
        if (state == menu_mes.MES_CHKSTATE.END)
        {
            // The frame's visibility is set to talkmess_end_windowclose_flag, so with the default
            // false the frame is hidden.
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, talkmess_end_windowclose_flag);
            // The callback runs before m_next_key is read, so a next key that the callback writes
            // into field_cmn_messinfo is the one activated.
            if (field_cmn_messinfo.m_reset_func != null)
            {
                field_cmn_messinfo.m_reset_func(pPman);
            }
            callarg.pCtrlIF.SetActiveKey(field_cmn_messinfo.m_next_key, field_cmn_messinfo.m_reset);
            // The cancel flag is consumed here: it keeps the info for this one end only, then
            // drops back to false.
            if (field_talkinfo_crear_cancel == false)
            {
                field_cmn_messinfo.Init();
            }
            field_talkinfo_crear_cancel = false;
            return 1000;
        }
        return 1;
    }
    /// <summary>
    /// pos is stored as an sbyte and becomes the cursor row once the yes/no frame opens; the text
    /// is stored like a talk message.
    /// </summary>
    public static void SetYesNoInitPosition(int pos, CFIELD_CMN_TALKMES_INFO messinfo, C_KEY_FIELD_CMD_TALKMESS.TALKMES_RETKEY func)
    {
        _yesno_init_position = (sbyte)pos;
        set_talkmess_info(messinfo);
    }
    /// <summary>
    /// Valid after _KEY_FIELD_CMD_YESNO_ALWAYS has returned 1. It is 0 for the first button,
    /// matching FLD_YESNO_YES, and 1 for any other.
    /// </summary>
    public static int GetYesNoAnswer()
    {
        return _yesno_answer;
    }
    public static void SetOnOffYesNoFrame(CMenuPartsGroupManager pPman, bool flag)
    {
        if (flag == true)
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_YESNO_WINDOW, true);
        }
        else
        {
            pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_FLD_YESNO_WINDOW, false);
        }
    }
    public static void SetOnOffYesNoFrame(bool flag)
    {
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        SetOnOffYesNoFrame(pMan, flag);
    }

    public static void SetYesNoGyouColor(int pos_y)
    {
    }
    /// <summary>
    /// Shows the question text, resets the yes/no step and records the cursor part id for the next
    /// handler. Returns 1.
    /// </summary>
    public static int _KEY_FIELD_CMD_YESNO_KEYINIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman, bool add_message, int cursor_id)
    {
        pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, true);
        CMessage pMes = pPman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);
        field_cmn_messinfo.SetAutoLinefeedWCommand(pMes);
        field_cmn_messinfo.UpdateMess(pMes, false);

        _yesno_progress = 0;
        field_yesno_cursor_id = cursor_id;
        CMessage temp_mes = new CMessage();
        temp_mes.SetNSelecter(2, CMessage.SELMES_YesNo);
        return 1;
    }
    /// <summary>
    /// Step 0 waits for the question text to end, then opens the yes/no frame with the cursor on
    /// the stored row. Step 1 waits for a button choice, stores the answer and returns 1. Returns 0
    /// while waiting.
    /// </summary>
    public static int _KEY_FIELD_CMD_YESNO_ALWAYS(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        CMessage pSelect = pPman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);

        switch (_yesno_progress)
        {
            case 0:
                // The question is checked with the extra flag set, and the frame opens only once
                // it reports END.
                if (menu_mes.CheckMessageState(pSelect, true) == menu_mes.MES_CHKSTATE.END)
                {
                    _yesno_progress = 1;
                    SetOnOffYesNoFrame(pPman, true);
                    // The cursor starts on the row set by SetYesNoInitPosition, and the cursor
                    // part is placed on that font row with offsets -0x21 and -2.
                    callarg.p_now.pos.y = _yesno_init_position;
                    callarg.p_now.grid_wh.s1 = 1;
                    pPman.SetVisibilityEx((eMPTS_UNIQUE_ID)field_yesno_cursor_id, true);
                    pPman.SyncPositionFont(eMPTS_UNIQUE_ID.MUID_FLD_YESNO_WINDOW_FONT, _yesno_init_position, (eMPTS_UNIQUE_ID)field_yesno_cursor_id, -0x21, -2);
                    SetYesNoGyouColor(callarg.p_now.pos.y);
                }
                break;
            case 1:
                // -1 means nothing chosen yet. Button 0 gives answer 0 and any other button gives
                // 1; for example, button 3 also gives 1.
                if (MessageWindowControl.LastSelectButton != -1)
                {
                    if (MessageWindowControl.LastSelectButton == 0)
                    {
                        _yesno_answer = 0;
                        SetOnOffYesNoFrame(pPman, false);
                        return 1;
                    }
                    else
                    {
                        _yesno_answer = 1;
                        SetOnOffYesNoFrame(pPman, false);
                        return 1;
                    }
                }
                break;
        }
        return 0;
    }
    /// <summary>
    /// Stores the text, next key and callback like SetTalkFunc, but does not activate a key. The
    /// curse handlers below read this data.
    /// </summary>
    public static void SetCurseMesInitPosition(CFIELD_CMN_TALKMES_INFO messinfo, string n, bool r, C_KEY_FIELD_CMD_TALKMESS.TALKMES_RETKEY func)
    {
        field_cmn_messinfo.Init();
        set_talkmess_info(messinfo);
        field_cmn_messinfo.SetNextKey(n, r);
        field_cmn_messinfo.m_reset_func = func;
    }
    public static int _KEY_FIELD_CMD_CURSEME_INIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        dqCScene env_scene = dq_menu.GetCmdEnvInfo().GetScene();
        dq_sound.CurseMePlay(env_scene);
        return 1;
    }
    /// <summary>
    /// First waits for the curse sound to end and then shows the stored text. If no text is stored,
    /// it returns 1000 at once. Otherwise, when the message ends, it hides the frame, runs the
    /// callback, activates the next key, clears the info and returns 1000. Returns 1 while waiting.
    /// </summary>
    public static int _KEY_FIELD_CMD_CURSEME_WAIT(MKEY_FUNC_ARG callarg, CMenuPartsGroupManager pPman)
    {
        dqCScene env_scene = dq_menu.GetCmdEnvInfo().GetScene();
        CMessage pMes = pPman.GetAssignMessCls(eMPTS_UNIQUE_ID.MUID_FRM_TALKMES);
        // Two phases share this handler, chosen by whether the curse sound is still marked as
        // playing.
        if (dq_sound.CurseSePlaying())
        {
            // Once the sound stops it is ended, and the stored text is shown in the same call.
            if (!dq_sound.CurseSePlayNow(env_scene))
            {
                dq_sound.CurseMeEnd(env_scene);
                if (field_cmn_messinfo.IsDataEnable())
                {
                    field_cmn_messinfo.SetAutoLinefeedWCommand(pMes);
                    field_cmn_messinfo.UpdateMess(pMes, false);
                    pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, true);
                }
                else
                {
                    // Without stored text, the handler finishes without running a callback or
                    // activating a next key.
                    return 1000;
                }
            }
            return 1;
        }
        else
        {
            // Unlike _KEY_FIELD_CMD_TALKMESS_MES_NEXT, this always hides the frame, always clears
            // the info, and uses fixed key flag 0 and sound 2.
            menu_mes.MES_CHKSTATE state = dq_menu.CheckFieldAnaState(0x00, 2);
            if (state == menu_mes.MES_CHKSTATE.END)
            {
                pPman.SetVisibilityEx(eMPTS_UNIQUE_ID.MUID_FRM_TALKFRM, false);
                if (field_cmn_messinfo.m_reset_func != null)
                {
                    field_cmn_messinfo.m_reset_func(pPman);
                }
                dq_menu.GetMenuCtrlIF().SetActiveKey(field_cmn_messinfo.m_next_key, field_cmn_messinfo.m_reset);
                field_cmn_messinfo.Init();
                return 1000;
            }
            else if (state == menu_mes.MES_CHKSTATE.GOPAGE)
            {
                // On GOPAGE, message advance is switched off with MessageOkuriSwitch.
                menu_mes.MessageOkuriSwitch(pMes, false);
            }
        }
        return 1;
    }
    public static void CancelExitCommandFadeOut()
    {
        command_exit_fade_cancel = true;
    }
    /// <summary>
    /// Puts the field back after the command menu. It undoes the menu's drawing setup and either
    /// finishes or drives the stored follow-up event. The fast call decides whether the exit
    /// fade-out is cancelled and notifies the field GUI.
    /// </summary>
    public static int _EVM_FIELD_RETURN_MAIN_WAIT(MEVENT_DRIVEN_ARG env, bool fast)
    {
        dqCScene env_scene = dq_menu.GetCmdEnvInfo().GetScene();
        // The fast call does not return, so step 0 runs in the same call.
        if (fast)
        {
            _EVM_FIELD_RETURN_MAIN_WAIT_progress = 0;
            command_exit_fade_cancel = false;
            if (dq_menu.DQCmdArg.endact == DQ_CMDENDACT.DQ_CMDENDACT_KILLER_PANTHER)
            {
                CancelExitCommandFadeOut();
            }
            if (dq_menu.DQCmdArg.endact == DQ_CMDENDACT.DQ_CMDENDACT_RULA && ship_ctrl2.IsShipCtrl_2())
            {
                CancelExitCommandFadeOut();
            }
            if (FieldGUIManager.Get() != null)
                FieldGUIManager.Get().EVM_FIELD_RETURN_MAIN_WAIT();
        }
        switch (_EVM_FIELD_RETURN_MAIN_WAIT_progress)
        {
            case 0:
                // Step 0 runs inside a loading-thread bracket that is closed at the end of the
                // step.
                dq_main.BeginLoadingThread(180);
                guidmap.guid_reset_cam();
                // Weapon drawing is turned on for all four party slots, 0 to 3.
                for (int i = 0; i < 4; i++)
                {
                    dq_mainchara.EquipDrawOnOff(env_scene, i, EQUIP_DRAW.EQUIP_DRAW_WEAPON);
                }
                menu_base.GetMenuPartsMan().ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_BASE, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);

                // Clears the draw bits 4 and 256 that the command setup set. The next line
                // restores the frame rate that the setup halved.
                dq_main.GetMainDrawInfo().SetBit(4, false);
                dq_main.GetMainDrawInfo().SetBit(256, false);
                mglib.mgGetDrawManager().SetFrameRate60(App.FrameRate60);
                menu_draw_info.ChangeDefalutMenuDrawInfo();
                dq_draw.dqCharaLightDark(env_scene, dq_main.SaveData.UserData.GetPartyOrder(0), 0);
                _EVM_FIELD_RETURN_MAIN_WAIT_progress = 1;
                field_use_item.ReserveEventBoot();
                // A follow-up type above NONE sends the handler to step 10 instead of finishing in
                // step 1.
                if (0 < (int)gDrawCommandAfterActionMesType)
                {
                    _EVM_FIELD_RETURN_MAIN_WAIT_progress = 10;
                }
                dq_main.EndLoadingThread();
                break;
            case 1:
                int ret = 1;
                // For spell 257 with fldcmd_tactics.successACTION_WHITLE set, the handler returns
                // 0 while the touch field menu is open and 1 once it is closed.
                if (spell_action_id == 257 && fldcmd_tactics.successACTION_WHITLE)
                {
                    ret = 0;
                    if (!TouchGameUtility.fieldMenuOpened) ret = 1;
                }
                return ret;
            case 10:
                // Drives the follow-up event for the stored type: SHIEFNOSE and ECHO_FLUTE get
                // their own events, TOHEROSU, SHINOBI and SEISUI share the action-after-message
                // event, and TOKAGE_EKISU drives the item event.
                if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SHIEFNOSE)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_SHIEF_NOSE_MSG);
                }
                else if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.ECHO_FLUTE)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_ECHO_FLUTE);
                }
                else if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.TOHEROSU ||
                         gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SHINOBI ||
                         gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SEISUI)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_ACTION_AFTER_MES);
                }
                else if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.TOKAGE_EKISU)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_ACTION_AFTER_USEITEM_TOKAGE_EKISU);
                }
                break;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// The same sequence as _EVM_FIELD_RETURN_MAIN_WAIT, but it uses the GUI manager's no-UI wait.
    /// Step 1 finishes without the spell 257 check.
    /// </summary>
    public static int _EVM_FIELD_RETURN_MAIN_NOUI_WAIT(MEVENT_DRIVEN_ARG env, bool fast)
    {
        dqCScene env_scene = dq_menu.GetCmdEnvInfo().GetScene();
        if (fast)
        {
            _EVM_FIELD_RETURN_MAIN_NOUI_WAIT_progress = 0;
            command_exit_fade_cancel = false;
            if (dq_menu.DQCmdArg.endact == DQ_CMDENDACT.DQ_CMDENDACT_KILLER_PANTHER)
            {
                CancelExitCommandFadeOut();
            }
            if (dq_menu.DQCmdArg.endact == DQ_CMDENDACT.DQ_CMDENDACT_RULA && ship_ctrl2.IsShipCtrl_2())
            {
                CancelExitCommandFadeOut();
            }
            if (FieldGUIManager.Get() != null)
                FieldGUIManager.Get().EVM_FIELD_RETURN_MAIN_NOUI_WAIT();
        }
        switch (_EVM_FIELD_RETURN_MAIN_NOUI_WAIT_progress)
        {
            case 0:
                dq_main.BeginLoadingThread(180);
                guidmap.guid_reset_cam();
                for (int i = 0; i < 4; i++)
                {
                    dq_mainchara.EquipDrawOnOff(env_scene, i, EQUIP_DRAW.EQUIP_DRAW_WEAPON);
                }
                menu_base.GetMenuPartsMan().ReleaseGroupLayer(eMPARTS_LAYER.MPTS_LAYER_BASE, eRELEASE_LAYERMODE_.RELEASE_LAYER_OVER);

                dq_main.GetMainDrawInfo().SetBit(4, false);
                dq_main.GetMainDrawInfo().SetBit(256, false);
                mglib.mgGetDrawManager().SetFrameRate60(App.FrameRate60);
                menu_draw_info.ChangeDefalutMenuDrawInfo();
                dq_draw.dqCharaLightDark(env_scene, dq_main.SaveData.UserData.GetPartyOrder(0), 0);
                _EVM_FIELD_RETURN_MAIN_NOUI_WAIT_progress = 1;
                field_use_item.ReserveEventBoot();
                if (0 < (int)gDrawCommandAfterActionMesType)
                {
                    _EVM_FIELD_RETURN_MAIN_NOUI_WAIT_progress = 10;
                }
                dq_main.EndLoadingThread();
                break;
            // Finishes as soon as step 0 has run and there is no follow-up type.
            case 1:
                return 1;
            case 10:
                if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SHIEFNOSE)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_SHIEF_NOSE_MSG);
                }
                else if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.ECHO_FLUTE)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_ECHO_FLUTE);
                }
                else if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.TOHEROSU ||
                         gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SHINOBI ||
                         gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.SEISUI)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_ACTION_AFTER_MES);
                }
                else if (gDrawCommandAfterActionMesType == eCMDAFTER_ACTIONMES.TOKAGE_EKISU)
                {
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_ACTION_AFTER_USEITEM_TOKAGE_EKISU);
                }
                break;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Finishes on its first call.
    /// </summary>
    public static int _EVM_FIELD_EXIT_FIELDMENU_IGNOREUI_WAIT(MEVENT_DRIVEN_ARG env, bool fast)
    {
        return 1;
    }

    /// <summary>
    /// Steps the active menu key each frame. It always returns 0, so it stays running until another
    /// event is driven.
    /// </summary>
    public static int _EVM_FIELD_CMD_MAIN_DRIVE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        CMenuPartsCtrlIF pCtrlIF = dq_menu.GetMenuCtrlIF();
        MKEY_CTRL_ENV pNowEnv = pCtrlIF.GetEnv();
        // The fast call resets the control environment's wpos.x to 0 and returns without a key
        // step.
        if (fast)
        {
            pNowEnv.wpos.x = 0;
            return 0;
        }
        pCtrlIF.KeyStep();
        return 0;
    }
    public static void EntryFieldCommandData(BytePtr pack_data)
    {
    }
    /// <summary>
    /// Loads the menu data and icons in the background and registers them. It then shows the menu
    /// parts, switches the drawing to menu mode, activates "k_fld_main" and, from phase 2, drives
    /// the main command event.
    /// </summary>
    public static int _EVM_FIELD_CMD_MAIN_PREDRIVE(MEVENT_DRIVEN_ARG env, bool fast)
    {
        if (fast)
        {
            field_cmd_data_phase = 0;
        }
        DQCMDENV_INFO env_info = dq_menu.GetCmdEnvInfo();
        dqCScene env_scene = dq_menu.GetCmdEnvInfo().GetScene();
        switch (field_cmd_data_phase)
        {
            case 0:
                // Every command session starts with no follow-up type, so a stale type can't send
                // the return-to-field waits to step 10.
                SetDrawCommandAfterActionMessage(eCMDAFTER_ACTIONMES.NONE);
                dq_main.ChangeReadStreamingTiming(env_scene, eDQ_STRM_TIMING_MODE.DQ_STRM_TIMING_MODE_READ);
                int size;
                // The files are read to the bottom of the command stack.
                FileBytePtr work_adr = (FileBytePtr)env_info.StkGetAddress(MENV_GETADR.MENV_GETADR_BTM);
                file.StartReadBG();
                if (lang_func.LoadFileBG_Lang(DEF_MENUDATA_PAC, work_adr, out size))
                {
                }
                work_adr.byteptr += (size >> 4) + 1;
                work_adr = (FileBytePtr)menuutil.MenuCalcBufAlignment((BytePtr)work_adr);
                // Queued second, so phase 1 looks it up by name rather than by index.
                if (file.LoadFileBG("menu/itemicon.img", ref work_adr, out size))
                {
                }
                field_cmd_data_phase = 1;
                break;
            case 1:
                // Waits while the background read is still in progress.
                if (file.ReadBGSync())
                {
                    break;
                }
                dq_main.BeginLoadingThread(270);
                // Entry 0 is the menu pack, which is handed to EntryFieldCommandData if it was
                // read.
                BG_READ_INFO tmp = file.GetReadBGFile(0);
                if (tmp)
                {
                    EntryFieldCommandData((BytePtr)tmp.adr);
                }
                tmp = file.GetReadBGFile("menu/itemicon.img");
                if (tmp)
                {
                    menuutil.TextureMemEntry((BytePtr)tmp.adr, tmp.size, env_info.getStack(), env_info.texb_load_no);
                }
                env_info.InheriteMem();
                CMenuPartsGroupManager p_man = menu_base.GetMenuPartsMan();
                p_man.Enable();
                // Makes the 189 menu parts with ids 1000 to 1188 visible.
                for (int i = 1000; i < 1189; i++)
                {
                    p_man.SetVisibilityEx((eMPTS_UNIQUE_ID)i, true);
                }
                // Sets draw bits 4 and 256; both return-to-field waits clear them again.
                dq_main.GetMainDrawInfo().SetBit(4, true);
                dq_main.GetMainDrawInfo().SetBit(256, true);
                // Halves the frame rate value through integer division, so an odd value rounds
                // down. Both return-to-field waits restore App.FrameRate60.
                mglib.mgGetDrawManager().SetFrameRate60((eFRAMERATE)((int)App.FrameRate60 / 2), false);
                menu_draw_info.ChangeDefalutMenuDrawInfo();
                dq_draw.ResetCharaMapColLight(env_scene, 0);
                CMenuPartsCtrlIF pCtrlIF = dq_menu.GetMenuCtrlIF();
                // Activates the main menu key with the reset flag, so it starts from its initial
                // state.
                pCtrlIF.SetActiveKey("k_fld_main", true);
                dq_main.SetCheckReadTimingFlag(true);
                // Stops any further background reading before leaving the loading bracket.
                file.BreakReadBG();
                dq_main.EndLoadingThread();
                field_cmd_data_phase = 2;
                break;
            case 2:
                // After setup this event hands over to the main command screen's key handling and
                // does not come back to this phase.
                dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_MAIN, false);
                break;
            default:
                break;
        }
        return 0x00;
    }
    public static void ReturnMiscMenu()
    {
    }

    /// <summary>
    /// Fades to black over 10 frames, then tears the command menu down or sets draw bit 4,
    /// depending on menu_info.mode. After that it waits in step 1 and always returns 0, so it ends
    /// only when another event is driven.
    /// </summary>
    public static int _EVM_FIELD_CMD_MAIN_SENREKI(MEVENT_DRIVEN_ARG env, bool fast)
    {
        DQCMDENV_INFO env_info = dq_menu.GetCmdEnvInfo();
        dqCScene pEnvScene = dq_menu.GetCmdEnvInfo().GetScene();
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        // The fast call starts the fade and returns without a step.
        if (fast)
        {
            progress_SENREKI = 0;
            pEnvScene.FadeOut(10, 0f, 0f, 0f);
            return 0;
        }
        switch (progress_SENREKI)
        {
            case 0:
                if (pEnvScene.FadeCheck(2) != 0)
                {
                    dq_main.BeginLoadingThread(270);
                    // With mode 0, the field layer, the command memory and the parts manager are
                    // released; with any other mode only draw bit 4 is set.
                    if (dq_menu.menu_info.mode == 0)
                    {
                        fieldcmd_util.UpdateDrawFieldReleaseLayer(0);
                        env_info.BackMem(1);
                        env_info.DeleteCmdData();
                        pMan.Disable();
                    }
                    else
                    {
                        dq_main.GetMainDrawInfo().SetBit(4, true);
                    }
                    progress_SENREKI = 0x01;
                    dq_main.EndLoadingThread();
                }
                break;
            // Step 1 does nothing and keeps returning 0.
            case 0x01:
                break;
            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Fades out over 20 frames, replaces the command menu with the cauldron screen, and runs it
    /// until it exits. It then rebuilds the misc menu cursor, fades back in and drives the
    /// data-load event.
    /// </summary>
    public static int _EVM_FIELD_CMD_ALCHEMISTS_CAULDRON(MEVENT_DRIVEN_ARG env, bool fast)
    {
        DQCMDENV_INFO env_info = dq_menu.GetCmdEnvInfo();
        dqCScene pEnvScene = dq_menu.GetCmdEnvInfo().GetScene();
        CMenuPartsGroupManager pMan = menu_base.GetMenuPartsMan();
        // The fast call only resets the phase and starts the fade-out.
        if (fast)
        {
            _phase_ALCHEMISTS_CAULDRON = 0;
            pEnvScene.FadeOut(20, 0f, 0f, 0f);
            return 0;
        }
        switch (_phase_ALCHEMISTS_CAULDRON)
        {
            case 0:
                // The menu is torn down only after FadeCheck(2) reports the fade finished, so the
                // swap is hidden behind the fade.
                if (pEnvScene.FadeCheck(2) != 0)
                {
                    dq_main.BeginLoadingThread(180);
                    fieldcmd_util.UpdateDrawFieldReleaseLayer(0);
                    pMan.Disable();
                    env_info.BackMem(1);
                    env_info.DeleteCmdData();
                    // The cauldron is set up on the command stack with the extended command
                    // texture number.
                    dq_menu.RenkinGamaInit(env_info.getStack(), env_info.ext_cmd_texno, 7, 0);
                    dq_main.EndLoadingThread();
                    _phase_ALCHEMISTS_CAULDRON++;
                }
                break;
            case 1:
                int finish = 0;
                // Called every frame; a non-zero result means the cauldron screen has exited.
                int exit = dq_menu.RenkinKamaStep(finish, finish);
                if (exit != 0)
                {
                    dq_main.BeginLoadingThread(270);
                    ReturnMiscMenu();
                    // The misc menu's cursor row places the tactics-menu cursor and page again
                    // before the key returns.
                    MKEY_CTRL_ENV pOrder = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_misc_main");
                    pMan.SyncPositionNextMes(eMPTS_UNIQUE_ID.MUID_FLD_TACMENU, pOrder.pos.y
                        , eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, -0x21, -2, 0.6f);
                    fieldcmd_util.UpdateDrawTacticsPageChange(pOrder.pos.y);
                    setpos_maincategory_cursor((int)_FLDCURSOR_CTRLMODE._FLDCURSOR_MISCMAIN, pOrder.pos.y, true);
                    // Mode 4 activates "k_fld_misc_main" and, since 4 also equals EQUIP, resets
                    // the party face highlight.
                    ReturnFieldMainKey((int)_FLDCURSOR_CTRLMODE._FLDCURSOR_MISCMAIN);
                    pEnvScene.FadeIn(20);
                    dq_main.EndLoadingThread();
                    _phase_ALCHEMISTS_CAULDRON++;
                }
                break;
            case 0x02:
                if (pEnvScene.FadeCheck(2) != 0)
                {
                    // Waits for the fade-in to finish before driving the data-load event.
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_DATALOAD, false);
                }
                break;
            default:
                break;
        }
        return 0x00;
    }

    /// <summary>
    /// Fades out over 20 frames, replaces the command menu with the monster team arrangement and
    /// fades in. It polls the arrangement's key result each frame. Result 2 drives the recover-wait
    /// event; any other non-zero result fades out, restores the misc menu, fades in and drives the
    /// data-load event.
    /// </summary>
    public static int _EVM_FIELD_CMD_MONSTEAM_HENSEI(MEVENT_DRIVEN_ARG env, bool fast)
    {
        DQCMDENV_INFO env_info = dq_menu.GetCmdEnvInfo();
        dqCScene pEnvScene = dq_menu.GetCmdEnvInfo().GetScene();
        if (fast)
        {
            // The fast call only resets the phase and starts the fade-out.
            _phase_MONSTEAM_HENSEI = 0;
            pEnvScene.FadeOut(20, 0f, 0f, 0f);
            return 0;
        }
        switch (_phase_MONSTEAM_HENSEI)
        {
            case 0:
                if (pEnvScene.FadeCheck(2) != 0)
                {
                    dq_main.BeginLoadingThread(180);
                    fieldcmd_util.UpdateDrawFieldReleaseLayer(0);
                    menu_base.GetMenuPartsMan().Disable();
                    env_info.BackMem(1);
                    env_info.DeleteCmdData();
                    mos_team.MonsTeamArrangeInit_2(dq_menu.GetCmdEnvInfo().getStack());
                    pEnvScene.FadeIn(20);
                    dq_main.EndLoadingThread();
                    _phase_MONSTEAM_HENSEI++;
                }
                break;
            case 1:
                // A result of 0 means the arrangement is still running.
                int nRetSelKey = mos_team.MonsTeamArrangeKey_2();
                if (nRetSelKey != 0)
                {
                    // Result 2 drives the recover-wait event at once, with no fade-out.
                    if (nRetSelKey == 2)
                    {
                        dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_RECOVER_WAIT, false);
                    }
                    else
                    {
                        // Step 2 waits for this fade-out before restoring the misc menu.
                        pEnvScene.FadeOut(20, 0f, 0f, 0f);
                    }
                    _phase_MONSTEAM_HENSEI++;
                }
                break;
            case 0x02:
                if (pEnvScene.FadeCheck(2) != 0)
                {
                    dq_main.BeginLoadingThread(180);
                    ReturnMiscMenu();
                    // Here the fade-in starts before the cursor is placed; the cauldron handler
                    // places the cursor first.
                    pEnvScene.FadeIn(20);
                    MKEY_CTRL_ENV pOrder = dq_menu.GetMenuCtrlIF().GetEnvOrder("k_fld_misc_main");
                    menu_base.GetMenuPartsMan().SyncPositionNextMes(eMPTS_UNIQUE_ID.MUID_FLD_TACMENU, pOrder.pos.y, eMPTS_UNIQUE_ID.MUID_CURSOR_BEGIN_ID, -0x21, -2, 0.6f);
                    fieldcmd_util.UpdateDrawTacticsPageChange(pOrder.pos.y);
                    setpos_maincategory_cursor((int)_FLDCURSOR_CTRLMODE._FLDCURSOR_MISCMAIN, pOrder.pos.y, true);
                    ReturnFieldMainKey((int)_FLDCURSOR_CTRLMODE._FLDCURSOR_MISCMAIN);
                    dq_main.EndLoadingThread();
                    dq_menu.GetMenuDriver().Drive((int)menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_DATALOAD, false);
                }
                break;
            default:
                break;
        }
        return 0;
    }

    public static void MonsTeamArrangeDraw_E()
    {
    }
}
