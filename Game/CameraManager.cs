using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine cameras behind the scene's camera ids (main, event, party, effect) and the menu
/// cameras: projection, enabling, the black side belts on screens wider than the game's 3:2
/// picture, the movie and casino settings, the sepia effect and the captured background.
/// </summary>
public class CameraManager : MonoBehaviour
{
	/// <summary>
	/// Aspect of the game picture (the base screen lying on its side, 960 by 640); wider screens
	/// get black belts left and right.
	/// </summary>
	public const float GAME_ASPECT = ConstDef.BaseScreenHeight / ConstDef.BaseScreenWidth;

	public Camera		eventCamera;
	public Camera		menuCamera;
	public Camera		menuBgCamera;
	public SepiaTone	sepiaTone = new SepiaTone();
	public Texture		bgTexture;
	public Color		bgTextureColor = Color.white;

	private Dictionary<CameraID, Camera>	cameras = new Dictionary<CameraID, Camera>();
	private bool		movieMode;

	/// <summary>
	/// Makes the cameras (once); reset puts every camera back to a full, enabled view.
	/// </summary>
	public void Init(bool reset)
	{
		if (menuCamera == null)		{ menuCamera = MakeCamera("MenuCamera"); }
		if (menuBgCamera == null)	{ menuBgCamera = MakeCamera("MenuBgCamera"); menuBgCamera.gameObject.AddComponent<UICamera>(); }
		GetUnityCamera(CameraID.MAIN);		// the normal camera the picture is drawn with
		if (eventCamera == null)	{ eventCamera = GetUnityCamera(CameraID.EVENT); }
		if (reset) {
			foreach (Camera c in cameras.Values) {
				c.enabled = true;
				SetViewportForBlackBelt(c);
			}
			movieMode = false;
			bgTexture = null;
			bgTextureColor = Color.white;
		}
	}

	private Camera MakeCamera(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = transform;	// kept with the manager across scene loads
		return go.AddComponent<Camera>();
	}

	/// <summary>The engine camera of a scene camera id, made on first use.</summary>
	public Camera GetUnityCamera(CameraID id)
	{
		Camera c;
		if (!cameras.TryGetValue(id, out c) || c == null) {
			c = MakeCamera("Camera" + id);
			if (id == CameraID.MAIN) { c.gameObject.AddComponent<ImageEffectComponent>(); }	// the normal camera: the screen effects run after it draws
			SetViewportForBlackBelt(c);
			cameras[id] = c;
		}
		return c;
	}

	public Camera GetActiveUnityCamera()
	{
		return GetUnityCamera(mloop.GetMainScene().GetActiveCameraID());
	}

	public void UnityCameraEnable(CameraID id, bool flag)
	{
		GetUnityCamera(id).enabled = flag;
	}

	public void SetProjection(CameraID id, float fov_deg)
	{
		GetUnityCamera(id).fieldOfView = fov_deg;
	}

	public void SetProjection(CameraID id, float fov_deg, float z_near, float z_far)
	{
		Camera c = GetUnityCamera(id);
		c.fieldOfView = fov_deg;
		c.nearClipPlane = z_near;
		c.farClipPlane = z_far;
	}

	/// <summary>
	/// Width in pixels of each black belt: half of what the screen is wider than the game's
	/// aspect (0 when it is not wider).
	/// </summary>
	public float GetBlackBeltWidth()
	{
		float w = Screen.width;
		float h = Screen.height;
		float game_w = h * GAME_ASPECT;
		return (w > game_w) ? (w - game_w) * 0.5f : 0f;
	}

	/// <summary>Narrows the camera's view to the picture between the belts.</summary>
	public void SetViewportForBlackBelt(Camera camera)
	{
		if (camera == null) {
			return;
		}
		float belt = GetBlackBeltWidth() / Screen.width;
		camera.rect = new Rect(belt, 0f, 1f - belt * 2f, 1f);
	}

	/// <summary>The 3D picture is drawn unless a movie plays or the main camera is off.</summary>
	public bool CanRenderMainDraw()
	{
		return !movieMode && GetUnityCamera(CameraID.MAIN).enabled;
	}

	/// <summary>Before a camera draws: the captured background colour goes behind the picture.</summary>
	public void PreRender(Camera camera)
	{
		if (camera != null && bgTexture != null) {
			camera.backgroundColor = bgTextureColor;
		}
	}

	/// <summary>A movie takes the screen: the scene cameras stop drawing (on), or draw again.</summary>
	public void SettingForMovie(bool on)
	{
		movieMode = on;
		foreach (Camera c in cameras.Values) {
			c.enabled = !on;
		}
	}

	/// <summary>After a casino game: the main camera draws the full game view again.</summary>
	public void RestoreCasinoCamera()
	{
		Camera c = GetUnityCamera(CameraID.MAIN);
		c.enabled = true;
		SetViewportForBlackBelt(c);
	}
}
