/*
 * Builds a button prefab under a parent, caches its PrefabTag and then calls the derived Prepare.
 * Subclasses supply the button count and the label, invoke and collider for each index. Make does
 * nothing while an instance exists, and Delete destroys it and clears both fields so Make can run
 * again. SetText, SetTapInvoke and SetEnableCollider go through the overrides, so they need Make
 * first.
 */
using UnityEngine;

//メッセージウインドウに表示するボタンセットのベース
class MessageWindowButtonSet {
	PrefabTag _prefabTag;
	GameObject _buttonInstance;
	
	public MessageWindowButtonSet()
	{
	}
	
	//ボタン数
	public virtual int ButtonNum {
		get {
			return 0;
		}
	}
	
	//Protectedプロパティ
	protected PrefabTag PrefabTag {
		// Only this class assigns the tag; derived classes can only read it.
		private set {
			_prefabTag = value;
		}
		get {
			return _prefabTag;
		}
	}
	
	public void Make(GameObject parentObj, string prefabFileName)
	{
		if(_buttonInstance != null) {
			return;
		}
		
		_buttonInstance = GUIUtility.CreatePrefabUI(parentObj, prefabFileName);
		Debug.Assert(_buttonInstance != null);
		
		// The tag is stored before Prepare because derived Prepare reads its lists.
		this.PrefabTag = _buttonInstance.GetComponent<PrefabTag>();
		Debug.Assert(this.PrefabTag != null);
		
		Prepare();
	}
	
	public void Delete()
	{
		if(_buttonInstance == null) {
			return;
		}
		
		GameObject.DestroyImmediate(_buttonInstance);
		_buttonInstance = null;
		PrefabTag = null;
	}
	
	public void SetActive(bool active)
	{
		_buttonInstance.SetActive(active);
	}
	
	public void SetText(int buttonNo, string str)
	{
		// Indices run from 0 to ButtonNum - 1; the assert flags any other value.
		Debug.Assert(0 <= buttonNo && buttonNo < ButtonNum);
		
		GetLabel(buttonNo).text = str;
	}
	
	public void SetTapInvoke(int buttonNo, MonoBehaviour script, string methodName)
	{
		Debug.Assert(0 <= buttonNo && buttonNo < ButtonNum);
		
		var uiInvoke = GetInvoke(buttonNo);
		// The button's invoke will call methodName on script when tapped, with no delay.
		uiInvoke.scriptWithMethodToInvoke = script;
		uiInvoke.methodToInvoke = methodName;
		uiInvoke.delay = 0.0f;
	}
	
	public void SetEnableCollider(int buttonNo, bool enable)
	{
		// No bounds assert here; an out-of-range index fails inside the derived collider lookup.
		GetCollider(buttonNo).enabled = enable;
	}
	
	public void SetEnableCollider(bool enable)
	{
		// With the base ButtonNum of 0 this loop does nothing.
		for(int i = 0; i < ButtonNum; ++i) {
			SetEnableCollider(i, enable);
		}
	}
	
	//派生でオーバーライドするメンバ
	
	protected virtual UILabel GetLabel(int buttonNo)
	{
		return null;
	}
	
	protected virtual UIButtonInvoke GetInvoke(int buttonNo)
	{
		return null;
	}
	
	protected virtual BoxCollider GetCollider(int buttonNo)
	{
		return null;
	}
	
	protected virtual void Prepare()
	{
	}
}
