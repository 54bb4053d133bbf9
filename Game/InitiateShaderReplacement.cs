using UnityEngine;

public class InitiateShaderReplacement : MonoBehaviour {
	
	int frame;
	bool initialised;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (!initialised) {
			// After ten Updates this triggers InjectShader once, then stops counting.
			if (frame++ == 10) {
				GetComponent<InjectShader>().inject=true;
				initialised = true;
			}
		}
	}
}
