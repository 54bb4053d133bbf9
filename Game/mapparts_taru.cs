/*
 * Holds shared helpers for throwable objects. These are the gravity vector that CBoundPoint
 * applies, two sphere-sweep tests against the map, tree and ship layers, and a mirror-reflection
 * helper. The sweep tests return a converted hit point and normal, or zeros on a miss. It also has
 * a two-point distance constraint and lookups that identify a held object by the names of its
 * pieces. MakeSphereByBounds builds one bounding sphere over a transform hierarchy: it seeds a
 * NaN-radius sphere, walks every active transform, and merges each mesh's world-space bounds
 * sphere into a shared reference through Sphere's + operator.
 */
using System.Collections.Generic;
using UnityEngine;
using UNITYDEBUG = UnityEngine.Debug;

using TPath = System.Collections.Generic.Stack<UnityEngine.Vector3>;




//
//	たる挙動に必要な共通物群
//


public static class dq_taru
{


/// <summary>
/// 落とし物の音番号
/// </summary>
public const int TARU_BREAK_SE_NO		=	14;
/// <summary>
/// 壷は13
/// </summary>
public const int THUBO_BREAK_SE_NO		=	13;
/// <summary>
/// 木箱は12
/// </summary>
public const int KIBAKO_BREAK_SE_NO		=	12;



public const COLATR_CHARA_PASS POLY_ATTR_PASS_PLAYER		= COLATR_CHARA_PASS.PLAYER;		/* プレイヤ				*/
public const COLATR_CHARA_PASS POLY_ATTR_PASS_TARU			= COLATR_CHARA_PASS.THROWOBJ;		/* 落下物				*/

public const UNITY_COL_FLAG		TUBO_COLFLAG				=	(	UNITY_COL_FLAG.Map 		|
																	UNITY_COL_FLAG.Tree		|
																	UNITY_COL_FLAG.PlaceShip );

public const float				GRAVITY_SIZE				=	0.6125f;
/// <summary>
/// A downward vector of length 0.6125, which CBoundPoint.StepMove adds to velocity scaled by the
/// step rate.
/// </summary>
public static UnityEngine.Vector3	GRAVITY						=	UnityEngine.Vector3.down * GRAVITY_SIZE;


			// とりあえず共通のたるを取得
			//
public static CTaru		GetTaru()
{
	return null;
}

public static UnityEngine.Vector3 MakePolyNormal(UnityEngine.RaycastHit hit)
{
	// Mesh hits use the flat normal of the hit triangle in world space rather than the
	// interpolated hit.normal. The face normal is flipped onto the same side as hit.normal.
	UnityEngine.MeshCollider		coll = hit.collider as UnityEngine.MeshCollider;
	// Non-mesh colliders fall back to the hit normal, run through the same ToDQ8Dir
	// conversion that mesh hits get.
	if(!coll) return Conversion.ToDQ8Dir(hit.normal);

	UnityEngine.Mesh	mesh = coll.sharedMesh;
	UnityEngine.Vector3[]	vertices = mesh.vertices;
	int[]		triangle = mesh.triangles;
	// Each triangle takes three consecutive entries in mesh.triangles, so the hit triangle starts
	// at index triangleIndex*3.
	int		ti = hit.triangleIndex * 3;

	UnityEngine.Vector3	v0 = vertices[triangle[ti]];
	UnityEngine.Vector3	v1 = vertices[triangle[ti + 1]];
	UnityEngine.Vector3	v2 = vertices[triangle[ti + 2]];

	UnityEngine.Transform	transform = coll.transform;
	v0 = transform.TransformPoint(v0);
	v1 = transform.TransformPoint(v1);
	v2 = transform.TransformPoint(v2);

	UnityEngine.Vector3	poly_normal = UnityEngine.Vector3.Cross( v1 - v0, v2 - v0 );
	if(UnityEngine.Vector3.Dot(poly_normal, hit.normal) < 0.0f) poly_normal = -poly_normal;

	return Conversion.ToDQ8Dir(poly_normal.normalized);
}

public static UnityEngine.Vector3 Reflection(UnityEngine.Vector3 direction, UnityEngine.Vector3 normal)
{
	// Computes d - 2(d·n)n for a unit n. For example, d (1,-1,0) and n (0,1,0) give (1,1,0).
	return direction + normal * (UnityEngine.Vector3.Dot(direction, normal) * (-2.0f));
}

public static bool CheckCollision3(		UnityEngine.Vector3 spos
									,	UnityEngine.Vector3 epos
									,	out UnityEngine.Vector3 intersection
									,	out UnityEngine.Vector3 normal
									,	float r	)
{
	RaycastHit	hit;

	if(move.UnityCheckHitSphere(	COL_SELECT.CHARA,
								UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.PlaceShip,
								spos, epos, r,
								out hit,
								POLY_ATTR_PASS_TARU	))
	{
		normal = dq_taru.MakePolyNormal(hit);
		intersection = Conversion.ToDQ8Pos(hit.point);
		return true;
	}

	normal = Vector3.zero;
	intersection = Vector3.zero;
	return false;
}

public static bool CheckCollision4(		UnityEngine.Vector3 spos
									,	UnityEngine.Vector3 epos
									,	out UnityEngine.Vector3 intersection
									,	out UnityEngine.Vector3 normal
									,	float r	)
{
	RaycastHit	hit;

	if(move.UnityCheckHitSphere2(	COL_SELECT.CHARA,
								UNITY_COL_FLAG.Map | UNITY_COL_FLAG.Tree | UNITY_COL_FLAG.PlaceShip,
								spos, epos, r,
								out hit,
								POLY_ATTR_PASS_TARU	))
	{
		// Unlike CheckCollision3, the normal here comes straight from hit.normal.
		normal = Conversion.ToDQ8Dir(hit.normal);
		intersection = Conversion.ToDQ8Pos(hit.point);
		return true;
	}

	normal = Vector3.zero;
	intersection = Vector3.zero;
	return false;
}


/// <summary>
/// Pulls v0 and v1 toward init_dist apart; v1 takes the share a of the move and v0 the rest.
/// </summary>
public static void BindPosition(ref UnityEngine.Vector3 v0, ref UnityEngine.Vector3 v1, float init_dist, float a = 0.5f)
{
	UnityEngine.Vector3 d;
	mg_calc.mgVu0SubVector(out d, v0, v1);

	UnityEngine.Vector3 d0, d1;
	float ds = mg_calc.mgDistVector(d);
	float ea = 1.0f - a;
	// rp is the share of the current separation to remove. For example, v0 (4,0,0), v1 (0,0,0),
	// init_dist 2 and a 0.5 give ds 4 and rp 0.5. Each point then moves by (1,0,0), to (3,0,0) and
	// (1,0,0). When the points are closer than init_dist, rp is negative and they are pushed
	// apart.
	float rp = 1.0f - init_dist / ds;
	float s0 = rp * ea;
	float s1 = rp * a;
	mg_calc.mgVu0ScaleVector(out d0, d, s0);
	mg_calc.mgVu0ScaleVector(out d1, d, s1);

	mg_calc.mgSubVector(ref v0, d0);
	mg_calc.mgAddVector(ref v1, d1);
}

public static HoldObjType CheckHoldObj(CMapParts parts)
{
	// The index of the first name found is cast to HoldObjType, so the order of this list must
	// match the enum. A null parts value or no match returns Taru, and no match also asserts.
	if(parts == null) return HoldObjType.Taru;
	string[] ParentName = {
		"taru-a",		// たる
		"kibako-a",		// 木箱
		"tsubo-a",		// つぼ
		"joro-m"			// 錫杖（メッシュ）
	};

	int	i;
	for(i = 0; i < ParentName.Length; ++i)
	{
		if(parts.SearchPiece(ParentName[i]) != null) return (HoldObjType)i;
	}

	UNITYDEBUG.Assert(false);

	return HoldObjType.Taru;
}

public static CMapPiece			GetHoldPiece(CMapParts parts)
{
	if(parts == null) return null;

	string[] parent_list = {
		"taru-a",
		"kibako-a",
		"tsubo-a",
		"joro-a",
		"joro_hand",
	};

	CMapPiece	cpiece = null;
	int	i;
	for(i = 0; i < parent_list.Length; ++i)
	{
		// The first name found in list order wins, and null is returned if none is found.
		if((cpiece = parts.SearchPiece(parent_list[i])) != null) break;
	}

	return cpiece;
}

public static string	StringOf(Vector3 v)
{
	return "(" + v.x + ", " + v.y + ", " + v.z + ")";
}
public static string	StringOf(Quaternion q)
{
	return q.w + " + i(" + q.x + ", " + q.y + ", " + q.z + ")";
}

public struct Sphere
{
	public Vector3	position;
	public float	radius;

	public Sphere(Vector3 position_, float radius_)
	{
		this.position	= position_;
		this.radius		= radius_;
	}

	public float	sqr_radius { get { return this.radius * this.radius; } }

	/// <summary>
	/// 二つの球が包含しあう関係になる最小の球を求める
	/// </summary>
	public static Sphere operator+(Sphere a, Sphere b)
	{
		// A NaN radius marks an empty sphere, so adding it returns the other operand unchanged.
		if(float.IsNaN(a.radius)) return b;
		if(float.IsNaN(b.radius)) return a;

		Vector3	v = a.position - b.position;
		Vector3	n = v.normalized;
		Vector3	p = n * a.radius;
		Vector3	q = n * b.radius;
		// If b lies wholly inside a, the result is a; the next test is the same check the other
		// way round. With one centre n is zero, so the radii decide.
		if((v + q).sqrMagnitude <= a.sqr_radius && b.radius <= a.radius) return a;
		if((v + p).sqrMagnitude <= b.sqr_radius) return b;

		// c0 is the far side of a away from b, and c1 is the far side of b away from a. The result
		// spans them. For example, a at the origin with r 1 and b at (4,0,0) with r 1 give c0
		// (-1,0,0) and c1 (5,0,0), so the centre is (2,0,0) and r is 3.
		Vector3	c0 = a.position + p;
		Vector3	c1 = b.position - q;
		Vector3	c = (c0 + c1) * 0.5f;
		Vector3	wv = c0 - c1;
		float	r = wv.magnitude * 0.5f;
		return new Sphere(c, r);
	}

	/// <summary>
	/// A reference wrapper, so the recursive MakeSphereByBounds overloads can all accumulate into
	/// one Sphere value.
	/// </summary>
	public class CrassType
	{
		public CrassType() { }
		public CrassType(Sphere value_)
		{
			this.value = value_;
		}
		public CrassType(Vector3 position, float radius)
		{
			this.value = new Sphere(position, radius);
		}

		public Sphere value;
	}
}


public static Sphere.CrassType MakeSphereByBounds(Transform transform)
{
	// The NaN radius lets the first merged mesh sphere replace this seed through operator+.
	Sphere.CrassType	ret = new Sphere.CrassType(Vector3.zero, float.NaN);
	MakeSphereByBounds(transform, ret);
	return ret;
}

private static void MakeSphereByBounds(Transform transform, Sphere.CrassType value)
{
	if(!transform) return;

	// An inactive transform is skipped together with its whole subtree.
	if(!transform.gameObject.activeInHierarchy) {
		return;
	}

	MakeSphereByBounds(transform, transform.GetComponents<MeshFilter>(), value);
	foreach(Transform child in transform) {
		MakeSphereByBounds(child, value);
	}
}

private static void MakeSphereByBounds(Transform transform, MeshFilter[] mesh_filters, Sphere.CrassType value)
{
	if(mesh_filters == null) return;
	if(mesh_filters.Length <= 0) return;

	foreach(MeshFilter mf in mesh_filters) {
		MakeSphereByBounds(transform, mf.mesh, value);
	}
}

private static void MakeSphereByBounds(Transform transform, Mesh mesh, Sphere.CrassType value)
{
	if(!mesh) return;

	MakeSphereByBounds(transform, mesh.bounds, value);
}

private static void MakeSphereByBounds(Transform transform, UnityEngine.Bounds bounds, Sphere.CrassType value)
{
	// Bounds are local; the centre is scaled, rotated and moved by the transform, and the
	// extents are scaled.
	value.value += new Sphere(transform.TransformPoint(bounds.center), Vector3.Scale(bounds.extents, transform.lossyScale).magnitude);
}

} // endof static class dq_taru
