using System;

/// <summary>
/// 文字・部品の並べ方（等間隔配置と揃え位置の計算）
/// </summary>
public static class Typography
{
	public enum Alignment
	{
		Left = 0,
		Center,
		Right
	}

	/// <summary>
	/// num 個の部品（幅 width、間隔 between）を start から並べた各左端を coord に入れ、全体の幅を返す。
	/// </summary>
	public static float CalcPlacementCoordinate(ref float[] coord, int num, float width, float between, float start)
	{
		if (num <= 0)
		{
			return 0.0f;
		}
		for (int i = 0; i < num && i < coord.Length; i++)
		{
			coord[i] = start + i * (width + between);
		}
		return num * width + (num - 1) * between;
	}

	/// <summary>
	/// 幅 width の並びを origin に align で揃えたときの左端・中央・右端を pos[0..2] に入れる。
	/// </summary>
	public static void CalcTypographicAlignment(ref float[] pos, float width, Alignment align, float origin)
	{
		float left;
		switch (align)
		{
		case Alignment.Center:
			left = origin - width * 0.5f;
			break;
		case Alignment.Right:
			left = origin - width;
			break;
		default:
			left = origin;
			break;
		}
		pos[0] = left;
		if (pos.Length > 1) pos[1] = left + width * 0.5f;
		if (pos.Length > 2) pos[2] = left + width;
	}
}
