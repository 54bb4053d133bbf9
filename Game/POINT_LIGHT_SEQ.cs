// 戦闘エフェクト ポイントライト処理
//----------------------------------------------------------------
public class POINT_LIGHT_SEQ : CppClass
{
	public bool		flag;			// オンオフ
	public sbyte			anim_type;		// アニメタイプ
	public sbyte			anim_flag;		// 拡大継続中
	public sbyte			ctrl_flag;		// 制御フラグ
	public UnityEngine.Vector3	pos;			// 座標
	public int			delay;			// 遅延時間
	/// <summary>
	/// Colour channels use 128 as the neutral value.
	/// </summary>
	public SP_RGBA_f		color = new SP_RGBA_f(128, 128, 128, 128);
	public float			rate;			// 拡大割合
	public float			step_rate;		// 拡大加算レート
	public float			r0_dist;
}
