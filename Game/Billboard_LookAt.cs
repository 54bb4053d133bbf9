/*
 * Each frame turns this object's forward axis to point at the main camera.
 */
using UnityEngine;

public class Billboard_LookAt : MonoBehaviour
{
	private void Update()
	{
		base.transform.LookAt(Camera.main.transform);
	}
}
