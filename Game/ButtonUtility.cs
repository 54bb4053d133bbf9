using UnityEngine;

/// <summary>
/// One button object: switching it off darkens it and turns its collider off; on restores both.
/// </summary>
public class ButtonUtility
{
	private GameObject target;

	public ButtonUtility(GameObject obj)
	{
		target = obj;
	}

	public GameObject Target
	{
		get { return target; }
	}

	/// <summary>Without a colour changer (null) only its collider is switched.</summary>
	public void SetEnable(bool enable, ColorChanger colorChanger)
	{
		UIWidget[] widgets = target.GetComponentsInChildren<UIWidget>();
		if (colorChanger == null)
		{
		}
		else if (enable)
		{
			colorChanger.Revert(widgets);
		}
		else
		{
			colorChanger.ChangeBrightness(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
		}
		GUIUtility.SetEnableCollider(target, enable);
	}
}
