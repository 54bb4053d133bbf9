using UnityEngine;

/// <summary>
/// The bag tab beside the character tabs: it can be shown, hidden, lit, dimmed and made
/// untouchable. Its button is the first of the window's invoke list.
/// </summary>
public class FieldPartyBagWindow : GUIDelayWindow
{
	private enum ListIndex
	{
		// tweenList
		MoveTween = 0,
		ShowTween = 0,
		LightTween = 1,
		// setInvokeList
		BagButton = 0,
	}

	private ColorChanger colorChanger = new ColorChanger();

	private GameObject BagButton
	{
		get
		{
			if (windowPrefabTag == null || windowPrefabTag.setInvokeList.Length <= (int)ListIndex.BagButton)
			{
				return null;
			}
			return windowPrefabTag.setInvokeList[(int)ListIndex.BagButton].gameObject;
		}
	}

	// 触れるかどうか
	public void InputEnabled(bool enable)
	{
		if (BagButton != null)
		{
			GUIUtility.SetEnableCollider(BagButton, enable);
		}
	}

	// 通常の色 / 暗い色
	public void Enabled(bool enable)
	{
		if (windowInstance == null)
		{
			return;
		}
		UIWidget[] widgets = windowInstance.GetComponentsInChildren<UIWidget>();
		if (enable)
		{
			colorChanger.Revert(widgets);
		}
		else
		{
			colorChanger.ChangeBrightness(widgets, ColorChangerSettings.DEFAULT_DARKNESS_RATE, false);
		}
	}

	// 袋ボタンを光らせる
	public void LightBagBtn(bool sw)
	{
		if (windowPrefabTag != null && windowPrefabTag.tweenList.Length > (int)ListIndex.LightTween)
		{
			windowPrefabTag.tweenList[(int)ListIndex.LightTween].Play(sw);
		}
	}

	public void ShowBag(bool show)
	{
		if (windowPrefabTag != null && windowPrefabTag.tweenList.Length > (int)ListIndex.ShowTween)
		{
			windowPrefabTag.tweenList[(int)ListIndex.ShowTween].Play(show);
		}
	}
}
