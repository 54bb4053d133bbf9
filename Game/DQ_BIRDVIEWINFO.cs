using UnityEngine;

/// <summary>
/// Flight of the god bird over the world: speed, tilt, camera lag and distance, circling and
/// spinning, and the glitter trail.
/// </summary>
public class DQ_BIRDVIEWINFO
{
	public float	spd;			// 速度
	public float	slp;			// 傾き
	public float	cmr_delay;		// カメラの遅れ
	public float	cmr_delay2;
	public float	cmr_delay_old;
	public Vector3	cpos;			// カメラの向き
	public float	cdis;			// カメラ距離
	public int		circle_cnt;		// 旋回カウンタ
	public int		blur;
	public int		spin_stat;		// きりもみ状態
	public CKira	kira = new CKira();
}
