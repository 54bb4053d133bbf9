/*
 * Holds a battle position as a control flag, a base position and a rotation.
 */
using UnityEngine;
public struct BTL_POS_INFO
{
	public ushort ctrl_flag;
	public Vector3 base_pos;
	public float baserot;
	public void Init()
	{
		this.ctrl_flag = 0;
		this.base_pos.Set(0f, 0f, 0f);
		this.baserot = 0f;
	}
}
