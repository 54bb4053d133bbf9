using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Darkens widgets by a brightness rate and remembers their colours so Revert can restore them.
/// With changeAlpha the alpha is scaled as well.
/// </summary>
public class ColorChanger
{
	private Dictionary<UIWidget, Color> originalColors = new Dictionary<UIWidget, Color>();

	public Color CalChangeBrightnessColor(Color color, float rate, bool changeAlpha)
	{
		return new Color(color.r * rate, color.g * rate, color.b * rate, changeAlpha ? color.a * rate : color.a);
	}

	public void ChangeBrightness(UIWidget widget, float rate, bool changeAlpha)
	{
		if (widget == null)
		{
			return;
		}
		Color original;
		if (!originalColors.TryGetValue(widget, out original))
		{
			original = widget.color;
			originalColors.Add(widget, original);
		}
		widget.color = CalChangeBrightnessColor(original, rate, changeAlpha);
	}

	public void ChangeBrightness(UIWidget[] widgets, float rate, bool changeAlpha = false)
	{
		foreach (UIWidget widget in widgets)
		{
			ChangeBrightness(widget, rate, changeAlpha);
		}
	}

	// 画面内の全ウィジェット
	public void ChangeBrightnessAutoSearch(float rate, bool changeAlpha)
	{
		ChangeBrightnessAutoSearchExclude(new UIWidget[0], rate, changeAlpha);
	}

	/// <summary>
	/// Every widget on screen except those in exclude.
	/// </summary>
	public void ChangeBrightnessAutoSearchExclude(UIWidget[] exclude, float rate, bool changeAlpha = false)
	{
		HashSet<UIWidget> excluded = new HashSet<UIWidget>(exclude);
		foreach (Object obj in Object.FindObjectsOfType(typeof(UIWidget)))
		{
			UIWidget widget = obj as UIWidget;
			if (widget != null && !excluded.Contains(widget))
			{
				ChangeBrightness(widget, rate, changeAlpha);
			}
		}
	}

	public void Revert(UIWidget widget)
	{
		Color original;
		if (widget != null && originalColors.TryGetValue(widget, out original))
		{
			widget.color = original;
			originalColors.Remove(widget);
		}
	}

	public void Revert(UIWidget[] widgets)
	{
		foreach (UIWidget widget in widgets)
		{
			Revert(widget);
		}
	}

	// 変えたもの全て戻す
	public void Revert()
	{
		foreach (KeyValuePair<UIWidget, Color> pair in originalColors)
		{
			if (pair.Key != null)
			{
				pair.Key.color = pair.Value;
			}
		}
		originalColors.Clear();
	}
}
