/*
 * Animates the eyes and mouth each frame by copying frame rectangles from the "face_animation"
 * resource into a cloned copy of a child material's main texture, so the shared texture asset is
 * left unchanged. Update writes into that clone, so it depends on Start having found a material
 * named "Polygon (Instance)".
 */
using UnityEngine;

public class AnimateFace : MonoBehaviour {

	Texture2D src_tex;
	Texture2D dst_tex;
	
	float eyeframef;
	public float eye_speed = 0.25f;
	int eye_frame;
	
	float mouthframef;
	public float mouth_speed = 0.25f;
	int mouth_frame;
	
	// Use this for initialization
	void Start () {
		src_tex = (Texture2D)Resources.Load("face_animation",typeof(Texture2D));	
		Material m = null;
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			foreach (Material mat in r.materials) {
				if (mat.name == "Polygon (Instance)") {
					m = mat;
				}
			}
		}
		
		if (m) {
			dst_tex = (Texture2D)Instantiate(m.GetTexture("_MainTex"));
			m.SetTexture("_MainTex", dst_tex);
		}
	
	}
	
	// Update is called once per frame
	void Update () {
		Color[] dst = dst_tex.GetPixels();
		
		if (eye_speed<0.0f) eye_speed = 0;
		eyeframef += eye_speed;
		// Modulo 6 and then folding values above 3 gives the ping-pong sequence 0,1,2,3,2,1; for
		// example, frame 5 becomes 3-(5-3)=1.
		eye_frame = (int)eyeframef%6;
		if (eye_frame > 3)
			eye_frame = 3 - (eye_frame - 3);
		Color[] bar = src_tex.GetPixels (0,256-(eye_frame+1)*35,86,35);
		int i = 0;
		for (int y=0;y<35;++y) {
			// Row-major index into a destination assumed to be 128 pixels wide; the eyes land in
			// rows 54-88, columns 21-106.
			int si = (54+y)*128 + 21 ;
			for (int x=0;x<86;++x) {
				dst[si++] = bar[i++];
			}
		}
		
		if (mouth_speed<0.0f) mouth_speed = 0;
		mouthframef += mouth_speed;
		mouth_frame = (int)mouthframef%6;
		if (mouth_frame > 3)
			mouth_frame = 3 - (mouth_frame - 3);
		Color[] mouth = src_tex.GetPixels (86,256-(mouth_frame+1)*24,42,24);
		i = 0;
		for (int y=0;y<24;++y) {
			int si = (17+y)*128 + 43 ;
			for (int x=0;x<42;++x) {
				dst[si++] = mouth[i++];
			}
		}
		
		dst_tex.SetPixels(dst);
		dst_tex.Apply();
	}
}
