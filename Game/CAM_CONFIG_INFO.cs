/*
 * Plain holder of camera settings; nothing here keeps fov and fov_rad in step with each other.
 */
using System.Runtime.CompilerServices;

public class CAM_CONFIG_INFO : CppClass
{
	public float fov;
	public float fov_rad;
	public float nz;
	public float fz;
	//キャラとカメラの距離を決める
	public float cam_min_dist;
	public float cam_max_dist;
	//カメラが登れる高さのこと
	public float cam_max_height;
	public CAM_CONFIG_INFO()
	{
	}
}
