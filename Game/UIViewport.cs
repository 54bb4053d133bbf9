/*
 * Each frame after updates, fits this camera's viewport to the screen box spanned by two world
 * transforms seen through a source camera, defaulting to the main camera. It also scales
 * orthographic size by the box's height fraction.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	private Camera mCam;
	
	private void Start()
	{
		this.mCam = base.camera;
		if (this.sourceCamera == null)
		{
			this.sourceCamera = Camera.main;
		}
	}
	
	private void LateUpdate()
	{
		if (this.topLeft != null && this.bottomRight != null)
		{
			Vector3 topLeftScreen = this.sourceCamera.WorldToScreenPoint(this.topLeft.position);
			Vector3 bottomRightScreen = this.sourceCamera.WorldToScreenPoint(this.bottomRight.position);
			
			// Y comes from bottomRight because screen y grows upward; topLeft (100,500) and
			// bottomRight (300,200) on 1000x1000 give (0.1,0.2,0.2,0.3).
			Rect rect = new Rect(topLeftScreen.x / Screen.width, bottomRightScreen.y / Screen.height, (bottomRightScreen.x - topLeftScreen.x) / Screen.width, (topLeftScreen.y - bottomRightScreen.y) / Screen.height);
			// Orthographic size follows the viewport's height fraction.
			float orthoSize = this.fullSize * rect.height;
			if (rect != this.mCam.rect)
			{
				this.mCam.rect = rect;
			}
			if (this.mCam.orthographicSize != orthoSize)
			{
				this.mCam.orthographicSize = orthoSize;
			}
		}
	}
}
