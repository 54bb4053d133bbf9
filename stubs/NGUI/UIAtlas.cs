// Small working replacement for the NGUI library: UIAtlas, a texture holding many sprites, each found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	/// <summary>One sprite: its name and where it lies in the atlas texture, in pixels.</summary>
	[System.Serializable]
	public class Sprite
	{
		public string name = string.Empty;
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();
	public Texture texture;

	/// <summary>The sprite of that name, or null.</summary>
	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < spriteList.Count; i++)
		{
			Sprite s = spriteList[i];
			if (s != null && s.name == name) return s;
		}
		return null;
	}
}
