/*
 * Three-button set (center, left, right) for MessageWindowButtonSet. Labels and invokes come by
 * button index from the PrefabTag lists, and Prepare caches each invoke's BoxCollider after the
 * base Make has loaded the prefab.
 */
using UnityEngine;

class MessageWindow3SelectButton : MessageWindowButtonSet {
	public enum ButtonID {
		Center,
		Left,
		Right,
		
		/// <summary>
		/// Num is the button count, 3, which ButtonNum returns.
		/// </summary>
		Num
	}		
	
	private enum ListIndex {
		//Text
		Text_C = 0,
		Text_L = 1,
		Text_R = 2,
		//Invoke
		Invoke_C = 0,
		Invoke_L = 1,
		Invoke_R = 2,
	}
	
	BoxCollider[] _collider;
	
	public MessageWindow3SelectButton()
	{
	}
	
	public override int ButtonNum {
		get {
			return (int)ButtonID.Num;
		}
	}
	
	protected override UILabel GetLabel(int buttonNo)
	{
		// buttonNo is the list index directly: 0 is Center, 1 Left, 2 Right, so the prefab's lists
		// must use that order.
		return PrefabTag.textList[buttonNo];
	}
	
	protected override UIButtonInvoke GetInvoke(int buttonNo)
	{
		return PrefabTag.setInvokeList[buttonNo];
	}
	
	protected override BoxCollider GetCollider(int buttonNo)
	{
		return _collider[buttonNo];
	}
	
	protected override void Prepare()
	{
		// This runs from the base Make once PrefabTag is set, so GetInvoke can read setInvokeList
		// here.
		_collider = new BoxCollider[ButtonNum];
		for(int i = 0; i < _collider.Length; ++i) {
			_collider[i] = GetInvoke(i).gameObject.GetComponent<BoxCollider>();
		}
	}
}
