using UnityEngine;

/// <summary>
/// The texture atlas combined renderers share (CombineTarget).
/// </summary>
public class AtlasTexture : ScriptableObject
{
	public Texture	texture;
	public Rect[]	uvRects;
}
