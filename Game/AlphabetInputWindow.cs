/*
 * Drives an on-screen keyboard window that builds a string of letters and digits inside an
 * AlphabetInputData. PostCreate binds each prefab button to a method by its name string and then
 * creates the data object, which Dispose drops again; SetSubmitDelegate has effect only between
 * the two. Each key or edit button changes the text through the data's setters.
 * CheckEnableBackAndClear then shows the backspace and clear buttons only while the text is
 * non-empty. SwitchTab toggles tweens and tab buttons between the letter and number panels, and
 * the done button fires the stored callback.
 */
using UnityEngine;

/// <summary>
/// アルファベット入力ウィンドウ
/// </summary>
public class AlphabetInputWindow : GUIDelayWindow
{
	/// <summary>
	/// Values overlap across depths: the keyboard is top-level child 2. Inside it, EditText and Tab
	/// share 0 (the tab panel), Alphabet is 1, and KeyBoard and Number share 2 (the number panel).
	/// So GetChild(KeyBoard, KeyBoard) reaches the number keys.
	/// </summary>
	private enum ChildIndex
	{
		EditText = 0,

		KeyBoard = 2,

		Tab = 0,
		Alphabet = 1,
		Number = 2,

		None = -1,
	};

	/// <summary>
	/// Entries index different lists and so share values. ButtonDone indexes the window's invoke
	/// list and the labels its edit child's text list. BackSpace and Clear index the keyboard's
	/// invoke list, and the tab entries index the tab panel's invoke list.
	/// </summary>
	private enum ListIndex
	{
		// [0] : 入力した後の決定用ボタン
		ButtonDone = 0,

		// [1] ~ [4] : 編集用の表示ラベル
		Label01 = 1, 
		Label02,
		Label03,
		Label04,

		// [0] : 1文字削除用
		ButtonBackSpace = 0,

		// [1] : キーボード全削除用
		ButtonClear = 1,

		TabNumber = 0,
		TabAlphabet = 1,

		KeyAlphabetBegin = 0,
		KeyAlphabetEnd = 25,
		KeyAlphabetSize = 26,

		KeyNumberBegin = 0,
		KeyNumberEnd = 9,
		KeyNumberSize = 10,
	}
	

	/// <summary>
	/// 英字部分
	/// </summary>
	private readonly string[] _AlphabetTable =
	{
		"A", "B", "C", "D", "E", "F", "G",
		"H", "I", "J", "K", "L", "M", "N",
		"O", "P", "Q", "R", "S", "T", "U",
		"V", "W", "X", "Y", "Z",
	};

	/// <summary>
	/// 数字部分
	/// </summary>
	private readonly string[] _NumberTable =
	{
		"1", "2", "3", "4", "5", "6", "7", "8", "9", "0",
	};

	/// <summary>
	/// 入力ウィンドウに渡す値
	/// </summary>
	private AlphabetInputData _inputData;		// 入力内容・コールバックを格納したデータ。


	/// <summary>
	/// 入力ウィンドウに渡す値
	/// </summary>
	public AlphabetInputData InputData { get { return _inputData; } }
	
	/// <summary>
	/// 対象の子を引っ張ってくる
	/// </summary>
	private PrefabChildTag GetChild(ChildIndex depth0, ChildIndex depth1 = ChildIndex.None)
	{
		// With depth1 left at None it returns a top-level child; otherwise it returns the child at
		// depth1 inside that top-level child.
		if (depth1 == ChildIndex.None)
			return windowPrefabTag.prefabChildList[(int)depth0];
		else
			return windowPrefabTag.prefabChildList[(int)depth0].prefabChildList[(int)depth1];
	}



	/// <summary>
	/// ウィンドウが生成し終わった時に受け取る関数
	/// </summary>
	protected override void PostCreate()
	{
		// Binding does not touch _inputData, so it can run before the data object exists; every
		// handler null-checks InputData.
		ButtonInvokeSetting();

		_inputData = new AlphabetInputData();
	}


	/// <summary>
	/// 終わったら色々解放
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();

		// 入力できるキーボード関連の解放
		_inputData = null;
	}


	/// <summary>
	/// デフォルトはアルファベット、バックスペース・クリア・決定無効
	/// </summary>
	public void SetDefaultDisplayKeyboard()
	{
		// Shows the letter panel and hides backspace, clear and done to match an empty text;
		// nothing in this class turns done on again.
		SwitchAlphabetTab();
		SetEnableBackSpaceButton(false);
		SetEnableClearButton(false);
		SetEnableDoneButton(false);
	}


	/// <summary>
	/// 文字列が入力し終わったら呼ばれるコールバック
	/// </summary>
	public void SetSubmitDelegate(AlphabetInputData.SubmitDelegate del)
	{
		// Has no effect when called before PostCreate or after Dispose, since InputData is then
		// null.
		if (InputData != null)
			InputData.onSubmit = del;
	}



	/// <summary>
	/// エディット用ラベルをゲット
	/// </summary>
	public UILabel GetEditLabel(int index)
	{
		// Index 0 maps to Label01 (text list slot 1), so indexes 0 to 3 cover the four edit
		// labels.
		return GetChild(ChildIndex.EditText).textList[(int)ListIndex.Label01 + index];
	}



	/// <summary>
	/// 個別で持っているやつに単語呼び出しの関数を教える
	/// </summary>
	private void ButtonInvokeSetting()
	{
		// 入力終了ボタン(自分)
		UIButtonInvoke.SetInvokeParameter( windowPrefabTag.setInvokeList[(int)ListIndex.ButtonDone],
		                                  this, "PressDone", 0.0f);

		// アルファベットの切り替えボタン(編集部分)
		UIButtonInvoke.SetInvokeParameter( GetChild(ChildIndex.KeyBoard, ChildIndex.EditText).setInvokeList[(int)ListIndex.TabAlphabet],
		                                  this, "PressAlphabetTab", 0.0f);
		
		// 数字の切り替えボタン(編集部分)
		UIButtonInvoke.SetInvokeParameter( GetChild(ChildIndex.KeyBoard, ChildIndex.EditText).setInvokeList[(int)ListIndex.TabNumber],
		                                  this, "PressNumberTab", 0.0f);


		// バックスペース(キーボード)
		UIButtonInvoke.SetInvokeParameter(GetChild(ChildIndex.KeyBoard, ChildIndex.None).setInvokeList[(int)ListIndex.ButtonBackSpace],
		                                  this, "PressBackSpace", 0.0f);
		
		// クリア(キーボード)
		UIButtonInvoke.SetInvokeParameter(GetChild(ChildIndex.KeyBoard, ChildIndex.None).setInvokeList[(int)ListIndex.ButtonClear],
		                                  this, "PressClear", 0.0f);


		// アルファベット key0～25
		for (int i = 0; i < (int)ListIndex.KeyAlphabetSize; ++i)
		{
			// Binding is by method name, so "PressAlphabetKey" + i must match one of the
			// parameterless wrappers below; i = 3 binds PressAlphabetKey3, and renaming a wrapper
			// breaks that key.
			UIButtonInvoke.SetInvokeParameter(GetChild(ChildIndex.KeyBoard, ChildIndex.Alphabet).setInvokeList[i],
			                                  this, "PressAlphabetKey" + i, 0.0f);
		}

		// 数字 key0～9
		for (int i = 0; i < (int)ListIndex.KeyNumberSize; ++i)
		{
			// GetChild(KeyBoard, KeyBoard) resolves to child index 2 inside the keyboard, the
			// number panel; i = 9 binds PressNumberKey9.
			UIButtonInvoke.SetInvokeParameter(GetChild(ChildIndex.KeyBoard, ChildIndex.KeyBoard).setInvokeList[i],
			                                  this, "PressNumberKey" + i, 0.0f);
		}
	}


	/// <summary>
	/// 完了
	/// </summary>
	private void PressDone()
	{
		UIDebug.Log("AlphabetInputWindow : PressDone");

		// The delegate takes no argument; the entered string stays in InputData.text.
		if (InputData != null && InputData.onSubmit != null)
			InputData.onSubmit();
	}


	/// <summary>
	/// 英字に切り替えるボタンを押した。
	/// </summary>
	private void PressAlphabetTab()
	{
		UIDebug.Log("AlphabetInputWindow : PressAlphabetTab");

		SwitchAlphabetTab();
	}


	/// <summary>
	/// 数字に切り替えるボタンを押した。
	/// </summary>
	private void PressNumberTab()
	{
		UIDebug.Log("AlphabetInputWindow : PressNumberTab");

		SwitchNumberTab();
	}


	/// <summary>
	/// 1文字削除するボタンを押した。
	/// </summary>
	private void PressBackSpace()
	{
		UIDebug.Log("AlphabetInputWindow : PressBackSpace");

		if (InputData != null)
			InputData.BackSpaceText();

		CheckEnableBackAndClear();
	}


	/// <summary>
	/// 全削除ボタンを押した。
	/// </summary>
	private void PressClear()
	{
		UIDebug.Log("AlphabetInputWindow : PressClear");

		if (InputData != null)
			InputData.ClearText();

		CheckEnableBackAndClear();
	}


	/// <summary>
	/// 外から呼び出せなかったのでベタに書いてメソッドまとめたものを呼び出す
	/// </summary>
	private void PressAlphabetKey(int keycode)
	{
		// keycode is the position in _AlphabetTable, so 0 appends "A" and 25 appends "Z"; a
		// character past maxChars is cut off by the text setter.
		UIDebug.Log("AlphabetInputWindow : PressAlphabetKey[" + _AlphabetTable[keycode] + "]");

		if (InputData != null)
			InputData.text += _AlphabetTable[keycode];

		CheckEnableBackAndClear();
	}


	/// <summary>
	/// 外から呼び出せなかったのでベタに書いてメソッドまとめたものを呼び出す
	/// </summary>
	private void PressNumberKey(int keycode)
	{
		// The table lists 1 to 9 and then 0, so keycode 0 appends "1" and keycode 9 appends "0".
		UIDebug.Log("AlphabetInputWindow : PressNumberKey[" + _NumberTable[keycode] + "]");

		if (InputData != null)
			InputData.text += _NumberTable[keycode];

		CheckEnableBackAndClear();
	}
	
	//[ 以下ベタ書き感満載の記述 ] ＞＜
	private void PressAlphabetKey0() { PressAlphabetKey(0); }
	private void PressAlphabetKey1() { PressAlphabetKey(1); }
	private void PressAlphabetKey2() { PressAlphabetKey(2); }
	private void PressAlphabetKey3() { PressAlphabetKey(3); }
	private void PressAlphabetKey4() { PressAlphabetKey(4); }
	private void PressAlphabetKey5() { PressAlphabetKey(5); }
	private void PressAlphabetKey6() { PressAlphabetKey(6); }
	private void PressAlphabetKey7() { PressAlphabetKey(7); }
	private void PressAlphabetKey8() { PressAlphabetKey(8); }
	private void PressAlphabetKey9() { PressAlphabetKey(9); }
	private void PressAlphabetKey10() { PressAlphabetKey(10); }
	private void PressAlphabetKey11() { PressAlphabetKey(11); }
	private void PressAlphabetKey12() { PressAlphabetKey(12); }
	private void PressAlphabetKey13() { PressAlphabetKey(13); }
	private void PressAlphabetKey14() { PressAlphabetKey(14); }
	private void PressAlphabetKey15() { PressAlphabetKey(15); }
	private void PressAlphabetKey16() { PressAlphabetKey(16); }
	private void PressAlphabetKey17() { PressAlphabetKey(17); }
	private void PressAlphabetKey18() { PressAlphabetKey(18); }
	private void PressAlphabetKey19() { PressAlphabetKey(19); }
	private void PressAlphabetKey20() { PressAlphabetKey(20); }
	private void PressAlphabetKey21() { PressAlphabetKey(21); }
	private void PressAlphabetKey22() { PressAlphabetKey(22); }
	private void PressAlphabetKey23() { PressAlphabetKey(23); }
	private void PressAlphabetKey24() { PressAlphabetKey(24); }
	private void PressAlphabetKey25() { PressAlphabetKey(25); }
	/// <summary>
	/// These wrappers take no parameters and carry the names built in ButtonInvokeSetting; each
	/// forwards a fixed index to the keyed handler.
	/// </summary>
	private void PressNumberKey0() { PressNumberKey(0); }
	private void PressNumberKey1() { PressNumberKey(1); }
	private void PressNumberKey2() { PressNumberKey(2); }
	private void PressNumberKey3() { PressNumberKey(3); }
	private void PressNumberKey4() { PressNumberKey(4); }
	private void PressNumberKey5() { PressNumberKey(5); }
	private void PressNumberKey6() { PressNumberKey(6); }
	private void PressNumberKey7() { PressNumberKey(7); }
	private void PressNumberKey8() { PressNumberKey(8); }
	private void PressNumberKey9() { PressNumberKey(9); }
	

	/// <summary>
	/// 英字に切り替える。
	/// </summary>
	private void SwitchAlphabetTab()
	{
		SwitchTab(true);
	}


	/// <summary>
	/// 数字に切り替える。
	/// </summary>
	private void SwitchNumberTab()
	{
		SwitchTab(false);
	}


	/// <summary>
	/// When sw is true the letters are shown: both key panel tweens play in the !sw direction and
	/// the edit panel's second tween plays forward. The letter tab button is hidden and the number
	/// tab button is shown, so the visible tab leads to the other panel.
	/// </summary>
	private void SwitchTab(bool sw)
	{
		GetChild(ChildIndex.KeyBoard, ChildIndex.Alphabet).tweenList[0].Play( ! sw);
		GetChild(ChildIndex.KeyBoard, ChildIndex.KeyBoard).tweenList[0].Play( ! sw);

		PrefabChildTag editText = GetChild(ChildIndex.KeyBoard, ChildIndex.EditText);

		editText.tweenList[1].Play(sw);
		editText.tweenList[0].Play( ! sw);


		GUIUtility.EnableObject(editText.setInvokeList[(int)ListIndex.TabAlphabet].gameObject, !sw);

		GUIUtility.EnableObject(editText.setInvokeList[(int)ListIndex.TabNumber].gameObject, sw);
	}


	/// <summary>
	/// バックスペースボタンの制御
	/// </summary>
	private void SetEnableBackSpaceButton(bool enable)
	{
		GameObject obj = GetChild(ChildIndex.KeyBoard, ChildIndex.None).setInvokeList[(int)ListIndex.ButtonBackSpace].gameObject;

		GUIUtility.EnableObject(obj, enable);
	}


	/// <summary>
	/// クリアボタンの制御
	/// </summary>
	private void SetEnableClearButton(bool enable)
	{
		GameObject obj = GetChild(ChildIndex.KeyBoard, ChildIndex.None).setInvokeList[(int)ListIndex.ButtonClear].gameObject;

		GUIUtility.EnableObject(obj, enable);
	}


	/// <summary>
	/// 決定ボタンの制御
	/// </summary>
	public void SetEnableDoneButton(bool enable)
	{
		// 決定ボタン
		GameObject obj = windowPrefabTag.setInvokeList[(int)ListIndex.ButtonDone].gameObject;

		GUIUtility.EnableObject(obj, enable);
	}


	/// <summary>
	/// バックスペース・クリアボタンの有効状態チェック。
	/// </summary>
	private void CheckEnableBackAndClear()
	{
		if (InputData != null)
		{
			// Both buttons share one flag and are visible only while at least one character is
			// entered; the done button is left as it is.
			bool enable = (InputData.text.Length > 0) ? true : false;

			// バックスペースボタンの制御
			SetEnableBackSpaceButton(enable);

			// クリアボタンの制御
			SetEnableClearButton(enable);
		}
	}


}
