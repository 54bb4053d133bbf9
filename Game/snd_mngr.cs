/*
 * Keeps a static table of sound ports, each holding up to seven banks of sound effects, and turns
 * effect requests into messages on per-effect stream commands. An SND_ID packs the port number
 * into bits 24-31, the bank into bits 16-23 and the effect number into bits 0-15. Most entry
 * points decode that ID, walk port info, then bank info, then effect info, and return silently at
 * the first missing link. sndInitMngr must run first: it applies a settings preset, carves fixed
 * memory regions for ports and creates port info. sndLoadSound then fills a free bank, after which
 * play, stop, fade and wait calls queue MES_* messages that the effect streams act on.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public static class snd_mngr
{
	/// <summary>
	/// Number of bank slots per port. sndLoadSound and sndDeletePort scan at most this many, even
	/// though the bank field of an SND_ID has room for 256.
	/// </summary>
	public const int		SND_BANK_NUM		= 7;
	/// <summary>
	/// Upper end of the integer volume scale. sndSePlaySeID divides by it to get a 0..1 float, and
	/// PlaySeSeq uses it when no volume is given.
	/// </summary>
	public const int		SND_MAX_VOL			= 127;
	public const int		SND_MAX_PAN			= 127;
	public const int		IOP_ALIGN			= 4;
	/// <summary>
	/// Size of the SeSequencer pool; GetSeSeq rejects ids outside 0..31.
	/// </summary>
	public const int		SND_SE_SEQ_NUM		= 32;
	public const int		IOP_WORK_SIZE		= 1024;
	/// <summary>
	/// Effects with this name are skipped at load time and ignored by play, fade and wait when the
	/// plugin path is active.
	/// </summary>
	public const string		SND_DUMMY_SE_NAME	= "soundless";

    /// <summary>
    /// Index 0 is the value that sndSetMasterVol writes and sndGetMasterVol reads, starting at full
    /// volume 1.
    /// </summary>
    private static float[] MasterVol = new float[] { 1f, 1f };
    private static bool[] MasterVolFade = new bool[ 2 ];
    private static float[] feMasterVol = new float[ 2 ];
    private static float[] fnowMasterVol = new float[ 2 ];
    private static float[] fstpMasterVol = new float[ 2 ];
    private static bool EnableSndMngr = true;
	public static bool CreateDebugInfoFlag = false;
    /// <summary>
    /// Rotating counters behind sndGetVoiceID, sndGetLoopVoiceID and sndGetSeSqVoiceID; each stays
    /// in 0..24.
    /// </summary>
    private static int ex_midi_id = 0;
    private static int ex_midi_loop_id = 0;
    private static int ex_midi_sesq_id = 0;
    /// <summary>
    /// Rebuilt by sndMngrSetting on every sndInitMngr; GetCSndPortNo reads its per-port settings.
    /// </summary>
    private static sndSettingInfo SettingInfo = new sndSettingInfo();
    /// <summary>
    /// Indexed by SND_PORT. After sndInitMngr only entries 3 through 9 are non-null, so every
    /// lookup must allow for null.
    /// </summary>
    private static sndPortInfo[] PortInfo = new sndPortInfo[16];
    /// <summary>
    /// Slots start out null and are filled lazily by sndStopSeSeq; a slot is free while its seq is
    /// null.
    /// </summary>
    private static sndCSeSeq[] SeSequencer = new sndCSeSeq[SND_SE_SEQ_NUM];
    private static bool init_snd = false;
	private static int snd_sema_id = -1;
    /// <summary>
    /// PortVolf holds the last user volume per port and DefPortVolf a per-port scale. sndSetPortVol
    /// multiplies the two to get the driver volume.
    /// </summary>
    private static float[] PortVolf = new float[ 16 ];
    private static float[] DefPortVolf = new float[ 16 ];
    private static Vector3 MicPos;
    private static Vector3 MicDir;
	private static sndCSoundMemory	SoundMemoryRoot;
	/// <summary>
	/// Created on the first fixed region in sndInitMngr, indexed by SND_PORT, with 16 entries.
	/// </summary>
	private static sndCSoundMemory[]	PortSoundMemory;
	private static uint				Effect0_Adr;
	private static uint				Effect1_Adr;
	private static int				MaxEffectMem0;
	private static int				MaxEffectMem1;
	/// <summary>
	/// Indexed by driver port number, not SND_PORT, and holds 0..127 values computed in
	/// sndSetPortVol.
	/// </summary>
	private static int[]			drvPortVol = new int[ 16 ];
	private static int				snd_old_vsync = -1;
	private static Dictionary<string, int>	bfv;

	private static sndCSoundMemory sndGetSoundMemory()
	{
		return SoundMemoryRoot;
	}

	/// <summary>
	/// Rounds val up to the next multiple of x; bound(10, 4) = 13 / 4 * 4 = 12 and bound(8, 4) = 8.
	/// x must not be zero.
	/// </summary>
	public static int bound(int val, int x)
	{
		return (val + x - 1) / x * x;
	}

    public static void sndMngrEnable( bool flag )
    {
        // While false, sndLoadSound returns SND_ERROR after its debug log line.
        EnableSndMngr = flag;
    }

	public static sndSettingInfo sndGetSettingInfo()
	{
		return SettingInfo;
	}

	public static void sndInitPort(SND_PORT port)
	{
		sndDeletePort(port);
	}

	public static SND_ID sndCreateSndID(string port_name)
	{
		// Only the five names that SearchPortName knows resolve. The result has bank 0 and effect
		// 0; for example "EV" gives CreateID(EVENT, 0).
		int port_no = SearchPortName(port_name);
		if(port_no < 0) {
			return snd_def.SND_ERROR;
		}
		return CreateID(port_no, 0);
	}

	public static void sndStopVoice(int core)
	{
		if(core < 0 || core >= 2) {
			return;
		}
	}

	public static void sndSetMasterVol(float volf)
	{
		// Clamps the volume to 0..1 and applies it to core 0 only. Clearing the fade flag cancels
		// any master fade running on that core.
		if( volf < 0f ) {
			volf = 0f;
		}
		if( volf > 1f ) {
			volf = 1f;
		}
		MasterVol[ 0 ] = volf;
		SetMasterVol( 0, volf );
		MasterVolFade[0] = false;
	}

	public static float sndGetMasterVol()
	{
		return MasterVol[0];
	}

	public static void sndSetOutputMode(bool stereo = true)
	{
	}

    public static void sndSetDefPortVol( SND_PORT port, float def_volf )
    {
        // Out-of-range ports are ignored. The new scale does not touch the driver volume until the
        // next sndSetPortVol call.
        if( port < 0 || port >= SND_PORT.MAX ) {
            return;
        }
        if( def_volf < 0f ) {
            def_volf = 0f;
        }
        if( def_volf > 1f ) {
            def_volf = 1f;
        }
        DefPortVolf[ (int)port ] = def_volf;
    }

    public static float sndGetDefPortVol( SND_PORT port )
    {
        if( port < 0 || port >= SND_PORT.MAX ) {
            return 0f;
        }
        return DefPortVolf[ (int)port ];
    }

	public static void sndSetPortVol(SND_PORT port, float volf)
	{
        if( port < 0 || port >= SND_PORT.MAX ) {
            return;
        }

        // Starting from null makes GetCSndPortNo allocate a fresh sndPortInfo. Its driver port
        // numbers are read here without changing the stored PortInfo entry.
        sndPortInfo pinfo = null;
        GetCSndPortNo(port, ref pinfo);
        sndPortInfo info = pinfo;

        if( volf < 0f ) {
            volf = 0f;
        }
        if( volf > 1f ) {
            volf = 1f;
        }

        PortVolf[ (int)port ] = volf;
        // Driver volume is the user volume times the default scale on the 0..127 scale, truncated;
        // volf 0.5 with default 1 gives 63.
        int vol = (int)( volf * DefPortVolf[ (int)port ] * 127f );

        // The same volume goes to the port's driver port and to its sequence port, each only when
        // it lies in 0..15. A port with sq_port_no -1 updates one slot.
        if( info.port_no >= 0 && info.port_no <= 15 ) {
            drvPortVol[ info.port_no ] = vol;
        }
        if( info.sq_port_no >= 0 && info.sq_port_no <= 15 ) {
            drvPortVol[ info.sq_port_no ] = vol;

            // The sequence volume is re-sent from the stored port info so a playing sequence
            // follows the new port volume.
            sndPortInfo info2 = GetPortInfo( port );
            if( info2 != null ) {
                sndSetSqVol( info2.sq_port_no, info2.sq_no, info2.sq_vol );
            }
        }
	}

	public static float sndGetPortVol(SND_PORT port)
	{
        if( port < 0 || port >= SND_PORT.MAX ) {
            return 0f;
        }
        return PortVolf[ (int)port ];
	}

	public static void sndMasterVolFadeInOut(int core, int cnt, float volf, float volf_s = -1.0f)
	{
	}

	public static int sndTransBdState()
	{
		return 1;
	}

	public static SND_ID sndLoadSound(string sndname)
	{
        // The text before the first underscore picks the port and its subfolder. "CH_x" loads
        // "snd2/chara/CH_x.snd", and "SY_x" loads "snd2/SY_x.snd" with no subfolder. A name
        // without an underscore is matched whole, and any unknown prefix returns SND_ERROR.
        char[] cs = new char[] { '_' };
		string[] snd_split = sndname.Split(cs);

		SND_PORT port = SND_PORT.NONE;
		string port_path = string.Empty;

		switch(snd_split[0]) {
			case "BS": {
				port = SND_PORT.BASE;
				port_path = "bs/";
				break;
			}
			case "CH": {
				port = SND_PORT.CHARA;
				port_path = "chara/";
				break;
			}
			case "SR": {
				port = SND_PORT.ENV;
				port_path = "env/";
				break;
			}
			case "EV": {
				port = SND_PORT.EVENT;
				port_path = "event/";
				break;
			}
			case "FG": {
				port = SND_PORT.FG;
				port_path = "fg/";
				break;
			}
			case "EN": {
				port = SND_PORT.ENEMY;
				port_path = "mon/";
				break;
			}
			case "OB": {
				port = SND_PORT.OB;
				port_path = "ob/";
				break;
			}
			case "SP": {
				port = SND_PORT.SP;
				port_path = "sp/";
				break;
			}
			case "SY": {
				port = SND_PORT.SYS;
				port_path = string.Empty;
				break;
			}
		}
		
		if(port == SND_PORT.NONE) {
			return snd_def.SND_ERROR;
		}

		string file_path = ("snd2/" + port_path + sndname + ".snd");
		return sndLoadSound(port, file_path);
	}

	public static SND_ID sndLoadSound(SND_PORT port, string filepath)
	{
        // Reads the whole file into snd_pack through LoadFile2 and hands the buffer to the
        // overload that does the real work.
        FileBytePtr snd_pack = new FileBytePtr();

        @file.LoadFile2( filepath, ref snd_pack );

		return sndLoadSound(port, snd_pack);
	}

	public static SND_ID sndLoadSound(SND_PORT port, FileBytePtr snd_pack)
	{
		if(DebugDefs.SoundSeOff) {
			return snd_def.SND_ERROR;
		}

		// These three ports never load banks here, so IDs for them are always SND_ERROR.
		if(port == SND_PORT.OB || port == SND_PORT.ENV || port == SND_PORT.ENV2) {
			return snd_def.SND_ERROR;
		}

        DebugDefs.SoundLog( "ロードしたsndファイル：" + ( string.IsNullOrEmpty( snd_pack.filepath ) ? "パス無し" : snd_pack.filepath ) );
        if( !EnableSndMngr ) {
            return snd_def.SND_ERROR;
        }

        // The stored port info must exist; of the ports in this method's switch, sndInitMngr
        // creates it only for indices 3..9.
        sndPortInfo pinfo = GetPortInfo( port );
        if( !pinfo ) {
            return snd_def.SND_ERROR;
        }

        SND_ID sid = (SND_ID)0;
        // Because pinfo is already set, GetCSndPortNo writes the driver port numbers, reverb
        // flags, mem_dir and memory heap into the stored PortInfo entry itself.
        if( !GetCSndPortNo( port, ref pinfo ) ) {
            return snd_def.SND_ERROR;
        }
        sid = (SND_ID)( ((int)port & 0xff ) << 24 );

        int n;
        sndBankInfo info = null;
        // Takes the first bank whose use_flag is clear. A null bank ends the search early, so
        // banks after a gap are never considered.
        for( n = 0; n < SND_BANK_NUM; n++ ) {
            sndBankInfo info2 = pinfo.GetBankInfo(n);
            if( !info2 ) {
                break;
            }
            if( !info2.use_flag ) {
                info = info2;
                break;
            }
        }

        if( !info ) {
            return snd_def.SND_ERROR;
        }

        info.use_flag = true;
        // The ID now carries port and bank; the effect field stays 0 for callers to fill with
        // sndCreateID. With banks 0 and 1 in use, n is 2 and the ID is (port << 24) | (2 << 16).
        sid = (SND_ID)( ((int)sid ) | ( ( n & 0xff) << 16 ) );

        // Silences the port's sequence channel before the bank is replaced. The driver port itself
        // is cleared only when it differs from the sequence port and the bank is bank 0.
        if( pinfo.sq_port_no >= 0 ) {
            sndrv.StopMidi( pinfo.sq_port_no );
            sndrv.AllNoteOff( pinfo.sq_port_no );
            sndrv.AllSoundOff( pinfo.sq_port_no );
        }

        if( pinfo.port_no != pinfo.sq_port_no ) {
            if( n == 0 ) {
                sndrv.AllNoteOff( pinfo.port_no );
                sndrv.AllSoundOff( pinfo.port_no );
            }
        }

        snd_mngr.CSndStepWait();
        snd_mngr.sndWaitSema();

        // Releases whatever the reused bank slot held, including any plugin sound banks, before
        // InitParam resets its fields.
        FreeBankInfo( port, info, false );
        info.InitParam();

        string infoName = info.sndName = System.IO.Path.GetFileNameWithoutExtension( snd_pack.filepath );

        // If a resident pack already holds this bank, the whole bank is marked UseStationedPack.
        // The per-effect loads below are then skipped because they run only for Unuse.
        // Asset-bundle builds look the pack up under the name with "_n" appended.
        if( !DebugDefs.SoundNotUsePlugin ) {
            if( DebugDefs.SoundUseAssetBundle ) {
                infoName += "_n";
            }

            int usingSeBankIndex = StationedSeProcess.GetBankIndex( dq_sound.stationedSeBank, infoName );
            if( usingSeBankIndex >= 0 ) {
                info.packLoadSeIndex = usingSeBankIndex;
                info.packLoadType = sndBankInfo.PackSeLoad.UseStationedPack;
            }
        }

        // The rest of the pack is read as text and parsed by LoadSeInfoTxt into bank n. That parse
        // sets SeNum and SeInfo, which the loop below relies on.
        string seInfoText = (string)snd_pack.byteptr.GetString( snd_pack.byteptr.remain, true ).Clone();
        pinfo.LoadSeInfoTxt( n, seInfoText, seInfoText.Length );

        for( int i = 0; i < info.SeNum; i++ ) {
            if( string.IsNullOrEmpty( info.SeInfo[ i ].name ) || info.SeInfo[ i ].name == snd_mngr.SND_DUMMY_SE_NAME ) {
                continue;
            }

            string LoadpassInExcel = string.Empty;
            // Without the plugin, each effect is requested asynchronously from
            // "snd2/SE_AssetBundle/" under its own name. A null accessor skips the effect, so it
            // never gets READY or MES_OPEN.
            if( DebugDefs.SoundNotUsePlugin ) {

                LoadpassInExcel = "snd2/SE_AssetBundle/" + info.SeInfo[ i ].name;
                if( info.packLoadType == sndBankInfo.PackSeLoad.Unuse ) {
                    info.SeInfo[ i ].m_Accessor = App.assetManager.LoadDataAsync( LoadpassInExcel, false );
                    if( info.SeInfo[ i ].m_Accessor == null ) {
                        DebugDefs.SoundLogWarning("AssetAccessorを取得できませんでした。" + LoadpassInExcel + "\n");
                        continue;
                    }
                }
            }else if( DebugDefs.SoundUseAssetBundle ) {
                // The asset-bundle path inserts "_n" before the extension, so "foo.wav" loads
                // "snd2/SE_AssetBundle/foo_n.wav". An effect found in a resident bank records that
                // bank and load index instead of loading.
                string extentionInExcel = Path.GetExtension( info.SeInfo[ i ].name );
                string nameInExcel = System.IO.Path.GetFileNameWithoutExtension( info.SeInfo[ i ].name );

                LoadpassInExcel = "snd2/SE_AssetBundle/" + nameInExcel + "_n" + extentionInExcel;
                if( info.packLoadType == sndBankInfo.PackSeLoad.Unuse ) {
                    int usingSeBankID;
                    int usingSeLoadIndex;
                    if( StationedSeProcess.GetBankID( dq_sound.stationedSeBank, nameInExcel + extentionInExcel, out usingSeBankID, out usingSeLoadIndex ) ) {
                        info.SeInfo[ i ].useStationedSeBankIndex = usingSeLoadIndex;
                        info.SeInfo[ i ].stationedBankID = usingSeBankID;
                    } else {
                        info.SeInfo[ i ].m_Accessor = App.assetManager.LoadDataAsync( LoadpassInExcel, false );
                        if( info.SeInfo[ i ].m_Accessor == null ) {
                            DebugDefs.SoundLogWarning("AssetAccessorを取得できませんでした。" + LoadpassInExcel + "\n");
                            continue;
                        }
                    }
                }
            } else {

                // The default path ignores the effect's extension. "foo.wav" loads
                // "snd2/SEData/foo.android.akb.bytes" in the background, and the resident-bank
                // lookup uses the key "foo.unity3d".
                string extentionInExcel = ".android.akb.bytes";
                string nameInExcel = System.IO.Path.GetFileNameWithoutExtension( info.SeInfo[ i ].name );
                LoadpassInExcel = "snd2/SEData/" + nameInExcel + extentionInExcel;
                if( info.packLoadType == sndBankInfo.PackSeLoad.Unuse ) {
                    int usingSeBankID;
                    int usingSeLoadIndex;
                    if( StationedSeProcess.GetBankID( dq_sound.stationedSeBank, nameInExcel + ".unity3d", out usingSeBankID, out usingSeLoadIndex ) ) {
                        info.SeInfo[ i ].useStationedSeBankIndex = usingSeLoadIndex;
                        info.SeInfo[ i ].stationedBankID = usingSeBankID;
                    } else {
                        if( !@file.LoadFileBG( LoadpassInExcel, ref info.SeInfo[ i ].m_BytePtr ) ) {
                            DebugDefs.SoundLogWarning( "FileBytePtrを取得できませんでした。" + LoadpassInExcel + "\n" );
                            continue;
                        }
                        // After the background load starts, the pointer is replaced by the address
                        // held in that file's read entry.
                        info.SeInfo[ i ].m_BytePtr = @file.GetReadBGFile( LoadpassInExcel ).adr;
                    }
                }
            }

            DebugDefs.SoundLog("SEロード開始：" + LoadpassInExcel);
            // Every effect that passed the checks above is marked READY and queued to open. This
            // includes effects of a stationed bank, which load nothing here.
            info.SeInfo[ i ].m_MesCommand.SetStatus( CSndStream.STATUS.READY );
            info.SeInfo[ i ].m_MesCommand.PushSeMessage( CSndStream.MESSAGE.MES_OPEN );
        }

        for( int j = 0; j < info.SeSeqNum; j++ ) {
            info.SeSeq[ j ].name_ = null;
        }

        return sid;
	}

	public static void sndDeleteSound(SND_ID sid)
	{
	}

	public static void sndReloadSound(SND_ID sid, BytePtr snd_pack)
	{
	}

	public static void sndDeleteBank(SND_ID sid)
	{
		// The ID is split back into port and bank. Nothing happens unless that bank is currently
		// in use.
		SND_PORT port = (SND_PORT)GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo info = GetPortInfo(port);
		if(!info) {
			return;
		}
		sndBankInfo binfo = info.GetBankInfo(bank_no);
		if(!binfo) {
			return;
		}

		if(!binfo.use_flag) {
			return;
		}

		// Stops every effect on the whole port, not just this bank, before the bank is freed and
		// reset.
		sndSeAllStop(port);
		sndWaitSema();
		FreeBankInfo(port, binfo);
		binfo.Initialize();
		sndSignalSema();
	}

	/// <summary>
	/// Keeps the port and bank fields and replaces the low 16 bits with se_no truncated to 16 bits;
	/// sid 0x05020000 with se_no 3 gives 0x05020003.
	/// </summary>
	public static SND_ID sndCreateID(SND_ID sid, int se_no)
	{
		sid = (SND_ID)(uint)((int)sid & 0xffff0000);
		se_no &= 0x0000ffff;
		return (SND_ID)((int)sid | se_no);
	}

	public static int sndGetSeNo(SND_ID sid)
	{
		// The low 16 bits of the ID, which hold the effect number that sndCreateID stored.
		return (((int)sid) & 0x0000ffff);
	}

	public static SND_ID sndLoadSoundFPL(
		int port,
		BytePtr fpl,
		int size,
		mgCStack stack,
		BytePtr work)
	{
		return (SND_ID)0;
	}

	public static void sndPrintSndStatus(SND_PORT port)
	{
		sndPortInfo info = GetPortInfo(port);
		if(!info) {
			return;
		}
	}

	public static void sndSetSeDefVol(SND_ID sid, int se_id, int vol)
	{
	}

	public static void sndSaveVolData(SND_ID sid, int rev_type = -1, int rev_depth = -1)
	{
	}

	public static bool sndSeCheck(SND_ID sid, int se_id = 0)
	{
        return true;
	}

	public static void sndSePlay(SND_ID sid, int se_id, int id = 0)
	{
		// Volume -1 makes sndSePlaySeID use the effect's default volume. Pan 64 is the middle of
		// 0..127, and pitch 8192 is the same 0x2000 that sndSePlayVPf passes.
		sndSePlaySeID(sid, se_id, -1, -1, 64, 8192, id);
	}

	public static void sndSePlayV(SND_ID sid, int se_id, int vol, int id = 0)
	{
		sndSePlaySeID(sid, se_id, -1, vol, 64, 8192, id);
	}

	public static void sndSePlayVP(SND_ID sid, int se_id, int vol, int pan, int id = 0)
	{
		sndSePlaySeID(sid, se_id, -1, vol, pan, 8192, id);
	}

	public static void sndSetSePitch(SND_ID sid, int se_id, int pitch, int id = 0)
	{
		// Pitch applies only to NORMAL effects. It reaches the driver through sndSetSePitchPrKr,
		// which calls VoicePitchBend with a bend range of 0 on the driver port.
		ExternSndID(ref sid, ref se_id);
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(!pinfo) {
			return;
		}

		sndBankInfo binfo = pinfo.GetBankInfo(bank_no);
		if(!binfo) {
			return;
		}

		sndSeInfo info = binfo.GetSeInfo(se_id);
		if(!info) {
			return;
		}

		if(info.type == SE_TYPE.NONE) {
			return;
		}
		if(info.type == SE_TYPE.NORMAL) {
			sndSetSePitchPrKr(sid, info.prog_no, info.key_no, pitch, id);
		}
	}

	public static int sndGetVoiceID()
	{
		// Returns 0x67 on the first call and cycles through 0x66..0x7e. The loop and sequence
		// variants below cycle 0x4d..0x65 and 0x34..0x4c, so the three ranges never overlap.
		ex_midi_id++;
		ex_midi_id %= 25;
		return 0x66 + ex_midi_id;
	}

	public static int sndGetLoopVoiceID()
	{
		ex_midi_loop_id++;
		ex_midi_loop_id %= 25;
		return 0x4d + ex_midi_loop_id;
	}

	public static int sndGetSeSqVoiceID()
	{
		ex_midi_sesq_id++;
		ex_midi_sesq_id %= 25;
		return 0x34 + ex_midi_sesq_id;
	}

	public static void sndSePause(SND_ID sid, int se_id)
	{
	}

	public static int sndGetSeStatus(SND_ID sid, int se_id)
	{
		return 0;
	}

	public static void sndPortSqPause(SND_PORT port)
	{
		sndPortInfo pinfo = GetPortInfo(port);
		if(!pinfo) {
			return;
		}
		// Moves only from PLAY to SQ_PAUSE, so pausing twice or pausing a stopped sequence does
		// nothing.
		if(pinfo.sq_status == SND_SEQ.PLAY) {
			sndSqPause(pinfo.sq_port_no);
			pinfo.sq_status = SND_SEQ.SQ_PAUSE;
		}
	}

	public static void sndPortSqReplay(SND_PORT port)
	{
		sndPortInfo pinfo = GetPortInfo(port);
		if(!pinfo) {
			return;
		}
		// Resuming re-sends the stored sequence volume after the replay call and returns the state
		// to PLAY.
		if(pinfo.sq_status == SND_SEQ.SQ_PAUSE) {
			sndSqRePlay(pinfo.sq_port_no, pinfo.sq_no);
			sndSetSqVol(pinfo.sq_port_no, pinfo.sq_no, pinfo.sq_vol);
			pinfo.sq_status = SND_SEQ.PLAY;
		}
	}

	public static void sndSetMicPos(Vector3 pos, Vector3 dir)
	{
		// Listener position and facing used by both sndGetVolPan overloads.
		MicPos = pos;
		MicDir = dir;
	}

	public static void sndGetVolPan(out float vol, out float pan, Vector3 pos, float near_dist, float far_dist)
	{
		float volf;
		float dist = mg_calc.mgDistVector(pos, MicPos);
		// Volume falls linearly from 1 at near_dist to 0 at far_dist; with near 2, far 10 and
		// distance 6 it is 1 - 4/8 = 0.5. Distances outside that span are clamped.
		volf = 1f - (dist - near_dist) / (far_dist - near_dist);
		if(dist > far_dist) {
			volf = 0f;
		}
		if(dist < near_dist) {
			volf = 1f;
		}

		vol = volf;
		pan = 0f;

		// The mic direction is flattened to the horizontal plane and turned into front = (z, 0,
		// -x), a horizontal vector at right angles to it, which serves as the pan axis.
		Vector3 pos_dist = MicDir;
		pos_dist.y = 0.0f;
		mg_calc.mgVu0Normalize(out pos_dist, pos_dist);
		Vector3 front;
		front.x = pos_dist[2];
		front.y = 0.0f;
		front.z = -pos_dist[0];

		mg_calc.mgSubVector(out pos_dist, pos, MicPos);
		pos_dist.y = 0.0f;
		mg_calc.mgVu0Normalize(out pos_dist, pos_dist);
		// The flattened direction to the source is projected on that axis, and the fourth power of
		// the projection sharpens the pan curve. Straight along the axis gives |pan| 0.7; at 45
		// degrees, 0.707^4 is about 0.25, giving pan about 0.175.
		float rot = -mg_calc.mgVu0InnerProduct(pos_dist, front);
		int sign = 1;
		if(rot < 0) {
			sign = -1;
		}
		rot = mg_calc.mgAbs(rot);
		rot = rot * rot;
		rot = rot * rot;
		pan = sign * rot * 0.7f;
		// Panned sounds are made louder, so volume can exceed 1. At |pan| 0.7 it is multiplied by
		// 1.28.
		vol = vol * (mg_calc.mgAbs(pan) * 0.4f + 1f);
	}

	public static void sndGetVolPan(out float vol, out float pan, Vector3 l1, Vector3 l2, float near_dist, float far_dist)
	{
		Vector3 ret;
		// The point that mgDistLinePoint returns for the mic and the line l1-l2 is used as the
		// source position for the point overload.
		mg_calc.mgDistLinePoint(MicPos, l1, l2, out ret);
		sndGetVolPan(out vol, out pan, ret, near_dist, far_dist);
	}

	public static int sndVolLimit(int vol)
	{
		if(vol < 0) {
			return 0;
		}
		if(vol > SND_MAX_VOL) {
			return SND_MAX_VOL;
		}
		return vol;
	}

	public static void sndStep(float frame_rate = 2.0f)
	{
        // Once per frame, advances each existing port's effect sequences by frame_rate, then runs
        // the master fade and the flush.
        for(int i = 0; i < (int)SND_PORT.MAX; i++) {
			sndPortInfo info = snd_mngr.GetPortInfo((SND_PORT)i);
			if(info != null) {
				info.StepSeSq(frame_rate);
			}
		}
		FadeMasterVol();
		sndFlush();
	}

	public static void sndFlush()
	{
		sndWaitSema();
		sndSignalSema();
	}

	public static void sndSePlaySeID(SND_ID sid, int se_id, int velo, int vol, int pan, int pitch, int id)
	{
		if(DebugDefs.SoundSeOff) {
			return;
		}

		// Redirects EXTERN effects to their target port first, so the remaining checks run on the
		// resolved ID.
		ExternSndID(ref sid, ref se_id);
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(pinfo == null) {
			return;
		}

		sndBankInfo binfo = pinfo.GetBankInfo(bank_no);
		if(binfo == null) {
			return;
		}

		sndSeInfo info = binfo.GetSeInfo(se_id);
		if(info == null) {
			return;
		}

		// A negative volume means the effect's default volume, taken before the type check.
		if(vol < 0) {
			vol = info.def_vol;
		}

		if(info.type == SE_TYPE.NONE) {
			return;
		}

		// Requests on the SVE and SVJ ports are dropped here.
		if(port_no == (int)SND_PORT.SVE || port_no == (int)SND_PORT.SVJ) {
			return;
		}

        // Without the plugin, a bank loaded from a resident pack (not Unuse) is checked through the
        // accessor of its packLoadSeIndex entry. Other banks need the effect's own accessor.
        if( DebugDefs.SoundNotUsePlugin ) {
            if( binfo.packLoadType != sndBankInfo.PackSeLoad.Unuse ) {
                if( binfo.SeInfo[ binfo.packLoadSeIndex ].m_Accessor == null || string.IsNullOrEmpty( info.name ) ) {
                    return;
                }
            } else {
                if( info.m_Accessor == null || string.IsNullOrEmpty( info.name ) ) {
                    return;
                }
            }
        } else {
            if( string.IsNullOrEmpty(info.name) ) {
                // With the plugin, an effect without a name logs a warning unless it is program 0
                // or 1 on the SE port. Either way it is not played.
                if( !( ( info.prog_no == 0 || info.prog_no == 1 ) && port_no == (int)SND_PORT.SE ) ) {
                    DebugDefs.SoundLogWarning("割り当てていないSEのPlay() prog_no:" + info.prog_no + "  se_id:" + se_id + "  bank_no:" + bank_no + "  port:" + ((SND_PORT)port_no));
                }
                return;
            } else if( info.name == SND_DUMMY_SE_NAME ) {
                return;
            }
        }

		if(info.type == SE_TYPE.NORMAL) {
            DebugDefs.SoundLog("sndSePlaySeID()内Play() prog_no:" + info.prog_no + "  se_id:" + se_id + "  bank_no:" + bank_no + "  port:" + ((SND_PORT)port_no) +"  name:"+info.name+ "\nvol:" + vol + "  pan:" + pan);
            // Only NORMAL effects play here. The stream is told to play and given volume / 127, so
            // 100 becomes about 0.787.
            info.m_MesCommand.PushSeMessage( CSndStream.MESSAGE.MES_PLAY );
            info.vol = (float)vol / snd_mngr.SND_MAX_VOL;
        }
	}

	public static void sndSePlayPBPrKr(
		int port,
		int bank,
		int prog,
		int key,
		int velo,
		int vol,
		int pan,
		int pitch,
		int id)
	{
    }

	public static void sndSePlayPrKr(SND_ID sid, int prog, int key, int velo, int vol, int pan, int pitch, int id)
	{
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port;
		int bank;
		// Converts the ID to a driver port number and bank before calling the driver-level
		// variant.
		if(!GetPortBankNo(sid, out port, out bank)) {
			return;
		}

		sndSePlayPBPrKr(port, bank, prog, key, velo, vol, pan, pitch, id);
	}

	public static void sndSetSePitchPBPrKr(
		int port,
		int bank,
		int prog,
		int key,
		int pitch,
		int id)
	{
		int pb_range = 0;
		sndWaitSema();
		sndrv.VoicePitchBend(port, id, pb_range, key, pitch);
		sndSignalSema();
	}

	public static void sndSetSePitchPrKr(SND_ID sid, int prog, int key, int pitch, int id)
	{
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port;
		int bank;
		if(!GetPortBankNo(sid, out port, out bank)) {
			return;
		}

		sndSetSePitchPBPrKr(port, bank, prog, key, pitch, id);
	}

	public static void sndSqPlay(int sq_port, int sq_no, int vol)
	{
	}

	public static void sndSqRePlay(int sq_port, int sq_no)
	{
    }

	public static void sndSqStop(int sq_port, int sq_no)
	{
    }

	public static void sndSqStopNoVoiceOff(int sq_port, int sq_no)
	{
    }

	public static void sndSetSqVol(int sq_port, int sq_no, int vol)
	{
    }

	public static void SeFadeOutSeID(SND_ID sid, int se_id, float time)
	{
		if(DebugDefs.SoundSeOff) {
			return;
		}

		ExternSndID(ref sid, ref se_id);
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(pinfo == null) {
			return;
		}

		sndBankInfo binfo = pinfo.GetBankInfo(bank_no);
		if(binfo == null) {
			return;
		}

		sndSeInfo info = binfo.GetSeInfo(se_id);
		if(info == null) {
			return;
		}
        
        if( port_no == (int)SND_PORT.SVE || port_no == (int)SND_PORT.SVJ ) {
            return;
        }

        // Same name rules as playing. A NORMAL effect gets MES_FADE_OUT and stores the fade time
        // that IsSeFadeOutSeID checks.
        if( !DebugDefs.SoundNotUsePlugin ) {
            if( string.IsNullOrEmpty( info.name ) ) {
                if( !( ( info.prog_no == 0 || info.prog_no == 1 ) && port_no == (int)SND_PORT.SE ) ) {
                    DebugDefs.SoundLogWarning( "割り当てていないSEのフェードアウト() prog_no:" + info.prog_no + "  se_id:" + se_id + "  bank_no:" + bank_no + "  port:" + ( (SND_PORT)port_no ) );
                }
                return;
            } else if( info.name == SND_DUMMY_SE_NAME ) {
                return;
            }
        }

        if ( info.type == SE_TYPE.NORMAL) {
            DebugDefs.SoundLog("SeFadeOutSeID()内フェードアウト() prog_no:" + info.prog_no + "  se_id:" + se_id + "  bank_no:" + bank_no + "  port:" + ((SND_PORT)port_no) + "  name:" + info.name + "\ntime:" + time);
            info.m_MesCommand.PushSeMessage( CSndStream.MESSAGE.MES_FADE_OUT );
            info.fadeOutTime = time;
        }
	}

    public static bool IsSeFadeOutSeID( SND_ID sid, int se_id )
    {
        if( DebugDefs.SoundSeOff ) {
            return false;
        }

        ExternSndID( ref sid, ref se_id );
        if( sid == snd_def.SND_ERROR ) {
            return false;
        }

        int port_no = GetPortNo( sid );
        int bank_no = GetBankNo( sid );

        sndPortInfo pinfo = GetPortInfo( (SND_PORT)port_no );
        if( pinfo == null ) {
            return false;
        }

        sndBankInfo binfo = pinfo.GetBankInfo( bank_no );
        if( binfo == null ) {
            return false;
        }

        sndSeInfo info = binfo.GetSeInfo( se_id );
        if( info == null ) {
            return false;
        }

        if( port_no == (int)SND_PORT.SVE || port_no == (int)SND_PORT.SVJ ) {
            return false;
        }

        if( !DebugDefs.SoundNotUsePlugin ) {
            if( string.IsNullOrEmpty( info.name ) ) {
                return false;
            } else if( info.name == SND_DUMMY_SE_NAME ) {
                return false;
            }
        }

        // Reports a fade only while the stored fade time is positive on a NORMAL effect. Every
        // lookup failure, the SVE and SVJ ports and nameless or dummy effects count as not fading.
        if( info.type == SE_TYPE.NORMAL && info.fadeOutTime > 0 ) {
            return true;
        }

        return false;
    }

    public static void SeWaitSeID( SND_ID sid, int se_id, int frame )
    {
        if( DebugDefs.SoundSeOff ) {
            return;
        }
        // Zero or negative frame counts queue nothing.
        if( frame <= 0 ) {
            return;
        }
        ExternSndID( ref sid, ref se_id );
        if( sid == snd_def.SND_ERROR ) {
            return;
        }

        int port_no = GetPortNo( sid );
        int bank_no = GetBankNo( sid );

        sndPortInfo pinfo = GetPortInfo( (SND_PORT)port_no );
        if( pinfo == null ) {
            return;
        }

        sndBankInfo binfo = pinfo.GetBankInfo( bank_no );
        if( binfo == null ) {
            return;
        }

        sndSeInfo info = binfo.GetSeInfo( se_id );
        if( info == null ) {
            return;
        }

        if( port_no == (int)SND_PORT.SVE || port_no == (int)SND_PORT.SVJ ) {
            return;
        }

        if( !DebugDefs.SoundNotUsePlugin ) {
            if( string.IsNullOrEmpty( info.name ) ) {
                if( !( ( info.prog_no == 0 || info.prog_no == 1 ) && port_no == (int)SND_PORT.SE ) ) {
                    DebugDefs.SoundLogWarning( "割り当てていないSEのウェイト() prog_no:" + info.prog_no + "  se_id:" + se_id + "  bank_no:" + bank_no + "  port:" + ( (SND_PORT)port_no ) );
                }
                return;
            } else if( info.name == SND_DUMMY_SE_NAME ) {
                return;
            }
        }

        if( info.type == SE_TYPE.NORMAL ) {
            DebugDefs.SoundLog( "SeWaitSeID()内ウェイト() prog_no:" + info.prog_no + "  se_id:" + se_id + "  bank_no:" + bank_no + "  port:" + ( (SND_PORT)port_no ) + "  name:" + info.name + "\nframe:" + frame );
            // Queues MES_WAIT and stores the frame count on the effect for its stream.
            info.m_MesCommand.PushSeMessage( CSndStream.MESSAGE.MES_WAIT );
            info.waitFrame = frame;
        }
    }

	public static sndCSeSeq GetSeSeq(int seq_id)
	{
		// Rejects ids outside 0..31, but an in-range slot may still be null before sndStopSeSeq
		// has filled it.
		if(seq_id < 0 || seq_id >= SND_SE_SEQ_NUM) {
			return null;
		}
		return SeSequencer[seq_id];
	}

	public static void StopSeSeq(int seq_id)
	{
		sndCSeSeq csp = GetSeSeq(seq_id);
		if(csp != null) {
			csp.Stop();
		}
	}

	public static void SetVolSeSeq(int seq_id, int vol)
	{
		sndCSeSeq csp = GetSeSeq(seq_id);
		// A negative volume means full volume 127. The new master volume takes effect through
		// UpdateVol.
		if(vol < 0) {
			vol = 127;
		}
		if(csp != null) {
			csp.MasterVol = vol;
			csp.UpdateVol();
		}
	}

	public static sndPortInfo GetPortInfo(SND_PORT port)
	{
		// Returns null for out-of-range ports as well as for ports without info, which after init
		// is every index except 3..9.
		if(port < 0 || port >= SND_PORT.MAX) {
			return null;
		}
		return PortInfo[(int)port];
	}

	public static int GetEmptySeSeqNum()
	{
		int ret = 0;
		for(int i = 0; i < SND_SE_SEQ_NUM; i++) {
			sndCSeSeq csp = SeSequencer[i];
			// Counts slots whose seq is unset, the same test GetEmptySeSeq uses to call a slot
			// free.
			if(!csp.seq) {
				ret++;
			}
		}
		return ret;
	}

	public static sndCSeSeq GetEmptySeSeq(out int seq_id)
	{
		for(int i = 0; i < SND_SE_SEQ_NUM; i++) {
			sndCSeSeq csp = SeSequencer[i];
			if(csp.seq == null) {
				seq_id = i;
				return csp;
			}
		}
		// When every slot is busy it returns null with seq_id 0, so callers must test the return
		// value rather than seq_id.
		seq_id = 0;
		return null;
	}

	public static int GetPortNo(SND_ID sid)
	{
		// Bits 24-31 of the ID; for 0x05020003 this is 5. GetBankNo takes bits 16-23, which is 2
		// here.
		return (((int)sid >> 24) & 0xff);
	}

	public static int GetBankNo(SND_ID sid)
	{
		return (((int)sid >> 16) & 0xff);
	}

	public static SND_ID CreateID(int port, int bank)
	{
		// The masked fields never overlap, so adding them gives the same result as OR; CreateID(5,
		// 2) is 0x05020000.
		return (SND_ID)(((port & 0xff) << 24) + ((bank & 0xff) << 16));
	}

	/// <summary>
	/// Result of GetPortBankSeInfo. Fields after the first missing link stay null, and se_id stays
	/// -1 unless all three lookups succeed.
	/// </summary>
	public struct SE_INFO_PBS
	{
		public sndPortInfo pinfo;
		public sndBankInfo binfo;
		public sndSeInfo se_info;
		public int se_id;
	};

	public static void sndMngrSetting(sndSettingMacro macro)
	{
		// Every call starts from Init defaults, so a preset only overrides the fields it sets.
		SettingInfo.Init();

		// The DC3 presets place every port's fixed region from the start of sound memory, except
		// ports 1, 2, 4, 6 and 7, which go from the end. RV gets direction 0, so sndInitMngr
		// allocates no region for it. Port 11 borrows BGM's region through m_CommonMemPort.
		if(macro == sndSettingMacro.sndSetting_DC3 || macro == sndSettingMacro.sndSetting_DC3BGMMWV) {
			SettingInfo.m_BD_align = 10240;
			for(int i = 0; i < (int)SND_PORT.MAX; i++) {
				sndSettingInfo.PortSetting pset = SettingInfo.m_Port[i];
				pset.m_mem_dir = 1;
			}
			SettingInfo.m_Port[2].m_mem_dir = -1;
			SettingInfo.m_Port[1].m_mem_dir = -1;
			SettingInfo.m_Port[7].m_mem_dir = -1;
			SettingInfo.m_Port[6].m_mem_dir = -1;
			SettingInfo.m_Port[4].m_mem_dir = -1;
			SettingInfo.m_Port[(int)SND_PORT.RV].m_mem_dir = 0;

			if(macro != sndSettingMacro.sndSetting_DC3BGMMWV) {
				SettingInfo.m_Port[(int)SND_PORT.BGM].m_FixBdSize = 0x87000;
			}
			SettingInfo.m_Port[6].m_FixBdSize = 0x19000;
			SettingInfo.m_Port[11].m_CommonMemPort = (int)SND_PORT.BGM;
		} else if(macro == sndSettingMacro.sndSetting_DC3FIX || macro == sndSettingMacro.sndSetting_DC3FIXVIEW) {
			// The FIX presets switch to automatic driver port numbering and disable BGM, 8 and 11.
			// They enable reverb on both cores for RV and give port 7 a fixed size of three bind
			// sizes, 3 * 0x16000 = 0x42000.
			SettingInfo.m_BD_align = 1024;
			SettingInfo.m_AutoPortInfo = true;

			sndSettingInfo.PortSetting bgm_pset = SettingInfo.m_Port[(int)SND_PORT.BGM];
			sndSettingInfo.PortSetting pset11 = SettingInfo.m_Port[11];
			sndSettingInfo.PortSetting pset8 = SettingInfo.m_Port[8];
			bgm_pset.m_disable = true;
			pset8.m_disable = true;
			pset11.m_disable = true;

			sndSettingInfo.PortSetting rv_pset = SettingInfo.m_Port[(int)SND_PORT.RV];
			rv_pset.m_mem_dir = 0;
			rv_pset.m_rev_core0 = true;
			rv_pset.m_rev_core1 = true;

			sndSettingInfo.PortSetting pset3 = SettingInfo.m_Port[3];
			sndSettingInfo.PortSetting pset5 = SettingInfo.m_Port[5];
			sndSettingInfo.PortSetting pset1 = SettingInfo.m_Port[1];
			sndSettingInfo.PortSetting pset2 = SettingInfo.m_Port[2];
			sndSettingInfo.PortSetting pset4 = SettingInfo.m_Port[4];
			sndSettingInfo.PortSetting pset7 = SettingInfo.m_Port[7];
			sndSettingInfo.PortSetting pset9 = SettingInfo.m_Port[9];
			sndSettingInfo.PortSetting pset12 = SettingInfo.m_Port[12];
			sndSettingInfo.PortSetting pset6 = SettingInfo.m_Port[6];

			pset9.m_mem_dir = 1;
			pset3.m_mem_dir = 1;
			pset5.m_mem_dir = 1;
			pset1.m_mem_dir = -1;
			pset2.m_mem_dir = -1;
			pset12.m_mem_dir = -1;
			pset4.m_mem_dir = -1;
			pset7.m_mem_dir = -1;
			pset6.m_mem_dir = -1;

			pset2.m_use_sq_port = true;
			pset12.m_use_sq_port = true;
			pset4.m_use_sq_port = true;

			pset3.m_use_ex_port = true;
			pset5.m_use_ex_port = true;
			pset1.m_use_ex_port = true;
			pset4.m_use_ex_port = true;
			pset7.m_use_ex_port = true;
			pset9.m_use_ex_port = true;
			pset6.m_use_ex_port = true;

			pset7.m_BindBdSize = 0x16000;
			pset6.m_FixBdSize = 0x19000;
			pset2.m_FixBdSize = 0x18800;
			pset12.m_FixBdSize = pset2.m_FixBdSize;
			pset7.m_FixBdSize = pset7.m_BindBdSize * 3;

			// The VIEW variant re-enables BGM as a sequence port placed from the start.
			if(macro == sndSettingMacro.sndSetting_DC3FIXVIEW) {
				bgm_pset.m_disable = false;
				bgm_pset.m_mem_dir = 1;
				bgm_pset.m_use_sq_port = true;
				bgm_pset.m_use_ex_port = false;
			}

			// Priority order decides both the memory allocation order and the order of driver port
			// numbers in sndInitMngr. Entries 13..15 keep whatever Init left.
			SettingInfo.m_PortPrio[0] = 6;
			SettingInfo.m_PortPrio[1] = 9;
			SettingInfo.m_PortPrio[2] = 7;
			SettingInfo.m_PortPrio[3] = 3;
			SettingInfo.m_PortPrio[4] = 2;
			SettingInfo.m_PortPrio[5] = 12;
			SettingInfo.m_PortPrio[6] = 5;
			SettingInfo.m_PortPrio[7] = 1;
			SettingInfo.m_PortPrio[8] = 4;
			SettingInfo.m_PortPrio[9] = (int)SND_PORT.RV;
			SettingInfo.m_PortPrio[10] = (int)SND_PORT.BGM;
			SettingInfo.m_PortPrio[11] = 8;
			SettingInfo.m_PortPrio[12] = 11;
		} else {
			// The default preset uses 64-byte alignment and places all regions from the end,
			// except BGM and port 11 from the start and RV with direction 0.
			SettingInfo.m_BD_align = 64;
			for(int i = 0; i < (int)SND_PORT.MAX; i++) {
				sndSettingInfo.PortSetting pset = SettingInfo.m_Port[i];
				pset.m_mem_dir = -1;
			}
			SettingInfo.m_Port[(int)SND_PORT.BGM].m_mem_dir = 1;
			SettingInfo.m_Port[11].m_mem_dir = 1;
			SettingInfo.m_Port[(int)SND_PORT.RV].m_mem_dir = 0;
		}
	}

	public static void sndInitMngr(sndSettingMacro macro = 0)
	{
		// A second init first tears down every port, which also clears init_snd, so the setup
		// below always runs.
		if(init_snd == true) {
			sndFinalizeMngr();
		}

		if(init_snd == false) {
            SoundMemoryRoot = new sndCSoundMemory();
			SoundMemoryRoot.Init();

			// Six regions of four memory blocks each, handed out in priority order to ports that
			// get a fixed region.
			sndCSoundMemory.MEMORY_BLOCK[][] region_info = new sndCSoundMemory.MEMORY_BLOCK[6][];
			for (int i = 0; i < 6; ++i)
			{
                region_info[i] = new sndCSoundMemory.MEMORY_BLOCK[4];
                for (int j = 0; j < 4; ++j)
                {
                    region_info[i][j] = new sndCSoundMemory.MEMORY_BLOCK();
                }
			}
			sndMngrSetting(macro);

			int regions_to_create = 0;
			for (int i = 0; i < 16; ++i)
			{
				int port = SettingInfo.m_PortPrio[i];
				sndSettingInfo.PortSetting pset = SettingInfo.m_Port[port];

				if (pset.m_disable)
				{
					continue;
				}

				
				int size = pset.m_FixBdSize;
				int align = SettingInfo.m_BD_align;
				int dir = pset.m_mem_dir;

				// A fixed size smaller than the alignment, including 0, means the port has no
				// region. Its size is cleared and it falls back to root memory in GetCSndPortNo.
				if (size < align)
				{
					pset.m_FixBdSize = 0;
					continue;
				}

				// At most six regions are created; the first port that would need a seventh ends
				// the loop.
				if (regions_to_create >= 6)
				{
					break;
				}
				
				// Positive direction allocates from the start of root memory with Malign and
				// negative from the end with MendAlign. Direction 0 leaves m_FixBdAdr unchanged.
				if (dir > 0)
				{
					pset.m_FixBdAdr = (int)SoundMemoryRoot.Malign((uint)size, (uint)align);
				}
				else if (dir < 0)
				{
					pset.m_FixBdAdr = (int)SoundMemoryRoot.MendAlign((uint)size, (uint)align);
				}

				if (regions_to_create == 0)
				{
					PortSoundMemory = new sndCSoundMemory[16];
	                for (int j = 0; j < PortSoundMemory.Length; j++) {
	                    PortSoundMemory[j] = new sndCSoundMemory();
	                }
				}
				// Each fixed port gets its own heap over its allocated range, backed by the next
				// unused block set.
				PortSoundMemory[port].SetMemoryBlock(region_info[regions_to_create], 0);
				PortSoundMemory[port].SetHeapMemory((uint)pset.m_FixBdAdr, (uint)size);
				regions_to_create++;
			}

			if (SettingInfo.m_AutoPortInfo)
			{
				int port_count = 0;
				for (int i = 0; i < 16; i++)
				{
					int port = SettingInfo.m_PortPrio[i];
					sndSettingInfo.PortSetting pset = SettingInfo.m_Port[port];
					if (pset.m_disable)
					{
						continue;
					}
					// Numbers are handed out in priority order. A sequence port takes one number
					// for both its sequence and driver port, and a port with both flags then gets
					// a second driver number. In the FIX preset, and assuming Init leaves both
					// flags false, this gives ports 6, 9, 7, 3 driver numbers 0..3, ports 2 and 12
					// numbers 4 and 5, ports 5 and 1 numbers 6 and 7, and port 4 sequence 8 and
					// driver 9.
					if (pset.m_use_sq_port)
					{
						pset.ex_port_no = port_count;
						pset.sq_port_no = port_count;
						port_count++;
					}
					if (pset.m_use_ex_port)
					{
						pset.ex_port_no = port_count;
						port_count++;
					}
				}
			}
		}

		for (int i = 0; i < 16; ++i)
		{
			// Only ports 3..9 get port info. They start with default and user volume 1, which puts
			// 127 into their driver volume slots.
			if (i != 3 && i != 4 && i != 5 && i != 6 && i != 7 && i != 8 && i != 9)
			{
				PortInfo[i] = null;
			}
			else
			{
				if (PortInfo[i] == null)
				{
					PortInfo[i] = new sndPortInfo();
				}
				PortInfo[i].Initialize((SND_PORT)i);
				sndSetDefPortVol((SND_PORT)i, 1f);
				sndSetPortVol((SND_PORT)i, 1f);
			}

        }
		CreateDebugInfoFlag = false;

		init_snd = true;
	}

	public static void sndFinalizeMngr()
	{
		if(init_snd) {
			init_snd = false;
		}
		// Deletes all 16 ports; ports without info are skipped inside sndDeletePort.
		for(int i = 0; i < 16; i++) {
			sndDeletePort((SND_PORT)i);
		}
	}

	public static void sndWaitSema()
	{
	}

	public static void sndSignalSema()
	{
	}
	
	public static void sndGetPortInfo(SND_PORT port, sndPORT_INFO info)
	{
		sndPortInfo pinfo = GetPortInfo(port);
		if(!pinfo) {
			return;
		}
	}

	public static void sndInitSeSeq(SND_PORT port)
	{
		sndPortInfo pinfo = GetPortInfo(port);
		if(pinfo != null) {
			pinfo.InitSeSeq();
		}
	}

	public static void SetMasterVol( int core, float volf )
	{
    }


	public static void FadeMasterVol()
	{
	}

	public static bool CSndStep()
	{
		return true;
	}

	public static void CSndStepWait()
	{
	}

	public static void SeAllStop_Sub(SND_PORT port)
	{
		if(DebugDefs.SoundSeOff) {
			return;
		}

		// Negative ports are ignored. A port needs a driver port number, assigned when a bank is
		// loaded or at init, before its effects receive MES_STOP.
		if(port < 0) {
			return;
		}
		sndPortInfo pinfo = GetPortInfo(port);
		if(pinfo == null) {
			return;
		}
        if (pinfo.port_no >= 0)
        {
            DebugDefs.SoundLog("SeAllStop_Sub：" + port);
            // Queues MES_STOP on every non-null effect in every bank of the port, whatever its
            // type.
            for (int i = 0; i < snd_mngr.SND_BANK_NUM; i++) {
                if (pinfo.bank_info[i] == null) {
                    continue;
                }
                for(int j=0; j<pinfo.bank_info[i].SeNum; j++) {
                    if (pinfo.bank_info[i].SeInfo[j] == null) {
                        continue;
                    }
                    pinfo.bank_info[ i ].SeInfo[ j ].m_MesCommand.PushSeMessage( CSndStream.MESSAGE.MES_STOP );
                }
            }
        }
    }

	public static void sndSeAllStop(SND_PORT port = SND_PORT.ALL)
	{
		// A negative port takes the all-ports path over ports 0 through SPCH, skipping the two BGM
		// ports.
		if(port < 0) {
			for(int j = 0; j <= (int)SND_PORT.SPCH; j++) {
				if(IsBgmPort((SND_PORT)j)) {
					continue;
				}
				SeAllStop_Sub((SND_PORT)j);
			}
		} else {
			SeAllStop_Sub(port);
		}
	}
	public static bool IsBgmPort(SND_PORT port)
	{
		return SND_PORT.BGM == port || SND_PORT.BGM2 == port;
	}

    public static bool GetCSndPortNo( SND_PORT port, ref sndPortInfo pinfo ) {
        // Given null, a scratch object is allocated and filled. Given a stored entry, that entry
        // is updated in place.
        if( pinfo == null ) {
            pinfo = new sndPortInfo();
        }
        pinfo.set_rev_core0 = false;
        pinfo.set_rev_core1 = false;
        // Automatic mode copies the numbers assigned in sndInitMngr. Otherwise a fixed table is
        // used, where -1 marks a port without a sequence channel and unlisted ports return false
        // before the settings array is indexed.
        if( SettingInfo.m_AutoPortInfo ) {
            if( port < 0 || port >= SND_PORT.MAX ) {
                return false;
            }
            pinfo.port_no = SettingInfo.m_Port[ (int)port ].ex_port_no;
            pinfo.sq_port_no = SettingInfo.m_Port[ (int)port ].sq_port_no;
            pinfo.set_rev_core0 = SettingInfo.m_Port[ (int)port ].m_rev_core0;
            pinfo.set_rev_core1 = SettingInfo.m_Port[ (int)port ].m_rev_core1;
        }else
        {
            switch(port) {
                case SND_PORT.BGM: {
                    pinfo.port_no = 0;
                    pinfo.sq_port_no = 0;
                    pinfo.set_rev_core0 = true;
                    break;
                }
                case SND_PORT.BGM2: {
                    pinfo.port_no = 3;
                    pinfo.sq_port_no = 3;
                    pinfo.set_rev_core0 = true;
                    break;
                }
                case SND_PORT.OB: {
                    pinfo.port_no = 12;
                    pinfo.sq_port_no = -1;
                    break;
                }
                case SND_PORT.ENV: {
                    pinfo.port_no = 1;
                    pinfo.sq_port_no = 1;
                    break;
                }
                case SND_PORT.BASE: {
                    pinfo.port_no = 6;
                    pinfo.sq_port_no = -1;
                    break;
                }
                case SND_PORT.EVENT: {
                    pinfo.port_no = 11;
                    pinfo.sq_port_no = 2;
                    break;
                }
                case SND_PORT.ENEMY: {
                    pinfo.port_no = 10;
                    pinfo.sq_port_no = -1;
                    break;
                }
                case SND_PORT.SYS: {
                    pinfo.port_no = 9;
                    pinfo.sq_port_no = -1;
                    break;
                }
                case SND_PORT.CHARA: {
                    pinfo.port_no = 5;
                    pinfo.sq_port_no = -1;
                    break;
                }
                case SND_PORT.SP: {
                    pinfo.port_no = 8;
                    pinfo.sq_port_no = 13;
                    pinfo.set_rev_core0 = true;
                    break;
                }
                case SND_PORT.FG: {
                    pinfo.port_no = 4;
                    pinfo.sq_port_no = -1;
                    break;
                }
                case SND_PORT.RV: {
                    pinfo.port_no = 7;
                    pinfo.sq_port_no = -1;
                    pinfo.set_rev_core1 = true;
                    pinfo.mem_dir = 0;
                    break;
                }
                default: {
                    return false;
                }
            }
        }
        // mem_dir always comes from the settings here, which overrides the 0 set in the RV case
        // above.
        pinfo.mem_dir = SettingInfo.m_Port[(int)port].m_mem_dir;

		int i = (int)port;

		// A port that shares another port's memory is resolved to that port first. Per-port memory
		// is used only when the resolved port got a fixed region with a positive address;
		// otherwise root memory is used.
		if (SettingInfo.m_Port[i].m_CommonMemPort >= 0)
		{
			i = SettingInfo.m_Port[i].m_CommonMemPort;
		}

		if (SettingInfo.m_Port[i].m_FixBdAdr > 0)
		{
			pinfo.m_memory = PortSoundMemory[i];
		}
		else
		{
            pinfo.m_memory = SoundMemoryRoot;
		}
         
		return true;
	}

	public static int SearchPortName(string name)
	{
		// Recognises five two-letter prefixes; CH, EN, OB and any other name give -1.
		if(name == "FG") {
			return (int)SND_PORT.FG;
		} else if(name == "BS") {
			return (int)SND_PORT.BASE;
		} else if(name == "EV") {
			return (int)SND_PORT.EVENT;
		} else if(name == "SY") {
			return (int)SND_PORT.SYS;
		} else if(name == "SP") {
			return (int)SND_PORT.SP;
		}
		return -1;
	}

	public static void AllocBankHDBD(
		int port,
		int bank_no,
		BytePtr hd,
		uint hd_size,
		BytePtr bd,
		uint bd_size)
	{
	}

	public static void FreeBankInfo(SND_PORT port, sndBankInfo binfo, bool hdbd_only = false)
	{
		sndPortInfo pinfo = GetPortInfo(port);
		if(pinfo == null) {
			return;
		}

		// Clears the bank's handles and addresses. Sequence addresses are cleared only when
		// hdbd_only is false.
		if(binfo.hdbd_id >= 0) {
			binfo.hdbd_id = -1;
		}
		if(binfo.hd_addr != 0) {
			binfo.hd_addr = 0;
		}
		if(!hdbd_only) {
			if(binfo.pSqAdr != null && binfo.SeqNum > 0)
			{
				for(int i = 0; i < binfo.SeqNum; i++)
				{
					if(binfo.pSqAdr[i] != 0)
					{
						binfo.pSqAdr[i] = 0;
					}
				}
			}
		}
		if(binfo.bd_addr != 0) {
			binfo.bd_addr = 0;
		}

        if( !DebugDefs.SoundNotUsePlugin ) {
		    if(binfo.SeInfo != null)
            {
            DebugDefs.SoundLog("ClearBank:"+port);
		    for(int i = 0; i < binfo.SeInfo.Length; i++)
            {
			    if(binfo.SeInfo[i] != null) {
                    // With the plugin, effects played from a resident bank are only stopped,
                    // leaving the shared bank in place. Other effects are stopped if they still
                    // exist and their own sound bank is cleared by bankID.
                    if( binfo.packLoadType == sndBankInfo.PackSeLoad.UseStationedPack || binfo.SeInfo[ i ].useStationedSeBankIndex >= 0 ) {
                         SdSoundSystem.SdSoundSystem_SoundCtrl_Stop( binfo.SeInfo[ i ].soundID, 0 );
                    } else {
					    if(SdSoundSystem.SdSoundSystem_SoundCtrl_IsExist(binfo.SeInfo[i].soundID)!=0) {
						    SdSoundSystem.SdSoundSystem_SoundCtrl_Stop(binfo.SeInfo[i].soundID,0);
					    }
					    dq_sound.soundSystem.ClearBank(binfo.SeInfo[i].bankID);
                    }
                }
            }
            }
		}
	}

	public static void FreePortInfo(sndPortInfo pinfo, bool hdbd_only = false)
	{
	}

	public static void sndDeletePort(SND_PORT port)
	{
		sndPortInfo pptr = GetPortInfo(port);
		if(pptr == null) {
			return;
		}

		// Frees each in-use bank up to the first null bank, then re-initialises the stored port
		// info for the same port.
		for(int i = 0; i < snd_mngr.SND_BANK_NUM; i++) {
			sndBankInfo binfo = pptr.GetBankInfo(i);
			if(binfo == null) {
				break;
			}
			if(binfo.use_flag) {
				FreeBankInfo(port, binfo);
				binfo.Initialize();
			}
		}

		sndSignalSema();

		sndPortInfo pptr2 = snd_mngr.GetPortInfo(port);
		if(pptr2 != null) {
			pptr2.Initialize(port);
		}
	}

	public static void GetPortBankSeInfo(out SE_INFO_PBS ret, SND_ID sid, int se_id)
	{
		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);
		// Fields are set as each lookup succeeds, so the caller can see how far the chain
		// resolved.
		ret.binfo = null;
		ret.se_info = null;
		ret.se_id = -1;

		ret.pinfo = GetPortInfo((SND_PORT)port_no);
		if(ret.pinfo == null) {
			return;
		}

		ret.binfo = ret.pinfo.GetBankInfo(bank_no);
		if(ret.binfo == null) {
			return;
		}

		ret.se_info = ret.binfo.GetSeInfo(se_id);
		if(ret.se_info == null) {
			return;
		}

		ret.se_id = se_id;
	}

	public static sndSeInfo GetSeInfo(SND_ID sid, int se_id)
	{
		SE_INFO_PBS pbs;
		GetPortBankSeInfo(out pbs, sid, se_id);
		return pbs.se_info;
	}

	public static void ExternSndID(ref SND_ID sid, ref int se_id)
	{
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		sndSeInfo info = GetSeInfo(sid, se_id);
		if(info == null) {
			return;
		}
		// Only EXTERN effects with a non-negative extern_port are redirected. The effect number
		// becomes prog_no and the ID becomes bank 0 of extern_port; effect 4 with extern_port 9
		// and prog_no 12 becomes ID 0x09000000, effect 12. Each call follows one hop.
		if(info.type != SE_TYPE.EXTERN) {
			return;
		}

		int extern_port = info.extern_port;
		if(extern_port < 0) {
			return;
		}

		se_id = info.prog_no;
		sid = CreateID(extern_port, 0);
	}

	public static int sndGetSeDefVol(SND_ID sid, int se_id)
	{
		ExternSndID(ref sid, ref se_id);
		// Returns 0 when the effect cannot be found after redirection.
		sndSeInfo info = GetSeInfo(sid, se_id);
		if(info != null) {
			return info.def_vol;
		}
		return 0;
	}

	public static void sndSetSeVolf(SND_ID sid, int se_id, float vol, int id = 0)
	{
		ExternSndID(ref sid, ref se_id);
		// Scales the default volume and truncates; default 100 with 0.5 gives 50, and with 1.5
		// gives 150, capped to 127. A negative factor is not clamped here, and sndSetSeVol then
		// treats the negative result as default volume.
		int volf = (int)(sndGetSeDefVol(sid, se_id) * vol);
		if(volf > 127) {
			volf = 127;
		}
		sndSetSeVol(sid, se_id, volf, id);
	}

	public static void sndSePlayVPf(SND_ID sid, int se_id, float vol, float pan, int id = 0)
	{
		ExternSndID(ref sid, ref se_id);
		int volf = (int)(sndGetSeDefVol(sid, se_id) * vol);
		if(volf > 127) {
			volf = 127;
		}

		// Maps pan -1..1 onto 0..127: -1 gives 0, 0 gives 64, 0.5 gives 96, and 1 gives 128,
		// clamped to 127.
		int pan_int = (int)(pan * 64.0f) + 64;
		if(pan_int < 0) {
			pan_int = 0;
		}
		if(pan_int > 127) {
			pan_int = 127;
		}

		sndSePlaySeID(sid, se_id, -1, volf, pan_int, 0x2000, id);
	}

	public static void sndSePlayVf(SND_ID sid, int se_id, float vol, int id = 0)
	{
		ExternSndID(ref sid, ref se_id);
		int volf = (int)(sndGetSeDefVol(sid, se_id) * vol);
		if(volf > 127) {
			volf = 127;
		}

		sndSePlayV(sid, se_id, volf, id);
	}

	public static void _sndSeStop(SND_ID sid, int se_id, int id, bool voice_off)
	{
		ExternSndID(ref sid, ref se_id);
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(pinfo == null) {
			return;
		}

		sndBankInfo binfo = pinfo.GetBankInfo(bank_no);
		if(binfo == null) {
			return;
		}

		sndSeInfo info = binfo.GetSeInfo(se_id);
		if(info == null) {
			return;
		}

		if(info.type == SE_TYPE.NONE) {
			return;
		}

		// A SEQ effect stops its port's sequence channel, with or without voice off, and marks the
		// port stopped. The sequence number is the effect's prog_no.
		if(info.type == SE_TYPE.SEQ) {
			if(pinfo.sq_status != SND_SEQ.STOP) {
				if(voice_off) {
					sndSqStop( pinfo.sq_port_no, info.prog_no );
				} else {
					sndSqStopNoVoiceOff( pinfo.sq_port_no, info.prog_no );
				}
				PortInfo[port_no].sq_status = SND_SEQ.STOP;
			}
		}
		// NORMAL effects stop by program number. sndSeStopPBPrKr then sends MES_STOP to every
		// effect in the bank sharing that prog_no.
		if(info.type == SE_TYPE.NORMAL) {
			sndSeStopPrKr(sid, info.prog_no, info.key_no, id);
		}
		// A SE_SEQ effect finds the sequencer running it by bank, effect and id, stops it and
		// resets its status.
		if(info.type == SE_TYPE.SE_SEQ) {
			sndSeSeqStatus st = pinfo.SearchSeSeq(bank_no, se_id, id);
			if(st != null) {
				StopSeSeq(st.se_seq_id);
				st.Initialize();
			}
		}
	}

	public static void sndSeStop(SND_ID sid, int se_id, int id = 0)
	{
		_sndSeStop(sid, se_id, id, true);
	}

	public static void sndSeStopNoVoiceOff(SND_ID sid, int se_id, int id = 0)
	{
		_sndSeStop(sid, se_id, id, false);
	}

	public static void sndSetSeVol(SND_ID sid, int se_id, int vol, int id = 0)
	{
		ExternSndID(ref sid, ref se_id);
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(pinfo == null) {
			return;
		}

		sndBankInfo binfo = pinfo.GetBankInfo(bank_no);
		if(binfo == null) {
			return;
		}

		sndSeInfo info = binfo.GetSeInfo(se_id);
		if(info == null) {
			return;
		}

		if(vol < 0) {
			vol = info.def_vol;
		}

		if(info.type == SE_TYPE.NONE) {
			return;
		}

		if(info.type == SE_TYPE.SEQ) {
			// A single-pass loop used as a block with early exits. The sequence volume is sent
			// only when it changed, lies in 0..127 and the sequence is not stopped.
			for(;;) {
				if(pinfo.sq_vol == vol) {
					break;
				}
				if( vol < 0 || vol > 127 ) {
					break;
				}
				if(pinfo.sq_status == SND_SEQ.STOP) {
					break;
				}

				pinfo.sq_vol = vol;
				sndSetSqVol(pinfo.sq_port_no, info.prog_no, vol);

				break;
			}
		}
		if(info.type == SE_TYPE.NORMAL) {
			sndSetSeVolPrKr(sid, info.prog_no, info.key_no, vol, id);
		}
		// SE_SEQ volume goes to the matching sequencer's master volume.
		if(info.type == SE_TYPE.SE_SEQ) {
			sndSeSeqStatus st = pinfo.SearchSeSeq(bank_no, se_id, id);
			if(st != null) {
				SetVolSeSeq(st.se_seq_id, vol);
			}
		}
	}

	public static void sndSetSePan(SND_ID sid, int se_id, int pan, int id = 0)
	{
		ExternSndID(ref sid, ref se_id);
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(pinfo == null) {
			return;
		}

		sndBankInfo binfo = pinfo.GetBankInfo(bank_no);
		if(binfo == null) {
			return;
		}

		sndSeInfo info = binfo.GetSeInfo(se_id);
		if(info == null) {
			return;
		}

		if(info.type == SE_TYPE.NONE) {
			return;
		}

		if(info.type == SE_TYPE.NORMAL) {
			sndSetSePanPrKr(sid, info.prog_no, info.key_no, pan, id);
		}
	}

	public static void sndSetSePanf(SND_ID sid, int se_id, float pan, int id = 0)
	{
		// Same -1..1 to 0..127 mapping as sndSePlayVPf.
		int pan_int = (int)(pan * 64.0f) + 64;
		if(pan_int < 0) {
			pan_int = 0;
		}
		if(pan_int > 127) {
			pan_int = 127;
		}
		sndSetSePan(sid, se_id, pan_int, id);
	}

	public static bool GetPortBankNo(SND_ID sid, out int port, out int bank)
	{
		port = bank = 0;

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(pinfo == null) {
			return false;
		}

		sndBankInfo binfo = pinfo.GetBankInfo(bank_no);
		if(binfo == null) {
			return false;
		}

		// Returns the driver port number from the port info, not the SND_PORT value in the ID; the
		// bank is returned unchanged.
		port = pinfo.port_no;
		bank = bank_no;
		return true;
	}

	public static void sndSeStopPrKr(SND_ID sid, int prog, int key, int id)
	{
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port;
		int bank;
		if(!GetPortBankNo(sid, out port, out bank)) {
			return;
		}

		sndSeStopPBPrKr(port, bank, prog, key, id);
	}

	public static void sndSetSeVolPrKr(SND_ID sid, int prog, int key, int vol, int id)
	{
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port;
		int bank;
		if(!GetPortBankNo(sid, out port, out bank)) {
			return;
		}

		sndSetSeVolPBPrKr(port, bank, prog, key, vol, id);
	}

	public static void sndSetSePanPrKr(SND_ID sid, int prog, int key, int pan, int id)
	{
		if(sid == snd_def.SND_ERROR) {
			return;
		}

		int port;
		int bank;
		if(!GetPortBankNo(sid, out port, out bank)) {
			return;
		}

		sndSetSePanPBPrKr(port, bank, prog, key, pan, id);
	}

	public static void sndSeStopPBPrKr(int port, int bank, int prog, int key, int id)
	{
		if(DebugDefs.SoundSeOff) {
			return;
		}
		sndWaitSema();

		int i = 0;
		// Maps a driver port number back to the first port info that owns it. If none matches, the
		// call logs and returns.
		for(; i < snd_mngr.PortInfo.Length; i++) {
			if(PortInfo[i] == null) {
				continue;
			}
			if(PortInfo[i].port_no == port) {
				break;
			}
		}
		if(i >= snd_mngr.PortInfo.Length) {
			DebugDefs.SoundLog("sndSeStopPBPrKr：" + port + "  この番号に該当するポートが無かった。");
			return;
		}

		sndBankInfo binfo = PortInfo[i].bank_info[bank];
		for(int j = 0; j < binfo.SeNum; j++) {
			if(binfo.SeInfo[j] == null) {
				continue;
			}
			// Every effect in the bank with the same program number is queued to stop, not only
			// the one first requested.
			if(binfo.SeInfo[j].prog_no == prog) {
				PortInfo[ i ].bank_info[ bank ].SeInfo[ j ].m_MesCommand.PushSeMessage( CSndStream.MESSAGE.MES_STOP );
                DebugDefs.SoundLog("sndSeStopPBPrKr：" + ((SND_PORT)i) + "  bank:" + bank + "  se_no:" + j + "  prog:" + prog);
				sndSignalSema();
			}
		}
	}

	public static void sndSetSeVolPBPrKr(int port, int bank, int prog, int key, int vol, int id)
	{
	}

	public static void sndSetSePanPBPrKr(int port, int bank, int prog, int key, int pan, int id)
	{
	}

	public static void sndSqPause(int sq_port)
	{
    }

	public static void sndStopSeSeq(SND_PORT port)
	{
		sndPortInfo pinfo = GetPortInfo(port);
		if(pinfo == null) {
			return;
		}
		int port_no = pinfo.port_no;
		// Fills empty slots with new sequencer objects as it scans. Active sequencers whose driver
		// port matches this port's port_no are stopped.
		for(int i = 0; i < snd_mngr.SND_SE_SEQ_NUM; i++) {
			if(SeSequencer[i] == null) {
				SeSequencer[i] = new sndCSeSeq();
			}
			if(SeSequencer[i].seq != null) {
				if(port_no == SeSequencer[i].port_no) {
					SeSequencer[i].Stop();
				}
			}
		}
	}

	public static int PlaySeSeq(SND_ID sid, sndCSeSeqData seq, int vol = -1)
	{
		int seq_id;
		sndCSeSeq csp = GetEmptySeSeq(out seq_id);
		if(csp == null || seq == null) {
			return -1;
		}

		// The free slot is reset before the ID is checked, so an invalid ID still leaves the slot
		// initialised.
		csp.Initialize();
		csp.SetSeID(0);

		if(sid == snd_def.SND_ERROR) {
			return -1;
		}

		int port_no = GetPortNo(sid);
		int bank_no = GetBankNo(sid);

		sndPortInfo pinfo = GetPortInfo((SND_PORT)port_no);
		if(pinfo == null) {
			return -1;
		}

		// A negative volume means full volume. On success the slot keeps the sequence, driver
		// port, bank and volume, and the returned index is what GetSeSeq, StopSeSeq and
		// SetVolSeSeq take.
		if(vol < 0) {
			vol = SND_MAX_VOL;
		}

		csp.seq = seq;
		csp.port_no = pinfo.port_no;
		csp.bank_no = bank_no;
		csp.MasterVol = vol;
		return seq_id;
	}

}
