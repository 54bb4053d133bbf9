/*
 * Keeps a static handle to the last awakened DebugFont component and exposes its GUIStyle, its
 * font and a fixed 2.2 by 2.2 scale.
 */
using UnityEngine;


public class DebugFont : MonoBehaviour
{
	static readonly Vector3 BETTER_SCALE = new Vector3(2.2f, 2.2f, 1);
	
	static DebugFont _instance;
	
	public GUIStyle _defaultStyle;
	
	
	public static DebugFont Instance
	{
		get { return _instance; }
		
		private set { _instance = value; }
	}

	public static Vector3 GetBetterScale() { return BETTER_SCALE; }
	
	
	public GUIStyle DefaultStyle {
		get { return _defaultStyle; }
	}

	public Font Font {
		get { return DefaultStyle.font; }
	}
	
	private void Awake()
	{
		Instance = this;
	}
	
	private void OnDestroy()
	{
		// OnDestroy clears the handle even if a later instance has replaced it, so Instance can
		// become null while that later instance is still alive.
		Instance = null;
	}
}
