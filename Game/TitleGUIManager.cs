using UnityEngine;

/// <summary>
/// The title GUI scene's manager: loads the title's background (sky, stars, logo, cart and
/// horsemen), opens the title flow (iTitleUI) and keeps what the player chose there for dq_title.
/// </summary>
public class TitleGUIManager : MonoBehaviour
{
	public static TitleGUIManager Instance { get; private set; }

	public string titlePrefabPath;		// 背景プレハブ（Resources下のパス）
	public iTitleUI titleUI;			// シーンに非アクティブで置かれたタイトルフロー

	/// <summary>
	/// Set by the title flow before it ends; dq_title reads it once the flow is gone.
	/// </summary>
	public eTitleUIReturnCord ReturnCord;

	private GameObject titlePrefab;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this) {
			Instance = null;
		}
	}

	/// <summary>
	/// Called every frame until IsTitlePrefabLoadEnd; the prefab is made once.
	/// </summary>
	public void LoadTitlePrefab()
	{
		if (titlePrefab != null) {
			return;
		}
		GameObject prefab = Resources.Load<GameObject>(titlePrefabPath);
		if (prefab != null) {
			titlePrefab = (GameObject)Object.Instantiate(prefab);
			titlePrefab.transform.parent = transform;
		}
	}

	public bool IsTitlePrefabLoadEnd()
	{
		return titlePrefab != null;
	}

	public void OpenTitle()
	{
		titleUI.gameObject.SetActive(true);
	}

	public void UnloadTitlePrefab()
	{
		if (titlePrefab != null) {
			Object.Destroy(titlePrefab);
			titlePrefab = null;
		}
	}
}
