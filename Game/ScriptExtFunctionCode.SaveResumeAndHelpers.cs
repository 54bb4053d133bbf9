/*
 * Script-callable extension functions for events, plus helpers for loading files, characters and
 * movies. Each script function pops its arguments in order with stack++ and writes results into
 * the following slots; it either returns true or throws ScriptAssertException on bad input. A
 * function that must wait sets retry to nonzero and is called again, as _WAIT_EOH_SYNC_CHARA,
 * ReadyFileRead and LoadMovie do. The file helpers prefer a finished background read and otherwise
 * load synchronously into the event scene's read memory. Movie playback keeps mMovie and
 * mMovieFade across calls, and MovieSkipCheck is the movie's callback that fades in and starts any
 * staff roll.
 */
using UnityEngine;
using System;

public partial class ScriptExtFunctionCode {
	/// <summary>
	/// Record pairing a map number with a name and an array of names; the constructor stores the
	/// given references, so the array is shared, not copied.
	/// </summary>
	private class MAPCASH_FIELD {
		public int map_no;
		public string name;
		public string[] prio_name;

		public MAPCASH_FIELD(int num, string inname, string[] inpname) {
			map_no = num;
			name = inname;
			prio_name = inpname;
		}
	}

	/// <summary>
	/// Recomputes the camera's height offset so that reference height plus the parameter's
	/// distance-derived height plus offset equals the camera's current height, keeping the camera
	/// where it is when the parameter is applied.
	/// </summary>
	public bool _RESET_CTRLC_PARAM_HGTOFFS(ScriptStack stack, int argc, ref int retry, object obj) {
		int kind = ScriptFunc.GetStackInt(stack++);
		CCameraControl camera;
		CameraParam cparam;
		Vector3 refpos, campos;
		float dist, height;

		// 専用スクリプトのみにして変数の扱いをしない。

		// カメラ取得
		camera = mData.mEventScene.GetActiveCamera();

		// パラメータ取得
		cparam = camera.GetParam();
		refpos = camera.GetRef();
		campos = camera.GetPos();

		dist = DistVector(campos, refpos);
		height = cparam.CalcDistHeight(dist);

		// Example: ref y 1, cam y 3, CalcDistHeight gives 2, so offset = -(1 - 3 + 2) = 0 and 1 +
		// 2 + 0 = 3 matches the camera.
		cparam.height_offset = -(refpos.y - campos.y + height);
		return true;
	}
	
	/// <summary>
	/// Mode 0 disables the pad's center input and any other value enables it; the second argument
	/// is false in both cases.
	/// </summary>
	public bool _TOUCH_PAD_ALL_ONOFF( ScriptStack stack, int argc, ref int retry, object obj ){
		int mode = ScriptFunc.GetStackInt(stack++);
		if (mode == 0) {
			FieldGUIManager.GUIPad.SetCenterEnableAtTalkCancelBlock(false, false);
		} else {
			// HACK: ScriptH.call_onとのチラつき対策
			FieldGUIManager.GUIPad.SetCenterEnableAtTalkCancelBlock(true, false);
		}
		return true;
	}
	
	public bool _GET_AUTOSAVE_MAPNAME(ScriptStack stack, int argc, ref int retry, object obj) {
		// Writes into the current slot without advancing, so the map number is the function's only
		// result.
		ScriptFunc.SetStack(stack, dq_main.SaveData.SaveMapNo);
		return true;
	}
	
	public bool _RESET_CTRLC_PARAM_OLD_REF(ScriptStack stack, int argc, ref int retry, object obj) {
		// Copies the current reference point into the old reference, so both hold the same
		// position afterwards.
		CCameraControl camera = mData.mEventScene.GetActiveCamera();
		Vector3 tmp = camera.GetRef();
		camera.SetOldRef(tmp);
		return true;
	}
	
	public bool _RELEASE_ASSETS_AND_MEMORY( ScriptStack stack, int argc, ref int retry, object obj ){
		// Resources are unloaded first, then garbage collection runs directly.
		ResourceUnloader.CallDirect();
		GarbageCollectManager.CollectDirect();
		return true;
	}
	
	public bool _GET_BGM_TIME(ScriptStack stack, int argc, ref int retry, object obj) {
		// Kind 0 asks whether a field BGM exists for a number taken from a name, kind 1 pushes the
		// play time and kind 2 the elapsed playback time; any other kind throws.
		int kind = ScriptFunc.GetStackInt(stack++);
		int tmp;
		char[] seps = new char[]{'_', '.'};

		switch (kind) {
		case 0:
			{
				// The name is split on '_' and '.', and the second-to-last piece holds the number:
				// "bgm_12.ogg" gives ["bgm","12","ogg"], so "12" parses to 12.
				string[] work = ScriptFunc.GetStackString(stack++).Split( seps );
				if( !int.TryParse( work[work.Length - 2], out tmp )) {
					// A piece that is not an integer becomes -1 before the existence check.
					tmp = -1;
				}
				ScriptFunc.SetStack(stack++, ((dqCScene)mData.mEventScene).IsFieldBGMExist(tmp) );
			}
			break;
		case 1:
			ScriptFunc.SetStack(stack++, ((dqCScene)mData.mEventScene).GetBGMPlayTime());
			break;
		case 2:
			ScriptFunc.SetStack(stack++, ((dqCScene)mData.mEventScene).GetBGMElapsedPlaybackTime());
			break;
		default:
			throw new ScriptAssertException("_GET_BGM_TIME: Invalid kind[" + kind + "]");
		}

		return true;
	}
	public bool _COMPULSION_BATTLE_SAVE(ScriptStack stack, int argc, ref int retry, object obj) {
		// Sets the forced battle-save flag from the script's bool argument.
		dq_mapjump.CompulsionBattleSave = ScriptFunc.GetStackBool(stack++);
		return true;
	}
	
	public bool _REGIST_RESUME_MAP_OBJ(ScriptStack stack, int argc, ref int retry, object obj) {
		int obj_id = -1;
		string load_objname = string.Empty;
		string table_key = string.Empty;

		/* マップオブジェクトが強制出現の場合(マップオブジェクト番号が指定された場合)は、
		 * マップオブジェクトの番号で一意性をチェックする
		 * ロード用オブジェクトが強制出現の場合(ロード用オブジェクト名が指定された場合)は、
		 * ロード用オブジェクト名で一意性をチェックする
		 */
		switch (stack.GetStackType()) {
		// An int argument leaves load_objname empty and a string argument leaves obj_id at -1, so
		// exactly one key is set.
		case SCRIPT_DATA_TYPE.TYPE_INT:	//マップオブジェクトが指定された場合
			obj_id = ScriptFunc.GetStackInt(stack++);
			break;
		case SCRIPT_DATA_TYPE.TYPE_STR:	//ロード用オブジェクトが指定された場合
			load_objname= ScriptFunc.GetStackString(stack++);
			break;
		default:
			throw new ScriptAssertException("_REGIST_RESUME_MAP_OBJ: Invalid type[" + stack.GetStackType() + "]");
		}

		// With two arguments the second is the table key; with one it stays empty.
		if (argc == 2) {
			table_key = ScriptFunc.GetStackString(stack++);
		}

		ResumeExtensionData.RegistMapObj(obj_id, load_objname, table_key);
		return true;
	}

	public bool _WAIT_EOH_SYNC_CHARA(ScriptStack stack, int argc, ref int retry, object obj) {
		int co_id;
		
		co_id = ScriptFunc.GetStackInt(stack++);
		
		// Negative numbers are rejected before lookup.
		if (co_id < 0) {
			throw new ScriptAssertException("_WAIT_EOH_SYNC_CHARA: Invalid char_no[" + co_id + "]");
		}

		// キャラが同期するまで待つ
		if (((dqCScene)mData.mEventScene).GetCharacter(co_id) == null) {
			// The character is not there yet, so retry 1 makes the script call this again; retry 0
			// lets the script move on.
			retry = 1;
		} else {
			retry = 0;
		}
		return true;
	}
	
	public bool _REGIST_RESUME_FUNC_POINT(ScriptStack stack, int argc, ref int retry, object obj) {
		string load_objname = string.Empty;
		string table_key = string.Empty;
		int object_id = -1;

		//オブジェクトの指定方法の判定
		switch (stack.GetStackType()) {
		// Both forms take the table key as the second argument; any other first-argument type
		// leaves id -1 and empty names.
		case SCRIPT_DATA_TYPE.TYPE_INT:	//マップオブジェクトが指定された場合
			object_id = ScriptFunc.GetStackInt(stack++);
			table_key = ScriptFunc.GetStackString(stack++);
			break;
		case SCRIPT_DATA_TYPE.TYPE_STR:	//ロード用オブジェクトが指定された場合
			load_objname = ScriptFunc.GetStackString(stack++);
			table_key = ScriptFunc.GetStackString(stack++);
			break;
		}
		
		// Registration is skipped entirely while the debug switch disables resume data.
		if (DebugDefs.SCRIPT_DISABLE_REGIST_RESUME_DATA == false) {
			// Four arguments turn on the fourth flag; the fifth is always false.
			ResumeExtensionData.SetFuncPointShow(object_id, load_objname, table_key, argc == 4, false);
		}
		return true;
	}
	
	public bool _RESUME_BOSS_SAVE(ScriptStack stack, int argc, ref int retry, object obj) {
		// Applies the stored resume extension data from the save's suspend data.
		ResumeExtensionData.Resume(dq_main.SaveData.SuspendData);
		return true;
	}
	
	public bool _ENABLE_SUSPEND_SAVE(ScriptStack stack, int argc, ref int retry, object obj) {
		SaveCommonProcess.EnableSuspendSave(ScriptFunc.GetStackBool(stack++));
		return true;
	}
	
	public bool _SKIP_MAPJUMP_AUTO_SAVE(ScriptStack stack, int argc, ref int retry, object obj) {
		// Only sets the flag; nothing here clears it.
		SaveCommonProcess.SkipMapJumpAutoSave = true;
		return true;
	}
	
	public bool _DISABLE_MAPJUMP_AUTO_SAVE(ScriptStack stack, int argc, ref int retry, object obj) {
		SaveCommonProcess.DisableMapJumpAutoSave = true;
		return true;
	}
	
	public bool _GET_SAVE_MAPOBJ_POS(ScriptStack stack, int argc, ref int retry, object obj) {
		Vector3 res = Vector3.zero;
		int object_id = -1;
		string load_objname = string.Empty;
		string table_key = string.Empty;

		//オブジェクトの指定方法の判定
		switch (stack.GetStackType()) {
		case SCRIPT_DATA_TYPE.TYPE_INT:	//マップオブジェクトが指定された場合
			object_id = ScriptFunc.GetStackInt(stack++);
			break;
		case SCRIPT_DATA_TYPE.TYPE_STR:	//ロード用オブジェクトが指定された場合
			load_objname = ScriptFunc.GetStackString(stack++);
			break;
		}

		// Arguments are the key (1), optional table key and four output slots, so argc 6 includes
		// the table key and argc 5 does not.
		if (argc == 6) {
			table_key = ScriptFunc.GetStackString(stack++);
		}

		// Pushes the lookup result, then x, y, z of res, which starts at zero.
		ScriptFunc.SetStack(stack++, ResumeExtensionData.GetResumeEohPos(dq_main.SaveData.SuspendData, object_id, load_objname, table_key, ref res));
		ScriptFunc.SetStack(stack++, res.x);
		ScriptFunc.SetStack(stack++, res.y);
		ScriptFunc.SetStack(stack++, res.z);
		return true;
	}
	
	public bool _GET_SAVE_FUNCPOINT(ScriptStack stack, int argc, ref int retry, object obj) {
		string load_objname = string.Empty;
		string call_name = string.Empty;
		int object_id = -1;
		bool current_floor = false;

		//オブジェクトの指定方法の判定
		switch (stack.GetStackType()) {
		case SCRIPT_DATA_TYPE.TYPE_INT:	//マップオブジェクトが指定された場合
			object_id = ScriptFunc.GetStackInt(stack++);
			call_name = ScriptFunc.GetStackString(stack++);
			break;
		case SCRIPT_DATA_TYPE.TYPE_STR:	//ロード用オブジェクトが指定された場合
			load_objname = ScriptFunc.GetStackString(stack++);
			call_name = ScriptFunc.GetStackString(stack++);
			break;
		}

		// Pushes the lookup result and then the current-floor flag it fills; the fourth argument
		// is always false.
		ScriptFunc.SetStack(stack++, ResumeExtensionData.GetResumeFuncPoint(dq_main.SaveData.SuspendData, object_id, load_objname, call_name, false, ref current_floor));
		ScriptFunc.SetStack(stack++, current_floor);
		return true;
	}
	
	public bool _GET_CTRL_CHARA_ID(ScriptStack stack, int argc, ref int retry, object obj) {

		// The single argument is the output slot for the control character ID.
		if (argc != 1) {
			throw new ScriptAssertException("_GET_CTRL_CHARA_ID:Invalid arg num[" + argc + "]");
		}

		int charaid = mData.mEventScene.GetControlCharaID();
		ScriptFunc.SetStack(stack++, charaid);
		return true;
	}
	
	public bool _GET_UNI2CHRID(ScriptStack stack, int argc, ref int retry, object obj) {
		int unique_id = ScriptFunc.GetStackInt(stack++);
		int ret;
		dqCScene scene;

		// Without a calling villager the event scene is used; otherwise obj must be a CVillEvent
		// and its own scene is used.
		if (obj == null) {
			scene = ((dqCScene)mData.mEventScene);
		}
		else {
			scene = ((dqCScene)((CVillEvent)obj).scene);
		}

		// Maps a villager's unique ID to its ID in the scene; _GET_CHRID2UNI does the reverse.
		ret = scene.GetVillagerMan().GetSceneCharaID(unique_id);
		ScriptFunc.SetStack(stack++, ret);
		return true;
	}
	
	public bool _GET_CHRID2UNI(ScriptStack stack, int argc, ref int retry, object obj) {
		int unique_id;
		int chara_id = ScriptFunc.GetStackInt(stack++);
		dqCScene scene;

		if (obj == null) {
			scene = ((dqCScene)mData.mEventScene);
		}
		else {
			scene = ((dqCScene)((CVillEvent)obj).scene);
		}

		// Same scene choice as _GET_UNI2CHRID, converting a scene character ID back to a unique
		// ID.
		unique_id = scene.GetVillagerMan().ConvertCharaIDtoUniqueID(chara_id);
		ScriptFunc.SetStack(stack++, unique_id);
		return true;
	}
	
	public bool _BOOT_EVENT(ScriptStack stack, int argc, ref int retry, object obj) {
		int EventNum = ScriptFunc.GetStackInt(stack++);

		//イベントの起動を予約
		dq_main.EvBoot.SetBootTask(1, EventNum);
		
		return true;
	}
	
	public bool _GET_THROW_POINT(ScriptStack stack, int argc, ref int retry, object obj) {
		Vector3 ref_pos;
		int rest;

		// Pushes the remaining count from the lookup, then the three components of the position it
		// fills.
		rest = dq_ctrl_ext.GetThrowObj_RemainPos(out ref_pos);
		ScriptFunc.SetStack(stack++, rest);
		ScriptFunc.SetStack(stack++, ref_pos[0]);
		ScriptFunc.SetStack(stack++, ref_pos[1]);
		ScriptFunc.SetStack(stack++, ref_pos[2]);
		return true;
	}
	
	public bool _GET_UNIQUE_ID(ScriptStack stack, int argc, ref int retry, object obj) {
		// obj must be the calling CVillEvent; this and _GET_CHARA_ID read its fields directly.
		int ret = ((CVillEvent)obj).unique_id;
		ScriptFunc.SetStack(stack++, ret);
		return true;
	}
	
	public bool _GET_CHARA_ID(ScriptStack stack, int argc, ref int retry, object obj) {
		int ret = ((CVillEvent)obj).chara_id;
		ScriptFunc.SetStack(stack++, ret);
		return true;
	}
	
	public bool _GET_ACTION_ID(ScriptStack stack, int argc, ref int retry, object obj) {
		int uniqueid;
		int action;

		// With one argument the caller's own action is pushed; with two the first is a unique ID
		// looked up in the event scene.
		switch(argc) {
		case 1:
			action = ((CVillEvent)obj).action;
			uniqueid = ((CVillEvent)obj).unique_id;
			break;
		case 2:
			uniqueid = ScriptFunc.GetStackInt(stack++);
			dqCScene scene = ((dqCScene)mData.mEventScene);
			action = scene.GetVillagerMan().GetVillagerAction(uniqueid);
			break;
		default:
			throw new ScriptAssertException("_GET_ACTION_ID:Invalid arg num[" + argc + "]");
		}

		ScriptFunc.SetStack(stack++,action );
		return true;
	}
	
	public bool _SET_ACTION_ID(ScriptStack stack, int argc, ref int retry, object obj) {
		int uniqueid;
		int action;
		CVillage_load_stateinfo vpt;
		CVillEvent vill = (CVillEvent)obj;

		// One argument sets the calling villager's action; two set the action of the villager with
		// the given unique ID in the caller's scene.
		switch(argc) {
		case 1:
			action = ScriptFunc.GetStackInt(stack++);
			vill.action = action;
			break;
		case 2:
			uniqueid = ScriptFunc.GetStackInt(stack++);
			action = ScriptFunc.GetStackInt(stack++);
			// The lookup result is tested as a bool, and a false result throws.
			if (!(vpt = ((dqCScene)vill.scene).VillagerMan.GetVillagerInfoUniqueID(uniqueid))) {
				throw new ScriptAssertException("_SET_ACTION_ID: GetVillagerInfoUniqueID() fail unique_id=" + uniqueid);
			}
			vpt.script.action = action;
			break;
		default:
			throw new ScriptAssertException("_SET_ACTION_ID:Invalid arg num[" + argc + "]");
		}

		return true;
	}
	
	public bool _TALK_COUNT(ScriptStack stack, int argc, ref int retry, object obj) {
		int mode = ScriptFunc.GetStackInt(stack++);
		int cnt;
		CVillEvent vill = (CVillEvent)obj;

		// Mode 0 stores the next argument as the talk count and mode 1 pushes it; other modes do
		// nothing.
		switch(mode) {
		case 0:
			cnt = ScriptFunc.GetStackInt(stack++);
			vill.talk_cnt = cnt;
			break;
		case 1:
			cnt = vill.talk_cnt;
			ScriptFunc.SetStack(stack++, cnt);
			break;
		}
		return true;
	}
	
	public bool _GET_FLDNPC_SPEED(ScriptStack stack, int argc, ref int retry, object obj) {
		int type = ScriptFunc.GetStackInt(stack++);

		// Pushes the field NPC move speed for the given type.
		ScriptFunc.SetStack(stack++, place_animal.GetFieldNPCMoveSpeed(type));
		return true;
	}

	public bool _GET_BLKDOG_POS(ScriptStack stack, int argc, ref int retry, object obj) {
		int num;
		Vector3 ref_pos;

		// Pushes the count from the lookup, then the position it fills.
		num = guidmap.GetBlackDogPos(out ref_pos);
		ScriptFunc.SetStack(stack++, num);
		ScriptFunc.SetStack(stack++, ref_pos.x);
		ScriptFunc.SetStack(stack++, ref_pos.y);
		ScriptFunc.SetStack(stack++, ref_pos.z);
		return true;
	}

	/// <summary>
	/// Arguments: character number, motion name, optional mode (default PLAY), optional step speed.
	/// </summary>
	public bool _SET_CHARA_MOTION(ScriptStack stack, int argc, ref int retry, object obj) {
		CCharacter2 chr;
		string moname;
		int chr_no;
		MTN mode = MTN.PLAY;
		float sp = -1f;
		
		chr_no = ScriptFunc.GetStackInt(stack++);
		chr = mData.GetCharacter(chr_no);
		moname = ScriptFunc.GetStackString(stack++);


		// All arguments are popped before the null check so the stack is consumed either way.
		if (argc >= 3) {
			mode = (MTN)ScriptFunc.GetStackInt(stack++);
		}

		if (argc >= 4) {
			sp = ScriptFunc.GetStackFloat(stack++);
		}
		
		// A missing character is ignored here, while the other character functions throw.
		if (chr == null) {
			return true;
		}

		chr.SetMotion(moname, mode);

		// The step is changed only when a speed was given; otherwise the motion keeps its current
		// step.
		if (argc >= 4) {
			chr.SetStep( sp );
		}
		
		return true;
	}

	public bool _SET_CHARA_TANIME(ScriptStack stack, int argc, ref int retry, object obj) {
		CCharacter2 chr;
		string film;
		int chr_no = ScriptFunc.GetStackInt(stack++);
		
		chr = mData.GetCharacter(chr_no);
		if (chr == null) {
			throw new ScriptAssertException("_SET_CHARA_TANIME:No chara[" + chr_no + "]");
		}
		film = ScriptFunc.GetStackString(stack++);
		// The third argument chooses between turning the named texture animation on and off.
		if (ScriptFunc.GetStackBool(stack++)) {
			chr.TexAnimeOn(film);
		} else {
			chr.TexAnimeOff(film);
		}

		return true;
	}

	public bool _CHECK_RUN_MOTION(ScriptStack stack, int argc, ref int retry, object obj) {
		CCharacter2 chr;
		int chr_no;
		chr_no = ScriptFunc.GetStackInt(stack++);
		chr = mData.GetCharacter(chr_no);
		if (chr == null) {
			throw new ScriptAssertException("_CHECK_RUN_MOTION:No chara[" + chr_no + "]");
		}

		{
			// A null motion name gives false; character numbers below 4 are compared with the
			// controller's run motion, all others with a fixed name.
			string s = chr.GetNowMotionName();
			bool ret;
			if (s == null) {
				ret = false;
			} else if (chr_no < 4) {
				// 主人公
				ret = s.Equals(dq_ctrl.GetRunMotion());
			} else {
				// それ以外の
				// 町人・ミニゲームキャラクタ・街NPC
				ret = s.Equals("走り");
			}
			ScriptFunc.SetStack(stack++, ret);
		}
		return true;
	}

	/// <summary>
	/// Searches the character's frame tree for the named frame and sets its draw attribute; a
	/// missing character, root frame or named frame throws.
	/// </summary>
	public bool _SET_DRAW_ATTR(ScriptStack stack, int argc, ref int retry, object obj) {
		mgCFrame frame;
		int chr_no;
		string fram;
		int mode;
		CCharacter2 chr;
		
		chr_no = ScriptFunc.GetStackInt(stack++);
		chr = mData.GetCharacter(chr_no);
		if (chr == null) {
			throw new ScriptAssertException("_SET_DRAW_ATTR:No chara[" + chr_no + "]");
		}
		
		fram = ScriptFunc.GetStackString(stack++);
		mode = ScriptFunc.GetStackInt(stack++);
		
		frame = chr.GetFrame();
		if (frame != null) {
			frame = frame.SearchFrame(fram);
			if (frame != null) {
				frame.SetDrawAttr(mode);
				return true;
			}
		}
		throw new ScriptAssertException("_SET_DRAW_ATTR:No MgCFrame[" + fram + "] chr_id=" + chr_no);
	}

	/// <summary>
	/// Sets the step-change value for the character from a float argument; a missing character
	/// throws.
	/// </summary>
	public bool _SET_CHENGE_STEP(ScriptStack stack, int argc, ref int retry, object obj) {
		CCharacter2 chr;
		
		int chr_no;
		chr_no = ScriptFunc.GetStackInt(stack++);
		chr = mData.GetCharacter(chr_no);
		if (chr == null) {
			throw new ScriptAssertException("_SET_CHENGE_STEP:No chara[" + chr_no + "]");
		}

		{
			float s;
			s = ScriptFunc.GetStackFloat(stack++);
			chr.SetChangeStep(s);
		}
		return true;
	}

	/// <summary>
	/// Sets the whole character's alpha from a float argument; a missing character throws.
	/// </summary>
	public bool _SET_CHARA_ALPHA( ScriptStack stack, int argc, ref int retry, object obj ){
		CCharacter2 chr;
		
		int chr_no = ScriptFunc.GetStackInt(stack++);
		chr = mData.GetCharacter(chr_no);
		if (chr == null) {
			throw new ScriptAssertException("_SET_CHARA_ALPHA:No chara[" + chr_no + "]");
		}
		float s = ScriptFunc.GetStackFloat( stack++ );
		chr.SetCharaAlpha(s);
		return true;
	}
	
	public bool _SET_STATUS_VILL(ScriptStack stack, int argc, ref int retry, object obj) {
		int uniqeid = ScriptFunc.GetStackInt(stack++);
		SCN_ST status = (SCN_ST)ScriptFunc.GetStackInt(stack++);
		bool flag = ScriptFunc.GetStackBool(stack++);

		// True sets the status bit on the character with this unique ID, and false clears it.
		if (flag) {
			mData.mEventScene.SetStatus(SCNID.CHARA, uniqeid, status);
		} else {
			mData.mEventScene.ResetStatus(SCNID.CHARA, uniqeid, status);
		}

		return true;
	}
	
	public bool _SET_TYPE(ScriptStack stack, int argc, ref int retry, object obj) {
		int uniqeid = ScriptFunc.GetStackInt(stack++);
		int type = ScriptFunc.GetStackInt(stack++);

		((dqCScene)mData.mEventScene).SetType(SCNID.CHARA, uniqeid, (SCN_TYPE)type );

		return true;
	}

	// コマンド操作禁止フレームを追加みたい
	public bool _SET_PROHIBIT_CMD_FRAME(ScriptStack stack, int argc, ref int retry, object obj) {
		int frame = ScriptFunc.GetStackInt(stack++);
		dq_main.SetProhibitCmdFrame( frame );
		return true;
	}
	
	public bool _BOOT_EVENT_WOLF(ScriptStack stack, int argc, ref int retry, object obj) {
		int EventNum = ScriptFunc.GetStackInt(stack++);

		// Once the flag is nonzero further calls do nothing, so the event is reserved only once
		// while the flag stays set.
		if (dq_main.DarkWolfenFlag != 0) {
			return true;
		}
		
		//イベントの起動を予約
		dq_main.EvBoot.SetBootTask(1, EventNum);
		dq_main.DarkWolfenFlag = 1;
		
		return true;
	}

	protected void SubVector(ref Vector3 ans, Vector3 src, Vector3 sub) {
		ans = src - sub;
	}
	
	protected float DistVector(Vector3 src, Vector3 dest) {
		return Vector3.Distance(src, dest);
	}

	protected CEventSprite2 GetEventSprite(int no) {
		// ドットの配置数は0~3までらしい
		if ((no < 0) || (no >= 4)) {
			// エラー
			return null;
		}

		return mData.mEventSprite2[no];
	}

	protected CCharacter2 GetChara(int id) {
		return mData.GetCharacter(id);
	}
	
	protected CMessage GetMes(int no) {
		return ((dqCScene)mData.mEventScene).GetMessage(no);
	}
	
	protected CCameraControl GetCamera() {
		return mData.mEventScene.GetActiveCamera();
	}

	protected bool SetLocalCnt(int no, int cnt) {
		// Slots 0 to 31 are valid; an out-of-range number returns false and writes nothing.
		if ((no < 0) || (32 <= no)) {
			return false;
		}

		mData.mEventLocalCnt[no] = cnt;

		return true;
	}

	/// <summary>
	/// Uses states begin 0, busy 1, end 0, so retry is 0 again once the read finishes.
	/// </summary>
	public bool ReadyFileRead(string fname, ref int retry)
	{
		return ReadyFileRead(
			fname, 
			ref retry, 
			0, //begin=0
			1, //busy=1
			0  //end=0
			);
	}

	/// <summary>
	/// Retry works as a state: begin starts the read and returns false, busy returns false while
	/// reading continues, and once it finishes retry becomes end and the result is true. Defaults
	/// trace 0→1 (false), 1 (false while loading), then 0 (true).
	/// </summary>
	public bool ReadyFileRead(string fname, ref int retry, int begin, int busy, int end)
	{
		/// int begin;	/// 開始ステータス
		/// int busy;	/// リトライ用ステータス
		/// int end;	/// 終了ステータス
		if (retry == begin)
		{
			FileBytePtr read_buff;
			read_buff = new FileBytePtr();

			//BG読み込み予約
			if (file.LoadFileBG(fname, ref read_buff) == false) {
				// A failed request is only logged; retry still moves to busy.
				Debug.LogError("LoadFileBG Error [" + fname + "]");
			}

			retry = busy;
			return false;
		}

		//後引数が　read_retry_begin　から　read_retry_end　の間の時に同期を取る
		if (retry == busy)
		{
			//BG読み込みを読み込めたか確認
			if (file.ReadBGSync() == true) {
				return false;	//nop
			}
			retry = end;
		}
		return true;
	}

	protected FileBytePtr CheckLoadedBGFile(string fname, out int size) {
		// Returns a null pointer with size 0 when no background record exists or its read has not
		// finished; otherwise sets size and returns the buffer.
		BG_READ_INFO bginfo = file.GetReadBGFile(fname);

		size = 0;
		if (bginfo == null) {
			return (FileBytePtr)BytePtr.Null;
		}

		if (bginfo.end_flag == false) {
			return (FileBytePtr)BytePtr.Null;
		}

		size = bginfo.size;

		{
			// A nonzero start offset is only warned about; the buffer is still returned.
			if (bginfo.adr.pos != 0) {
				Debug.LogWarning("bginfo.adr.pos != 0 fname=" + bginfo.fname);
			}
		}

		return bginfo.GetFileBytePtr();
	}
	
	protected FileBytePtr GetLoadBGBuff(string fname) {
		// Discards the size from the two-argument form.
		int dmy = 0;
		return GetLoadBGBuff(fname, out dmy);
	}

	/// <summary>
	/// Uses a finished background read if there is one; otherwise stops any background read in
	/// progress, starts a new one and loads the file synchronously.
	/// </summary>
	protected FileBytePtr GetLoadBGBuff(string fname, out int size) {
		mgCStack stack;
		FileBytePtr buff = CheckLoadedBGFile(fname, out size);

		if (buff) {
			// BGで読み込みが完了していた
			return buff;
		}
			
		Debug.Log("CheckLoadedBGFile() fail fname=" + fname);
		// ロードが終わっていなければ，ここは通らないようにしているはず．
		if (file.ReadBGSync()) {
			file.BreakReadBG();
		}
		
		file.StartReadBG();
		stack = mData.mEventScene.GetReadMemory();
		// A buffer is taken from the scene's read-memory stack in stack mode and released again,
		// then LoadFile2 fills buff and sets size; a failed load returns a null pointer.
		buff = (FileBytePtr)stack.StartStackMode(
				2,0,64
				);
		stack.EndStackMode();
		
		// ステータスはまだ切り替えてない!
		stack.Free((BytePtr)buff);
		if (file.LoadFile2(fname, ref buff, out size) == false) {
			return (FileBytePtr)BytePtr.Null;
		}
		
		Debug.Assert(buff.pos == 0);

		return buff;
	}

	/// <summary>
	/// Loads an event character from read_buff into the stack for this level, then sets its draw
	/// distances and, for numbers 64 to 127, a head-turn controller.
	/// </summary>
	protected bool _LOAD_CHARA_sub(int level, string cfgname, int chara_no, FileBytePtr read_buff) {
		int TID_MODEL;
		mgCTextureManager tm;
		CCharacter2 pchr;

		mgCStack BuffModelp = ((dqCScene)mData.mEventScene).GetStack(mData.mEvInfo.stack_id[level]);

		// Accepts 0 to 127: 32 <= chara_no - 96 holds exactly when chara_no >= 128.
		if ((chara_no < 0) || (32 <= (chara_no - 96))) {
			return false;
		}

		//イベントのセンステクスチャを消去
		TID_MODEL = 132 + chara_no - 96;
		tm = mglib.mgGetTextureManager();
		tm.DeleteBlock(TID_MODEL);
		
		//モデルのテクスチャ名を変更
		string TEXTURE_NAME_MODEL = "_ev" + chara_no;
		// For numbers 64 and up, the "_ev" name is appended to loaded textures during the load and
		// cleared right after.
		if (64 <= chara_no) {
			tm.TextureNameCat(TEXTURE_NAME_MODEL);
		}
		
		((dqCScene)mData.mEventScene).LoadChara(chara_no, read_buff, cfgname, BuffModelp, false );
		pchr = mData.mEventScene.GetCharacter(chara_no);
		if (pchr != null) {
			pchr.SetFarDist( 1000f );
			pchr.SetNearDist( 30f );
		}

		//モデルのテクスチャ名を元に戻す
		if (64 <= chara_no) {
			tm.TextureNameCat(null);
		}
		
		if (( 64 <= chara_no) && (chara_no < 128)) {
			// Characters 64 to 127 map to head-turn slots 0 to 63; head turning is registered with
			// automatic mode off.
			int n = chara_no - 64; // 例えば[64]⇒[0]
			mData.mEvCharaTurnHead[n] = new CTurnHead();
			mData.mEvCharaTurnHead[n].Initialize();
			mData.mEvCharaTurnHead[n].Entry(chara_no, -1, 0.5f);
			mData.mEvCharaTurnHead[n].SetAutoMode(CTurnHead.CTURN_TYPE.OFF);
		}

		return true;
	}

	/// <summary>
	/// Loads a character file into an existing event character; the range check matches
	/// _LOAD_CHARA_sub, and a missing character returns false.
	/// </summary>
	protected bool _LOAD_MOTION_sub(int level, string cfgname, int chara_no, FileBytePtr read_buff) {
		string fname;
		mgCTextureManager tm;
		CCharacter2 pchr;

		mgCStack BuffModelp = ((dqCScene)mData.mEventScene).GetStack(mData.mEvInfo.stack_id[level]);

		if ((chara_no < 0) || (32 <= (chara_no - 96))) {
			return false;
		}

		pchr = mData.mEventScene.GetCharacter(chara_no);
		if (pchr == null) {
			return false;
		}

		//モデルのテクスチャ名を変更
		fname = "_ev" + chara_no;
		tm = mglib.mgGetTextureManager();
		if (64 <= chara_no) {
			tm.TextureNameCat(fname);
		}

		// Fills the shared btl_cmn.sLoadInfo; model and motion data go to the same stack.
		btl_cmn.sLoadInfo.Init();
		btl_cmn.sLoadInfo.pack = read_buff;
		btl_cmn.sLoadInfo.info = cfgname;
		btl_cmn.sLoadInfo.model_stack = BuffModelp;
		btl_cmn.sLoadInfo.motion_stack = BuffModelp;
		btl_cmn.sLoadInfo.ol_flag = false;

		pchr.LoadChrFile( btl_cmn.sLoadInfo );
		
		//モデルのテクスチャ名を元に戻す
		if (64 <= chara_no) {
			tm.TextureNameCat(null);
		}

		return true;
	}
	
	protected CSceneObjSeq GetObjSeq(int id) {
		return mData.GetObjSeq(id);
	}

	/// <summary>The movie the staff roll runs over (the ending's; with no file of its own the default movie plays).</summary>
	private const string STAFFROLL_MOVIE = "ENDING";

	/// <summary>
	/// Creates the movie on the first call and steps it on every call; the caller keeps calling
	/// while retry is nonzero. It returns 1 in every case.
	/// </summary>
	protected int LoadMovie(string moviename, mgCStack BuffStageDatap, int sound_off, int fade_frame, ref int retry) {
		if (mMovie == null) {
			mMovie = new CMovie();

			mMovie.Init(moviename, (sound_off != 0), true, MovieSkipCheck);

			mMovieFade = fade_frame;
			// The ending's movie carries the staff roll (started as the movie plays: MovieSkipCheck).
			if (moviename == STAFFROLL_MOVIE) {
				FieldGUIManager.Get().OpenStaffRoll();
			}
		}
		
		// Step's result is handed back through retry. When it reaches 0 the movie is disposed and
		// the screen faded out, and the next call starts a new movie; a staff roll ends with it.
		if ((retry = mMovie.Step()) == 0) {
			StaffRollUI.QuitStaffRoll();
			mMovie.Dispose();
			mMovie = null;

			((dqCScene)mData.mEventScene).FadeOut(1, 0f, 0f, 0f, true);
		}
		
		return 1;
	}

	/// <summary>
	/// Movie callback: on play it fades in over mMovieFade frames unless that is -1. It returns
	/// false for every mode.
	/// </summary>
	protected bool MovieSkipCheck(CMovie.eMOVIE_EXTFUNC mode) {
		if ((mode == CMovie.eMOVIE_EXTFUNC.MOVIE_EXTFUNC_PLAY) && (mMovieFade != -1)) {
			((dqCScene)mData.mEventScene).FadeIn(mMovieFade);
		}
		// An open staff roll runs over the movie, paced to its length.
		if ((mode == CMovie.eMOVIE_EXTFUNC.MOVIE_EXTFUNC_PLAY) && (StateFlowBaseTemplate<StaffRollUI, StaffRollStatus>.Get() != null)) {
			StaffRollUI.StartStaffRoll(mMovie.GetFrameLength(), mMovie);
		}
		
		return false;
	}
}
