/*
 * Tests a triangle against a pipe (cylinder) or a sphere, each passed as a Vector4 with the center
 * in xyz and the radius in w. IntersectionPipePoly3 maps an arbitrary pipe into a frame where it
 * runs along Y. It then calls IntersectionPipeYPoly3, which gathers contact points in XZ and lifts
 * them onto the triangle's plane.
 */
using UnityEngine;

public static class calc {
	static calc() {
	}

	public static int IntersectionPipeYPoly3(Vector4 pipe, Vector3[] p, Vector3 n, Vector3[] cp)
	{
		float radius = pipe.w;
		float radiusSq = radius * radius;
		Vector3 side = new Vector3(0f, n.y, 0f);
		side = Vector3.Cross(n, side);
		// side is horizontal, so this cross lies in the plane along its steepest slope. The center
		// plus and minus the radius along it gives two rim points.
		Vector3 offset = Vector3.Cross(n, side);
		mg_calc.mgVu0Normalize(out offset, offset);
		mg_calc.mgVu0ScaleVector(out offset, offset, pipe.w);
		int count = 0;
		Vector3[] edgePts = new Vector3[2];
		mg_calc.mgVu0AddVector(out edgePts[0], pipe, offset);
		mg_calc.mgVu0SubVector(out edgePts[1], pipe, offset);
		if (mg_calc.mgCheckPointPoly3_XZ(edgePts[0], p[0], p[1], p[2]) != 0)
		{
			cp[count++] = edgePts[0];
		}
		if (mg_calc.mgCheckPointPoly3_XZ(edgePts[1], p[0], p[1], p[2]) != 0)
		{
			cp[count++] = edgePts[1];
		}
		Vector3[] flat = new Vector3[3];
		Vector4 sp = pipe;
		sp.y = 0f;
		for (int i = 0; i < 3; i++)
		{
			if (mg_calc.mgDistVectorXZ2(pipe, p[i]) <= radiusSq)
			{
				cp[count++] = p[i];
			}
			// The triangle is flattened to y 0 so the sphere-line tests below act as circle tests
			// in XZ.
			flat[i] = p[i];
			flat[i].y = 0f;
		}
		count += mg_calc.mgIntersectionSphereLine(sp, flat[0], flat[1], cp, count);
		count += mg_calc.mgIntersectionSphereLine(sp, flat[1], flat[2], cp, count);
		count += mg_calc.mgIntersectionSphereLine(sp, flat[2], flat[0], cp, count);
		if (count <= 0)
		{
			return 0;
		}
		float planeD = mg_calc.mgVu0InnerProduct(n, p[0]);
		float invNy = 1f / n.y;
		for (int j = 0; j < count; j++)
		{
			// Solves the plane equation n·x = n·p0 for y, which needs n.y nonzero.
			cp[j].y = (planeD - n.x * cp[j].x - n.z * cp[j].z) * invNy;
		}
		return count;
	}

	public static int IntersectionPipePoly3(Vector4 pipe, Vector3 dir, Vector3[] p, Vector3 n, Vector3[] ip)
	{
		Matrix4x4 basis = Matrix4x4.identity;
		Vector3 axis;
		mg_calc.mgVu0Normalize(out axis, dir);
		basis.SetColumn(1, axis);
		basis[3, 1] = 0f;
		Vector3 up = Vector3.zero;
		// Uses Z as the helper axis when the pipe is nearly vertical, to avoid a near-zero cross
		// product.
		if (mg_calc.mgAbs(basis[1, 1]) < 0.9f)
		{
			up.y = 1f;
		}
		else
		{
			up.z = 1f;
		}
		axis = Vector3.Cross(basis.GetColumn(1), up);
		mg_calc.mgVu0Normalize(out axis, axis);
		basis.SetColumn(0, axis);
		basis[3, 0] = 0f;
		axis = Vector3.Cross(basis.GetColumn(0), basis.GetColumn(1));
		basis.SetColumn(2, axis);
		basis[3, 2] = 0f;
		basis.SetColumn(3, new Vector4(0f, 0f, 0f, 1f));
		// The basis is orthonormal, so its transpose is its inverse.
		Matrix4x4 invBasis = basis.transpose;
		Vector3[] local = new Vector3[3];
		mg_calc.mgApplyMatrixN_W1(ref local, invBasis, p, 3);
		Vector3 normal;
		mg_calc.mgPlaneNormal(out normal, local[0], local[1], local[2]);
		mg_calc.mgVu0Normalize(out normal, normal);
		Vector4 sp;
		mg_calc.mgApplyMatrixW1(out sp, invBasis, pipe);
		sp.w = pipe.w;
		Vector3[] hits = new Vector3[11];
		int count = calc.IntersectionPipeYPoly3(sp, local, normal, hits);
		if (count == 0)
		{
			return 0;
		}
		mg_calc.mgApplyMatrixN_W1(ref ip, basis, hits, count);
		return count;
	}

	public static int IntersectionSpherePoly3(Vector4 sp, Vector3[] p, Vector3 n, ref Vector4 h)
	{
		float radius = sp.w;
		float radiusSq = radius * radius;
		Vector3 v;
		mg_calc.mgVu0SubVector(out v, sp, p[0]);
		float dist = mg_calc.mgVu0InnerProduct(n, v);
		// h gets n * dist, the vector from the plane to the center, with |dist| in w. For n
		// (0,1,0), p0 at y 0, center y 0.5 and radius 1, h is (0, 0.5, 0, 0.5).
		if (mg_calc.mgAbs(dist) > radius)
		{
			return 0;
		}
		v = n;
		mg_calc.mgVu0ScaleVector(out v, v, -dist);
		mg_calc.mgVu0ScaleVector(out h, v, -1f);
		h.w = mg_calc.mgAbs(dist);
		mg_calc.mgAddVector(ref v, sp);
		// v is the center's foot on the plane. The result is 1 for a face hit, 2 for a vertex
		// inside the sphere, and 3 for an edge crossing.
		if (mg_calc.mgCheckPointPoly3_XYZ(v, p[0], p[1], p[2], n) != 0)
		{
			return 1;
		}
		if (mg_calc.mgDistVector2(sp, p[0]) <= radiusSq)
		{
			return 2;
		}
		if (mg_calc.mgDistVector2(sp, p[1]) <= radiusSq)
		{
			return 2;
		}
		if (mg_calc.mgDistVector2(sp, p[2]) <= radiusSq)
		{
			return 2;
		}
		Vector3[] ip = new Vector3[2];
		if (mg_calc.mgIntersectionSphereLine(sp, p[0], p[1], ip, 0) > 0)
		{
			return 3;
		}
		if (mg_calc.mgIntersectionSphereLine(sp, p[1], p[2], ip, 0) > 0)
		{
			return 3;
		}
		if (mg_calc.mgIntersectionSphereLine(sp, p[2], p[0], ip, 0) > 0)
		{
			return 3;
		}
		return 0;
	}
}
