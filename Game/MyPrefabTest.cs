using UnityEngine;

/// <summary>
/// Creates one copy of the assigned prefab at start.
/// </summary>
public class MyPrefabTest : MonoBehaviour {

	public	GameObject	m_prefab;

	// Use this for initialization
	void Start () {
		Object.Instantiate(m_prefab);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
