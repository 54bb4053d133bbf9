using UnityEngine;

//スキルエフェクトのマップとの直接シーン移行
public class DebugDirectChangeDebug : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (1))
		{
			// Only the first MapSource found is destroyed before the unload, so its assets can be
			// freed.
			MapSource[] mapobj = GameObject.FindObjectsOfType (typeof(MapSource)) as MapSource [];
			if (0 < mapobj.Length) {
				GameObject.Destroy(mapobj[0].gameObject);
			}
			Resources.UnloadUnusedAssets();
			// Scene B is added on top of the current scene rather than replacing it.
			Application.LoadLevelAdditive ("B");
		}
	}
}
