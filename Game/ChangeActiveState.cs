/*
 * On a press, but not on a release, deactivates InactiveObject and then activates activeObject.
 * Start only logs missing references, and OnPress skips whichever one is null.
 */
using UnityEngine;

public class ChangeActiveState : MonoBehaviour {	
	public GameObject activeObject;
	public GameObject InactiveObject;
		
	// Use this for initialization
	void Start () {
		if (activeObject == null) {
			Debug.LogError ("activeObject is null");
		}
		if (InactiveObject == null) {
			Debug.LogError ("InactiveObject is null");
		}
	}
		
	void OnPress (bool isPressed){
		if(isPressed)
		{
			if(InactiveObject != null)
			{
				InactiveObject.SetActive(false);
			}
			
			if(activeObject != null)
			{	
				activeObject.SetActive(true);
			}
		}
	}
	

}
