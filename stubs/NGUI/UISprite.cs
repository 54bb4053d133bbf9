// Small working replacement for the NGUI library: UISprite draws one sprite of an atlas, found by name.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>The atlas entry named spriteName (null when there is none); with no name, the atlas's first, as NGUI takes it.</summary>
	public UIAtlas.Sprite sprite
	{
		get { return (atlas == null) ? null : string.IsNullOrEmpty(spriteName) && atlas.spriteList.Count > 0 ? atlas.spriteList[0] : atlas.GetSprite(spriteName); }
	}

	/// <summary>Scales the object to the sprite's size in the atlas.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UIAtlas.Sprite sp = sprite;
		if (sp == null) return;
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Round(sp.outer.width);
		scale.y = Mathf.Round(sp.outer.height);
		scale.z = 1f;
		transform.localScale = scale;
	}
}
