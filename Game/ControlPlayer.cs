/*
 * Drives the object from mouse and touch input. The turn rate dangle and speed lose 5% each frame.
 * Holding the mouse in the upper half of the screen adds speed, and in the lower half turns left
 * or right. The object then moves along its heading and is placed one unit above whatever a
 * downward raycast hits.
 */
using UnityEngine;

public class ControlPlayer : MonoBehaviour {
	
	float angle,dangle,speed;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		dangle *= 0.95f;
		speed *= 0.95f;

		if (Input.GetMouseButton(0)) {
			if (Input.mousePosition.y > Screen.height/2) {
				speed += 0.01f;
			} else {
				if (Input.mousePosition.x < Screen.width/2) {
					dangle -= 0.1f;
				} else {
					dangle += 0.1f;
				}
			}
		}
		
		float dyaw = 0.0f;
		float dpitch = 0.0f;
		foreach (Touch touch in Input.touches){
			float difX = touch.position.x - Screen.width/2;
			float difY = touch.position.y - Screen.height/2;
			if (difY < 0) {
				// Below the screen centre, touches steer by their horizontal offset; above it, the
				// steering is reversed. For example, 100 px right of centre and below adds 0.1 to
				// dangle.
				dyaw += difX*0.001f;
			} else {
				dyaw -= difX*0.001f;
			}
			dpitch += difY*0.0001f;
			
		}
		
		dangle += dyaw;
		speed += dpitch;
		
		angle += dangle;
		
		transform.position += new Vector3(Mathf.Sin(angle*Mathf.Deg2Rad), 0, Mathf.Cos(angle*Mathf.Deg2Rad))*speed;
		transform.rotation = Quaternion.Euler(0, angle, 0);
		
		RaycastHit hit;
		
		if (Physics.Raycast(transform.position, -transform.up,out hit)) {
			transform.position = new Vector3(transform.position.x, hit.point.y+1, transform.position.z);
		}

	}

}
