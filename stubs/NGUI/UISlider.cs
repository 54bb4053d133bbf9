// Small working replacement for the NGUI library: UISlider, a bar filled to a value between 0 and 1 (the foreground is scaled to that part of its full size).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public Transform foreground;
	/// <summary>Size of the foreground when full.</summary>
	public Vector2 fullSize = Vector2.zero;

	private float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			if (foreground != null && fullSize.x > 0f)
			{
				Vector3 scale = foreground.localScale;
				scale.x = fullSize.x * mValue;
				foreground.localScale = scale;
			}
		}
	}
}
