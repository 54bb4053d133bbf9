/*
 * Wraps a Unity Transform so callers get and set positions in DQ8 units, converting through
 * Conversion on each access. The true/false operators let if (t) test both the wrapper and its
 * Transform, and NullErrorLog reports which one is gone.
 */
using UnityEngine;

public class DQ8Transform
{
	public Transform transform;
	
	public DQ8Transform(Transform t)
	{
		transform = t;
	}

	public Vector3 position
	{
		get { return Conversion.ToDQ8Pos(transform.position); }
		set { transform.position = Conversion.DQ8ToUnityPos(value); }
	}

	public Vector3 localPosition
	{
		get { return Conversion.ToDQ8Pos(transform.localPosition); }
		set { transform.localPosition = Conversion.DQ8ToUnityPos(value); }
	}

	public static Vector3 SafelyGetPosition(DQ8Transform t)
	{
		return NullErrorLog(t) ? t.position : Vector3.zero;
	}

	public static bool NullErrorLog(DQ8Transform t)
	{
		if (t)
		{
			return true;
		}
		if (t == null)
		{
			Debug.LogError("DQ8Transform is null.");
			return false;
		}
		// A destroyed Transform converts to false while its reference stays non-null, which
		// separates "missing" from "null".
		if (!(bool)t.transform)
		{
			if (ReferenceEquals(t.transform, null))
			{
				Debug.LogError("DQ8Transform.transform is null.");
			}
			else
			{
				Debug.LogError("DQ8Transform.transform is missing.");
			}
		}
		return false;
	}

	public static bool operator true(DQ8Transform t)
	{
		return t != null && t.transform;
	}

	public static bool operator false(DQ8Transform t)
	{
		return t == null || !t.transform;
	}
}
