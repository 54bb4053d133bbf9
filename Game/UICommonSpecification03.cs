using UnityEngine;

/// <summary>
/// Colours a list panel's labels by an HP rate (white, warning, danger, dead), for the list of a
/// member whose HP is low.
/// </summary>
public class UICommonSpecification03
{
	private UIAreaItemPanelRadioButton target;

	public void SetTarget(UIAreaItemPanelRadioButton panel)
	{
		target = panel;
	}

	public void SetFontColorByRate(float rate)
	{
		if (target == null)
		{
			return;
		}
		Color color = NGUIGlobalSetting.GetFontColorByHpRate(rate);
		foreach (UIRadioButton item in target.listItems)
		{
			if (item == null)
			{
				continue;
			}
			foreach (UILabel label in item.GetComponentsInChildren<UILabel>())
			{
				label.color = color;
			}
		}
	}
}
