/*
 * Script-callable handlers for the event script interpreter. Each method receives the script
 * stack, the argument count, a retry counter by reference and an extra object. It reads its
 * arguments in order by advancing the stack cursor, then acts on event state reached through
 * mData, on save data through dq_main.SaveData, or on files, textures and cameras. Results go back
 * through ScriptFunc.SetStack at the next slot, so some handlers overwrite their own argument
 * slots with their answers. Loading handlers pass retry to ReadyFileRead and return true before
 * doing the work while it reports false, and _MAP_JUMP keeps its own retry state across calls. Bad
 * argument counts or types and missing state raise ScriptAssertException.
 */
using System;
using UnityEngine;

/** スクリプトで使用するC#の追加関数のクラス */
public partial class ScriptExtFunctionCode
{
	#region [定数]
	/// <summary>デフォルト目パチアニメ名</summary>
	protected const string ANIMNAME_BLINKEYES		= "デフォルト目パチ";	
	/// <summary>テキストパックデータファイル名</summary>
	protected const string EVENT_TEXT_PACK_FILE_NAME = "event/text/event_text.pac";
	/// <summary>会話データファイル名</summary>
	protected const string EVENT_BOOKMES_CFG_FILE_NAME = "bin_ext/BookMes.cfg";
	/// <summary>ボイスファイルのパス</summary>
	protected const string VOICE_PATH = "";
	/// <summary>村作成情報ファイルパス</summary>
	protected const string VILLPOS_PATH 		= "event/villager/disposition/";
	/// <summary>停止スタック番号</summary>
	protected const string VILLCHILDSTACK 		= "scn_npc";
	#endregion
	
	#region [メンバー変数]		

	/// <summary>ムービークラス</summary>
	protected CMovie	mMovie;
	/// <summary>
	/// Both tables hold "stb" without the leading dot shown in their trailing notes.
	/// </summary>
	private string[] ext_tbl0 = new string[]{ "stb" };					// EXT_LVL0				".stb"
	private string[] ext_tbl1 = new string[]{ "stb" };					// EXT_LVL1				".stb"
	protected int	 mMovieFade = -1;									// ムービーフェード
	#endregion
	
	#region [コンストラクタ]

	/** コンストラクタ */
	public ScriptExtFunctionCode()
	{
	}
	#endregion

	#region [プロパティ]

	/// <summary>ゲーム情報クラス</summary>
	protected ScriptFunctionData mData
	{
		// Reads App.mainEvent.mScriptData on every access instead of caching it, so each handler
		// works on whatever script data the main event holds at call time.
		get {return App.mainEvent.mScriptData;}
	}
	#endregion


	#region [メソッド]

	//_GET_PADON
	public bool _GET_PADON(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The one required slot is both the argument and the place the pad state is written, so a
		// call with no arguments is rejected before anything is stored.
		if (1 > argc)
			throw new ScriptAssertException("_GET_PADON:Invalid arg num[" + argc + "]");
		
		ScriptFunc.SetStack(stack++, input.GamePad.GetPadOn());
		
		return true;
	}

	//_GET_PADDOWN
	public bool _GET_PADDOWN(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (1 > argc)
			throw new ScriptAssertException("_GET_PADON:Invalid arg num[" + argc + "]");
		
		ScriptFunc.SetStack(stack++, input.GamePad.GetPadDown());

		return true;
	}

	//_GET_PADUP
	public bool _GET_PADUP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		if (1 > argc)
			throw new ScriptAssertException("_GET_PADUP:Invalid arg num[" + argc + "]");
		
		ScriptFunc.SetStack(stack++, input.GamePad.GetPadUp());

		return true;
	}
	
	//_GET_APAD
	public bool _GET_APAD(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Writes one axis per argument slot in the fixed order left X, left Y, right X, right Y,
		// so argc caps how many come back; argc 2 yields only the left stick and argc 0 writes
		// nothing.
		if (0 < argc)
			ScriptFunc.SetStack(stack++, input.GamePad.GetLXf());

		if (1 < argc)
			ScriptFunc.SetStack(stack++, input.GamePad.GetLYf());

		if (2 < argc)
			ScriptFunc.SetStack(stack++, input.GamePad.GetRXf());

		if (3 < argc)
			ScriptFunc.SetStack(stack++, input.GamePad.GetRYf());

		return true;
	}

	//_GOTO_INTERIOR
	public bool _GOTO_INTERIOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Skips one slot before the map argument, so the map is read from the second position and
		// the argc test below counts the skipped slot.
		stack.Inc();
		
		string in_name;
		
		// The map may be a number, turned into a name through dq_mapinfo.GetMapName, or a string
		// used as is; any other type aborts before mEvInfo is touched.
		switch (stack.GetStackType())
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
				in_name = dq_mapinfo.GetMapName(ScriptFunc.GetStackInt(stack++));
			break;
			case SCRIPT_DATA_TYPE.TYPE_STR:
				in_name = ScriptFunc.GetStackString(stack++);
			break;
			default:
				throw new ScriptAssertException("_GOTO_INTERIOR:Invalid type");
		}
		
		// With three or more arguments the third supplies the start event; otherwise 100 is used,
		// the same default as _GOTO_OUTSIDE and _MAP_JUMP.
		if (3 <= argc)
			mData.mEvInfo.in_start_event = ScriptFunc.GetStackInt(stack++);
		else
			mData.mEvInfo.in_start_event = 100;

		mData.mEvInfo.in_name	= in_name;
		// Return code 4 goes into the same field that _GOTO_OUTSIDE sets to 7 and the deferred
		// branch of _MAP_JUMP sets to 8.
		mData.mEvInfo.ret		= 4;
		
		return true;
	}
	
	//_GOTO_OUTSIDE
	public bool _GOTO_OUTSIDE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Also skips the first slot, but accepts only a string name; its "more than two" test
		// reaches the same third slot as the "at least three" test in _GOTO_INTERIOR.
		stack.Inc();
		
		mData.mEvInfo.in_name = ScriptFunc.GetStackString(stack++);
		if (2 < argc)
			mData.mEvInfo.in_start_event = ScriptFunc.GetStackInt(stack++);
		else
			mData.mEvInfo.in_start_event = 100;

		mData.mEvInfo.ret	= 7;
		
		return true;
	}

	//_INITIALIZE
	public bool _INITIALIZE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Event init runs first and the active camera is checked only afterwards, so a camera
		// still missing after EdEventInit is reported as an assertion.
		mData.EdEventInit();

		if (mData.GetActiveCamera() == null)
			throw new ScriptAssertException("_INITIALIZE:Active Camera is NULL");

		return true;
	}
	
	//_LOAD_CHARA
	public bool _LOAD_CHARA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// All four arguments are read on every call, including calls that return early while the
		// file is not ready, because the reads come before ReadyFileRead.
		int ev_no	= ScriptFunc.GetStackInt(stack++);
		string filename		= ScriptFunc.GetStackString(stack++);
		string tex_name		= ScriptFunc.GetStackString(stack++);
		int stack_id		= ScriptFunc.GetStackInt(stack++);
		FileBytePtr p;
		
		if (!ReadyFileRead(filename, ref retry))
			return true;
		
		// Once the file is ready its buffer is fetched by name; a null buffer is an assertion, not
		// another retry, and the result of _LOAD_CHARA_sub becomes this handler's return value.
		p = GetLoadBGBuff(filename);
		if (!(bool)p)
			throw new ScriptAssertException("_LOAD_CHARA:Buffer is NULL");
		
		return _LOAD_CHARA_sub(ev_no, tex_name, stack_id, p);
	}
	
	//_CHARA_ACTIVE
	public bool _CHARA_ACTIVE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		bool active;
		int no;
		
		// One argument activates character no; two mean a bool flag followed by the number, so the
		// flag comes first on the stack; any other count aborts.
		switch (argc)
		{
			case 1:
				active = true;
				no = ScriptFunc.GetStackInt(stack++);
				break;
		
			case 2:
				active = ScriptFunc.GetStackBool(stack++);
				no = ScriptFunc.GetStackInt(stack++);
				break;
				
			default:
				throw new ScriptAssertException("_CHARA_ACTIVE:Invalid arg num[" + argc + "]");
		}
		if (active)
			mData.mEventScene.SetActive(SCNID.CHARA, no);
		else
			mData.mEventScene.ResetActive(SCNID.CHARA, no);
		
		return true;
	}

	//_CLEAR_STACK
	public bool _CLEAR_STACK(ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mEventScene.ClearStack(ScriptFunc.GetStackInt(stack++));
		
		return true;
	}
	
	//_SET_FLAG
	public bool _SET_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Writes a bit flag in the save data, whereas _SET_LOCAL_FLAG writes through mData; a
		// missing save raises an assertion instead of being ignored.
		int no			= ScriptFunc.GetStackInt(stack++);
		bool on_off	= ScriptFunc.GetStackBool(stack++);
		
		if (dq_main.SaveData == null)
			throw new ScriptAssertException("_SET_FLAG:SaveData is NULL");
		dq_main.SaveData.SetBitFlag(no, on_off);
		
		return true;
	}

	//_GET_FLAG
	public bool _GET_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int no			= ScriptFunc.GetStackInt(stack++);
		bool ret_flag;
		
		if (dq_main.SaveData == null)
			throw new ScriptAssertException("_GET_FLAG:SaveData is NULL");
		ret_flag = dq_main.SaveData.GetBitFlag(no);
		
		// The result slot follows the flag number slot, so the script passes two slots and reads
		// the second.
		ScriptFunc.SetStack(stack++, ret_flag);
		
		return true;
	}
	
	//_SET_CNT
	public bool _SET_CNT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int no	= ScriptFunc.GetStackInt(stack++);
		int ret	= ScriptFunc.GetStackInt(stack++);
	
		if (dq_main.SaveData == null)
			throw new ScriptAssertException("_SET_CNT:SaveData is NULL");
		// The counter is stored as a short; in an unchecked context a value outside -32768..32767
		// wraps, e.g. 40000 becomes -25536.
		dq_main.SaveData.SetShortFlag(no, (short)ret);
		
		return true;
	}

	//_GET_CNT
	public bool _GET_CNT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int no		= ScriptFunc.GetStackInt(stack++);
		
		if (dq_main.SaveData == null)
			throw new ScriptAssertException("_GET_CNT:SaveData is NULL");
		ScriptFunc.SetStack(stack++, dq_main.SaveData.GetShortFlag(no));
	
		return true;
	}

	//_SET_CURRENT_DIR
	public bool _SET_CURRENT_DIR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		string name = null;
		
		if (1 <= argc)
			name = ScriptFunc.GetStackString(stack++);
		
		// "DEFAULT" and a missing argument both end up as SetCurrentDir(null): with no argument
		// name stays null, and "DEFAULT".Equals(null) is false, so the else branch passes null
		// through.
		if ("DEFAULT".Equals(name)) 
			file.SetCurrentDir(null);
		else    
			file.SetCurrentDir(name);
		
		return true;
	}

	//_DELETE_CHARA
	public bool _DELETE_CHARA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int chr_no = ScriptFunc.GetStackInt(stack++);
		int i;
		
		// Numbers below 20 return at once. For others the character is deleted, then each of the
		// 32 object handles of character kind that points at it is reset, and for 64 and above the
		// turn-head entry at chr_no - 64 is cleared, e.g. 70 clears entry 6.
		if (chr_no < 20)
			return true;

		// キャラクタのデリート
		mData.mEventScene.DeleteChara(chr_no);
			
		// オブジェクトハンドルのデリート
		for (i = 0; i < 32; ++i)
			if (mData.mObjHandle.eoh[i].mKind == ScriptEventObjectHandle.EOHKIND.EOH_KIND_CHAR)
				if (mData.mObjHandle.eoh[i].mChara_no == chr_no)
					mData.mObjHandle.eoh[i].Init();

		// イベント中のワールド座標の向きの指定を削除
		if (chr_no >= 64)
			mData.mEvCharaTurnHead[chr_no - 64] = null;
		
		return true;
	}

	//_LOAD_MOTION
	public bool _LOAD_MOTION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Same flow as _LOAD_CHARA: arguments are read, the handler waits on ReadyFileRead, and a
		// missing buffer aborts with the file name in the message.
		int motion_no			= ScriptFunc.GetStackInt(stack++);
		string filename	= ScriptFunc.GetStackString(stack++);
		string tex_name	= ScriptFunc.GetStackString(stack++);
		int frame				= ScriptFunc.GetStackInt(stack++);
		FileBytePtr p;
		
		if (!ReadyFileRead(filename, ref retry))
			return true;
		
		p = GetLoadBGBuff(filename);
		if (!(bool)p)
			throw new ScriptAssertException("_LOAD_MOTION: GetLoadBGBuff(filename) fail filename= " + filename);
		
		return _LOAD_MOTION_sub(motion_no, tex_name, frame, p);
	}
	
	//_MAP_JUMP
	public bool _MAP_JUMP(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// no, start_event and field_area keep these defaults unless arguments supply them.
		int no = -1;
		string name;
		int start_event = 100;
		int task_no;
		FIELD_AREA field_area = FIELD_AREA.NONE;
		
		// The first argument picks the mode: task 1 loads the field block within this call, and
		// any other value only records the jump in mEvInfo with return code 8.
		task_no = ScriptFunc.GetStackInt(stack++);
		switch (stack.GetStackType())
		{
			case SCRIPT_DATA_TYPE.TYPE_INT:
				no	= ScriptFunc.GetStackInt(stack++);
				name	= dq_mapinfo.GetMapName(no);
				break;
		
			case SCRIPT_DATA_TYPE.TYPE_STR:
				name	= ScriptFunc.GetStackString(stack++);
				break;
				
			default:
				throw new ScriptAssertException("_MAP_JUMP:Invalid stack type[" + stack.GetStackType() + "]");
		}
		if (3 <= argc)
			start_event = ScriptFunc.GetStackInt(stack++);

		// A numeric map that GetMapName cannot resolve arrives here as null and aborts before
		// either mode runs.
		if (name == null)
			throw new ScriptAssertException("_MAP_JUMP:Map name is NULL");
		
		switch (task_no)
		{
			case 1:			
				// The loading thread starts only on a call where retry is still 0; retry is set to
				// 1 before the load check, so later calls skip the start.
				if (retry == 0)
					dq_main.BeginLoadingThread(600);
				retry = 1;
				// The fourth argument, the field area, is read only in task 1 and after the retry
				// handling; other modes leave it unread.
				if (4 <= argc)
				{
					field_area = (FIELD_AREA)ScriptFunc.GetStackInt(stack++);
				}
				// A nonzero result returns true with retry still 1, leaving the jump unfinished.
				// Only when LoadFieldBlockData reports 0 is retry cleared, boot task 1 set with
				// the start event and the loading thread ended. With start event 100, the call
				// that gets 0 sets boot task 1 with event 100.
				if (dq_fieldmap.LoadFieldBlockData((dqCScene)mData.mEventScene, name, field_area) != 0)
					return true;

				retry = 0;

				dq_main.EvBoot.SetBootTask(1, start_event);
				dq_main.EndLoadingThread();
				
				break;
			
			default:
				// In this branch nothing is loaded; only name, start event and return code 8 are
				// stored.
				mData.mEvInfo.in_name			= name;
				mData.mEvInfo.in_start_event	= start_event;
				mData.mEvInfo.ret				= 8;
				break;
		}
		
		return true;
	}
	
	//_DEL_EXT_MOTION
	public bool _DEL_EXT_MOTION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCharacter2 chara = null;
		mgCTextureManager	tm;
		int chr_no;
		int ext_no			= -1;
		string tex_name;
		
		chr_no	= ScriptFunc.GetStackInt(stack++);
		// A second argument selects one extension slot; without it ext_no stays -1, which the
		// branch below treats like 0 and clears slots 1 through 7.
		if (2 <= argc)
			ext_no	= ScriptFunc.GetStackInt(stack++);
		
		chara = mData.mEventScene.GetCharacter(chr_no);
		if (chara == null)
			throw new ScriptAssertException("_DEL_EXT_MOTION:Chara is NULL chr_no[" + chr_no + "] ext_no[" + ext_no + "]");
		
		// For numbers 96 and above, TextureNameCat is called with "_ev" plus the number before the
		// deletions and with null after them, so the two calls bracket the deletions.
		tex_name = "_ev" + chr_no;
		tm = mglib.mgGetTextureManager();
		if (chr_no >= 96)
			tm.TextureNameCat(tex_name);
		if (ext_no >= 1)
			dq_mainchara.DeleteExtCharaData(chara, (DEF_DQ_MOTID)ext_no);
		else
		{
			for ( int i = 1 ; i < 8 ; i++ )
			{
				dq_mainchara.DeleteExtCharaData(chara, (DEF_DQ_MOTID)i);
			}
		}
		if (chr_no >= 96)
			tm.TextureNameCat(null);
		
		// Characters 0 to 3 also get materials 0, 1 and 2 restored, then all texture animations
		// off and ANIMNAME_BLINKEYES on, so blinking is the only texture animation this call
		// switches on.
		if ((0 <= chr_no) && (chr_no < 4))
		{
			dq_mainchara.RecoverCharaMat(mData.mEventScene, chr_no, 0);
			dq_mainchara.RecoverCharaMat(mData.mEventScene, chr_no, 1);
			dq_mainchara.RecoverCharaMat(mData.mEventScene, chr_no, 2);
			chara.TexAnimeAllOff();
			chara.TexAnimeOn(ANIMNAME_BLINKEYES);
		}
		
		
		return true;
	}
	
	//_SET_WORLD_COORD
	public bool _SET_WORLD_COORD(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Only 0 or 4 arguments are accepted. Four mean x, y, z and a rotation about Y, with X and
		// Z rotation forced to 0 and mSetWorldCoordFlg set; zero resets through InitWorldCoord.
		if (argc != 0 && argc != 4)
			throw new ScriptAssertException("_SET_WORLD_COORD:Invalid arg num[" + argc + "]");

		if (argc == 4)
		{
			mData.mEvInfo.world_pos[0] = ScriptFunc.GetStackFloat(stack++);
			mData.mEvInfo.world_pos[1] = ScriptFunc.GetStackFloat(stack++);
			mData.mEvInfo.world_pos[2] = ScriptFunc.GetStackFloat(stack++);
			mData.mEvInfo.world_rot[0] = 0;
			mData.mEvInfo.world_rot[1] = ScriptFunc.GetStackFloat(stack++);
			mData.mEvInfo.world_rot[2] = 0;
            
            mData.mSetWorldCoordFlg = true;
		}
		else
			mData.InitWorldCoord();
		
		return true;
	}
	
	//_FINISH
	public bool _FINISH(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// The result depends on EdEventFinish: true only when it returns nonzero, false when it
		// returns 0.
		return (mData.EdEventFinish() != 0);
	}

	//_LOAD_IMG
	public bool _LOAD_IMG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		BytePtr pbuf;
		int flag;
		int no;
		int tex_n;
		int tex_no;
		string filename;
		int size = 0;
		
		flag		= ScriptFunc.GetStackInt(stack++);
		filename	= ScriptFunc.GetStackString(stack++);
		
		// The readiness check sits after the first two arguments and before the number, so early
		// returns leave the number and the optional output slot unread.
		if (!ReadyFileRead(filename, ref retry))
			return true;
		
		no = ScriptFunc.GetStackInt(stack++);
		
		// The image number is an offset from the scene's first sprite texture; the count must be
		// positive and the number at most the count. With base 40 and count 5, number 3 gives
		// texture 43, while number 6 aborts.
		tex_no	= ((dqCScene)mData.mEventScene).GetSpriteTexb(out tex_n);
		if ((tex_n <= 0) || (no > tex_n))
			throw new ScriptAssertException("_LOAD_IMG:Invalid texture");
		tex_no	+= no;
		
		pbuf = (BytePtr)GetLoadBGBuff(filename,out size);
		if (!(bool)pbuf)
			throw new ScriptAssertException("_LOAD_IMG:Buffer is NULL");
		
		if (flag != 0)
			flag = 0;
		
		// With exactly four arguments the computed texture number is written into the fourth slot.
		if (4 == argc)
			ScriptFunc.SetStack(stack++, tex_no);

		return true;
	}
	
	//_DEL_IMG
	public bool _DEL_IMG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int no = ScriptFunc.GetStackInt(stack++);
		int tex_b, tex_n;
		int tex_no;
		
		// Same offset rule as _LOAD_IMG, so a number maps to the same texture block as there; that
		// block is then deleted from the texture manager.
		tex_b	= ((dqCScene)mData.mEventScene).GetSpriteTexb(out tex_n);
		if ((tex_n <= 0) || (no > tex_n))
			throw new ScriptAssertException("_DEL_IMG:GetTexture Error");
		tex_no	= tex_b + no;
		
		mgCTextureManager tm = mglib.mgGetTextureManager();
		tm.DeleteBlock(tex_no);

		return true;
	}

	//_SET_LOCAL_FLAG
	public bool _SET_LOCAL_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int no			= ScriptFunc.GetStackInt(stack++);
		bool on_off	= ScriptFunc.GetStackBool(stack++);
		
		mData.SetLocalFlag(no, on_off);
		
		return true;
	}
	
	//_GET_LOCAL_FLAG
	public bool _GET_LOCAL_FLAG(ScriptStack stack, int argc, ref int retry, object obj)
	{
		bool ret_flag	= mData.GetLocalFlag(ScriptFunc.GetStackInt(stack++));
		
		ScriptFunc.SetStack(stack++, ret_flag);
		
		return true;
	}
	
	//_SET_LOADBG_FILE
	public bool _SET_LOADBG_FILE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int i;
		string fn = string.Empty;
		string fn_n = string.Empty;
		
		// バックグラウンド読み込みが実行中なら中止する
		if (file.ReadBGSync())
			file.BreakReadBG();
		
		// バックグラウンド中読み込み開始
		file.StartReadBG();

		// ファイル名スタック存在するだけ読み込みを行い、ファイル名を創る
		for (i = 0; i < argc; i++)
		{
			// Each argument is either a string file name or an int kind followed by a number. Kind
			// 0 takes an SE number and kind 1 a BGM number, which the scene turns into a file
			// name.
			switch (stack.GetStackType())
			{
				case SCRIPT_DATA_TYPE.TYPE_INT:
					int kind = ScriptFunc.GetStackInt(stack++);
					switch (kind)
					{
						case 0:
							int se_no = ScriptFunc.GetStackInt(stack++);
							// The pair fills two slots while the loop counts arguments, so argc
							// drops by one to keep the loop in step. For example, (0, 5, "a.bin")
							// gives argc 3; the pair lowers it to 2, and the loop ends after the
							// string.
							argc--;
							if (((dqCScene)mData.mEventScene).GetDefEventSeFile(se_no,out fn_n) == false)
								continue;
							fn = fn_n;
							break;
						
						case 1:
							int bgm_no = ScriptFunc.GetStackInt(stack++);
							argc--;
							// A failed lookup skips the entry; for BGM, PreLoadBGMFile must
							// succeed before the name is fetched.
							if (((dqCScene)mData.mEventScene).PreLoadBGMFile(bgm_no) == false)
								continue;
							((dqCScene)mData.mEventScene).GetBgmFile(out fn_n, bgm_no);
							fn = fn_n;
							break;
					}
					break;
				
				case SCRIPT_DATA_TYPE.TYPE_STR:
					fn	= ScriptFunc.GetStackString(stack++);
					break;
				
				default:
					continue;
			}
			// An empty name ends the whole loop, so later arguments are not loaded; fn starts
			// empty, so a first entry that yields no name stops everything.
			if (fn == string.Empty)
				break;

			// BookMes.cfgを"jpn/BookMes.cfg"のような言語毎のパスに変換してロード
			string filename = fn;
			string d;
			string f;
			string e;
			file.DivPathNameExt(filename, out d, out f, out e);
			// Any .txt name is replaced by the event text pack converted to its language path, so
			// every text request loads that pack; the comparison below sees filename, which is
			// still fn for other names.
			if ("txt".Equals(e))
			{
				d = EVENT_TEXT_PACK_FILE_NAME;
				lang_func.ConvertLanguageFilePath(d, out filename);
			}
			if (EVENT_BOOKMES_CFG_FILE_NAME.Equals(filename))
			{
				lang_func.ConvertLanguageFilePath(fn, out filename);
			}

			FileBytePtr p_file = new FileBytePtr();
			// Each resolved name starts its own background load into a new FileBytePtr.
			file.LoadFileBG(filename, ref p_file);
		}
		return true;
	}

	//_CHECK_LOADBG_FILE
	public bool _CHECK_LOADBG_FILE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Pushes file.ReadBGSync, the same check _SET_LOADBG_FILE makes before breaking a running
		// read.
		ScriptFunc.SetStack(stack++, file.ReadBGSync());
		return true;
	}
	
	//_ADD_ITEM
	public bool _ADD_ITEM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int padd_no	= ScriptFunc.GetStackInt(stack++);
		int item_no	= ScriptFunc.GetStackInt(stack++);
		int count		= ScriptFunc.GetStackInt(stack++);
		CUserData ud = dq_main.SaveData.UserData;
		
		if (ud == null)
			throw new ScriptAssertException("_ADD_ITEM:Empty CUserDataManager");
		
		// Zero or more adds; a negative count removes its absolute value. With a negative member
		// index the add is spread over indices 0 to 4, subtracting each GetItem return from what
		// remains; count 10 with 6 taken by index 0 and 4 by index 1 stops there. Removal with a
		// negative index uses the overload without an index.
		if (0 <= count)
		{
			if (padd_no < 0)
			{
				for (int i = 0; i <= 4; i++)
				{
					count -= ud.GetItem(i, (short)item_no, count);
					if (count <= 0)
						break;
				}
			}
			else
				ud.GetItem(padd_no,(short)item_no,count);
		}
		else
		{
			count = -count;
			if (padd_no < 0)
			{
				ud.DeleteItem(item_no, count);
			}
			else
			{
				ud.DeleteItem(padd_no, item_no, count);
			}
		}
		
		return true;
	}
	
	//_LOAD_MOVIE
	public bool _LOAD_MOVIE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// stack_no indexes mEvInfo.stack_id rather than the scene directly.
		// EventSkipFuncAuto(false) runs on every call, retries included, and the result is true
		// only when LoadMovie returns nonzero.
		int stack_no = ScriptFunc.GetStackInt(stack++);
		string filename = ScriptFunc.GetStackString(stack++);
		string mFName;
		bool for_set_flag = true;
		int key_resume = -1;

		if (3 <= argc)
			for_set_flag = ScriptFunc.GetStackBool(stack++);

		if (4 <= argc)
			key_resume = ScriptFunc.GetStackInt(stack++);
		
		mFName	= filename;
		mloop_sub.EventSkipFuncAuto(false);
		
		mgCStack	s;
		
		s = mData.mEventScene.GetStack(mData.mEvInfo.stack_id[stack_no]);
		
		return (LoadMovie(mFName, s, (for_set_flag ? 1 : 0), key_resume, ref retry) != 0);
	}

	//_INIT_LOCAL_CNT
	public bool _INIT_LOCAL_CNT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		App.mainEvent.mScriptData.InitLocalCnt();
		return true;
	}
	
	//_SET_CROSSFADE
	public bool _SET_CROSSFADE(ScriptStack stack, int argc, ref int retry, object obj)
	{
		dqCScene sc = (dqCScene)mData.mEventScene;
		
		// The screen is captured before any fade, on both paths. Three arguments give direction (0
		// in, otherwise out), start delay and period; any other count passes one value to
		// CrossFade, and all use 1.0f.
		sc.CaptureCFadeScreen();

		if (3 == argc)
		{
			int inoutflag		= ScriptFunc.GetStackInt(stack++);
			int startflagdelay	= ScriptFunc.GetStackInt(stack++);
			int period			= ScriptFunc.GetStackInt(stack++);				// 効果時間
			if (inoutflag == 0)
				sc.CrossFadeIn(startflagdelay, period, 1.0f);
			else
				sc.CrossFadeOut(startflagdelay, period, 1.0f);
		}
		else
		{
			sc.CrossFade( ScriptFunc.GetStackInt(stack++), 1.0f );
		}

		return true;
	}

	//_SET_TIME
	public bool _SET_TIME(ScriptStack stack, int argc, ref int retry, object obj)
	{
		((dqCScene)mData.mEventScene).SetTime(ScriptFunc.GetStackFloat(stack++));
		return true;
	}

	//_SET_ACTIVE_LIGHT
	public bool _SET_ACTIVE_LIGHT(ScriptStack stack, int argc, ref int retry, object obj)
	{
		int light_no	= ScriptFunc.GetStackInt(stack++);
		
		CMap[] actmaplist = new CMap[8];
		int getmax = 8;
		// Up to 8 active maps are fetched but only the first receives the light number; finding
		// none aborts.
		int getnum = ((dqCScene)mData.mEventScene).GetActiveMap(actmaplist, getmax);
		if(getnum <= 0){
			throw new ScriptAssertException("_SET_ACTIVE_LIGHT: GetActiveMap() fail");
		}
		actmaplist[0].SetActiveLightNo(light_no);
		
		return true;
	}
	
	//_SET_PAKU_ANIM
	public bool _SET_PAKU_ANIM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// A single argument only sets mPakuShikiiLevel and keeps the animation settings. Otherwise
		// come a handle, a first animation name and an optional second, which is stored as
		// string.Empty when absent so _TRG_PAKU_ANIM can test for it.
		if (argc == 1){
			mData.mPakuShikiiLevel = ScriptFunc.GetStackInt(stack++);
			return true;
		}
		mData.mPakuAnimEohNo	= ScriptFunc.GetStackInt(stack++);
		string anim_name		= ScriptFunc.GetStackString(stack++);
		string anim_name2		= null;
		
		if (2 < argc)
			anim_name2	= ScriptFunc.GetStackString(stack++);
		
		mData.mPakuAnimName		= anim_name;
		if (anim_name2 != null)
			mData.mPakuAnimName2	= anim_name2;
		else
			mData.mPakuAnimName2	= string.Empty;
		
		return true;
	}
	
	//_RESET_PAKU_ANIM
	public bool _RESET_PAKU_ANIM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mPakuAnimEohNo	= -1;
		mData.mPakuAnimName		= string.Empty;
		mData.mPakuAnimName2	= string.Empty;
		
		return true;
	}
	
	//_TRG_PAKU_ANIM
	public bool _TRG_PAKU_ANIM(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// True turns the second animation off, then the first on; false does the reverse, so the
		// two alternate. With no second name only the first toggles.
		if (ScriptFunc.GetStackBool(stack++))
		{
			if (!string.Empty.Equals(mData.mPakuAnimName2))
			{
				mData.mObjHandle.SetTexAnim(mData.mPakuAnimEohNo, false,mData.mPakuAnimName2);			// アニメのON/OFF
			}
			mData.mObjHandle.SetTexAnim(mData.mPakuAnimEohNo, true,mData.mPakuAnimName);			// アニメのON/OFF
		}
		else
		{
			mData.mObjHandle.SetTexAnim(mData.mPakuAnimEohNo, false,mData.mPakuAnimName);		// アニメのON/OFF
			if (!string.Empty.Equals(mData.mPakuAnimName2))
			{
				mData.mObjHandle.SetTexAnim(mData.mPakuAnimEohNo, true,mData.mPakuAnimName2);		// アニメのON/OFF
			}
		}
		
		return true;
	}
	
	//_RESET_CAMERA
	public bool _RESET_CAMERA(ScriptStack stack, int argc, ref int retry, object obj)
	{
		CCameraControl new_cam, old_cam;
		CameraParam new_param, old_param;
		Vector3 old_pos, ref_pos, ofs;
		int mode;
		float ref_dist;
		
		// Reference point, position and offset come from the active camera; after the mode sets
		// the height offset, both the active and the previous camera are moved onto them.
		mode = ScriptFunc.GetStackInt(stack++);
		new_cam	= mData.mEventScene.GetActiveCamera();
		old_cam	= mData.mEventScene.GetBeforeCamera();
		
		ref_pos	= new_cam.GetRef();
		old_pos	= new_cam.GetPos();
		ofs = new_cam.GetOffsetOfs();
		
		// The previous camera returns to default parameters before its param is read, so the
		// height math starts from defaults.
		old_cam.RetDefParam();
		
		ref_dist = DistVector(old_pos,ref_pos);
		
		old_param = old_cam.GetParam();
		
		new_param = new_cam.GetParam();
		
		switch (mode)
		{
			// リフ高さを基準に、必ずデフォルトの高さに戻す
			default:
			case 0:
			case 100:
				// Offset = -(ref.y - pos.y + CalcDistHeight(dist)) on both cameras; with ref.y 2,
				// pos.y 5 and height 1 this gives -(2 - 5 + 1) = 2. Unknown modes also land here.
				float chk = old_param.CalcDistHeight(ref_dist);
				old_param.height_offset	= -(ref_pos.y - old_pos.y + chk);
				new_param.height_offset	= -(ref_pos.y - old_pos.y + chk);
				break;
		
			// 現在のカメラの高さがデフォルトより低ければ、デフォルトの高さに戻す
			case 1:
				// Only the previous camera's param changes: offset becomes min_def_height + pos.y
				// - ref.y, and old_pos.y moves to ref.y + offset + distance height, a position
				// both cameras then use. With min 1, pos.y 5, ref.y 2 and height 1: offset 4, new
				// y 7.
				old_param.height_offset = old_param.min_def_height + (old_pos.y - ref_pos.y);
				float chk2 = old_param.CalcDistHeight(ref_dist);
				old_pos.y	= ref_pos.y + old_param.height_offset + chk2;
				break;
	
			// 真上モードに強制移行
			case 2:
				// Offset is the height difference minus 1 on both cameras; ref.y 2 and pos.y 5
				// give 2.
				old_param.height_offset	= -(ref_pos.y - old_pos.y) - 1;
				new_param.height_offset	= -(ref_pos.y - old_pos.y) - 1;
				break;
		}
		
		// Mode 100 uses the mode 0 math but skips InitStatus. Every mode then runs the same
		// sequence on both cameras, the previous one first: old ref, follow, position, offset,
		// next position, Step(-1).
		if (mode != 100)
			old_cam.InitStatus();
		
		old_cam.SetOldRef(ref_pos);
		old_cam.SetFollow(ref_pos, 0);
		old_cam.SetPos(old_pos);
		old_cam.SetOffsetOfs(ofs);
		old_cam.MoveNextPos();
		old_cam.Step(-1);
		
		if (mode != 100)
			new_cam.InitStatus();
		
		new_cam.SetOldRef(ref_pos);
		new_cam.SetFollow(ref_pos, 0);
		new_cam.SetPos(old_pos);
		new_cam.SetOffsetOfs(ofs);
		new_cam.MoveNextPos();
		new_cam.Step(-1);
		
		return true;
	}

	//_SET_PAKU_MOTION
	public bool _SET_PAKU_MOTION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Handle, first motion name and type are required; more than three arguments add a second
		// name and type read as a pair, with string.Empty and 0 when absent.
		mData.mPakuMotionEohNo	= ScriptFunc.GetStackInt(stack++);
		mData.mPakuMotionName	= ScriptFunc.GetStackString(stack++);
		mData.mPakuMotionType	= ScriptFunc.GetStackInt(stack++);
		
		string anim_name2	= null;
		int anim_type2 = 0;

		if (3 < argc)
		{
			anim_name2	= ScriptFunc.GetStackString(stack++);
			anim_type2 = ScriptFunc.GetStackInt(stack++);
		}
		
		if (anim_name2 != null)
			mData.mPakuMotionName2	= anim_name2;
		else
			mData.mPakuMotionName2	= string.Empty;
		mData.mPakuMotionType2	= anim_type2;
		
		return true;
	}

	//_RESET_PAKU_MOTION
	public bool _RESET_PAKU_MOTION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		mData.mPakuMotionEohNo	= -1;
		mData.mPakuMotionName	= string.Empty;
		mData.mPakuMotionName2	= string.Empty;
		
		return true;
	}

	//_TRG_PAKU_MOTION
	public bool _TRG_PAKU_MOTION(ScriptStack stack, int argc, ref int retry, object obj)
	{
		// Without a handle, or with its character inactive, the call returns before reading the
		// type argument.
		if (mData.mPakuMotionEohNo < 0)
			return true;
		
		int		chr_num;
		
		chr_num	=mData.mObjHandle.eoh[mData.mPakuMotionEohNo].mChara_no;
		
		if (!mData.mEventScene.IsActive(SCNID.CHARA,chr_num))
			return true;
		
		int		type;
		
		type	= ScriptFunc.GetStackInt(stack++);
		
		// 0 applies the first motion. 1 switches to the second only when one is set and the first
		// is the current motion and has ended. 2 applies the second at once. Other values abort
		// only when a second motion is set.
		switch (type)
		{
			// 設定だけ行う
			case 0:
				mData.mObjHandle.SetMotion(mData.mPakuMotionEohNo, mData.mPakuMotionName, (MTN)mData.mPakuMotionType);				// 設定
				break;
				
			// 動作停止時に２つめを行う
			case 1:
				if (string.Empty.Equals(mData.mPakuMotionName2))
					break;

				if (mData.mPakuMotionName.Equals(mData.mObjHandle.GetNowMotionName(mData.mPakuMotionEohNo)))
					if (mData.mObjHandle.CheckMotionEnd(mData.mPakuMotionEohNo))
						mData.mObjHandle.SetMotion(mData.mPakuMotionEohNo, mData.mPakuMotionName2, (MTN)mData.mPakuMotionType2);
				break;
		
			// 即座に２つ目を行う
			case 2:
				if (string.Empty.Equals(mData.mPakuMotionName2))
					break;

				mData.mObjHandle.SetMotion(mData.mPakuMotionEohNo, mData.mPakuMotionName2, (MTN)mData.mPakuMotionType2);
				break;
			default:
				if (string.Empty.Equals(mData.mPakuMotionName2))
					break;

				throw new ScriptAssertException("_TRG_PAKU_MOTION:Invalid mode type[" + type + "]");
		}

		return true;
	}
	
	//_SET_BG_COLOR
	public bool _SET_BG_COLOR(ScriptStack stack, int argc, ref int retry, object obj)
	{
		Color bg_col;
		
		// Channels take the script integers unscaled, and alpha is fixed at 128.
		bg_col.r	= ScriptFunc.GetStackInt(stack++);
		bg_col.g	= ScriptFunc.GetStackInt(stack++);
		bg_col.b	= ScriptFunc.GetStackInt(stack++);
		bg_col.a	= 128;

		mglib.mgSetBackGround(bg_col);
		
		return true;
	}

	#endregion
	
	#region MAPテーブルアクセスまわり

	/// <summary>
	/// Each entry holds a number, a map name and an array of related map names, with string.Empty
	/// filling unused places. Arrays hold three names except one with four, and entries 119 and 137
	/// carry identical data. The last entry holds -1, string.Empty and null.
	/// </summary>
	private static MAPCASH_FIELD[] _table = new MAPCASH_FIELD[]{
		new MAPCASH_FIELD(1,	"d_22",	new string[]{"e_22",	"e_23",	"d_23"}),
		new MAPCASH_FIELD(25,	"g_24",	new string[]{"g_25",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(26,	"i_22",	new string[]{"j_22",	"i_23",	"i_21"}),
		new MAPCASH_FIELD(48,	"k_17",	new string[]{"k_18",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(56,	"l_17",	new string[]{"l_16",	"m_17",	string.Empty}),
		new MAPCASH_FIELD(54,	"m_17",	new string[]{"m_18",	"n_17",	string.Empty}),
		new MAPCASH_FIELD(73,	"m_18",	new string[]{"m_19",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(83,	"n_22",	new string[]{"m_22",	"n_23",	string.Empty}),
		new MAPCASH_FIELD(57,	"m_25",	new string[]{"m_24",	"n_25",	string.Empty}),
		new MAPCASH_FIELD(247,	"s_23",	new string[]{"s_24",	"r_23",	"r_24"}),
		new MAPCASH_FIELD(58,	"r_22",	new string[]{"s_22",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(124,	"r_20",	new string[]{"s_20",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(103,	"i_20",	new string[]{"h_20",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(119,	"e_19",	new string[]{"f_19",	"e_18",	"e_20"}),
		new MAPCASH_FIELD(137,	"e_19",	new string[]{"f_19",	"e_18",	"e_20"}),
		new MAPCASH_FIELD(164,	"j_17",	new string[]{string.Empty,	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(166,	"o_15",	new string[]{"o_14",	"p_15",	"p_14"}),
		new MAPCASH_FIELD(296,	"c_15",	new string[]{"c_14",	"d_14",	"d_15"}),
		new MAPCASH_FIELD(156,	"f_06",	new string[]{"g_06",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(140,	"h_04",	new string[]{"h_03",	"h_05",	"i_04",	"i_05"}),
		new MAPCASH_FIELD(184,	"i_03",	new string[]{"i_04",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(162,	"m_03",	new string[]{string.Empty,	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(178,	"l_09",	new string[]{string.Empty,	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(161,	"k_12",	new string[]{"k_11",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(201,	"c_03",	new string[]{"c_02",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(274,	"p_04",	new string[]{"p_05",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(207,	"i_09",	new string[]{"j_09",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(219,	"h_12",	new string[]{"h_11",	"g_11",	"g_12"}),
		new MAPCASH_FIELD(271,	"e_10",	new string[]{"f_10",	"e_09",	string.Empty}),
		new MAPCASH_FIELD(218,	"d_09",	new string[]{"d_10",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(250,	"c_09",	new string[]{"c_08",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD( 60,	"t_12",	new string[]{"t_11",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(287,	"p_20",	new string[]{"p_19",	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(294,"t_12_x",	new string[]{string.Empty,	string.Empty,	string.Empty}),
		new MAPCASH_FIELD(-1,	string.Empty ,null),		
	};  
	#endregion

	#region 村作成情報
	#region 定数
	/// <summary>
	/// Declared before T03ZouPos so it already holds 7 when that array is built; static
	/// initializers in one file run in text order, and placing it below would size the array with
	/// 0.
	/// </summary>
	private static int T03_ZOU_NUM = 7;
	#endregion

	#region メンバ変数
	/// <summary>
	/// Seven rows of three floats, all 0 until written.
	/// </summary>
	private static float[,] T03ZouPos = new float[ScriptExtFunctionCode.T03_ZOU_NUM, 3];
	#endregion
	#endregion
}
