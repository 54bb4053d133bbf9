using UnityEngine;

/// <summary>
/// The field's 8-direction virtual pad with its centre button: the stick direction, whether it is
/// held, auto-run, and which uses (ActiveBit) have made the centre button the base of touches. In
/// talk-cancel block the centre button can be switched off.
/// </summary>
public class VirtualPadDir8 : MonoBehaviour
{
	[System.Flags]
	public enum ActiveBit
	{
		None = 0,
		MessageClick = 1,
		AnyTouch = 2,
	}

	public VirtualPadCenterButton centerButton;

	public Vector2 direction;
	public bool isOperating;
	public bool isAutorun;
	public bool isPressCenter;
	public bool isTalkCancelBlock;
	public bool isSpeedUp;
	/// <summary>Screen pixels from the centre at which the stick is fully over.</summary>
	public float radius = 100f;

	protected ActiveBit m_ActiveBaseCenter = ActiveBit.None;
	protected bool m_CenterEnable = true;
	protected bool m_AnywhereInput;
	protected VirtualPadCenterButton.AnimeState m_CenterAnime = VirtualPadCenterButton.AnimeState.None;
	protected Vector2 m_Center;

	public bool isAnyMove
	{
		get { return direction.x != 0f || direction.y != 0f; }
	}

	/// <summary>
	/// Turns one use of the centre button as touch base on or off; the base stays while any use
	/// holds it.
	/// </summary>
	public void SetActiveBaseCenter(bool active, ActiveBit bit)
	{
		if (active)
		{
			m_ActiveBaseCenter |= bit;
		}
		else
		{
			m_ActiveBaseCenter &= ~bit;
		}
	}

	public bool IsEnableSetBaseCenter()
	{
		return m_CenterEnable;
	}

	/// <summary>
	/// Switches the centre button; with selector set the button only comes back for a selector.
	/// </summary>
	public void SetCenterEnableAtTalkCancelBlock(bool enable, bool selector)
	{
		m_CenterEnable = enable;
		if (centerButton != null)
		{
			if (selector)
			{
				centerButton.VisibleAtSelector(enable);
			}
			else
			{
				centerButton.Visible(enable);
			}
		}
	}

	public void SetTalkCancelBlock(bool block)
	{
		isTalkCancelBlock = block;
	}

	public void SetAnywhareInputMode(bool on)
	{
		m_AnywhereInput = on;
	}

	public void SetCenterButtonAnime(VirtualPadCenterButton.AnimeState state)
	{
		m_CenterAnime = state;
		if (centerButton != null)
		{
			centerButton.SetCenterButtonAnime(state);
		}
	}

	public void ResetAutoButton()
	{
		isAutorun = false;
	}

	public void ResetSpeedUpButton()
	{
		isSpeedUp = false;
	}

	/// <summary>
	/// Forgets the stick and the button presses.
	/// </summary>
	public void PadEventInit()
	{
		direction = Vector2.zero;
		isOperating = false;
		isPressCenter = false;
	}

	/// <summary>
	/// A press on the pad takes it: the centre on the screen is where its UI root's camera shows it,
	/// and the touch's offset from there (over the radius, at most 1) is the direction until release.
	/// A press within a quarter of the radius from the centre is the centre button's (the game pad's
	/// A: talk, check) while it is on, until it is released or dragged out of it onto the stick.
	/// </summary>
	private void OnPress(bool pressed)
	{
		if (!pressed)
		{
			direction = Vector2.zero;
			isOperating = false;
			isPressCenter = false;
			return;
		}
		m_Center = UICamera.lastTouchPosition;
		UICamera ui = transform.root.GetComponentInChildren<UICamera>();	// the event camera of the pad's UI root
		if (ui != null)
		{
			m_Center = ui.GetComponent<Camera>().WorldToScreenPoint(transform.position);
		}
		isPressCenter = m_CenterEnable && (UICamera.lastTouchPosition - m_Center).magnitude < radius / 4f;
		isOperating = !isPressCenter;
		SetDirection(UICamera.lastTouchPosition);
	}

	private void OnDrag(Vector2 delta)
	{
		isOperating |= isPressCenter && (UICamera.lastTouchPosition - m_Center).magnitude >= radius / 4f;
		isPressCenter &= !isOperating;
		if (isOperating)
		{
			SetDirection(UICamera.lastTouchPosition);
		}
	}

	private void SetDirection(Vector2 touch)
	{
		direction = (touch - m_Center) / radius;
		if (direction.sqrMagnitude > 1f)
		{
			direction.Normalize();
		}
	}
}
