using UnityEngine;

/// <summary>
/// Serializable so Unity can assign these references in the inspector.
/// </summary>
[System.Serializable]
public class OneSelectButton{

	/// <summary>
	/// ボタンのゲームオブジェクト
	/// </summary>
	[SerializeField]
	public GameObject button = null;
	/// <summary>
	/// ボタンのフレームオブジェクト
	/// </summary>
	[SerializeField]
	public UISprite frame = null;
	/// <summary>
	/// ボタンのテキストオブジェクト
	/// </summary>
	[SerializeField]
	public UILabel text = null;

	/// <summary>
	/// Holds the component that sends this button's click on to its handler.
	/// </summary>
	[SerializeField]
	public UIButtonInvoke invoke = null;
}
