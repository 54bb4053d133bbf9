/*
 * Mirrors UI positions, scales, tweens and rects horizontally.
 */
using UnityEngine;

public static class TouchGUICommon
{
	public const string LAYER_NAME_GUI = "GUI";
	public const string LAYER_NAME_GUI3D = "GUI 3D";
	public const string LAYER_NAME_GUIBG = "GUI BG";

	public static void TransformMirror(Transform t)
	{
		Vector3 v = t.localPosition;
		v.x = -v.x;
		t.localPosition = v;
	}

	public static void ScaleMirror(Transform t)
	{
		Vector3 v = t.localScale;
		v.x = -v.x;
		t.localScale = v;
	}

	public static void TouchGUIMirror(ref Rect r)
	{
		float centerX = Screen.width * 0.5f;
		// The rect's right edge is reflected about the screen centre. For example, with width 800,
		// x=100 and w=50 the new x is 650.
		r.x = (centerX - (r.x-centerX)) - r.width;
	}

	public static void TweenPositionMirror(TweenPosition t)
	{
		// Only X is negated in both endpoints, so the tween runs reflected about the local origin.
		t.from.x = -t.from.x;
		t.to.x = -t.to.x;
	}

	public static void RotationMirror(Transform t)
	{
		Quaternion q = t.rotation;
		q.y = (q.y != 0.0f) ? 0.0f : 180.0f;
		t.rotation = q;
	}
}
