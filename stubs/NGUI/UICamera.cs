// Small working replacement for the NGUI library: UICamera, on the camera that draws the UI. It keeps the input locks (by name,
// by system block) and the interface stack, and each frame turns the engine's touches (or mouse) into OnPress/OnDrag/OnClick/
// OnDoubleClick messages to the collider under the finger (fallThrough when none), copied to genericEventHandler.
// The device's back key (Escape) goes to the screen on top of the interface stack (the game's IPhysicalBackButton:
// OnClickPhysicalBackButton), unless it lets the quit dialog open (CanOpenQuitDialog), as it is with no screen on the
// stack: then the game's QuitDialogFlow opens it. The game's types are reached by name (they are not in this library).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Locks held by the system itself, apart from the named locks.</summary>
	public enum SystemBlock
	{
		QuitDialog,
		TouchBalloon,
	}

	/// <summary>Gets the messages of presses that hit no collider.</summary>
	public static GameObject fallThrough;
	/// <summary>Gets a copy of every message sent.</summary>
	public static GameObject genericEventHandler;
	/// <summary>Screen position of the touch being handled (the last one seen).</summary>
	public static Vector2 lastTouchPosition = Vector2.zero;
	/// <summary>Finger id of the touch being handled (-1 for the mouse).</summary>
	public static int currentTouchID = -1;
	/// <summary>Longest press, in seconds, that still counts as a flick.</summary>
	public static float flickSec = 0.25f;
	/// <summary>Writes every lock and unlock to the log.</summary>
	public static bool isBlockInputLog = false;

	/// <summary>A press that moves further than this (pixels) is a drag, not a click.</summary>
	public float clickDistance = 10f;
	/// <summary>Two clicks on one object within this many seconds make a double click.</summary>
	public float doubleClickSec = 0.25f;

	private static readonly Dictionary<string, int> sLocks = new Dictionary<string, int>();
	private static int sSystemBlock = 0;
	private static bool sSafeUnlockMode = false;
	private static readonly List<object> sInterfaces = new List<object>();
	private static int sLastFrame = -1;
	private static readonly List<UICamera> sCameras = new List<UICamera>();

	private class TouchState
	{
		public GameObject pressed;
		public Vector2 pos;
		public Vector2 start;
		public bool dragged;
		public GameObject lastClicked;
		public float lastClickTime = -100f;
	}

	private readonly Dictionary<int, TouchState> mTouches = new Dictionary<int, TouchState>();

	// ---- input locks ----

	/// <summary>Locks input under name (locks nest); returns how many locks name now holds.</summary>
	public static int LockInput(string name)
	{
		if (name == null) name = string.Empty;
		int count;
		sLocks.TryGetValue(name, out count);
		count++;
		sLocks[name] = count;
		if (isBlockInputLog) Debug.Log("UICamera.LockInput " + name + " (" + count + ")");
		return count;
	}

	/// <summary>Takes back one lock of name (all of them in safe unlock mode); returns how many name still holds.</summary>
	public static int UnlockInput(string name)
	{
		if (name == null) name = string.Empty;
		int count;
		if (!sLocks.TryGetValue(name, out count)) return 0;
		count = sSafeUnlockMode ? 0 : count - 1;
		if (count <= 0) sLocks.Remove(name);
		else sLocks[name] = count;
		if (isBlockInputLog) Debug.Log("UICamera.UnlockInput " + name + " (" + count + ")");
		return count;
	}

	/// <summary>All named locks held.</summary>
	public static int GetLockCount()
	{
		int total = 0;
		foreach (int n in sLocks.Values) total += n;
		return total;
	}

	/// <summary>True while any named or system lock is held: no new press is taken.</summary>
	public static bool IsBlockInput()
	{
		return GetLockCount() > 0 || sSystemBlock != 0;
	}

	/// <summary>On: drops every lock held so far (the temporary ones), and from then on one unlock frees a name whatever its count.</summary>
	public static void SetSafeUnlockMode(bool sw)
	{
		sSafeUnlockMode = sw;
		if (sw)
		{
			if (isBlockInputLog) Debug.Log("UICamera.SetSafeUnlockMode: clearing " + GetLockCount() + " locks");
			sLocks.Clear();
		}
	}

	public static void SystemLockInput(SystemBlock block)
	{
		sSystemBlock |= 1 << (int)block;
		if (isBlockInputLog) Debug.Log("UICamera.SystemLockInput " + block);
	}

	public static void SystemUnlockInput(SystemBlock block)
	{
		sSystemBlock &= ~(1 << (int)block);
		if (isBlockInputLog) Debug.Log("UICamera.SystemUnlockInput " + block);
	}

	// ---- interface stack ----

	/// <summary>Puts a screen on top of the interface stack; returns the stack's height.</summary>
	public static int PushInterface(object ui)
	{
		sInterfaces.Add(ui);
		return sInterfaces.Count;
	}

	/// <summary>Takes the screen (its topmost entry) off the interface stack; returns the stack's height.</summary>
	public static int PopInterface(object ui)
	{
		int i = sInterfaces.LastIndexOf(ui);
		if (i >= 0) sInterfaces.RemoveAt(i);
		return sInterfaces.Count;
	}

	// ---- events ----

	private void OnEnable()
	{
		if (!sCameras.Contains(this)) sCameras.Add(this);
	}

	private void OnDisable()
	{
		sCameras.Remove(this);
	}

	private void Update()
	{
		// One UI camera handles the input of a frame.
		if (sLastFrame == Time.frameCount) return;
		sLastFrame = Time.frameCount;

		Send(genericEventHandler, "OnBeginInputUpdate", null, false);
		if (fallThrough != genericEventHandler) Send(fallThrough, "OnBeginInputUpdate", null, false);

		if (Input.GetKeyDown(KeyCode.Escape) && !IsBlockInput()) PhysicalBackButton();

		if (Input.touchCount > 0)
		{
			Touch[] touches = Input.touches;
			for (int i = 0; i < touches.Length; i++)
			{
				Touch t = touches[i];
				bool down = t.phase == TouchPhase.Began;
				bool up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
				Process(t.fingerId, t.position, down, up);
			}
		}
		else
		{
			bool down = Input.GetMouseButtonDown(0);
			bool up = Input.GetMouseButtonUp(0);
			if (down || up || Input.GetMouseButton(0))
			{
				Vector3 m = Input.mousePosition;
				Process(-1, new Vector2(m.x, m.y), down, up);
			}
		}
	}

	private static void PhysicalBackButton()
	{
		object top = sInterfaces.Count > 0 ? sInterfaces[sInterfaces.Count - 1] : null;
		if (top != null && !(bool)top.GetType().GetMethod("CanOpenQuitDialog").Invoke(top, null))
		{
			top.GetType().GetMethod("OnClickPhysicalBackButton").Invoke(top, null);
			return;
		}
		System.Type flow = System.Type.GetType("QuitDialogFlow, Game");
		object dialog = flow != null ? flow.GetMethod("Get").Invoke(null, null) : null;
		if (dialog != null) flow.GetMethod("OpenQuitDialog").Invoke(dialog, null);
	}

	private void Process(int id, Vector2 pos, bool down, bool up)
	{
		TouchState t;
		if (!mTouches.TryGetValue(id, out t))
		{
			t = new TouchState();
			mTouches[id] = t;
		}
		currentTouchID = id;
		lastTouchPosition = pos;

		if (down)
		{
			t.pressed = null;
			t.dragged = false;
			t.start = pos;
			t.pos = pos;
			if (IsBlockInput()) return;
			t.pressed = Hit(pos);
			Send(t.pressed, "OnPress", true, true);
		}
		else if (t.pressed != null && pos != t.pos)
		{
			if ((pos - t.start).magnitude > clickDistance) t.dragged = true;
			Send(t.pressed, "OnDrag", pos - t.pos, true);
		}
		t.pos = pos;

		if (up && t.pressed != null)
		{
			GameObject pressed = t.pressed;
			t.pressed = null;
			Send(pressed, "OnPress", false, true);
			if (!t.dragged && Hit(pos) == pressed)
			{
				Send(pressed, "OnClick", null, true);
				float now = Time.unscaledTime;
				if (t.lastClicked == pressed && now - t.lastClickTime <= doubleClickSec)
				{
					Send(pressed, "OnDoubleClick", null, true);
					t.lastClicked = null;
				}
				else
				{
					t.lastClicked = pressed;
					t.lastClickTime = now;
				}
			}
		}
	}

	/// <summary>The object of the collider under the screen position, looking through the UI cameras from the one drawn last
	/// (highest depth) down, each seeing only its culling mask; else fallThrough.</summary>
	private static GameObject Hit(Vector2 pos)
	{
		sCameras.RemoveAll(c => c == null);
		List<Camera> cams = new List<Camera>();
		foreach (UICamera ui in sCameras)
		{
			Camera c = ui.camera;
			if (c != null && c.isActiveAndEnabled) cams.Add(c);
		}
		if (cams.Count == 0 && Camera.main != null) cams.Add(Camera.main);
		cams.Sort((a, b) => b.depth.CompareTo(a.depth));
		foreach (Camera cam in cams)
		{
			Rect view = cam.pixelRect;
			if (!view.Contains(pos)) continue;
			RaycastHit hit;
			Ray ray = cam.ScreenPointToRay(new Vector3(pos.x, pos.y, 0f));
			if (Physics.Raycast(ray, out hit, cam.farClipPlane - cam.nearClipPlane + 1f, cam.cullingMask) && hit.collider != null)
			{
				return hit.collider.gameObject;
			}
		}
		return fallThrough;
	}

	private static void Send(GameObject go, string message, object arg, bool copyToGeneric)
	{
		if (go != null)
		{
			if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
		if (copyToGeneric && genericEventHandler != null && genericEventHandler != go)
		{
			if (arg == null) genericEventHandler.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else genericEventHandler.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
