/*
 * Holds the touch limit and wraps Unity's multi-touch switch as a property.
 */
using UnityEngine;

public static class MultiTouchManager {
	
	public const int TOUCH_MAX = 5;
	
	public static bool SystemEnabled
	{	
		get{ return Input.multiTouchEnabled;}
		set{ Input.multiTouchEnabled = value; }
	}
}
