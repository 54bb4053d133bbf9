/*
 * Holds the shared free-camera control, created once in the static constructor, plus the camera
 * pad rotation parameters with their defaults.
 */
using UnityEngine;

public static class camctrl
{
	public static CCameraControl.Control unityControl;	//フリーカメラ用
	public static bool unityControlEye;	//フリーカメラの位置がFPS視点とか三人称視点で移動しているか何かして

	static camctrl()
	{
		unityControl = new CCameraControl.Control();
	}
}

public class CCameraPadControlParam : CppClass , IMemcpy<CCameraPadControlParam>
{
	public float roth_analog;	//24,F6,60
	public float rotv_analog;	//33,EF,134
	public float roth_lr;

	public CCameraPadControlParam()
	{
		DefaultParam();
	}
	/// <summary>
	/// Copies all three fields, which lets Conversion.memcpy copy one parameter set into another.
	/// </summary>
	public void Memcpy(CCameraPadControlParam src)
	{
		roth_analog = src.roth_analog;
		rotv_analog = src.rotv_analog;
		roth_lr = src.roth_lr;
	}

	public void DefaultParam() {
		roth_analog = 0.075f;	//24,F6,60
		roth_lr = 0.075f;	
		rotv_analog = 3.0f;	//33,EF,134
	}
}
