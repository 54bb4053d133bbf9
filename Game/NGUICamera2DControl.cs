using UnityEngine;

/// <summary>
/// Access to the camera that draws the 2D (NGUI) screen: the camera holding the UICamera.
/// </summary>
public static class NGUICamera2DControl
{
	// 2Dカメラを取得
	public static Camera GetCamera()
	{
		UICamera uiCamera = (UICamera)Object.FindObjectOfType( typeof( UICamera ) );
		if( uiCamera != null && uiCamera.camera != null ) {
			return uiCamera.camera;
		}
		return Camera.main;
	}

	/// <summary>
	/// Screen height, in pixels, that the 2D camera's viewport leaves out (0 when it covers the screen).
	/// </summary>
	public static float GetDiffHeight()
	{
		Camera camera = GetCamera();
		if( camera == null ) {
			return 0.0f;
		}
		return ConstDef.GetScreenHeight() * ( 1.0f - camera.rect.height );
	}
}
