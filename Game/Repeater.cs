using UnityEngine;

/// <summary>
/// 繰り返しが発生するオブジェクトにつけるインタフェース
/// </summary>
public class Repeater : MonoBehaviour
{
	// 自身
	void Update()
	{
		// リピート処理
		if(this.repeatObject != null) {
			// リピートオブジェクトを渡す
			this.repeatObject.Repeat(this);
		}
	}

	/// <summary>
	/// リピートを行いたいオブジェクトにセットして
	/// Updateを繰り返させるためのインタフェース
	/// </summary>
	public RepeatInterface repeatObject {
		get; set;
	}

	/// <summary>
	/// 繰り返し対象クラスが実立するインタフェース
	/// </summary>
	public interface RepeatInterface
	{
		/// <summary>
		/// リピート
		/// </summary>
		/// <param name="repeater"></param>
		void Repeat(Repeater repeater);
	}
}
