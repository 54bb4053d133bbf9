/*
 * Each frame, sets only the object's yaw to the active camera's yaw plus 180 degrees, zeroing
 * pitch and roll.
 */
using UnityEngine;

/// <summary>
/// カメラのY回転に合わせたビルボード
/// </summary>
public class BillboardY : MonoBehaviour {

	void Update () {
		if (App.cameraManager == null) {
			return;
		}
		Camera cam = App.cameraManager.GetActiveUnityCamera();
		if( cam ){
			transform.rotation = Quaternion.Euler( 0, 180+cam.transform.rotation.eulerAngles.y, 0 );
		}
	}
}
