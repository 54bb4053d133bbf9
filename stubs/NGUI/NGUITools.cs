// Small working replacement for the NGUI library: NGUITools, helpers that act on the object tree (add a child or a sprite, destroy, set the layer).
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab under parent, at the parent's origin with scale 1, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return AddChild(parent, prefab, false);
	}

	/// <summary>A copy of prefab under parent, on the parent's layer; keepLocalTransform keeps the prefab's local position,
	/// rotation and scale instead of putting the copy at the parent's origin with scale 1.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab, bool keepLocalTransform)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			Vector3 pos = prefab.transform.localPosition;
			Quaternion rot = prefab.transform.localRotation;
			Vector3 scale = prefab.transform.localScale;
			t.parent = parent.transform;
			if (keepLocalTransform)
			{
				t.localPosition = pos;
				t.localRotation = rot;
				t.localScale = scale;
			}
			else
			{
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;
			}
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>A new child of go holding a sprite of atlas, drawn above every widget already under go.</summary>
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = 0;
		if (go != null)
		{
			UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
			for (int i = 0; i < widgets.Length; i++)
			{
				if (widgets[i].depth >= depth) depth = widgets[i].depth + 1;
			}
		}
		GameObject child = new GameObject("Sprite");
		if (go != null)
		{
			child.transform.parent = go.transform;
			child.layer = go.layer;
		}
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		sprite.depth = depth;
		return sprite;
	}

	/// <summary>Destroys obj; a game object is first taken out of its parent so it is gone from the tree at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>Puts go and everything under it on layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		if (go == null) return;
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}
}
