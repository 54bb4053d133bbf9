/*
 * Builds a flat square mesh on the XZ plane from four triangles fanned around a centre vertex.
 * Start computes the vertex positions, and CreateMesh makes the mesh once. From then on, Update
 * rebuilds it every frame from the vertex array, and DeleteMesh drops the reference so rebuilding
 * stops.
 */
using UnityEngine;

public class MeshSampleCreator : MonoBehaviour {
	
	public float radius = 0.5f;
	
	private const int VERTEX_NUM = 5;
	
	Mesh sampleMesh;
	
	Vector3[] vertices  = new Vector3[VERTEX_NUM];
	Vector3[] originOffsets = new Vector3[VERTEX_NUM];
	
	
	private static readonly Vector2[] uvs = new[]
	{
		new Vector2(0.5f, 0.5f),
		new Vector2(0,	  0),
		new Vector2(1,	  0),
		new Vector2(0,	  1),
		new Vector2(1,	  1)
	};
	
	
    /// <summary>
    /// Each triangle starts at centre vertex 0 and joins two neighbouring corners.
    /// </summary>
    private static readonly int[] triangles = new[]{
    	0, 2, 1,
    	0, 4, 2,
    	0, 3, 4,
    	0, 1, 3
    };

	// Use this for initialization
	void Start () {
		// Corner distance on each axis is radius times about the square root of two; a radius of
		// 0.5 puts corners at ±0.707.
		float offset = radius * 1.414f;
		
		originOffsets[0] = new Vector3(0.0f, 0.0f, 0.0f);
		originOffsets[1] = new Vector3(-offset, 0.0f, -offset);
		originOffsets[2] = new Vector3(offset, 0.0f, -offset);
		originOffsets[3] = new Vector3(-offset, 0.0f, offset);
		originOffsets[4] = new Vector3(offset, 0.0f, offset);
		
		for (int i = 0; i < originOffsets.Length; i++)
		{
			vertices[i] = originOffsets[i];
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Once CreateMesh has run, the mesh is cleared and rebuilt from the current vertices
		// every frame.
		if (sampleMesh != null) {
			sampleMesh.Clear();
			sampleMesh.vertices  = vertices;
			sampleMesh.uv		 = uvs;
			sampleMesh.triangles = triangles;
		}
	}
	
	public void CreateMesh()
	{
		if (sampleMesh == null) {
			sampleMesh = new Mesh();
	        sampleMesh.Clear();

	        sampleMesh.vertices  = vertices;
	        sampleMesh.uv		 = uvs;
	        sampleMesh.triangles = triangles;
		}
	}
	
	public void DeleteMesh()
	{
		if (sampleMesh != null) {
			sampleMesh = null;
		}
	}
}
