/*
 * Two-button set (left, right) for MessageWindowButtonSet. Labels and invokes are read by button
 * index from the PrefabTag lists, and Prepare caches each invoke's BoxCollider once the base Make
 * has loaded the prefab.
 */
using UnityEngine;

class MessageWindow2SelectButton : MessageWindowButtonSet {
	public enum ButtonID {
		Left,
		Right,
		
		/// <summary>
		/// Num is the button count, 2, which ButtonNum returns.
		/// </summary>
		Num
	}		
	
	private enum ListIndex {
		//Text
		Text_L = 100,
		Text_R = 101,
		//Invoke
		Invoke_L = 0,
		Invoke_R = 1,
	}
	
	BoxCollider[] _collider;
	
	public MessageWindow2SelectButton()
	{
	}
	
	public override int ButtonNum {
		get {
			return (int)ButtonID.Num;
		}
	}
	
	protected override UILabel GetLabel(int buttonNo)
	{
		// buttonNo is the list index directly: 0 is Left, 1 is Right.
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
		// The base Make calls this after setting PrefabTag, so GetInvoke can read setInvokeList
		// here.
		_collider = new BoxCollider[ButtonNum];
		for(int i = 0; i < _collider.Length; ++i) {
			_collider[i] = GetInvoke(i).gameObject.GetComponent<BoxCollider>();
		}
	}
}
