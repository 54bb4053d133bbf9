/*
 * Top field menu window that can disable and grey out the sixth button, which sits at index 5 in
 * both the invoke list and the text list.
 */
using UnityEngine;

public class FieldTopMenuWindow : GUIDelayWindow
{
	private enum ListIndex
	{
		BtnLabel01,
		BtnLabel02,
		BtnLabel03,
		BtnLabel04,
		BtnLabel05,
		BtnLabel06,
		BtnLabel07,
		BtnLabel08,
		ExLabel,
		TitleLabel,
		MoveTween = 0,
		Btn08RenkinTween,
		BtnInvoke01 = 0,
		BtnInvoke02,
		BtnInvoke03,
		BtnInvoke04,
		BtnInvoke05,
		BtnInvoke06,
		BtnInvoke07,
		BtnInvoke08
	}

	public void EnableSuspendSaveButton(bool sw)
	{
		// The collider and the label colour change together: turning off the collider stops taps,
		// and the gray colour shows the button is off.
		BoxCollider boxCollider = windowPrefabTag.setInvokeList[5].collider as BoxCollider;
		UILabel component = windowPrefabTag.textList[5].GetComponent<UILabel>();
		if (sw)
		{
			boxCollider.enabled = true;
			component.color = Color.white;
		}
		else
		{
			boxCollider.enabled = false;
			component.color = Color.gray;
		}
	}

	public UIWidget[] GetSuspendSaveButtonWidget()
	{
		UILabel uILabel = windowPrefabTag.textList[5];
		return uILabel.GetComponentsInChildren<UIWidget>();
	}
}
