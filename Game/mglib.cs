using UnityEngine;

/// <summary>
/// The graphics library's global state: the draw manager (with its texture manager), the scene
/// lights and ambient, background colour and fog, and world-to-screen tests against the active
/// camera.
/// </summary>
public static class mglib
{
	private static mgCDrawManager	DrawManager = new mgCDrawManager();
	private static SCR				ScreenMode = SCR.SCR_512_448;
	private static Color			BackGround = Color.black;
	private static bool				FogOn;
	private static mgFogParam		FogParam = new mgFogParam();
	public static float				fog_density;

	private const float NEAR_CLIP = 0.1f;

	public static void mgInit(SCR scr)
	{
		ScreenMode = scr;
		DrawManager.InitDrawManager();
		DrawManager.InitTextureManager();
	}

	public static mgCDrawManager mgGetDrawManager()
	{
		return DrawManager;
	}

	public static mgCTextureManager mgGetTextureManager()
	{
		return DrawManager.GetTextureManager();
	}

	private static mgLightInfo LightInfo()
	{
		mgLightInfo li = DrawManager.GetLightInfo();
		if (li == null) {
			li = new mgLightInfo();
			DrawManager.SetLightInfo(li);
		}
		return li;
	}

	//------------------------------------------------------------------
	// ライト

	public static void mgSetAmbient(Color amb)
	{
		LightInfo().SetAmbient(amb);
	}

	public static Color mgGetAmbient()
	{
		return LightInfo().GetAmbient();
	}

	public static void mgSetLight(DirLight[] light)
	{
		LightInfo().SetDirLight(light);
	}

	/// <summary>Light no (0..3) shines along dir with colour c.</summary>
	public static void mgSetLight(int no, Vector3 dir, Color c)
	{
		LightInfo().SetDirLight(no, new DirLight(dir, c));
	}

	public static void mgGetLight(ref DirLight[] light)
	{
		LightInfo().GetDirLight(ref light);
	}

	//------------------------------------------------------------------
	// 背景・フォグ

	public static void mgSetBackGround(Color col)
	{
		BackGround = col;
	}

	public static Color mgGetBackGround()
	{
		return BackGround;
	}

	public static void mgFogEnable(bool on)
	{
		FogOn = on;
	}

	public static bool mgIsFogEnable()
	{
		return FogOn;
	}

	/// <summary>Copies param as the fog; mode 1 also takes its colour.</summary>
	public static void mgSetFogParam(mgFogParam param, int mode)
	{
		Color col = FogParam.fogcolor;
		FogParam = param.ShallowCopy();
		if (mode != 1) {
			FogParam.fogcolor = col;
		}
	}

	public static mgFogParam mgGetFogParam()
	{
		return FogParam;
	}

	//------------------------------------------------------------------
	// スクリーン変換

	/// <summary>
	/// Projects world through the active camera (position, target, field of view) onto the screen
	/// of the draw manager, origin bottom left. False when the point is behind the camera or off
	/// the screen.
	/// </summary>
	public static bool mgTransWorldScreen(out Vector3 screen, Vector3 world)
	{
		screen = Vector3.zero;
		CCameraControl cam = mloop.GetMainScene().GetActiveCamera();
		if (!cam) {
			return false;
		}
		Vector3 eye = cam.GetCameraPos();
		Vector3 fwd = cam.GetCameraRef() - eye;
		if (fwd.sqrMagnitude <= 0f) {
			return false;
		}
		fwd.Normalize();
		Vector3 right = Vector3.Cross(Vector3.up, fwd);
		if (right.sqrMagnitude <= 0f) {
			right = Vector3.right;
		}
		right.Normalize();
		Vector3 up = Vector3.Cross(fwd, right);

		Vector3 v = world - eye;
		float z = Vector3.Dot(v, fwd);
		if (z <= NEAR_CLIP) {
			return false;
		}
		float w = DrawManager.GetScreenWidth();
		float h = DrawManager.GetScreenHeight();
		float t = Mathf.Tan(cam.GetFovRad() * 0.5f);
		float aspect = (h > 0f) ? w / h : 1f;
		float sx = (Vector3.Dot(v, right) / (z * t * aspect)) * 0.5f + 0.5f;
		float sy = (Vector3.Dot(v, up) / (z * t)) * 0.5f + 0.5f;
		screen = new Vector3(sx * w, sy * h, z);
		return 0f <= sx && sx <= 1f && 0f <= sy && sy <= 1f;
	}

	/// <summary>
	/// True when any corner of the box falls on the screen.
	/// </summary>
	public static bool mgInsideScreen(mgVu0FBOX box)
	{
		Vector3 s;
		for (int i = 0; i < 8; i++) {
			Vector3 p = new Vector3((i & 1) != 0 ? box.max.x : box.min.x,
									(i & 2) != 0 ? box.max.y : box.min.y,
									(i & 4) != 0 ? box.max.z : box.min.z);
			if (mgTransWorldScreen(out s, p)) {
				return true;
			}
		}
		return false;
	}
}
