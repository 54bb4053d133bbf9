// Small working replacement for the NGUI library: UISlicedSprite, a sprite drawn as nine slices (stretched to any size).
using UnityEngine;

public class UISlicedSprite : UISprite
{
	/// <summary>A sliced sprite keeps the size it is given; only its position is snapped.</summary>
	public override void MakePixelPerfect()
	{
		Vector3 scale = transform.localScale;
		base.MakePixelPerfect();
		scale.x = Mathf.Round(scale.x);
		scale.y = Mathf.Round(scale.y);
		transform.localScale = scale;
	}
}
