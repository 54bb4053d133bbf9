using UnityEngine;

public class FlickerLight : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A fresh random intensity every frame gives the flicker; the range is narrow.
		transform.GetComponent<Light>().intensity = Random.Range( 0.5f, 0.6f ); 
	}
}
