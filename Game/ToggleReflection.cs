using UnityEngine;

/// <summary>
/// Every click, or every touch as it begins, flips the mirror renderer's visibility.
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
		// touchCount stays above zero while a finger is held down, so only the touch's first
		// frame toggles.
		if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)){
			toggle = !toggle;
			mirror.renderer.enabled = toggle;
		}
	}
}
