using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class dbgloop {
	public static bool Exit { get; set; }

	/// <summary>
	/// Exit is cleared on every entry so a request left from an earlier visit does not end the menu
	/// at once.
	/// </summary>
	public static IEnumerator dq_debugmenu_init(InitLoopArg arg) {
		Exit = false;
		App.cameraManager.Init(true);
		// The debug menu: its command menu (DQ_CMD_DEBUGMENU).
		IEnumerator it = dq_menu.DQCommandInit(DQ_CMD.DQ_CMD_DEBUGMENU);
		while (it.MoveNext()) {
			yield return null;
		}
	}

	/// <summary>
	/// The debug menu's keys (dq_menu's key table, DQ_CMD_DEBUGMENU): a tap decides, the menu ends and
	/// the loop goes on to the title.
	/// </summary>
	public static int dq_debugmenu_key(int skey, int pkey) {
		if (!Input.GetMouseButtonDown(0)) {
			return (int)DQ_CMDLOOP.DQ_CMDLOOP_CONTINUE;
		}
		mloop.NextLoop(DQLOOP.TITLE, new InitLoopArg());
		return (int)DQ_CMDLOOP.DQ_CMDLOOP_END;
	}

	public static IEnumerator dq_debugmenu_exit() {
		dqCScene scene = mloop.GetMainScene();
		scene.FadeOut(8, 0f, 0f, 0f, true);
		// Steps the fade one frame at a time until FadeCheck reports it finished.
		while (!scene.FadeCheck()) {
			scene.FadeStep();
			yield return null;
		}
	}

	public static IEnumerator dq_debugmenu_loop() {
		// The menu's keys until it ends, which sets Exit; yields 1 once Exit is set and 0 otherwise.
		if (!Exit && dq_menu.DQCommandKey() == DQ_CMDLOOP.DQ_CMDLOOP_END) {
			dq_menu.DQCommandExit();
			Exit = true;
		}
		yield return (Exit ? 1 : 0);
	}
}
