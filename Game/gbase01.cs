/*
 * At Start, fills three gbase00 holders with an int, a string and a float, logging ">32", ">Hello"
 * and ">4.5".
 */
using UnityEngine;

public class gbase01 : MonoBehaviour
{
	public gbase00<int> g1 = new gbase00<int>();

	public gbase00<string> g2 = new gbase00<string>();

	public gbase00<float> g3 = new gbase00<float>();

	private void Start()
	{
		this.g1.buf = 32;
		this.g2.buf = "Hello";
		this.g3.buf = 4.5f;
		this.g1.Printf();
		this.g2.Printf();
		this.g3.Printf();
	}

	private void Update()
	{
	}
}
