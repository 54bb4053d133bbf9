/*
 * Wraps a raycast hit with a float key so hit lists sort ascending by key.
 */
using System;
using UnityEngine;
public class SortRaycastHit : IComparable{
	public RaycastHit hit;
	public float sort;
	
	public SortRaycastHit()
	{
	}

	public int CompareTo (object obj)
	{
		SortRaycastHit	c = (SortRaycastHit)obj;
		
		if(this.sort > c.sort )
		{
			return 1;	
		}
		else if(this.sort < c.sort )
		{
			return -1;		
		}
		return 0;
	}
}
