/*
 * Drives the accompanied NPC talk button as a small state machine over an
 * AccompaniedNPCButtonWindow. Begin starts loading the window and enters Init. Later UpdateStatus
 * calls go through Init and Begin, which wait for the window to load and be created, then reset
 * every flag and settle in WaitCommand. Outside code queues show/hide and face changes with
 * SetDisplayNPCTalkButton, and only WaitCommand applies them. A press on the button reaches
 * SetRequest; callers poll IsRequestTalkNPC and clear it with ClearRequest. Quit clears the flags
 * and slides the window out before destroying it.
 */
using UnityEngine;

/// <summary>
///  フィールド状態：同行NPC情報フロー制御クラス
/// </summary>
public class AccompaniedNPC : StateFieldFlowBase<AccompaniedNPC, AccompaniedNPCStatus>
{
	/// <summary>
	/// 現在ウインドウ
	/// </summary>
    public AccompaniedNPCButtonWindow currentWindow;

	/// <summary>
	/// 話しかけリクエスト時のフラグ
	/// </summary>
	private bool requestToTalk = false;
	
	/// <summary>
	/// NPCとの会話決定時の画面遷移で使用
	/// </summary>
	private bool exceptionalTalkMode = false;
	
	/// <summary>
	/// NPCのボタン状態更新フラグ
	/// </summary>
	private bool updateNPCTalk = false;
	
	/// <summary>
	/// NPCのボタン表示リクエストフラグ
	/// </summary>
	private bool requestTalkButton = false;
	
	/// <summary>
	/// リクエストされたNPCのID
	/// </summary>
	private int requestNpcId = -1;

	/// <summary>
	/// NPCのボタン表示中のフラグ
	/// </summary>
	private bool visibleNPCTalkButton = false;

	/// <summary>
	/// UIパネルの表示状態
	/// </summary>
    private bool visibleUI = true;

	/// <summary>
	/// 表示中のNPCのID（未登録は-1を指定）
	/// </summary>
    private int visibleNpcId = -1;

	private void Awake()
	{
		// The button window later reaches this instance through
		// StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get() when it is pressed.
		base.InitInstance(this);
	}

	/// <summary>
	/// ボタンの初期化
	/// </summary>
	public override void StartMenu()
	{
		// Both entry points share Begin, so StartMenu resets the flow the same way.
		Begin();
	}
	
	public override void Begin()
	{
		base.Begin();
		// Loading may finish on a later update; the Init state polls IsLoaded before creating the
		// window.
		currentWindow.Load();

		oldStatus = AccompaniedNPCStatus.Idling;
		currentStatus = AccompaniedNPCStatus.Init;
		updateStatus = true;
		EnableUIPanel(true);
	}
	
	public override void End()
	{
		base.End();
		updateStatus = false;
	}

	/// <summary>
	/// 抽象メソッド
	/// </summary>
	protected override void UpdateStatus()
	{
		// Init and Begin each wait on the window, WaitCommand applies queued button requests, and
		// Exit calls the finish delegate once.
		switch (currentStatus)
		{
		  case AccompaniedNPCStatus.Init:
			// Returning here also skips ChangeNextStatus, so the status stays Init until loading
			// completes.
			if (!currentWindow.IsLoaded) {
				return;
			}
			// The guard keeps a window that already exists from being created a second time.
			if (!currentWindow.IsCreateWindow)
			{
				currentWindow.CreateStart ();
			}
			// Begin is entered even while creation is still running; Begin then waits on
			// IsCreateWindow.
			SetNextStatus (AccompaniedNPCStatus.Begin);
		    break;
		  case AccompaniedNPCStatus.Begin:
		    if (currentWindow.IsCreateWindow)
			{
				// Flags left by an earlier session are cleared before commands are accepted.
				ClearRequest();
				ClearExceptionalTalkMode();
				ClearVisibility();
				ClearNPCTalkButton();
				SetNextStatus (AccompaniedNPCStatus.WaitCommand);
			}
		    break;
		  case AccompaniedNPCStatus.WaitCommand:
			UpdateNPCTalkButton();
		    break;
		  case AccompaniedNPCStatus.End:
		    break;
		  case AccompaniedNPCStatus.Finish:
		    SetNextStatus(AccompaniedNPCStatus.Exit);
		    break;
		  case AccompaniedNPCStatus.Exit:
			// Exit stays current on later updates, so this flag keeps the delegate from firing
			// more than once.
			if (!isRunFinishDelegate)
			{
				if (finishDelegate != null)
				{
					finishDelegate();
				}
				isRunFinishDelegate = true;
			}
		    break;
		}
		ChangeNextStatus();
	}
	
	public override void BackButton()
	{
		
	}
	
	/// <summary>
	/// 子クラスからの終了処理呼出し
	/// ウインドウの破棄処理完了を待って終了
	/// </summary>
	protected override void Quit()
	{
		ClearRequest();
		ClearExceptionalTalkMode();
		ClearVisibility();
		ClearNPCTalkButton();
		currentWindow.MoveWindowAndDestroy();
	}

	/// <summary>
	/// 親クラスからの呼出し
	/// ウインドウの終了処理開始
	/// </summary>
	public override void CloseButton()
	{
		base.CloseButton();
	}
	
	/// <summary>
	/// 一つ前に戻る.
	/// （ここでは何もしない）
	/// </summary>
	public override void BringInBack(int type)
	{
		
	}
	
	private void MoveWindowAndDestroyFinish()
	{
    }
	
	/// <summary>
	/// NPCとの会話決定待ちかを問い合わせ
	/// </summary>
	public bool IsReadyToUse()
	{
		// This is true only in WaitCommand, which means the window exists and the flags have been
		// reset.
		bool ret = false;
		if(currentStatus == AccompaniedNPCStatus.WaitCommand)
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// NPCとの会話決定がされているかを問い合わせ
	/// </summary>
	public bool IsRequestTalkNPC()
	{
		bool ret = false;
		ret = requestToTalk;
		return ret;
	}
	
	/// <summary>
	/// NPCとの会話決定フラグをクリア
	/// </summary>
	public void ClearRequest()
	{
		requestToTalk = false;
	}

	/// <summary>
	/// NPCとの会話決定フラグをセット
	/// </summary>
	public void SetRequest()
	{
		requestToTalk = true;
		// In menu mode the talk is marked exceptional and FieldTopMenu is switched to that
		// display. SetUIVisibility(true) later undoes this.
		if (dq_main.MainLoopMode == LM.LM_MENU)
		{
			exceptionalTalkMode = true;
			StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().SetDisplayInExceptionalTalkMode(true);
		}
	}

	/// <summary>
	/// トップメニュー上で会話するかを問い合わせ
	/// </summary>
	public bool IsExceptionalTalkMode()
	{
		bool ret = false;
		if (exceptionalTalkMode)
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// トップメニュー上で会話状態フラグをクリア
	/// </summary>
	private void ClearExceptionalTalkMode()
	{
		exceptionalTalkMode = false;
	}

	/// <summary>
	/// パネル表示可否を設定
	/// </summary>
	public void SetUIVisibility(bool sw)
	{
		// This acts only on a change, so repeated calls with the same value do nothing.
		if (visibleUI != sw)
		{
			UIDebug.Log("SetUIVisibility:" + sw);
			if (sw)
			{
				currentWindow.ClearToggleStatus();
				currentWindow.EnableCollider(true);
				
				// Showing again undoes whichever hiding applied: the top-menu display for
				// exceptional talk, or otherwise the FieldGUIManager hide requests, when the
				// manager exists and IsControl.
				if (exceptionalTalkMode)
				{
					StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().SetDisplayInExceptionalTalkMode(false);
				}
				else
				{
					FieldGUIManager fgm = FieldGUIManager.Get();
					if( fgm != null && fgm.IsControl )
					{
						fgm.RestoreRequest(FieldGUIManager.HideRequestPatturn.HideTopPanel);
						fgm.RestoreRequest(FieldGUIManager.HideRequestPatturn.TalkNPC);
					}
				}
				exceptionalTalkMode = false;
			}
			else
			{
				// Hiding only disables the collider; the window itself is not moved.
				currentWindow.EnableCollider(false);
			}
			visibleUI = sw;
		}

	}

	/// <summary>
	/// パネル表示フラグをクリア
	/// </summary>
	private void ClearVisibility(bool sw = true)
	{
		// This sets the flag directly, without the collider and menu side effects of
		// SetUIVisibility.
		visibleUI = sw;
	}

	/// <summary>
	/// パネル表示状態を問い合わせ
	/// </summary>
	public bool IsVisibleUI()
	{
		return visibleUI;
	}

	/// <summary>
	/// NPCのボタン表示状態更新フラグをセット
	/// </summary>
	public void SetDisplayNPCTalkButton(bool sw, int npcId)
	{
		// This only records the request. The latest call wins until WaitCommand applies it.
		requestTalkButton = sw;
		requestNpcId = npcId;
		updateNPCTalk = true;
	}
	
	/// <summary>
	/// （NPCのボタン表示）リクエストに応じてボタンの状態を更新
	/// </summary>
	private void UpdateNPCTalkButton()
	{
		// A request stays pending while IsEnableMove is false. Example: the button is hidden and
		// the request is (true, 3), so the window slides in with face 3. A later request of (true,
		// 5) only swaps the face.
		if (updateNPCTalk && currentWindow.IsEnableMove())
		{
			updateNPCTalk = false;
			if (visibleNPCTalkButton != requestTalkButton)
			{
				if (requestTalkButton)
				{
					currentWindow.MoveWindow(true);
				}
				else
				{
					currentWindow.MoveWindow(false);
				}
				SetNPCTalkButtonFace(requestNpcId);
				visibleNPCTalkButton = requestTalkButton;
				visibleNpcId = requestNpcId;
			}
			else if (requestTalkButton && visibleNpcId != requestNpcId)
			{
				SetNPCTalkButtonFace(requestNpcId);
				visibleNpcId = requestNpcId;
			}
		}
	}
	
	/// <summary>
	/// NPCのボタン表示中のフラグをクリア
	/// </summary>
	private void ClearNPCTalkButton()
	{
		visibleNPCTalkButton = false;
		// -1 differs from any real id, so the next shown request always sets the face.
		visibleNpcId = -1;
	}

	/// <summary>
	/// NPCのボタン表示を更新
	/// </summary>
	private void SetNPCTalkButtonFace(int npcId)
	{
		currentWindow.SetButtonFace(npcId);
	}

	/// <summary>
	/// NPCのボタン表示状態を問い合わせ
	/// </summary>
	public bool IsVisibleNPCTalkButton()
	{
		return visibleNPCTalkButton;
	}
	
	/// <summary>
	/// SetRequest、UpdateNPCTalkButton処理を経由せずにNPCのボタンのOpen/Closeを行う
	/// </summary>
	public void SetVisibleTemporarily(bool sw)
	{
		// visibleNPCTalkButton is not updated here, so it can disagree with the screen until the
		// next request that changes visibility.
		if (sw)
		{
			currentWindow.MoveWindow(true);
		}
		else
		{
			currentWindow.MoveWindow(false);
		}
	}
	
	/// <summary>
	/// ボタンの向きを対象方向へ強制.
	/// </summary>
	public void Mirror()
	{
		currentWindow.Mirror();
	}
}
