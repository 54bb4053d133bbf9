using UnityEngine;
using System.Runtime.InteropServices;

public class callDllTest : MonoBehaviour {

	public int countVal;


	// The native library DllCallWrapper is stood in by StandIns.DllCallWrapper.
	private static int DllTestFunc() { return StandIns.DllCallWrapper.DllTestFunc(); }

	// Update is called once per frame
	void Update () {
		countVal = DllTestFunc();
		Debug.Log("CountLog is " + countVal);
	}
}
