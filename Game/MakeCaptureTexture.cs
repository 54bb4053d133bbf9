/*
 * Captures a single frame of this object's layer into a RenderTexture. Start builds a child camera
 * that sees only that layer, copies clip planes and projection type from the target camera (the
 * main camera if none is set), and deactivates this object. Enable reactivates it and syncs the
 * view, Update renders once into a screen-sized texture and then stops the camera, and after
 * Disable, Update releases the texture.
 */
using UnityEngine;

public class MakeCaptureTexture : MonoBehaviour
{
	public MeshRenderer bgRenderer;
	public Camera targetCamera;
    public bool useCameraPosition = false;
    public Vector3 cameraPosition = new Vector3();
    public GameObject[] diactiveObjects = new GameObject[] { };

	bool captureEnabled = false;
	
	RenderTexture capturedBg;
	int cameraCullingMask;
	Camera captureCamera;

    public bool capture3DFlag = false;

	// Use this for initialization
	void Start ()
	{
		if(targetCamera == null)
		{
			targetCamera = Camera.main;
		}
		GameObject cameraObj = new GameObject("CptureTextureCamera");
		cameraObj.AddComponent<Camera>();
		cameraObj.transform.parent = transform;
		captureCamera = cameraObj.GetComponent<Camera>();

		captureCamera.cullingMask = 1 << this.gameObject.layer;
		captureCamera.clearFlags = CameraClearFlags.SolidColor;
		// A solid-color target passes on its color; otherwise the capture clears to transparent
		// black, so empty areas stay transparent.
		if(targetCamera.clearFlags == CameraClearFlags.SolidColor)
		{
			captureCamera.backgroundColor = targetCamera.backgroundColor;
		}
		else
		{
			captureCamera.backgroundColor = new Color(0,0,0,0);
		}
		captureCamera.nearClipPlane	= targetCamera.nearClipPlane;
		captureCamera.farClipPlane	= targetCamera.farClipPlane;
		captureCamera.orthographic = targetCamera.orthographic;
		captureCamera.transform.localPosition	= new Vector3(0, 0, 0);
		captureCamera.transform.localRotation	= new Quaternion(0, 0, 0, 0);
		// Depth -20 renders before cameras with a higher depth.
		captureCamera.depth						= -20f;
		captureCamera.transform.localScale		= targetCamera.transform.localScale;

		this.gameObject.SetActive(false);
	}
	public void Enable()
	{
		captureEnabled = true;
		this.gameObject.SetActive(true);
		if(captureCamera.orthographic)
		{
            captureCamera.orthographicSize = targetCamera.orthographicSize;
            captureCamera.transform.localPosition = targetCamera.transform.localPosition;
            captureCamera.transform.localRotation = targetCamera.transform.localRotation;
		}
		else
		{
			captureCamera.fieldOfView				= targetCamera.fieldOfView;
			captureCamera.transform.localPosition	= targetCamera.transform.position;
			captureCamera.transform.localRotation	= targetCamera.transform.rotation;
		}
	}
	public void Disable()
	{
		captureEnabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(captureCamera == null || targetCamera == null)
		{
			return;
		}

		//テクスチャ作成開始時
		if(capturedBg == null)
		{
			if(captureEnabled)
			{
				// The texture is made in the first Update after Enable; the camera renders into it
				// that frame, and the next Update takes the else branch.
				capturedBg = new RenderTexture(Screen.width, Screen.height, 1, RenderTextureFormat.ARGB32);
				captureCamera.targetTexture = capturedBg;
			}
		}
		//テクスチャ作成終了時
		else
		{
			if(captureCamera.targetTexture != null)
			{
                captureCamera.targetTexture = null;
                // This leaves the texture holding that one frame until Disable.
                captureCamera.cullingMask = 0;
                captureCamera.gameObject.SetActive(false);
			}
			if(!captureEnabled)
			{
				// After Disable the texture is released, the mask restored and the camera
				// object reactivated.
				capturedBg.DiscardContents();
				capturedBg.Release();
				capturedBg = null;
				captureCamera.cullingMask = (1 << this.gameObject.layer);
				captureCamera.gameObject.SetActive(true);
			}
		}
	}

    /// <summary>
    /// Null until a capture starts, and null again after Update handles Disable.
    /// </summary>
    public RenderTexture captureTexture { get { return capturedBg; } }
}
