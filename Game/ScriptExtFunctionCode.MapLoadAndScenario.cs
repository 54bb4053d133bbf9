/*
 * Script extension handlers for several jobs: map jumps, BGM and ME streaming, background file
 * caching, loading displays, villager and village loading, camera tweaks, child event stacks,
 * scenario save data and event boot triggers. Each handler reads its arguments from the
 * ScriptStack in order, moving forward one slot with each post-increment. It then acts on the
 * event scene or on static managers and writes any results into the slots that follow. Every
 * handler returns true or throws ScriptAssertException on bad input. The handlers share some
 * state: mData.mEvInfo.stack_id and mg_wait_frame_flag link _GET_CHILD_STACK, _RELEASE_STACK and
 * _LOAD_VILL_SCENE_DATA, and the file cache is set up by _LOAD_CACHE_BEGIN or _LOAD_MAP_CACHE_BG
 * and reset by _LOAD_CACHE_END.
 */
using System;
using UnityEngine;

public partial class ScriptExtFunctionCode
{
	/// <summary>
	/// Takes src and a map number, turns them into the argument layout that _MAP_JUMP reads from a
	/// fresh stack, and hands off to _MAP_JUMP, whose return value it passes back.
	/// </summary>
	public bool _RULA_MAP_JUMP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene scene = (dqCScene)mData.mEventScene;
		int src = ScriptFunc.GetStackInt(stack++);
		int mapNo = ScriptFunc.GetStackInt(stack++);
		int extParam = -1;
		int jumpArgc = 3;
		string mapName = string.Empty;
		// For these two map numbers src becomes -1. A table miss is then allowed, and the jump is
		// always given the number rather than a name.
		if (mapNo == 420 || mapNo == 259)
		{
			src = -1;
		}
		ScriptExtFunctionCode.MAPCASH_FIELD[] table = ScriptExtFunctionCode._table;
		ScriptExtFunctionCode.MAPCASH_FIELD field = null;
		// Linear search of _table by map_no; the first matching entry wins, and field stays null
		// when nothing matches.
		for (int i = 0; i < ScriptExtFunctionCode._table.Length; i++)
		{
			if (table[i].map_no == mapNo)
			{
				field = table[i];
				break;
			}
		}
		// A lookup miss is tolerated only when src is -1; any other src with an unknown map
		// throws.
		if (field != null)
		{
			mapName = field.name;
		}
		else if (src != -1)
		{
			throw new ScriptAssertException("_RULA_MAP_JUMP: map_no=" + mapNo + " not found");
		}
        // For this map the preset BGM is changed to 29 unless 29 is already the current BGM, and
        // extParam 11 becomes a fourth jump argument.
        if (mapNo == 294)
        {
            int bgmNo = scene.GetBgmNo();
            if (bgmNo != 29)
            {
                scene.PresetSoundBgmNoID(29);
            }

            extParam = 11;
        }
		// Layout in the 8-slot stack: src, then the map as a number or as string index 0, then
		// 102, then extParam if set. Example: src 5 with a table hit gives [5, str#0, 102] and
		// argc 3; map 294 with a hit and src 5 gives [5, str#0, 102, 11] and argc 4.
		ScriptStack scriptStack = new ScriptStack(8);
		scriptStack.Init(0, 8);
		scriptStack.PushInt(src);
		// The numeric form is used when no table entry gave a name or when src is negative.
		if (mapName == string.Empty || src < 0)
		{
			scriptStack.PushInt(mapNo);
		}
		else
		{
			// The second, empty entry in the two-entry string list is never pushed; only index 0
			// is referenced.
			string[] strList = new string[]
			{
				mapName,
				string.Empty
			};
			scriptStack.SetStringList(strList);
			scriptStack.PushStrIdx(0);
		}
		scriptStack.PushInt(102);
		if (extParam >= 0)
		{
			jumpArgc = 4;
			scriptStack.PushInt(extParam);
		}
		if (field != null)
		{
			// The table entry's prio_name is set on the field map before the jump is issued.
			dq_fieldmap.SetPrioBlock(field.prio_name);
		}
		// Rewinds to slot 0 so _MAP_JUMP reads the arguments from the start.
		scriptStack.SetPos(0);
		return this._MAP_JUMP(scriptStack, jumpArgc, ref retry, obj);
	}

    /// <summary>
    /// The selector picks the action. 0 saves the held-object info, 1 restores it, and 10 sets the
    /// control character to its stand motion. Any other value does nothing.
    /// </summary>
    public bool _SET_TARU_MODE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        dqCScene scene = (dqCScene)mData.mEventScene;
        int type = ScriptFunc.GetStackInt(stack++);
        switch (type)
        {
            case 0:
                dq_ctrl.SaveHandObjectInfo(scene);
                break;

            case 1:
                dq_ctrl.RecoverHandObject(scene);
                break;

            case 10:
                CCharacter2 Chara = scene.GetControlChara();
                // With no control character, selector 10 silently does nothing.
                if (Chara == null)
                {
                    break;
                }

                Chara.SetMotion(dq_ctrl.GetStandMotion(scene), MTN.PLAY);
                break;
        }

        return true;
    }

    /// <summary>
    /// The first argument selects the stream operation, and only selectors 5 and 6 consume further
    /// arguments. Unknown selectors do nothing.
    /// </summary>
    public bool _STRM_BGM_UTIL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        dqCScene scene = (dqCScene)mData.mEventScene;
        CStrmObj StrmObj = null;
        int type = ScriptFunc.GetStackInt(stack++);
        switch (type)
        {
            case 0:
                // Selector 0 closes the active stream object directly, which differs from selector
                // 2, which goes through the scene's CloseStreamBGM with a waiting sync mode.
                StrmObj = scene.GetActiveBGMStream();
                if (StrmObj != null)
                {
                    StrmObj.Close();
                }

                break;

            // Selectors 1 and 4 both reopen the BGM recorded as NowBgmNo in the active BGM info;
            // selector 1 passes an extra true flag.
            case 1:
                BGM_INFO bgm = scene.GetActiveBgmInfo();
                scene.OpenStreamBGM(bgm.NowBgmNo, true, true);
                break;

            case 2:
                scene.CloseStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT, true);
                break;

            case 3:
                StrmObj = scene.GetActiveBGMStream();
                if (StrmObj != null)
                {
                    StrmObj.SyncStream(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
                }

                break;

            case 4:
                BGM_INFO info2 = scene.GetActiveBgmInfo();
                scene.OpenStreamBGM(info2.NowBgmNo, true);
                break;

            case 5:
                // Selector 5 only steps past one argument without reading it.
                stack++;
                break;

            case 6:
                {
                    // Selector 6 opens the given BGM number, looping when the second argument is
                    // non-zero.
                    int bgm_no = ScriptFunc.GetStackInt(stack++);
                    int loop = ScriptFunc.GetStackInt(stack++);
                    bool loop_flag = loop != 0;
                    scene.OpenStreamBGM(bgm_no, loop_flag);
                    break;
                }

            case 7:
                // Selector 7 writes 1 to the next slot when the active stream reports STOP,
                // otherwise 0.
                int flag = 0;
                StrmObj = scene.GetActiveBGMStream();
                STRM_STAT stat = StrmObj.GetStatus();
                if (stat == STRM_STAT.STOP)
                {
                    flag = 1;
                }

                ScriptFunc.SetStack(stack++, flag);
                break;
        }

        return true;
    }

    /// <summary>
    /// Dispatches streaming-ME operations on the first argument. Query selectors 3 to 6 write their
    /// boolean result to the next slot as 1 or 0. Unknown selectors do nothing.
    /// </summary>
    public bool _SND_ME_UTIL(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int type = ScriptFunc.GetStackInt(stack++);
        switch (type)
        {
            case 0:
                int me_no = ScriptFunc.GetStackInt(stack++);
                // The third argument is optional. With argc of 3 or more, a non-zero value sets
                // the open flag; otherwise the flag is false.
                if (argc >= 3)
                {
                    int v = ScriptFunc.GetStackInt(stack++);
                    bool on = v != 0;
                    dq_sound.OpenStreamingMe(me_no, on);
                }
                else
                {
                    dq_sound.OpenStreamingMe(me_no, false);
                }
                break;


            case 1:
                // Selector 1 plays with true and selector 9 with false; otherwise the two are
                // identical.
                dq_sound.PlayStreamingMe(true);
                break;

            case 2:
                dq_sound.CloseStreamingMe();
                break;

            case 3:
                // The mode integer is cast straight to eSTRM_SYNC_MODE without a range check.
                int mode = ScriptFunc.GetStackInt(stack++);
                bool sync_on = dq_sound.SyncStreamingMe((eSTRM_SYNC_MODE)mode);
                int dst = sync_on ? 1 : 0;
                ScriptFunc.SetStack(stack++, dst);
                break;

            case 4:
                bool open = dq_sound.IsOpenStreamingMe();
                int dst2 = open ? 1 : 0;
                ScriptFunc.SetStack(stack++, dst2);
                break;

            case 5:
                bool playing = dq_sound.IsNowPlayingStreamingMe(-1);
                int dst3 = playing ? 1 : 0;
                ScriptFunc.SetStack(stack++, dst3);
                break;

            case 6:
                bool enable = dq_sound.IsEnableStreamingMe();
                int dst4 = enable ? 1 : 0;
                ScriptFunc.SetStack(stack++, dst4);
                break;

            case 7:
                float FadeIn = ScriptFunc.GetStackFloat(stack++);
                float FadeOut = ScriptFunc.GetStackFloat(stack++);
                dq_sound.FadeStreaminMe(FadeIn, FadeOut);
                break;

            case 8:
                float timing = ScriptFunc.GetStackFloat(stack++);
                // A negative timing is replaced by the default 0.6, so scripts can pass -1 to get
                // the default.
                if (timing < 0f)
                {
                    timing = 0.6f;
                }

                dq_sound.SetTimingStreaminMe(timing);
                break;

            case 9:
                dq_sound.PlayStreamingMe(false);
                break;
        }

        return true;
    }

    /// <summary>
    /// Arguments are an index, a source path and a serial number. The index is read only to advance
    /// the stack.
    /// </summary>
    public bool _LOAD_IMG_LANG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int index = ScriptFunc.GetStackInt(stack++);
        string src = ScriptFunc.GetStackString(stack++);
        int SerialNo = ScriptFunc.GetStackInt(stack++);
        string dst = string.Empty;
        // The path is converted to its language-specific form before anything is read, so
        // readiness and loading both use that converted path.
        lang_func.ConvertLanguageFilePath(src, out dst);
        // Until ReadyFileRead reports the file ready, the handler returns true and does nothing
        // else; ReadyFileRead also receives retry.
        if (!ReadyFileRead(dst, ref retry))
        {
            return true;
        }

        dqCScene scene = (dqCScene)mData.mEventScene;
        int TID;
        // GetSpriteTexb returns the first texture-bank index and sets TID to the bank count. A
        // count of zero or less, or a serial above the count, throws.
        int texbTop = scene.GetSpriteTexb(out TID);
        if (TID <= 0 || SerialNo > TID)
        {
            throw new ScriptAssertException("_LOAD_IMG_LANG: GetSpriteTexb() fail texb_num=" + TID);
        }

        // The resource id is the bank top plus the serial; for example, top 40 and serial 3 give
        // 43.
        int r_id = texbTop + SerialNo;
        int size;
        BytePtr hd = (BytePtr)GetLoadBGBuff(dst, out size);
        if (!(bool)hd)
        {
            throw new ScriptAssertException("_LOAD_IMG_LANG: GetLoadBGBuff() fail name=" + dst);
        }

        // The id is written back only when argc is 4, meaning the caller reserved a result slot.
        // With 3 or any other count nothing is written.
        switch (argc)
        {
            default:
                return true;

            case 3:
                return true;
			case 4:
				ScriptFunc.SetStack(stack++, r_id);
				return true;
		}
    }

    public bool _LOADING_DISPLAY_OFF(ScriptStack stack, int argc, ref int retry, object obj)
    {
        dq_main.CancelLoadThreadDisplay();
        return true;
    }

    public bool _LOAD_CACHE_BG(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Every argument is a file path. Null entries are skipped, and each other path is queued
        // for a background cache load.
        for (int i = 0; i < argc; i++)
        {
            string wk = ScriptFunc.GetStackString(stack++);
            if (wk == null)
            {
                continue;
            }

            string fn = wk;
            // Only this exact path is converted to its language variant; all other paths are
            // loaded as given.
            if (fn == "event/text/vtalk.pac")
            {
                lang_func.ConvertLanguageFilePath(ref fn);
            }

			@file.LoadFileCacheBG(fn);
        }

        return true;
    }

    public bool _LOAD_CACHE_BEGIN(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The size argument is read to advance the stack. The cache buffer itself is always
        // 1048576 bytes.
        int size = ScriptFunc.GetStackInt(stack++);
        dqCScene _scene = (dqCScene)mData.mEventScene;
        int nest = _scene.GetChildStack("test");
        mgCStack child_stack = _scene.GetStack(nest);
        // When the "test" child stack resolves to null, the cache is initialised empty and no
        // buffer is allocated.
        if (child_stack == null)
        {
            @file.InitFileCache(BytePtr.Null, 0, -1);
            return true;
        }

        byte[] buffer = new byte[1048576];
        BytePtr begin = new BytePtr(buffer);
        BytePtr end = begin + buffer.Length;
        // The cache is given the full new buffer, and then any background read in progress is
        // broken off.
        @file.InitFileCache(begin, end);
        @file.BreakReadBG();
        return true;
    }

    public bool _LOADING_DISPLAY_BEGIN(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // The display time defaults to 270 and is overridden only when exactly one argument is
        // passed.
        int time = 270;
        if (argc == 1)
        {
            time = ScriptFunc.GetStackInt(stack++);
        }

        dq_main.BeginLoadingThread(time);
        return true;
    }

    public bool _LOADING_DISPLAY_END(ScriptStack stack, int argc, ref int retry, object obj)
    {
        dq_main.EndLoadingThread();
        return true;
    }

    public bool _LOAD_CACHE_END(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Resets the cache range to null, closing what _LOAD_CACHE_BEGIN or _LOAD_MAP_CACHE_BG set
        // up.
        @file.InitFileCache(BytePtr.Null, BytePtr.Null);
        return true;
    }

    public bool _GET_TIME(ScriptStack stack, int argc, ref int retry, object obj)
    {
		ScriptFunc.SetStack(stack++, ((dqCScene)mData.mEventScene).GetTime());
        return true;
    }

	/// <summary>
	/// Gathers up to 32 active maps and finds place parts by index or name. Within those parts it
	/// finds a named piece and starts a motion on it, with the mode defaulting to PLAY unless a
	/// fourth argument is given.
	/// </summary>
	public bool _SET_MPCHARA_MOTION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene scene = (dqCScene)mData.mEventScene;
		CMap[] maps = new CMap[32];
		int mapCount = scene.GetActiveMap(maps, 32);
		// Having no active maps is an error rather than a no-op.
		if (mapCount <= 0)
		{
			throw new ScriptAssertException("_SET_MPCHARA_MOTION: GetActiveMap() fail");
		}

		SCRIPT_DATA_TYPE stackType = stack.GetStackType();
		CMapParts mapParts = null;
		// The parts key may be an int or a string. The first map in active order that holds the
		// parts wins, and any other stack type leaves mapParts null, which throws below.
		switch (stackType)
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
			{
				int idx = ScriptFunc.GetStackInt(stack++);
				for (int i = 0; i < mapCount; i++)
				{
					mapParts = maps[i].GetPlaceParts(idx);
					if (mapParts != null)
					{
						break;
					}
				}

				break;
			}
			case SCRIPT_DATA_TYPE.TYPE_STR:
			{
				string partsName = ScriptFunc.GetStackString(stack++);
				for (int j = 0; j < mapCount; j++)
				{
					mapParts = maps[j].GetPlaceParts(partsName);
					if (mapParts != null)
					{
						break;
					}
				}

				break;
			}
		}

		if (mapParts == null)
		{
			throw new ScriptAssertException("_SET_MPCHARA_MOTION: GetPlaceParts() fail");
		}

		string pieceName = ScriptFunc.GetStackString(stack++);
		CMapPiece mapPiece = mapParts.SearchPiece(pieceName);
		if (mapPiece == null)
		{
			throw new ScriptAssertException("_SET_MPCHARA_MOTION: SearchPiece() fail");
		}

		string motion_path = ScriptFunc.GetStackString(stack++);
		MTN mode = MTN.PLAY;
		if (argc >= 4)
		{
			mode = (MTN)ScriptFunc.GetStackInt(stack++);
		}

		mapPiece.SetMotion(motion_path, mode);
		return true;
	}

	public bool _CTRLC_ROT_BACK(ScriptStack stack, int argc, ref int retry, object obj)
    {
        float yStep = ScriptFunc.GetStackFloat(stack++);
        // Rotates the camera from GetCamera back by the given Y step.
        CCameraControl cc = GetCamera();
        cc.RotBack(yStep);
        return true;
    }

    public bool _DELETE_VILLAGER(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int pos_id = ScriptFunc.GetStackInt(stack++);
        npcload.DeleteVillager(pos_id);
        return true;
    }

	/// <summary>
	/// Searches the main map's POS function points for one named stand_normalN, stand_doorN,
	/// stand_runN or stand_warpN, where N is the stair number. It writes the matched kind (0 to 3),
	/// the point's x, y and z, and its Y rotation to five slots.
	/// </summary>
	public bool _STAIRS_FUNC_POINT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CMap map;
		if ((map = mData.mEventScene.GetMainMap()) == null)
		{
			throw new ScriptAssertException("_STAIRS_FUNC_POINT:Empty main map");
		}
		int stairNo = ScriptFunc.GetStackInt(stack++);
		int type = -1;
		// GetStart and GetEnd bracket the iteration, and GetEnd runs after the loop whether or not
		// a point matched.
		map.FuncPointMngr.GetStart(FP_TYPE.POS);
		CFuncPoint funcPoint;
		while ((funcPoint = map.FuncPointMngr.Get()) != null)
		{
			string[] names = new string[4];
			names[0] = "stand_normal" + stairNo;
			names[1] = "stand_door" + stairNo;
			names[2] = "stand_run" + stairNo;
			names[3] = "stand_warp" + stairNo;
			for (int i = 0; i < 4; i++)
			{
				// Example: stairNo 2 and a point named stand_run2 matches names[2], so type is 2
				// and the loop stops at that point.
				if (Conversion.strcmp(funcPoint.name, names[i]) == 0)
				{
					type = i;
				}
			}

			if (type >= 0)
			{
				break;
			}
		}

		map.FuncPointMngr.GetEnd();
		// When no name matched, Get has returned null, which ends the loop and throws here.
		if (funcPoint == null)
		{
			throw new ScriptAssertException("_STAIRS_FUNC_POINT: not find CFuncPoint");
		}

		Vector3 position = funcPoint.GetPosition();
		Vector3 rotation = funcPoint.GetRotation();
		ScriptFunc.SetStack(stack++, type);
		ScriptFunc.SetStack(stack++, position.x);
		ScriptFunc.SetStack(stack++, position.y);
		ScriptFunc.SetStack(stack++, position.z);
		ScriptFunc.SetStack(stack++, rotation.y);
		return true;
	}

    public bool _RUN_EVENT_BATTLE(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int TILE_NO = 0;
        int btl_lose_off = 0;
        int btlType = 0;
        int[] val = new int[2];
        float map_angle = 0f;
        string mapName = string.Empty;

        // The default angle is rand scaled over a 2π span and shifted by -π. A rand value of 0
        // gives -π, and 32767 gives π.
        map_angle = Conversion.rand() * 6.2831855f / 32767f - 3.1415927f;
        btl_lose_off = 0;
        btlType = 0;
        val[0] = 0;
        val[1] = 0;

        TILE_NO = ScriptFunc.GetStackInt(stack++);
        mapName = ScriptFunc.GetStackString(stack++);
        // Optional arguments are positional. Angle comes from argc 3 or more, lose-off from 4 or
        // more, and the battle type with both values only together from 5 or more.
        if (argc >= 3)
        {
            map_angle = ScriptFunc.GetStackFloat(stack++);
        }

        if (argc >= 4)
        {
            btl_lose_off = ScriptFunc.GetStackInt(stack++);
        }

        if (argc >= 5)
        {
            btlType = ScriptFunc.GetStackInt(stack++);
            val[0] = ScriptFunc.GetStackInt(stack++);
            val[1] = ScriptFunc.GetStackInt(stack++);
        }

        EV_BTL_INFO_SET set = new EV_BTL_INFO_SET();
        set.tile_no = (EV_BTL)TILE_NO;
        // The map is passed by name and resolved to a number here.
        set.map_no = dq_mapinfo.SearchMapNo(mapName);
        set.map_angle = map_angle;
        set.btl_lose_off = btl_lose_off;
        set.btl_type = (EVBTL)btlType;
        set.val[0] = val[0];
        set.val[1] = val[1];
        dq_ctrl_ext.RunDqEventBattle(set);
        return true;
    }

	/// <summary>
	/// Reads a character number, a frame node name and a local point. It transforms the point by
	/// the frame's local-to-world matrix and writes the world x, y and z to three slots.
	/// </summary>
	public bool _CHARA_FRAME_APPLY_MATRIX(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int chr_no = ScriptFunc.GetStackInt(stack++);
		string hand_node = ScriptFunc.GetStackString(stack++);
		// vecStack is advanced three slots before the vector is read and three more after it.
		ScriptStack vecStack = stack;
		vecStack.Add(3);
		Vector3 pos = vecStack.GetVector();
		vecStack.Add(3);
		CCharacter2 character;
		if ((character = this.mData.mEventScene.GetCharacter(chr_no)) == null)
		{
			throw new ScriptAssertException("_CHARA_FRAME_APPLY_MATRIX: mData.mEventScene.GetCharacter() fail chr_no=" + chr_no);
		}

		mgCFrame frame;
		if ((frame = character.GetFrame()) == null)
		{
			throw new ScriptAssertException("_CHARA_FRAME_APPLY_MATRIX: chara.GetFrame() fail");
		}

		// An empty node name uses the character's root frame; a non-empty name must resolve to a
		// subframe or the call throws.
		if (Conversion.strcmp(hand_node, string.Empty) != 0 && (frame = frame.SearchFrame(hand_node)) == null)
		{
			throw new ScriptAssertException("_CHARA_FRAME_APPLY_MATRIX: SearchFrame() fail");
		}

		Matrix4x4 matrix;
		frame.GetLWMatrix(out matrix);
		pos = matrix.MultiplyPoint3x4(pos);
		ScriptFunc.SetStack(stack++, pos.x);
		ScriptFunc.SetStack(stack++, pos.y);
		ScriptFunc.SetStack(stack++, pos.z);
		return true;
	}

	public bool _SET_MAPOBJ_NEAR_DIST(ScriptStack stack, int argc, ref int retry, object obj)
	{
		string partsName = ScriptFunc.GetStackString(stack++);
		string pieceName = ScriptFunc.GetStackString(stack++);
		float near_dist = ScriptFunc.GetStackFloat(stack++);
		CMap map;
		if ((map = mData.mEventScene.GetMainMap()) == null)
		{
			throw new ScriptAssertException("_SET_MAPOBJ_NEAR_DIST:Empty main map");
		}
		CMapParts mapParts = map.GetPlaceParts(partsName);
		if (mapParts == null)
		{
			throw new ScriptAssertException("_SET_MAPOBJ_NEAR_DIST: GetPlaceParts() fail");
		}

		// An empty piece name applies the near distance to the whole parts; otherwise the named
		// piece must exist.
		if (pieceName != string.Empty)
		{
			CMapPiece mapPiece = mapParts.SearchPiece(pieceName);
			if (mapPiece == null)
			{
				throw new ScriptAssertException("_SET_MAPOBJ_NEAR_DIST: SearchPiece() fail");
			}

			mapPiece.SetNearDist(near_dist);
		}
		else
		{
			mapParts.SetNearDist(near_dist);
		}

		return true;
	}
	
	/// <summary>
	/// retry serves as a stage counter across calls. At stage 0 the village background load starts.
	/// Stage 1 waits for the background read, then switches the load function. Stage 2 waits for
	/// the type-1 villager status to reach 0. Stages fall through within one call when already
	/// ready.
	/// </summary>
	public bool _LOAD_VILLAGE_SWITCH(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int ukaji = ScriptFunc.GetStackInt(stack++);
        int v = 0;
        // The second argument is optional and defaults to 0; both values are passed to the
        // starting and switching calls.
        if (argc >= 2)
		{
            v = ScriptFunc.GetStackInt(stack++);
		}

		if (retry == 0)
		{
            npcload.VillageLoadBg(ukaji != 0, v);
			retry = 1;
		}

		if (retry == 1)
		{
			// While ReadBGSync returns true the handler returns with retry still 1, so the next
			// call resumes at this check.
			if (@file.ReadBGSync())
			{
				return true;
			}

            npcload.SwitchVillageLoadFunc(ukaji != 0, v);
			retry = 2;
		}

		if (retry == 2)
		{
			if (npcload.CheckVillagerType1Stat() != 0)
			{
				return true;
			}

			retry = 0;
		}

		// The background read is cleared only when all three stages have completed and retry has
		// been reset to 0.
		@file.ClearReadBG();
		return true;
	}

	public bool _SET_PARTY_TALK_ENABLE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int enable = ScriptFunc.GetStackInt(stack++);
		partytalk.SetPartyTalkEnable(enable);
		return true;
	}

    public bool _PAUSE_VILLAGE_LOAD(ScriptStack stack, int argc, ref int retry, object obj)
    {
        // Exactly one argument is required; a non-zero value pauses village loading and zero
        // resumes it.
        if (argc != 1)
        {
            throw new ScriptAssertException("_PAUSE_VILLAGE_LOAD:Invalid arg num[" + argc + "]");
        }

        int i_pause = ScriptFunc.GetStackInt(stack++);
        bool pause = i_pause != 0;
        npcload.PauseVillageLoad(pause);
        return true;
    }

	public bool _LOAD_MAP_CACHE_BG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		string map_name = string.Empty;
		SCRIPT_DATA_TYPE stackType = stack.GetStackType();
		// The map may be given as a number, resolved through GetMapName, or as a name string.
		switch (stackType)
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
				map_name = dq_mapinfo.GetMapName(ScriptFunc.GetStackInt(stack++));
				break;
			case SCRIPT_DATA_TYPE.TYPE_STR:
				map_name = ScriptFunc.GetStackString(stack++);
				break;
		}

		int mode = 0;
		if (2 <= argc)
		{
			mode = ScriptFunc.GetStackInt(stack++);
		}

		dqCScene scene = (dqCScene)mData.mEventScene;
		int nest = scene.GetChildStack("test");
		mgCStack child_stack = scene.GetStack(nest);
		// This is the same null child-stack case as in _LOAD_CACHE_BEGIN: the cache is left empty
		// and nothing is queued.
		if (child_stack == null)
		{
			@file.InitFileCache(BytePtr.Null, 0, -1);
			return true;
		}

		byte[] buffer = new byte[1048576];
		BytePtr begin = new BytePtr(buffer);
		BytePtr end = begin + buffer.Length;
		@file.InitFileCache(begin, end);
		// Any current background read is broken off before a new one starts, so the queued files
		// go into the fresh 1048576-byte cache.
		@file.BreakReadBG();
		@file.StartReadBG();
		string map_path;
		dq_mapinfo.GetMapPath(out map_path, map_name);
		// Mode 0 queues ext_tbl0 and every other mode queues ext_tbl1. Each extension e produces
		// map_path + "." + e.
		if (mode == 0)
		{
			for (int i = 0; i < this.ext_tbl0.Length; i++)
			{
				string fn = map_path + "." + this.ext_tbl0[i];
				@file.LoadFileCacheBG(fn);
			}
		}
		else
		{
			for (int i = 0; i < this.ext_tbl1.Length; i++)
			{
				string fn = map_path + "." + this.ext_tbl1[i];
				@file.LoadFileCacheBG(fn);
			}
		}

		string fn2;
		// The current script text file is always cached after the map files.
		ScriptFunc.GetScriptTextFullPath(out fn2);
		@file.LoadFileCacheBG(fn2);
		return true;
	}

	public bool _CTRLC_PARAM_RESET(ScriptStack stack, int argc, ref int retry, object obj)
    {
        CCameraControl camera = mData.mEventScene.GetActiveCamera();
        camera.RetDefParam();
        return true;
    }

	public bool _SET_CTRLC_PARAM_HGTOFFS(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Changes the height offset in the parameters of the camera from GetBeforeCamera, not of
		// the active camera.
		CCameraControl beforeCamera = ((dqCScene)mData.mEventScene).GetBeforeCamera();
		CameraParam param = beforeCamera.GetParam();
		float height_offset = ScriptFunc.GetStackFloat(stack++);
		param.height_offset = height_offset;
		return true;
	}

    public bool _SET_VILLAGER_ACTION(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int NpcIndex = ScriptFunc.GetStackInt(stack++);
        int Action = ScriptFunc.GetStackInt(stack++);
        npcload.SetVillagerAction(NpcIndex, Action);
        return true;
    }

    public bool _FIND_ITEM_ENTRY(ScriptStack stack, int argc, ref int retry, object obj)
    {
        int type = ScriptFunc.GetStackInt(stack++);
        Vector3 pos;
        // The position vector is read at the slot after the type argument.
        pos = stack.GetVector();
        dq_evboot.FindItemEntry(type, pos);
        return true;
    }

	public bool _PAUSE_FIELD_BLOCK(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Exactly one argument is required; non-zero pauses field-block loading and zero resumes
		// it.
		if (argc != 1)
		{
			throw new ScriptAssertException("_PAUSE_FIELD_BLOCK: Invalid arg num[" + argc + "]");
		}

		int i_pause = ScriptFunc.GetStackInt(stack++);
		dq_fieldmap.PauseLoadFieldBlock(i_pause != 0);

		return true;
	}

	public bool _GET_CHILD_STACK(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int option = -1;
		// Clears the wait-frame flag that _RELEASE_STACK sets.
		if (mData.mEvInfo.mg_wait_frame_flag)
		{
			mData.mEvInfo.mg_wait_frame_flag = false;
		}

		int stack_no = ScriptFunc.GetStackInt(stack++);
		if (argc >= 2)
		{
			// The option defaults to -1 when no second argument is given.
			option = ScriptFunc.GetStackInt(stack++);
		}

		string stack_name = "Event Stack[" + stack_no + "]";
		// Valid slots are 0 to 7. The slot is checked after the name is built and the option is
		// read, so a bad id still uses up the arguments before throwing.
		if (stack_no < 0 || stack_no >= 8)
		{
			throw new ScriptAssertException("_GET_CHILD_STACK:Invalid stack id[" + stack_no + "]");
		}

		// The new child stack, named "Event Stack[n]", has its id stored in slot n for
		// _RELEASE_STACK and other users of stack_id.
		mData.mEvInfo.stack_id[stack_no] = ((dqCScene)this.mData.mEventScene).GetChildStackDQ(stack_name, option);

		return true;
	}

	public bool _RELEASE_STACK(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int stack_no = ScriptFunc.GetStackInt(stack++);
		if (stack_no < 0 || stack_no >= 8)
		{
			throw new ScriptAssertException("_RELEASE_STACK:Invalid stack id[" + stack_no + "]");
		}

		// The stored id is released, the slot is marked empty with -1, and the wait-frame flag is
		// raised.
		this.mData.mEventScene.ReleaseStack(this.mData.mEvInfo.stack_id[stack_no]);
		this.mData.mEvInfo.stack_id[stack_no] = -1;
		this.mData.mEvInfo.mg_wait_frame_flag = true;
		return true;
	}

	public bool _SET_END_CODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int code = ScriptFunc.GetStackInt(stack++);
		// Only codes 0 to 24 inclusive are accepted.
		if (code < 0 || code > 24)
		{
			throw new ScriptAssertException("_SET_END_CODE: wrong code=" + code);
		}

		this.mData.mEvInfo.ret = code;
		return true;
	}

	public bool _SET_CONTROL_CHRID(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int id = ScriptFunc.GetStackInt(stack++);
		this.mData.mEventScene.SetControlCharaID(id);
		return true;
	}

	public bool _GET_TALK_MES_CODE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Exactly five arguments are required: four inputs followed by one output slot for the
		// message code.
		if (argc != 5)
		{
			throw new ScriptAssertException("_GET_TALK_MES_CODE:Invalid arg num[" + argc + "]");
		}

		int type = ScriptFunc.GetStackInt(stack++);
		int id = ScriptFunc.GetStackInt(stack++);
		int mapNo = ScriptFunc.GetStackInt(stack++);
		int mesNo = ScriptFunc.GetStackInt(stack++);

		int code = ScriptFunc.TalkMesIdMan.GetMessageCode(type, id, mapNo, mesNo);
		ScriptFunc.SetStack(stack++, code);
		return true;
	}

	public bool _GET_VILLAGER_TALKCNT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int villager_id = ScriptFunc.GetStackInt(stack++);
		int talkCnt = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerTalkCnt(villager_id);
		ScriptFunc.SetStack(stack++, talkCnt);
		return true;
	}

	public bool _SET_VILLAGER_TALKCNT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int id = ScriptFunc.GetStackInt(stack++);
		int talkCnt = ScriptFunc.GetStackInt(stack++);
		((dqCScene)mData.mEventScene).VillagerMan.SetVillagerTalkCnt(id, talkCnt);
		return true;
	}

	public bool _GET_TIME_BAND(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The single argument slot receives the current time band as output.
		if (argc != 1)
		{
			throw new ScriptAssertException("_GET_TIME_BAND:Invalid arg num[" + argc + "]");
		}

		ScriptFunc.SetStack(stack++, ((dqCScene)mData.mEventScene).GetNowTimeBand());
		return true;
	}

	/// <summary>
	/// The first argument selects what to write. 0 is progress, 1 is a chapter by index, 2 is a bit
	/// flag, 3 is a counter and 4 is a map counter. Any other selector throws.
	/// </summary>
	public bool _SET_SCENARIO(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CScenario scenario = dq_main.SaveData.Scenario;
		switch (ScriptFunc.GetStackInt(stack++))
		{
			case 0:
			{
				scenario.SetProgress(ScriptFunc.GetStackInt(stack++));
				break;
			}
			case 1:
			{
				int idx = ScriptFunc.GetStackInt(stack++);
				scenario.SetChapter(idx, ScriptFunc.GetStackInt(stack++));
				break;
			}
			case 2:
			{
				int bit = ScriptFunc.GetStackInt(stack++);
				bool flag = ScriptFunc.GetStackBool(stack++);
				scenario.SetBitFlag(bit, flag);
				// Setting bit 121 to true also calls ResetMithiaDist on the save data; clearing
				// that bit does not.
				if (bit == 121 && flag)
				{
					dq_main.SaveData.ResetMithiaDist();
				}
				break;
			}
			case 3:
			{
				int i = ScriptFunc.GetStackInt(stack++);
				scenario.SetCounter(i, ScriptFunc.GetStackInt(stack++));
				break;
			}
			case 4:
			{
				int i = ScriptFunc.GetStackInt(stack++);
				scenario.SetMapCounter(i, ScriptFunc.GetStackInt(stack++));
				break;
			}
			default:
				throw new ScriptAssertException("_SET_SCENARIO:Invalid type");
		}

		return true;
	}

	/// <summary>
	/// Reads save-data scenario values by selector. argc counts the selector, any index and the
	/// output slot, so selector 0 needs exactly 2 and selectors 1 to 4 need exactly 3.
	/// </summary>
	public bool _GET_SCENARIO(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CScenario scenario = dq_main.SaveData.Scenario;
		int value = -1;
		switch (ScriptFunc.GetStackInt(stack++))
		{
			case 0:
				if (argc != 2)
				{
					throw new ScriptAssertException("_GET_SCENARIO:Invalid arg num[" + argc + "]");
				}

				value = scenario.GetProgress();
				ScriptFunc.SetStack(stack++, value);
				break;
			case 1:
			{
				if (argc != 3)
				{
					throw new ScriptAssertException("_GET_SCENARIO:Invalid arg num[" + argc + "]");
				}

				int idx = ScriptFunc.GetStackInt(stack++);
				value = scenario.GetChapter(idx);
				ScriptFunc.SetStack(stack++, value);
				break;
			}
			case 2:
			{
				if (argc != 3)
				{
					throw new ScriptAssertException("_GET_SCENARIO:Invalid arg num[" + argc + "]");
				}

				int n = ScriptFunc.GetStackInt(stack++);
				bool bitFlag = scenario.GetBitFlag(n);
                if (bitFlag)
                {
                    value = 1;
                }
                else
                { 
				    value = 0;
                }

				// For bit flags the boolean itself is written to the output slot.
				ScriptFunc.SetStack(stack++, bitFlag);
				break;
			}
			case 3:
			{
				if (argc != 3)
				{
					throw new ScriptAssertException("_GET_SCENARIO:Invalid arg num[" + argc + "]");
				}

				int i = ScriptFunc.GetStackInt(stack++);
				value = scenario.GetCounter(i);
				ScriptFunc.SetStack(stack++, value);
				break;
			}
			case 4:
			{
				if (argc != 3)
				{
					throw new ScriptAssertException("_GET_SCENARIO:Invalid arg num[" + argc + "]");
				}

				int i = ScriptFunc.GetStackInt(stack++);
				value = scenario.GetMapCounter(i);
				ScriptFunc.SetStack(stack++, value);
				break;
			}
			default:
				throw new ScriptAssertException("_GET_SCENARIO:Invalid type");
		}

		return true;
	}

	/// <summary>
	/// Reads a map as a number or name, then two scene arguments, and optionally near_num and
	/// near_disp_num. It loads the map's villager config, sets up the village and loads the
	/// villager script into event stack slot 0.
	/// </summary>
	public bool _LOAD_VILL_SCENE_DATA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		string map_name = string.Empty;
		VILLAGER_LOADINFO vInfo = new VILLAGER_LOADINFO();
		// Clears the wait-frame flag that _RELEASE_STACK sets.
		if (mData.mEvInfo.mg_wait_frame_flag)
		{
			mData.mEvInfo.mg_wait_frame_flag = false;
		}

		dqCScene scene = (dqCScene)mData.mEventScene;
		SCRIPT_DATA_TYPE stackType = stack.GetStackType();
		switch (stackType)
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
				map_name = dq_mapinfo.GetMapName(ScriptFunc.GetStackInt(stack++));
				break;
			case SCRIPT_DATA_TYPE.TYPE_STR:
				map_name = ScriptFunc.GetStackString(stack++);
				break;
		}

		int scene_arg0 = ScriptFunc.GetStackInt(stack++);
		int scene_arg1 = ScriptFunc.GetStackInt(stack++);
		int map_no;
		// Only the first six characters of a longer name are used for the map-number lookup; for
		// example, "abcdef_x" is looked up as "abcdef".
		if (map_name.Length > 6)
		{
			map_no = dq_mapinfo.SearchMapNo(map_name.Substring(0, 6));
		}
		else
		{
			map_no = dq_mapinfo.SearchMapNo(map_name);
		}

		// The config path uses the full map name, not the six-character prefix.
		string cfg_path = VILLPOS_PATH + map_name + ".cfg";
		npcload.InitVillagerSceneData(scene);
		npcload.PresetVillagerSceneData(scene);
		BytePtr source;
		int src_size;
		// When the config buffer is not available, the handler returns after initialising and
		// presetting the scene data but before loading anything.
		if (!(bool)(source = (BytePtr)GetLoadBGBuff(cfg_path, out src_size)))
		{
			return true;
		}

		npcload.LoadVillagerSceneData(source, src_size, scene, map_no, scene_arg0, scene_arg1);
		vInfo.map_no = map_no;
		// Near counts are read only when argc is exactly 5; otherwise vInfo keeps its constructed
		// values.
		if (argc == 5)
		{
			vInfo.near_num = ScriptFunc.GetStackInt(stack++);
			vInfo.near_disp_num = ScriptFunc.GetStackInt(stack++);
		}

		npcload.SetVillageConfigData(scene, ref vInfo);
		// Village loading is left paused after configuration; _PAUSE_VILLAGE_LOAD with 0 resumes
		// it.
		npcload.PauseVillageLoad(true);
		int stack_no;
		// An existing id in slot 0 is reused; otherwise a VILLCHILDSTACK child stack is created.
		// The id is stored back into slot 0 so later calls reuse it and _RELEASE_STACK 0 can free
		// it.
		if (mData.mEvInfo.stack_id[0] >= 0)
		{
			stack_no = this.mData.mEvInfo.stack_id[0];
		}
		else
		{
			stack_no = scene.GetChildStack(VILLCHILDSTACK);
		}

		mgCStack vill_stack = scene.GetStack(stack_no);
		npcload.LoadVillagerScript(scene, map_no, vill_stack);
		mData.mEvInfo.stack_id[0] = stack_no;
		return true;
	}

	public bool _EVENT_BOOT_CLEAR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		ScriptFunc.EventBootCtrl.Initialize();
		return true;
	}

	/// <summary>
	/// Registers an event trigger by type. Types 0, 1 and 3 take a position and a distance, for the
	/// far, run and near variants. Type 2 takes a time. Any other type throws.
	/// </summary>
	public bool _EVENT_BOOT_ENTRY(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int type = ScriptFunc.GetStackInt(stack++);
		int event_no = ScriptFunc.GetStackInt(stack++);
		switch (type)
		{
			case 0:
			{
				Vector3 position = stack.GetVector();
				// GetVector is followed by Add(3), so the distance is read from the slot after the
				// three vector components.
				stack.Add(3);
				float dist = ScriptFunc.GetStackFloat(stack++);
				ScriptFunc.EventBootCtrl.EntryDistFar(event_no, position, dist);
				break;
			}
			case 1:
			{
				Vector3 position = stack.GetVector();
				stack.Add(3);
				float dist = ScriptFunc.GetStackFloat(stack++);
				ScriptFunc.EventBootCtrl.EntryDistRun(event_no, position, dist);
				break;
			}
			case 2:
			{
				float time = ScriptFunc.GetStackFloat(stack++);
				ScriptFunc.EventBootCtrl.EntryTimer(event_no, time);
				break;
			}
			case 3:
			{
				Vector3 position = stack.GetVector();
				stack.Add(3);
				float dist = ScriptFunc.GetStackFloat(stack++);
				ScriptFunc.EventBootCtrl.EntryDistNear(event_no, position, dist);
				break;
			}
			default:
				throw new ScriptAssertException("_EVENT_BOOT_ENTRY: wrong type=" + type);
		}

		return true;
	}
}
