//@summary ボタンの呼び出し先情報
using UnityEngine;

/// <summary>
/// Serializable so it can be edited in the inspector; the invoke field holds a method name as a
/// string, so renaming that method breaks the link silently.
/// </summary>
[System.Serializable]
public class ButtonInvokeInf{
		//@summary 呼び出し先のインスタンス
		public MonoBehaviour target;
		//@summary 呼び出すメソッド
		public string invoke;
		//@summary 呼び出しを遅らせる秒数
		/// <summary>
		/// 呼び出しを遅らせる秒数。
		/// 0.0fを渡すと遅延なし。
		/// </summary>
		public float delaySecond;
		public ButtonInvokeInf(MonoBehaviour mono,string str,float sec){
			target = mono;
			invoke = str;
			delaySecond = sec;
		}
		/// <summary>
		/// Unity needs a parameterless constructor to serialize this class.
		/// </summary>
		public  ButtonInvokeInf(){
			this.target = null;
			this.invoke = string.Empty;
			this.delaySecond = 0.0f;
		}
	}
