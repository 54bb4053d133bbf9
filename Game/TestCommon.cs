/*
 * Returns the named component on a scene object found by name; throws if either is absent.
 */
using UnityEngine;

public class TestCommon : MonoBehaviour
{
	public static T FindComponent<T>( string objName, string componentName ) where T : Component
	{
		GameObject g;
		
		g = GameObject.Find(objName);
		if (g != null)
		{
			T com = g.GetComponent(componentName) as T;
			if (com != null)
			{
				return com;
			}
		}
		throw new System.Exception();
	}
}
