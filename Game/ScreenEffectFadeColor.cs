using UnityEngine;

/// <summary>
/// The full-screen fade overlay's state, set each frame by CFadeInOut: whether the overlay is
/// shown, its colour (0..1 per channel; alpha 1 covers the screen) and whether the loading icon
/// is shown with it.
/// </summary>
public static class ScreenEffectFadeColor
{
	public static Color Color;
	public static bool Visible;
	public static bool LoadingIconFlag;
}
