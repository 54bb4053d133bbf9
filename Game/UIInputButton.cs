using UnityEngine;

/// <summary>
/// Passes the touch events of its collider (press, click, drag) to the delegates set on it.
/// </summary>
public class UIInputButton : MonoBehaviour
{
	public delegate void OnPressDelegate(bool isPressed);
	public delegate void OnClickDelegate();
	public delegate void OnDragDelegate(Vector2 delta);

	public OnPressDelegate PressMethod;
	public OnClickDelegate ClickMethod;
	public OnDragDelegate DragMethod;

	// NGUI から呼ばれる
	private void OnPress(bool isPressed)
	{
		if (PressMethod != null)
		{
			PressMethod(isPressed);
		}
	}

	private void OnClick()
	{
		if (ClickMethod != null)
		{
			ClickMethod();
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if (DragMethod != null)
		{
			DragMethod(delta);
		}
	}
}
