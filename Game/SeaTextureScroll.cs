/*
 * Scrolls a sea texture by redrawing the "SeaTextureScroll (Instance)" material into a
 * RenderTexture every frame. Start finds the last child material named "noIcon (Instance)" and
 * gives it that RenderTexture, sized like its current main texture. Update draws into the
 * RenderTexture, and a left click toggles the scrolling.
 */
using UnityEngine;

public class SeaTextureScroll : MonoBehaviour {

	float anim_frac;
	public float anim_speed=0.1f;
	
	Texture2D water_tex;
	RenderTexture dst_tex;
	Material src_mat;
	
	bool animating=true;
		
	void Awake()
	{
		Application.targetFrameRate = 60;
	}
	
	// Use this for initialization
	void Start () {
		Material m = null;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			foreach (Material mat in r.materials) {
				if (mat.name == "noIcon (Instance)") {
					m = mat;
				}
				if (mat.name == "SeaTextureScroll (Instance)") {
					src_mat = mat;
				}
			}
		}
		if (m) {
			Texture2D src_tex = (Texture2D)m.GetTexture("_MainTex");
			dst_tex = new RenderTexture(
				src_tex.width,
				src_tex.height,
				0
				);
			dst_tex.wrapMode = TextureWrapMode.Repeat;
			// Create allocates the texture up front, so it exists before Update first binds it as
			// the active target.
			dst_tex.Create ();

			m.SetTexture("_MainTex",dst_tex);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetMouseButtonDown(0))
			animating = !animating;
		
		if (animating) {
			anim_frac += anim_speed;
			// The two checks keep anim_frac within 0..1 for both positive and negative speeds; for
			// example, 0.05-0.1 gives -0.05, which becomes 0.95.
			if (anim_frac < 0.0f) anim_frac ++;
			if (anim_frac > 1.0f) anim_frac --;
			
			RenderTexture t = RenderTexture.active;
			RenderTexture.active = dst_tex;
			
			GL.PushMatrix ();
			GL.LoadOrtho ();
			
			src_mat.SetPass (0);
			GL.Begin (GL.QUADS);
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
