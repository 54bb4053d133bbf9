/*
 * While a camera manager and an active camera exist, copies that camera's rotation and position
 * each frame and widens its field of view.
 */
using UnityEngine;

public class _916PreviewCam : MonoBehaviour
{
	private void Update()
	{
		if (App.cameraManager == null)
		{
			return;
		}
		dqCScene mainScene = mloop.GetMainScene();
		CameraID activeCameraID = mainScene.GetActiveCameraID();
		if (activeCameraID == CameraID.None)
		{
			return;
		}
		Camera activeUnityCamera = App.cameraManager.GetActiveUnityCamera();
		if (activeUnityCamera)
		{
			base.transform.rotation = activeUnityCamera.transform.rotation;
			base.transform.position = activeUnityCamera.transform.position;
			// Multiplies the field of view by 32/27, so 60 degrees becomes about 71.1.
			base.camera.fieldOfView = activeUnityCamera.fieldOfView / 3f * 2f / 9f * 16f;
		}
	}
}
