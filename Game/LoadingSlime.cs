using UnityEngine;

/// <summary>
/// The loading indicator shown while scenes load. IsLoadOK allows it to be loaded; Load makes its
/// object (kept across scene loads); IsDisp shows or hides it.
/// </summary>
public static class LoadingSlime
{
	private const string PREFAB_PATH = "Common/LoadingSlime";

	private static GameObject instance;
	private static bool isDisp = false;

	// ロードしてよいか
	public static bool IsLoadOK = false;

	public static bool IsDisp
	{
		get { return isDisp; }
		set
		{
			isDisp = value;
			if (instance != null)
			{
				instance.SetActive(value);
			}
		}
	}

	public static void Load()
	{
		if (!IsLoadOK || instance != null)
		{
			return;
		}
		instance = GUIUtility.CreatePrefabUI(null, PREFAB_PATH, null, isDisp);
		if (instance != null)
		{
			Object.DontDestroyOnLoad(instance);
		}
	}
}
