/*
 * Axis-aligned box kept as max and min corners; implicit conversions copy both to and from Unity
 * Bounds, and SetZero collapses them to the origin.
 */
using UnityEngine;

public struct mgVu0FBOX
{
	public Vector3 max;
	public Vector3 min;

	public mgVu0FBOX(Vector3 max, Vector3 min)
	{
		this.max = max;
		this.min = min;
	}
	public void Set(Vector3 max, Vector3 min)
	{
		this.max = max;
		this.min = min;
	}

	public void SetZero()
	{
		min = max = Vector3.zero;
	}

	public static implicit operator mgVu0FBOX(Bounds b) => new mgVu0FBOX(new Vector3(b.max.x, b.max.y, b.max.z), new Vector3(b.min.x, b.min.y, b.min.z));

	public static implicit operator Bounds(mgVu0FBOX b) => new Bounds(){
		max = b.max,
		min = b.min
	};
}
