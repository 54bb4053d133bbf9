using UnityEngine;

public class LoadAssetsC : MonoBehaviour {
	
	private AssetManager manager;
	private AssetAccessor accessor = new AssetAccessor(null, false);
	
	// Use this for initialization
	void Start () {
		manager = new AssetManager();
	}
	
	// Update is called once per frame
	void Update () {
		manager.Update();
		
		// Once the accessor reports loaded, the scene is added and this script disables itself so
		// it loads only once.
		if(accessor != null && accessor.isLoaded)
		{
			Application.LoadLevelAdditive("d09test");
			enabled = false;
		}
	}
}
