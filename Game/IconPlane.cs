/*
 * Draws an icon as a flat textured quad. Apply creates a material with the Touch/GUI shader
 * holding iconTexture. It builds a mesh sized from the texture's pixel size times scaleFactor,
 * then adds a MeshFilter and a MeshRenderer to this object. The alpha property reads and writes
 * that material's color, so Apply has to run first.
 */
using UnityEngine;

/*
 * 绘制图标，原理是创建一个平面，在这个平面上贴一张纹理
 */
public class IconPlane : MonoBehaviour
{
	public Texture iconTexture;	//图标的纹理

	public float alpha
	{
		get{ return myMaterial.color.a; }
		set{
			Color c = myMaterial.color;
			c.a = Mathf.Clamp01( value );

			myMaterial.color = c;
		}
	}
	public float scaleFactor = 1.0f;	//图标的缩放比例
	Material myMaterial;
	public void Apply()	//切换图标材质
	{
		myMaterial = new Material( Shader.Find( "Touch/GUI" ) );
		//将纹理传递给shader
		myMaterial.mainTexture = iconTexture;
		
		//根据图像的大小来创建图标
		myMesh = BuildMesh( iconTexture.width * scaleFactor, iconTexture.height * scaleFactor );

		//创建 meshFilter
		var meshFilter = this.gameObject.AddComponent<MeshFilter>();
		meshFilter.mesh = myMesh;
		//创建 renderer
		var renderer = this.gameObject.AddComponent<MeshRenderer>();
		renderer.material = myMaterial;

	}

	//创建新Plane
	Vector3[] newVertices;
	Vector2[] newUV;
	int[] newTriangles;
	Mesh myMesh;

	Mesh BuildMesh( float width, float height )
	{
		Mesh mesh = new Mesh();
		newVertices = new Vector3[4];//创建 point
		newUV   = new Vector2[4];
		// Two triangles over the top-left, top-right, bottom-left and bottom-right corners cover
		// the whole quad.
		newTriangles= new int[]{ 0, 1, 2, 1, 3, 2 };//创建三角形
		//计算高宽
		float w = width * 0.5f;
		float h = height * 0.5f;

		// A 64 by 32 texture at scale 1 gives corners at x ±32 and y ±16, centered on the object's
		// origin.
		newVertices[0] = new Vector3( -w,  h, 0 );
		newVertices[1] = new Vector3(  w,  h, 0 );
		newVertices[2] = new Vector3( -w, -h, 0 );
		newVertices[3] = new Vector3(  w, -h, 0 );
		//使用整张纹理
		Rect uv = new Rect( 0, 0, 1, 1 );
		newUV[0] = new Vector2( uv.xMin, uv.yMax );
		newUV[1] = new Vector2( uv.xMax, uv.yMax );
		newUV[2] = new Vector2( uv.xMin, uv.yMin );
		newUV[3] = new Vector2( uv.xMax, uv.yMin );

		mesh.vertices  = newVertices;
		mesh.uv	  = newUV;
		mesh.triangles = newTriangles;
		mesh.RecalculateBounds();//重新计算外包盒
		return mesh;
	}
}
