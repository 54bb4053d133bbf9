/*
 * Receives the presses and clicks that no other UI object takes, because Start registers it as
 * UICamera's fall-through target, and exposes them through the static Instance.
 */
using UnityEngine;

public class BackEndCollider : MonoBehaviour
{
	static BackEndCollider _instance;
	bool _isPress;
	bool _isClick;
	
	public static BackEndCollider Instance
	{
		get { return _instance; }
		private set { _instance = value; }
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UICamera.fallThrough	= gameObject;
	}
	
	void OnDestroy()
	{
		Instance	= null;
	}
	
	public bool IsPress()
	{
		return _isPress;
	}
	
	public bool IsClick()
	{
		return _isClick;
	}

	void OnBeginInputUpdate()
	{
		// Cleared when each input update begins, so IsClick stays true only until the next one.
		_isClick	= false;
	}

	void OnPress(bool isPress)
	{
		_isPress	= isPress;
	}
	
	void OnClick()
	{
		_isClick	= true;
	}
}
