/*
 * Handlers for battle play-sequence commands. Each one takes the scene, the controlling sequence
 * and an argument block holding string, int and float parameters (sprm, iprm, fprm). Each returns
 * 0 when done, 1 when a needed argument, object or free sequence slot is missing, and 2 while a
 * wait condition is not yet met. Many handlers only set flags or tables on the shared btlPlaySeq
 * object for other sequence code to read. Others take a free slot with GetSeq and fill its
 * parameters to queue a follow-up sequence. Some must run in order: a start or queue step, then a
 * step that returns 2 until the work is done, as for the monster-team background load, PC extra
 * motions and PC skins.
 */
using System;
using UnityEngine;

public static partial class btl_playseqfunc {
    // Prepares the monster team and queues the BPS_MT_LOADBG sequence
    public static int BPS_MT_LOADBG_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // This reads the fourth target entry (index 3), so target_info must hold at least four
        // entries. The steps that follow delete, build, set and save against the same shared
        // monster-team and character-manager data.
        btl_monsterteam.InitCallMonsterTeamInfo(ctrl_seq.vis_com_obj.target_info[3].result_point, dq_main.SaveData.MonsterTeam, dq_battle_data.btlMonsterTeamInfoEx, dq_battle_data.btlMonsterID);

        btl_monsterteam.DeleteChagosuInfoForMonsterTeamInfo(dq_battle.btlChrMan);
        btl_monsterteam.BuildMonsterTeamUnitInfoEx(dq_battle_data.btlMonsterTeamInfoEx);
        btl_monsterteam.SetMonsterTeamBattleCharaInfo(dq_battle.btlChrMan, dq_battle_data.btlMonsterID, dq_battle_data.btlMonsterParam, false);
        btl_monsterteam.SavePlayersInfoToMonsterTeamInfo(dq_battle.btlChrMan, false);
        // Resets the stack entirely
        dq_battle.btlMainInfo.stack_extmotall.Clear();

        // GetSeq hands out a free sequence slot. Null means none is free, and 1 is returned
        // without queuing the load, although the monster-team steps above have already run.
        BTL_PLAY_SEQ loadBG = btl_playseq.btlPlaySeq.GetSeq();
        if (loadBG == null) {
            return 1;
        }

        // Initialises a new sequence
        loadBG.Init();
        loadBG.seq_id = BTL_PLAY_SEQ_ID.BPS_MT_LOADBG;
        // The queued BPS_MT_LOADBG sequence starts with iprm[0] set to zero.
        loadBG.iprm[0] = 0;

        return 0;
    }

    // Waits for BPS_MT_LOADBG to finish
    public static int BPS_MT_LOADBG_WAIT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // This returns 2 as long as a BPS_MT_LOADBG sequence can still be found, so it belongs
        // after BPS_MT_LOADBG_FUNC. Once none remains, all characters are synced to the scene
        // once.
        if (btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_MT_LOADBG) > 0)
            return 2;

        dq_battle.btlChrMan.CharaSyncObjSeqAll(scene);

        return 0;
    }

    // Places the monster team
    public static int BPS_MT_PUT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // Put the monster team, if any.
        btl_monsterteam.PutMT(scene);

        // Updates btlChrMan position data.
        dq_battle.btlChrMan.UpdateGroupPoseInfo(ref dq_battle.btlMainInfo.field_trans, ref dq_battle.btlMainInfo.world_trans);

        const int MAX_COUNT_COMPANION_ARRAY = 32;
        
        // Up to 32 NPC entries are gathered into infos. chooseCount is how many were filled, so
        // only that many slots are read below.
        BTL_CHARA_INFO[] infos = new BTL_CHARA_INFO[MAX_COUNT_COMPANION_ARRAY];
        var chooseCount = dq_battle.btlChrMan.ChooseGroup(GROUP_ID.NPC, infos, MAX_COUNT_COMPANION_ARRAY, true, true, false, -1, true);

        // Show the living NPCs, hide the dead ones.
        for (int i = 0; i < chooseCount; ++i) {
            // HP above zero makes the character active in the scene. Zero or negative HP
            // deactivates it and clears alive, so an NPC at 0 HP ends up hidden and flagged dead.
            int aliveSet = infos[i].GetHp();
            if (aliveSet > 0) {
                scene.SetActive(SCNID.CHARA, infos[i].scene_id);
            } else {
                scene.ResetActive(SCNID.CHARA, infos[i].scene_id); 
                infos[i].alive = false;
            }
        }

        return 0;
    }

    // General chara fade in.
    // marked as BPS_CHARA_FADE_IN
    public static int BPS_CHARA_FADE_IN_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // sprm[0] names the target and is resolved to a scene ID with help from the controlling
        // sequence. iprm[0] picks the fade type.
        int sceneID = GetSceneID(st_arg.sprm[0], ctrl_seq);
        int type = st_arg.iprm[0];
        float s_alpha = 0.0f; // current_alpha
        float e_alpha = 1.0f; // goal_alpha

        CCharacter obj = scene.GetCharacter(sceneID);

        // A missing character returns 1, and no alpha is changed.
        if (obj == null) {
            return 1;
        }

        // Type 0 sets the alpha at once
        if (type == 0) {
            obj.SetCharaAlpha(e_alpha);
        } else {
            // Nonzero types hand the 0-to-1 alpha range and the type to SET_CHARA_FADE with the
            // last flag false. The fade-out passes true.
            SET_CHARA_FADE(scene, sceneID, s_alpha, e_alpha, type, false);
        }

        return 0;
    }

    // General chara fade out.
    // marked as BPS_CHARA_FADE_OUT
    public static int BPS_CHARA_FADE_OUT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        int sceneID = GetSceneID(st_arg.sprm[0], ctrl_seq);
        int type = st_arg.iprm[0];
        float s_alpha = 1.0f; // current_alpha
        float e_alpha = 0.0f; // goal_alpha

        CCharacter obj = scene.GetCharacter(sceneID);

        if (obj == null) {
            return 1;
        }

        // Type 0 sets the alpha at once
        if (type == 0) {
            obj.SetCharaAlpha(e_alpha);
        } else {
            // Same as the fade in, but from alpha 1 to 0 and with the last flag true.
            SET_CHARA_FADE(scene, sceneID, s_alpha, e_alpha, type, true);
        }

        return 0;
    }

    // Delete motion Object
    public static int BPS_DEL_EXTMOT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // Both the target name and the character must exist. If either is missing, 1 is returned
        // before anything is deleted.
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        int scnID = GetSceneID(st_arg.sprm[0], ctrl_seq);
        int extMotion = st_arg.iprm[0];
        CCharacter2 chara = scene.GetCharacter(scnID);

        if (chara == null) {
            return 1;
        }

        // iprm[0] is cast to DEF_DQ_MOTID to choose which extra motion data to drop. The sword
        // material is then restored, and the character is set to the literal motion name with
        // MTN.NO_INT.
        dq_mainchara.DeleteExtCharaData(chara, (DEF_DQ_MOTID)extMotion);
        dq_mainchara.RecoverSwordMat(scene, scnID);
        chara.SetMotion("立ち", MTN.NO_INT);

        // Delete Attachment sword
        if (scnID >= 0 && scnID < CBattleCharaMan.PARTY_SCENE_NUM) {
            // Only party scene IDs, 0 up to PARTY_SCENE_NUM - 1, reach this block. The object at
            // scnID + 391 is deactivated and its texture block deleted, and the character at scnID
            // + 185 is deleted. For example, scnID 2 touches 393 and 187.
            scene.ResetActive(SCNID.CHARA, scnID + 391);
            mgCDrawManager drawManager = mglib.mgGetDrawManager();
            mgCTextureManager textureMan = drawManager.GetTextureManager();
            textureMan.DeleteBlock(scnID + 391);
            scene.DeleteChara(scnID + 185);
        }

        return 0;
    }

    // Recover sword material
    public static int BPS_RECOVER_SWORD_MAT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // This only sets the shared recover_sword flag. Nothing here restores a material directly.
        btl_playseq.btlPlaySeq.recover_sword = true;

        return 0;
    }

    // Change per axis-basis scaling of a character, map parts or map piece
    public static int BPS_SCALING_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // sprm[0] is tried first as a character name, then as a map parts name. sprm[1] can pick
        // one piece inside map parts.
        string chrName = st_arg.sprm[0];
        string blockName = st_arg.sprm[1];
        // Target scale per axis
        float eScale0 = st_arg.fprm[0];
        float eScale1 = st_arg.fprm[1];
        float eScale2 = st_arg.fprm[2];
        // iprm[0] is passed unchanged to SET_SCALING as the scaling type.
        int scaleType = st_arg.iprm[0];

        int sceneID;
        CMapParts mapParts;
        CMapPiece mapPiece;
        CCharacter2 chara = null;
        // scaleNumber tells SET_SCALING what it receives: 0 for a character, 1 for whole map
        // parts, 2 for a single map piece.
        int scaleNumber = -1;

        // A scene ID above -1 means the name resolved to a character. In that case map parts are
        // not searched, even if one has the same name.
        if ((sceneID = GetSceneID(chrName, ctrl_seq)) > -1) {
            chara = scene.GetCharacter(sceneID);

            if (chara == null) {
                return 1;
            }

            scaleNumber = 0;
            SET_SCALING(scene, scaleNumber, chara, eScale0, eScale1, eScale2, scaleType, blockName);
        } else if ((mapParts = btl_ext_func.SearchBtlMapParts(scene, chrName)) != null) {
            // With a null block name, or no matching piece, the whole map parts object is scaled
            // instead.
            if (blockName != null && (mapPiece = mapParts.SearchPiece(blockName)) != null) {
                scaleNumber = 2;
                SET_SCALING(scene, scaleNumber, mapPiece, eScale0, eScale1, eScale2, scaleType, blockName);
            } else {
                scaleNumber = 1;
                SET_SCALING(scene, scaleNumber, mapParts, eScale0, eScale1, eScale2, scaleType, blockName);
            }
        } else {
            // A name that matches neither a character nor map parts returns 1.
            return 1;
        }

        return 0;
    }

    // Marks the acting character as dead
    public static int BPS_SUICIDE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // The target is the acting character of the controlling sequence, not an argument.
        int sceneID = ctrl_seq.act_scene_id;
        BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(sceneID);
        BTL_MOTION_PARAM btlMotArg = null;
        CCharacter2 cCharacter = scene.GetCharacter(sceneID);

        if (info == null) {
            return 1;
        }

        if (cCharacter == null) {
            return 1;
        }

        // alive is cleared for any scene ID once both lookups have succeeded.
        info.alive = false;

        // Only scene IDs 5 through 159 look up the unit's action parameters. The character is
        // removed through BattleDeleteMonster only when use_dead_effect is nonzero.
        if ((sceneID >= 5) && (sceneID <= 159)) {
            if (info != null) {
                btlMotArg = dq_battle_data.btlActParam.GetBattleActionParam(info.unit_id);
            }

            if ((btlMotArg != null) && (btlMotArg.use_dead_effect != 0)) {
                btl_ext_func.BattleDeleteMonster(scene, sceneID);
            }
        }

        return 0;
    }

    // Reload default camera angle
    public static int BPS_CHARA_RESET_CAMERA_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // sprm[0] is resolved and the camera is asked to play the base motion for that scene ID.
        int sceneID = GetSceneID(st_arg.sprm[0], ctrl_seq);
        btl_script2.btlCamera2.RequestBaseMotion(sceneID);

        return 0;
    }

    // Create effect script at a position, relative to a character if given.
    public static int BPS_PLAY_EFF_SPT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // fprm[0..2] give the position and fprm[3] a uniform scale. A scale of zero or below falls
        // back to 1, so fprm[3] = -2 gives a scale of (1,1,1).
        Vector3 originalPos = new Vector3(st_arg.fprm[0], st_arg.fprm[1], st_arg.fprm[2]);
        float Scale;
        if (st_arg.fprm[3] > 0.0f) {
            Scale = st_arg.fprm[3];
        } else {
            Scale = 1.0f;
        }

        Vector3 originalScale = new Vector3(Scale, Scale, Scale);
        int sceneID = GetSceneID(st_arg.sprm[1], ctrl_seq);
        CCharacter2 character = scene.GetCharacter(sceneID);

        // If sprm[1] resolves to a character that has a frame, the position is taken as local to
        // that frame and replaced by its world position. Otherwise the raw values are used as
        // given.
        if (character != null) {
            mgCFrame frame = character.GetFrame();
            if (frame != null) {
                // Map Position onto Scene - Character Position
                frame.GetWorldPosition(out originalPos, originalPos);
            }
        }

        // The effect name is checked only after the position work, so a missing name still returns
        // 1 and creates nothing.
        if (st_arg.sprm[0] == null) {
            return 1; //警告　引数無し
        }

        CEffectScriptMan footEffect = dq_main.GetDqFootEffect();

        // The script is created on the foot-effect manager first. The next two calls then set its
        // position and scale, passing -1, -1 for the remaining arguments.
        footEffect.CreateEffSpt(st_arg.sprm[0], 0, false, 0);                           // Effect
        footEffect.SetScriptVect1(originalPos, -1, -1);  // Position
        footEffect.SetScriptVect2(originalScale, -1, -1);  // Scale

        return 0;
    }

    // Queues a BPS_EACH_SP sequence.
    public static int BPS_EACH_SP_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // Both the script name and the controlling sequence are required, along with a free slot.
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        if (ctrl_seq == null) {
            return 1;
        }

        BTL_PLAY_SEQ each_sp = btl_playseq.btlPlaySeq.GetSeq();

        if (each_sp == null) {
            return 1;
        }

        each_sp.Init();
        // New Seq; BPS_EACH_SP
        each_sp.seq_id = BTL_PLAY_SEQ_ID.BPS_EACH_SP;
        // The queued sequence carries the name in str[0] and two int arguments narrowed to short.
        // iprm[2] holds the controlling command's target_idnum.
        each_sp.str[0] = st_arg.sprm[0];
        each_sp.iprm[0] = (short)st_arg.iprm[0];
        each_sp.iprm[1] = (short)st_arg.iprm[1];
        each_sp.iprm[2] = (short)ctrl_seq.vis_com_obj.target_idnum;
        // cnt and step are set to zero after Init, so the new sequence starts at its first step.
        each_sp.cnt = 0;
        each_sp.step = 0;

        return 0;
    }

   
    /// <summary>
    /// This takes down the monster team. Round state is adjusted, team members are deleted, player
    /// entries are re-registered, and all characters are synced to the scene before the party loop
    /// reads them.
    /// </summary>
    public static int BPS_MT_DELETE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        dq_battle.btlChrMan.AdjustForBeginRound();
        // Delete all the monsterteam members from btlChrMan.
        btl_monsterteam.DeleteMonsterTeam(scene, dq_battle.btlChrMan);
        // Restore primary memberlist.
        btl_monsterteam.DeleteMonsterTeam_Re_RegistPlayersInfo(dq_battle.btlChrMan);
        dq_battle.btlChrMan.CharaSyncObjSeqAll(scene);

        // Scene IDs 0 to 3 are checked. Each one with hp[1] above zero is marked alive, gets its
        // coffin state from that HP, and has SHADOW_OFF reset. Entries at 0 HP keep their current
        // alive flag.
        for (int pcID = 0; pcID < 4; ++pcID) {
            BTL_CHARA_INFO info = dq_battle.btlChrMan.GetCharaInfoPtrScene(pcID);
            if (info == null) {
                continue;
            }

            // If the unit is alive with HP.
            if (info.sts_param.hp[1] > 0) {
                info.alive = true;
                btl_pcinfo.btlPCInfo[pcID].SetCoffinState(info.sts_param.hp[1]);

                scene.ResetStatus(SCNID.CHARA, pcID, SCN_ST.SHADOW_OFF);
            }
        }

        return 0;
    }

    // Starts loading the PC extra motions.
    public static int BPS_LOAD_PC_EXTMOT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // erase current memory space
        dq_battle.btlMainInfo.stack_read.Clear();
        // The read stack is cleared just before background reading starts, so StartLoadBgPcExtMot
        // queues into an empty stack. BPS_BUILD_PC_EXTMOT_FUNC later waits for this data and
        // builds it.
        @file.StartReadBG();
        dq_battle.StartLoadBgPcExtMot(scene);

        return 0;
    }

    // Builds the loaded PC extra motions.
    // marked as BPS_BUILD_PC_EXTMOT
    public static int BPS_BUILD_PC_EXTMOT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // wait until files are finished loading.
        if (dq_main.dqReadBGSync())
            return 2;        

        // Building starts only after dqReadBGSync reports no pending reads. The extra-motion stack
        // is cleared first, and the group pose info is updated after the build.
        dq_battle.btlMainInfo.stack_extmotall.Clear();

        dq_battle.BuildLoadBgPcExtMot(scene);

        dq_battle.btlChrMan.UpdateGroupPoseInfo(ref dq_battle.btlMainInfo.field_trans,
                                     ref dq_battle.btlMainInfo.world_trans);

        return 0;
    }

    // Queues a BPS_IMPACT2 sequence.
    public static int BPS_IMPACT2_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // This slot is not passed through Init. The controlling sequence's Succee is called on it
        // before the fields below are written.
        BTL_PLAY_SEQ impact = btl_playseq.btlPlaySeq.GetSeq();
        if (impact == null) {
            return 1;
        }

        ctrl_seq.Succee(impact);

        // New sequence - Impact
        impact.seq_id = BTL_PLAY_SEQ_ID.BPS_IMPACT2;
        // Layout: [0] comes from iprm[0] and may be overridden below, [1] is target_idnum, [4]
        // comes from iprm[1], [5] is the first target's msg_cnt or 0 when there are no targets,
        // and [7] comes from iprm[2]. Slots 2, 3 and 6 are zeroed.
        impact.iprm[0] = (short)st_arg.iprm[0];
        impact.iprm[1] = (short)ctrl_seq.vis_com_obj.target_idnum;
        impact.iprm[2] = 0;
        impact.iprm[3] = 0;
        impact.iprm[4] = (short)st_arg.iprm[1];

        if (ctrl_seq.vis_com_obj.target_info.Length > 0) {
            BTL_ACTION_TARGETINFO target =
                ctrl_seq.vis_com_obj.target_info[0];
            impact.iprm[5] = target.msg_cnt;
        }
        else {
            impact.iprm[5] = 0;
        }

        impact.iprm[6] = 0;
        impact.iprm[7] = (short)st_arg.iprm[2];

        VIS_COMMAND_OBJ vis_com_obj = ctrl_seq.vis_com_obj;

        // The action tag can override the script's values. The four status attacks force iprm[7]
        // to 1, and the listed actions replace iprm[0] with 30, 18 or 22. Any other tag keeps the
        // script's values; for example, OTAKEBI with iprm[0] = 5 queues 18.
        switch (vis_com_obj.action_tagid) {
            case ACTION_LIST_E.NOROI_ATTACK:
            case ACTION_LIST_E.NEMURI_ATTACK:
            case ACTION_LIST_E.DOKU_ATTACK:
            case ACTION_LIST_E.MAHI_ATTACK:
                impact.iprm[7] = 1;
                break;
            case ACTION_LIST_E.IYASHI_CHEESE:
            case ACTION_LIST_E.BEHOMARA_CHEESE:
            case ACTION_LIST_E.KACHIKACHI_CHEESE:
            case ACTION_LIST_E.YAWARAKA_CHEESE:
            case ACTION_LIST_E.HARIKIRI_CHEESE:
            case ACTION_LIST_E.HASSLE_DANCE:
            case ACTION_LIST_E.BEHOMARA_3:
            case ACTION_LIST_E.BEHOMARA_4:
            case ACTION_LIST_E.TEAM_BEHOMAZUN:
            case ACTION_LIST_E.BEHOMAZUN_3:
            case ACTION_LIST_E.BEHOMARA:
            case ACTION_LIST_E.BEHOMAZUN:
            case ACTION_LIST_E.TEAM_BEHOMARA:
                impact.iprm[0] = 30;
                break;
            case ACTION_LIST_E.SUTETEKO_DANCE_M:
            case ACTION_LIST_E.IKAKU_KOUDOU:
            case ACTION_LIST_E.SUTETEKO_DANCE:
            case ACTION_LIST_E.OTAKEBI:
            case ACTION_LIST_E.OTAKEBI_MOS:
            case ACTION_LIST_E.OTAKEBI_2:
                impact.iprm[0] = 18;
                break;
            case ACTION_LIST_E.RARIHO_M:
            case ACTION_LIST_E.RARIHOMA_M:
            case ACTION_LIST_E.MAHOTON_M:
            case ACTION_LIST_E.MEDAPAHIMA_M:
            case ACTION_LIST_E.BOMIOS_M:
            case ACTION_LIST_E.NOROI_SONG:
            case ACTION_LIST_E.NOROI_KYOKU:
            case ACTION_LIST_E.NOROI_KIRI:
            case ACTION_LIST_E.KAI_ONPA:
            case ACTION_LIST_E.ZARAKI_P:
            case ACTION_LIST_E.ZARAKI_M:
            case ACTION_LIST_E.ZARAKIMA_P:
            case ACTION_LIST_E.ZARAKIMA_M:
            case ACTION_LIST_E.RARIHO:
            case ACTION_LIST_E.RARIHOMA:
            case ACTION_LIST_E.MAHOTON:
            case ACTION_LIST_E.MEDAPANI_GRP:
            case ACTION_LIST_E.MAFUJI_STAFF:
            case ACTION_LIST_E.PIORIM:
            case ACTION_LIST_E.BOMIOS:
            case ACTION_LIST_E.SI_ODORI:
            case ACTION_LIST_E.MEDAPANI_DANCE:
            case ACTION_LIST_E.COLD_SMILE:
            case ACTION_LIST_E.HITSUJI_KAZOE_UTA:
            case ACTION_LIST_E.MEDAPANI_MA:
            case ACTION_LIST_E.MDOROMI_SWORD:
            case ACTION_LIST_E.KAI_ONPA_NEXTSTEP:
                impact.iprm[0] = 22;
                break;
            case ACTION_LIST_E.KENJA_STONE:
            case ACTION_LIST_E.FUSHIGI_TAMBOURINE:
            case ACTION_LIST_E.RUKANAN_M:
            case ACTION_LIST_E.RUNE_STAFF:
            case ACTION_LIST_E.KEIRON_BOW:
            case ACTION_LIST_E.OOYABUN_SHIELD:
            case ACTION_LIST_E.MANGETSUSOU:
            case ACTION_LIST_E.RUKANAN:
            case ACTION_LIST_E.SUKURUTO:
            case ACTION_LIST_E.DEVINE_SPELL:
            case ACTION_LIST_E.KIARIC:
            case ACTION_LIST_E.TEAM_KURAYAMI_SONG:
                impact.iprm[0] = 30;
                break;
        }

        return 0;
    }

    // Queues a BPS_IMPACT3 sequence.
    public static int BPS_IMPACT3_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        BTL_PLAY_SEQ impact = btl_playseq.btlPlaySeq.GetSeq();
        if (impact == null) {
            return 1;
        }

        ctrl_seq.Succee(impact);

        // Slots 0 to 4 and 7 are filled like BPS_IMPACT2, but slots 5 and 6 are not written here
        // and slot 8 ends as -1.
        impact.seq_id = BTL_PLAY_SEQ_ID.BPS_IMPACT3;
        impact.iprm[0] = (short)st_arg.iprm[0];
        impact.iprm[1] = (short)ctrl_seq.vis_com_obj.target_idnum;
        impact.iprm[2] = 0;
        impact.iprm[3] = 0;
        impact.iprm[4] = (short)st_arg.iprm[1];
        impact.iprm[7] = (short)st_arg.iprm[2];

        VIS_COMMAND_OBJ vis_com_obj = ctrl_seq.vis_com_obj;
        // Here only the four status attacks force iprm[7] to 1, and only three actions set iprm[0]
        // to 30.
        switch (vis_com_obj.action_tagid) {
            case ACTION_LIST_E.NEMURI_ATTACK:
            case ACTION_LIST_E.DOKU_ATTACK:
            case ACTION_LIST_E.MAHI_ATTACK:
            case ACTION_LIST_E.NOROI_ATTACK:
                impact.iprm[7] = 1;
                break;
            case ACTION_LIST_E.ZAORIMA_KAIFUKU:
            case ACTION_LIST_E.MASTERZONE_RUKANAN:
            case ACTION_LIST_E.TEAM_KURAYAMI_SONG_NEXTSTEP:
                impact.iprm[0] = 30;
                break;
        }

        // The message stack is reset before the current message is read and logged.
        btl_playseq.btlPlaySeq.ResetMesStack();

        CBtlMessage.MESLIST now_mes = dq_battle.BtlMess.GetMesListNow();
        if (now_mes != null) {
            string Message = string.Format("BPS_IMPACT3_FUNC() : now_mes.sub_unique_id = {0}\n", now_mes.sub_unique_id);
            PlaySeqFuncLog(Message, false);
        }

        // target_info[0] is read unconditionally, so the command needs at least one target here.
        BTL_ACTION_TARGETINFO target =
            ctrl_seq.vis_com_obj.target_info[0];

        // If the current message's sub_unique_id matches the first target's, iprm[7] becomes 1
        // even when the script passed 0.
        if (now_mes != null &&
            now_mes.sub_unique_id == target.sub_unique_id) {
            impact.iprm[7] = 1;
        }

        impact.iprm[8] = -1;

        return 0;
    }

    // For impact - Effect set up.
    public static int BPS_IMPACT2_EFFECT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // iprm[0] is the slot index into the impact tables. Each string is stored only when given,
        // so a null keeps that slot's earlier value, while the delay from iprm[1] is always
        // written.
        int impactEFF = st_arg.iprm[0];

        if (st_arg.sprm[0] != null) {
            btl_playseq.btlPlaySeq.impact_eff[impactEFF, 0] = st_arg.sprm[0];
        }

        if (st_arg.sprm[1] != null) {
            btl_playseq.btlPlaySeq.impact_eff[impactEFF, 1] = st_arg.sprm[1];
        }

        if (st_arg.sprm[2] != null) {
            btl_playseq.btlPlaySeq.impact_mot[impactEFF] = st_arg.sprm[2];
        }

        btl_playseq.btlPlaySeq.impact_eff_delay[impactEFF] = st_arg.iprm[1];

        // Slot 3 also turns on steal_mode, and nothing in this handler turns it off again.
        if (impactEFF == 3) {
            btl_playseq.btlPlaySeq.steal_mode = true;
        }
        return 0;
    }

    // For impact - Specify position
    public static int BPS_IMPACT2_POS_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // Each position keyword maps to a code from 0 to 3 stored in the slot given by iprm[0].
        int impactEFF = st_arg.iprm[0];
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        // Target Position
        if (st_arg.sprm[0] == "POS_TGT") {
            btl_playseq.btlPlaySeq.impact_eff_pos[impactEFF] = 0;
        }

        // Target Foot Position
        if (st_arg.sprm[0] == "POS_TGT_F") {
            btl_playseq.btlPlaySeq.impact_eff_pos[impactEFF] = 1;
        }

        if (st_arg.sprm[0] == "POS_TGT_CTR") {
            btl_playseq.btlPlaySeq.impact_eff_pos[impactEFF] = 2;
        }

        if (st_arg.sprm[0] == "POS_TGT_CTR_F") {
            btl_playseq.btlPlaySeq.impact_eff_pos[impactEFF] = 3;
        }

        // An unrecognised keyword leaves the slot unchanged but still returns 0.
        return 0;
    }

    // For impact - Specify rotation
    public static int BPS_IMPACT2_ROT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        int impactEFF = st_arg.iprm[0];
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        // ROT_TGT stores 0 and ROT_TGT_R stores 1. Any other string changes nothing and still
        // returns 0.
        if (st_arg.sprm[0] == "ROT_TGT") {
            btl_playseq.btlPlaySeq.impact_eff_rot[impactEFF] = 0;
        }

        if (st_arg.sprm[0] == "ROT_TGT_R") {
            btl_playseq.btlPlaySeq.impact_eff_rot[impactEFF] = 1;
        }

        return 0;
    }

    // Does nothing.
    public static int BPS_FRAME_FADE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        return 0;
    }

    // Camera fade in
    public static int BPS_FADE_IN_CMR_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        CBtlScript2.BTL_CMR_FADE fade = CBtlScript2.BTL_CMR_FADE.IN;
        int time = st_arg.iprm[0];
        float s_red = st_arg.fprm[0];
        float s_green = st_arg.fprm[1];
        float s_blue = st_arg.fprm[2];

        // iprm[0] is a time, converted by TIMESPEED_ADJUSTRATE before it is passed on. fprm[0..2]
        // give the red, green and blue fade colour.
        btl_script2.btlCamera2.SetFade(fade, GameDeltaFrame.TIMESPEED_ADJUSTRATE(time), s_red, s_green, s_blue);

        return 0;
    }

    // Camera fade out
    public static int BPS_FADE_OUT_CMR_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        CBtlScript2.BTL_CMR_FADE fade = CBtlScript2.BTL_CMR_FADE.OUT;
        int time = st_arg.iprm[0];
        float s_red = st_arg.fprm[0];
        float s_green = st_arg.fprm[1];
        float s_blue = st_arg.fprm[2];

        // Identical to the fade in apart from the OUT direction.
        btl_script2.btlCamera2.SetFade(fade, GameDeltaFrame.TIMESPEED_ADJUSTRATE(time), s_red, s_green, s_blue);

        return 0;
    }

    // Play sound effect, delayed further when skipping
    public static int BPS_PLAY_EXT_SE_SKIP_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        string sound = st_arg.sprm[0];
        SND_ID res;
        int del_flame = st_arg.iprm[0];

        // The sound name is looked up among the temporary object IDs and cast to SND_ID. While
        // skip_flag is set the delay grows by 30, so 10 becomes 40.
        res = (SND_ID)btl_playseq.btlPlaySeq.SearchTmpObjID(sound);

        if (btl_playseq.btlPlaySeq.skip_flag) {
            snd_mngr.sndSePlay(res, del_flame + 30, 0);
        } else {
            snd_mngr.sndSePlay(res, del_flame, 0);
        }

        return 0;
    }

    // Skip animation if skipped.
    public static int BPS_MOTION2_SKIP_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // If Skip flag is on
        if (btl_playseq.btlPlaySeq.skip_flag) {
            // The flag is set before BPS_MOTION2_FUNC runs. Whatever that call returns is
            // discarded, so this handler always returns 0.
            btl_playseq.btlPlaySeq.mot2_skip_flg = true;
        }

        BPS_MOTION2_FUNC(scene, ctrl_seq, st_arg);

        return 0;
    }

    /// <summary>
    /// Returns 0 at once without touching any state.
    /// </summary>
    public static int BPS_DELAY_IMPACT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        return 0;
    }

    // Set game flag
    public static int BPS_FLAG_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        // Any string other than ON, including OFF, clears the flag at index iprm[0].
        if (st_arg.sprm[0] == "ON") {
            btl_playseq.btlPlaySeq.gflg[st_arg.iprm[0]] = true;
        } else {
            btl_playseq.btlPlaySeq.gflg[st_arg.iprm[0]] = false;
        }

        return 0;
    }

    // Wait for game flag
    public static int BPS_WAIT_FLAG_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        // Returns 2 until the flag at iprm[0] matches the requested state: with ON it waits for
        // true, with anything else for false.
        if (st_arg.sprm[0] == "ON") {
            if (!btl_playseq.btlPlaySeq.gflg[st_arg.iprm[0]]) {
                return 2;
            }
        } else {
            if (btl_playseq.btlPlaySeq.gflg[st_arg.iprm[0]]) {
                return 2;
            }
        }

        return 0;
    }

    // Queues a frame based camera quake
    public static int BTL_CAMERA_QUAKE_FRAME_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        BTL_PLAY_SEQ cmrquakeframe;
        if ((cmrquakeframe = btl_playseq.btlPlaySeq.GetSeq()) == null) {
            return 1;
        }

        // The queued frame quake copies fprm[0] and iprm[0..1] straight from the arguments.
        cmrquakeframe.Init();
        cmrquakeframe.seq_id = BTL_PLAY_SEQ_ID.BTL_CAMERA_QUAKE_FRAME;
        cmrquakeframe.fprm[0] = st_arg.fprm[0];
        cmrquakeframe.iprm[0] = (short)st_arg.iprm[0];
        cmrquakeframe.iprm[1] = (short)st_arg.iprm[1];

        return 0;
    }

    // Queues a motion based camera quake
    public static int BTL_CAMERA_QUAKE_MOT_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        if (st_arg.sprm[1] == null) {
            return 1;
        }

        int sceneID = GetSceneID(st_arg.sprm[0], ctrl_seq);
        // Motion name
        string mot = st_arg.sprm[1];
        float frame = st_arg.fprm[1];

        CCharacter2 chara = scene.GetCharacter(sceneID);

        if (chara == null) {
            return 1;
        }

        // The named motion must exist on the character. The queued sequence stores fprm[1] as its
        // fprm[0] and fprm[0] as its fprm[1], so the two float arguments swap places.
        if (btl_ext_func.GetMotionKey(chara, mot) == null) {
            return 1;
        }

        BTL_PLAY_SEQ cmrquakemot;
        if ((cmrquakemot = btl_playseq.btlPlaySeq.GetSeq()) == null) {
            return 1;
        }

        cmrquakemot.Init();
        cmrquakemot.seq_id = BTL_PLAY_SEQ_ID.BTL_CAMERA_QUAKE_MOT;
        cmrquakemot.iprm[0] = (short)sceneID;
        cmrquakemot.str[0] = mot;
        cmrquakemot.fprm[0] = frame;
        cmrquakemot.fprm[1] = st_arg.fprm[0];
        cmrquakemot.iprm[1] = (short)st_arg.iprm[0];

        return 0;
    }

    // Cancel combo.
    public static int BTL_CANT_COMBO_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // This only sets cant_combo_flg for other sequence code to read.
        btl_playseq.btlPlaySeq.cant_combo_flg = true;

        return 0;
    }

    // Start loading the equipment skin files
    public static int BTL_LOAD_PC_SKIN_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        int sceneID;
        FileBytePtr ptr;
        string filename = string.Empty;

        // The read stack is cleared and background reading started before any skin file is queued.
        // BTL_WAIT_PC_SKIN_FUNC and BTL_BUILD_PC_SKIN_FUNC follow.
        dq_battle.btlMainInfo.stack_read.Clear();

        // 読み込み開始
        @file.StartReadBG();

        for (int i = 0; i < 4; ++i) {
            sceneID = i;

            // Skip if there is no skin change
            if (GetChangeSkinName(scene, sceneID, ref filename) == -1) {
                continue;
            }

            // Each file loads at the stack's current address. The stack then advances by (length
            // >> 4) + 1 units and aligns to 64, so the next file starts past it. For example, a
            // length of 100 allocates 7 units.
            ptr = (FileBytePtr)dq_battle.btlMainInfo.stack_read.GetAddress();
            int length;
            @file.LoadFileBG(filename, ref ptr, out length);
            dq_battle.btlMainInfo.stack_read.Alloc((length >> 4) + 1);
            dq_battle.btlMainInfo.stack_read.Align64();
        }

        return 0;
    }

    // Wait for the skin files to load
    public static int BTL_WAIT_PC_SKIN_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // Returns 2 while background reads are still pending.
        if (dq_main.dqReadBGSync()) {
            return 2;
        }
        return 0;
    }

    // Apply the loaded equipment skins
    public static int BTL_BUILD_PC_SKIN_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        BTL_CHARA_INFO cinfo;
        int sceneID;
        int result;
        string filename = string.Empty;
        for (int i = 0; i < 4; ++i) {
            sceneID = i;

            // result selects the skin kind: -1 skips the scene, 0 clears data bit 1, and any other
            // value sets that bit and turns on blur.
            if ((result = GetChangeSkinName(scene, sceneID, ref filename)) == -1) {
                continue;
            }

            CCharacter2 chara = scene.GetCharacter(sceneID);
            chara.DeleteImage(0);

            // Read pack
            BG_READ_INFO rchar = @file.GetReadBGFile(filename);
            if (rchar == null) {
                continue;
            }

            // The scene's dress stack is cleared and used for both model and motion data. The
            // shared sLoadInfo is reset and refilled for each character before LoadSkinFile reads
            // it.
            mgCStack dress_mot_stack = dq_mainchara.GetDressStack(sceneID);
            dress_mot_stack.Clear();

            btl_cmn.sLoadInfo.Init();
            btl_cmn.sLoadInfo.pack = rchar.GetFileBytePtr();
            btl_cmn.sLoadInfo.info = mloop._chara_build_cfgname;
            btl_cmn.sLoadInfo.model_stack = dress_mot_stack;
            btl_cmn.sLoadInfo.motion_stack = dress_mot_stack;
            btl_cmn.sLoadInfo.ol_flag = true;

            chara.LoadSkinFile(btl_cmn.sLoadInfo);

            // Once the skin has loaded, the delete-skin flag for that party slot is cleared.
            btl_pcinfo.btlPCInfo[sceneID].SetDelSkinFlag(false);

            cinfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(sceneID);
            if (cinfo != null) {
                if (result == 0) {
                    dq_battle.btlChrMan.SetCharaDataBit(sceneID, 1, false);
                } else {
                    dq_battle.btlChrMan.SetCharaDataBit(sceneID, 1, true);
                    scene.SetCharaBlur(sceneID, true, 1.0f, true);
                    cinfo.chr_blur = true;
                }
            }
        }

        return 0;
    }

    // Sets the coffin state of the party
    public static int BTL_CHECK_COFFIN_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        {
            BTL_CHARA_INFO cInfo;
            for (int i = 0; i < 4; ++i) {
                if ((cInfo = dq_battle.btlChrMan.GetCharaInfoPtrScene(i)) == null) {
                    continue;
                }

                // Each of the four party slots with an info entry gets its coffin state from its
                // current HP. Slots with no entry are skipped.
                btl_pcinfo.btlPCInfo[i].SetCoffinState(cInfo.GetHp());
            }
        }
        return 0;
    }

    // Set up hit SE
    public static int BTL_HIT_SE_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        if (st_arg.sprm[0] == null) {
            return 1;
        }

        // Strings other than ON and OFF leave hit_se_flg unchanged.
        if (st_arg.sprm[0] == "ON") {
            btl_playseq.btlPlaySeq.hit_se_flg = true;
        } else if (st_arg.sprm[0] == "OFF") {
            btl_playseq.btlPlaySeq.hit_se_flg = false;
        }

        return 0;
    }

    // Skip mahokanta
    public static int BPS_MAHOKANTA_OFF_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // This only sets mahokanta_off_flag.
        btl_playseq.btlPlaySeq.mahokanta_off_flag = true;

        return 0;
    }

    // Skip this cam command
    public static int BPS_COM_CAM_SKIP_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // This sets the flag on the main battle info, not on btlPlaySeq.
        dq_battle.btlMainInfo.camera_cmd_skip_flg = true;

        return 0;
    }

    // Message skip flag
    public static int BPS_MESS_SKIP_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        if (st_arg.sprm[0] == null) {
            return 1;
        }
        // ON sets the flag and OFF clears it. Any other string changes nothing and still returns
        // 0.
        if (st_arg.sprm[0] == "ON") {
            btl_playseq.btlPlaySeq.mess_skip_flag = true;
        }
        if (st_arg.sprm[0] == "OFF") {
            btl_playseq.btlPlaySeq.mess_skip_flag = false;
        }
        return 0;
    }

    // Impact cam manage
    public static int BPS_REQ_IMPACT_CMR_FUNC(dqCScene scene, BTL_PLAY_SEQ ctrl_seq, ST_ARG st_arg) {
        // The camera is given the main battle info's vis_com_obj, not the controlling sequence's.
        btl_script2.btlCamera2.ReqImpact(dq_battle.btlMainInfo.vis_com_obj);
        return 0;
    }
}
