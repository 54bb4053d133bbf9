using UnityEngine;

/// <summary>
/// A spring between two HBNODE points. Its rest length is their distance when connected; Update
/// pulls (or pushes) both points by spring * (length - rest length).
/// </summary>
public class HBROPE
{
	private HBNODE node0;
	private HBNODE node1;
	private float spring;
	private float length;					// 自然長

	public void Connect(HBNODE n0, HBNODE n1)
	{
		node0 = n0;
		node1 = n1;
		Vector3 p0, p1;
		n0.GetPosition(out p0);
		n1.GetPosition(out p1);
		length = (p1 - p0).magnitude;
	}

	public void SetSpring(float k)
	{
		spring = k;
	}

	public void Update()
	{
		if (node0 == null || node1 == null)
		{
			return;
		}
		Vector3 p0, p1;
		node0.GetPosition(out p0);
		node1.GetPosition(out p1);
		Vector3 d = p1 - p0;
		float len = d.magnitude;
		if (len <= 0.0f)
		{
			return;
		}
		Vector3 f = d * (spring * (len - length) / len);
		node0.AddForce(f);
		node1.AddForce(-f);
	}
}
