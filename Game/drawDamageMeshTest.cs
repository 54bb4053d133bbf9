/*
 * Each frame, draws aMesh with aMaterial at this object's pose on layer 0.
 */
using UnityEngine;

public class drawDamageMeshTest : MonoBehaviour
{
	//テストで、設定するメッシュを入れてください
	public Mesh aMesh;
	//何かしらのメッシュに対して描画が行われる
	public Material aMaterial;

	void Update ()
	{
		Graphics.DrawMesh (aMesh, gameObject.transform.position, gameObject.transform.rotation, aMaterial, 0);
	}
}
