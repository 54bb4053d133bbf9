using UnityEngine;

/// <summary>
/// Every click, or every frame with any active touch, flips the mirror renderer's visibility.
/// </summary>
public class ToggleReflection : MonoBehaviour {
	
	private GameObject mirror;
	
	private bool toggle = true;
	
	// Use this for initialization
	void Start () {
		mirror = GameObject.Find("Mirror");
	}
	
	// Update is called once per frame
	void Update () {
		// touchCount stays above zero while a finger is held down, so a held touch toggles on
		// every frame.
		if (Input.GetMouseButtonDown(0) || Input.touchCount > 0){
			toggle = !toggle;
			mirror.renderer.enabled = toggle;
		}
	}
}
