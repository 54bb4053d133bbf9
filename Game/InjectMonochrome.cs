/*
 * When the public inject flag is set, Update gives every material under "Map" and "sky new" the
 * grayscale shader and grays the fog colour, then clears the flag so each request runs once.
 */
using UnityEngine;

public class InjectMonochrome : MonoBehaviour {
	public bool inject = false;
	Shader monochromeShader;
	
	void recurseInjectMonochrome(GameObject obj){
		if(obj){
			Transform[] tArray = obj.GetComponentsInChildren<Transform>();
			if(tArray.Length > 0){
				foreach(Transform t in tArray){
					GameObject child = t.gameObject;
					// This includes renderers on descendants, so deeper renderers are revisited
					// once per ancestor; assigning the same shader again changes nothing.
					Renderer[] rendererArray = child.GetComponentsInChildren<Renderer>();
					foreach(Renderer r in rendererArray){
						Material[] materialArray = r.materials;
						foreach(Material m in materialArray){
							m.shader = monochromeShader;
						}
					}
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
		monochromeShader = Shader.Find("Custom/Monochrome");
	}
	
	// Update is called once per frame
	void Update () {
		if(inject){
			recurseInjectMonochrome(GameObject.Find("Map"));
			recurseInjectMonochrome(GameObject.Find ("sky new"));
			
			Color fog = RenderSettings.fogColor;
			float n = fog.r*0.3f + fog.g*0.59f + fog.b*0.11f;
			RenderSettings.fogColor = new Color(n,n,n);
			inject = false;
		}
	}
}
