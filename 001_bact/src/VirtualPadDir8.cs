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

	protected ActiveBit m_ActiveBaseCenter = ActiveBit.None;
	protected bool m_CenterEnable = true;
	protected bool m_AnywhereInput;
	protected VirtualPadCenterButton.AnimeState m_CenterAnime = VirtualPadCenterButton.AnimeState.None;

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
}
