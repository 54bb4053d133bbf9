using UnityEngine;

/// <summary>
/// Converts touch positions and rectangles between the screen (real pixels, Unity's axis: origin
/// bottom left, y up) and the GUI layout (base size ConstDef.BaseScreenWidth x BaseScreenHeight,
/// origin top left, y down).
/// </summary>
public static class TouchInputEventBase
{
	static float ScaleX()
	{
		return ConstDef.GetScreenWidth() / ConstDef.BaseScreenWidth;
	}

	static float ScaleY()
	{
		return ConstDef.GetScreenHeight() / ConstDef.BaseScreenHeight;
	}

	public static void ConvertRealToBasePos(ref Vector2 dst, Vector2 src)
	{
		dst = new Vector2(src.x / ScaleX(), src.y / ScaleY());
	}

	public static void ConvertBaseToRealRect(ref Rect dst, Rect src)
	{
		float sx = ScaleX();
		float sy = ScaleY();
		dst = new Rect(src.x * sx, src.y * sy, src.width * sx, src.height * sy);
	}

	/// <summary>Flips the y axis within the base height.</summary>
	public static void ConvertAxisUnityToGUI(ref Vector2 dst, Vector2 src)
	{
		dst = new Vector2(src.x, ConstDef.BaseScreenHeight - src.y);
	}

	public static void ConvertAxisUnityToGUI(ref Rect dst, Rect src)
	{
		dst = new Rect(src.x, ConstDef.BaseScreenHeight - src.y - src.height, src.width, src.height);
	}

	public static void ConvertAxisGUIToUnity(ref Rect dst, Rect src)
	{
		dst = new Rect(src.x, ConstDef.BaseScreenHeight - src.y - src.height, src.width, src.height);
	}

	/// <summary>
	/// Moves a base-layout rect for a screen taller than the base aspect (16:9): the layout is
	/// centred, so every rect moves down by half the extra height (up again with to_base).
	/// </summary>
	public static void AdjustPos(ref Rect rect, bool to_base)
	{
		float base_height_on_screen = ConstDef.GetScreenHeight() * ConstDef.BaseScreenWidth / ConstDef.GetScreenWidth();
		float offset = (base_height_on_screen - ConstDef.BaseScreenHeight) * 0.5f;
		rect.y += to_base ? -offset : offset;
	}
}
