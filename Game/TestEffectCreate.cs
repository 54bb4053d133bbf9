using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; Start and Update do nothing, and CreateEffect is private and never called
/// here.
/// </summary>
public class TestEffectCreate : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}


	private void CreateEffect ()
	{
		Debug.Log ("CreateEffectStart!");
	}
}
