/*
 * Runs the game's top-level mode machine as a Unity coroutine and sets up the subsystems it needs.
 * MainLoop_Start does the one-time setup (sound, streams, pads, drawing, language, main stack,
 * scene, menus) and selects BootLoopNo. MainLoop_Update then runs the init, main and exit routines
 * of the current mode from the shared tables, switches to the mode queued by NextLoop, and loads
 * that mode's Unity scene. MainLoop_Exit shuts the sound and pad services down. The file also
 * keeps play-time accounting and loads font textures, system strings and word tables into a
 * caller-supplied stack.
 */
using System;
using System.Collections;

using UnityEngine;
using dqe_sound;


using tf=bg.transfile;






















public static partial class mloop
{
	private const int MAIN_STACK_SIZE = 3217408;

	public static void MainLoop_Start()
	{
		init_main();
		dq_main.init_dq_main();

		// BootLoopNo must be set before this call, because it is copied into LoopNo here and the
		// first pass of MainLoop_Update starts that mode.
		softResetKey = false;
		// boot stays true through the first mode's init routine and is cleared right after it, so
		// init code can tell the first start from later mode changes.
		boot = true;
		LoopNo = BootLoopNo;

		loopInterrupt = false;
	}

	public static IEnumerator MainLoop_Update()
	{
		mgCStack main_stack = GetMainStack();
		mgCDrawManager dman = mglib.mgGetDrawManager();
		CGamePad pGPad = GetMainGamePad();

		// Each pass of this loop is one mode: init, main frames until a non-zero end code, exit,
		// then the switch. The main stack is cleared and the font slots are reset at the start of
		// every pass, so stack memory and font blocks from one mode do not carry into the next.
		while(true)
		{
			// パッド処理
			pGPad.Update();

			// メインスタック初期化
			main_stack.Clear();

			// フォントテクスチャ初期化
			InitFontTex();


			// ループ初期化
			{
				// The init routine is driven to completion one step per frame, and whatever it
				// yields is ignored. The tables are indexed by (int)LoopNo, so a mode whose table
				// entry is null cannot be entered, because invoking a null delegate throws.
				IEnumerator it = LoopInit[(int)LoopNo]( InitArg );
				while( it.MoveNext() )
				{
					yield return null;
				}
			}

			boot = false;


			// ループメイン
			int end_code = 0;
			while (true)
			{
				// A new main enumerator is created only after the previous one has ended or
				// returned a value. While it yields null it is resumed on the next frame, so its
				// local state lasts across frames.
				IEnumerator it = LoopMain[(int)LoopNo]();
				while( it.MoveNext() )
				{
					System.Object ret = it.Current;

					// Null means continue next frame. Any other value is unboxed as an int end
					// code: a non-zero code ends the mode, while a boxed 0 ends only this
					// enumerator, which is created again next frame. A value that is not an int
					// throws InvalidCastException at the cast.
					if(ret == null)
					{
						loopInterrupt = true;
						yield return null;
					}
					else
					{
						loopInterrupt = false;
						end_code = (int)ret;
						break;
					}
				}


				// モード移行（スレッド動作）
				pGPad.Step(0);
				
				// サウンド
				if(!SoundStepThread)
				{
					// Sound is stepped here with the previous frame's rate only while thread
					// stepping is off. When it is on, VsyncThread steps it instead, so the two
					// paths do not both advance it.
					snd_mngr.sndStep(dman.GetPrevFrameRate());
				}

				MainScene.StepSnd();

				pGPad.Update();

				// ループ終了
				if(end_code != 0)
				{
					break;
				} 

				yield return null;
			}

			// ループ終了
			{
				// The exit routine also runs to completion one step per frame before the switch.
				IEnumerator it = LoopExit[(int)LoopNo]();
				while( it.MoveNext() )
				{
					yield return null;
				}
			}
			
			// ループ
			mloop_sub.EventSkipSwitch(false);
			mloop.GetEffectManager().Delete();
			
			
			pGPad.Update();
			
			// NextLoopNo and NextInitArg, normally set by NextLoop during the mode, become current
			// here. If NextLoop was not called, they keep their earlier values and are used again.
			PrevLoopNo = LoopNo;
			LoopNo = NextLoopNo;
			// InitArg is copied into rather than replaced, so a reference obtained from
			// GetNowInitArg keeps pointing at the current arguments.
			NextInitArg.CopyTo(InitArg);

			// シーン差し替え
			LoadLevel( LoopNo );


			yield return null;
		}
	}

	public static void MainLoop_Exit()
	{
		// Thread sound stepping is turned off before the sound manager is finalized, because
		// VsyncThread steps the manager only while that flag is set.
		SoundStepThreadEnable( false );
		
		snd_mngr.sndFinalizeMngr();

		input.EndGamePad ();

		snd_strm.PlayStop();
		snd_strm.ExitStream ();

		sndrv.DeleteSound ();
		snd_utl.ExitIopService();

		// The stationed SE bank is cleared only when the sound plugin is in use.
		if(!DebugDefs.SoundNotUsePlugin)
		{
			dq_sound.stationedSeBank.ClearSeBank();
		}
	}

	private static void init_main()
	{
		// サウンド・サーバーの初期化
		snd_utl.InitIopService();

		// サウンドライブラリの初期化
		sndrv.InitSound();
		sndrv.CreateSound(new sndrv.CreateParam()
		{
			StackSize = 0x2000,
			Priority = 30,
		});

		game_stream.InitLibStream ();
		game_stream.SetGameStreamFlag (true);

		dq_sound.SoundPortVolDefCtrlInit ();
		dq_sound.SoundPluginInit ();

		dq_sound.StationedSeInit ();
		
		
		// ロード中ガイド表示
		nowload.SetEnableNowLoading(false);



		input.EntryGamePad( GamePad );


		// 描画開始
		mglib.mgInit( SCR.SCR_512_448 );

		// 言語設定
		lang_func.SetLanguageCode( lang_func.GetPS2SettingLanguage() );
		snd_mngr.sndInitMngr( sndSettingMacro.sndSetting_DQ8 );

		// パック設定
		prog_libparam.InitPs2GameParam();

		// メインスレッド用のスタック確保
		{
			// The buffer is allocated once and handed to the main stack, which MainLoop_Update
			// clears at the start of every mode.
			byte[]	stack_buff = new byte[MAIN_STACK_SIZE];
			BytePtr work_area = new BytePtr(stack_buff);

			mgCStack stack = GetMainStack();
			stack.SetBuffer( work_area, 201088 );
			stack.Clear();
		}

		// パッド吸い上げスレッドを起動（Startで GamePad.isEnabled = true )
		input.InitGamePad();
		GamePad.Init(0, 0, null);



		MainScene.InitScene();
		MainScene.FadeInit();


		// Thread sound stepping starts off, so MainLoop_Update steps sound itself until
		// SoundStepThreadEnable(true) is called.
		SoundStepThreadEnable( false );


		CStrmManager man = GetStrmManager();
		if (man != null)
		{
			man.Initialize();
		}

		{
			// Play time starts at zero and paused, so VSyncCallBack adds nothing until
			// PlayTimeCount(true) is called.
			PlayTimeCount(false);
			InitPlayTime();
		}

		//app_menu
		menu_base.MenuDataInit();

		//共通
		{
			DEBUG_INFO info = DebugInfo;

			info.CaptureMode = 0;

			info.CtrlAlwaysFlag(eDBG_VIEW_AL.EV_SND_TEST,true);
			info.CtrlAlwaysFlag(eDBG_VIEW_AL.BTLDBG_VIEW, true);
			info.CtrlAlwaysFlag(eDBG_VIEW_AL.BTL_LIGHTONOFF,true);

			// All event-view bits are cleared at boot.
			mloop_sub.SetEventViewInfo(EVVIEW.ALL, false);

		}


    		GamePad.WaitEnable();
	}


	public static mgCStack GetMainStack()
	{
		return MainStack;
	}

	public static dqCScene GetMainScene()
	{
		return MainScene;
	}

	public static CPadControl GetMainPadCtrl()
	{
		return PadCtrl;
	}

	public static CGamePad GetMainGamePad()
	{
		return GamePad;
	}
	/// <summary>
	/// Only queues the next mode. The change happens after the current main routine returns a
	/// non-zero end code and its exit routine finishes. init_arg is copied, so the caller may reuse
	/// it.
	/// </summary>
	public static void NextLoop(DQLOOP loop_no, InitLoopArg init_arg)
	{
		NextLoopNo = loop_no;

		init_arg.CopyTo(NextInitArg);
	}
	public static InitLoopArg GetNowInitArg()
	{
		return InitArg;
	}
	public static DQLOOP GetNowLoopNo()
	{
		return LoopNo;
	}
	public static DQLOOP GetNextLoopNo()
	{
		return NextLoopNo;
	}




	/// <summary>
	/// Adds the real frame time only while counting is on. It returns 0 in every case.
	/// </summary>
	public static int VSyncCallBack()
	{
		//===============================================================
		//	再生時間の累積
		if(PlayTimeCountFlag)
		{
			play_time_sec += Time.deltaTime;
		}

		return 0;
	}


	/// <summary>
	/// Stored in seconds as a float. GetPlayTimeSec truncates it, so 90.7 becomes 90.
	/// </summary>
	private static float play_time_sec = 0.0f;
	private static bool PlayTimeCountFlag = false;
	public static void InitPlayTime()
	{
		play_time_sec = 0.0f;
	}
	//プレイ時間更新関数（ＯＮしたタイミングから再開する）ＦＡＬＳＥで一時ストップする。
	public static void PlayTimeCount( bool onoff )
	{
		PlayTimeCountFlag = onoff;
	}
	public static bool GetPlayTimeCountFlag()
	{
		return PlayTimeCountFlag;
	}
	public static ulong GetPlayTimeSec()
	{
		return (ulong)play_time_sec;
	}

	//-----------------------------------------
	//キャプチャ機能
	public static void SetCaptureFrame(int start, int end)
	{
	}

	//--------------------------
	//デバッグメニュー
	public static CFont GetDebugFont()
	{
		return debug_font;
	}


	public static bool IsBattleCheckLoop()
	{
		return false;
	}


	//-----------------------------------------
	//フォント システム初期化後でアクセス可能
	//制御
	private static bool		FontNaviMapMode;			//navimapを書く
	public static void SetFontNaviMapMode(bool f)
	{
		FontNaviMapMode = f;
	}
	public static bool GetFontNaviMapMode()
	{
		return FontNaviMapMode;
	}

	private const int FONT_TEX_NUM	=	(1 * 8);

	//ワーク
	private static mgCTexture	font_texwork;//default，navimap用（両方用意）
	private static short[]	font_tex_b = new short[2];//default，navimap用（両方用意）
	public static object		p_system_string;


	private static CFont		debug_font;

	/// <summary>
	/// Out-of-range indexes are ignored. -1 marks a slot as having no texture block.
	/// </summary>
	public static void InitFontTexSet( int mode_set )
	{
		if(mode_set < 0 || FONT_TYPE_MAX <= mode_set)
		{
			return;
		}
		font_tex_b[ mode_set ] = -1;
	}

	/// <summary>
	/// Called at the start of every mode and of LoadFontTexture, so GetMessageTexBlock returns -1
	/// until the fonts are loaded again.
	/// </summary>
	public static void InitFontTex()
	{
		for(int i = 0; i < FONT_TYPE_MAX; ++i)
		{
			InitFontTexSet( i );
		}
	}

	/// <summary>
	/// Returns 0 in every case, including a missing stack or buffer, so the result does not signal
	/// success.
	/// </summary>
	public static int LoadFontTexture(mgCStack stack, FileBytePtr read_buff, int tex_no)
	{
		if( !stack || !read_buff )
		{
			return 0;
		}

		// Holds six pack entry names. id[6] set to null is the sentinel that ends the registration
		// loop.
		string[] id = new string[7];
		string[] filename = new string[6];

		for(int i = 0; i < 6; ++i)
		{
			font.GetFontTexturePack(0, i, out filename[i]);
			id[i] = filename[i];
		}
		id[6] = null;
	
		//=====
		InitFontTex();
		font_texwork = null;

		// A non-zero font id selects the fixed euro pack, and id 0 selects the language-specific
		// pack.
		if(font.GetFontId() != 0)
		{
			string filename_e = "meswin/font_tex_l3s3_euro.pak";
			file.LoadFile2(filename_e, ref read_buff);
		}
		else
		{
			lang_func.LoadFile2_Lang( "meswin/font_tex_l3s3.pak", ref read_buff );
		}

		font_tex_b[0] = (short)tex_no;

		mgCTextureManager tex_man = mglib.mgGetTextureManager();

		int filesize = 0;
		for(int i = 0; id[i] != null; ++i)
		{
			BytePtr p_tex;
			// Entries missing from the pack are skipped. Each entry found is copied into the stack
			// and registered under block tex_no as font_<i>.tm2; for example, the fourth name
			// becomes font_3.tm2.
			p_tex = (BytePtr)file.GetPackFile(read_buff, id[i], out filesize);
			if( p_tex )
			{
				int size = (filesize >> 4) + 1;
				
				BytePtr   tex_data = stack.Alloc( size );
				
				Conversion.memcpy(tex_data, p_tex, filesize);
				
				string name = "font_" + i + ".tm2";
				tex_man.EnterTexture(tex_no, name, new TM2_head( tex_data ), 0, false);
			}
		}

		// Cleared first, so when sysstr.txt is absent or empty, GetSystemString is passed null.
		p_system_string = null;
		int src_size;
		var p_src = lang_func.GetPackFile_Lang( (BytePtr)read_buff, "sysstr.txt", out src_size );
		if(0 < src_size)
		{
			p_system_string = menu_mes.LoadIDMessageText(stack, p_src, src_size, true);
		}

		//-----------
		LoadWordArticlePack( stack, read_buff);

		//==============
		{
			mgCDrawManager man = mglib.mgGetDrawManager();

			// Width and height are rounded up to the next multiple of 64 before sizing the
			// meswinbg work texture. For example, 500 becomes 512, while 448 stays 448.
			int width  = man.GetScreenWidth();
			int height = man.GetScreenHeight();

			//==============
			// 64ブロックアライメント
			if(width % 64 != 0)
				width += (64 - (width % 64));
			if(height % 64 != 0)
				height += (64 - (height % 64));

			font_texwork = tex_man.EnterTexture(tex_no, "meswinbg", null, width, height, 32, null, 0, false);
		}

		return 0;
	}

	public static void LoadWordArticlePack(mgCStack stack, FileBytePtr read_buff)
	{ 
		// The article and word tables load only when wa.pak loads. The system messages are read
		// from read_buff afterwards either way.
		if(lang_func.LoadFile2_Lang( "meswin/wa.pak", ref read_buff))
		{
			BytePtr p_system_pack;
			int filesize;

			p_system_pack = (BytePtr)file.GetPackFile(read_buff, "article.txt", out filesize);
			lang_func.LoadWordArticle(stack, p_system_pack, filesize);
			
			p_system_pack = (BytePtr)file.GetPackFile(read_buff, "word.txt", out filesize);
			lang_func.LoadWordTable(stack, p_system_pack, filesize);
		}



		sysmes.LoadSystemMes(read_buff, stack);
		sysmes.AssignSystemMessage(stack);
	}
	
	public static mgCTexture GetMessageWorkTexture()
	{
		return font_texwork;
	}
	public static int GetMessageTexBlock()
	{
		// Only slot 0 is ever given a real block, and only by LoadFontTexture.
		return font_tex_b[0];//default,navimap
	}
	public static string GetSystemString(int mes_id)
	{
		return menu_mes.GetMesStringData(p_system_string, mes_id);
	}
	public static geff.CEffectMngr GetEffectManager()
	{
		return EffectMan;
	}
	public static CStrmManager GetStrmManager()
	{
		return StrmManager;
	}
	
	
	public static eFRAMERATE GetNowFrameRate()
	{
		return mglib.mgGetDrawManager().GetFrameRate60();
	}
	
	public static float getMessDrawSpeedRate()
	{
		eFRAMERATE nowrate = mloop.GetNowFrameRate();
		// Any rate other than FRMRATE_30 gives 0.5.
		if(nowrate == eFRAMERATE.FRMRATE_30)
			return 1.0f;
		//60
		return 0.5f;	//メッセージ文字描画の設定TYPE値を半分にする（３０と同じくい遅くなる）
	}

	/// <summary>
	/// Unloads resources and collects garbage, waits a frame, then loads the named scene and waits
	/// one more frame so the load completes before the caller resumes.
	/// </summary>
	public static IEnumerator SceneRefresh(string scene_name)
	{
		ResourceUnloader.CallDirect();
		GarbageCollectManager.CollectDirect();
		yield return null;
		Application.LoadLevel(scene_name);
		yield return null;
	}
}
