/*
 * Sends a camera's render into the shared render target and drives the effect pass: the pre-render
 * event goes to the camera manager, and after each render the manager's effect chain runs on that
 * target.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ImageEffectComponent : MonoBehaviour
{
	// 通常カメラにつけられるコンポーネント

	//カメラのpreRenderイベントが発生した後通知が来る
	void OnPreRender()
	{
		App.cameraManager.PreRender( this.camera);
	}

	//カメラのpostRenderイベントが発生した後通知が来る
	void OnPostRender()
	{
		ImageEffectManager manager = ImageEffectManager.GetInstance();
		if(manager == null) {
			return;
		}
		manager.RenderImage();
	}

	IEnumerator Start()
	{
		// Polls once per frame, because the manager may be created after this camera starts.
		while(ImageEffectManager.GetInstance() == null) {
			yield return null;
		}

		// これによりColorRectのレンダリングに映像が追加される
		this.camera.targetTexture = ImageEffectManager.GetInstance().renderTarget;
	}
}
