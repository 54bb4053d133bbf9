using UnityEngine;

/// <summary>
/// A directional light: its direction and colour (0-128 scale, alpha included).
/// </summary>
public struct DirLight
{
	public Vector3 dir;
	public Color color;

	public DirLight(Vector3 dir, Color color)
	{
		this.dir = dir;
		this.color = color;
	}

	public void Init()
	{
		dir = Vector3.zero;
		color = new Color(0f, 0f, 0f, 0f);
	}

	/// <summary>
	/// Scales r, g and b; alpha is kept.
	/// </summary>
	public void ColorScale(float scale)
	{
		color.r *= scale;
		color.g *= scale;
		color.b *= scale;
	}

	/// <summary>
	/// Sets this light between a (rate 0) and b (rate 1).
	/// </summary>
	public void Lerp(ref DirLight a, ref DirLight b, float rate)
	{
		dir = a.dir + (b.dir - a.dir) * rate;
		color = a.color + (b.color - a.color) * rate;
	}

	/// <summary>
	/// Marks the light as not set yet (see isNaN).
	/// </summary>
	public void NaN()
	{
		dir.x = float.NaN;
	}

	public bool isNaN
	{
		get { return float.IsNaN(dir.x); }
	}
}
