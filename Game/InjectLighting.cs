/*
 * When inject is set, swaps myShader onto every material under "Map", "cx01f" and "sky new",
 * records those materials, and resets inject. Every fourth frame, it writes a fixed grey _Color
 * and the current position of "cx01f" as _PlayerPos into the recorded materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class InjectLighting : MonoBehaviour {
	public bool inject = false;
	public Shader myShader;
	List<Material> material_list = new List<Material>();
	
	void recurseInjectShader(GameObject obj)
	{
		if (obj) {
			// Each child also gathers renderers from its own subtree, so a nested renderer is
			// visited once per ancestor within obj, and its materials enter the list that many
			// times.
			Transform[] children = obj.GetComponentsInChildren<Transform> ();
			if (children.Length > 0) {
				foreach (Transform child in children) {
					GameObject go = child.gameObject;
					Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in renderers) {
						foreach (Material m in r.materials) {
							m.shader = myShader;
							material_list.Add(m);
						}
					}
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	int timer = 0;
	
	void Update () {
		if (timer%4==0) {
			GameObject player_obj = GameObject.Find("cx01f");
			if (player_obj) {
				Color color = new Color(
					0.3f,
					0.3f, 
					0.3f,
					1.0f
					);

				Vector3 pos= player_obj.transform.position;
				foreach (Material m in material_list) {
					m.SetVector("_Color",color);
					m.SetVector("_PlayerPos",pos);
				}
			}
		}
		if (inject) {
			// Clearing first keeps the list limited to the materials found by the latest
			// injection.
			material_list.Clear();
			recurseInjectShader(GameObject.Find("Map"));
			recurseInjectShader(GameObject.Find("cx01f"));
			recurseInjectShader(GameObject.Find("sky new"));
			inject = false;
		}
		timer++;
	}
}
