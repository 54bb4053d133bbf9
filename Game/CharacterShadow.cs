/*
 * Draws a flat square shadow mesh under a target transform and can bend it to follow the ground.
 * LateUpdate moves the shadow to the target's x and z at the parent's height plus height, with
 * world-aligned rotation. After CanUpdate, it samples the ground under one vertex per frame and
 * rebuilds the mesh when that vertex moves. The two meshes are alternated each time the vertices
 * change.
 */
using UnityEngine;

public class CharacterShadow : MonoBehaviour
{
	private const int VERTEX_NUM = 5;
	
	public Material material; //キャラクタシャドウ用マテリアル
	public float radius = 0.5f; //シャドウの大きさ
	public float height; //シャドウの高さ

	public bool transformation = false;//生成された影が変形しないと動かない
	private int vertexToTest = 0;

	public Transform targetObj; //親オブジェクト

    private static readonly Vector2[] uvs = new Vector2[]
    {
        new Vector2(0.5f, 0.5f),
        new Vector2(0, 0),
        new Vector2(1, 0),
        new Vector2(0, 1),
        new Vector2(1, 1),
    };
	private static readonly int[] triangles = new int[]
	{
		0, 2, 1,
		0, 4, 2,
		0, 3, 4,
		0, 1, 3
	};
	private Vector3[] originOffsets = new Vector3[VERTEX_NUM]; //元となるオフセット
	private Vector3[] vertices = new Vector3[VERTEX_NUM];

	private Transform cached_transform;

	private Mesh meshA;
	private Mesh meshB;
	private bool meshFlip;

	private MeshFilter meshFilter;

	private int canUpdateNum = 0;
	/// <summary>
	/// Allows one sampling pass of five frames, one vertex each, while transformation is set.
	/// </summary>
	public void CanUpdate()
	{
		this.canUpdateNum = this.originOffsets.Length;
	}

	private void Awake()
	{
		this.meshFilter = this.gameObject.AddComponent<MeshFilter> (); //メッシュフィルタを取得しておく
		Renderer r = this.gameObject.AddComponent<MeshRenderer> ();
		// material is read here, so it must be set before Awake, for example on the prefab.
		r.material = this.material;
	}

	private void Start()
	{
		cached_transform = gameObject.transform;
		if (this.targetObj != null)
		{ //親オブジェクトが存在していたら、頂点情報を作る
			// Corners sit radius times about √2 out on both axes: radius 0.5 puts them at ±0.707,
			// a square 1.414 wide whose uv corners map to the texture's corners.
			float shortLine = this.radius * 1.414f; //ルート2掛ける
			this.originOffsets[0] = new Vector3(0, 0, 0);
			this.originOffsets[1] = new Vector3(-shortLine, 0, -shortLine);
			this.originOffsets[2] = new Vector3(shortLine, 0, -shortLine);
			this.originOffsets[3] = new Vector3(-shortLine, 0, shortLine);
			this.originOffsets[4] = new Vector3(shortLine, 0, shortLine);
			this.originOffsets.CopyTo(this.vertices, 0);
			this.GenerateShadowMesh(ref this.meshA);
			this.GenerateShadowMesh(ref this.meshB);
			this.UpdateMesh();
		}
	}

	private void GenerateShadowMesh(ref Mesh mesh)
	{ //頂点情報を作成する
		if(mesh == null) { mesh = new Mesh(); }
		mesh.Clear();
		mesh.vertices = this.vertices;
        mesh.uv = CharacterShadow.uvs;
		mesh.triangles = CharacterShadow.triangles;
    }

	private void UpdateMesh()
	{
        // meshFlip starts false, so Start's call writes meshB, the next call writes meshA, and so
        // on.
        Mesh mesh = this.meshFlip ? this.meshA : this.meshB;
		mesh.vertices = this.vertices;
		mesh.RecalculateBounds();
		this.meshFilter.mesh = mesh;
		
		this.meshFlip = !this.meshFlip; // ダブルバッファ
	}

	private void LateUpdate()
	{
		if (this.targetObj != null)
		{
			if(transform != null && transform.parent != null)
			{
				float parent_y = transform.parent.position.y;
				Vector3 target_pos = this.targetObj.position;
				target_pos.y = parent_y + this.height;
				this.cached_transform.position = target_pos;
				this.cached_transform.eulerAngles = Vector3.zero;
			}

			if(this.transformation && this.canUpdateNum > 0)
			{
				// Incrementing first makes the first sample vertex 1; any five consecutive samples
				// still visit each index once.
				this.vertexToTest++;
				if (this.vertexToTest >= this.originOffsets.Length)
				{
					this.vertexToTest = 0;
				}

				// 各値ごとに高さを調べる
				Vector3 pos = this.targetObj.position + this.originOffsets[this.vertexToTest];
				float newHeight = FieldUtility.GetGroundHeight(pos, 2);
				if (newHeight != float.NegativeInfinity)
				{
					// With target y 10, ground 9.5 and height 0.05, the vertex y becomes -0.45.
					newHeight -= this.targetObj.position.y; //0スタートに変更
					newHeight += this.height;
				}
				else
				{
					newHeight = this.height; //接地していなければ常にheightを適応
				}

				// 変更があった場合は反映する。
				if ((this.vertices[this.vertexToTest].y - 0.01f) > newHeight
					|| (this.vertices[this.vertexToTest].y + 0.01f) < newHeight)
				{
					this.vertices[this.vertexToTest].y = newHeight;
					this.UpdateMesh ();
				}
				this.canUpdateNum--;
			}
		}
	}
}
