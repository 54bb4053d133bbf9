using UnityEngine;

/// <summary>
/// Button that calls a method, named by string, on another script when clicked. A zero delay calls it at
/// once through SendMessage; any other delay schedules it with Invoke.
/// </summary>
public class UIButtonInvoke : MonoBehaviour
{
	public MonoBehaviour	scriptWithMethodToInvoke;
	public string			methodToInvoke;
	public float			delay;

	// ボタンの呼び出し先の設定
	public static void SetInvokeParameter( UIButtonInvoke button, MonoBehaviour mono, string funcName, float time = 0.0f )
	{
		if( button == null ) {
			return;
		}
		button.scriptWithMethodToInvoke	= mono;
		button.methodToInvoke			= funcName;
		button.delay					= time;
	}

	// 呼び出し先情報の通りに呼び出す
	public static void PlayButtonInvokeInf( ButtonInvokeInf inf )
	{
		if( inf == null ) {
			return;
		}
		Call( inf.target, inf.invoke, inf.delaySecond );
	}

	private void OnClick()
	{
		if( enabled ) {
			PlayInvoke();
		}
	}

	// 呼び出し
	public void PlayInvoke()
	{
		Call( scriptWithMethodToInvoke, methodToInvoke, delay );
	}

	private static void Call( MonoBehaviour target, string method, float time )
	{
		if( target == null || string.IsNullOrEmpty( method ) ) {
			return;
		}
		if( time == 0f ) {
			target.SendMessage( method );
		}
		else {
			target.Invoke( method, time );
		}
	}
}
