/// <summary>
/// Inputs for a talk check: scene, character pose, a polygon array with its count, and an inner
/// value.
/// </summary>
public class TALK_CHECK_INFO : CppClass
{
	public dqCScene scene;
	public CCharacter2 mc;
	public UnityEngine.Vector3 mc_pos;
	public UnityEngine.Vector3 mc_rotv;
	public CCPoly[] poly;
	public int poly_max;
	public float chk_inner;
}
