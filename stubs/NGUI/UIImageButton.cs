// Small working replacement for the NGUI library: UIImageButton, a button that shows its normal or pressed sprite.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string pressedSprite;

	private void OnPress(bool pressed)
	{
		StartOnPress(pressed);
	}

	/// <summary>Shows the pressed sprite (pressed) or the normal one, as a press would.</summary>
	public void StartOnPress(bool pressed)
	{
		if (!enabled || target == null) return;
		target.spriteName = pressed ? pressedSprite : normalSprite;
	}

	public void SetNormalSprite()
	{
		if (target != null) target.spriteName = normalSprite;
	}
}
