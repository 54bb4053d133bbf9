/*
 * Static helpers and constants for scene setup: slot-id ranges for characters and message
 * channels, pushing a map's lighting to the renderer, sorting a clock time into time bands,
 * building zero-padded sound file names, and loading a map's pak file into a caller's buffer.
 * LoadMapData fills file_info.pak_file, and ConvertMapFileInfo needs that pack before it can pull
 * the .map, .cfg and .sky entries out of it. scene_timeband uses fixed hours, while sndGetTimeBand
 * reads the band boundaries currently held by xmap.
 */
using UnityEngine;

public static class dq_scene {

	/// <summary>
	/// Slot ids form consecutive ranges: main from 0, special 32–39, extra 40–55 and stay 56–63,
	/// then NPC, event, battle and free blocks of 32 starting at 64, 96, 128 and 160.
	/// </summary>
	public const int SCN_MAIN_CHARA_TOP =	0;
	public const int SCN_MAIN_CHARA_BODY_NUM	 =	4;
	public const int SCN_MAIN_CHARA_NUM =	20;
	public const int SCN_MAIN_CHARA_RESERV_NUM = 12;

	public const int SCN_SP_CHARA_TOP	=	32;
	public const int SCN_SP_CHARA_NUM	=	8;

	public const int SCN_CHARA_PANTHER	= 32;
	public const int SCN_CHARA_MAPTAKA	= 38;
	public const int SCN_CHARA_MAPSHIP	= 39; 

	public const int SCN_EXT_CHARA_TOP	=	40;
	public const int SCN_EXT_CHARA_NUM	=	16;

	public const int SCN_STAY_CHARA_TOP	= 56;
	public const int SCN_STAY_CHARA_NUM	= 8;
	/// <summary>
	/// Shares its id with SCN_STAY_CHARA_TOP, so it is the first stay slot.
	/// </summary>
	public const int SCN_CHARA_BIKKURI	= 56;

	public const int SCN_NPC_TOP_ID = 64;
	public const int SCN_NPC_NUM	 = 32;

	public const int SCN_EV_CHARA_TOP_ID = 96;
	public const int SCN_EV_CHARA_NUM	 = 32;

	public const int SCN_BTL_CHARA_TOP_ID = 128;
	public const int SCN_BTL_CHARA_NUM	  = 32;

	public const int SCN_FREE_CHARA_TOP	= 160;
	public const int SCN_FREE_CHARA_NUM	= 32;

	/// <summary>
	/// Message channel indices run from 0 to 8, and SCN_MES_LASTMES equals the highest one, the
	/// YESNO index.
	/// </summary>
	public const int SCN_MES_NUM = 9; 
	public const int SCN_MES_SYSTEM = 0; 
	public const int SCN_MES_SYS1  = 1; 
	public const int SCN_MES_SYS2  = 2; 
	public const int SCN_MES_SYS3  = 3; 
	public const int SCN_MES_BTLID = 4; 
	public const int SCN_MES_NPCID = 5; 
	public const int SCN_MES_EVENTID = 6; 
	public const int SCN_MES_PARTYID = 7; 
	public const int SCN_MES_YESNO = 8; 
	public const int SCN_MES_LASTMES	 =	 8;

	public const int SCN_DQ_STACKID_FIX	 =			1;
	public const int SCN_DQ_STACKID_MAINMAP	 =  2;

	public const int NPC_PARTY_NUM	 = 2;

	public const int DEL_DATA	 = -1;
	public const int NOT_LOAD	 = 9999;

	public const string MWV_PATH_BGM	 = "wav\\BG_%3s.MWV";

	//----------------------------------------------------------------------
	//-----------------   ここから関数宣言   -------------------------------
	//----------------------------------------------------------------------

	public static void scene_update_mapinfo(CMapLightingInfo li) {
		if (!li) { return; }

		mglib.mgFogEnable(li.fog_flag);
		// Fog parameters are sent only while fog is on; with fog off, the renderer keeps its
		// earlier parameters.
		if (li.fog_flag != false) {
			mglib.mgSetFogParam(li.fog_param, 1);
		}
		mgCDrawManager dm = mglib.mgGetDrawManager();
		mglib.mgSetLight(li.dirlight);
		mglib.mgSetAmbient(li.ambient);

		mgLightInfo linf = dm.GetLightInfo();
		linf.SetEnvColor(li.env_col);

		mglib.mgSetBackGround(li.bg_color);
	}

	/// <summary>
	/// Returns without change unless fi.pak_file already holds a pack. Each entry is looked up as
	/// basename plus extension, so basename "m01" looks up "m01.map", "m01.cfg" and "m01.sky", and
	/// the sizes come back through the out fields.
	/// </summary>
	public static void ConvertMapFileInfo(ref MAP_FILE_INFO fi, string basename = null) {
		if (!fi) { return; }
		if (!fi.pak_file) { return; }

		if (basename == null) { basename = fi.fname; }

		fi.map_file = file.GetPackFile(fi.pak_file, basename + ".map", out fi.map_size);
		fi.cfg_file = file.GetPackFile(fi.pak_file, basename + ".cfg", out fi.cfg_size);
		fi.spack = file.GetPackFile(fi.pak_file, basename + ".sky", out fi.sky_size);
	}

	/// <summary>
	/// Night is 18 or later, or below 1; midnight is 1 up to 6; anything else, including 6 to 18,
	/// stays evening. For example, 3.0 gives midnight and 12.0 gives evening.
	/// </summary>
	public static dqCScene.NOW_SCN scene_timeband(float time) {		// 時間帯
		float t = time;
		dqCScene.NOW_SCN no_scn = dqCScene.NOW_SCN.NOW_SCN_EVENING;

		if ((18 <= t) || (t < 1)) {
			no_scn = dqCScene.NOW_SCN.NOW_SCN_NIGHT;
		} else if ((1 <= t) && (t < 6)) {
			no_scn = dqCScene.NOW_SCN.NOW_SCN_MIDNIGHT;
		}

		return no_scn;
	}

	public static float scene_ext_step(float time) {		// 外チャントレス用係数
		float step = 1.0f;
		// Gives 1.5 whenever the band differs from the enum's default value, and 1.0 otherwise.
		if (scene_timeband(time) != default(dqCScene.NOW_SCN)) {
			step = 1.5f;
		}

		return step;
	}

	/// <summary>
	/// Returns 0x7f (127) and reads none of its arguments.
	/// </summary>
	public static int scnGetSeDefVol(int bgm_no, SND_ID sid, int se_id) {
		int vol = 0x7f;
		return vol;
	}

	/// <summary>
	/// The result starts at 2; morning..noon gives 3, noon..evening gives 0, and 18..night gives 1.
	/// The checks run in order, so a later match overwrites an earlier one. With boundaries 6, 9,
	/// 17, 19, time 7 gives 3, 12 gives 0, 17.5 gives 2 and 18.5 gives 1.
	/// </summary>
	public static int sndGetTimeBand(float time) {		// 渡したtimeから、時間帯を判定する.
		float morning, noon, evening, night, change;
		xmap.GetTimeBandTime(out morning, out noon, out evening, out night, out change);
		int B_maptime = 2;
		if (time >= morning && time < noon) {
			B_maptime = 3;
		}
		if (time >= noon && time < evening) {
			B_maptime = 0;
		}
		if (time >= 18 && time < night) {
			B_maptime = 1;
		}
		return (B_maptime);
	}


	//----------------------------------------------------------------------
	public static void GetNumber3(out string str, int no) {
		// Pads to at least three digits, so 7 becomes "007"; longer numbers are not cut, so 1234
		// stays "1234". This is how set 5 becomes "BS_005.snd" below.
		str = string.Format("{0:D3}", no);
	}

	public static void GetNumber4(out string str, int no) {
		str = string.Format("{0:D4}", no);
	}

	public static void MakeBaseSndFile(out string file, int set_no) {
		string str;

		dq_scene.GetNumber3(out str, set_no);
		file = "BS_" + str + ".snd";
	}

	public static void MakeFgSndFile(out string file, int set_no) {
		string str;

		dq_scene.GetNumber3(out str, set_no);
		file = "FG_" + str + ".snd";
	}

	public static void MakeObSndFile(out string file, int set_no) {
		string str;

		dq_scene.GetNumber3(out str, set_no);
		file = "OB_" + str + ".snd";
	}

	public static void MakeEnvSndFile(out string file, int set_no) {
		string str;

		dq_scene.GetNumber3(out str, set_no);
		file = "SR_" + str + ".snd";
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	//----------------   ここから旧シーン時代の遺物  -----------------------
	//----------------------------------------------------------------------

	public static int getSceneFadeRate() {
		if (mloop.GetNowFrameRate() == eFRAMERATE.FRMRATE_60) { return(2); }
		return(1);
	}
	//----------------------------------------------------------------------
	//----------------   ここまで旧シーン時代の遺物  -----------------------
	//----------------------------------------------------------------------


	//----------------------------------------------------------------------
	public static BytePtr LoadMapData(ref SCN_LOADMAP_INFO2 load_info, bool bg_load = false) {
		BytePtr read_buf = load_info.read_buf;
		// Set before any load attempt, so it is true even when loading fails or is skipped.
		load_info.from_memory = true;

		string map_name;
		bool ok = true;

		if (bg_load) { file.StartReadBG(); }

		//==== pak ファイルの読み込み ======

		for (int i = 0; i < 1; i++) {
			MAP_FILE_INFO info = load_info.file_info;
			if (!info.load_flag) { break; }

			Debug.Assert(info.load_pak);

			map_name = info.MakePath("pak");
			info.pak_file = (FileBytePtr)read_buf;
			if (bg_load) {
				ok = file.LoadFileBG(map_name, ref info.pak_file, out info.pak_size);
			} else {
				ok = file.LoadFile2(map_name, ref info.pak_file, out info.pak_size);
			}
			// Clearing load_pak and pak_file makes a later ConvertMapFileInfo on this info return
			// early.
			if(!ok) {
				info.load_pak = false;
				info.pak_file = (FileBytePtr)BytePtr.Null;

				Debug.LogError("LOAD FAILED " + map_name);
			}
		}

		if (!ok) { return (BytePtr.Null); }
		return (read_buf);
	}
}
