/*
 * Update only advances step from 1 to 2; steps 0 and 2 hold, and nothing here sets step to 1.
 */
using UnityEngine;

public class testAsset : MonoBehaviour
{
    const string ResourcePath = "StreamingAssets/";

    public string url = "***.unity3d";
    public float guiOffset = 0.0f;

    WWW download;
    AssetBundle assetBundle;
    int step = 0;

    void Update()
    {
		switch( step ) {
		case 0:
			break;
		case 1:
			step++;
			break;
		case 2:
			break;
		}
    }
}
