using UnityEngine;

/// <summary>
/// A sprite of an effect script. Each step: pos += vp, vp += ap; rotz += vr, vr += ar; color +=
/// vc, vc += ac; scale += vs, vs += as_; with cconv_spd / sconv_spd above 0, color and scale also
/// close 1/speed of their gap to cconv / sconv.
/// </summary>
public class ES_SPRITE
{
	public Vector3 pos;
	public Vector3 vp;
	public Vector3 ap;

	public float rotz;
	public float vr;
	public float ar;

	public Vector4 color;		// 0-255
	public Vector4 vc;
	public Vector4 ac;
	public Vector4 cconv;
	public float cconv_spd;

	public Vector2 scale;
	public Vector2 vs;
	public Vector2 as_;
	public Vector2 sconv;
	public float sconv_spd;

	public int alphab;			// αブレンド
	public int zmask;
}
