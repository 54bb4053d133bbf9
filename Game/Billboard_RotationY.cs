/*
 * Each frame keeps only the camera's yaw and adds 180 degrees, so the object stays upright and
 * turns about Y alone.
 */
using UnityEngine;

public class Billboard_RotationY : MonoBehaviour
{
	private void Update()
	{
		base.transform.rotation = Quaternion.Euler(0f, 180f + Camera.main.transform.rotation.eulerAngles.y, 0f);
	}
}
