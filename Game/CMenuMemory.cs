/*
 * An mgCStack subtype; BackMemory returns this same stack.
 */
using UnityEngine;

public class CMenuMemory : mgCStack
{
	public CMenuMemory InheritMemory(int s = -1)
	{
		return null;
	}

	public CMenuMemory BackMemory(int back_num = 1)
	{
		return this;
	}
}
