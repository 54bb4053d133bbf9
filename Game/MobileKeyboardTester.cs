/*
 * Test screen for MobileKeyboard. OnGUI buttons cycle the keyboard type, open and close the
 * keyboard, and toggle hiding of the input field. While the keyboard is visible, Update shows the
 * text in Typing during editing and in Result once editing is done.
 */
using UnityEngine;

public class MobileKeyboardTester : MonoBehaviour {

	public UILabel Result;
	public UILabel Typing;
	MobileKeyboard	keyboard;
	TouchScreenKeyboardType type;
	bool hideInput;
	
	
	// Use this for initialization
	void Start () {
		Debug.Log ("MobileKeyboardTester : Start");
		keyboard = new MobileKeyboard ();
	}
	
	void OnGUI(){
		if (GUI.Button(new Rect(0,0,300,50), "キーボード種類：" + type.ToString())) {
			// Steps through the enum in numeric order up to EmailAddress, then wraps back to
			// Default.
			if (type < TouchScreenKeyboardType.EmailAddress) {
				++type;
			} else {
				type = TouchScreenKeyboardType.Default;
			}
		}
		
		if(GUI.Button (new Rect (0, 50, 100, 50  ),"開く")){
			keyboard.Open (type);
		}
		if(GUI.Button (new Rect (100, 50, 100, 50  ),"閉じる")){
			keyboard.Close ();
		}
		if (GUI.Button (new Rect (200, 50, 200, 50  ),"入力欄表示・非表示")) {
			hideInput = !hideInput;
			keyboard.HideInput (hideInput);
			Debug.Log ("HideInput is "+hideInput);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (keyboard.OpenIsEnd()) {
			Debug.Log ("MobileKeyboardTester : Open is End");
		}
		
		if(keyboard.IsOpen()) 
		{
			if( keyboard.IsDone() ){
				Result.text = keyboard.GetInputResult ();
			}
			else
			{
				Typing.text =keyboard.GetInputResult();
			}
		}
	}
}
