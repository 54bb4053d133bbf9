/*
 * Sets the value to 3.14 at Start, then logs it every frame.
 */
using UnityEngine;

public class gbase03 : gbase02<float>
{
	private void Start()
	{
		this.buf = 3.14f;
	}

	private void Update()
	{
		this.Print();
	}
}
