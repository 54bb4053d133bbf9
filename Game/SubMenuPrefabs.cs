/*
 * Scene-wide access point for sub-menu prefab settings. Each path string is paired with the
 * GameObject root used alongside it. Awake makes the most recently woken instance the static
 * Instance. OnDestroy sets it back to null whenever any instance is destroyed, so code that reads
 * Instance must allow for null before Awake has run or after the holder is destroyed.
 */
using UnityEngine;

public class SubMenuPrefabs : MonoBehaviour
{
	private static SubMenuPrefabs _instance;

	public string alchemyPotPrefabPath;
	public GameObject alchemyPotRoot;
	public string bankPrefabPath;
	public GameObject bankRoot;
	public string battleLoadNameRegiPrefabPath;
	public GameObject battleLoadNameRegiRoot;
	public string battleLoadReceptionPrefabPath;
	public GameObject battleLoadReceptionRoot;
	public string churchPrefabPath;
	public GameObject churchRoot;
	public string coinPrefabPath;
	public GameObject coinRoot;
	public string guiMapPrefabPath;
	public GameObject guiMapRoot;
	public string innPrefabPath;
	public GameObject innRoot;
	public string recordOfBattlePrefabPath;
	public GameObject recordOfBattleRoot;
	public string select3overPrefabPath;
	public GameObject select3overRoot;
	public string shopPrefabPath;
	public GameObject shopRoot;
	public string tutorialPrefabPath;
	public GameObject tutorialRoot;
	public string morryMemoPrefabPath;
	public GameObject morryMemoRoot;
	public string endingSavePrefabPath;
	public GameObject endingSaveRoot;
	public string staffRollPrefabPath;
	public GameObject staffRollRoot;

	public static SubMenuPrefabs Instance
	{
		get{ return SubMenuPrefabs._instance; }
		private set{ SubMenuPrefabs._instance = value; }
	}

	void Awake()
	{
		SubMenuPrefabs.Instance = this;
	}

	void OnDestroy()
	{
		SubMenuPrefabs.Instance = null;
	}
}
