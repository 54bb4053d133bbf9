/*
 * Per-character slip state; Init zeroes slip_vec, slip_rate and prev_slip but leaves flag and
 * old_vec unchanged.
 */
using UnityEngine;

public class CCTRL_SLIP : CppClass
{
	public int flag;
	public float slip_rate;
	public Vector3 slip_vec;
	public Vector3 old_vec;
	public int prev_slip;

	public CCTRL_SLIP()
	{
	}

	public void Init()
	{
		this.slip_vec = Vector3.zero;
		this.slip_rate = 0f;
		this.prev_slip = 0;
	}
}
