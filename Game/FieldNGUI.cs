/*
 * Root of the field's NGUI layer. Awake marks it valid, keeps it across scene loads and sets up
 * message windows and GUI sounds. Start then waits for FieldGUIManager to finish InitControl,
 * prepares the background and balloon cameras, and registers itself as App.GUIRoot. Destroy undoes
 * that camera and window setup, and the static Validate flag goes false from Destroy or OnDestroy.
 */
using UnityEngine;

public class FieldNGUI : MonoBehaviour, INGUIRoot
{
	public GameObject _balloonCamera;

	public static bool Validate { get; set; }

	private void Awake()
	{
		UIDebug.Log("FieldNGUI.Awake()");
		Validate = true;
		Object.DontDestroyOnLoad(base.gameObject);
		MessageWindowManager.Instance.MoveWindowOnHierarchy();
		GUISound.Setup();
	}

	private System.Collections.IEnumerator Start()
	{
		FieldGUIManager manager = FieldGUIManager.Get();
		// InitControl is retried once per frame until IsInitControl reports done, so App.GUIRoot
		// is set only after that.
		while (!manager.IsInitControl)
		{
			manager.InitControl();
			yield return 0;
		}
		PrepareBgCamera();
		PrepareBalloonCamera();
		App.GUIRoot = this;
	}

	private void OnDestroy()
	{
		Validate = false;
	}

	private void PrepareBgCamera()
	{
		CameraManager appCameraManager = App.cameraManager;
		Camera menuBgCamera = appCameraManager.menuBgCamera;
		menuBgCamera.gameObject.SetActive(true);
		menuBgCamera.orthographicSize = 480f;
		menuBgCamera.GetComponent<UICamera>().enabled = true;
	}

	private void CleanupBgCamera()
	{
		CameraManager appCameraManager = App.cameraManager;
		Camera menuBgCamera = appCameraManager.menuBgCamera;
		menuBgCamera.GetComponent<UICamera>().enabled = false;
		menuBgCamera.gameObject.SetActive(false);
	}

	private void PrepareBalloonCamera()
	{
		Camera component = _balloonCamera.GetComponent<Camera>();
		component.orthographicSize = ConstDef.GetScreenHeight() / 2f;
		App.cameraManager.SetViewportForBlackBelt(component);
		// With a screen height of 960, orthographicSize is 480 and balloons are scaled by 480/480
		// = 1 in x and y, while z is kept.
		float num = component.orthographicSize / 480f;
		Vector3 localScale = BalloonManager.Get().transform.localScale;
		localScale.x = num;
		localScale.y = num;
		BalloonManager.Get().transform.localScale = localScale;
	}

	public bool IsAlready()
	{
		return App.GUIRoot == this;
	}

	public void Destroy()
	{
		MessageWindowManager.Instance.ResetWindowPosOnHierarchy();
		Object.DestroyImmediate(BackGroundUI.Instance.gameObject);
		CleanupBgCamera();
		App.captureNGUI.DestroyRenderObject();
		Validate = false;
		Object.Destroy(base.gameObject);
	}

	public void SetBalloonCameraEnabled(bool enable)
	{
		_balloonCamera.gameObject.SetActive(enable);
	}

	public float SetBalloonCameraDepth(float newdepth)
	{
		// Returns the previous depth so callers can restore it; 31 is returned when the object has
		// no camera.
		float result = 31f;
		Camera camera = _balloonCamera.camera;
		if (camera != null)
		{
			result = camera.depth;
			camera.depth = newdepth;
		}
		return result;
	}
}
