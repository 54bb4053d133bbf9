/*
 * Script-callable handlers for the event interpreter, grouped here around NPC talk and collision
 * state, camera reference and control, screen effects, small medals, fusion-shop counters, auto
 * save, sound effect fades and field build requests. Every handler reads its arguments in order
 * with the ScriptFunc getters, advancing the stack cursor once per value, then writes any results
 * into the slots that follow with SetStack. Most return true right away. Waiting handlers such as
 * _ANY_TAP_WAIT and _AUTO_SAVE keep the ref retry value at 1 until their condition holds, then set
 * it to 0. Script misuse is reported by throwing ScriptAssertException, and most state is reached
 * through mData's event scene or through global managers.
 */
using System;
using UnityEngine;

public partial class ScriptExtFunctionCode
{
    // PARTY_TALK
    public bool _PARTY_TALK_FUNC(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The first argument picks the sub-operation. Only mode 0 pushes a value; mode 1 and any
        // other value consume nothing more and push nothing.
        int mode = ScriptFunc.GetStackInt(stack++);

        switch (mode)
        {
            case 0:
                // Mode 0 pushes the horse-data load state as returned by partytalk, unchanged.
                int rc = partytalk.IsLoadHorseData();
                ScriptFunc.SetStack(stack++, rc);
                break;
            case 1:
                break;
        }

        return true;
    }

    public bool _CAMERA_CTRL_MODE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Mode 0 reads a second argument and casts it to CAM_MODE to set the scene's camera
        // control mode. Mode 1 pushes the current mode back as an int. Other modes do nothing. The
        // event scene is cast to dqCScene, so any other scene type throws InvalidCastException.
        int mode = ScriptFunc.GetStackInt(stack++);

        switch (mode)
        {
            case 0:
                int inMode = ScriptFunc.GetStackInt(stack++);
                ((dqCScene)mData.mEventScene).SetCameraCtrlMode((CAM_MODE)inMode);
                break;

            case 1:
                int outMode = (int)((dqCScene)mData.mEventScene).GetCameraCtrlMode();
                ScriptFunc.SetStack(stack++, outMode);
                break;
        }

        return true;
    }

    public bool _LOAD_SCRIPT2(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Takes a script file name and a jump value, in that order. An empty name is rejected
        // before any file access is attempted.
        String fname = ScriptFunc.GetStackString(stack++);
        int jumpRet = ScriptFunc.GetStackInt(stack++);

        if (fname == String.Empty)
        {
            throw new ScriptAssertException("_LOAD_SCRIPT2: fname=" + fname);
        }

        // While the file is not ready, the handler returns without touching the event info. retry
        // is passed to ReadyFileRead by reference, so any change it makes reaches the interpreter.
        if (!ReadyFileRead(fname, ref retry))
        {
            return true;
        }

        // Name and jump target are recorded before the buffer is fetched, because GetLoadBGBuff
        // looks up the file through the stored name field.
        mData.mEvInfo.redoad_script_fname = fname;
        mData.mEvInfo.in_start_event = jumpRet;
        BytePtr scrBuff = GetLoadBGBuff(mData.mEvInfo.redoad_script_fname);
        // BytePtr is tested through its own boolean conversion; a failed fetch throws with the
        // file name in the message.
        if (!scrBuff)
        {
            throw new ScriptAssertException("_LOAD_SCRIPT2: GetLoadBGBuff() fail name=" + fname);
        }

        mData.mEvInfo.redoad_script_buff = scrBuff.bytes;
        // The return code is written last, after name, jump target and buffer bytes are all in
        // place.
        mData.mEvInfo.ret = 24;

        return true;
    }

    public bool _CHANGE_TREE_DIST(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // With zero or one argument, the fixed distances 700, 1200 and 11000 are restored and
        // forced LOD is set to -1. With more than one argument, three floats are read and forced
        // LOD is set to 0.
        if (argc <= 1)
        {
            dq_mapeffect.ChangeTreeLoadDist(700.0f, 1200.0f, 11000.0f);
            App.unityMain.mapManager.SetTreeForceLOD(-1);
        }
        else
        {
            float near = ScriptFunc.GetStackFloat(stack++);
            float far = ScriptFunc.GetStackFloat(stack++);
            float fins = ScriptFunc.GetStackFloat(stack++);
            dq_mapeffect.ChangeTreeLoadDist(near, far, fins);
            App.unityMain.mapManager.SetTreeForceLOD(0);
        }
        return true;
    }

    public bool _VCMD_OPERATION(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Reads five ints: an opcode and four message keys. The keys locate a message code whose
        // string holds the motion or texture-animation name behind a fixed-length prefix.
        int opcode = ScriptFunc.GetStackInt(stack++);
        int unq = ScriptFunc.GetStackInt(stack++);
        int chap = ScriptFunc.GetStackInt(stack++);
        int time = ScriptFunc.GetStackInt(stack++);
        int cont = ScriptFunc.GetStackInt(stack++);
        int scrWkIdx;

        var mcode = App.mainEvent.mScriptData.mTalkMesIdMan.pGetMessageCode(unq, chap, time, cont);
        if (mcode == null)
        {
            throw new ScriptAssertException("_VCMD_OPERATION: pGetMessageCode() uni:chap:time:cont=" + unq + " : " + chap + " : " + time + " : " + cont);
        }

        // The object work index is read only after the message lookup succeeds, so a failed lookup
        // throws before this argument is consumed.
        scrWkIdx = ScriptFunc.GetStackInt(stack++);
        CSceneObjSeq objseq = GetObjSeq(scrWkIdx);
        if (objseq == null)
        {
            throw new ScriptAssertException("_VCMD_OPERATION: CSceneObjSeq is NULL");
        }

        switch (opcode)
        {
            case (int)VILL_COMM.PTYPE.MOT_R_START:
                // Each opcode strips a different prefix length (11, 12, 13 or 14 characters)
                // before passing the rest of the string on. For a 20-character string under
                // MOT_R_START, characters 11 to 19 become the motion name. A string shorter than
                // the offset makes Substring throw ArgumentOutOfRangeException. Opcodes not listed
                // do nothing.
                objseq.SetMotion(mcode.str.Substring(11), MTN.PLAY);
                break;

            case (int)VILL_COMM.PTYPE.CHG_MOT_N:
                objseq.NextMotion(mcode.str.Substring(12), MTN.PLAY);
                break;

            case (int)VILL_COMM.PTYPE.UVSET_R:
                objseq.TexAnime(mcode.str.Substring(13), 1);
                break;

            case (int)VILL_COMM.PTYPE.UVSET:
                objseq.TexAnime(mcode.str.Substring(14), 0);
                break;
        }

        return true;
    }

    public bool _SET_TALK_MODE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // This handler and the ones below it up to _TEST throw ScriptAssertException on every
        // call, so any script that reaches them stops there.
        throw new ScriptAssertException("_SET_TALK_MODE: not availe ps2 file");
    }

    public bool _SET_DOOR_MODE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_SET_DOOR_MODE: not availe ps2 file");
    }

    public bool _SET_MENU_MODE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_SET_MENU_MODE: not availe ps2 file");
    }

    public bool _BGM_PALY_CANCEL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        ((dqCScene)mData.mEventScene).BgmPlayCancel();
        // BgmPlayCancel has already run when the exception is thrown, and the same holds for
        // BgmPlayEnable below.
        throw new ScriptAssertException("_BGM_PALY_CANCEL: use realy?");
    }

    public bool _BGM_PALY_ENABLE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        ((dqCScene)mData.mEventScene).BgmPlayEnable();
        throw new ScriptAssertException("_BGM_PALY_ENABLE: use realy?");
    }

    public bool _MT_TEST(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_MT_TEST: use realy?");
    }

    public bool _TEST(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_TEST: use realy?");
    }

    public bool _GET_DELTA_FRAME(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Pushes the frame delta reported by GameDeltaFrame as a single int.
        int deltaFrame = GameDeltaFrame.GetDeltaFrame();
        ScriptFunc.SetStack(stack++, deltaFrame);
        return true;
    }

    public bool _CHECK_EOH_SYNC_OBJ(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Accepts only 3 or 4 arguments. The first is skipped, the second names the map part by
        // number or by string, and the optional fourth names a piece within that part.
        if (argc < 3 || argc > 4) throw new ScriptAssertException("_CHECK_EOH_SYNC_OBJ:Invalid argc=" + argc);

        const int MAP_MAX = 28;
        // Up to 28 active maps are collected. GetActiveMap returns how many slots it filled, and
        // zero or fewer is treated as a failure.
        CMap[] maps = new CMap[MAP_MAX];

        int active_num = ((dqCScene)mData.mEventScene).GetActiveMap(maps, MAP_MAX);
        if (active_num <= 0) throw new ScriptAssertException("_CHECK_EOH_SYNC_OBJ: GetActiveMap() fail");

        int i;
        String parts_name = String.Empty;
        String piece_name = String.Empty;

        // parts
        CMapParts mapparts_ptr = null;

        stack++;        //ゴミ

        // The type of the part argument decides whether the lookup is by number or by name. Both
        // loops stop at the first active map that has the part, so earlier maps take precedence.
        // Any other argument type leaves the part unset and the argument unconsumed.
        SCRIPT_DATA_TYPE type = stack.GetStackType();
        switch (type)
        {
            case SCRIPT_DATA_TYPE.TYPE_INT:
                int parts_no = ScriptFunc.GetStackInt(stack++);
                for (i = 0; i < active_num; ++i)
                {
                    mapparts_ptr = maps[i].GetPlaceParts(parts_no);
                    if (mapparts_ptr)
                    {
                        break;
                    }
                }
                if (mapparts_ptr == null)
                {
                    //戻り値で返すからアラートだしても意味ない
                    Debug.Log("_CHECK_EOH_SYNC_OBJ() Fail parts_no= " + parts_no);
                }
                break;

            case SCRIPT_DATA_TYPE.TYPE_STR:
                parts_name = ScriptFunc.GetStackString(stack++);
                for (i = 0; i < active_num; ++i)
                {
                    mapparts_ptr = maps[i].GetPlaceParts(parts_name);
                    if (mapparts_ptr)
                    {
                        break;
                    }
                }
                if (mapparts_ptr == null)
                {
                    //戻り値で返すからアラートだしても意味ない
                    Debug.Log("_CHECK_EOH_SYNC_OBJ() Fail parts_name= " + parts_name);
                }
                break;
        }

        // When the part is missing and a piece argument was passed, the piece slot is skipped so
        // that false lands in the same result slot a successful call would use. For example, with
        // argc 4 the result always goes after the piece name.
        if (mapparts_ptr == null)
        {
            // 戻り値でfalseを返す
            if (argc == 4) stack++;        //ピース名用パラメータを処理する
            ScriptFunc.SetStack(stack++, false);
            return true;
        }


        bool result = false;

        switch (argc)
        {
            // With three arguments, finding the part is enough for a true result.
            case 3:     // partsだけのチェック
                result = true;
                break;

            case 4:     // partsとpieceをチェック
                piece_name = ScriptFunc.GetStackString(stack++);
                // With four arguments, the result is true only if the found part also contains a
                // piece with the given name.
                CMapPiece mapPiece = mapparts_ptr.SearchPiece(piece_name);
                if (mapPiece)
                {
                    result = true;
                }
                break;
        }


        ScriptFunc.SetStack(stack++, result);
        return true;
    }

    public bool _SHOW_EVENT_NAME(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Accepts its arguments, ignores them and pushes nothing.
        return true;
    }

    public bool _SET_CAMERA_REF_GROUND(ScriptStack stack, int argc, ref int retry, object obj)
    {
        CCameraControl cam = mData.mEventScene.GetActiveCamera();
        if (cam == null) throw new ScriptAssertException("_SET_CAMERA_REF_GROUND: GetActiveCamera() fail");

        Vector3 vec;
        vec.x = ScriptFunc.GetStackFloat(stack++);
        vec.y = ScriptFunc.GetStackFloat(stack++);
        vec.z = ScriptFunc.GetStackFloat(stack++);
        // The stored reference point is raised 30 units above the given ground point.
        // _GET_CAMERA_REF_GROUND subtracts the same 30, so setting (10, 0, 5) stores (10, 30, 5)
        // and a later get returns (10, 0, 5).
        vec.y += 30.0F;
        cam.SetRef(vec);
        return true;
    }

    public bool _GET_CAMERA_REF_GROUND(ScriptStack stack, int argc, ref int retry, object obj)
    {
        CCameraControl cam = mData.mEventScene.GetActiveCamera();
        // The camera is fetched before the argument count is checked. The three reference
        // coordinates are written into the first three slots, so the script must supply at least
        // three.
        if (argc < 3) throw new ScriptAssertException("_GET_CAMERA_REF_GROUND:Invalid arg num[" + argc + "]");
        if (cam == null) throw new ScriptAssertException("_GET_CAMERA_REF_GROUND: Empty camera");

        Vector3 vec = cam.GetRef();
        vec.y -= 30.0F;

        ScriptFunc.SetStack(stack++, vec.x);
        ScriptFunc.SetStack(stack++, vec.y);
        ScriptFunc.SetStack(stack++, vec.z);
        return true;
    }

    public bool _CAMERA_SETUSERSTOP(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Only the MAIN camera is affected, whatever camera is active. _RESET_CAMERA_OFFSET_OFS
        // clears the same flag again with SetUserStop(false).
        CCameraControl cam = ((dqCScene)mData.mEventScene).GetCamera(CameraID.MAIN);
        if (cam == null) throw new ScriptAssertException("_CAMERA_SETUSERSTOP: GetCamera(CameraID.MAIN) fail");

        cam.SetUserStop(true);
        return true;
    }

    public bool _GET_TOUCH_PAD_STAT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // With auto key input debugging on, this always reports 1. Otherwise it reports the main
        // event's actExit value.
        if (DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SUB)
        {
            ScriptFunc.SetStack(stack++, 1);
        }
        else
        {
            ScriptFunc.SetStack(stack++, App.mainEvent.actExit);
        }
        return true;
    }


    public bool _TALK_ENABLE_NPC(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Takes a character id, a talk-enable flag and, when argc is 3, a third slot that receives
        // 1 on success and 0 otherwise.
        int chara_id = ScriptFunc.GetStackInt(stack++);
        int flag = ScriptFunc.GetStackInt(stack++);
        int result = 0;

        CCharacter2 npc = mData.mEventScene.GetCharacter(chara_id);
        if (npc != null)
        {
            // For a character that is already loaded, the flag goes to the character and is
            // mirrored unchanged into its villager info, if any.
            npc.SetNpcTalkEnable(flag);
            CVillage_load_stateinfo info = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoCharaID(chara_id);
            if (info != null) info.talk_enable = flag;
            result = 1;
        }
        else
        {
            CVillage_load_stateinfo info = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoCharaID(chara_id);
            if (info == null)
            {
                Debug.Log("_TALK_ENABLE_NPC fail chr_id=" + chara_id + " :flg=" + flag);
            }
            else
            {
                if (info.build_state) throw new ScriptAssertException("_TALK_ENABLE_NPC: No case"); //ビルドされてたらここにはこないはず

                // For a villager that is not loaded, the flag is stored offset by 4, so flag 1 is
                // kept as 5. A villager marked as built should always have a loaded character,
                // which is why reaching this branch with build_state set throws.
                info.talk_enable = 4 + flag;
                result = 1;
            }
        }
        // The result is pushed only when the script passed a third argument, so two-argument calls
        // leave the stack untouched.
        if (argc == 3) ScriptFunc.SetStack(stack++, result);
        return true;
    }

    public bool _GET_MES_SELECT_IDX(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // With auto key input debugging on, the configured debug button is returned instead of the
        // message window's last selected button.
        if (DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SUB)
        {
            ScriptFunc.SetStack(stack++, DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SELECT_BUTTON);
        }
        else
        {
            ScriptFunc.SetStack(stack++, MessageWindowControl.LastSelectButton);
        }
        // オート入力デバッグ
        return true;
    }

    public bool _GET_VILLTALK_STAT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chara_id = ScriptFunc.GetStackInt(stack++);
        CVillage_load_stateinfo info = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoCharaID(chara_id);
        // All eight outputs start at -1 and are always pushed in the order v_unq, prog, chpt,
        // time, kind, snum, s_id, mv_f. If there is no villager info or no talk status, the script
        // receives eight -1 values.
        int[] arg = new int[8];
        for (int i = 0; i < 8; i++) arg[i] = -1;

        if ((info != null) && (info.VillTalkStat != null))
        {
            arg[0] = info.VillTalkStat.v_unq;
            arg[1] = info.VillTalkStat.prog;
            arg[2] = info.VillTalkStat.chpt;
            arg[3] = info.VillTalkStat.time;
            arg[4] = info.VillTalkStat.kind;
            arg[5] = info.VillTalkStat.snum;
            arg[6] = info.VillTalkStat.s_id;
            arg[7] = info.VillTalkStat.mv_f;
        }
        else
        {
            Debug.Log("No VILLTALK_STAT data chr_id=" + chara_id);
        }

        for (int i = 0; i < 8; i++) ScriptFunc.SetStack(stack++, arg[i]);
        return true;
    }

    public bool _MSG_LOCK(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The argument is inverted: passing true locks the message window by disabling input, and
        // passing false enables input again.
        bool flag = !ScriptFunc.GetStackBool(stack++);
        MessageWindowControl.SetEnableInput(flag);
        return true;
    }

    public bool _IS_FADE_END(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Pushes the result of the scene's FadeCheck.
        bool flag = ((dqCScene)mData.mEventScene).FadeCheck();
        ScriptFunc.SetStack(stack++, flag);
        return true;
    }

    public bool _RYUJINO_PRIZE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The argument is an event message index; the Ryujinou select window opens on that
        // message, and a missing message throws.
        CMessage message = mData.GetEventMessage(ScriptFunc.GetStackInt(stack++));
        if (message == null) throw new ScriptAssertException("_RYUJINO_PRIZE:No Message");
        message.OpenRyujinouSelectWindow();
        return true;
    }

    public bool _NPCCOL_SET(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // 現在実働      
        Vector3 pos;
        Vector3 size;

        int result = 0;
        // Takes a unique villager id, a position and a size, seven values in all. A negative
        // size.x turns the call into a removal request.
        int unq = ScriptFunc.GetStackInt(stack++);
        pos.x = ScriptFunc.GetStackFloat(stack++);
        pos.y = ScriptFunc.GetStackFloat(stack++);
        pos.z = ScriptFunc.GetStackFloat(stack++);
        size.x = ScriptFunc.GetStackFloat(stack++);
        size.y = ScriptFunc.GetStackFloat(stack++);
        size.z = ScriptFunc.GetStackFloat(stack++);

        if (size.x < 0.0f) result = 1;

        // エラー処理
        CVillage_load_stateinfo vinfo = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoUniqueID(unq);
        // An unknown villager id is logged and ignored. Nothing is pushed, and no collision state
        // changes.
        if (vinfo == null)
        {
            Debug.Log("_NPCCOL_SET: canot find unq_id=" + unq);
            return true;
        }

        CCharacter2 npc = ((dqCScene)mData.mEventScene).GetCharacter(vinfo.GetCharaID());
        CCharacter character = npc;

        // 解除
        if (result == 1)
        {
            // Removal: the physical collision is removed only for a built villager, but both
            // enable fields are reset to 0 in every case.
            if (vinfo.build_state) character.unityCharacter.RemoveCollision();
            vinfo.colj_enable = 0;
            vinfo.colj_flagenable = 0;
            return true;
        }

        // 設定
        if ((unq >= 0) && (unq <= 3) || vinfo.build_state)
        {
            // && binds tighter than ||, so this branch runs for ids 0 to 3 or for any built
            // villager. There the collision is applied to the live character at once and marked 2.
            // Otherwise pos and size are stored and marked 1, to be applied later. For example, id
            // 2 that is not built still takes this branch.
            character.unityCharacter.SetCollision(pos, size);
            character.unityCharacter.EnableCollision(true);
            vinfo.colj_enable = 2;
            vinfo.colj_flagenable = 2;
        }
        else
        {   // 衝突判定は、後でSceneNpcLoaderが解除する
            vinfo.colpos = pos;
            vinfo.colsiz = size;
            vinfo.colj_enable = 1;
            vinfo.colj_flagenable = 1;
        }
        return true;
    }

    public bool _NPCCOL_ENABLE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int unq = ScriptFunc.GetStackInt(stack++);
        int disp_j = ScriptFunc.GetStackInt(stack++);

        CVillage_load_stateinfo vinfo = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoUniqueID(unq);
        if (vinfo == null)
        {
            Debug.Log("_NPCCOL_ENABLE: canot find unq_id=" + unq);
            return true;
        }

        CCharacter2 npc = ((dqCScene)mData.mEventScene).GetCharacter(vinfo.GetCharaID());
        CCharacter character = npc;

        // For a built villager, collision is switched on the character and the flag is recorded as
        // 2 or 0. For one not yet built, only the flag changes, to 1 or -1, for later loading to
        // act on.
        bool on = disp_j != 0;
        if (vinfo.build_state)
        {
            character.unityCharacter.EnableCollision(on);
            vinfo.colj_flagenable = on ? 2 : 0;
        }
        else
        {
            vinfo.colj_flagenable = on ? 1 : -1;
        }

        return true;
    }

    public bool _IS_READY_NPC(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chara_id = ScriptFunc.GetStackInt(stack++);
        // The character is looked up through mData instead of the event scene. A missing character
        // and one not yet ready both push false.
        CCharacter2 target_npc = mData.GetCharacter(chara_id);
        if (target_npc == null)
        {
            Debug.Log("_NPCCOL_ENABLE: canot find chr_id=" + chara_id);
            ScriptFunc.SetStack(stack++, false);
        }
        else
        {
            if (target_npc.unityCharacter.IsReady())
            {
                ScriptFunc.SetStack(stack++, true);
            }
            else
            {
                ScriptFunc.SetStack(stack++, false);
            }
        }
        return true;
    }


    public bool _VTALK_PAD_ALPHA_SW(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int sw = ScriptFunc.GetStackInt(stack++);
        // Any nonzero argument blocks talk cancel on the GUI pad; zero unblocks it.
        FieldGUIManager.GUIPad.SetTalkCancelBlock(sw != 0);
        return true;
    }

    public bool _IS_EXIST_EOH_CHAR(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chara_id = ScriptFunc.GetStackInt(stack++);
        // Pushes 0 when no character exists for the id, 2 when it exists and is active in the
        // scene, and 1 when it exists but is inactive.
        CCharacter2 npc = ((dqCScene)mData.mEventScene).GetCharacter(chara_id);
        if (npc == null)
        {
            ScriptFunc.SetStack(stack++, 0);
        }
        else if (mData.mEventScene.IsActive(SCNID.CHARA, chara_id))
        {
            ScriptFunc.SetStack(stack++, 2);
        }
        else
        {
            ScriptFunc.SetStack(stack++, 1);
        }
        return true;
    }

    public bool _AUTO_SAVE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // With two or more arguments, a save starts with the given selection and only-save flag,
        // and retry is cleared so the script continues at once.
        if (argc > 1)
        {
            int select = ScriptFunc.GetStackInt(stack++);
            bool onlySave = ScriptFunc.GetStackBool(stack++);
            SaveCommonProcess.StartSave(eSaveCommonProcess.AutoSlot,
                eAutoSaveType.None,
                select, onlySave, false, -1);
            retry = 0;
        }
        else
        {
            // With one or no arguments, a single int is still read. A positive value with argc 1
            // starts a save to that slot option and leaves retry untouched.
            int formOption = ScriptFunc.GetStackInt(stack++);

            // スロット指定セーブ
            if (argc == 1 && formOption > 0)
            {
                SaveCommonProcess.StartSave(eSaveCommonProcess.AutoSlot,
                    eAutoSaveType.None,
                    -1, false, false, formOption);
            }
            else
            {
                // Any other call polls the running save. retry stays 1 while UpdateSave returns
                // true; once it returns false, EndSave runs and retry drops to 0, so the script
                // waits until the save finishes.
                retry = 1;
                if (!SaveCommonProcess.UpdateSave())
                {
                    SaveCommonProcess.EndSave();
                    retry = 0;
                }
            }
        }
        return true;
    }

    public bool _EXIT_MOVE_END(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Clears retry unconditionally, so the calling script statement finishes on this call.
        retry = 0;

        return true;
    }

    public bool _SET_PRIORITY_BLOCK(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The array has one entry per argument, and int and string arguments may be mixed. An int
        // is turned into a map name through dq_mapinfo, and a string is used as it is. For
        // example, (3, "xyz") becomes [GetMapName(3), "xyz"].
        String[] names = new String[argc];

        for (int idx = 0; idx < argc; ++idx)
        {
            if (stack.GetStackType() == SCRIPT_DATA_TYPE.TYPE_INT)
            {
                int map_no = ScriptFunc.GetStackInt(stack++);
                names[idx] = dq_mapinfo.GetMapName(map_no);
            }
            else
            {
                names[idx] = ScriptFunc.GetStackString(stack++);
            }
        }

        dq_fieldmap.SetPrioBlock(names);

        return true;
    }

    public bool _GET_FOOT_POLY(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // 足元検索
        Vector3 pos = Vector3.zero;
        pos.x = ScriptFunc.GetStackFloat(stack++);
        pos.y = ScriptFunc.GetStackFloat(stack++);
        pos.z = ScriptFunc.GetStackFloat(stack++);
        // The foot-polygon search starts 10 units above the given point, so ground at exactly that
        // height can still be hit.
        pos.y = pos.y + 10.0f;

        CCPoly poly;
        Vector3 crossPos;
        if (move.UnityGetFootPolyMoveSphere(COL_SELECT.CHARA, (UNITY_COL_FLAG.Map), pos, 20.0f,
                                            4.0f, out poly, out crossPos, COLATR_CHARA_PASS.CTRLCHR, false))
        {
            // On a hit, the polygon becomes the controlled character's foot polygon in its move
            // info. On a miss, the move info is left as it was. Nothing is pushed either way.
            MoveCheckInfo info = dq_main.GetCtrlMoveInfo();
            info.fpoly = poly;
        }

        return true;
    }

    public bool _IS_EXIST_VILL_CHAR(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chara_id = ScriptFunc.GetStackInt(stack++);
        CVillage_load_stateinfo vinfo = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoCharaID(chara_id);
        // Pushes whether villager info exists for the id, through CVillage_load_stateinfo's
        // boolean conversion. It does not test whether the character is loaded, which
        // _IS_EXIST_EOH_CHAR does.
        if (!vinfo)
        {
            ScriptFunc.SetStack(stack++, false);
        }
        else
        {
            ScriptFunc.SetStack(stack++, true);
        }
        return true;
    }

    public bool _DOUBLE_MESWINDOW(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Same message-index lookup as _RYUJINO_PRIZE, but opens a second message window instead.
        CMessage message = mData.GetEventMessage(ScriptFunc.GetStackInt(stack++));
        if (message == null) throw new ScriptAssertException("_DOUBLE_MESWINDOW:No Message");
        message.OpenAnotherMessage();
        return true;
    }

    public bool _GET_WIN_STAT3(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int result = 1;
        // Pushes 1 while a Select3over UI state-flow instance exists, and 0 otherwise.
        if (StateFlowBaseTemplate<iSelect3overUI, eSelect3overUIStatus>.Get() == null)
        {
            result = 0;
        }
        ScriptFunc.SetStack(stack++, result);
        return true;
    }

    public bool _READY_ANYWHERE_TAP(ScriptStack stack, int argc, ref int retry, object obj)
    {
        FieldGUIManager.GUIPad.SetAnywhareInputMode(ScriptFunc.GetStackBool(stack++));
        return true;
    }

    public bool _SMALL_MEDAL_ADD(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The medal add and get handlers work on the save data's medal counter. The HOLD handlers
        // below work on the small medal item in the user's inventory, which is a separate store.
        dq_main.SaveData.AddSmallMedal(ScriptFunc.GetStackInt(stack++));
        return true;
    }

    public bool _SMALL_MEDAL_GET(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int value = dq_main.SaveData.GetSmallMedal();
        ScriptFunc.SetStack(stack++, value);
        return true;
    }

    public bool _SMALL_MEDAL_HOLD_GET(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // IsHaveItem returns an int, which is pushed as it is.
        int value = dq_main.SaveData.UserData.IsHaveItem((int)ID_ITEM.ID_ITEM_SMALL_MEDAL);
        ScriptFunc.SetStack(stack++, value);
        return true;
    }

    public bool _SMALL_MEDAL_HOLD_SUB(ScriptStack stack, int argc, ref int retry, object obj)
    {
        dq_main.SaveData.UserData.DeleteItem((int)ID_ITEM.ID_ITEM_SMALL_MEDAL, ScriptFunc.GetStackInt(stack++));
        return true;
    }

    public bool _SET_SEPIA_TONE_EFFECT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The sepia effect is enabled and registered at default priority. _RESET_SEPIA_TONE_EFFECT
        // disables it and removes it from the same manager.
        App.cameraManager.sepiaTone.Enable(true);
        ImageEffectManager.GetInstance().AddEffect(App.cameraManager.sepiaTone, eIMAGE_EFF_PRI.PRI_DEFAULT);
        return true;
    }

    public bool _RESET_SEPIA_TONE_EFFECT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        App.cameraManager.sepiaTone.Enable(false);
        ImageEffectManager.GetInstance().RemoveEffect(App.cameraManager.sepiaTone);
        return true;
    }

    public bool _CFUSION_ITEM_SELL_CTRL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Modes 0 and 1 consume a second argument and push nothing. Modes 100 and 101 consume
        // nothing more and push the progress or exchange count. Any other mode throws.
        int mode = ScriptFunc.GetStackInt(stack++);
        switch (mode)
        {
            // 次の売切りアイテムを確定させる
            case 0:
                int nextIdx = ScriptFunc.GetStackInt(stack++);
                dq_main.SaveData.FusionShopData.AddProgress(nextIdx);
                break;

            // 交換回数を増やす（回復アイテムの価格計算で使用）
            case 1:
                int add = ScriptFunc.GetStackInt(stack++);
                dq_main.SaveData.FusionShopData.AddExchangeNum(add);
                break;

            case 100:
                int progress = dq_main.SaveData.FusionShopData.GetProgress();
                ScriptFunc.SetStack(stack++, progress);
                break;

            case 101:
                int exnum = dq_main.SaveData.FusionShopData.GetExchangeNum();
                ScriptFunc.SetStack(stack++, exnum);
                break;

            default:
                throw new ScriptAssertException("_CFUSION_ITEM_SELL_CTRL: Wrong Usage mode=" + mode);
        }

        return true;
    }

    public bool _SET_EVENT_EFFECT_CAMERA(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Toggles only the EFFECT Unity camera; the reset handler below turns the same camera off.
        App.cameraManager.UnityCameraEnable(CameraID.EFFECT, true);
        return true;
    }

    public bool _RESET_EVENT_EFFECT_CAMERA(ScriptStack stack, int argc, ref int retry, object obj)
    {
        App.cameraManager.UnityCameraEnable(CameraID.EFFECT, false);
        return true;
    }

    public bool _CHANGE_OBJ_LAYER(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int no = ScriptFunc.GetStackInt(stack++);
        int layer = ScriptFunc.GetStackInt(stack++);
        // Negative layers are clamped to 0, so -3 becomes 0. Larger values are passed on
        // unchanged.
        if (layer < 0) layer = 0;

        mData.mEventScene.SetLayer(SCNID.CHARA, no, layer);
        return true;
    }

    public bool _MOVIE_VIEWER_MODE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Accepts its arguments, ignores them and pushes nothing.
        return true;
    }

    public bool _SET_FOG_DENSITY(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Sets the global fog density directly from the float argument, with no range check.
        mglib.fog_density = ScriptFunc.GetStackFloat(stack++);
        return true;
    }

    public bool _RESET_CAMERA_OFFSET_OFS(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Works on the main scene's MAIN camera and pushes true only when a nonzero offset was
        // being reset. A missing scene, a missing camera or a zero offset pushes false and leaves
        // the camera untouched.
        dqCScene scene = mloop.GetMainScene();
        if (scene != null)
        {
            CCameraControl cam = scene.GetCamera(CameraID.MAIN);
            if (cam != null)
            {
                Vector3 ofs = cam.GetOffsetOfs();
                if (ofs != Vector3.zero)
                {
                    Vector3 refPosition = cam.GetNextRef();
                    // The current offset is taken out of the next reference point, the offset is
                    // stepped, and the new offset is added back, so the base point stays fixed and
                    // only the offset part changes. For example, with next ref (0,0,0) and offset
                    // (0,5,0) the base is (0,-5,0); if the step leaves an offset of (0,3,0), the
                    // new ref is (0,-2,0).
                    refPosition -= ofs;
                    // User stop is released before stepping, and a single camera step is applied
                    // so the change shows at once.
                    cam.SetUserStop(false);
                    cam.StepOffsetOfs(2.25f, 0.75f);
                    refPosition += cam.GetOffsetOfs();
                    cam.SetNextRef(refPosition);
                    cam.Step(1.0f);
                    ScriptFunc.SetStack(stack++, true);
                    return true;
                }
            }
        }
        ScriptFunc.SetStack(stack++, false);
        return true;
    }

    public bool _ANY_TAP_WAIT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Polls every call: retry stays 1 until a tap anywhere is detected, then drops to 0.
        if (GameInputManager.Get().IsAnywhereClick())
        {
            retry = 0;
        }
        else
        {
            retry = 1;
        }
        return true;
    }

    public bool _GOTO_TITLE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Only the first call, with retry 0, requests the main loop exit. It then sets retry to 1,
        // and later calls change nothing.
        if (retry == 0)
        {
            dq_main.ExitDQMainLoop = true;
            retry = 1;
        }
        return true;
    }

    public bool _PAD_MOVE_CLEAR(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Resets the GUI pad's event state through PadEventInit.
        FieldGUIManager.GUIPad.PadEventInit();
        return true;
    }

    public bool _BLACKGROUND_ON(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Shows the background UI with the named texture, then overrides it with solid black.
        BackGroundUI.DispStart(true, "NGUI/Texture/BackGround/outside_screen");
        BackGroundUI.Instance.SetSolidColor(Color.black);

        return true;
    }

    public bool _BLACKGROUND_OFF(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Turning the background off also re-enables the MAIN camera and restores any GUI hidden
        // under HideAll.
        App.cameraManager.UnityCameraEnable(CameraID.MAIN, true);
        FieldGUIManager.Get().RestoreRequest(FieldGUIManager.HideRequestPatturn.HideAll);
        BackGroundUI.DispEnd();
        return true;
    }

    public bool _SET_ALLDRAWOFF(ScriptStack stack, int argc, ref int retry, object obj)
    {
        bool mode = ScriptFunc.GetStackBool(stack++);
        // Sets or clears bit 4 of the main draw info from the boolean argument.
        dq_main.GetMainDrawInfo().SetBit(4, mode);
        return true;
    }

    public bool _EOH_RESET_CHARA(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int index = ScriptFunc.GetStackInt(stack++);
        int arg = ScriptFunc.GetStackInt(stack++);

        // The handle slot is always cleared first. It is then bound to the character only if one
        // exists for the id, so an unknown id leaves the slot empty.
        mData.mObjHandle.eoh[index].Init();
        CCharacter2 npc = ((dqCScene)mData.mEventScene).GetCharacter(arg);
        if (npc == null) return true;

        mData.mObjHandle.Set(index, arg, npc);
        return true;
    }

    public bool _DEBUG_STOP_WATCH_START(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Both stopwatch handlers do nothing; the stop handler consumes one string argument and
        // ignores it.
        return true;
    }
    public bool _DEBUG_STOP_WATCH_STOP(ScriptStack stack, int argc, ref int retry, object obj)
    {
        string eventName = ScriptFunc.GetStackString(stack++);

        return true;
    }

    public bool _IS_CHARA_ACTIVE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int unq_id = ScriptFunc.GetStackInt(stack++);

        // Pushes false for an unknown id, and otherwise the active state of the character's Unity
        // object.
        CCharacter2 eoh = ((dqCScene)mData.mEventScene).GetCharacter(unq_id);

        if (eoh == null)
        {
            ScriptFunc.SetStack(stack++, false);
        }
        else
        {
            ScriptFunc.SetStack(stack++, eoh.unityCharacter.IsActive());
        }

        return true;
    }

    public bool _SET_FIELD_BUILD_INFO_BG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        FIELD_ORDERBUILD_INFO fInfo = new FIELD_ORDERBUILD_INFO();
        // The first argument is the count of fixed map blocks. The remaining argc - 1 arguments
        // are strings for block names and may end with an int world id.
        fInfo.numFixLoadMapBlock = ScriptFunc.GetStackInt(stack++);

        for (int index = 0; index < argc - 1; index++)
        {
            switch (stack.GetStackType())
            {
                case SCRIPT_DATA_TYPE.TYPE_STR:
                    String name = ScriptFunc.GetStackString(stack++);
                    fInfo.name[index] = name;
                    // After each name, the next slot is set to an empty string to end the list,
                    // but only while index is below 15. For example, names "a" and "b" leave
                    // name[2] empty.
                    if (index < 15)
                    {
                        fInfo.name[index + 1] = String.Empty;       //stopword
                    }
                    break;
                case SCRIPT_DATA_TYPE.TYPE_INT:
                    fInfo.order_world_id = (FIELD_AREA)ScriptFunc.GetStackInt(stack++);
                    // An int argument sets the world id and forces index to argc, which ends the
                    // loop, so any arguments after it are never read. For example, (2, "a", "b",
                    // 5) stores two names and world id 5.
                    index = argc;
                    break;
            }
        }

        dq_fieldmap.SetFieldBuildExtInfo(fInfo);

        return true;
    }

    public bool _WAIT_FIELD_BUILD_INFO_BG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Pushes whether the build requested by _SET_FIELD_BUILD_INFO_BG is still loading.
        ScriptFunc.SetStack(stack++, dq_fieldmap.IsFieldBuildExtInfoLoading());

        return true;
    }

    public bool _START_FADE_OUT_SE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int seType = ScriptFunc.GetStackInt(stack++);
        int seID = ScriptFunc.GetStackInt(stack++);
        float v = ScriptFunc.GetStackFloat(stack++);

        // Takes a sound type, which is cast to SND_ID, a sound effect id and a float that is
        // passed on to the fade-out call.
        snd_mngr.SeFadeOutSeID((SND_ID)seType, seID, v);

        return true;
    }

    public bool _IS_FADE_OUT_SE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int seType = ScriptFunc.GetStackInt(stack++);
        int seID = ScriptFunc.GetStackInt(stack++);

        // The result goes into the slot right after the two arguments. The cursor is not advanced
        // afterward because nothing else is written.
        ScriptFunc.SetStack(stack, snd_mngr.IsSeFadeOutSeID((SND_ID)seType, seID));

        return true;
    }

    public bool _CONTROL_DYMMY_ANIME(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int flag = ScriptFunc.GetStackInt(stack++);
        // The int is cast straight to VirtualPadCenterButton.AnimeState without a range check.
        FieldGUIManager.GUIPad.SetCenterButtonAnime((VirtualPadCenterButton.AnimeState)flag);

        return true;
    }

    public bool _RESET_TALK_LIGHT_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Only a positive last-talk NPC id triggers a lighting refresh. That NPC's map lighting is
        // set again from the light number on its foot polygon, so zero or negative ids do nothing.
        if (0 < dq_main.LastTalkNPCID)
        {
            dqCScene scene = dq_main.GetActiveScene();
            CCPoly poly = scene.VillagerMan.GetFootPolyNPC(dq_main.LastTalkNPCID);
            scene.SetMapCharaLighting(dq_main.LastTalkNPCID, dq_move.GetAttrLightNo(poly), true);
        }
        return true;
    }

    public bool _SND_SE_DELAY(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int type = ScriptFunc.GetStackInt(stack++);
        int id = ScriptFunc.GetStackInt(stack++);
        int wait = ScriptFunc.GetStackInt(stack++);

        // Passes type, id and wait to the sound manager; wait goes on as an int.
        snd_mngr.SeWaitSeID((SND_ID)type, id, wait);

        return true;
    }

}
