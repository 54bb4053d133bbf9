using UnityEngine;

public class SetCharacterAlpha : MonoBehaviour {
	
	private float alpha = 0.5f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha runs from 0 at the left screen edge to 1 at the right. For example, x = 480 on a
		// 960-wide screen gives 0.5.
		alpha = Input.mousePosition.x / Screen.width;
		
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach (Renderer r in renderers) {
			// Reading materials returns per-renderer instances, so shared material assets keep
			// their own alpha.
			foreach (Material m in r.materials) {
				Color c = m.color;
				c.a = alpha;
				m.color = c;
			}
		}
	}
}
