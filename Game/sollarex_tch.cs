/*
 * Tests whether a collision volume touches triangles, segments or lists of polygons, all in a
 * local frame where the volume's boundary lies at a value of 1. IntersectTriangle finds where a
 * segment crosses a triangle: a plane test comes first, then three edge-side tests against the
 * triangle normal. CheckTouchEllipsoidTriangle first rejects a triangle by its axis bounds, then
 * tests the three vertices, and last tests the point that NearPointTriangle returns. The
 * CheckTouchEllipsoidPolygons overloads run that test over CCPoly arrays and skip polygons whose
 * pass bits overlap the caller's id. Some overloads also clip each polygon by a plane, and some
 * move vertices into local space with a matrix and its inverse. The overloads given only a matrix
 * compute the inverse themselves and report a miss when its value is too small.
 */
using UnityEngine;

public static class sollarex_tch
{
	private const float ZEROf = 1e-05f;

	static sollarex_tch()
	{
	}

	public static bool __mada____IntersectTriangle(sceVu0FVECTOR _int, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	/// <summary>
	/// Tests a segment against a triangle using a normal the caller supplies. tn and tq are what
	/// InnerProduct gives for each end of the segment, measured from _t0 along _nrm.
	/// IS_PROJECT_ZERO_E must accept that pair; otherwise the segment is taken not to reach the
	/// plane and the method returns false. The crossing point is then interpolated between _l1 and
	/// _l0 by the factor PROJECT_ZERO derives from the same pair.
	/// </summary>
	public static bool __IntersectTriangle(ref sceVu0FVECTOR _int, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _nrm)
	{
		float tn = sollarex_vct.InnerProduct(_l0, _t0, _nrm);
		float tq = sollarex_vct.InnerProduct(_l1, _t0, _nrm);
		// Both values come from the same plane through _t0, so this check depends only on where
		// the two ends sit relative to it. The pair must pass here before PROJECT_ZERO uses it
		// below.
		if (!sollarex_mth.IS_PROJECT_ZERO_E(tn, tq))
		{
			return false;
		}
		// ints is a local vector, so the caller's _int is not written until every test below has
		// passed.
		sollarex_vct.InterVector1(out var ints, _l1, _l0, sollarex_mth.PROJECT_ZERO(tn, tq));
		// Each DetTriangle call measures the crossing point against one directed edge (t0 to t1,
		// t1 to t2, t2 to t0) relative to _nrm. A negative value on any edge rejects the point.
		// Zero is not rejected, so a point exactly on an edge or a vertex counts as a hit. All
		// three edges follow the order _t0, _t1, _t2, so that order and the direction of _nrm
		// together decide which side counts as inside.
		if (sollarex_vct.DetTriangle(ints, _t0, _t1, _nrm) < 0f)
		{
			return false;
		}
		if (sollarex_vct.DetTriangle(ints, _t1, _t2, _nrm) < 0f)
		{
			return false;
		}
		if (sollarex_vct.DetTriangle(ints, _t2, _t0, _nrm) < 0f)
		{
			return false;
		}
		// _int is written only on this path; every false return leaves the caller's vector as it
		// was.
		sollarex_vct.CopyVector(out _int, ints);
		return true;
	}

	/// <summary>
	/// Builds the normal from the three vertices in the given order and defers to the overload
	/// below. Swapping two vertices therefore changes the normal that the edge tests use.
	/// </summary>
	public static bool IntersectTriangle(ref sceVu0FVECTOR _int, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		sollarex_vct.TriangleNormal(out var nrm, _t0, _t1, _t2);
		return IntersectTriangle(ref _int, _l0, _l1, _t0, _t1, _t2, nrm);
	}

	public static bool IntersectTriangle(ref sceVu0FVECTOR _int, sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _nrm)
	{
		// A normal whose DistVector2 is below 1e-5 is treated as unusable: the call returns false
		// and _int stays unchanged. This guard runs before __IntersectTriangle, which has no such
		// check of its own.
		if (sollarex_vct.DistVector2(_nrm) < 1E-05f)
		{
			return false;
		}
		return __IntersectTriangle(ref _int, _l0, _l1, _t0, _t1, _t2, _nrm);
	}

	public static bool __mada____CheckTouchTrianglePoint(sceVu0FVECTOR _p, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada____CheckTouchTrianglePoint(sceVu0FVECTOR _p, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouchTrianglePoint(sceVu0FVECTOR _p, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouchTrianglePoint(sceVu0FVECTOR _p, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _nrm)
	{
		return false;
	}

	public static bool __mada____CheckTouchTriangleLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada____CheckTouchTriangleLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _nrm)
	{
		return false;
	}

	public static bool CheckTouchTriangleLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		// Yes/no form of IntersectTriangle: int2 only receives the crossing point, which is then
		// discarded.
		sceVu0FVECTOR int2 = new sceVu0FVECTOR();
		return IntersectTriangle(ref int2, _l0, _l1, _t0, _t1, _t2);
	}

	public static bool CheckTouchTriangleLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _nrm)
	{
		// Same as above, but with the caller's normal, which still goes through the 1e-5 length
		// guard in IntersectTriangle.
		sceVu0FVECTOR int2 = new sceVu0FVECTOR();
		return IntersectTriangle(ref int2, _l0, _l1, _t0, _t1, _t2, _nrm);
	}

	public static bool __mada____CheckTouchTriangleTriangle(sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada____CheckTouchTriangleTriangle(sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _tn)
	{
		return false;
	}

	public static bool __mada____CheckTouchTriangleTriangle(sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _sn, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _tn)
	{
		return false;
	}

	public static bool __mada__CheckTouchTriangleTriangle(sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouchTriangleTriangle(sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _tn)
	{
		return false;
	}

	public static bool __mada__CheckTouchTriangleTriangle(sceVu0FVECTOR _s0, sceVu0FVECTOR _s1, sceVu0FVECTOR _s2, sceVu0FVECTOR _sn, sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, sceVu0FVECTOR _tn)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePoint(sceVu0FVECTOR _p)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchNoneLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouchNoneLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchNoneLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchNoneTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouchNoneTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchNoneTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool CheckTouchEllipsoidPoint(sceVu0FVECTOR _p)
	{
		// Compares DistPointPoint2 of _p with 1, and a value of exactly 1 counts as touching. The
		// matrix overloads pass points already moved into the local frame by LocalVector1, so the
		// limit of 1 is in those local units.
		return sollarex_cal.DistPointPoint2(_p) <= 1f;
	}

	public static bool __mada__CheckTouchEllipsoidPoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchEllipsoidPoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada____CheckTouchEllipsoidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouchEllipsoidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouchEllipsoidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchEllipsoidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	/// <summary>
	/// Decides whether a triangle given in the local frame touches the region that
	/// CheckTouchEllipsoidPoint tests. The cheap tests come first: a bounding-box rejection, then
	/// each vertex. NearPointTriangle is called only when all three vertices are outside.
	/// </summary>
	public static bool CheckTouchEllipsoidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		// _max and _min hold the largest and smallest coordinate on each axis over the three
		// vertices.
		sollarex_vct.MaxMinVector(out var _max, out var _min, _t0, _t1, _t2);
		// If every vertex lies below -1 on some axis, the triangle cannot reach the region.
		// Example: x values -3, -2 and -1.5 give _max[0] = -1.5 < -1, so the method returns false.
		if (_max[0] < -1f || _max[1] < -1f || _max[2] < -1f)
		{
			return false;
		}
		// The mirror case: every vertex above 1 on some axis. Example: x values 1.5, 2 and 3 give
		// _min[0] = 1.5 > 1. A triangle that straddles the box still goes on to the point tests
		// below.
		if (_min[0] > 1f || _min[1] > 1f || _min[2] > 1f)
		{
			return false;
		}
		// Any vertex inside ends the test with true before the costlier nearest-point step.
		if (CheckTouchEllipsoidPoint(_t0))
		{
			return true;
		}
		if (CheckTouchEllipsoidPoint(_t1))
		{
			return true;
		}
		if (CheckTouchEllipsoidPoint(_t2))
		{
			return true;
		}
		// All three vertices are outside, yet an edge or the face may still pass through the
		// region. The answer then rests on the point o that NearPointTriangle returns for the
		// triangle.
		sollarex_cal.NearPointTriangle(out var o, _t0, _t1, _t2);
		return CheckTouchEllipsoidPoint(o);
	}

	public static bool __mada__CheckTouchEllipsoidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchEllipsoidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchConePoint(sceVu0FVECTOR _p)
	{
		return false;
	}

	public static bool __mada__CheckTouchConePoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchConePoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada____CheckTouchConeLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouchConeLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouchConeLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchConeLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchConeTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouchConeTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchConeTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPoint(sceVu0FVECTOR _p)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada____CheckTouchCylinderLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPoint(sceVu0FVECTOR _p)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada____CheckTouch3angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPoint(sceVu0FVECTOR _p)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada____CheckTouch3angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPoint(sceVu0FVECTOR _p)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada____CheckTouch4angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPoint(sceVu0FVECTOR _p)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPoint(sceVu0FVECTOR _p, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPoint(sceVu0FVECTOR _p, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada____CheckTouch4angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismLine(sceVu0FVECTOR _l0, sceVu0FVECTOR _l1, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismTriangle(sceVu0FVECTOR _t0, sceVu0FVECTOR _t1, sceVu0FVECTOR _t2, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static int __mada__CheckTouchNonePolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return 0;
	}

	public static int __mada__CheckTouchNonePolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return 0;
	}

	public static int __mada__CheckTouchNonePolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return 0;
	}

	/// <summary>
	/// Collects the indices of touching polygons, using the vertices as stored with no matrix, so
	/// they must already be in the local frame. Indices go into _list from slot 0 in ascending
	/// order, and the count is returned. _list needs room for every polygon that could match, up to
	/// _poly_num, and slots past the count keep their old contents. Example: of polygons 0 to 3, if
	/// polygon 1 is skipped by its pass bits and 2 and 3 touch, _list gets 2 then 3 and the result
	/// is 2.
	/// </summary>
	public static int CheckTouchEllipsoidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id)
	{
		// Null arrays or _poly_num <= 0 return 0 without writing to _list.
		if (_list == null || _poly_list == null || _poly_num <= 0)
		{
			return 0;
		}
		int int_res = 0;
		int int_cnt = 0;
		for (int int_i = 0; int_i < _poly_num; int_i++)
		{
			CCPoly col_polygon = _poly_list[int_i];
			// A polygon is skipped when its pass bits share any bit with _id. The && keeps the
			// triangle test from running for skipped polygons.
			if ((col_polygon.attr.pass & _id) == 0 && CheckTouchEllipsoidTriangle((sceVu0FVECTOR)col_polygon.vert[0], (sceVu0FVECTOR)col_polygon.vert[1], (sceVu0FVECTOR)col_polygon.vert[2]))
			{
				// int_cnt and int_res rise together, so the returned count is also the number of
				// filled slots.
				_list[int_cnt] = int_i;
				int_cnt++;
				int_res++;
			}
		}
		return int_res;
	}

	/// <summary>
	/// Matrix form that computes the inverse itself, then runs the overload below.
	/// </summary>
	public static int CheckTouchEllipsoidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, ref Matrix4x4 _mc)
	{
		Debug.Log("CheckTouchEllipsoidPolygons1");
		if (_list == null || _poly_list == null || _poly_num <= 0)
		{
			return 0;
		}
		Matrix4x4 mi;
		float litm = sollarex_vct.InversMatrix(out mi, ref _mc);
		// The value InversMatrix returns is checked. A magnitude under 1e-5 means the matrix is
		// treated as not invertible, so 0 is returned and no slot of _list is written.
		if (Mathf.Abs(litm) < 1E-05f)
		{
			return 0;
		}
		return CheckTouchEllipsoidPolygons(_list, _poly_list, _poly_num, _id, ref _mc, ref mi);
	}

	/// <summary>
	/// Same collection as the plain overload, but each vertex is mapped with LocalVector1 using _mc
	/// and _mi before the test. _mi must therefore be the inverse of _mc. Pass filtering happens
	/// before any transform, so skipped polygons cost no matrix work.
	/// </summary>
	public static int CheckTouchEllipsoidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, ref Matrix4x4 _mc, ref Matrix4x4 _mi)
	{
		Debug.Log("CheckTouchEllipsoidPolygons2");
		int int_res = 0;
		if (_list == null || _poly_list == null || _poly_num <= 0)
		{
			return 0;
		}
		int int_cnt = 0;
		for (int int_i = 0; int_i < _poly_num; int_i++)
		{
			CCPoly col_polygon = _poly_list[int_i];
			if ((col_polygon.attr.pass & _id) != 0)
			{
				continue;
			}
			// All three vertices are transformed for every polygon that passes the filter, with no
			// bounding check on the untransformed vertices first.
			sollarex_vct.LocalVector1(out var lp0, ref _mc, ref _mi, (sceVu0FVECTOR)col_polygon.vert[0]);
			sollarex_vct.LocalVector1(out var lp, ref _mc, ref _mi, (sceVu0FVECTOR)col_polygon.vert[1]);
			sollarex_vct.LocalVector1(out var lp2, ref _mc, ref _mi, (sceVu0FVECTOR)col_polygon.vert[2]);
			if (CheckTouchEllipsoidTriangle(lp0, lp, lp2))
			{
				_list[int_cnt] = int_i;
				int_cnt++;
				int_res++;
			}
		}
		return int_res;
	}

	public static int __mada__CheckTouchConePolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return 0;
	}

	public static int __mada__CheckTouchConePolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return 0;
	}

	public static int __mada__CheckTouchConePolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return 0;
	}

	public static int __mada__CheckTouchCylinderPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return 0;
	}

	public static int __mada__CheckTouchCylinderPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return 0;
	}

	public static int __mada__CheckTouchCylinderPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return 0;
	}

	public static int __mada__CheckTouch3angPyramidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return 0;
	}

	public static int __mada__CheckTouch3angPyramidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return 0;
	}

	public static int __mada__CheckTouch3angPyramidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return 0;
	}

	public static int __mada__CheckTouch3angPrismPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return 0;
	}

	public static int __mada__CheckTouch3angPrismPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return 0;
	}

	public static int __mada__CheckTouch3angPrismPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return 0;
	}

	public static int __mada__CheckTouch4angPyramidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return 0;
	}

	public static int __mada__CheckTouch4angPyramidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return 0;
	}

	public static int __mada__CheckTouch4angPyramidPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return 0;
	}

	public static int __mada__CheckTouch4angPrismPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return 0;
	}

	public static int __mada__CheckTouch4angPrismPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return 0;
	}

	public static int __mada__CheckTouch4angPrismPolygons(int[] _list, CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return 0;
	}

	public static bool __mada__CheckTouchNonePolygons(CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	/// <summary>
	/// Yes/no form that scans in order and stops at the first polygon that passes the filter and
	/// touches. The order of _poly_list therefore affects only how much work is done. It returns
	/// false for null or empty input, and when every polygon is filtered out or misses.
	/// </summary>
	public static bool CheckTouchEllipsoidPolygons(CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id)
	{
		if (_poly_list == null || _poly_num <= 0)
		{
			return false;
		}
		int int_i = 0;
		// The loop exits by break only on a hit, which leads to true. Running past _poly_num
		// returns false from inside the loop.
		while (true)
		{
			if (int_i < _poly_num)
			{
				CCPoly col_polygon = _poly_list[int_i];
				if ((col_polygon.attr.pass & _id) != 0)
				{
					int_i++;
					continue;
				}
				if (CheckTouchEllipsoidTriangle((sceVu0FVECTOR)col_polygon.vert[0], (sceVu0FVECTOR)col_polygon.vert[1], (sceVu0FVECTOR)col_polygon.vert[2]))
				{
					break;
				}
				int_i++;
				continue;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Computes the inverse of _mc and forwards to the next overload. Matrix4x4 is a struct passed
	/// by value here, so the ref given to InversMatrix refers to this method's copy and leaves the
	/// caller's matrix untouched.
	/// </summary>
	public static bool CheckTouchEllipsoidPolygons(CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, Matrix4x4 _mc)
	{
		if (_poly_list == null || _poly_num <= 0)
		{
			return false;
		}
		float litm = sollarex_vct.InversMatrix(out var mi, ref _mc);
		// A magnitude under 1e-5 from InversMatrix is reported as no touch, before any polygon is
		// examined.
		if (Mathf.Abs(litm) < 1E-05f)
		{
			return false;
		}
		return CheckTouchEllipsoidPolygons(_poly_list, _poly_num, _id, _mc, mi);
	}

	/// <summary>
	/// Transforms the vertices of each filtered polygon with _mc and _mi and returns true at the
	/// first one that touches; _mi must be the inverse of _mc.
	/// </summary>
	public static bool CheckTouchEllipsoidPolygons(CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		if (_poly_list == null || _poly_num <= 0)
		{
			return false;
		}
		int int_i = 0;
		while (true)
		{
			if (int_i < _poly_num)
			{
				CCPoly col_polygon = _poly_list[int_i];
				if ((col_polygon.attr.pass & _id) != 0)
				{
					int_i++;
					continue;
				}
				sollarex_vct.LocalVector1(out var lp0, ref _mc, ref _mi, (sceVu0FVECTOR)col_polygon.vert[0]);
				sollarex_vct.LocalVector1(out var lp, ref _mc, ref _mi, (sceVu0FVECTOR)col_polygon.vert[1]);
				sollarex_vct.LocalVector1(out var lp2, ref _mc, ref _mi, (sceVu0FVECTOR)col_polygon.vert[2]);
				// A miss moves on to the next polygon; a hit falls through to break and the method
				// returns true.
				if (!CheckTouchEllipsoidTriangle(lp0, lp, lp2))
				{
					int_i++;
					continue;
				}
				break;
			}
			return false;
		}
		return true;
	}

	public static bool __mada__CheckTouchConePolygons(CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return false;
	}

	public static bool __mada__CheckTouchConePolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchConePolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPolygons(CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchNonePolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	/// <summary>
	/// Clips each filtered polygon by the plane through _cut_pos with normal _cut_nrm, then tests
	/// the piece that remains. It returns true at the first touching piece. It returns false
	/// otherwise, including when every polygon is filtered out or clipped away.
	/// </summary>
	public static bool CheckTouchEllipsoidPolygons(CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		if (_poly_list == null || _poly_num <= 0)
		{
			return false;
		}
		// Six slots hold the clipped vertices. The array is allocated once per call and
		// overwritten by CutTriangle for each polygon, so only the first vert_num entries are
		// meaningful.
		sceVu0FVECTOR[] rgnt_cutter = new sceVu0FVECTOR[6];
		for (int int_i = 0; int_i < _poly_num; int_i++)
		{
			CCPoly col_polygon = _poly_list[int_i];
			if ((col_polygon.attr.pass & _id) != 0)
			{
				continue;
			}
			int vert_num = sollarex_cut.CutTriangle(rgnt_cutter, (sceVu0FVECTOR)col_polygon.vert[0], (sceVu0FVECTOR)col_polygon.vert[1], (sceVu0FVECTOR)col_polygon.vert[2], _cut_pos, _cut_nrm);
			// Fewer than 3 vertices leave no triangle to test, so the polygon is skipped.
			if (vert_num < 3)
			{
				continue;
			}
			// The cut shape is split into a fan of triangles around vertex 0. For example, vert_num = 4
			// gives (0,1,2) and (0,2,3), and vert_num = 5 adds (0,3,4). This assumes the shape stays
			// convex, which holds when a triangle is cut by one plane.
			for (int int_c = 2; int_c < vert_num; int_c++)
			{
				// Vertices go in as clipped, with no matrix, so they must already be in the local
				// frame. The first touching fan triangle ends the whole call.
				if (CheckTouchEllipsoidTriangle(rgnt_cutter[0], rgnt_cutter[int_c - 1], rgnt_cutter[int_c]))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Inverts _mc and forwards to the clipping overload below. A magnitude under 1e-5 from
	/// InversMatrix returns false before any polygon is clipped.
	/// </summary>
	public static bool CheckTouchEllipsoidPolygons(CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		if (_poly_list == null || _poly_num <= 0)
		{
			return false;
		}
		float litm = sollarex_vct.InversMatrix(out var mi, ref _mc);
		if (Mathf.Abs(litm) < 1E-05f)
		{
			return false;
		}
		return CheckTouchEllipsoidPolygons(_poly_list, _poly_num, _id, _cut_pos, _cut_nrm, _mc, mi);
	}

	/// <summary>
	/// Clipping works on the stored vertices before any transform, so _cut_pos and _cut_nrm are in
	/// the polygons' own space, not the local frame. Only the clipped vertices are then mapped with
	/// _mc and _mi.
	/// </summary>
	public static bool CheckTouchEllipsoidPolygons(CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		if (_poly_list == null || _poly_num <= 0)
		{
			return false;
		}
		sceVu0FVECTOR[] rgnt_cutter = new sceVu0FVECTOR[6];
		for (int int_i = 0; int_i < _poly_num; int_i++)
		{
			CCPoly col_polygon = _poly_list[int_i];
			if ((col_polygon.attr.pass & _id) != 0)
			{
				continue;
			}
			int vert_num = sollarex_cut.CutTriangle(rgnt_cutter, (sceVu0FVECTOR)col_polygon.vert[0], (sceVu0FVECTOR)col_polygon.vert[1], (sceVu0FVECTOR)col_polygon.vert[2], _cut_pos, _cut_nrm);
			if (vert_num < 3)
			{
				continue;
			}
			// The fan's first vertex, rgnt_cutter[0], is shared by every fan triangle, so it is
			// transformed once per polygon. The other two are transformed for each triangle, which
			// repeats the shared edge vertex at every step.
			sollarex_vct.LocalVector1(out var lp0, ref _mc, ref _mi, rgnt_cutter[0]);
			for (int int_c = 2; int_c < vert_num; int_c++)
			{
				sollarex_vct.LocalVector1(out var lp, ref _mc, ref _mi, rgnt_cutter[int_c - 1]);
				sollarex_vct.LocalVector1(out var lp2, ref _mc, ref _mi, rgnt_cutter[int_c]);
				// The transformed fan triangle is tested, and the first hit ends the whole call
				// with true.
				if (CheckTouchEllipsoidTriangle(lp0, lp, lp2))
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool __mada__CheckTouchConePolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouchConePolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchConePolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouchCylinderPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch3angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPyramidPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc)
	{
		return false;
	}

	public static bool __mada__CheckTouch4angPrismPolygons(CCPoly[] _poly_list, int _poly_num, int _id, sceVu0FVECTOR _cut_pos, sceVu0FVECTOR _cut_nrm, Matrix4x4 _mc, Matrix4x4 _mi)
	{
		return false;
	}

	/// <summary>
	/// Forwards unchanged to the ellipsoid overload that takes only _mc. It inherits that method's
	/// inverse check and pass filtering, and a ball gets no separate handling.
	/// </summary>
	public static bool CheckTouchBallPolygons(CCPoly[] _poly_list, int _poly_num, COLATR_CHARA_PASS _id, Matrix4x4 _mc)
	{
		return CheckTouchEllipsoidPolygons(_poly_list, _poly_num, _id, _mc);
	}
}
