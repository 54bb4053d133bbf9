using System.Collections.Generic;

/// <summary>
/// The enabled radio buttons by group number; at most one of each group is on.
/// </summary>
public static class RadioButtonGroup
{
	private static Dictionary<int, List<UIRadioButton>> groups = new Dictionary<int, List<UIRadioButton>>();

	public static void Add(UIRadioButton button)
	{
		List<UIRadioButton> list;
		if (!groups.TryGetValue(button.radioGroup, out list))
		{
			list = new List<UIRadioButton>();
			groups.Add(button.radioGroup, list);
		}
		if (!list.Contains(button))
		{
			list.Add(button);
		}
	}

	public static void Remove(UIRadioButton button)
	{
		List<UIRadioButton> list;
		if (groups.TryGetValue(button.radioGroup, out list))
		{
			list.Remove(button);
		}
	}

	// Turns the other buttons of the group off.
	public static void Select(UIRadioButton button)
	{
		List<UIRadioButton> list;
		if (!groups.TryGetValue(button.radioGroup, out list))
		{
			return;
		}
		foreach (UIRadioButton other in list.ToArray())
		{
			if (other != button && other.Value)
			{
				other.Value = false;
			}
		}
	}

	public static IRadioButton GetSelected(int group)
	{
		List<UIRadioButton> list;
		if (groups.TryGetValue(group, out list))
		{
			foreach (UIRadioButton button in list)
			{
				if (button.Value)
				{
					return button;
				}
			}
		}
		return null;
	}
}
