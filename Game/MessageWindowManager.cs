/*
 * Singleton MonoBehaviour that survives scene loads, links its MessageWindow into its
 * MessageWindowControl in Awake and remembers the window's original parent. MoveWindowOnHierarchy
 * reparents the window under the scene object named "MessageWindowRoot". ResetWindowPosOnHierarchy
 * returns it to the saved parent, resets the controller, puts it off screen and deactivates it.
 * The static helpers check the chain of references and created state before callers use the
 * window. When DebugDefs.UI_FIELDNGUI_SCENE_OFF is set, Start hides the window and both move
 * methods return at once.
 */
using UnityEngine;

public class MessageWindowManager : MonoBehaviour
{
	public MessageWindowControl _controller;
	public MessageWindow _window;
	Transform _windowInitialPosOnHierarchy;
		
	static MessageWindowManager _instance = null;
	public MessageWindowControl Controller{
		get{
			return _controller;
		}
	}
	
	public MessageWindow WindowControl{
		get{
			return this.Controller.WindowControl;
		}
	}
			
	public static MessageWindowManager Instance {
		// Assigning null clears the slot; assigning a manager while one is registered trips the
		// assert.
		private set {
			if(value == null){
				_instance = null;
			}else{
				Debug.Assert(_instance == null);
				
				_instance = value;
			}
		}
		get {
			return _instance;
		}
	}
	
	public static bool IsMessageWindowUsable()
	{
		// Links are tested left to right, so each later test only runs when the earlier references
		// are non-null.
		if(Instance == null ||
			Instance.Controller == null || Instance.Controller.WindowControl == null || 
			!Instance.Controller.WindowControl.IsCreateWindow ||
			Instance.WindowControl == null || !Instance.WindowControl.IsCreateWindow) {
			return false;
		}
		
		return true;
	}
	
	public static bool IsOpened()
	{
		// Returns false rather than throwing when the window chain is not ready.
		if(!IsMessageWindowUsable()) return false;
		
		return Instance.Controller.IsOpened();
	}
	
	void Awake()
	{
		Debug.Assert(_controller != null);
		Debug.Assert(_window != null);
		
		UIDebug.Log("MessageWindowManager.Awake()");
		// Registering in Awake makes Instance available to other scripts' Start methods.
		Instance = this;
		DontDestroyOnLoad(gameObject);	//共通メッセージボックスプレハブの親は常に残しておく
		
		//初期化
		_controller.WindowControl = _window;
		
		//親オブジェクトを退避できるようにする
		_windowInitialPosOnHierarchy = _window.transform.parent;
	}
	
	void Start()
	{
		if(DebugDefs.UI_FIELDNGUI_SCENE_OFF) {
			//MessageWindowを非表示にする
			_window.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		// Clearing here lets a later manager register without tripping the Instance assert.
		Instance = null;
		UIDebug.Log("MessageWindowManager.OnDestroy()");
	}
	
	/// <summary>
	/// The window is activated before reparenting, and it is put off screen under the root, as a
	/// close leaves it, until its first open brings it to the root's origin.
	/// </summary>
	public void MoveWindowOnHierarchy()
	{
		if(DebugDefs.UI_FIELDNGUI_SCENE_OFF) {
			return;
		}
		
		GameObject rootObj = GetRootGameObject();
		
		_window.gameObject.SetActive(true);
		_window.transform.parent = rootObj.transform;
		_window.SetOutScreenPos();
	}
	
	public void ResetWindowPosOnHierarchy()
	{
		//退避していた場所に戻す
		if(DebugDefs.UI_FIELDNGUI_SCENE_OFF) {
			return;
		}
		// The saved parent is restored before the controller is reset and the window is moved off
		// screen and hidden.
		_window.transform.parent = _windowInitialPosOnHierarchy;
		Controller.Reset();
		_window.SetMessageWindowPosition(MessageWindow.GetPosFromPosition(MessageWindow.Position.OutOfScreen));
		
		_window.gameObject.SetActive(false);
	}
	
	public GameObject GetRootGameObject()
	{
		// GameObject.Find matches only active objects, so the root must be active when this is
		// called.
		GameObject rootObj = GameObject.Find("MessageWindowRoot");
		Debug.Assert(rootObj != null);
		
		return rootObj;
	}
}
