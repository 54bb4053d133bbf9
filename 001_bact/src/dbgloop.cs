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
		yield break;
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
		// Yields 1 once Exit is set and 0 otherwise, one value per call.
		yield return (Exit ? 1 : 0);
	}
}
