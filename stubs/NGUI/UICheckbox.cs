// Small working replacement for the NGUI library: UICheckbox, a toggle whose check mark shows when checked; clicking flips it.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	/// <summary>The check mark: visible (alpha 1) when checked, hidden (alpha 0) when not.</summary>
	public UISprite checkSprite;
	public bool startsChecked = false;

	private bool mChecked;
	private bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	private void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			Set(startsChecked);
		}
	}

	private void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	/// <summary>Sets the state at once (the check mark does not fade).</summary>
	public void CheckImmediate(bool state)
	{
		Set(state);
	}

	private void Set(bool state)
	{
		mStarted = true;
		mChecked = state;
		if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
	}
}
