/// <summary>
/// Flow用の制御クラス
/// </summary>
public class StateFlowBase : UnityEngine.MonoBehaviour, IControlTouchObject {
	//システム側から有効化/無効化を行うのに使用する
	public bool enableState {
		// enableState mirrors the component's enabled flag.
		get { return enableStateComponent;}
		set {
			// enabled is written only when the value changes. Because the mirror starts false, the
			// first assignment of true always writes enabled.
			if ( enableStateComponent != value ) {
				enabled = value;
				enableStateComponent = value;
			}	
		}
	}
	private bool enableStateComponent = false; 

	//StartMenuの開始かどうか判定する
	public bool updateStatus = false;

	//終了時の呼び出し中のフラグ
	private bool IsQuitCalled = false;

	//画面移動終了時のハンドラ通知を行ったかどうかのフラグ
	protected bool isRunFinishDelegate = false;

	public StateExitDelegate finishDelegate;

	public delegate void BackMethod();
	public delegate void CloseMethod();
	public delegate void BringBackMethod(int type);

	#region FlowControl
	public virtual void StartMenu()
	{
	}

	//FieldNGUIの戻ってきた時でも呼ばれる
	public virtual void Begin()
	{
		//Beginごとにフラグを初期化する
		isRunFinishDelegate = false;

		//手動で終了フラグもオフにしておく
		IsQuitCalled = false;
	}

	//FieldNGUIの戻ってきた時でも呼ばれる
	public virtual void End()
	{
		// Clearing updateStatus stops Update from calling UpdateStatus until something sets the
		// flag again.
		updateStatus = false;
	}
	#endregion

	#region Update

	/// <summary>
	/// 前処理
	/// </summary>
	void Update()
	{
		// Nothing runs outside play mode.
		if(!UnityEngine.Application.isPlaying) {
			return;
		}

		if(updateStatus) 
		{
			UpdateStatus(); 
		}
	}

	/// <summary>
	/// 実処理
	/// </summary>
	protected virtual void UpdateStatus()
	{
	}
	#endregion

	#region EndCondition
	public void CallQuit()
	{
		//終了処理を2回以上実行しないフラグ
		if(IsQuitCalled) {
			return;
		}
		Quit();
		// The flag is set after Quit returns. Begin clears it, so a flow can be quit again after
		// it restarts.
		IsQuitCalled = true;
	}
	protected virtual void Quit()
	{
	}

	public bool CheckQuitEnd()
	{
		// A flow that was never asked to quit reports true, so a caller waiting on several flows
		// only waits for the ones that were asked to quit.
		bool ans = true;
		if( IsQuitCalled ) {
			ans = IsQuitEnd();
		}
		return ans;
	}

	protected virtual bool IsQuitEnd()
	{
		return true;
	}
	#endregion

	#region ButtonsEvent
	public virtual void BringInBack( int type )
	{
	}

	public virtual void BackButton()
	{
	}

	public virtual void CloseButton()
	{
		CallQuit();
	}

	public virtual void MoveWindowAndDisablePanelFinish()
	{
		// Once the window move has finished, this flow's panels are turned off.
		EnableUIPanel(false);
	}
	#endregion

	public void SetExitDelegate( StateExitDelegate delgateFunc )
	{
		finishDelegate = delgateFunc;
	}

	protected virtual void EnableUIPanel(bool sw)
	{
	}

	public virtual void DownScreenBrightness()
	{
	}

	// 暗い色で重ねる。連続でやると暗い色で上書きしてしまうので、連続してる分は戻す
	public virtual void AddDownScreenBrightness()
	{
	}

	public virtual void ResetScreenBrightness()
	{
	}

	public virtual void ForceResetScreenBrightness()
	{
	}

	public virtual void ChangeScreenBrightness( bool sw )
	{
		// true dims the screen one level; false undoes one level.
		if( sw )
		{ DownScreenBrightness(); }
		else
		{ ResetScreenBrightness(); }
	}
}
