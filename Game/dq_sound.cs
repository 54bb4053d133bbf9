/*
 * Runs the game's sound setup and map-change audio. It loads the system SE pack and parses the map
 * sound index into SND_FILE records. SearchSndDataID binary-searches those records, so the index
 * file must list ids in ascending order. It also reads the BGM, ME and movie audio configs and the
 * volume settings. On a map change DqSoundLoad picks the next BGM through a chain of overrides,
 * swaps the BGM stream, reloads the map's sound set and clears the character and enemy ports.
 * Streaming MEs all use stream handle 2. Static fields such as SndReturnVal, the curse flag and
 * _wait_me_streaming carry state between calls.
 */
using System;
using System.IO;
using System.Text;

public static class dq_sound
{
	/// <summary>
	/// Capacity of the SndFileInfo table allocated by AllocSndFileSet; each numeric row of
	/// MAP_index.txt takes one entry.
	/// </summary>
	public const int  SND_FILE_INFO	= 576;
	public const int  SND_REVINFO_NUM	= 32;
	/// <summary>
	/// Slots in each record's ob array; the parser fills only the first SND_FILE_OBNUM - 2 (six)
	/// from index columns 9 to 14, so the last two stay -1.
	/// </summary>
	public const int  SND_FILE_OBNUM	= 8;
	public const int	BGM_BUFF		= 2;
	public const string SNDDBG_FILE = "dbg/snd.bin";
	/// <summary>
	/// Stored in bs, fg, env or ob[0] when the matching index column starts with '*'.
	/// </summary>
	public const int	NOT_LOAD		= 9999;
	public const int	SNDTHREAD_STACK_SIZE = 8192;

	/// <summary>
	/// Control id passed to SndCtrlFadeIn and SndCtrlFadeReset for the background sound in
	/// DqSoundLoad.
	/// </summary>
	const int	SND_CTRL_ID_BG	= -258;

	static short sound_no_offset = 0;

	static	int			SndFileInfoNum;
	static	SND_FILE[]	SndFileInfo;

	static int				BGMInfoNum;
	static AudioCfgInfo[]	BGMInfo;
	static int				MEInfoNum;
	static AudioCfgInfo[]	MEInfo;
	static int				MovieInfoNum;
	static AudioCfgInfo[]	MovieInfo;

	static VolumeSetting volumeInfo = new VolumeSetting();

	public static SdSoundSystem soundSystem;
	public static StationedSeBank stationedSeBank;

	static float[]	SndDefPortVolRate = new float[16];
	static DBG_SOUNDDEBUG_INFO_HEADER	p_debug_sound_header = null;
	/// <summary>
	/// Holds day/night pairs and ends at the first negative entry. ConvBgmNoTimeBand reads it two
	/// entries at a time, so only the first number of a pair is converted: source 6 at night gives
	/// 7. CheckBgmNoTime reads one entry at a time, so it matches either number.
	/// </summary>
	static short[]	conv_no_bgm = new short[]
	{
		6	,7	,	// 草原
		8	,9	,	// 沙漠
		10	,11	,	// 雪原
		4	,11	,
		-1		,
	};

	/// <summary>
	/// Each row maps a three-character map-name prefix to a [day, night] BGM pair; a null prefix
	/// ends the table.
	/// </summary>
	static MAPBGM_INFO[]	conv_bgm_map = new MAPBGM_INFO[]
	{
		new MAPBGM_INFO( "m01",  20,7),	// 草原洞窟
		new MAPBGM_INFO( "m04",  20,7),	// 旅の扉
		new MAPBGM_INFO( "m11",  8, 8),	// 雪山・ラスト
		new MAPBGM_INFO(null,  0, 0),
	};

	/// <summary>
	/// Pairs of intro_on and intro_off BGM numbers; the table ends at the first negative intro_on.
	/// </summary>
	static MAPBGM_INTRO_CONV[] conv_intro_bgm = new MAPBGM_INTRO_CONV[]
	{
		new MAPBGM_INTRO_CONV(  10, 4),
		new MAPBGM_INTRO_CONV(  41,36),
		new MAPBGM_INTRO_CONV(  23,44),
		new MAPBGM_INTRO_CONV(  -1,-1)
	};


	// スレッド用
	static int SndThreadID = -1;
	/// <summary>
	/// -1 in SndThreadID or SndEndSema means no loader thread; LoadSoundSync and
	/// IsSoundThreadExecuting test these values.
	/// </summary>
	static int SndEndSema = -1;

	static SND_PORT				snd_port = SND_PORT.NONE;
	static BytePtr				sound_data;
	static mgCStack				sound_stack = null;
	static bool					sound_stack_clear_flg;

	/// <summary>
	/// Result of the latest sound-pack load, read back through GetLoadSoundID.
	/// </summary>
	static SND_ID				SndReturnVal;
	/// <summary>
	/// While true, LoadSoundSync returns false at once; InitSoundTranslateThread sets it.
	/// </summary>
	static bool					SndThreadEndFlag;

	//==============================================================
	// サウンド音量変更

	static float[] bgm_vol_user_table = //userのBGM音量調整テーブル
	{
		0.0f		// muteのため、０をセットしておく必要あり
		, 0.3f		//userconfig1
		, 0.4f		//userconfig2
		, 0.6f		//userconfig3
		, 0.8f		//userconfig4
		, 1.0f		//userconfig5
	};

	/// <summary>
	/// Indexed by the user SE level 0 to 5 in the same way as the BGM table; index 0 must stay 0
	/// because it is the mute setting.
	/// </summary>
	static float[] se_vol_user_table = //userのSe音量調整テーブル
	{
		0.0f		// muteのため、０をセットしておく必要あり
		, 0.35f		//userconfig1
		, 0.45f		//userconfig2
		, 0.6f		//userconfig3
		, 0.8f		//userconfig4
		, 1.0f		//userconfig5
	};

	/// <summary>
	/// Rows are indexed by (int)DQSND_MCRPORT in GetSystemConfigVolume and SoundPortVolUpdate, with
	/// the BGM table first and the SE table second.
	/// </summary>
	static float[][] macro_vol_table = {bgm_vol_user_table, se_vol_user_table};

	// 特殊エフェクト

	static bool	curse_se_play;
	/// <summary>
	/// Written and read by id through SetCurseMeValue and GetCurseMeValue; only ids 0 and 1 are in
	/// range.
	/// </summary>
	static short[] curse_value = new short[2];

	/// <summary>
	/// Filled with the active BGM status when a curse ME starts.
	/// </summary>
	static dqCScene.BGM_STATUS curse_se_state = new dqCScene.BGM_STATUS();
	// システムSND
	public static SND_ID SystemSND_ID;

	public static SND_ID GetSystemSndID()
	{
		return SystemSND_ID;
	}

	public static void SystemSePlay(int id)
	{
		snd_mngr.sndSePlay(SystemSND_ID, id, 0);
	}

	/// <summary>
	/// Clears the SYS port before loading, and leaves SystemSND_ID at SND_ERROR when SY_000.snd
	/// fails to load.
	/// </summary>
	public static void LoadSystemSe(BytePtr read_buffer)
	{
		SystemSND_ID = snd_def.SND_ERROR;
		snd_mngr.sndInitPort(SND_PORT.SYS);

		FileBytePtr ptr = (FileBytePtr)read_buffer;
		if (file.LoadFile2("snd2/SY_000.snd", ref ptr))
			SystemSND_ID = snd_mngr.sndLoadSound(SND_PORT.SYS, ptr);
	}

	public static void	InitAllSound()
	{
		file.SetCurrentDir(null);

		// All SEs are stopped first, so nothing is still playing from the SYS pack when
		// LoadSystemSe reinitializes that port.
		snd_mngr.sndSeAllStop(SND_PORT.ALL);
		BytePtr tmpBuff = new byte[4096];
		FileBytePtr alignBuff = (FileBytePtr)mloop.AlignAddress(tmpBuff);
		LoadSystemSe((BytePtr)alignBuff);

		CurseMeInit();
		InitSndNoOffset();
	}

	public static void	AllInitPortSound() //Wipe out for EventManager/event-sound play
	{	
		// Reinitializes ports 0 through 12 but skips port 6.
		for (int i = 0; i <= 12; i++) {
		
			if (i == 6)
				continue;
			snd_mngr.sndInitPort((SND_PORT)i);
		}
	}

	/// <summary>
	/// With when_set == 1 the result comes from the previous map, or from field slot 1; otherwise
	/// it comes from the current map, or from slot 0. Whenever IsFieldLoadBG is true, the field
	/// slot overrides the map table.
	/// </summary>
	public static int GetMapSoundSetDataID(dqCScene scene, int when_set)
	{
		int sound_set_id = dq_mapinfo.GetMapSndDataID(scene.GetNowMapNo());
		if(dq_fieldmap.IsFieldLoadBG())
			sound_set_id = dq_fieldmap.GetFieldActiveSoundSetID(0);
		
		if(when_set == 1) {
			sound_set_id = dq_mapinfo.GetMapSndDataID( scene.GetOldMapNo() );
			if(dq_fieldmap.IsFieldLoadBG())
				sound_set_id = dq_fieldmap.GetFieldActiveSoundSetID(1);
		}

		return sound_set_id;
	}

	//debug
	public static float	get_time_bgmvolume(float time)
	{
		// Always returns 1.0, so DqSoundLoad's time-fade start volume stays 1.0 unless the active
		// BGM's BgmVolLimmitMin is higher.
		return 1.0f;
	}

	public static bool CheckBgmNoTime( int src_bgm_no )
	{
		for( int i = 0 ; conv_no_bgm[i] >= 0 ; ++i ) {
			if( src_bgm_no == conv_no_bgm[i] ) {
				return true;
			}
		}
		return false;
	}

	// 時間帯
	public static int ConvBgmNoTimeBand(int src_bgm_no, float time)
	{
		int trg_bgm_no = src_bgm_no;

		// Night here means time >= 18 or time <= 6, so 6 counts as night, while ConvBgmNoMap
		// treats 6 as day. A number found only in the second slot of a pair, such as 7, is
		// returned unchanged.
		if( time >= 18 || time <= 6 ) { // 夜
			for( int i = 0 ; conv_no_bgm[i] >= 0 ; i += 2 ) {
				if( conv_no_bgm[i] == src_bgm_no ) {
					return conv_no_bgm[i+1];
				}
			}
		}
		return trg_bgm_no;
	}

	/// <summary>
	/// Compares the first three characters of the map name with each table row. A matching row is
	/// skipped when the map's sound-set BGM is 12, 16 or 15; otherwise it sets bgm_no to the day or
	/// night entry and returns true. A null map name or no usable match returns false and leaves
	/// bgm_no as it was.
	/// </summary>
	public static bool ConvBgmNoMap( int map_no, float time, ref int bgm_no )
	{
		string map_name = dq_mapinfo.GetMapName(map_no);
		if (map_name == null)
			return false;

		for( int i = 0 ; conv_bgm_map[i].map_head!=null ; ++i ) {
			if( Conversion.strncmp( map_name, conv_bgm_map[i].map_head, 3 ) == 0 ) {
				int map_data_id	= dq_mapinfo.GetMapSndDataID( map_no );
				int soundsetbgm_no = GetSoundSetBgmNo( map_data_id );
				if( soundsetbgm_no == 12 || soundsetbgm_no == 16 || soundsetbgm_no == 15 )
				{	// ビアンカ・戦闘マイン・リーザス村BGM
					continue;
				}
				if( time >= 6 && time < 18 )
				{
					bgm_no = conv_bgm_map[i].bgm_no[0];
				}
				else
				{
					bgm_no = conv_bgm_map[i].bgm_no[1];
				}
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// When conv_type equals 0, an intro_on number maps to its intro_off partner (41 gives 36);
	/// with INTRO_CHK_OFF the mapping runs backwards (36 gives 41). Numbers not in the table come
	/// back unchanged.
	/// </summary>
	public static int ConvertIntroBGM( int bgm_no, INTRO_CHK conv_type )
	{
		int trg = bgm_no;
		for( int i = 0 ; conv_intro_bgm[i].intro_on >= 0 ; ++i ) {
			if( conv_type == 0 && conv_intro_bgm[i].intro_on == bgm_no ) {
				trg = conv_intro_bgm[i].intro_off;
				break;
			} else if( conv_type == INTRO_CHK.INTRO_CHK_OFF && conv_intro_bgm[i].intro_off == bgm_no ) {
				trg = conv_intro_bgm[i].intro_on;
				break;
			}
		}
		return trg;
	}

	public static int GetFieldBGMNo()
	{
		// Chapter slot 11 at 4 or higher selects BGM 37; any lower value keeps BGM_NO_FIELD_05.
		int total_clear = dq_main.SaveData.Scenario.GetChapter(11);
		if( 4 <= total_clear ) {	// ６章クリア後
			return 37;
		} else {
			return dq_mapinfo.BGM_NO_FIELD_05;
		}
	}

	public static int ConvertFieldBGMNo( int bgm_no )
	{
		// Only BGM_NO_FIELD_05 is replaced by the progress-dependent field BGM; every other number
		// passes through.
		if( bgm_no == dq_mapinfo.BGM_NO_FIELD_05 ) {
			bgm_no = GetFieldBGMNo();
		}
		return bgm_no;
	}

	// ストリーミングファイル
	public static void GetStreamBGMFile(out string buff, int bgm_no)
	{
		int char_no = bgm_no;
		string str;
		dq_scene.GetNumber3(out str,char_no );
		// The file name is built from the string that GetNumber3 produces for the BGM number.
		buff = "wav/bgm/BG_" + str + ".mwv";
	}

	public static void GetStreamMeFile(out string buff, int bgm_no)
	{
		// ME numbers resolve to the same wav/bgm/BG_ path, so an ME number and a BGM number share
		// one file namespace.
		GetStreamBGMFile(out buff,bgm_no );
	}

	// BGMをセット
	public static int	GetActiveBgmNo( dqCScene scene, int map_no, float time, ref bool bgm_restart )
	{
		// Applies the same priority chain as DqSoundLoad: the map default (or the field BGM on map
		// 27), the field progress conversion, the map-prefix table or else the night band, a scene
		// preset above -1, and last a saved BGM above 0. A saved BGM also clears bgm_restart.
		int data_id = dq_mapinfo.GetMapSndDataID( map_no );
		int bgm_no = scene.GetDefBgmNo(data_id);

		if( map_no == 27 ) {
			bgm_no = dq_mapinfo.BGM_NO_FIELD_05;
		}
		bgm_no = ConvertFieldBGMNo( bgm_no );
		// マップ指定
		if( ConvBgmNoMap( map_no,time, ref bgm_no ) ) {
			// 終わり
		} else {
			// 時間帯
			bgm_no = ConvBgmNoTimeBand(bgm_no,time);
		}

		// 事前セット
		if( -1 < scene.GetPresetSoundBgmNo() ) {
			bgm_no = scene.GetPresetSoundBgmNo();
		}

		// 復帰時の指定
		if( 0 < savedata.GetSaveDataBgmNo() ) {
			bgm_no = savedata.GetSaveDataBgmNo();
			if( bgm_restart ) {
				bgm_restart = false;
			}
		}

		return bgm_no;
	}

	/// <summary>
	/// Handles audio on a map change: picks the sound set and next BGM, swaps the BGM stream, loads
	/// the set and resets per-character foot SEs. The intro conversion at the start is reversed
	/// near the end, so the scene's BGM number is an intro_off value only while the load runs.
	/// </summary>
	public static int DqSoundLoad(dqCScene scene, int map_no, int old_map_no)
	{
		int dataid, dataid_old;
		bool bgm_restart = true;
		// --------------------------------------------------
		// 準備
		if( savedata.GetSaveDataBgmMcLoad() ) {
			// A pending memory-card BGM load is cancelled, and its flag is cleared so this runs
			// only once.
			scene.BgmLoadCancel();
			savedata.SetSaveDataBgmMcLoad(false);
		}
		if( map_no == 27 ) { // フィールド表示
			int fileSize;
			mgCMemory stack = scene.GetWorkMemory();
			// Both scratch blocks come from the scene work memory and are freed in reverse order,
			// mempool2 before mempool.
			BytePtr mempool = stack.Malloc(1920);
			FileBytePtr dbbuff = (FileBytePtr)menuutil.MenuCalcBufAlignment(mempool);

			string fname = string.Empty;
			if (file.LoadFile2(dq_fieldmap.GetFieldDataPath(mapbg_ext.GetBGMapMemoryFileName(MAPBG.MAPBG_FIELD), out fname, MAPBG.MAPBG_FIELD), ref dbbuff, out fileSize)) {
				BytePtr mempool2 = stack.Malloc(6400);
				field_sub.LoadFieldMemMapFile((BytePtr)dbbuff, fileSize);
				int nSndSet = dq_fieldmap.GetFieldAreaSoundID(dq_fieldmap.fieldmap_cachepack_name);
				// A field area with no sound set, which gives a negative id, falls back to set
				// 1600.
				if (nSndSet < 0)
					nSndSet = 1600;
				dq_fieldmap.SetFieldActiveSoundSetID(nSndSet);

				stack.Free(mempool2);
			}

			stack.Free(mempool);

			dataid = dq_fieldmap.GetFieldActiveSoundSetID( 0 );
			dataid_old = dq_mapinfo.GetMapSndDataID( old_map_no );

		} else {
			dataid = dq_mapinfo.GetMapSndDataID( map_no );
			dataid_old = dq_mapinfo.GetMapSndDataID( old_map_no );
		}

		// 介護処理
		int bgm_no = scene.GetBgmNo();
		// An intro BGM is swapped for its partner before the load, and the intro conversion near
		// the end of the method applies INTRO_CHK_OFF to the scene's BGM number.
		int conv_bgm = ConvertIntroBGM(bgm_no,INTRO_CHK.INTRO_CHK_ON);
		if( conv_bgm != bgm_no ) {
			bgm_no = conv_bgm;
			scene.SetBgmNo( conv_bgm );
		}
		// --------------------------------------------------
		// 明示的にＢＧＭをセット
		int next_bgm_no = scene.GetDefBgmNo(dataid);

		if( map_no == 27 ) { // フィールド表示
			next_bgm_no = dq_mapinfo.BGM_NO_FIELD_05;
		}
		next_bgm_no = ConvertFieldBGMNo( next_bgm_no );

		// マップ指定
		if( ConvBgmNoMap( map_no,scene.GetTime(), ref next_bgm_no ) ) {
		} else {
			// 時間帯
			next_bgm_no = ConvBgmNoTimeBand(next_bgm_no,scene.GetTime());
		}

		if( -1 < scene.GetPresetSoundBgmNo() ) {
			next_bgm_no = scene.GetPresetSoundBgmNo();
		}

		if( 0 < savedata.GetSaveDataBgmNo() ) {
			next_bgm_no = savedata.GetSaveDataBgmNo();
			bgm_restart = false;
		}

		// --------------------------------------------------
		// FGを読み込む
		bool bgm_timefade = CheckBGMVolTimeFade( map_no );
		float bgm_fademin = CheckBGMVolTimeFadeMin( map_no );	
		// A preset flag of 0 or higher overrides the map's time-fade flag (0 turns it off,
		// anything else on), and a preset minimum of 0 or higher overrides the map minimum.
		// CancelAutoChangeBgmVolFlag then clears the preset, and event BGM mode forces the fade
		// off.
		if( 0 <= scene.GetPresetAutoChangeBgmVolFlag() ) {
			if( scene.GetPresetAutoChangeBgmVolFlag() == 0 ) {
				bgm_timefade = false;
			} else {
				bgm_timefade = true;
			}
			if( 0 <= scene.GetPresetAutoChangeBgmVolumeMin() ) {
				bgm_fademin = scene.GetPresetAutoChangeBgmVolumeMin();
			}
		}
		scene.CancelAutoChangeBgmVolFlag();

		if( scene.IsEventBgmMode() ) {
			bgm_timefade = false;
		}

		scene.StopSeSrc();			//共通SEを停止
		// SEs on these ports are stopped before the CHARA and ENEMY ports are reinitialized below.
		snd_mngr.sndSeAllStop( SND_PORT.OB );		// ＯＢ再生中止
		snd_mngr.sndSeAllStop( SND_PORT.CHARA );	// キャラ再生中止

		// キャラポートのパックを解放
		snd_mngr.sndInitPort( SND_PORT.CHARA );
		// HorseSndID is reset together with the CHARA port reinitialization.
		scene.HorseSndID = snd_def.SND_ERROR;

		// 敵ポートのパックを解放
		snd_mngr.sndInitPort( SND_PORT.ENEMY );
		bool bgm_playing = false;

		// 共通サウンドロード
		BytePtr rdptr = scene.GetReadBufferEasy();
		// A sound-set id of 0 or less skips stream and set loading; the BG fade is reset and
		// either InitSndExt or InitSnd(1) runs, depending on GetBgmLoadFlag.
		if( 0 < dataid ) {
			CStrmObj bgm_handle = scene.GetActiveBGMStream();
			int strm_handle = bgm_handle.GetHandle();

			bool preload_ok;

			// When the next BGM preloads, the current stream fades out only if its fade volume is
			// at least 1.0. The fade takes 1.2 s if either map uses set 505 and 0.6 s otherwise.
			// The stream is then stopped, synced, closed, synced again and its fade reset before
			// the new one opens.
			preload_ok = scene.PreLoadBGMFile( next_bgm_no );
			if( preload_ok ) {
				if( scene.GetFadeVolfBGM()  >= 1.0f ) {
					if( dataid == 505 || dataid_old == 505 ) {
						snd_strm.VolFadeOut( strm_handle, 1.2f, 0.0f );
					} else {
						snd_strm.VolFadeOut( strm_handle, 0.6f, 0.0f );
					}
					snd_strm.VolFadeWait( strm_handle );
				} 

				scene.StopBGM(0);
				scene.SyncStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
				scene.CloseStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT,false);
				scene.SyncStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT);
				snd_strm.VolFadeReset( strm_handle );

				if( scene.OpenStreamBGM(next_bgm_no, true) ) {
					bgm_playing = true;
				}
			} else {
				// If preloading fails and the number is negative, the BGM is cleared and closed; a
				// failed non-negative number leaves the current BGM playing.
				if( next_bgm_no < 0 ) {
					scene.InitBGM();
					scene.CloseStreamBGM(eSTRM_SYNC_MODE.STRM_SYNC_WAIT,false);
				}
				// ＢＧＭなしの場合は、切り替えない
			}

			float start_vol = 1.0f;
			scene.AutoChangeBGMVol( bgm_timefade );
			scene.AutoChangeBGMVol_Min( bgm_fademin );
			// Without time fade the start volume is 1.0; with it, the time-based volume is raised
			// to the BGM's minimum limit. Event BGM mode then replaces either result with the
			// event volume.
			if( bgm_timefade == false ) {
				start_vol = 1.0f;
			} else {
				start_vol = get_time_bgmvolume( scene.GetTime() );

				BGM_INFO info = scene.GetActiveBgmInfo();
				if( start_vol < info.BgmVolLimmitMin ) {
					start_vol = info.BgmVolLimmitMin;
				}
			}

			if( scene.IsEventBgmMode() ) {
				start_vol = scene.IsEventBgmVol();
			}

			if( bgm_playing ) {
				// The wait is 45 when entering map 27 and 60 when leaving it, else 0, and becomes
				// the last argument of PlayBGMVfWait.
				int wait = 0;
				float	min = 0.0f;
				if( map_no == 27 ) {
					wait = 45;
					min = 0.75f;
				} else {
					if( old_map_no == 27 ) {
						wait = 60;
						min = 1.00f;
					} else { 
						wait = 0;
						min = 0.00f;
					}
				}
				scene.PlayBGMVfWait(start_vol, 0, -1, wait);
			}

			scene.LoadSound( dataid, (FileBytePtr)rdptr );
			bool load_field = false;
			// Bit 0 of the map's extra info, or map 27 itself, makes the character sounds load
			// after the map's sound set.
			if( ((int)dq_mapinfo.GetMapEtcInfo(map_no) & 1) != 0 )
			{
				load_field = true;
			}

			if( map_no == 27 || load_field ) {
				scene.LoadCharaSoundEx( 0 );
			} 

			if( preload_ok ) {
				// After a successful preload the BG control fades in over 3.0 seconds; otherwise
				// its fade is reset at once.
				scene.SndCtrlFadeIn( SND_CTRL_ID_BG, 3.0f, 1.0f, 1.0f, 0.0f );
			} else {
				scene.SndCtrlFadeReset( SND_CTRL_ID_BG );
			}
		} else {
			scene.SndCtrlFadeReset( SND_CTRL_ID_BG );
			if( scene.GetBgmLoadFlag() ) {
				scene.InitSndExt();
			} else {
				scene.InitSnd(1);
			}
		}
		scene.CancelPresetSndID();
		// --------------------------------------------------
		scene.BgmLoadEnable();

		// 介護処理(元に戻し)
		bgm_no = scene.GetBgmNo();
		conv_bgm = ConvertIntroBGM(bgm_no,INTRO_CHK.INTRO_CHK_OFF);
		if( conv_bgm != bgm_no ) {
			scene.SetBgmNo( conv_bgm );
		}

		// --------------------------------------------------

		if( scene.IsEventCtrlSndReset() ) {
			scene.InitEventCtrlSndVolf();
		} else {
			scene.EventCtrlSndResetEnable();
		}

		// The foot SE id is reapplied to character slots 0 to 3 because the sound set was just
		// reloaded; empty slots are skipped.
		for( int cid = 0 ; cid < 4 ; ++cid ) {
			CCharacter2	pc = scene.GetCharacter(cid);

			if( pc ) {
				pc.SetFootSeID( scene.GetSeBaseID() );
			}
		}

		// Returns 0 on every path.
		return 0 ;
	}

	// タイムフェイド情報

	public static bool CheckBGMVolTimeFade(int map_no)
	{
		bool	flag = false;
		flag = dq_mapinfo.GetMapBGMFadeFlag( map_no );
		return flag;
	}

	public static float CheckBGMVolTimeFadeMin(int map_no)
	{
		float min = 0.0f;

		min = dq_mapinfo.GetMapBGMFadeMin( map_no );
		return min;
	}

	/// <summary>
	/// Splits one line of txt, starting at p, into tab-separated fields in line[]; the line stops
	/// at the first '\n' before endp. Spaces before a field are skipped, and a field's length is
	/// its count of non-space characters, taken from the field start: "B01 \t" gives "B01". Slots
	/// after the last field keep values from earlier calls. Returns the index just past the
	/// newline.
	/// </summary>
	public static int GetLine( string[] line, string txt, int p, int endp )
	{
		int end = txt.IndexOf('\n',p);
		if( end < endp && 0 <= end ) {
			endp = end;
		}

		int i = 0;

		while(p<endp) {
			if( txt[p] == ' ' ) {
				++p;
				continue;
			}

			int str_p = p;
			int len_p = p;

			for(;p<endp;++p) {
				if( txt[p] == '\t' ) {
					++p;
					break;
				}
				if( txt[p] != ' ' ) {
					++len_p;
				}
			}

			// Two tabs in a row give an empty field; a tab at the end of the line adds no trailing
			// field because the loop stops at endp.
			if( len_p - str_p  > 0 )
				line[i++] = txt.Substring(str_p,len_p - str_p );
			else
				line[i++] = string.Empty;
		}

		return endp + 1;
	}

	public static void AllocSndFileSet(mgCStack stack)
	{
		// Allocates SND_FILE_INFO records.
		SndFileInfo = mg_memory.NEW_TABLE<SND_FILE>(null, SND_FILE_INFO);
	}

	public static void LoadSndFileInfo(FileBytePtr read, mgCStack stack)
	{
		// All five files are read into the same buffer in turn, so each parser must be finished
		// with its data before the next load overwrites it; a file that fails to load is skipped.
		AllocSndFileSet(stack);
		int	file_size;

		if( file.LoadFile2("snd2/MAP_index.txt", ref read, out file_size) ) {
			LoadSndFileInfo((BytePtr)read, file_size, null);
		}
		if (file.LoadFile2("snd2/BG_ALL.cfg", ref read, out file_size)) {
			sndPortInfo.LoadAudioCfgTxt(read, out BGMInfoNum, out BGMInfo);
		}
		if (file.LoadFile2("snd2/ME_ALL.cfg", ref read, out file_size)) {
			sndPortInfo.LoadAudioCfgTxt(read, out MEInfoNum, out MEInfo);
		}
		if (file.LoadFile2("mv/Movie_ALL.cfg", ref read, out file_size)) {
			sndPortInfo.LoadAudioCfgTxt(read, out MovieInfoNum, out MovieInfo);
		}
		if (file.LoadFile2("snd2/VolumeSetting.txt", ref read, out file_size)) {
			volumeInfo.LoadTxt(read);
		}
	}

	/// <summary>
	/// Parses MAP_index.txt rows into SndFileInfo. Columns 4 to 8, 9 to 14 and 15 are indexed at
	/// [0], so they must be non-empty.
	/// </summary>
	static void LoadSndFileInfo( BytePtr file, int size, SND_FILE_DBG[] a_dbginfo = null )
	{
		int p = 0;

		string[] line = new string[65];
		SND_FILE_DBG[]		dbginfo = a_dbginfo;

		string	txt = file.GetString(size,false);

		// The count restarts at 0, so parsing again overwrites the table from the first entry.
		SndFileInfoNum = 0;
		while( p < txt.Length ) {
			line[0] = null;
			p = GetLine(line,txt,p,txt.Length);

			// Lines whose first field is missing or does not start with a digit, such as headers
			// and blank lines, are skipped.
			if( string.IsNullOrEmpty(line[0]) || '0' > line[0][0] || line[0][0] > '9' ){
				continue;
			}

			int id = Conversion.atoi(line[0]);

			SND_FILE		inf = SndFileInfo[SndFileInfoNum++];


			if( id < 0 ) break;

			inf.id = (short)id;
			if( dbginfo != null ) {
				dbginfo[SndFileInfoNum-1].id = (short)id;
				dbginfo[SndFileInfoNum-1].name = line[1];
				dbginfo[SndFileInfoNum-1].scene_name = line[3];
			}

			string 		p3 = line[4];
			// Fields starting with the expected letter are converted with Conversion.atoi(field,
			// 3); any other first character gives -1, and '*' gives NOT_LOAD.
			if( p3[0] != 'B' ) {
				inf.bgm = -1;
			} else {
				inf.bgm = (short)Conversion.atoi(p3,3);
			}

			string	p4 = line[5];
			if( p4[0] != 'B' ) {
				inf.bs = -1;
			} else {
				inf.bs = (short)Conversion.atoi(p4,3);
			}
			if( p4[0] == '*' ) {
				inf.bs = NOT_LOAD;
			}
			string p5 = line[6];
			if( p5[0] != 'F' ) {
				inf.fg = -1;
			} else {
				inf.fg = (short)Conversion.atoi(p5,3);
			}

			if( p5[0] == '*' ) {
				inf.fg = NOT_LOAD;
			}
			string p6 = line[7];
			if( p6[0] != 'S' ) {
				inf.env = -1;
			} else {
				inf.env = (short)Conversion.atoi(p6,3);
			}
			if( p6[0] == '*' ) { //* 0000 時間変化
				inf.env = NOT_LOAD;
			}
			string	SND_WV = "時間変化*";
			int	l = SND_WV.Length;
			string p7 = line[8];

			inf.env_sq = 0;
			// A field starting with 'S' sets env_sq from offset 7 and env_vol to 0. A field
			// starting with the SND_WV marker sets env_sq to -1 and env_vol to 127 times the
			// number after the marker, capped at 127 (0.5 gives 63). Any other value leaves env_sq
			// at 0 and does not change env_vol.
			if( p7[0] == 'S' ) { //SQ_4(ISLAND.SQ) or SQ_0001(FRWDMS.SQ)
				inf.env_sq = (short)Conversion.atoi(p7,7);
				inf.env_vol = 0;
			} else if( Conversion.strncmp( SND_WV, p7, l ) == 0 ) {
				inf.env_sq = -1;
				float fv =Conversion.atof(p7,l);
				int	v = (int)(127.0f * fv);
				if( v > 127 ) {
					v = 127;
				}
				inf.env_vol = (short)v;
			}

			for( int ob = 0 ; ob < SND_FILE_OBNUM ; ++ob ) {
				inf.ob[ob] = -1;
			}


			int po=9;
			// A '*' in any of the six object columns sets ob[0] to NOT_LOAD and stops, keeping any
			// slots already parsed before it.
			for( int ob = 0 ; ob < SND_FILE_OBNUM - 2 ; ++ob ) {
				string p8 = line[po++];
				if( p8[0] != 'O' ) {
					inf.ob[ob] = -1;
				} else {
					inf.ob[ob] = (short)Conversion.atoi(p8,3);
				}
				if( p8[0] == '*' ) {
					inf.ob[0] = NOT_LOAD;
					break;
				}
			}

			string event1,event2;
			po = 9 + SND_FILE_OBNUM - 2;
			string p9 = line[po++];
			// The event column is at index 15. When it starts with 'E', two three-character
			// substrings at offsets 3 and 7 become event_[0] and event_[1].
			if( p9[0] != 'E' ) {
				inf.event_[0] = -1;
				inf.event_[1] = -1;
			} else {
				Conversion.strncpy( out event1, p9, 3, 3 );
				Conversion.strncpy( out event2, p9, 7, 3 );
				inf.event_[0] = (short)Conversion.atoi(event1);
				inf.event_[1] = (short)Conversion.atoi(event2);
			}
		}
	}

	/// <summary>
	/// Lower-bound binary search that relies on ascending ids. With ids {10,20,30} and a search for
	/// 20: m=1 sets e=1, then m=0 sets s=1, and entry 1 matches. It returns null unless the id
	/// matches exactly.
	/// </summary>
	public static SND_FILE SearchSndDataID(int data_id)
	{
		// ２分探索用
		int s = 0;
		int e = SndFileInfoNum - 1;
		int m = 0;


		// 探索
		while(s<e) {
			m = (s+e)/2;
			if( SndFileInfo[m].id < data_id ) {
				s = m + 1;
			} else {
				e = m;
			}
		}

		if( SndFileInfo[s].id != data_id ) {
			return null;
		}
		return SndFileInfo[s];
	}

	public static int GetSoundSetBgmNo(int data_id)
	{
		SND_FILE inf = SearchSndDataID(data_id);
		if( !inf ) {
			// -1 means no record exists for the data id.
			return -1;
		}
		return inf.bgm;
	}

	public static void InitSoundDebugInfo()
	{
		p_debug_sound_header = null;
	}

	//
	//###############################################################
	// デバッグ用
	public static void LoadSoundDebugInfo(BytePtr read_buff, mgCStack stack)
	{
	}

	public static AudioCfgInfo SearchBgmMeData(string fileName,out bool isMe)
	{
		isMe = false;
		
		char[]	splt = {'.'};
		// Only the text before the first '.' is compared with each config name minus its
		// extension. The BGM list is searched first, so a name found in both lists is reported as
		// BGM with isMe false.
		string[] str = fileName.Split(splt);
		for (int i = 0; i < BGMInfoNum; ++i)
		{
			if (Path.GetFileNameWithoutExtension(BGMInfo[i].name) == str[0])
			{
				isMe = false;
				return BGMInfo[i];
			}
		}

		for (int i = 0; i < MEInfoNum; ++i)
		{
			if (Path.GetFileNameWithoutExtension(MEInfo[i].name) == str[0])
			{
				isMe = true;
				return MEInfo[i];
			}
		}
		return null;
	}

	public static float GetSEPortVolume(SND_PORT port)
	{
		// The port's own volume times the overall SE volume from VolumeSetting.txt.
		return volumeInfo.GetPortVol((int)port) * volumeInfo.SeVol; 
	}

	public static float GetBGMVolume()
	{
		return volumeInfo.BgmVol;
	}

	public static float GetMEVolume()
	{
		return volumeInfo.MeVol;
	}

	public static AudioCfgInfo GetMovieSoundInfo(string fileName)
	{
		char[]	splt = {'.'};
		string[] str = fileName.Split(splt);
		for (int i = 0; i < MovieInfoNum; ++i)
		{
			if (Path.GetFileNameWithoutExtension(MovieInfo[i].name) == str[0])
				return MovieInfo[i];
		}
		return null;
	}

	//###############################################################
	// サウンドパック読み込みスレッド

	public static void InitSoundTranslateThread()
	{
		// Resets the loader state; SndThreadEndFlag set to true makes LoadSoundSync return false
		// until it is cleared.
		snd_port = SND_PORT.NONE;
		sound_stack	= null;
		sound_data = BytePtr.Null;

		// スレッド処理用
		SndEndSema	= -1;
		SndThreadEndFlag = true;
	}

	public static void AllocSoundThreadStack(mgCStack stack)
	{	
	}

	public static void SetSndReturnVal(SND_ID id)
	{
		SndReturnVal = id;
	}

	public static void LoadSoundStart(SND_PORT port, FileBytePtr snd_pack, mgCStack data_stack, int play = 0, int reload = 0)
	{
		// Forwards with SND_ERROR as the sound id.
		LoadSoundStart( port,snd_pack, data_stack, play, reload, snd_def.SND_ERROR );
	}

	public static void LoadSoundStart(SND_PORT port, FileBytePtr snd_pack, mgCStack data_stack, int play, int reload, SND_ID snd_id, bool stk_clear = true)
	{
		DebugDefs.SoundLog("LoadSoundStartからのロード処理" + port);
		// Loads synchronously within this call and stores the result for GetLoadSoundID.
		SndReturnVal = snd_mngr.sndLoadSound( port, snd_pack);
	}

	public static bool LoadSoundSync(bool block = false)
	{
		// Every path returns false; block=true also sets SndThreadEndFlag.
		if (SndThreadEndFlag)	// スレッド処理終了
			return false;
		
		if (SndThreadID < 0 || SndEndSema < 0)	// スレッド起動しなかった。
			return false;

		if (block)
		{
			SndThreadEndFlag = true;
			return false;
		}
		else
			return false;
	}

	public static void DeleteLoadSoundThread()	// ロード途中でマップ移動した場合に使う
	{
		// Setting both ids to -1 makes IsSoundThreadExecuting return false.
		if (SndThreadID >= 0)
			SndThreadID = -1;
		
		if (SndEndSema >= 0)
			SndEndSema = -1;
	}

	public static bool IsSoundThreadExecuting()
	{
		return (0 <= SndThreadID);

	}

	public static SND_ID	GetLoadSoundID()
	{
		return SndReturnVal;
	}
	public static void LoadSoundThread(object arg)	// スレッドエントリポイント
	{
		// The port, data and stack come from the static fields snd_port, sound_data and
		// sound_stack, so they must be set before the thread starts; only reload and snd_id come
		// from the argument. With reload 0 the port is reinitialized and loaded, port 0 yields id
		// 1 without loading, and any other reload value reloads into the existing id.
		LOAD_SND_INFO info = (LOAD_SND_INFO)arg;
		if (info.reload == 0) {
			snd_mngr.sndInitPort( snd_port );
			if( sound_stack && sound_stack_clear_flg == true ) {
				sound_stack.Clear();
			}

			if( snd_port == 0 ) {
				SndReturnVal = (SND_ID)1;
			} else 
			{
				SndReturnVal = snd_mngr.sndLoadSound( snd_port, (FileBytePtr)sound_data );
			}
		}
		else
		{
			snd_mngr.sndReloadSound(info.snd_id,sound_data);
			SndReturnVal = info.snd_id;
		}
	}

	public static void SoundPortVolDefCtrlInit()
	{
		// Resets the default volume of ports 0 to 11 to 1.0.
		for( int i = 0 ; i < 12 ; ++i ) {
			snd_mngr.sndSetDefPortVol( (SND_PORT)(i), 1.0f );
		}
	}

	public static void SoundPluginInit()
	{
		// The SdSoundSystem component is added only when the plugin is enabled and at least one of
		// BGM/ME or SE is on.
		if(DebugDefs.SoundNotUsePlugin)
			return;
		
		if(DebugDefs.SoundBgmMeOff && DebugDefs.SoundSeOff)
			return;

		soundSystem = (SdSoundSystem)App.soundPlace.AddComponent(typeof(SdSoundSystem));
		soundSystem.Initialize();
	}

	public static void StationedSeInit()
	{
		if(DebugDefs.SoundNotUsePlugin)
			return;

		stationedSeBank = (StationedSeBank)App.soundPlace.AddComponent(typeof(StationedSeBank));
		stationedSeBank.Initialize();
		
		// Up to three packs load one after another into the same 9000-byte buffer, so each
		// LoadStationedSE call must finish with it before the next file is read.
		FileBytePtr ptr = new byte[9000];
		if (file.LoadFile2("snd2/SY_000.snd", ref ptr))
			StationedSeProcess.LoadStationedSE(ptr,stationedSeBank);
		if (file.LoadFile2("snd2/bs/BS_999.snd", ref ptr))
			StationedSeProcess.LoadStationedSE(ptr,stationedSeBank);
		if (file.LoadFile2("snd2/fg/FG_000.snd", ref ptr))
			StationedSeProcess.LoadStationedSE(ptr,stationedSeBank);
	}

	public static void SoundPortVolDefCtrlSet(SND_PORT port, float rate)
	{
		float ratetmp = rate;
		snd_mngr.sndSetDefPortVol( port, ratetmp);
	}
	

	public static float GetSystemConfigVolume(DQSND_MCRPORT macro_port)
	{
		SvSoundOption sndCtrl = dq_main.SystemSaveData.SoundOption;
		// Without a sound option object the result is 1.0; macro ports other than BGM and SE give
		// 0.
		if(sndCtrl)
		{
			float vol = 0;
			if (macro_port == DQSND_MCRPORT.BGM)
				vol = macro_vol_table[(int)DQSND_MCRPORT.BGM][sndCtrl.BgmVol];
			if (macro_port == DQSND_MCRPORT.SE)
				vol = macro_vol_table[(int)DQSND_MCRPORT.SE][sndCtrl.SeVol];
			return vol;
		}		
		return 1.0f;
	}

	public static void SoundPortVolUpdate(DQSND_MCRPORT macro_port,int id)
	{
		// id is a user level 0 to 5, matching the six entries of each volume table.
		if(macro_port < 0 || macro_port >= DQSND_MCRPORT.MAX)
			return;
		if(id < 0 || id > 5)
			return;

		{
			SND_PORT[] bgm_port = {SND_PORT.BGM,SND_PORT.BGM2,SND_PORT.NONE};
			SND_PORT[] se_port = {SND_PORT.OB, SND_PORT.ENV, SND_PORT.BASE, SND_PORT.EVENT, SND_PORT.ENEMY, SND_PORT.SYS, SND_PORT.CHARA, SND_PORT.SP, SND_PORT.FG, SND_PORT.NONE};

			SND_PORT[][] macro_port_table = {bgm_port, se_port};
			SND_PORT	cnt_port;

			// Walks the NONE-terminated port list for the macro port; for example, SE level 2 sets
			// 0.45 on all nine SE ports.
			for(int i=0;(cnt_port = macro_port_table[(int)macro_port][i]) != SND_PORT.NONE;i++)
				SoundPortVolDefCtrlSet( cnt_port, macro_vol_table[(int)macro_port][id] );
		}
	}

	public static float GetSoundVolumeBGM()
	{
		// The BGM config level indexes the table directly, so it must be 0 to 5.
		return bgm_vol_user_table[user_conf.GetConfigSoundVol()];
	}

	public static float GetSoundVolumeVoice()
	{
		// Fixed at index 5, which is 1.0, regardless of user settings.
		return bgm_vol_user_table[5];	//とりあえず大音量喋ってもらう
	}
	
	public static void SoundPortVoiceVolUpdate()
	{
		CStrmManager strm = mloop.GetStrmManager();
		if (!strm)
			return;
		// Handles 3 to 5 get the fixed voice volume and handles 0 and 1 the BGM level; handle 2,
		// the ME player, is set separately in OpenStreamingMe.
		eSTRMHDL_ID[] voice = {eSTRMHDL_ID.STRM_HDL_ID_3, eSTRMHDL_ID.STRM_HDL_ID_4, eSTRMHDL_ID.STRM_HDL_ID_5, eSTRMHDL_ID.STRM_HDL_ID_NONE};
		eSTRMHDL_ID		id;

		float vol = GetSoundVolumeBGM();
		strm.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_0, vol);
		strm.SetStrmVolume(eSTRMHDL_ID.STRM_HDL_ID_1, vol);

		float vol2 = GetSoundVolumeVoice();

		for(int i=0;(id = voice[i]) != eSTRMHDL_ID.STRM_HDL_ID_NONE;i++)
			strm.SetStrmVolume(id, vol2);
	}

	public static void SoundPortVolUpdate()
	{
		SoundPortVolUpdate( DQSND_MCRPORT.BGM, user_conf.GetConfigSoundVol() );
		SoundPortVolUpdate( DQSND_MCRPORT.SE , user_conf.GetConfigSeVol() );
		SoundPortVoiceVolUpdate();
	}

	public static void SoundDefVolUpdate( sndCSndControl sndCtrl )
	{
		sndCtrl.UpdateVol();
	}

	public static void ActiveReverbSet()
	{	
		sndPORT_INFO info = new sndPORT_INFO();
		snd_mngr.sndGetPortInfo(SND_PORT.BGM, info);
		// もはやなにもしない
	}


	public static void CurseMeInit()
	{
		curse_se_play = false;
	}

	public static void CurseMePlay( dqCScene scene )
	{
		// The BGM status is saved before the BGM is paused for the curse ME; CurseMeEnd reverses
		// these steps with close, wait, fade-in, replay and flag reset.
		curse_se_play = true;
		scene.GetActiveBgmStatus( curse_se_state );
		snd_strm.VolFadeOut(scene,0.6f);
		scene.PauseBGM();
		OpenStreamingMe( 64 );
		WaitMe( 0.8f );		// ファイルサイズは重くないので、ロード中でもOK
		PlayStreamingMe();
	}

	public static void CurseMeStep()
	{
	}

	public static void CurseMeEnd( dqCScene scene )
	{
		CloseStreamingMe();
		scene.WaitBGM( 0.5f );
		snd_strm.VolFadeIn( scene, 0.5f );
		scene.RePlayBGM();
		CurseMeInit();
	}

	public static bool	CurseSePlaying()
	{
		return curse_se_play;
	}

	public static bool	CurseSePlayNow( dqCScene scene )
	{
		if( curse_se_play == false ) {
			return false;
		}
		
		return IsNowPlayingStreamingMe();
	}

	public static void SetCurseMeValue(int id, int v)
	{
		curse_value[id] = (short)v;
	}

	public static int GetCurseMeValue(int id)
	{
		return curse_value[id];
	}

	/// <summary>
	/// Counts extra polls in IsNowPlayingStreamingMe after the ME stops; OpenStreamingMe resets it
	/// to 0.
	/// </summary>
	public static int _wait_me_streaming = 0;

	//###############################################################
	// ストリーミングME

	// 次の再生は出来るかどうか
	public static bool	IsEnableStreamingMe()
	{
		CStrmManager strm = mloop.GetStrmManager();
		if( strm.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_2)==STRM_STAT.STOP ) {
			return true;
		}
		return false;
	}
	
	public static void OpenStreamingMe( int me_no, bool loop = false )
	{
		dqCScene scene = mloop.GetMainScene();
		CStrmManager strm = mloop.GetStrmManager();

		// The counter is reset even when there is no main scene and no stream is opened.
		_wait_me_streaming = 0;

		if( !scene )
			return;


		string fname;
		GetStreamMeFile(out fname,me_no);

		// MEプレイヤーの音量をあわせる
		strm.SetStrmVolume( eSTRMHDL_ID.STRM_HDL_ID_2, GetSoundVolumeBGM());
		strm.ResetFadeVol(eSTRMHDL_ID.STRM_HDL_ID_2);
		strm.OpenStrm(eSTRMHDL_ID.STRM_HDL_ID_2, fname, loop);
	}

	public static bool	IsOpenStreamingMe()
	{
		// With BGM/ME output off this always reports true; otherwise it is true only once handle 2
		// has stopped.
		if(DebugDefs.SoundBgmMeOff)
			return true;
		CStrmManager strm = mloop.GetStrmManager();
		if(strm.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_2) == STRM_STAT.STOP)
			return true;
		return false;
	}

	public static void PlayStreamingMe(bool inputBlock=true)
	{	
		// Input blocking is set before playback starts.
		GameInputManager.Get().SetMeInputBlock(inputBlock);
		CStrmManager strm = mloop.GetStrmManager();
		strm.PlayStrm(eSTRMHDL_ID.STRM_HDL_ID_2 , 1.0f, -1 );

	}

	public static void CloseStreamingMe()
	{
		CStrmManager strm = mloop.GetStrmManager();
		strm.CloseStrm( eSTRMHDL_ID.STRM_HDL_ID_2 );
	}

	public static bool SyncStreamingMe(eSTRM_SYNC_MODE mode)
	{
		if(DebugDefs.SoundBgmMeOff)
			return false;

		CStrmManager strm = mloop.GetStrmManager();
		return strm.SyncStrm( eSTRMHDL_ID.STRM_HDL_ID_2 ,mode );
	}

	public static bool IsNowPlayingStreamingMe(int _wait = -1)
	{
		if(DebugDefs.SoundBgmMeOff)
			return false;

		int wait = _wait;
		if( wait < 0 ) {
			wait = 10;
		}
		CStrmManager strm = mloop.GetStrmManager();
		STRM_STAT stat = strm.GetStatus(eSTRMHDL_ID.STRM_HDL_ID_2);
		// PLAY, BUSY and SEEK count as playing. After the stream leaves those states, the next
		// wait calls (10 by default) still return true while the counter rises. This covers the
		// gap before a newly opened stream starts.
		if( stat == STRM_STAT.PLAY || stat == STRM_STAT.BUSY || stat ==STRM_STAT.SEEK ) {
			return true;
		}
		  
		if( _wait_me_streaming < wait ) {
			_wait_me_streaming++;
			return true;
		}
		return false;
	}

	public static void FadeStreaminMe( float target, float fade_sec)
	{
		CStrmManager strm = mloop.GetStrmManager();
		strm.SetFadeVol(eSTRMHDL_ID.STRM_HDL_ID_2, target, fade_sec);
	}

	// walk内部の再生音量を使って同期を取る
	public static bool WaitMe(float time)
	{
		CStrmManager strm = mloop.GetStrmManager();
		CStrmObj obj = strm.pGetStrm(eSTRMHDL_ID.STRM_HDL_ID_2);
		// Returns false when handle 2 has no stream object or no stream control, so no wait takes
		// place.
		if(obj == null)
			return false;

		CSndStream	ctrl = snd_strm.GetStream( obj.GetHandle() );
		if( ctrl == null)
			return false;

		
		ctrl.Wait(time);
		return true;
	}

	public static void SetTimingStreaminMe( float timing)
	{
		CStrmManager strm = mloop.GetStrmManager();
		strm.SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_2, timing);
	}

	public static void InitSndNoOffset()
	{
		// Only resets the field; GetSndNoOffset always returns 0.
		sound_no_offset = 0;
	}

	public static void SetSndNoOffset(int ofs)
	{
	}

	public static int GetSndNoOffset()
	{
		return 0;
	}
}
