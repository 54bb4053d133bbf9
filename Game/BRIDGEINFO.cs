using UnityEngine;

/// <summary>
/// One character on a hanging bridge: where it is, its speed, whether it stands on the bridge and
/// whether it makes it swing (and how much).
/// </summary>
public class BRIDGEINFO
{
	public Vector3	pos;
	public Vector3	velo;
	public bool		on;
	public bool		swing;
	public float	swing_amp;
}
