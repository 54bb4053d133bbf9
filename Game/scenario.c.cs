/*
 * Script-callable commands for scripted events. Each one pops its arguments from a ScriptStack in
 * order, acts on the current event scene, camera, villagers, lighting, field maps or save data,
 * and then writes its results into the stack slots that follow. argc counts the input arguments
 * and the output slots together, so several commands choose which outputs to write from argc
 * alone. Commands that load data in the background set retry to 1 and return, so that a later pass
 * can continue, and they set retry back to 0 when the work is done. Every command returns true,
 * and a bad argument raises ScriptAssertException.
 */
using System;
using UnityEngine;

	public partial class ScriptExtFunctionCode
	{

	/// <summary>
	/// Pops a character id and a draw state, then casts the state int straight to EQUIP_DRAW for
	/// that character.
	/// </summary>
	public bool _EQUIP_DRAW_ONOFF(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int chr_id;
		int new_state;
		dqCScene scene = (dqCScene)mData.mEventScene;

		chr_id = ScriptFunc.GetStackInt(stack++);
		new_state = ScriptFunc.GetStackInt(stack++);

		dq_mainchara.EquipDrawOnOff(scene, chr_id, (EQUIP_DRAW)new_state);
		return true;
	}

	/// <summary>
	/// Switches the controlled character over several passes. On the first pass it records the
	/// current id in mData.mPrev_ch_id, because later passes have to read it back from there. If
	/// the new id differs, it starts a background load of the new pack and returns with retry 1.
	/// Later passes keep returning while ReadBGSync reports true. After that it builds the pack and
	/// drops the previous character's extra motions. If the ids already match, the switch happens
	/// in one pass.
	/// </summary>
	public bool _LOAD_CONTROL_CHARA(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int new_chr_id;
		int prev_chr_id;
		string pack2_name;
		dqCScene scene = (dqCScene)mData.mEventScene;

		new_chr_id = ScriptFunc.GetStackInt(stack++);

		// retry is 0 only on the first pass. Later passes must reuse the stored id, because by
		// then the scene may no longer report the original one.
		if (retry == 0)
		{
			prev_chr_id = scene.GetControlCharaID();
			mData.mPrev_ch_id = prev_chr_id;
		}
		else
		{
			prev_chr_id = mData.mPrev_ch_id;
		}
		
		if (new_chr_id != prev_chr_id)
		{
			// The load is started only once. Its buffer is the scene's shared read buffer.
			if (retry == 0)
			{
				pack2_name = dq_mainchara.LoadControlCharaPack2_name(new_chr_id);
				if (String.IsNullOrEmpty(pack2_name)) {
					throw new ScriptAssertException("_LOAD_CONTROL_CHARA: LoadControlCharaPack2_name() fail");
				}
				FileBytePtr data = (FileBytePtr)scene.GetReadBufferEasy();
				if (!file.LoadFileBG(pack2_name, ref data)) {
					throw new ScriptAssertException("_LOAD_CONTROL_CHARA: LoadFileBG() fail");
				}
				
				retry = 1;
				return true;
			}

			// The pass ends here with retry 1 while ReadBGSync returns true. Building the pack
			// before that point would work from a buffer that is not yet complete.
			if (file.ReadBGSync())
			{
				retry = 1;
				return true;
			}

			// The previous character's extra motions are removed before the new pack is built, so
			// both sets are never attached at the same time.
			FileBytePtr buff = dq_mainchara.LoadControlCharaPack2(scene, new_chr_id, prev_chr_id, false);

			CCharacter2 prev_chr = scene.GetCharacter(prev_chr_id);
			dq_mainchara.DeleteControlCharaExtMot(prev_chr);
			
			dq_mainchara.BuildControlCharaPack(scene, buff, new_chr_id);
		}
		// This runs on both paths, so even a same-id call resets equipment drawing to
		// EQUIP_DRAW_WEAPON.
		scene.ChangeChara(new_chr_id);
		dq_mainchara.EquipDrawOnOff(scene, new_chr_id, EQUIP_DRAW.EQUIP_DRAW_WEAPON);

		retry = 0;
		return true;
	}

	public bool _SET_OFFSET_OFS(ScriptStack stack,int argc, ref int retry, object obj )
	{
		Vector3 ofs;

		// GetVector reads three consecutive values, and Add(3) then moves the stack past them.
		// Every vector read in this file uses this pattern.
		ofs = stack.GetVector(); 
		stack.Add(3);
		
		CCameraControl camera = GetCamera();
		camera.SetOffsetOfs(ofs);
		return true;
	}

	public bool _RESET_OFFSET_OFS(ScriptStack stack,int argc, ref int retry, object obj )
	{
		CCameraControl camera = mData.mEventScene.GetActiveCamera();
		camera.ResetOffsetOfs();

		return true;
	}

	/// <summary>
	/// Pushes false for a party index outside 0..3 without asking the save data. For example, -1 or
	/// 4 both give false.
	/// </summary>
	public bool _CHECK_CHARA_NOW_PARTY(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int chr_index;

		chr_index = ScriptFunc.GetStackInt(stack++);
		
		if (chr_index < 0 || 3 < chr_index)
		{
			ScriptFunc.SetStack(stack++, false);
		}
		else
		{
			CUserData userdata = dq_main.SaveData.UserData;
			ScriptFunc.SetStack(stack++,userdata.CheckCharaNowParty(chr_index));
		}
		return true;
	}

	public bool _EVCMR_CTRL_MODE(ScriptStack stack,int argc, ref int retry, object obj )
	{
		// The new camera control mode also clears mesExit and actExit on App.mainEvent.
		mData.mEvInfo.cmr_ctrl_mode = ScriptFunc.GetStackInt(stack++);
		Debug.Log("_EVCMR_CTRL_MODE() cmr_ctrl_mode=" + mData.mEvInfo.cmr_ctrl_mode);
		App.mainEvent.mesExit = 0;
		App.mainEvent.actExit = 0;
		return true;
	}

	public bool _LOAD_CASHE_FIELD(ScriptStack stack,int argc, ref int retry, object obj )
	{
		string field_name = string.Empty;

		// The area argument is optional. With argc 1 the area stays -1 and is cast to FIELD_AREA
		// unchanged.
		field_name = ScriptFunc.GetStackString(stack++);
		int area = -1;
		if (argc >= 2)
		{
			area = ScriptFunc.GetStackInt(stack++);
		}

		dq_fieldmap.LoadCacheFieldBlockData((dqCScene)mData.mEventScene, field_name, (FIELD_AREA)area);

		return true;
	}

	public bool _CANCEL_LOAD_FIELD(ScriptStack stack,int argc, ref int retry, object obj )
	{
		dq_fieldmap.CancelLoadFieldBlock();
		return true;
	}

	/// <summary>
	/// Looks up the event point of door door_no in map map_id. It pushes x, y and z, then only the
	/// y rotation. With argc 7 it also pushes a found flag, and with argc 8 it pushes the point's
	/// param3 as well.
	/// </summary>
	public bool _SEARCH_DOOR_POS(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int map_id, door_no;
		string field_name = string.Empty;

		map_id  = ScriptFunc.GetStackInt(stack++);
		door_no = ScriptFunc.GetStackInt(stack++);

		field_name = dq_mapinfo.GetMapName(map_id);
		// An unknown map returns at once and writes none of the output slots.
		if (field_name == string.Empty)
			return true;

		// At most 28 active maps are searched.
		CMap[] fmap = new CMap[28];
		int num;
		dqCScene scene = (dqCScene)mData.mEventScene;
		
		num = scene.GetActiveMap(fmap, 28);
		if (num <= 0)
			return true;
		
		CFuncPoint fp = null;
		bool find = false;
		for (int i = 0; i < num; i++)
		{
			fmap[i].FuncPointMngr.GetStart(FP_TYPE.EVENT);
			while ((fp = fmap[i].FuncPointMngr.Get()) != null)
			{
				// An event point matches when its string is the map name or "exit" and its param1
				// equals door_no.
				if (Conversion.strcmp(fp.event_data.str, field_name) == 0 || Conversion.strcmp(fp.event_data.str, "exit") == 0)
				{
					if (fp.event_data.param1 == door_no)
					{
						find = true;
						break;
					}
				}
			}
			// GetEnd runs for each map whose iteration was started, and it runs before the outer
			// break, so the search always leaves the point manager closed.
			fmap[i].FuncPointMngr.GetEnd();
			if (find)
				break;
		}

		if (!find || fp == null)
		{
			// On failure the four position and rotation slots are skipped, not written. The found
			// flag then lands in the fifth output slot, the same place it has on success.
			stack.Add(4);
			if (argc >= 7)
			{
				ScriptFunc.SetStack(stack++, false);
			}
			return true;
		}

		Vector3 pos;
		Vector3 rot;
		pos = fp.GetPosition();
		rot = fp.GetRotation();

		ScriptFunc.SetStack(stack++, pos.x);
		ScriptFunc.SetStack(stack++, pos.y);
		ScriptFunc.SetStack(stack++, pos.z);

		ScriptFunc.SetStack(stack++, rot.y);

		if (argc >= 7)
		{
			ScriptFunc.SetStack(stack++, true);
		}

		if (argc >= 8)
		{
			ScriptFunc.SetStack(stack++, fp.event_data.param3);
		}

		return true;
	}

	/// <summary>
	/// The key manager is checked before argc. A missing manager fails even when the argument count
	/// is right.
	/// </summary>
	public bool _CHECK_KEY_CONDITION(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int type;
		int ret;
		
		CRoomKeyManager keyManager = CRoomKeyManager.GetRoomKeyManager();
		if (keyManager == null) {
			throw new ScriptAssertException("_CHECK_KEY_CONDITION: CRoomKeyManager.GetRoomKeyManager() fail");
		}

		if (argc != 2) {
			throw new ScriptAssertException("_CHECK_KEY_CONDITION:Invalid arg num[" + argc + "]");
		}

		type = ScriptFunc.GetStackInt(stack++);
		
		dqCScene scene = (dqCScene)mData.mEventScene;
		ret = keyManager.Check(scene, type);
		
		ScriptFunc.SetStack(stack++, ret);
		
		return true;
	}

	/// <summary>
	/// Casts a ray from start to end against map collision, using atr as the character pass
	/// attribute. hit is 1 on contact and -1 otherwise. On a hit, pos is the converted contact
	/// point and vec is the normalized reflection of the direction from start about the surface
	/// normal. On a miss, pos and vec stay zero.
	/// </summary>
	public bool _CHECK_HIT(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int atr;
		Vector3 start, end;
		Vector3 pos = Vector3.zero;
		Vector3 vec = Vector3.zero;
		int hit;

		atr = ScriptFunc.GetStackInt(stack++);
		start = stack.GetVector();
		stack.Add(3);
		end = stack.GetVector();
		stack.Add(3);

		hit = -1;
		RaycastHit hit_info;
		if (move.UnityCheckHit(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, start, end, out hit_info, true, (COLATR_CHARA_PASS)atr)) {
			hit = 1;
			pos = Conversion.ToDQ8Pos(hit_info.point);
			Vector3 nrm = CCPoly.ConvertNormal(hit_info);
			mg_calc.mgReflectionPlane(nrm, pos, start, out vec);
			mg_calc.mgVu0Normalize(out vec, vec);
		}

		// The inputs take seven slots (atr plus two vectors), so argc - 7 is the number of
		// outputs. argc 8 gives hit, 9 gives pos.y and hit, 11 gives pos and hit, and 14 gives
		// pos, vec and hit. The hit flag always comes last.
		switch (argc)
		{
			case 8:
				ScriptFunc.SetStack(stack++, hit);
				break;

			case 9:
				ScriptFunc.SetStack(stack++, pos.y);
				ScriptFunc.SetStack(stack++, hit);
				break;

			case 11:
				ScriptFunc.SetStack(stack++, pos.x);
				ScriptFunc.SetStack(stack++, pos.y);
				ScriptFunc.SetStack(stack++, pos.z);
				ScriptFunc.SetStack(stack++, hit);
				break;

			case 14:
				ScriptFunc.SetStack(stack++, pos.x);
				ScriptFunc.SetStack(stack++, pos.y);
				ScriptFunc.SetStack(stack++, pos.z);
				ScriptFunc.SetStack(stack++, vec.x);
				ScriptFunc.SetStack(stack++, vec.y);
				ScriptFunc.SetStack(stack++, vec.z);
				ScriptFunc.SetStack(stack++, hit);
				break;

			default:
				throw new ScriptAssertException("_CHECK_HIT:Invalid arg num[" + argc + "]");
		}

		return true;
	}

	/// <summary>
	/// Runs a collision move check from now along mov and pushes the resolved position. When obj is
	/// a villager event, it also sets that villager's footstep sound number from the floor polygon.
	/// </summary>
	public bool _MOVE_CHECK(ScriptStack stack,int argc, ref int retry, object obj )
	{
		Vector3 v;
		Vector3 now = stack.GetVector(); 
		stack.Add(3);
		Vector3 mov = stack.GetVector();
		stack.Add(3);
		// This sum is only a starting value. UnityMoveCheck writes v again as its out parameter.
		mg_calc.mgAddVector(out v, now, mov);
		
		MoveCheckInfo mchk_info = new MoveCheckInfo();
		CVillEvent vill_ev = obj as CVillEvent;

		dqCScene scene = null;
		
		if (vill_ev == null)
		{
			// Without a villager the collision width is 10. A villager starts at 7.4 and uses its
			// stored collision width when the villager manager has an entry for it.
			mchk_info.width = 10.0f;
		}
		else
		{
			mchk_info.width = 7.4f;

			scene = ((dqCScene)vill_ev.scene);
			if (scene != null)
			{
			CVillage_load_stateinfo vill_info = scene.VillagerMan.GetVillagerInfoCharaID(vill_ev.chara_id);
				if (vill_info != null)
				{
					mchk_info.width = vill_info.GetColWidth();
				}
			}
		}

		move.UnityMoveCheck(COL_SELECT.CHARA, UNITY_COL_FLAG.Map, now, ref mov, out v, ref mchk_info);

		// scene is non-null only on the villager path, so plain calls skip the footstep logic.
		if (scene != null)
		{
			CMap map = scene.GetMainMap();
			if (map != null)
			{
				// Without a controlled character, dist stays 300. That is above the 40 limit, so
				// the footstep sound is set to 0.
				float dist = 300.0f;
				CCharacter2 chr = scene.GetControlChara();
				if (chr != null)
				{
					Vector3 pos = chr.GetPosition();
					dist = Conversion.fabs(pos.y - now.y);
				}

				CCharacter2 vp_chr = scene.GetCharacter(vill_ev.chara_id);
				// Footsteps are silenced when the villager is more than 40 units above or below
				// the controlled character. For example, a character at y 100 and a villager at y
				// 150 gives 50, so the sound is set to 0.
				if (40.0f < dist)
				{
					vp_chr.SetFootSeNo(0);
				}
				else
				{
					COLATR_CHARA_FOOT foot = mchk_info.fpoly.attr.foot;
					// A floor polygon with no foot attribute falls back to the main map's default
					// foot id.
					if (foot == COLATR_CHARA_FOOT.NONE)
						foot = map.GetDefFootID();
					
					vp_chr.SetFootSeNo((int)foot);
				}
			}
		}
		
		ScriptFunc.SetStack(stack++, v.x);
		ScriptFunc.SetStack(stack++, v.y);
		ScriptFunc.SetStack(stack++, v.z);
		
		return true;
	}

	public bool _SET_LOADBG_SOUND(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int sound_num;
		string se_file;

		sound_num = ScriptFunc.GetStackInt(stack++);

		dqCScene scene = ((dqCScene)mData.mEventScene);

		// The sound number has to map to an event sound file, or the command asserts.
		if (!scene.GetDefEventSeFile(sound_num, out se_file)) {
			throw new ScriptAssertException("_SET_LOADBG_SOUND: GetDefEventSeFile() fail");
		}

		mgCMemory mem = mData.mEventScene.GetReadMemory();
		FileBytePtr bin_data = (FileBytePtr)mem.StartStackMode(2, 0, 64);
		mem.EndStackMode();
		mem.Free((BytePtr)bin_data);

		// A background read still reported by ReadBGSync is broken off before the new one starts.
		if (file.ReadBGSync()) {
			file.BreakReadBG();
		}

		file.StartReadBG();

		int read_num;
		if (!file.LoadFileBG(se_file, ref bin_data, out read_num)) {
			throw new ScriptAssertException("_SET_LOADBG_SOUND: LoadFileBG() fail");
		}

		return true;
	}

	public bool _SET_PARTY_NPCID(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int npc_id;

		npc_id = ScriptFunc.GetStackInt(stack++);

		((dqCScene)mData.mEventScene).SetPartyNPCID(npc_id);
		
		return true;
	}

	/// <summary>
	/// After the NPC is removed from the party, the NPC talk button setup is refreshed for the
	/// scene.
	/// </summary>
	public bool _DELETE_PARTY_NPCID(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int npc_id;

		npc_id = ScriptFunc.GetStackInt(stack++);

		((dqCScene)mData.mEventScene).DeletePartyNPCID(npc_id);
		
		dqCScene scene = (dqCScene)mData.mEventScene;
		npcload.PresetNPCTalkButton(scene);
		
		return true;
	}

	public bool _CREATE_ROTATION(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int slot;
		int scid;
		string node_name;

		slot = ScriptFunc.GetStackInt(stack++);
		scid = ScriptFunc.GetStackInt(stack++);
		node_name = ScriptFunc.GetStackString(stack++);

		// Character ids below 20 are rejected before any lookup.
		if (scid < 20) {
			throw new ScriptAssertException("_CREATE_ROTATION: wrong chr_id=" + scid);
		}

		CCharacter2 chr = mData.mEventScene.GetCharacter(scid);
		if (chr == null) {
			throw new ScriptAssertException("_CREATE_ROTATION: mData.mEventScene.GetCharacter() fail chr_id="+ scid);
		}

		mgCFrame curFrame;
		curFrame = chr.GetFrame();
		if (curFrame == null) {
			throw new ScriptAssertException("_CREATE_ROTATION: GetFrame() fail");
		}
		
		// An empty node name gives the rotation to the character's root frame. Otherwise the named
		// child frame must exist.
		if (node_name != string.Empty)
		{
			curFrame = curFrame.SearchFrame(node_name);
			if (curFrame == null) {
				throw new ScriptAssertException("_CREATE_ROTATION: SearchFrame() fail");
			}
		}
		
		curFrame.CreateRotation();
		return true;
	}

	public bool _DOF_CHANGE_PARAM(ScriptStack stack,int argc, ref int retry, object obj )
	{
		if (argc <= 1)
		{
		}
		else
		{
			float dist;
			int kernel_size;
			float ndist;
			float fdist;
			
			dist        = ScriptFunc.GetStackFloat(stack++);
			kernel_size = ScriptFunc.GetStackInt(stack++);
			ndist = ScriptFunc.GetStackFloat(stack++);
			fdist = ScriptFunc.GetStackFloat(stack++);
		}
		return true;
	}

	public bool _GRAYSCALE_FILTER(ScriptStack stack,int argc, ref int retry, object obj )
	{
		if (argc <= 1)
		{
		}
		else
		{
			int type;
			int wk;
			int avm;
			int xtr;

			type = ScriptFunc.GetStackInt(stack++);
			wk   = ScriptFunc.GetStackInt(stack++);
			avm  = ScriptFunc.GetStackInt(stack++);
			xtr  = ScriptFunc.GetStackInt(stack++);
		}
		return true;
	}

	public bool _GET_VILL_MESSAGE_SE(ScriptStack stack,int argc, ref int retry, object obj )
	{
		// Expects exactly one input (the villager unique id) and one output, the villager's
		// message sound number.
		if (argc != 2)
		{
			throw new ScriptAssertException("_GET_VILL_MESSAGE_SE: argc="+ argc);
		}

		int uqid;
		uqid = ScriptFunc.GetStackInt(stack++);
		
		int mes_se_no = ((dqCScene)mData.mEventScene).VillagerMan.GetVillagerMessageSe(uqid);
		ScriptFunc.SetStack(stack++, mes_se_no);

		return true;
	}

	public bool _SET_CAMERA_NPOS(ScriptStack stack,int argc, ref int retry, object obj )
	{
		CCameraControl cameraControl = mData.mEventScene.GetActiveCamera();
		if (cameraControl == null) {
			throw new ScriptAssertException("_SET_CAMERA_NPOS: GetActiveCamera() fail");
		}

		Vector3 next_pos = stack.GetVector();
		stack.Add(3);

		cameraControl.SetNextPos(next_pos);
		return true;
	}

	public bool _SET_CAMERA_NREF(ScriptStack stack,int argc, ref int retry, object obj )
	{
		CCameraControl cameraControl = mData.mEventScene.GetActiveCamera();
		if (cameraControl == null)
		{
			throw new ScriptAssertException("_SET_CAMERA_NREF: GetActiveCamera() fail");
		}

		Vector3 next_ref;
		next_ref.x = ScriptFunc.GetStackFloat(stack++);
		next_ref.y = ScriptFunc.GetStackFloat(stack++);
		next_ref.z = ScriptFunc.GetStackFloat(stack++);
		cameraControl.SetNextRef(next_ref);

		return true;
	}

	/// <summary>
	/// The three output slots must all be present. The next camera position is pushed as x, y and
	/// z.
	/// </summary>
	public bool _GET_CAMERA_NPOS(ScriptStack stack,int argc, ref int retry, object obj )
	{
		if (argc < 3)
		{
			throw new ScriptAssertException("_GET_CAMERA_NPOS:Invalid arg num[" + argc + "]");
		}

		CCameraControl camera = GetCamera();
		if (camera == null)
		{
			throw new ScriptAssertException("_GET_CAMERA_NPOS: GetCamera() fail");
		}
		Vector3 next_pos = camera.GetNextPos();
		ScriptFunc.SetStack(stack++, next_pos.x);
		ScriptFunc.SetStack(stack++, next_pos.y);
		ScriptFunc.SetStack(stack++, next_pos.z);
		
		return true;
	}

	/// <summary>
	/// Same as _GET_CAMERA_NPOS, but for the camera's next reference point.
	/// </summary>
	public bool _GET_CAMERA_NREF(ScriptStack stack,int argc, ref int retry, object obj )
	{
		if (argc < 3)
		{
			throw new ScriptAssertException("_GET_CAMERA_NREF:Invalid arg num[" + argc + "]");
		}

		CCameraControl camera = GetCamera();
		if (camera == null)
		{
			throw new ScriptAssertException("_GET_CAMERA_NPOS: GetCamera() fail");
		}
		Vector3 next_ref = camera.GetNextRef();
		ScriptFunc.SetStack(stack++, next_ref.x);
		ScriptFunc.SetStack(stack++, next_ref.y);
		ScriptFunc.SetStack(stack++, next_ref.z);

		return true;
	}

	public bool _GET_VILL_CHARAID(ScriptStack stack,int argc, ref int retry, object obj )
	{
		CVillagerManager vill_man = ((dqCScene)mData.mEventScene).VillagerMan;
		int unique = ScriptFunc.GetStackInt(stack++);
		int scene_chr_id = vill_man.GetSceneCharaID(unique);
		// A negative scene id is only logged. It is still pushed, so the script receives the
		// negative value.
		if (scene_chr_id < 0) {
			Debug.Log("_GET_VILL_CHARAID() fail unique=" + unique);
		}
		ScriptFunc.SetStack(stack++, scene_chr_id);
		return true;
	}

	public bool _GET_VILL_UNIQUE(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int chr_id;

		chr_id = ScriptFunc.GetStackInt(stack++);

		CVillagerManager vill_man = ((dqCScene)mData.mEventScene).VillagerMan;
		// The reverse of _GET_VILL_CHARAID: the unique id of the villager with scene character id
		// chr_id, or -1 when no villager has it.
		int i = vill_man.ConvertCharaIDtoUniqueID(chr_id);

		ScriptFunc.SetStack(stack++, i);

		return true;
	}


	public bool _RELEASE_NPC_STACK(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int ctrl;
		ctrl = ScriptFunc.GetStackInt(stack++);
		
		// Any nonzero ctrl is passed as true.
		npcload.ReleaseNPCFixStack((dqCScene)mData.mEventScene, ctrl != 0);
		return true;
	}

	public bool _RELOCATE_NPC_STACK(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int slot;
		slot = ScriptFunc.GetStackInt(stack++);
		
		npcload.RelocateNPCStack(slot);
		return true;
	}

	/// <summary>
	/// Pops a villager unique id and a type. Type 0 pushes the three initial position components
	/// and type 1 pushes the initial rotation. Any other type pushes nothing, so its output slots
	/// keep their old contents.
	/// </summary>
	public bool _GET_VILLCHR_INITPRM(ScriptStack stack,int argc, ref int retry, object obj )
	{
		CVillagerManager villChr = ((dqCScene)mData.mEventScene).VillagerMan;
		int uqid = ScriptFunc.GetStackInt(stack++);

		CVillage_load_stateinfo load_info = villChr.GetVillagerInfoUniqueID(uqid);
		if (load_info == null) {
			throw new ScriptAssertException("_GET_VILLCHR_INITPRM: GetVillagerInfoCharaID( unique) fail unique=" + uqid);
		}

		int type;
		type = ScriptFunc.GetStackInt(stack++);
		switch (type)
		{
			case 0:
				ScriptFunc.SetStack(stack++, load_info.init_pos[0]);
				ScriptFunc.SetStack(stack++, load_info.init_pos[1]);
				ScriptFunc.SetStack(stack++, load_info.init_pos[2]);
				break;

			case 1:
				ScriptFunc.SetStack(stack++, load_info.init_rot);
				break;
		}

		return true;
	}

	public bool _LOAD_FIELD(ScriptStack stack,int argc, ref int retry, object obj )
	{
		string field_name = string.Empty;
		field_name = ScriptFunc.GetStackString(stack++);

		// A nonzero result means the field block is still loading, so the pass ends with retry 1.
		if (dq_fieldmap.LoadFieldBlockData((dqCScene)mData.mEventScene, field_name, FIELD_AREA.INVALID) != 0)
		{
			retry = 1;
			return true;
		}
		retry = 0;
		
		// The boot index is read only after loading has finished. Until then, the second argument
		// is left on the stack.
		int new_index;
		new_index = ScriptFunc.GetStackInt(stack++);
		dq_main.EvBoot.SetBootTask(1, new_index);
		
		return true;
	}

	public bool _SET_DIST_CLIP_FLAG(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int chr_id;
		int on;

		chr_id = ScriptFunc.GetStackInt(stack++);
		on     = ScriptFunc.GetStackInt(stack++);

		CCharacter2 chr = mData.mEventScene.GetCharacter(chr_id);
		if (chr == null)
		{
			throw new ScriptAssertException("_SET_DIST_CLIP_FLAG: mData.mEventScene.GetCharacter() fail chrid=" + chr_id);
		}
		// The distance clip flag follows on, but the fade flag is always set to true.
		chr.SetDistClipFlag(on != 0);
		chr.SetFadeFlag(true);

		// Far and near distances are optional and need argc 4 or more. The far distance comes
		// first.
		if (argc >= 4)
		{
			int far_distance;
			int near_distance;

			far_distance  = ScriptFunc.GetStackInt(stack++);
			near_distance = ScriptFunc.GetStackInt(stack++);

			chr.SetFarDist(far_distance);
			chr.SetNearDist(near_distance);
		}
		return true;
	}

	public bool _SET_CHARA_WIND(ScriptStack stack,int argc, ref int retry, object obj )
	{
		CCharacter2 obj_chr;

		int chr_id;
		float wind_power;
		Vector3 wind_vec;

		chr_id = ScriptFunc.GetStackInt(stack++);
		wind_power = ScriptFunc.GetStackFloat(stack++);
		wind_vec = stack.GetVector();
		stack.Add(3);

		// Asserts when mData has no character for chr_id.
		obj_chr = mData.GetCharacter(chr_id);
		if (obj_chr == null)
		{
			throw new ScriptAssertException("_SET_CHARA_WIND:No chara["+chr_id+"]");
		}
		
		return true;
	}

	public bool _SET_MAP_FLAG(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int map_id;
		int on;

		map_id = ScriptFunc.GetStackInt(stack++);
		on     = ScriptFunc.GetStackInt(stack++);

		dq_main.SaveData.SetMapFlagOnOff(map_id, on != 0);
		
		return true;
	}

	public bool _GET_MAP_FLAG(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int map_id;
		int on;

		map_id = ScriptFunc.GetStackInt(stack++);

		// The save data's bool is pushed to the script as 1 or 0.
		on = dq_main.SaveData.GetMapFlagOnOff(map_id) ? 1 : 0;
		ScriptFunc.SetStack(stack++, on);
		
		return true;
	}

	public bool _INIT_CHARA_LIGHT(ScriptStack stack,int argc, ref int retry, object obj )
	{
		((dqCScene)mData.mEventScene).InitCharaLighting();
		return true;
	}

	public bool _ASSIGN_CHARA_LIGHT(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int stackId;
		int charaId;

		stackId  = ScriptFunc.GetStackInt(stack++);
		charaId = ScriptFunc.GetStackInt(stack++);
		
		// stackId is an index into the event's stack_id table, not a stack id itself. The new
		// light info is allocated from that stack before it is assigned to the character.
		mgCStack use_stack = mData.mEventScene.GetStack(mData.mEvInfo.stack_id[stackId]);
		if (use_stack == null) {
			throw new ScriptAssertException("_ASSIGN_CHARA_LIGHT: GetStack() fail");
		}

		mgLightInfo light_info = mg_memory.NEW<mgLightInfo>(use_stack);

		mData.mEventScene.AssignCharaLighting(charaId, light_info, true);
		return true;
	}

	public bool _GET_LIGHT_PARAM(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int charaId, type;

		charaId  = ScriptFunc.GetStackInt(stack++);
		type = ScriptFunc.GetStackInt(stack++);
		
		mgLightInfo light_info = mData.mEventScene.GetCharaLighting(charaId);
		if (light_info == null) {
			throw new ScriptAssertException("_GET_LIGHT_PARAM: GetCharaLighting() fail id=" + charaId);
		}

		// Type 0 reads a directional light number and pushes seven values: direction x, y and z,
		// then color r, g, b and a. Types 1 to 3 push a four-channel color. An unknown type pushes
		// nothing.
		switch (type)
		{
		case 0x00:		// ディレクショナルライトパラメータ取得.
			DirLight param;
			int no = ScriptFunc.GetStackInt(stack++);

			light_info.GetDirLight(no, out param);
			ScriptFunc.SetStack(stack++, param.dir.x);
			ScriptFunc.SetStack(stack++, param.dir.y);
			ScriptFunc.SetStack(stack++, param.dir.z);
			ScriptFunc.SetStack(stack++, param.color.r);
			ScriptFunc.SetStack(stack++, param.color.g);
			ScriptFunc.SetStack(stack++, param.color.b);
			ScriptFunc.SetStack(stack++, param.color.a);
			break;
		
		case 0x01:		// アンビエントライトパラメータパラメータ取得.
			UnityEngine.Color ambient = light_info.GetAmbient();
			ScriptFunc.SetStack(stack++, ambient.r);
			ScriptFunc.SetStack(stack++, ambient.g);
			ScriptFunc.SetStack(stack++, ambient.b);
			ScriptFunc.SetStack(stack++, ambient.a);
			break;
		
		case 0x02:		// エフェクトカラーパラメータ取得.
			UnityEngine.Color env = light_info.GetEnvColor();
			ScriptFunc.SetStack(stack++, env.r);
			ScriptFunc.SetStack(stack++, env.g);
			ScriptFunc.SetStack(stack++, env.b);
			ScriptFunc.SetStack(stack++, env.a);
			break;

		case 0x03:		// ロフパラメータ取得.
			UnityEngine.Color loff = light_info.GetLoffColor();
			ScriptFunc.SetStack(stack++, loff.r);
			ScriptFunc.SetStack(stack++, loff.g);
			ScriptFunc.SetStack(stack++, loff.b);
			ScriptFunc.SetStack(stack++, loff.a);
			break;
		
		}
		return true;
	}

	public bool _SET_LIGHT_PARAM(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int charaId, type;

		charaId  = ScriptFunc.GetStackInt(stack++);
		type = ScriptFunc.GetStackInt(stack++);
		
		mgLightInfo light_info = mData.mEventScene.GetCharaLighting(charaId);
		if (light_info == null) {
			throw new ScriptAssertException("_SET_LIGHT_PARAM: GetCharaLighting() fail id=" + charaId);
		}

		// Mirrors _GET_LIGHT_PARAM. Type 0 reads a light number, a direction and an RGBA color.
		// Types 1 to 3 read one RGBA color, and unknown types read nothing more.
		switch (type)
		{
		case 0x00:		// ディレクショナルライトパラメータ設定.
			int no;
			DirLight param;
			
			no = ScriptFunc.GetStackInt(stack++);
			param.dir = stack.GetVector(); stack.Add(3);
			param.color = stack.GetRGBA(); stack.Add(4);

			light_info.SetDirLight(no, param);
			break;
		
		case 0x01:		// アンビエントライトパラメータパラメータ設定.
			UnityEngine.Color ambient = stack.GetRGBA(); stack.Add(4);
			light_info.SetAmbient(ambient);
			break;
		
		case 0x02:		// エフェクトカラーパラメータ設定.
			UnityEngine.Color env = stack.GetRGBA(); stack.Add(4);
			light_info.SetEnvColor(env);
			break;

		case 0x03:		// ロフパラメータ設定.
			UnityEngine.Color loff = stack.GetRGBA(); stack.Add(4);
			light_info.SetLoffColor(loff);
			break;

		}
		return true;
	}

	public bool _GET_SCREEN_SIZE(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int width, height;
		// Takes no inputs. Its two output slots get the width and then the height.
		if (argc != 2)
		{
			throw new ScriptAssertException("_GET_SCREEN_SIZE: Invalid arg num[" + argc + "]");
		}
		
		mgCDrawManager draw_man = mglib.mgGetDrawManager();
		width = draw_man.GetScreenWidth();
		height = draw_man.GetScreenHeight();

		ScriptFunc.SetStack(stack++, width);
		ScriptFunc.SetStack(stack++, height);
		
		return true;
	}

		public bool _SPOT_CONTROL(ScriptStack stack,int argc, ref int retry, object obj )
		{
			Cspot spot = mData.mSpot;
			int id = ScriptFunc.GetStackInt(stack++);

			switch (id)
			{
			case 0x00:		// ワークテクスチャ格納.
				int num = ScriptFunc.GetStackInt(stack++);				// 番号.
				int texb_id;
				int texb_num;
				texb_id = ((dqCScene)mData.mEventScene).GetSpriteTexb(out texb_num);
				// num must lie below the scene's sprite texture count, and the scene must report a
				// valid id. The work texture is then texb_id + num, so a base of 40 with num 2
				// selects 42.
				if (texb_id < 0 || num >= texb_num) {
					throw new ScriptAssertException("_SPOT_CONTROL: wrong data");
				}

				spot.SetWorkTexture(texb_id + num);
				break;
			
			case 0x01:		// 経過リセット.
				spot.Clear();
				break;
			
			case 0x02:		// スピードと拡大倍率とフェード終了率設定.
				float speed;		// スピード.
				float mag;			// 拡大倍率.
				float end_alpha;	// フェード終了率.
				speed = ScriptFunc.GetStackFloat(stack++);
				mag = ScriptFunc.GetStackFloat(stack++);
				end_alpha = ScriptFunc.GetStackFloat(stack++);
				spot.SetParam(speed, mag, end_alpha);
				break;
			
			case 0x03:		// スポットライトをかける.
				spot.Start();
				break;
			
			case 0x04:		// スポットライトを解除.
				spot.Stop();
				break;
			}
			return true;
		}

	/// <summary>
	/// Builds the field order-build list from the arguments in order. Strings fill name[i], and the
	/// next entry is cleared as an end marker while i is below 15. The first int sets
	/// order_world_id and ends the loop. For example, "a", "b", 3 gives name[0] "a", name[1] "b",
	/// name[2] empty, and order world 3.
	/// </summary>
	public bool _SET_FIELD_BUILD_INFO(ScriptStack stack,int argc, ref int retry, object obj )
	{
		FIELD_ORDERBUILD_INFO binfo = new FIELD_ORDERBUILD_INFO();
		int i;
		SCRIPT_DATA_TYPE type;

		for (i = 0; i < argc; i++)
		{
			type = stack.GetStackType();

			switch (type)
			{
			case SCRIPT_DATA_TYPE.TYPE_STR:
				string name;
				name = ScriptFunc.GetStackString(stack++);
				binfo.name[i] = name;
				if (i < 15)
					binfo.name[i + 1] = string.Empty;
				break;
			
			case SCRIPT_DATA_TYPE.TYPE_INT:
				binfo.order_world_id = (FIELD_AREA)ScriptFunc.GetStackInt(stack++);
				// Setting i to argc ends the loop after this iteration, so nothing after the int
				// is read.
				i = argc;
				break;
			}
		}
		dq_fieldmap.SetFieldBuildExtInfo(binfo);

		return true;
	}

	public bool _SET_TAIMATSU_CTRL(ScriptStack stack,int argc, ref int retry, object obj )
	{
		TORCH_CTRL_INFO ctrl_info = new TORCH_CTRL_INFO();
		int chr_id;
		int lv;
		int i;
		dqCScene scene;

		switch (argc)
		{
		// With one argument this only changes the active torch. A negative id selects the
		// controlled character.
		case 1:
			chr_id = ScriptFunc.GetStackInt(stack++);
			scene = ((dqCScene)mData.mEventScene);

			if (chr_id >= 0) {
				dq_ctrl.ChangeActiveTorch(scene, chr_id);
			} else {
				dq_ctrl.ChangeActiveTorch(scene, scene.GetControlCharaID());
			}
			break;
		default:
			// lv indexes the event's stack_id table. It picks the stack used for allocation and
			// must not be negative.
			lv = ScriptFunc.GetStackInt(stack++);
			
			if (lv < 0) {
				throw new ScriptAssertException("_SET_TAIMATSU_CTRL: level=" + lv);
			}
			
			// Reads argc - 1 scene ids, and the first one also becomes plight_id.
			for(i = 0; i < argc - 1; i++) {
				ctrl_info.scene_id[i] = ScriptFunc.GetStackInt(stack++);
			}
			ctrl_info.num = argc - 1;

			ctrl_info.plight_id = ctrl_info.scene_id[0];
			ctrl_info.level = 2;			// レベル指定.
			ctrl_info.stack = mData.mEventScene.GetStack(mData.mEvInfo.stack_id[lv]);
			// A single id of -1 or less calls SetTaimatsuCtrl with false. Every other case passes
			// true.
			if(argc == 2 && ctrl_info.scene_id[0] <= -1 ) {
				dq_ctrl.SetTaimatsuCtrl( false, mData.mEventScene, ctrl_info);
			}
			else {
				dq_ctrl.SetTaimatsuCtrl( true, mData.mEventScene, ctrl_info);
			}
			break;
		}
		return true;
	}

	public bool _REALLOC_FIELD_MEMRY(ScriptStack stack,int argc, ref int retry, object obj )
	{
		int mode;
		mode = ScriptFunc.GetStackInt(stack++);

		// Mode 0 requests the rebuild for the listed fields and mode 1 finishes it for one field
		// name. Both end with retry 1 while the field map returns nonzero.
		switch (mode)
		{
		case 0x00:		// 単品オーダービルド.
			FIELD_ORDERBUILD_INFO field_info = new FIELD_ORDERBUILD_INFO();
			int i;
			
			// The loop reads argc - 1 strings because the mode value has already been taken from the
			// stack. The entry after the last string is set empty to end the list.
			for (i = 0; i < argc - 1; i++)
			{
				string fname = ScriptFunc.GetStackString(stack++);
				field_info.name[i] = fname;
			}
			// After the loop, i equals argc - 1, which is the slot just past the last name read.
			field_info.name[i] = string.Empty;
			
			if (dq_fieldmap.ReallocFieldMamory((dqCScene)mData.mEventScene, field_info) != 0)
			{
				retry = 1;
				return true;
			}
			retry = 0;
			break;
		
		case 0x01:		// 単品オーダービルド終了.
			string name = ScriptFunc.GetStackString(stack++);
			if (dq_fieldmap.FinishReallocFieldMamory((dqCScene)mData.mEventScene, name) != 0)
			{
				retry = 1;
				return true;
			}
			retry = 0;
			break;
		
		default:
			throw new ScriptAssertException("_REALLOC_FIELD_MEMRY: Invalid type=" + mode);
		}
		
		
		return true;
	}

	public bool _CHECK_ITEM_SPACE(ScriptStack stack,int argc, ref int retry, object obj )
	{
		CUserData userdata = dq_main.SaveData.UserData;
		if (userdata == null) {
			throw new ScriptAssertException("_CHECK_ITEM_SPACE: dq_main.SaveData.UserData fail");
		}

		int slot;
		int space;
		int no;
		
		no = ScriptFunc.GetStackInt(stack++);
		// An item number of -1 pushes 0 at once. When a slot argument is present it is skipped
		// first, so the 0 lands in the output slot.
		if (no == -1)
		{
			if (argc == 3)			// 数返さないかも.
				stack++;
			ScriptFunc.SetStack(stack++, 0);
			return true;
		}
		
		// argc 2 means item number plus output and searches with slot -1. argc 3 also reads a slot
		// before the output.
		switch (argc)
		{
			
		case 2:		// スロット指定なし.
			slot = -1;
			break;
		
		case 3:		// スロット指定有り.
			slot = ScriptFunc.GetStackInt(stack++);
			break;
		
		default:
			throw new ScriptAssertException("_CHECK_ITEM_SPACE: Invalid arg num[" + argc + "]");
		}
		
		space = userdata.CheckItemSpaceNum(no, slot);
		
		ScriptFunc.SetStack(stack++, space);
		return true;
	}

	/// @brief 直前に終了したメニューAPIの終了原因を取得する.
	public bool _GET_MENU_ENDACT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Takes no inputs. The single slot receives the end action stored in dq_menu.DQCmdArg,
		// cast to int.
		if (argc != 1)
		{
			throw new ScriptAssertException("_GET_MENU_ENDACT: Invalid arg num["+argc+"]");
		}
		
		int endact = (int)dq_menu.DQCmdArg.endact;
		ScriptFunc.SetStack(stack++, endact);
		
		return true;
	}
	}
