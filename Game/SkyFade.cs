/*
 * Cross-fades four child skies named "sky0" to "sky3". A left click selects the next sky in turn.
 * Each frame, fadeSkies raises the selected sky's material alpha and lowers the others'. A sky's
 * renderer is enabled while it is selected and disabled once its alpha reaches zero. Start needs
 * all four children present.
 */
using UnityEngine;

public class SkyFade : MonoBehaviour {

	int selected_sky;
	GameObject[] skies;
	
	float[] alpha_array;
	
	void setSelectedSky(int _Index) {
		selected_sky = _Index;
	}
	
	void fadeSkies()
	{
		// At 0.01 per frame, a full fade takes 100 frames, and the old sky fades out while the new
		// one fades in.
		for (int i=0; i<4; ++i) {					
			if (i == selected_sky) {
				alpha_array[i] = alpha_array[i] + 0.01f;
				if (alpha_array[i] > 1.0f) {
					alpha_array[i] = 1.0f;
				}
				if (alpha_array[i] > 0.0f) {
					skies[i].renderer.enabled = true;
				}
			} else {
				alpha_array[i] = alpha_array[i] - 0.01f;
				if (alpha_array[i] <= 0.0f) {
					alpha_array[i] = 0.0f;
					skies[i].renderer.enabled = false;
				}
			}
							
			foreach (Material m in skies[i].renderer.materials) {
				Color c = m.color;
				c.a = alpha_array[i];
				m.color = c;
			}
		}
	}
		
	void Start () {
		skies = new GameObject[4];
		Transform[] children = GetComponentsInChildren<Transform> ();
		foreach(Transform child in children)
		{
			if (child.gameObject.name == "sky0")
				skies[0] = child.gameObject;
			else if (child.gameObject.name == "sky1")
				skies[1] = child.gameObject;
			else if (child.gameObject.name == "sky2")
				skies[2] = child.gameObject;
			else if (child.gameObject.name == "sky3")
				skies[3] = child.gameObject;
		}
		
		setSelectedSky(0);
		alpha_array = new float[4];
		for (int i=0; i<4; ++i) {
			alpha_array[i] = 0.0f;
			skies[i].renderer.enabled = (selected_sky==i);
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			setSelectedSky( (selected_sky+1) % 4);
		}	
		
		fadeSkies ();
	}
}
