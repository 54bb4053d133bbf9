/*
 * Wraps the platform touch-screen keyboard: Open creates it, IsDone and GetInputResult read its
 * state, and Close deactivates and drops it. OpenIsEnd reports the first check after each Open at
 * which the keyboard is visible.
 */
using UnityEngine;

public class MobileKeyboard {
	
	private bool openEnd;
	
	TouchScreenKeyboard keyboard;

	public void Open(TouchScreenKeyboardType type){
		openEnd = false;
		// A second Open while the keyboard is still active keeps it and only resets the open-finished flag.
		if (keyboard == null || !keyboard.active || keyboard.done) {
			keyboard = TouchScreenKeyboard.Open ("Test Keyboard", type);
			Debug.Log ("MobileKeyboard : Open");
		}
	}
	
	public void Close(){
		if (keyboard != null) {
			keyboard.active = false;
			keyboard = null;
			Debug.Log ("MobileKeyboard : Close");
		}
	}
	
	public bool IsOpen(){
		return TouchScreenKeyboard.visible;
	}
	
	public bool OpenIsEnd ()
	{
		// openEnd latches, so only the first visible check after an Open returns true.
		if (!openEnd && IsOpen ()) {
			openEnd = true;
			return true;
		}
		return false;
	}

	public string GetInputResult(){
		if (keyboard == null) {
			// A status string is returned in place of typed text when no keyboard exists or it is
			// inactive.
			return "キーボードがnull";
		}
		
		if (!keyboard.active) {
			return "キーボードが無効";
		}
		
		return keyboard.text;
	}
	
	public bool IsDone(){
		if (keyboard != null && keyboard.done) {
			Debug.Log ("MobileKeyboard : Done");
			return true;
		}
		return false;
	}

	public void HideInput(bool sw){
		TouchScreenKeyboard.hideInput = sw;
	}
}
