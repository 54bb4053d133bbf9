/*
 * Keeps the first constructed instance as a static singleton returned by Get, and allows the quit
 * dialog to open only while the screen fade color is not nearly opaque.
 */
using UnityEngine;

public class AnywhereInput
{
	public AnywhereInput(){
		if (Instance == null)
			Instance = this;
	}
	static AnywhereInput Instance = null;
	public static AnywhereInput Get ()
	{
		return Instance;
	}

	public void Dispose() {
		// The static reference is cleared only while memory-leak measurement is on; otherwise Get
		// keeps returning this instance after Dispose.
		if (UIDebug.IsMeasuresMemoryLeak)
			Instance = null;
	}


    /** 拼 quitDialog 判定 */
    private bool IsInFade() {
        bool inFade = false;

        if (ScreenEffectFadeColor.Color.a > 0.99f)
            inFade = true;

        return inFade;
    }


	public bool CanOpenQuitDialog() {
		bool canOpen = false;
		UIDebug.Log("AnywhereInput CanOpenQuitDialog()");

		canOpen = true;

		if (IsInFade())
			canOpen = false;


		return canOpen;
	}
}
