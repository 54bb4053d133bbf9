/*
 * Replaces the shader of every material under the objects "Map", "player" and "sky new" with
 * myShader whenever inject becomes true, then resets inject so each request runs once.
 */
using UnityEngine;

public class InjectShader : MonoBehaviour {
	public bool inject = false;
	public Shader myShader;
	int frame;
	
	void recurseInjectShader(GameObject obj)
	{
		if (obj) {
			Transform[] children = obj.GetComponentsInChildren<Transform> ();
			if (children.Length > 0) {
				foreach (Transform child in children) {
					GameObject go = child.gameObject;
					Renderer[] renderers = go.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in renderers) {
						foreach (Material m in r.materials) {
							m.shader = myShader;
						}
					}
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		frame = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// The comparison uses the value before the increment, so this fires exactly once, on the
		// 31st Update after Start.
		if (frame++ == 30) { inject=true; }
		if (inject) {
			recurseInjectShader(GameObject.Find("Map"));
			recurseInjectShader(GameObject.Find("player"));
			recurseInjectShader(GameObject.Find("sky new"));
			inject = false;
		}
	}
}
