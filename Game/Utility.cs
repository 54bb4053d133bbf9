using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Engine helpers shared by the game: transform searches and lists, components, ray casts that
/// return every polygon hit, random numbers, full-width digits, the usable screen area.
/// </summary>
public static class Utility
{
	/// <summary>Material render queues of a node and its children.</summary>
	public static class ForRenderQueue
	{
		/// <summary>Offsets added to a shader's own queue for groups drawn later.</summary>
		public enum RenderQueueOffset
		{
			None = 0,
			Effect,
		}

		/// <summary>One material of one renderer.</summary>
		public class Param
		{
			public Renderer	renderer;
			public Material	material;
		}

		public static int RenderQueueOffsetOf(RenderQueueOffset offset)
		{
			switch (offset) {
			case RenderQueueOffset.Effect:
				return 100;
			}
			return 0;
		}

		/// <summary>Calls func for every material of every renderer under root (root included).</summary>
		public static void EnumerateRenderQueue(Transform root, Action<Param> func)
		{
			foreach (Transform t in EnumerateTransform(root)) {
				Renderer r = t.GetComponent<Renderer>();
				if (r == null) {
					continue;
				}
				foreach (Material m in r.materials) {
					Param p = new Param();
					p.renderer = r;
					p.material = m;
					func(p);
				}
			}
		}

		public static void EnumerateRenderQueue(GameObject root, Action<Param> func)
		{
			EnumerateRenderQueue(root.transform, func);
		}
	}

	private static System.Random random = new System.Random();
	private static bool lowMemoryDevice;

	/// <summary>The part of the screen the game picture uses (between the black belts), in pixels.</summary>
	public static Rect UseScreenRect = new Rect(0f, 0f, ConstDef.BaseScreenHeight, ConstDef.BaseScreenWidth);

	//------------------------------------------------------------------
	// Transform

	/// <summary>root and every node under it, parents before their children.</summary>
	public static IEnumerable<Transform> EnumerateTransform(Transform root)
	{
		if (root == null) {
			yield break;
		}
		yield return root;
		for (int i = 0; i < root.childCount; i++) {
			foreach (Transform t in EnumerateTransform(root.GetChild(i))) {
				yield return t;
			}
		}
	}

	/// <summary>root and all nodes under it in a list, parents first; returns the count.</summary>
	public static int CreateTransformList(Transform root, out List<Transform> list)
	{
		list = new List<Transform>(EnumerateTransform(root));
		return list.Count;
	}

	/// <summary>The first node named name under root (root included), or null.</summary>
	public static Transform FindTransform(Transform root, string name)
	{
		foreach (Transform t in EnumerateTransform(root)) {
			if (t.name == name) {
				return t;
			}
		}
		return null;
	}

	public static Transform FindTransformStartsWith(Transform root, string prefix)
	{
		foreach (Transform t in EnumerateTransform(root)) {
			if (t.name != null && t.name.StartsWith(prefix, StringComparison.Ordinal)) {
				return t;
			}
		}
		return null;
	}

	/// <summary>Hangs child under parent keeping its local position, rotation and scale.</summary>
	public static void SetParentKeepLocal(this Transform child, Transform parent)
	{
		Vector3 pos = child.localPosition;
		Quaternion rot = child.localRotation;
		Vector3 scale = child.localScale;
		child.parent = parent;
		child.localPosition = pos;
		child.localRotation = rot;
		child.localScale = scale;
	}

	public static T GetComponentAddIfNotHave<T>(GameObject obj) where T : Component
	{
		T c = obj.GetComponent<T>();
		if (c == null) {
			c = obj.AddComponent<T>();
		}
		return c;
	}

	/// <summary>The bounds of the mesh on t; false when it has none.</summary>
	public static bool TryGetMeshBounds(out Bounds bounds, Transform t)
	{
		bounds = new Bounds();
		MeshFilter mf = (t != null) ? t.GetComponent<MeshFilter>() : null;
		if (mf == null || mf.sharedMesh == null) {
			return false;
		}
		bounds = mf.sharedMesh.bounds;
		return true;
	}

	//------------------------------------------------------------------
	// 当たり

	/// <summary>
	/// Every collider hit along the ray, nearest first when sort is set.
	/// </summary>
	public static RaycastHit[] RaycastAllPoly(Vector3 start, Vector3 direction, float length, int layerMask, bool sort = true)
	{
		RaycastHit[] hits = Physics.RaycastAll(start, direction, length, layerMask);
		if (sort && hits.Length > 1) {
			Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		}
		return hits;
	}

	//------------------------------------------------------------------
	// 乱数

	public static void SetRandomSeed(int seed)
	{
		random = new System.Random(seed);
	}

	/// <summary>An integer from min up to (not including) max; min when the range is empty.</summary>
	public static int GetRandom(int min, int max)
	{
		return (max <= min) ? min : random.Next(min, max);
	}

	//------------------------------------------------------------------
	// 文字

	/// <summary>The number in full-width digits (and minus sign): 120 gives "１２０".</summary>
	public static string ToZenkaku(int num)
	{
		string s = num.ToString();
		char[] c = s.ToCharArray();
		for (int i = 0; i < c.Length; i++) {
			if ('0' <= c[i] && c[i] <= '9') {
				c[i] = (char)('０' + (c[i] - '0'));
			} else if (c[i] == '-') {
				c[i] = '－';
			}
		}
		return new string(c);
	}

	//------------------------------------------------------------------
	// 画面

	/// <summary>Works out UseScreenRect from the screen size and the black belts.</summary>
	public static void CalcUseScreenRect()
	{
		float belt = (App.cameraManager != null) ? App.cameraManager.GetBlackBeltWidth() : 0f;
		UseScreenRect = new Rect(belt, 0f, Screen.width - belt * 2f, Screen.height);
	}

	/// <summary>
	/// Screen position of a world point through the active camera, in pixels of the game's base
	/// resolution (the picture may be drawn smaller on low-resolution devices).
	/// </summary>
	public static Vector3 WorldToScreenPointForDownResolution(Vector3 world)
	{
		Camera cam = (App.cameraManager != null) ? App.cameraManager.GetActiveUnityCamera() : Camera.main;
		if (cam == null) {
			return Vector3.zero;
		}
		Vector3 p = cam.WorldToScreenPoint(world);
		float scale = (Screen.height > 0) ? ConstDef.BaseScreenWidth / Screen.height : 1f;
		p.x *= scale;
		p.y *= scale;
		return p;
	}

	public static void SetLowMemoryDevice(bool flag)
	{
		lowMemoryDevice = flag;
	}

	/// <summary>Devices that must drop captured textures when the app is paused.</summary>
	public static bool IsLowMemoryDevice()
	{
		return lowMemoryDevice;
	}
}
