/*
 * Scrolls a sea texture by drawing src_mat into a RenderTexture every frame. That RenderTexture is
 * assigned to every "noIcon (Instance)" material among the children. Start sizes the target from
 * the last such material's texture, and a left click pauses or resumes the scrolling.
 */
using UnityEngine;

public class SeaStressTest1 : MonoBehaviour {
	

	float anim_frac;
	public float anim_speed=0.1f;
	
	Texture2D water_tex;
	RenderTexture dst_tex;
	Material src_mat;
	
	bool animating=true;
		
	void Awake()
	{
		// Because anim_speed is added once per frame, a steady frame rate keeps the scroll rate
		// steady; 0.1 at 60 fps is about six texture heights per second.
		Application.targetFrameRate = 60;
	}
	
	// Use this for initialization
	void Start () {
		Material noIcon = null;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			foreach (Material mat in r.materials) {
				if (mat.name == "noIcon (Instance)") {
					noIcon = mat;
				}
				if (mat.name == "SeaTextureScroll (Instance)") {
					src_mat = mat;
				}
			}
		}
		if (noIcon) {
			Texture2D src_tex = (Texture2D)noIcon.GetTexture("_MainTex");
			dst_tex = new RenderTexture(
				src_tex.width,
				src_tex.height,
				0
				);
			dst_tex.wrapMode = TextureWrapMode.Repeat;
			dst_tex.Create ();
		}
		
		// Apply to all child objects
		foreach (Renderer r in renderers) {
			foreach (Material m in r.materials) {
				if (m.name == "noIcon (Instance)") {
					m.SetTexture("_MainTex",dst_tex);
				}
			}
		}
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
		if (Input.GetMouseButtonDown(0))
			animating = !animating;
		
		if (animating) {
			anim_frac += anim_speed;
			if (anim_frac < 0.0f) anim_frac ++;
			// Wraps the offset back into the 0..1 range; for example, 0.95+0.1=1.05 becomes 0.05.
			if (anim_frac > 1.0f) anim_frac --;
			
			RenderTexture t = RenderTexture.active;
			// The previous target is saved and restored below, so later rendering is not
			// redirected into dst_tex.
			RenderTexture.active = dst_tex;
			
			GL.PushMatrix ();
			GL.LoadOrtho ();
			
			src_mat.SetPass (0);
			GL.Begin (GL.QUADS);
			// The quad fills the target in orthographic space, with v running from anim_frac at
			// the top to anim_frac+1 at the bottom, so the image appears shifted by anim_frac.
			GL.TexCoord2 (0, anim_frac);
			GL.Vertex3 (0.0f, 1.0f, 0);
			GL.TexCoord2 (1, anim_frac);
			GL.Vertex3 (1.0f, 1.0f, 0);
			GL.TexCoord2 (1, anim_frac + 1.0f);
			GL.Vertex3 (1.0f, 0.0f, 0);
			GL.TexCoord2 (0, anim_frac + 1.0f);
			GL.Vertex3 (0.0f, 0.0f, 0);
			GL.End ();
			
			GL.PopMatrix ();
			RenderTexture.active = t;
		}
	}
}
