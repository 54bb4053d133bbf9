using UnityEngine;

public class SeaStressTest : MonoBehaviour {
	
	float anim_frac;
	public float anim_speed=0.1f;
	
	bool animating=true;
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
		if (Input.GetMouseButtonDown(0))
			animating = !animating;
		
		if (animating) {
			// Same wrapping as SeaTextureScroll, but applied as a texture offset rather than a
			// redraw.
			anim_frac += anim_speed;
			if (anim_frac < 0.0f) anim_frac ++;
			if (anim_frac > 1.0f) anim_frac --;
			
			// Apply to all child objects
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers) {
				foreach (Material m in r.materials) {
					m.SetTextureOffset("_MainTex",new Vector2(0,anim_frac));
				}
			}
		}
	}
}
