using UnityEngine;

/// <summary>
/// Has empty Start and Update, so adding it to an object has no effect.
/// </summary>
public class DumpMemoryUsage : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
