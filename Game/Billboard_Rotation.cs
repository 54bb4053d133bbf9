/*
 * Each frame copies the main camera's rotation, then yaws 180 degrees so the object faces back
 * toward the camera.
 */
using UnityEngine;

public class Billboard_Rotation : MonoBehaviour
{
	private void Update()
	{
		base.transform.rotation = Camera.main.transform.rotation;
		base.transform.Rotate(0f, 180f, 0f);
	}
}
