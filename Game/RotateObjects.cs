/*
 * Spins each listed transform every frame at the given degrees per second about its local axes.
 * The axes are applied in z, y, x order, and any axis with zero speed is skipped.
 */
using UnityEngine;

public class RotateObjects : MonoBehaviour
{
	public Setting[] animSettings;

	[System.Serializable]
	public class Setting
	{
		public Transform obj;
		public Vector3 speed;
	}
	void Update ()
	{
		foreach(Setting setting in animSettings) {
			if(setting.speed.z != 0) {
				setting.obj.Rotate(Vector3.forward * Time.deltaTime * setting.speed.z);
			}
			if(setting.speed.y != 0) {
				setting.obj.Rotate(Vector3.up * Time.deltaTime * setting.speed.y);
			}
			if(setting.speed.x != 0) {
				setting.obj.Rotate(Vector3.right * Time.deltaTime * setting.speed.x);
			}
		}
	}
}
