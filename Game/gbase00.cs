/*
 * A serializable generic holder that logs its value after ">".
 */
using System;
using UnityEngine;

[Serializable]
public class gbase00<Type1>
{
	public Type1 buf;

	public void Printf()
	{
		Debug.Log(">" + this.buf);
	}
}
