/*
 * Script-callable handlers that an event script interpreter invokes by name. Each one takes its
 * arguments from the ScriptStack in order, advancing the cursor with stack++, and writes any
 * results into the slots that follow, so a script's argument count covers inputs and outputs
 * together. They read and change shared state held in mData, chiefly the event scene (cast to
 * dqCScene) and the mEvInfo flags, as well as the camera, pad, map, message and file subsystems.
 * Failures the script should not run past are raised as ScriptAssertException. Loaders that need a
 * file first call ReadyFileRead with the ref retry value and return early until it reports the
 * file ready.
 */
using UnityEngine;

public partial class ScriptExtFunctionCode {
    /// <summary>
    /// Reads a scene character number and drives the camera from the main pad, using that
    /// character's rotation as the reference, with camera collision tested against the map layer.
    /// Throws if the scene has no character under that number.
    /// </summary>
    public bool _CTRLC_MOVE_CAMERA(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chr_no = ScriptFunc.GetStackInt(stack++);

        CCharacter2 chr = ((dqCScene)mData.mEventScene).GetCharacter(chr_no);
        if (null == chr)
        {
            throw new ScriptAssertException("_CTRLC_MOVE_CAMERA: Character is NULL chr_no=" + chr_no);
        }

        Vector3 rot = chr.GetRotation();
        CCameraControl camera = GetCamera();
        CPadControl pad = mloop.GetMainPadCtrl();

        camera.MoveCamera(pad, rot, COL_SELECT.CAMERA, UNITY_COL_FLAG.Map);
        return true;
    }

    /// <summary>
    /// Sets which camera rotations are cancelled; the script integer is cast straight to
    /// CCameraControl.RotFlag with no range check.
    /// </summary>
    public bool _CTRLC_SET_ROT_CANCEL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int rot_flag = ScriptFunc.GetStackInt(stack++);
        CCameraControl camera = GetCamera();

        camera.SetRotCameraCancel((CCameraControl.RotFlag)rot_flag);
        return true;
    }

    /// <summary>
    /// Converts a party number from scene numbering to local numbering through dq_menu and writes
    /// it into the slot after the argument.
    /// </summary>
    public bool _CONV_CHRNO_S2L(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chr_no_scene = ScriptFunc.GetStackInt(stack++);

        int chr_no_local = dq_menu.ConvertPartyNoSceneToLocal(chr_no_scene);
        ScriptFunc.SetStack(stack++, chr_no_local);

        return true;
    }

    /// <summary>
    /// Reads an id and then a type, and sets the SCN_TYPE of the CHARA entry with that id in the
    /// event scene; the type integer is cast to SCN_TYPE unchecked.
    /// </summary>
    public bool _SET_CHARA_TYPE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int id = ScriptFunc.GetStackInt(stack++);
        int type = ScriptFunc.GetStackInt(stack++);

        dqCScene scene = (dqCScene)mData.mEventScene;
        scene.SetType(SCNID.CHARA, id, (SCN_TYPE)type);

        return true;
    }

    /// <summary>
    /// Reads a selector and pushes the matching field of the current scene event data; some
    /// selectors push several values, so the script must supply as many result slots as the chosen
    /// case writes. The event data is fetched and checked before the selector is read, so a missing
    /// record throws even when the selector is invalid.
    /// </summary>
    public bool _GET_EVENT_DATA(ScriptStack stack, int argc, ref int retry, object obj)
    {
        CSceneEventData data;

        data = ((dqCScene)mData.mEventScene).GetEventData();
        if (null == data)
        {
            throw new ScriptAssertException("_GET_EVENT_DATA:No EventData");
        }

        int type = ScriptFunc.GetStackInt(stack++);
        // Selectors 0 to 5 read data.param, 6 to 9 read data.info, 10 to 14 read position,
        // rotation, scale and talk ids, 16 turns the param string into a map number, and 100 and
        // 101 read the rula fields; 15 and every other value throw.
        switch (type)
        {
            case 0:
                ScriptFunc.SetStack(stack++, (int)data.param.type);
                break;
            case 1:
                ScriptFunc.SetStack(stack++, (int)data.param.draw_mark);
                break;
            case 2:
                ScriptFunc.SetStack(stack++, data.param.param0);
                break;
            case 3:
                ScriptFunc.SetStack(stack++, data.param.param1);
                break;
            case 4:
                ScriptFunc.SetStack(stack++, data.param.param2);
                break;
            case 5:
                ScriptFunc.SetStack(stack++, data.param.param3);
                break;
            case 6:
                ScriptFunc.SetStack(stack++, data.info.action);
                break;
            case 7:
                ScriptFunc.SetStack(stack++, (int)data.info.draw_mark);
                break;
            // Pushes the translation column of info.mat (x, y, z) followed by an angle in radians
            // from Atan2 of the x and z entries of the third column; for example mat[0,2] = 1 and
            // mat[2,2] = 0 give Atan2(1, 0) = π/2.
            case 8:
                ScriptFunc.SetStack(stack++, data.info.mat[0, 3]);
                ScriptFunc.SetStack(stack++, data.info.mat[1, 3]);
                ScriptFunc.SetStack(stack++, data.info.mat[2, 3]);
                ScriptFunc.SetStack(stack++, Mathf.Atan2(data.info.mat[0, 2], data.info.mat[2, 2]));
                break;
            case 9:
                ScriptFunc.SetStack(stack++, data.info.parts_id);
                break;
            case 10:
                ScriptFunc.SetStack(stack++, data.pos.x);
                ScriptFunc.SetStack(stack++, data.pos.y);
                ScriptFunc.SetStack(stack++, data.pos.z);
                break;
            // The number of rotation values depends on argc: with 2 slots (selector plus one
            // result) only rot.y is pushed, with 4 slots all three are pushed, and any other argc
            // pushes nothing.
            case 11:
                switch (argc)
                {
                    case 2:
                        ScriptFunc.SetStack(stack++, data.rot.y);
                        break;
                    case 4:
                        ScriptFunc.SetStack(stack++, data.rot.x);
                        ScriptFunc.SetStack(stack++, data.rot.y);
                        ScriptFunc.SetStack(stack++, data.rot.z);
                        break;
                }
                break;
            case 12:
                ScriptFunc.SetStack(stack++, data.scale.x);
                ScriptFunc.SetStack(stack++, data.scale.y);
                ScriptFunc.SetStack(stack++, data.scale.z);
                break;
            case 13:
                ScriptFunc.SetStack(stack++, data.talk_chara_id);
                break;
            case 14:
                ScriptFunc.SetStack(stack++, data.talk_uniq_id);
                break;
            case 16:
                // Looks up the map number for the name stored in data.param.str through
                // dq_mapinfo.
                ScriptFunc.SetStack(stack++, dq_mapinfo.SearchMapNo(data.param.str));
                break;
            case 100:
                ScriptFunc.SetStack(stack++, data.rula_type);
                break;
            case 101:
                ScriptFunc.SetStack(stack++, data.rula_mapno);
                break;
            default:
                throw new ScriptAssertException("_GET_EVENT_DATA:Invalid type[" + type + "]");
        }
        return true;
    }

    public bool _PAD_AUTO_REPEAT_OFF(ScriptStack stack, int argc, ref int retry, object obj)
    {
        input.GamePad.AutoRepeatOff();
        return true;
    }

    /// <summary>
    /// Reads button, start and skip in that order and passes them to the game pad's auto-repeat
    /// setting.
    /// </summary>
    public bool _PAD_SET_AUTO_REPEAT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int btn, start, skip;

        btn = ScriptFunc.GetStackInt(stack++);
        start = ScriptFunc.GetStackInt(stack++);
        skip = ScriptFunc.GetStackInt(stack++);
        input.GamePad.SetAutoRepeat(btn, start, skip);
        return true;
    }
    /// <summary>
    /// Loads a character skin from a background-read pack. The arguments are a stack slot index,
    /// the pack file name, an info string and a character number. It returns early while
    /// ReadyFileRead says the file is not ready, then resolves the character, the scene memory
    /// stack and the loaded buffer, throwing if any of them is missing.
    /// </summary>
    public bool _LOAD_SKIN(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int stack_idx = ScriptFunc.GetStackInt(stack++);
        string file_name = ScriptFunc.GetStackString(stack++);
        string info = ScriptFunc.GetStackString(stack++);
        int chr_no = ScriptFunc.GetStackInt(stack++);
        if (!ReadyFileRead(file_name, ref retry))
        {
            return true;
        }
        CCharacter2 chr = mData.GetCharacter(chr_no);
        if (null == chr)
        {
            throw new ScriptAssertException("_LOAD_SKIN: GetCharacter() fail chr_no=" + chr_no);
        }
        // stack_idx indexes mEvInfo.stack_id, so a value outside that array throws an
        // IndexOutOfRangeException before the null check is reached.
        mgCStack st = ((dqCScene)mData.mEventScene).GetStack(mData.mEvInfo.stack_id[stack_idx]);
        if (null == st)
        {
            throw new ScriptAssertException("_LOAD_SKIN: GetStack() fail level=" + stack_idx);
        }

        FileBytePtr pack = GetLoadBGBuff(file_name);
        if (null == pack)
        {
            throw new ScriptAssertException("_LOAD_SKIN: GetLoadBGBuff() return null");
        }

        // For character numbers of 96 and up, TextureNameCat is given "_ev" plus the number
        // (chr_no 100 gives "_ev100") for the duration of the load, and is set back to null
        // afterwards so that later loads are unaffected.
        string tex_name = "_ev" + chr_no;
        mgCTextureManager manager = mglib.mgGetTextureManager();
        if (chr_no >= 96)
        {
            manager.TextureNameCat(tex_name);
        }
        // sLoadInfo is a shared static record, so Init clears fields left by any earlier load
        // before this call fills the pack, the info string, both stacks and ol_flag.
        btl_cmn.sLoadInfo.Init();
        btl_cmn.sLoadInfo.pack = pack;
        btl_cmn.sLoadInfo.info = info;
        btl_cmn.sLoadInfo.model_stack = st;
        btl_cmn.sLoadInfo.motion_stack = st;
        btl_cmn.sLoadInfo.ol_flag = true;
        chr.LoadSkinFile(btl_cmn.sLoadInfo);
        if (chr_no >= 96)
        {
            manager.TextureNameCat(null);
        }
        return true;
    }

    /// <summary>
    /// Casts a camera collision ray from point a to point b against the map. Each vector takes
    /// three stack slots, read with GetVector and skipped with Add(3), so the results start at the
    /// seventh slot.
    /// </summary>
    public bool _CHK_CAMERA_COL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        UnityEngine.Vector3 a, b;
        a = stack.GetVector(); stack.Add(3);
        b = stack.GetVector(); stack.Add(3);

        Vector3 col_pos;
        int hit_flag;

        RaycastHit hit;
        // On a hit the hit point is converted with Conversion.ToDQ8Pos and the flag is 1; on a
        // miss the end point b is returned unchanged and the flag is -1.
        if (move.UnityCheckHit(COL_SELECT.CAMERA, UNITY_COL_FLAG.Map, a, b, out hit, true, COLATR_CHARA_PASS.CTRLCHRONLY))
        {
            col_pos = Conversion.ToDQ8Pos(hit.point);
            hit_flag = 1;
        }
        else
        {
            col_pos = b;
            hit_flag = -1;
        }
        // With six input slots, argc 10 leaves room for the position and the flag, and argc 7 for
        // the flag only; any other count throws.
        switch (argc)
        {
            case 10:
                ScriptFunc.SetStack(stack++, col_pos.x);
                ScriptFunc.SetStack(stack++, col_pos.y);
                ScriptFunc.SetStack(stack++, col_pos.z);
                ScriptFunc.SetStack(stack++, hit_flag);
                break;
            case 7:
                ScriptFunc.SetStack(stack++, hit_flag);
                break;
            default:
                throw new ScriptAssertException("_CHK_CAMERA_COL: Invalid argc[" + argc + "]");
        }
        return true;
    }

    /// <summary>
    /// Reads a centre x, y, z, a half-size w and a function point name, then finds the nearest map
    /// part inside that box on the main map. It pushes 1 followed by the function point's position,
    /// or 0 if that part has no point of that name.
    /// </summary>
    public bool _GET_PARTS_FUNC_POS(ScriptStack stack, int argc, ref int retry, object obj)
    {
        Vector4 position;
        position.x = ScriptFunc.GetStackFloat(stack++);
        position.y = ScriptFunc.GetStackFloat(stack++);
        position.z = ScriptFunc.GetStackFloat(stack++);
        position.w = ScriptFunc.GetStackFloat(stack++);
        string str = ScriptFunc.GetStackString(stack++);


        CMap mp = mData.mEventScene.GetMainMap();
        if (null == mp)
        {
            throw new ScriptAssertException("_GET_PARTS_FUNC_POS:Empty main map");
        }

        CMapParts[] parts = new CMapParts[8];
        int part_num;
        mgVu0FBOX box;

        box = new mgVu0FBOX();
        // Builds an axis-aligned box extending w on each side of the centre: centre (10, 0, 5)
        // with w 2 gives min (8, -2, 3) and max (12, 2, 7).
        for (int i = 0; i < 3; i++)
        {
            box.max[i] = position[i] + position.w;
            box.min[i] = position[i] - position.w;
        }

        // At most 8 parts are collected, which matches the array size; finding none throws.
        part_num = mp.GetPlaceParts(box, parts, 8);
        if (part_num <= 0)
        {
            throw new ScriptAssertException("_GET_PARTS_FUNC_POS: GetPlaceParts() fail");
        }

        //距離が一番近いparts_objectを探す

        int nearest = -1;
        // dist_min starts at 1000000, so a part is chosen only if it is closer than that; nearest
        // stays -1 when every candidate is farther away.
        float dist_min = 1000000f;

        for (int i = 0; i < part_num; i++)
        {
            Vector3 p = parts[i].GetPosition();
            float dist = mg_calc.mgDistVector(position, p);

            if (dist < dist_min)
            {
                nearest = i;
                dist_min = dist;
            }
        }

        // In that case a 0 is written and then the call throws.
        if (nearest <= -1)
        {
            ScriptFunc.SetStack(stack++, 0);
            throw new ScriptAssertException("_GET_PARTS_FUNC_POS: 0 return !");
        }
        else
        {
            CFuncPoint fp;
            fp = parts[nearest].FuncPointMngr.Search(str);
            if (null == fp)
            {
                ScriptFunc.SetStack(stack++, 0);
            }
            else
            {
                // The function point's position is added to the part's position before it is
                // pushed, giving x, y and z after the leading 1.
                Vector3 p, fpv;
                p = parts[nearest].GetPosition();
                fpv = fp.GetPosition();
                mg_calc.mgVu0AddVector(out fpv, fpv, p);
                ScriptFunc.SetStack(stack++, 1);
                ScriptFunc.SetStack(stack++, fpv.x);
                ScriptFunc.SetStack(stack++, fpv.y);
                ScriptFunc.SetStack(stack++, fpv.z);
            }
        }
        return true;
    }

    /// <summary>
    /// A nonzero argument sets the scene exit flag; zero clears it.
    /// </summary>
    public bool _SET_EXIT_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int flag = ScriptFunc.GetStackInt(stack++);
        ((dqCScene)mData.mEventScene).SetExitFlag(flag != 0);
        return true;
    }

    public bool _GET_EXIT_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Pushes the scene exit flag as 1 or 0.
        bool chk = ((dqCScene)mData.mEventScene).GetExitFlag();
        int ret = chk ? 1 : 0;
        ScriptFunc.SetStack(stack++, ret);
        return true;
    }

    public bool _GET_E3_VERSION(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Always pushes 0.
        int version = 0;
        ScriptFunc.SetStack(stack++, version);
        return true;
    }
    /// <summary>
    /// Requires exactly two slots: the button to test and the result. When
    /// DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SUB is set, the button is reported as pressed regardless
    /// of the pad state.
    /// </summary>
    public bool _CHK_PAD_CTRL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        if (argc != 2)
        {
            throw new ScriptAssertException("_CHK_PAD_CTRL:Invalid arg num[" + argc + "]");
        }
        CPadControl pad = mloop.GetMainPadCtrl();
        int trg = ScriptFunc.GetStackInt(stack++);
        if (DebugDefs.SCRIPT_DEBUG_AUTO_KEY_IN_SUB)
        {
            ScriptFunc.SetStack(stack++, true);
        }
        else
        {
            ScriptFunc.SetStack(stack++, pad.Btn(trg));
        }
        return true;
    }
    public bool _CTRLC_STAY(ScriptStack stack, int argc, ref int retry, object obj)
    {
        CCameraControl camera = GetCamera();

        camera.Stay();

        return true;
    }

    /// <summary>
    /// Pushes the sound id stored at index lv of mEvInfo.snd_id, cast to uint; an index outside the
    /// array throws.
    /// </summary>
    public bool _GET_EVENT_INFO_SNDID(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int lv = ScriptFunc.GetStackInt(stack++);
        ScriptFunc.SetStack(stack++, (uint)mData.mEvInfo.snd_id[lv]);
        return true;
    }

    /// <summary>
    /// Finds a map part by number or by name across the scene's active maps (up to 8) and pushes
    /// its position, plus its rotation when argc exceeds 4.
    /// </summary>
    public bool _GET_PARTS_POS(ScriptStack stack, int argc, ref int retry, object obj)
    {
        CMapParts parts = null;
        CMap[] map_list = new CMap[8];

        dqCScene scene = (dqCScene)mData.mEventScene;
        int list_num = scene.GetActiveMap(map_list, 8);
        if (0 >= list_num)
        {
            throw new ScriptAssertException("_GET_PARTS_POS: GetActiveMap() fail");
        }

        // The argument's script type decides whether it is treated as a number or a name; for any
        // other type, parts stays null and the call throws below.
        switch (stack.GetStackType())
        {
            case SCRIPT_DATA_TYPE.TYPE_INT:
                {
                    int o_no = ScriptFunc.GetStackInt(stack++);

                    // Maps are searched in the order GetActiveMap returned them, and the first map
                    // holding the part wins.
                    for (int i = 0; i < list_num; i++)
                    {
                        parts = map_list[i].GetPlaceParts(o_no);
                        if (null != parts)
                        {
                            break;
                        }
                    }
                }
                break;

            case SCRIPT_DATA_TYPE.TYPE_STR:
                {
                    string o_str = ScriptFunc.GetStackString(stack++);

                    for (int i = 0; i < list_num; i++)
                    {
                        parts = map_list[i].GetPlaceParts(o_str);
                        if (null != parts)
                        {
                            break;
                        }
                    }
                }
                break;
        }

        if (null == parts)
        {
            throw new ScriptAssertException("_GET_PARTS_POS: CMapParts canot find");
        }

        Vector3 pos = parts.GetPosition();
        ScriptFunc.SetStack(stack++, pos.x);
        ScriptFunc.SetStack(stack++, pos.y);
        ScriptFunc.SetStack(stack++, pos.z);
        // One input and three position slots make 4, so an argc above 4 also requests the
        // rotation.
        if (4 < argc)
        {
            Vector3 rot = parts.GetRotation();
            ScriptFunc.SetStack(stack++, rot.x);
            ScriptFunc.SetStack(stack++, rot.y);
            ScriptFunc.SetStack(stack++, rot.z);
        }

        return true;
    }

    /// <summary>
    /// Consumes no arguments and writes no result.
    /// </summary>
    public bool _CANCEL_DRAMA_SCENE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        return true;
    }

    /// <summary>
    /// Reads a character number and a speed, and throws if the character does not exist.
    /// </summary>
    public bool _SET_CHARA_MOT_NOWT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chr_no = ScriptFunc.GetStackInt(stack++);
        float spd = ScriptFunc.GetStackFloat(stack++);
        CCharacter2 chr = mData.GetCharacter(chr_no);
        if (null == chr)
        {
            throw new ScriptAssertException("_SET_CHARA_MOT_NOWT: GetCharacter() fail chr_no=" + chr_no);
        }
        return true;
    }

    /// <summary>
    /// Throws if no character exists under the given number.
    /// </summary>
    public bool _CHARA_NORMAL_DRIVE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chr_no = ScriptFunc.GetStackInt(stack++);

        CCharacter2 chr = mData.GetCharacter(chr_no);
        if (null == chr)
        {
            throw new ScriptAssertException("_CHARA_NORMAL_DRIVE: GetCharacter() fail chr_no=" + chr_no);
        }
        return true;
    }

    /// <summary>
    /// Reads a character number and, when argc is 2 or more, a second integer; that integer is
    /// taken off the stack so the cursor stays in step.
    /// </summary>
    public bool _CHARA_RESET_DA(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int chr_no = ScriptFunc.GetStackInt(stack++);
        CCharacter2 chr = mData.GetCharacter(chr_no);

        if (null == chr)
        {
            throw new ScriptAssertException("_CHARA_RESET_DA: GetCharacter() fail chr_no=" + chr_no);
        }
        if (2 <= argc)
        {
            ScriptFunc.GetStackInt(stack++);
        }

        // For numbers below 4, the scene characters at 8 + 3 × chr_no + i are looked up, three per
        // number; chr_no 1 gives 11, 12 and 13.
        if (chr_no < 4)
        {
            for (int i = 0; i < 3; i++)
            {
                dqCScene scene = (dqCScene)mData.mEventScene;
                CCharacter2 c = scene.GetCharacter(8 + (3 * chr_no) + i);
                if (c != null)
                {
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Accepts the map either as a number or as a name resolved through dq_mapinfo.SearchMapNo;
    /// other argument types throw.
    /// </summary>
    public bool _GET_MAP_TYPE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int map_no;
        switch (stack.GetStackType())
        {
            case SCRIPT_DATA_TYPE.TYPE_INT:
                map_no = ScriptFunc.GetStackInt(stack++);
                break;

            case SCRIPT_DATA_TYPE.TYPE_STR:
                string map_name = ScriptFunc.GetStackString(stack++);
                map_no = dq_mapinfo.SearchMapNo(map_name);
                break;

            default:
                throw new ScriptAssertException("_GET_MAP_TYPE: GetStackType() wrong type");
        }

        int ret;

        // A map with no name info yields 0 instead of throwing.
        MAP_NAME mn = dq_mapinfo.GetMapNameInfo(map_no);
        if (null == mn)
        {
            ret = 0;
        }
        else
        {
            ret = mn.type;
        }

        ScriptFunc.SetStack(stack++, ret);
        return true;
    }

    public bool _SET_NOW_MAP_NO(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int map_no = ScriptFunc.GetStackInt(stack++);

        dqCScene scene = (dqCScene)mData.mEventScene;
        scene.SetNowMapNo(map_no);
        return true;
    }

    /// <summary>
    /// Each _ESM_ handler in this group throws a ScriptAssertException without reading its
    /// arguments.
    /// </summary>
    public bool _ESM_INITIALIZE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_INITIALIZE: not availe ps2 file");
    }

    public bool _ESM_INIT_FIX(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_INIT_FIX: not availe ps2 file");
    }

    public bool _ESM_CLEAR(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_CLEAR: not availe ps2 file");
    }

    public bool _ESM_LOAD_BASE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_LOAD_BASE: not availe ps2 file");
    }

    public bool _ESM_CREATE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_CREATE: not availe ps2 file");
    }

    public bool _ESM_FINISH(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_FINISH: not availe ps2 file");
    }

    public bool _ESM_DELETE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_DELETE: not availe ps2 file");
    }

    public bool _ESM_SET_VECT1(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_SET_VECT1: not availe ps2 file");
    }

    public bool _ESM_SET_VECT2(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_SET_VECT2: not availe ps2 file");
    }

    public bool _ESM_SET_TARGET_ID(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_SET_TARGET_ID: not availe ps2 file");
    }

    public bool _ESM_LOAD_BASE_PACK(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_LOAD_BASE_PACK: not availe ps2 file");
    }

    public bool _ESM_SET_VALUE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        throw new ScriptAssertException("_ESM_SET_VALUE: not availe ps2 file");
    }

    /// <summary>
    /// Runs equipment list loading across repeated calls. When retry is 0 on entry, the load is
    /// started with the player number and a stack buffer of 193600 bytes; every call then advances
    /// it with LoadStep.
    /// </summary>
    public bool _EQUEP_STEP(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int plno = ScriptFunc.GetStackInt(stack++);
        if (0 == retry)
        {
            int rst_size = 193600;

            mgCMemory mem = mData.mEventScene.GetReadMemory();
            BytePtr buf = mem.StartStackMode(2, 0, 64);
            mem.EndStackMode();
            mem.Free(buf);
            mgCStack save_stack = new mgCStack();
            save_stack.SetBuffer(buf, rst_size);
            dq_mainchara.EquipListMan.LoadCheck((dqCScene)mData.mEventScene, plno, save_stack, true);
        }
        // retry is reset to 0 and set to 1 only while LoadStep returns true, so a later call
        // enters the setup branch only if the previous call left retry at 0.
        retry = 0;
        if (dq_mainchara.EquipListMan.LoadStep((dqCScene)mData.mEventScene))
        {
            retry = 1;
        }
        return true;
    }
    public bool _CANCEL_FOOT_SE_UPDATE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        bool flag;
        // A nonzero argument sets mEvInfo.cancel_foot_se_update.
        flag = (ScriptFunc.GetStackInt(stack++) != 0) ? true : false;
        mData.mEvInfo.cancel_foot_se_update = flag;
        return true;
    }
    public bool _GET_MONSTER_SIZE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int monster_id = ScriptFunc.GetStackInt(stack++);
        int plus_x;
        int plus_y;
        int plus_z;


        // Width is always pushed; height is added when argc is above 2 and length when argc is
        // above 3, so argc 4 returns all three.
        plus_x = dq_battle_data.btlMonsterID.GetWidth(monster_id);
        ScriptFunc.SetStack(stack++, plus_x);
        if (argc > 2)
        {
            plus_y = dq_battle_data.btlMonsterID.GetHeight(monster_id);
            ScriptFunc.SetStack(stack++, plus_y);
        }
        if (argc > 3)
        {
            plus_z = dq_battle_data.btlMonsterID.GetLength(monster_id);
            ScriptFunc.SetStack(stack++, plus_z);
        }
        return true;
    }
    public bool _PTT_IS_TORODE_LOAD(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Pushes the integer returned by partytalk.IsTorodeLoad.
        int is_load = partytalk.IsTorodeLoad();

        ScriptFunc.SetStack(stack++, is_load);
        return true;
    }
    /// <summary>
    /// Compares the first length characters of map map_no's name with the given string using
    /// Conversion.strncmp and pushes the result; -1 is pushed when the map has no name.
    /// </summary>
    public bool _MAPNAME_STRNCMP(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int ret = -1;
        string name = string.Empty;
        int map_no;
        string cmp_name;
        int length;

        map_no = ScriptFunc.GetStackInt(stack++);
        cmp_name = ScriptFunc.GetStackString(stack++);
        length = ScriptFunc.GetStackInt(stack++);

        name = dq_mapinfo.GetMapName(map_no);

        if (name != string.Empty)
        {
            ret = Conversion.strncmp(name, cmp_name, length);
        }

        ScriptFunc.SetStack(stack++, ret);
        return true;
    }
    public bool _VILL_SCRIPT_PAUSE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int mode;
        mode = ScriptFunc.GetStackInt(stack++);
        // Mode 0 reads one more integer and sets the villager script pause (nonzero means true);
        // mode 1 pushes the current pause state; any other mode reads and writes nothing further.
        switch (mode)
        {
            case 0:
                int dat;
                bool data;
                dat = ScriptFunc.GetStackInt(stack++);
                data = (dat != 0) ? true : false;
                npcload.SetVillScriptPause(data);
                break;
            case 1:
                bool pause;
                pause = npcload.GetVillScriptPause();
                ScriptFunc.SetStack(stack++, pause);
                break;
        }
        return true;
    }
    /// <summary>
    /// Looks up villager info by character id and sets its vls_unique_id to -1; throws if no info
    /// exists for that id.
    /// </summary>
    public bool _INIT_VILL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int unique_id = ScriptFunc.GetStackInt(stack++);

        CVillage_load_stateinfo info;

        info = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerInfoCharaID(unique_id);

        if (null==info)
        {
            throw new ScriptAssertException("_INIT_VILL: GetVillagerInfoCharaID( unique_id) fail unique_id=" + unique_id);
        }
        info.vls_unique_id = -1;

        return true;
    }

    public bool _CHECK_MENU_MODE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        bool fg;
        // Pushes whether dq_main reports check-menu mode.
        fg = dq_main.IsCheckMenuMode();

        ScriptFunc.SetStack(stack++, fg);

        return true;
    }

    /// <summary>
    /// Reads one integer and always throws, including that integer in the message.
    /// </summary>
    public bool _SET_CMD_OFF_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int tmp_int;

        tmp_int = ScriptFunc.GetStackInt(stack++);

        throw new ScriptAssertException("_SET_CMD_OFF_FLAG: dq_main.SetCmdOffFlag() cannot call tmp_int=" + tmp_int);
    }

    public bool _MAIN_CHARA_DRAW_ATTR(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Passes the script integer to MainCharaDrawAttrSet, with false as the second argument.
        dq_mainchara.MainCharaDrawAttrSet(ScriptFunc.GetStackInt(stack++), false);

        return true;
    }

    public bool _MAIN_CHARA_FADE_DIST(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int num;

        num = ScriptFunc.GetStackInt(stack++);

        // A nonzero argument sets mEvInfo.main_chara_fade_diet_flag.
        mData.mEvInfo.main_chara_fade_diet_flag = (num != 0);

        return true;
    }
    public bool _CANCEL_EVEND_RESET_DA(ScriptStack stack, int argc, ref int retry, object obj)
    {
        bool flag;
        // A nonzero argument sets mEvInfo.cancel_evend_resetda.
        flag = (ScriptFunc.GetStackInt(stack++) != 0) ? true : false;
        mData.mEvInfo.cancel_evend_resetda = flag;
        return true;
    }
    public bool _PLAY_TIME_COUNT(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int play;

        play = ScriptFunc.GetStackInt(stack++);
        // A nonzero argument turns play time counting on; zero turns it off.
        mloop.PlayTimeCount((play != 0));

        return true;
    }
    /// <summary>
    /// Reads a message window number and a script text number, then builds that window from the
    /// text. A missing window or an empty text throws.
    /// </summary>
    public bool _MES_MAKE_ST(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int no;
        int mes_no;
        string mes;

        CMessage m;

        no = ScriptFunc.GetStackInt(stack++);
        mes_no = ScriptFunc.GetStackInt(stack++);
        m = GetMes(no);

        if (null == m)
        {
            throw new ScriptAssertException("_MES_MAKE_ST: GetMes() fail mes_win_no=" + no);
        }

        mes = string.Empty;
        mes = ScriptFunc.GetScriptText(mes_no);

        if (mes == string.Empty)
        {
            throw new ScriptAssertException("_MES_MAKE_ST: GetScriptText() fail mes_no=" + mes_no);
        }

        m.MakeMesWin2(mes);

        return true;
    }

    public bool _MES_MAKE_ADD_ST(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int no;
        int mes_no;
        string mes;

        CMessage m;

        no = ScriptFunc.GetStackInt(stack++);
        mes_no = ScriptFunc.GetStackInt(stack++);
        m = GetMes(no);

        if (null == m)
        {
            throw new ScriptAssertException("_MES_MAKE_ADD_ST: GetMes() fail mes_win_no=" + no);
        }

        mes = string.Empty;
        mes = ScriptFunc.GetScriptText(mes_no);

        if (mes == string.Empty)
        {
            throw new ScriptAssertException("_MES_MAKE_ADD_ST: GetScriptText() fail mes_no=" + mes_no);
        }

        // Unlike _MES_MAKE_ST, the text is passed to MakeMesWin2Add with 0 instead of to
        // MakeMesWin2.
        m.MakeMesWin2Add(mes, 0);

        return true;
    }

    /// <summary>
    /// Waits for the named file with ReadyFileRead, then hands its loaded buffer to _LOAD_CHARA_sub
    /// with the entry name "info.cfg". A missing buffer or a false result throws, naming the file.
    /// </summary>
    public bool _LOAD_CHARA_INFO_CFG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int stack_idx = ScriptFunc.GetStackInt(stack++);
        string file_name = ScriptFunc.GetStackString(stack++);
        int chr_no = ScriptFunc.GetStackInt(stack++);


        if (!ReadyFileRead(file_name, ref retry))
        {
            return true;
        }

        FileBytePtr pack = GetLoadBGBuff(file_name);
        if (null == pack)
        {
            throw new ScriptAssertException("_LOAD_CHARA_INFO_CFG: GetLoadBGBuff() return null:" + file_name);
        }

        bool ret = _LOAD_CHARA_sub(stack_idx, "info.cfg", chr_no, pack);
        if (!ret)
        {
            throw new ScriptAssertException("_LOAD_CHARA_INFO_CFG: _LOAD_CHARA_sub() return false:" + file_name);
        }

        return true;
    }

    /// <summary>
    /// Follows the same flow as _LOAD_CHARA_INFO_CFG, but for motions through _LOAD_MOTION_sub.
    /// </summary>
    public bool _LOAD_MOTION_INFO_CFG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int stack_idx = ScriptFunc.GetStackInt(stack++);
        string file_name = ScriptFunc.GetStackString(stack++);
        int chr_no = ScriptFunc.GetStackInt(stack++);

        if (!ReadyFileRead(file_name, ref retry))
        {
            return true;
        }

        FileBytePtr pack = GetLoadBGBuff(file_name);
        if (null == pack)
        {
            throw new ScriptAssertException("_LOAD_MOTION_INFO_CFG: GetLoadBGBuff() return null:" + file_name);
        }

        bool ret = _LOAD_MOTION_sub(stack_idx, "info.cfg", chr_no, pack);
        if (!ret)
        {
            throw new ScriptAssertException("_LOAD_MOTION_INFO_CFG: _LOAD_MOTION_sub() return false:" + file_name);
        }


        return true;
    }

    /// <summary>
    /// Queues background loads of many files into one packed region. Arguments come in groups: a
    /// prefix string, a count, then that many entries, each either a string joined to the prefix
    /// with "/" or an integer selector followed by an integer (0 for an event SE index, 1 for a
    /// music id). argc is decremented for every slot consumed, and the outer loop ends when it
    /// reaches 0.
    /// </summary>
    public bool _SET_LOADBG_FILE2(ScriptStack stack, int argc, ref int retry, object obj)
    {
        string f = string.Empty;
        float total_sz = 0;
        dqCScene scene = (dqCScene)mData.mEventScene;

        mgCMemory mem = mData.mEventScene.GetReadMemory();
        FileBytePtr data = (FileBytePtr)(mem.StartStackMode(2, 0, 64));
        mem.EndStackMode();
        mem.Free((BytePtr)data);

        // If ReadBGSync returns true, the current background read is broken off before StartReadBG
        // begins a new batch.
        if (file.ReadBGSync())
        {
            file.BreakReadBG();
        }

        file.StartReadBG();

        while (argc > 0)
        {
            string fn_top_str = ScriptFunc.GetStackString(stack++); argc--;
            int cnt = ScriptFunc.GetStackInt(stack++); argc--;

            for (int i = 0; i < cnt; i++)
            {
                string _file = string.Empty;
                switch (stack.GetStackType())
                {
                    case SCRIPT_DATA_TYPE.TYPE_INT:
                        int on_off = ScriptFunc.GetStackInt(stack++);
                        argc--;
                        switch (on_off)
                        {
                            case 0:
                                int idx = ScriptFunc.GetStackInt(stack++);
                                argc--;
                                if (!scene.GetDefEventSeFile(idx, out f))
                                {
                                    // continue here moves on to the next entry of the for loop, so
                                    // an unavailable SE or BGM file is skipped without being
                                    // loaded.
                                    continue;
                                }
                                _file = f;
                                break;

                            case 1:
                                int music_id = ScriptFunc.GetStackInt(stack++);
                                argc--;
                                if (!scene.PreLoadBGMFile(music_id))
                                {
                                    continue;
                                }
                                scene.GetBgmFile(out f, music_id);
                                _file = f;
                                break;
                        }
                        break;

                    case SCRIPT_DATA_TYPE.TYPE_STR:
                        _file = f;
                        _file = fn_top_str + "/" + ScriptFunc.GetStackString(stack++);
                        argc--;
                        break;

                    default:
                        continue;
                }

                string h_fn, h_dir, h_base, h_ext;

                h_fn = _file;
                file.DivPathNameExt(h_fn, out h_dir, out h_base, out h_ext);

                // Text files are replaced by the language-specific path of
                // EVENT_TEXT_PACK_FILE_NAME, and the bookmark configuration file by the
                // language-specific form of its own path.
                if (Conversion.strcmp(h_ext, "txt") == 0)
                {
                    h_dir = EVENT_TEXT_PACK_FILE_NAME;
                    lang_func.ConvertLanguageFilePath(h_dir, out h_fn);
                }
                //しおり
                if (Conversion.strcmp(h_fn, EVENT_BOOKMES_CFG_FILE_NAME) == 0)
                {
                    lang_func.ConvertLanguageFilePath(_file, out h_fn);
                }

                int sz = 0;

                // A failed load is logged and counted as size 0, so the write cursor does not move
                // for that file.
                if (!file.LoadFileBG(h_fn, ref data, out sz))
                {
                    Debug.Log("_SET_LOADBG_FILE2: LoadFileBG() fail name=" + h_fn);
                    sz = 0;
                }
                // Each file's size is rounded up to a multiple of 64 bytes before the cursor
                // advances: 100 bytes gives 100 & 0x3F = 36, padding 28 and an advance of 128,
                // while 128 bytes needs no padding.
                int sz_amari = sz & 0x3F;
                int sz_plus;
                if (sz_amari == 0)
                {
                    sz_plus = 0;
                }
                else
                {
                    sz_plus = 0x40 - sz_amari;
                }

                data.byteptr += sz + sz_plus;
                total_sz += (sz + sz_plus);
            }
        }

        total_sz = total_sz / 1024.0f / 1024.0f; /* [MB] */
        return true;
    }

    /// <summary>
    /// Preloads field data for the rula destination map stored in the scene event data, except when
    /// the current map number is 27.
    /// </summary>
    public bool _RULA_LOADBG_CASH_FIELD(ScriptStack stack, int argc, ref int retry, object obj)
    {
        dqCScene scene = (dqCScene)mData.mEventScene;

        int nowmapno = scene.GetNowMapNo();
        if (nowmapno != 27)
        {
            int mapno;
            CSceneEventData data = scene.GetEventData();
            mapno = data.rula_mapno;

            int param = -1;
            MAPCASH_FIELD d = null;
            // The first _table entry whose map number matches the destination is used.
            foreach (MAPCASH_FIELD e in _table)
            {
                if (e.map_no == mapno)
                {
                    d = e;
                    break;
                }
            }
            if (d != null)
            {
                // Map 294 passes FIELD_AREA.RAINBOW1_04; every other table map passes -1 cast to
                // FIELD_AREA.
                if (mapno == 294)
                {
                    param = (int)FIELD_AREA.RAINBOW1_04;
                }
                // The priority block is set before the cached block data is loaded.
                dq_fieldmap.SetPrioBlock(d.prio_name);
                dq_fieldmap.LoadCacheFieldBlockData(scene, d.name, (FIELD_AREA)param);
            }
            else if (mapno == 259 || mapno == 420)
            {
                // Maps 259 and 420 go through _LOAD_MAP_CACHE_BG instead. A ScriptStack created
                // with 3 holds just the map number, is rewound to position 0, and is passed with
                // argc 1, so that handler reads the map number as its only argument; retry is
                // shared with it.
                ScriptStack st = new ScriptStack(3);
                st.PushInt(mapno);
                st.SetPos(0);
                _LOAD_MAP_CACHE_BG(st, 1, ref retry, obj);
            }
        }
        return true;
    }
}
