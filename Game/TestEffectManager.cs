using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; CreateEffect is public but has no body.
/// </summary>
public class TestEffectManager : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void CreateEffect ()
	{
	}
}
