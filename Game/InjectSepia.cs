/*
 * When inject is set, Update gives every material under "Map", "player" and "sky new" the sepia
 * shader and tints the fog to match, then clears the flag so each request runs once.
 */
using UnityEngine;

public class InjectSepia : MonoBehaviour {
	public bool inject = false;
	Shader sepiaShader;
	
	void recurseInjectSepia(GameObject obj){
		if(obj){
			Transform[] tArray = obj.GetComponentsInChildren<Transform>();
			if(tArray.Length > 0){
				foreach(Transform t in tArray){
					GameObject child = t.gameObject;
					Renderer[] rendererArray = child.GetComponentsInChildren<Renderer>();
					foreach(Renderer r in rendererArray){
						Material[] materialArray = r.materials;
						foreach(Material m in materialArray){
							m.shader = sepiaShader;
						}
					}
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
		sepiaShader = Shader.Find("Custom/Sepia");
	}
	
	// Update is called once per frame
	void Update () {
		if(inject){
			recurseInjectSepia(GameObject.Find("Map"));
			recurseInjectSepia(GameObject.Find ("player"));
			recurseInjectSepia(GameObject.Find ("sky new"));
			
			Color fog = RenderSettings.fogColor;
			float n = fog.r*0.3f + fog.g*0.59f + fog.b*0.11f;
			// Gray level tinted toward brown: a gray of 0.5 becomes (0.5, 0.4, 0.3).
			RenderSettings.fogColor = new Color(n*1.0f,n*0.8f,n*0.6f);
			inject = false;
		}
	}
}
