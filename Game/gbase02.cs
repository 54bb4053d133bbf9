/*
 * A generic component that holds one value and logs it on Print.
 */
using UnityEngine;

public class gbase02<T> : MonoBehaviour
{
	public T buf;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Print()
	{
		Debug.Log(this.buf);
	}
}
