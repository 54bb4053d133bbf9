// Small working replacement for the NGUI library: TweenColor changes the colour of the widget on its object from "from" to "to".
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private UIWidget mWidget;

	/// <summary>The colour of the widget the tween drives.</summary>
	public Color color
	{
		get
		{
			UIWidget w = Widget();
			return (w != null) ? w.color : Color.white;
		}
		set
		{
			UIWidget w = Widget();
			if (w != null) w.color = value;
		}
	}

	private UIWidget Widget()
	{
		if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
		return mWidget;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}
}
