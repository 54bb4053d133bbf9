using UnityEngine;
using System.Runtime.InteropServices;

public class callDllTest : MonoBehaviour {

	public int countVal;


#if UNITY_IPHONE
	//Unity-iPhone/Plugin/Source/PluginTest/PluginTest.mm
    [DllImport ("__Internal", EntryPoint="DllTestFunc")]
#else
	//UnityWin/DllCallWrapper/
    [DllImport ("DllCallWrapper", EntryPoint="DllTestFunc")]
#endif
	private static extern int DllTestFunc();

	// Update is called once per frame
	void Update () {
		countVal = DllTestFunc();
		Debug.Log("CountLog is " + countVal);
	}
}
