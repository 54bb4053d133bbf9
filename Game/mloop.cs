/*
 * Holds the state that the mode loop in mloop.Core.cs shares: the pads, main stack, scene, effect
 * and stream managers, the current, next and previous modes with their init arguments, and three
 * parallel routine tables indexed by (int)DQLOOP. LoadLevel picks the Unity scene for a mode.
 * VsyncThread is the per-vsync step for pad input, thread-driven sound and BGM waiting.
 */
using System.Collections;

using UnityEngine;


using tf=bg.transfile;
























public static partial class mloop
{
	public const int FONT_TYPE_MAIN	=	(0);
	public const int FONT_TYPE_NAVI	=	(1);
	public const int FONT_TYPE_MAX	=	(2);
	
	private delegate IEnumerator LOOP_INIT(InitLoopArg arg);	//起動時の1Frameめに一度だけ（戻り値なし）
	private delegate IEnumerator LOOP_MAIN();					//戻り値は,NULLで継続、それ以外は終了コード
	private delegate IEnumerator LOOP_EXIT();					//終了時に一度だけ（戻り値なし）

	public static CPadControl		PadCtrl = new CPadControl();
	public static CGamePad			GamePad = new CGamePad();
	public static CGamePad			GamePad2 = new CGamePad();

	public static bool				GameBootInit = false;
	/// <summary>
	/// The three tables must keep the same length and order, because one mode index selects that
	/// mode's init, main and exit routines from all of them. The last slot uses the empty Dummy
	/// routines.
	/// </summary>
	private static LOOP_INIT[]      LoopInit =
	new LOOP_INIT[] {
		dq_main.dqMainInit,
		dbgloop.dq_debugmenu_init,
		null,
		null,
		dq_title.DqTitleInit,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		DummyLoopInit
	};
	private static LOOP_MAIN[]		LoopMain =
	new LOOP_MAIN[] {
		dq_main.dqMainLoop,
		dbgloop.dq_debugmenu_loop,
		null,
		null,
		dq_title.DqTitleLoop,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		DummyLoopMain
	};
	private static LOOP_EXIT[]	    LoopExit =
	new LOOP_EXIT[] {
		dq_main.dqMainExit,
		dbgloop.dq_debugmenu_exit,
		null,
		null,
		dq_title.DqTitleExit,
		null,
		null,
		null,
		null,
		null,
		null,
		null,
		DummyLoopExit
	};

	public static bool			softResetKey {get; set;}
	private static mgCStack		MainStack = new mgCStack();
	public static  bool			boot {get; private set;}

	private static dqCScene		MainScene = new dqCScene();
	public static DQLOOP		BootLoopNo {get; set;}
	private static DQLOOP		LoopNo;
	private static DQLOOP		NextLoopNo;
	private static DQLOOP		PrevLoopNo;
	public static bool			loopInterrupt;
	private static InitLoopArg	InitArg = new InitLoopArg();
	private static InitLoopArg	NextInitArg = new InitLoopArg();

	private static geff.CEffectMngr EffectMan = new geff.CEffectMngr();	//エフェクト

	private static CStrmManager	StrmManager = new CStrmManager();
	
	public static string		_chara_build_cfgname = "info.cfg";
	public static DEBUG_INFO	DebugInfo = new DEBUG_INFO();

	private static IEnumerator DummyLoopInit(InitLoopArg arg)
	{
		yield break;
	}
	/// <summary>
	/// Ends at once without a value, so MainLoop_Update sees end code 0 and restarts it every
	/// frame. A mode on this slot therefore never leaves its main phase.
	/// </summary>
	private static IEnumerator DummyLoopMain()
	{
		yield break;
	}
	private static IEnumerator DummyLoopExit()
	{
		yield break;
	}

	private static void LoadLevel(DQLOOP loop_no)
	{
		string scenename = null;

		// DBG_MENU loads DebugMain, and every other mode, TITLE included, loads Refresh, so
		// scenename is never null at the check below.
		switch(loop_no)
		{
		case DQLOOP.DBG_MENU:
			scenename = "DebugMain";
			break;
		case DQLOOP.TITLE:
			scenename = "Refresh";
			break;
		default:
			scenename = "Refresh";
			break;
		}

		if(scenename != null)
		{
			App.LoadLevel(scenename);
		}
	}

	private static bool		SoundStepThread = false;
	public static int SoundStepThreadEnable(bool flag)
	{
		//sndThreadによるサウンドテーブル更新
		SoundStepThread = flag;
		return 0;
	}

	public static void VsyncThread()
	{
		input.GamePadStep();
		// Steps sound by a fixed 1.0 per call, and only while thread stepping is on.
		// MainLoop_Update covers the other case.
		if(SoundStepThread)
			snd_mngr.sndStep(1.0f);
		dqCScene scene = GetMainScene();
		scene.PlayBGMWaitStep();		//BGM再生開始待ち
		scene.GetSndCtrl().Step(1.0f);
	}

	public static BytePtr AlignAddress(BytePtr src)
	{
		return src;
	}
}
