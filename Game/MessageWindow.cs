/*
 * Runs one message window. Text pages queue in messageBuffer, and GetBufferToMessage moves the
 * next one into currentText. Each UpdateInner step raises DrawCount to reveal one more character,
 * and once the page shows whole the page-send cursor appears. Press methods record a click in
 * isInput and inputType, which stay set until ResetClick, and IsInput hides them while either
 * input lock is on. WindowStyle picks the two- or three-button selector and plays its opening SE,
 * and Reset returns text, input, locks, shake, style and name tab to their blank state.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The message window itself: pages of text are buffered and shown one at a time, drawn a
/// character per frame from DrawCount; clicks on the window or its buttons are recorded until
/// ResetClick. MessageWindowControl drives it.
/// </summary>
public class MessageWindow : GUIDelayWindow
{
	public enum Style
	{
		None = 0,
		Message,
		MessageClick,
		MessageWithSelect2,
		MessageWithSelect3,
	}

	public enum InputStyle
	{
		None = 0,
		Window,
		ButtonLeft,
		ButtonCenter,
		ButtonRight,
	}

	public enum Position
	{
		Unknown = -1,
		Upper = 0,
		MiddleLower,
		LittleLower,
		OutOfScreen,
	}

	// textList / otherGameObjectList indices of the window prefab
	private enum ListIndex
	{
		Text_Message = 0,
		Text_NameTab,
		Text_ButtonLeft,
		Text_ButtonCenter,
		Text_ButtonRight,

		/// <summary>
		/// Object indices restart at 0 because they index otherGameObjectList, a separate array
		/// from textList.
		/// </summary>
		Object_Frame = 0,
		Object_SendingCursor,
		Object_NameTab,
		Object_Buttons2,
		Object_Buttons3,
		Object_Collider,
	}

	// 画面サイズ (UI座標)
	private const float SCREEN_W = 640f;
	private const float SCREEN_H = 960f;

	// Position ごとの画面内の位置 (比率)
	private static readonly Vector3[] POSITION_RATIO = new Vector3[] {
		new Vector3(0.5f, 0.2f, 0f),	// Upper
		new Vector3(0.5f, 0.6f, 0f),	// MiddleLower
		new Vector3(0.5f, 0.8f, 0f),	// LittleLower
		new Vector3(0.5f, 2.0f, 0f),	// OutOfScreen
	};

	public Style windowStyle = Style.None;

	public Vector2 LabelPosOfs = Vector2.zero;

	/// <summary>
	/// Characters of currentText shown so far; int.MaxValue shows a page whole, and every use
	/// clamps it to the text length.
	/// </summary>
	public int DrawCount = 0;

	public bool EnableCollider = true;

	private Queue<string> messageBuffer = new Queue<string>();
	private string currentText = string.Empty;

	private bool isInput = false;
	private InputStyle inputType = InputStyle.None;
	private bool forceInputLock = false;
	private bool successionInputLock = false;
	private bool sendingCursorForceDisp = false;
	private bool centeringLabel = false;
	private bool frameEnable = true;
	private bool isShake = false;
	private Vector3 shakeBasePos;
	private int shakeFrame = 0;

	private const int DEFAULT_OPEN_SELECTOR_SE = (int)SystemSeCall.SystemSeId.SY_OPEN_SELECT;
	private int openSelectorSe = DEFAULT_OPEN_SELECTOR_SE;

	public Style WindowStyle
	{
		get { return windowStyle; }
		set
		{
			// Opening a selector plays its SE once.
			if (value != windowStyle && (value == Style.MessageWithSelect2 || value == Style.MessageWithSelect3))
			{
				// The SE plays only on a change into a selector style, so setting the same
				// selector style again is silent, and Reset assigns the field directly and plays
				// nothing.
				GUISound.PlaySystemSe((SystemSeCall.SystemSeId)openSelectorSe);
			}
			windowStyle = value;
			ApplyStyle();
		}
	}

	public bool IsInput
	{
		// A recorded click counts only while neither lock is set; the click itself is kept, so it
		// shows again once both locks are cleared.
		get { return isInput && !forceInputLock && !successionInputLock; }
	}

	public InputStyle InputType
	{
		get { return inputType; }
	}

	public UILabel targetMessageArea
	{
		get { return GetText((int)ListIndex.Text_Message); }
	}

	#region static
	// Immediate shows the whole page at once; Talk draws it from the first character.
	public static int GetDrawCountInitialValue(MessageControlDefs.DrawType type)
	{
		return (type == MessageControlDefs.DrawType.Immediate) ? int.MaxValue : 0;
	}

	public static Vector3 GetPosRatioFromPosition(Position position)
	{
		if (position == Position.Unknown)
		{
			// Unknown falls back to the Upper ratio, since -1 cannot index the table.
			return POSITION_RATIO[(int)Position.Upper];
		}
		return POSITION_RATIO[(int)position];
	}

	// 画面中央を原点とする座標
	public static Vector3 GetPosFromPosition(Position position)
	{
		Vector3 ratio = GetPosRatioFromPosition(position);
		// Ratios become offsets from the screen centre with y upward: LittleLower (0.5, 0.8) gives
		// (0, (0.5 - 0.8) * 960) = (0, -288), and OutOfScreen's y of 2.0 gives -1440, past the
		// bottom edge at -480.
		return new Vector3((ratio.x - 0.5f) * SCREEN_W, (0.5f - ratio.y) * SCREEN_H, 0f);
	}
	#endregion

	private UILabel GetText(int index)
	{
		// Indices past the prefab's list give null, and the callers here skip their work on null.
		if (windowPrefabTag == null || index >= windowPrefabTag.textList.Length)
		{
			return null;
		}
		return windowPrefabTag.textList[index];
	}

	private GameObject GetObject(int index)
	{
		if (windowPrefabTag == null || index >= windowPrefabTag.otherGameObjectList.Length)
		{
			return null;
		}
		return windowPrefabTag.otherGameObjectList[index];
	}

	private void SetObjectActive(int index, bool active)
	{
		GameObject obj = GetObject(index);
		if (obj != null)
		{
			obj.SetActive(active);
		}
	}

	protected override void UpdateInner()
	{
		if (!IsCreateWindow)
		{
			return;
		}
		// One character per frame, so a 10-character page is fully shown ten updates after
		// DrawCount is set to 0.
		if (DrawCount < currentText.Length)
		{
			DrawCount++;
		}
		UILabel label = targetMessageArea;
		if (label != null)
		{
			label.text = currentText.Substring(0, Mathf.Min(DrawCount, currentText.Length));
		}
		SetObjectActive((int)ListIndex.Object_SendingCursor, IsSendingCursorDisp());
		if (isShake)
		{
			// A short sideways shake around where it started.
			shakeFrame++;
			// Bit 1 of the frame count flips every two frames, so the window sits at +4 for frames
			// 4n and 4n+1 and at -4 for 4n+2 and 4n+3, repeating until ResetShakeWindow.
			float ofs = ((shakeFrame & 2) == 0) ? 4f : -4f;
			windowInstance.transform.localPosition = shakeBasePos + new Vector3(ofs, 0f, 0f);
		}
	}

	#region buffer
	public void SetMessageToBuffer(string msg)
	{
		messageBuffer.Enqueue(msg);
	}

	public int GetBufferMessageNum()
	{
		return messageBuffer.Count;
	}

	/// <summary>
	/// Shows the next buffered page; false when none is left.
	/// </summary>
	public bool GetBufferToMessage()
	{
		if (messageBuffer.Count == 0)
		{
			return false;
		}
		// DrawCount is left as it is, so the new page starts revealed up to the current count
		// unless DrawCount is set first.
		SetMessageString(messageBuffer.Dequeue());
		return true;
	}

	public void SetMessageString(string msg)
	{
		// Null becomes an empty string, which counts as fully drawn.
		currentText = msg ?? string.Empty;
		UILabel label = targetMessageArea;
		if (label != null)
		{
			label.text = currentText.Substring(0, Mathf.Min(DrawCount, currentText.Length));
		}
	}

	public void ClearMessageString()
	{
		messageBuffer.Clear();
		currentText = string.Empty;
		// Back to 0 so the next page reveals from its first character.
		DrawCount = 0;
		UILabel label = targetMessageArea;
		if (label != null)
		{
			label.text = string.Empty;
		}
	}

	public string GetLabelText()
	{
		return currentText;
	}

	public bool IsDrawAllText()
	{
		return DrawCount >= currentText.Length;
	}
	#endregion

	#region input
	public void ResetClick()
	{
		isInput = false;
		inputType = InputStyle.None;
	}

	public void SetForceInputLock(bool sw)
	{
		forceInputLock = sw;
	}

	public void SetSuccessionInputLockFlag(bool sw)
	{
		successionInputLock = sw;
	}

	private void SetInput(InputStyle type)
	{
		// With the collider disabled only window clicks are dropped; the buttons still register.
		if (!EnableCollider && type == InputStyle.Window)
		{
			return;
		}
		// A later press before ResetClick overwrites inputType, so only the last one is kept.
		isInput = true;
		inputType = type;
	}

	// ボタンの呼び出し先
	public void PressWindow()
	{
		SetInput(InputStyle.Window);
	}

	public void PressButtonLeft()
	{
		SetInput(InputStyle.ButtonLeft);
	}

	public void PressButtonCenter()
	{
		SetInput(InputStyle.ButtonCenter);
	}

	public void PressButtonRight()
	{
		SetInput(InputStyle.ButtonRight);
	}

	public void DebugInput()
	{
		PressWindow();
	}

	public void DebugInputButton1()
	{
		PressButtonLeft();
	}

	public int GetButtonNum()
	{
		switch (windowStyle)
		{
		case Style.MessageWithSelect2:
			return 2;
		case Style.MessageWithSelect3:
			return 3;
		}
		return 0;
	}

	public bool IsWithSelectorStyle()
	{
		return GetButtonNum() > 0;
	}

	/// <summary>
	/// Index 0 is the left button; with two buttons index 1 is the right one.
	/// </summary>
	public void SetButtonString(Style style, int index, string str)
	{
		// Text indices run left 2, centre 3, right 4; index 1 of a two-button style maps to 4, the
		// right label, not the centre one.
		int textIndex = (int)ListIndex.Text_ButtonLeft + index;
		if (style == Style.MessageWithSelect2 && index == 1)
		{
			textIndex = (int)ListIndex.Text_ButtonRight;
		}
		UILabel label = GetText(textIndex);
		if (label != null)
		{
			label.text = str;
		}
	}

	private void ApplyStyle()
	{
		SetObjectActive((int)ListIndex.Object_Buttons2, windowStyle == Style.MessageWithSelect2);
		SetObjectActive((int)ListIndex.Object_Buttons3, windowStyle == Style.MessageWithSelect3);
	}

	public void SetColliderZ(float z)
	{
		GameObject obj = GetObject((int)ListIndex.Object_Collider);
		if (obj != null)
		{
			Vector3 pos = obj.transform.localPosition;
			pos.z = z;
			obj.transform.localPosition = pos;
		}
	}
	#endregion

	#region cursor and se
	public bool IsSendingCursorDisp()
	{
		if (sendingCursorForceDisp)
		{
			return true;
		}
		// The page-send cursor shows only once the page is fully drawn, never with selector
		// buttons, and then only if more pages are queued or the style asks for a click.
		return IsDrawAllText() && !IsWithSelectorStyle() && (messageBuffer.Count > 0 || windowStyle == Style.MessageClick);
	}

	public void SetSendingCursorForceDisp(bool sw)
	{
		sendingCursorForceDisp = sw;
	}

	public void PlaySendPageSe()
	{
		GUISound.PlaySystemSe(SystemSeCall.SystemSeId.SY_PS2_OK);
	}

	public void SetOpenSelectorSe(int seId)
	{
		openSelectorSe = seId;
	}

	public void SetDefaultOpenSelectorSe()
	{
		openSelectorSe = DEFAULT_OPEN_SELECTOR_SE;
	}
	#endregion

	#region look
	public void SetNameTabText(string name)
	{
		// A null or empty name hides the tab and blanks its label.
		bool disp = !string.IsNullOrEmpty(name);
		SetObjectActive((int)ListIndex.Object_NameTab, disp);
		UILabel label = GetText((int)ListIndex.Text_NameTab);
		if (label != null)
		{
			label.text = disp ? name : string.Empty;
		}
	}

	public void EnableCenteringLabel(bool sw)
	{
		centeringLabel = sw;
	}

	public bool IsEnableCenteringLabel()
	{
		return centeringLabel;
	}

	public void EnableMessageWindowFrame(bool sw)
	{
		frameEnable = sw;
		SetObjectActive((int)ListIndex.Object_Frame, sw);
	}

	public bool IsEnableMessageWindowFrame()
	{
		return frameEnable;
	}

	public void ShakeWindow()
	{
		// A shake already running is not restarted, so shakeBasePos keeps the unshaken position.
		if (!isShake && windowInstance != null)
		{
			isShake = true;
			shakeFrame = 0;
			shakeBasePos = windowInstance.transform.localPosition;
		}
	}

	public void ResetShakeWindow()
	{
		if (isShake && windowInstance != null)
		{
			// Restores the position saved when the shake started, undoing whatever offset the last
			// frame left.
			windowInstance.transform.localPosition = shakeBasePos;
		}
		isShake = false;
	}
	#endregion

	#region position
	public void SetMessageWindowPosition(Vector3 pos)
	{
		transform.localPosition = pos;
	}

	public Vector3 GetMessageWindowPosition()
	{
		return transform.position;
	}

	public void SetMessageWindowInstancePosition(Vector3 pos)
	{
		if (windowInstance != null)
		{
			windowInstance.transform.localPosition = pos;
		}
	}

	public void SetMessageWindowScale(Vector3 scale)
	{
		if (windowInstance != null)
		{
			windowInstance.transform.localScale = scale;
		}
	}

	public void SetOutScreenPos()
	{
		SetMessageWindowPosition(GetPosFromPosition(Position.OutOfScreen));
	}
	#endregion

	public void Reset()
	{
		ClearMessageString();
		ResetClick();
		ResetShakeWindow();
		forceInputLock = false;
		successionInputLock = false;
		sendingCursorForceDisp = false;
		// Set through the field rather than WindowStyle, so resetting plays no selector SE;
		// ApplyStyle then hides both button sets.
		windowStyle = Style.None;
		ApplyStyle();
		SetNameTabText(null);
	}
}
