using UnityEngine;

/// <summary>
/// 色変換に関する関数を保持しています。
/// </summary>
public static class ColorConvert
{
	/// <summary>
	/// RGB to HSV に変換。
	/// </summary>
	/// <param name="h">H.</param>
	/// <param name="s">S.</param>
	/// <param name="v">V.</param>
	/// <param name="r">The red component.</param>
	/// <param name="g">The green component.</param>
	/// <param name="b">The blue component.</param>
	public static void RgbToHsv(out float h, out float s, out float v, float r, float g, float b)
	{
		float max = GetMaxColorValue(r, g, b);
		float min = GetMinColorValue(r, g, b);
		
		// v
		v = max;
		
		// s
		if (max != 0.0F)
			s = (max - min) / max;
		else
			s = 0.0F;
		
		// h
		float rr, gr, br;
		// Grey input, where max equals min, gives hue 0 rather than a division by zero.
		if (max - min != 0.0F)
		{
			rr = (max - r) / (max - min);
			gr = (max - g) / (max - min);
			br = (max - b) / (max - min);
		}
		else
		{
			rr = 0.0F;
			gr = 0.0F;
			br = 0.0F;
		}
		
		// Red wins ties, then green, so e.g. pure yellow (1,1,0) takes the red branch and gets hue
		// 60.
		if (max == r)
			h = 60.0F * (br - gr);
		else if (max == g)
			h = 60.0F * (2.0F + rr - br);
		else
			h = 60.0F * (4.0F + gr - rr);
		
		// Wraps negative hues, e.g. magenta-red gives -60 which becomes 300.
		if (h < 0.0F)
			h = h + 360.0F;
	}

	/// <summary>
	/// RGB to HSV に変換。
	/// </summary>
	/// <param name="h">H.</param>
	/// <param name="s">S.</param>
	/// <param name="v">V.</param>
	/// <param name="rgb">RGB.</param>
	public static void RgbToHsv(out float h, out float s, out float v, Color rgb)
	{
		RgbToHsv(out h, out s, out v, rgb.r, rgb.g, rgb.b);
	}
	
	/// <summary>
	/// HSV to RGB に変換。
	/// </summary>
	/// <param name="r">The red component.</param>
	/// <param name="g">The green component.</param>
	/// <param name="b">The blue component.</param>
	/// <param name="h">H.</param>
	/// <param name="s">S.</param>
	/// <param name="v">V.</param>
	public static void HsvToRgb(out float r, out float g, out float b, float h, float s, float v)
	{
		// Sector index 0 to 5; h of exactly 360 or above, or negative, falls to the default branch
		// and yields black.
		int i = (int)Mathf.Floor(h / 60.0F);
		float f = h / 60.0F - i;
		// In even sectors the falling channel uses 1 - f, so n always lies between m and v.
		if ((i & 1) == 0)
			f = 1.0F - f;
		
		float m = v * (1.0F - s);
		float n = v * (1.0F - s * f);
		
		switch (i)
		{
		case 0:
			r = v;
			g = n;
			b = m;
			break;
		case 1:
			r = n;
			g = v;
			b = m;
			break;
		case 2:
			r = m;
			g = v;
			b = n;
			break;
		case 3:
			r = m;
			g = n;
			b = v;
			break;
		case 4:
			r = n;
			g = m;
			b = v;
			break;
		case 5:
			r = v;
			g = m;
			b = n;
			break;
		default:
			r = 0.0F;
			g = 0.0F;
			b = 0.0F;
			break;
		}
	}
	
	/// <summary>
	/// 三色の最大値を返す。
	/// </summary>
	/// <returns>The max color value.</returns>
	/// <param name="r">The red component.</param>
	/// <param name="g">The green component.</param>
	/// <param name="b">The blue component.</param>
	private static float GetMaxColorValue(float r, float g, float b)
	{
		if (r > g)
		{
			if (r > b)
				return r;
			return b;
		}
		
		if (g > b)
			return g;
		return b;
	}
	
	/// <summary>
	/// 三色の最小値を返す。
	/// </summary>
	/// <returns>The minimum color value.</returns>
	/// <param name="r">The red component.</param>
	/// <param name="g">The green component.</param>
	/// <param name="b">The blue component.</param>
	private static float GetMinColorValue(float r, float g, float b)
	{
		if (r < g)
		{
			if (r < b)
				return r;
			return b;
		}
		
		if (g < b)
			return g;
		return b;
	}
}
