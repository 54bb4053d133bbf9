/*
 * Abstract base for window parts: subclasses supply Init, and the base stores active and twice-tap
 * list item callbacks, each a MonoBehaviour plus method name.
 */
using UnityEngine;

public abstract class WindowFunctionalPartBase {
	public abstract void Init ();
	
	protected MonoBehaviour activeObject = null;
	protected string activeMethod = null;

	protected MonoBehaviour twiceTapObject = null;
	protected string twiceTapMethod = null;
	



	public void SetActiveListItemDelegate(MonoBehaviour obj, string method) {
		activeObject = obj;
		activeMethod = method;
	}
	
	public void SetTwiceTapListItemDelegate(MonoBehaviour obj, string method) {
		twiceTapObject = obj;
		twiceTapMethod = method;
	}

}
