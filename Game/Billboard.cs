/*
 * Each LateUpdate, turns the object so its forward axis points from the active camera toward it;
 * does nothing without a camera manager or camera.
 */
using UnityEngine;

// オブジェクトの全方向平面表示
public class Billboard : MonoBehaviour {
	void LateUpdate () {
		if (App.cameraManager == null) {
			return;
		}
		var cam = App.cameraManager.GetActiveUnityCamera();
		if( cam ) {
			// カメラからオブジェクトに向かうベクトルを計算
			var toCameraVector = this.transform.position - cam.transform.position;
			// クォータニオンを生成
			var toCameraQuaternion = Quaternion.LookRotation(toCameraVector);
			// Transormにセット
			this.transform.rotation = toCameraQuaternion;
		}
	}
}
