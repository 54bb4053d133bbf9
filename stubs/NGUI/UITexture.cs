// Small working replacement for the NGUI library: UITexture draws a whole texture (through a material) or a part of it (uvRect).
using UnityEngine;

public class UITexture : UIWidget
{
	public Material material;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	/// <summary>Scales the object to the pixel size of the shown part of the material's texture.</summary>
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		Texture tex = (material != null) ? material.mainTexture : null;
		if (tex == null) return;
		Vector3 scale = transform.localScale;
		scale.x = Mathf.Round(tex.width * uvRect.width);
		scale.y = Mathf.Round(tex.height * uvRect.height);
		scale.z = 1f;
		transform.localScale = scale;
	}
}
