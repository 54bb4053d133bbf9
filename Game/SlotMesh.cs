using UnityEngine;


public class SlotMesh : MonoBehaviour
{
	public Texture2D [] textures = new Texture2D[5];

	/// <summary>
	/// Replaces the main texture on materials whose current one is named "slot01" or carries the
	/// name of one of textures, so a later call finds the slot materials that an earlier one swapped.
	/// </summary>
	void ChangeTexturesInMeshes(GameObject _Object, int _Pattern)
	{
		Debug.Assert(_Object != null);

		Transform [] meshes = _Object.transform.GetComponentsInChildren<Transform>();
		if (meshes.Length > 0) 
		{
			foreach (Transform mesh in meshes) 
			{
				GameObject childObject = mesh.gameObject;
				Renderer[] renderers = childObject.GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in renderers) 
				{
					foreach (Material material in renderer.materials) 
					{
						Texture texture = material.GetTexture("_MainTex");
						if (texture) 
						{
							string name = texture.name;
							if (name == "slot01" || System.Array.Exists(textures, t => t != null && t.name == name)) 
							{
								material.SetTexture("_MainTex", textures [_Pattern]);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// _Pattern must index textures (0-4 by default). Drum1-3 are found by name each call and must
	/// exist.
	/// </summary>
	public void SetPattern(int _Pattern)
	{
		ChangeTexturesInMeshes(this.gameObject, _Pattern);
		ChangeTexturesInMeshes(GameObject.Find("Drum1"), _Pattern);
		ChangeTexturesInMeshes(GameObject.Find("Drum2"), _Pattern);
		ChangeTexturesInMeshes(GameObject.Find("Drum3"), _Pattern);
	}

}
