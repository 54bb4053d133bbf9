using UnityEngine;

/// <summary>
/// Update reads any-key input and does nothing with it.
/// </summary>
public class AddTestObject : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.anyKey)
		{
		}
	}
}


public class DummyMemGetter : MonoBehaviour
{

	public GameObject createTarget;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Makes a new clone on every frame any key is held, not once per press.
		if (Input.anyKey)
		{
			GameObject obj;
			Vector3 pos = new Vector3 (0, 0, 0);
			obj = Instantiate (createTarget, pos, Quaternion.identity) as GameObject;
		}
	}
}


public class RequestObjectInstance : MonoBehaviour
{
	public Transform prefab;
	private int instanceCount;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Two per frame until 200, stopping after 100 frames.
		if (instanceCount < 200)
		{	
			for (int i = 0; i < 2; i++) {
				// Lays them out in columns of 20, spaced 30 apart; e.g. count 45 lands at column
				// 2, row 5, which is (-100, -110, 500).
				Transform t = Instantiate (prefab, new Vector3 (-160 + (instanceCount / 20) * 30, -260 + (instanceCount % 20) * 30, 500), Quaternion.identity) as Transform;
				t.gameObject.SetActive (true);
				instanceCount++;
			}
		}
	}
}
