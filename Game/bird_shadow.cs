using UnityEngine;

/// <summary>
/// Reshapes the child "grid" mesh each frame to follow the ground below a flying object.
/// </summary>
public class bird_shadow : MonoBehaviour
{
	public float height = 0.5f;

	private Transform cached_transform;
	private GameObject grid;

	void Start()
	{
		this.cached_transform = this.gameObject.transform;
		// Throws in Start if there is no child named "grid".
		this.grid = this.transform.Find ("grid").gameObject;
	}

	void Update()
	{
		float groundHeight = FieldUtility.GetGroundHeight(this.transform.position, 2);
		if(groundHeight != float.NegativeInfinity)
		{
			float pos_y = this.transform.position.y;
			// Altitude above the ground under the object's origin.
			float offset = pos_y - groundHeight;

			Mesh mesh = grid.GetComponent<MeshFilter>().mesh;
			Vector3[] vertices = mesh.vertices;
			Vector3 vpos = new Vector3();
			for(int i = 0; i < vertices.Length; i++)
			{
				vpos = cached_transform.TransformPoint(vertices[i]);
				float vHeight = FieldUtility.GetGroundHeight(vpos, 2);
				if (vHeight != float.NegativeInfinity)
				{
					// Makes each vertex follow the terrain under it relative to the object, height
					// above it; points with no ground keep their last y.
					vertices[i].y = vHeight - groundHeight - offset;
					vertices[i].y += height;
				}
			}
			mesh.vertices = vertices;
			mesh.RecalculateBounds();
		}
	}
}
