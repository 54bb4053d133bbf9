using UnityEngine;

/// <summary>
/// Plane geometry for the hanging bridge: triangles and squares on the ground (x, z), feet and
/// lengths of perpendiculars.
/// </summary>
public static class dq_wind_forUnity
{
	/// <summary>Scales the first num points of src about their centre by scale into dst.</summary>
	public static void tkTriangleScale(Vector3[] dst, Vector3[] src, int num, float scale)
	{
		Vector3 c = Vector3.zero;
		for (int i = 0; i < num; i++) {
			c += src[i];
		}
		c /= num;
		for (int i = 0; i < num; i++) {
			dst[i] = c + (src[i] - c) * scale;
		}
	}

	/// <summary>True when p lies inside triangle tri seen from above (x, z; edges count).</summary>
	public static bool tkInTriangleY(Vector3 p, Vector3[] tri)
	{
		float d0 = Side(tri[0], tri[1], p);
		float d1 = Side(tri[1], tri[2], p);
		float d2 = Side(tri[2], tri[0], p);
		bool neg = d0 < 0f || d1 < 0f || d2 < 0f;
		bool pos = d0 > 0f || d1 > 0f || d2 > 0f;
		return !(neg && pos);
	}

	private static float Side(Vector3 a, Vector3 b, Vector3 p)
	{
		return (b.x - a.x) * (p.z - a.z) - (b.z - a.z) * (p.x - a.x);
	}

	/// <summary>Distance from p to the line through a and b.</summary>
	public static float tkPerpendicularLength(Vector3 a, Vector3 b, Vector3 p)
	{
		Vector3 foot;
		tkPerpendicularFoot(out foot, a, b, p);
		return (p - foot).magnitude;
	}

	/// <summary>The point of the line through a and b nearest to p.</summary>
	public static void tkPerpendicularFoot(out Vector3 foot, Vector3 a, Vector3 b, Vector3 p)
	{
		Vector3 ab = b - a;
		float len2 = Vector3.Dot(ab, ab);
		if (len2 <= 0f) {
			foot = a;
			return;
		}
		foot = a + ab * (Vector3.Dot(p - a, ab) / len2);
	}

	/// <summary>
	/// The ground square of width width along segment seg[0]..seg[1]: corners in order around it,
	/// so triangles (0,1,2) and (2,3,0) cover it.
	/// </summary>
	public static void tkCreateSquareFromSegment(Vector3[] sqr, Vector3[] seg, float width)
	{
		Vector3 d = seg[1] - seg[0];
		d.y = 0f;
		Vector3 n = (d.sqrMagnitude > 0f) ? new Vector3(-d.z, 0f, d.x).normalized * (width * 0.5f) : Vector3.zero;
		sqr[0] = seg[0] - n;
		sqr[1] = seg[1] - n;
		sqr[2] = seg[1] + n;
		sqr[3] = seg[0] + n;
	}
}
