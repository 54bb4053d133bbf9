using UnityEngine;

public abstract class UnityMapObject {
	/// <summary>
	/// ゲームオブジェクトのTransformを得ます.
	/// </summary>
	public Transform node { get; private set; }
	
	/// <summary>
	/// 親
	/// </summary>
	Transform nodeParent;
	
	protected UnityMapObject() {
		this.node = null;		
	}

	/// <summary>
	/// ゲームオブジェクトの初期化
	/// </summary>
	/// 他からは使わないでください.
	/// 使う場合はベースクラスのInitObjectを必ず呼んでください.
	protected virtual void InitObject(Transform t) {
		this.node = t;
		this.nodeParent = t.parent;
	}

	/// <summary>
	/// ゲームオブジェクトをアクティブ化する
	/// </summary>
	public void SetActive(bool active) {
		// node is null until InitObject runs, so calling this before initialisation throws.
		GameObject gameObject = this.node.gameObject;
		// Only calls SetActive when the state actually changes, avoiding redundant hierarchy
		// updates.
		if (gameObject.activeSelf != active) {
			gameObject.SetActive(active);
		}
	}

}
