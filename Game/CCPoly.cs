/*
 * Holds one mesh triangle found by a raycast, together with its collision attributes. Convert
 * stores the attributes at once, but keeps only the collider and triangle index for the geometry.
 * Each vertex or normal getter then calls ConvertVertex. On the first call it reads the mesh
 * arrays into a static cache, converts the triangle to world space and then through Conversion. It
 * then drops the collider, so later reads return the stored values.
 */
using Debug = cpp.Debug;
using UnityEngine;
using System;

public class CCPoly : CppClass
{
	MeshCollider m_meshCollider	    = null;
	/// <summary>
	/// Static cache shared by every instance: vertex and triangle arrays of the mesh last read,
	/// identified by m_MeshInstanceID.
	/// </summary>
	static Vector3[] m_MeshVertices	= null;
	static int[] m_MeshTriangles		= null;

	/// <summary>
	/// Negative means no pending triangle, so ConvertVertex does nothing.
	/// </summary>
	int triangleIndex               = -1;

	/* ポリゴンの頂点ベクトル */
	Vector3[] m_vert					= new Vector3[3];
	public Vector3[] vert {
		// Calling ConvertVertex first makes the initial read after Convert compute the geometry.
		get { ConvertVertex(); return m_vert; }
	}
	public Vector3 Vert0 {
		get { ConvertVertex(); return m_vert[0]; }
	}
	public Vector3 Vert1 {
		get { ConvertVertex(); return m_vert[1]; }
	}
	public Vector3 Vert2 {
		get { ConvertVertex(); return m_vert[2]; }
	}

	Vector3 m_normal;
	public Vector3 normal {
		get { ConvertVertex(); return m_normal; }
	}
	public Vector3 Normal {
		get { ConvertVertex(); return m_normal; }
	}

	/* プラットフォーム情報 */
	public CPolyAttr attr			= new CPolyAttr();

	public CCPoly()
	{

	}

    public CCPoly(RaycastHit hit)
    {
        Convert(hit);
    }

	static int m_MeshInstanceID	= -1;

	public void ResetAttr()
	{
		attr.SetZero();
	}

	public CCPoly ShallowCopy()
	{
		// MemberwiseClone copies references, so the clone shares the m_vert array and attr object
		// with this instance.
		return (CCPoly)MemberwiseClone();
	}

	public void CopyFrom( CCPoly src )
	{
		// Copies values element by element into this instance's own array, unlike ShallowCopy.
		m_vert[0]           = src.m_vert[0];
		m_vert[1]           = src.m_vert[1];
		m_vert[2]           = src.m_vert[2];
		m_normal            = src.m_normal;
		attr.CopyFrom(src.attr);

		// Copying the collider and index carries over a pending conversion, which the copy
		// resolves on first access.
		m_meshCollider  	= src.m_meshCollider;
		triangleIndex   	= src.triangleIndex;
	}

	public void ZeroClear()
	{
		m_vert[0]           = Vector3.zero;
		m_vert[1]           = Vector3.zero;
		m_vert[2]           = Vector3.zero;
		m_normal            = Vector3.zero;
		attr.SetZero();

		m_meshCollider  	= null;
		triangleIndex   	= -1;
	}

	public void Convert( RaycastHit hit )
	{
		var col = (hit.collider as MeshCollider);
		if ( col == null || col.sharedMesh == null )
		{
			Debug.AssertMsg( false, "Convert failure [{0}] {1}", 
				hit.collider.name, (col ? "sharedMesh" : "MeshCollider") );
			// Clearing makes every getter return zero vectors, since ConvertVertex then returns
			// early.
			ZeroClear();
			return;
		}

		var coll_attr	= col.GetComponent<CollisionAttr>();
		if ( coll_attr )
		{
			// Looks up per-triangle attribute data by the hit's triangle index.
			attr.Set(coll_attr.FindData(hit.triangleIndex));
		}
		else
		{
			attr.SetZero();
		}

		/* メッシュ変換については遅延評価で。hit内容を保持するのみとする */
		m_meshCollider		= col;
		triangleIndex		= hit.triangleIndex;
	}

	void ConvertVertex()
	{
		if ( m_meshCollider == null || triangleIndex < 0 )
		{
			return;
		}

		if ( m_MeshInstanceID != m_meshCollider.GetInstanceID() )
		{
			/* メッシュが異なる場合は切り替え */
			m_MeshInstanceID = m_meshCollider.GetInstanceID();

			var mesh			= m_meshCollider.sharedMesh;
			m_MeshVertices		= mesh.vertices;
			m_MeshTriangles		= mesh.triangles;
		}
		else if ( m_MeshInstanceID < 0 )
		{
			m_MeshInstanceID = m_meshCollider.GetInstanceID();

			var mesh			= m_meshCollider.sharedMesh;
			m_MeshVertices		= mesh.vertices;
			m_MeshTriangles		= mesh.triangles;
		}

		/* メッシュ変換 */
		int triId				= triangleIndex * 3;
		Vector3 v0				= m_MeshVertices[ m_MeshTriangles[ triId+0 ] ];
		Vector3 v1				= m_MeshVertices[ m_MeshTriangles[ triId+1 ] ];
		Vector3 v2				= m_MeshVertices[ m_MeshTriangles[ triId+2 ] ];
		Transform trans			= m_meshCollider.transform;
		v0						= trans.TransformPoint( v0 );
		v1						= trans.TransformPoint( v1 );
		v2						= trans.TransformPoint( v2 );
		m_vert[0]				= Conversion.ToDQ8Pos( v0 );
		m_vert[1]				= Conversion.ToDQ8Pos( v1 );
		m_vert[2]				= Conversion.ToDQ8Pos( v2 );
	
		var scl					= trans.lossyScale;
		float scalar			= scl.x * scl.y * scl.z;
		// A mirrored transform reverses the winding of TransformPoint's output. Multiplying by the
		// scale product, e.g. -1 for (-1,1,1), turns the normal back; Normalize removes the
		// magnitude.
		m_normal				= Vector3.Normalize( Vector3.Cross( v1 - v0, v2 - v0 ) * scalar );
		m_normal				= Conversion.ToDQ8Dir( m_normal );
	
		/* MeshColliderをクリアしメモリを開放 */
		m_meshCollider			= null;
	}

	public static Vector3 ConvertNormal( RaycastHit hit )
	{
		// Temporary poly; the normal is computed when Normal is read.
		CCPoly poly	= new CCPoly();
		poly.Convert( hit );
		return poly.Normal;
	}
}
