using System.Collections;
using UnityEngine;

/// <summary>
/// The application singleton: holds the managers every scene reaches (unity main, assets, cameras,
/// the NGUI capture, the event runner) and loads levels and GUI scenes.
/// </summary>
public class App : MonoBehaviour
{
	/// <summary>
	/// The GUI scenes LoadGUIScene can load; None loads nothing.
	/// </summary>
	public enum GUIScene
	{
		None = 0,
		Title,
		Slot,
		Roulette,
		Bingo,
		Battle,
	}

	// Frame rate the game logic was written for (steps per second) and the current rate divisor
	// (FRMRATE_60 = 1, FRMRATE_30 = 2), used as "30 / (int)FrameRate60" frame counts.
	public static float			FixedFrameRate = 30.0f;
	public static eFRAMERATE	FrameRate60 = eFRAMERATE.FRMRATE_30;

	public static MonoBehaviour					GUIRoot;
	public static UnityMain						unityMain = new UnityMain();
	public static AssetManager					assetManager = new AssetManager();
	public static AssetBundleSettingAnalyzer	assetAnalyzer = new AssetBundleSettingAnalyzer();
	public static CameraManager					cameraManager;
	public static CapturedBgNGUI				captureNGUI;
	public static CharacterAttribute			charaAttr = new CharacterAttribute();
	public static EventScript					mainEvent = new EventScript();
	public static GameObject					soundPlace;

	public static bool			isLoadedGUI { get; private set; }
	public static GUIScene		loadedGUIScene { get; private set; }
	public static string		loadedLevel { get; private set; }
	public static bool			isLoadedResidentUI { get; private set; }

	public static void LoadLevel(string name)
	{
		loadedLevel = name;
		Application.LoadLevel(name);
	}

	/// <summary>
	/// Loads the UI that stays for the whole game (once); later calls finish at once.
	/// </summary>
	public static IEnumerator LoadResidentUI()
	{
		if (isLoadedResidentUI) {
			yield break;
		}
		IEnumerator it = mloop.SceneRefresh("ResidentUI");
		while (it.MoveNext()) { yield return null; }
		isLoadedResidentUI = true;
		TouchGUILocalization.Load();	// the language's font and the icon fonts, now that the NGUI resources are up
	}

	/// <summary>
	/// Starts loading a GUI scene; isLoadedGUI turns true when it is in. None only drops the
	/// current one.
	/// </summary>
	public static void LoadGUIScene(GUIScene scene)
	{
		DestroyGUI();
		loadedGUIScene = scene;
		if (scene != GUIScene.None) {
			Application.LoadLevelAdditive(scene.ToString());
		}
		isLoadedGUI = true;
	}

	public static void DestroyGUI()
	{
		if (GUIRoot != null) {
			// The root tears down what it set up (the message window's place, the background UI).
			((INGUIRoot)GUIRoot).Destroy();
			GUIRoot = null;
		}
		loadedGUIScene = GUIScene.None;
		isLoadedGUI = false;
	}

	public static void Quit()
	{
		Application.Quit();
	}
}
