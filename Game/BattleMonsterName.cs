/*
 * Runs a small status machine for the battle name window. Begin loads the window, resets the
 * status to Init and turns the UI panel on. UpdateStatus then waits in Init until the window has
 * loaded, starts creating it if needed, moves to Begin, and moves to Wait once creation is done,
 * where updateStatus is cleared. Each pass that isn't cut short ends in ChangeNextStatus, which
 * applies the status queued by SetNextStatus.
 */
using UnityEngine;

/// <summary>
/// バトル名称画面の処理を管理する.
/// </summary>
public class BattleMonsterName : StateBattleFlowBase<BattleMonsterName, BattleMonsterNameStatus> {
    /// <summary>バトル名称表示ウィンドウ</summary>
    public BattleMonsterNameWindow windowControl;

	private void Awake()
	{
		InitInstance(this);
	}

    /// <summary>
    /// スタートメニュー
    /// </summary>
    public override void StartMenu()
    {
        Begin();
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Begin()
	{
		base.Begin();

		// 始まり
		windowControl.Load();

		// Every Begin restarts the machine at Init, with Idling as the prior status.
		oldStatus = BattleMonsterNameStatus.Idling;
		currentStatus = BattleMonsterNameStatus.Init;

		updateStatus = true;

		EnableUIPanel(true);
	}

    /// <summary>
    /// 終了メニュー
    /// </summary>
    public override void End()
	{
	}

	/// <summary>
	/// ケーススタディ用
	/// </summary>
	protected override void UpdateStatus()
	{
        switch (currentStatus)
        {
            case BattleMonsterNameStatus.Idling:
                break;

			case BattleMonsterNameStatus.Init:
			// Returning here skips ChangeNextStatus, so the status stays Init and is checked again
			// on the next pass.
			if (windowControl.IsLoaded == false) return;
			// The move to Begin happens whether or not creation was started on this pass.
			if (windowControl.IsCreateWindow == false) {
				windowControl.CreateStart();
			}
			// 表示開始
			SetNextStatus( BattleMonsterNameStatus.Begin );
			break;
		case BattleMonsterNameStatus.Begin:
			// Begin is held until window creation reports done.
			if (windowControl.IsCreateWindow) {
				SetNextStatus( BattleMonsterNameStatus.Wait );
			}
			break;

		case BattleMonsterNameStatus.Wait:
			// Wait sets no next status, so the sequence ends here.
			updateStatus = false;
			break;

            case BattleMonsterNameStatus.End:
                break;

            case BattleMonsterNameStatus.Finish:
                break;

            case BattleMonsterNameStatus.Exit:
                break;

            default:
                break;
        }

        ChangeNextStatus();
    }

    /**
	 * 戻るボタンを押した
	 */
    public override void BackButton()
    {
    }

    /// <summary>
    /// 終了する
    /// </summary>
    protected override void Quit()
    {
    }

    /// <summary>
    /// ページを閉じるボタンを押した.
    /// </summary>
    public override void CloseButton()
    {
    }

    private void MoveWindowAndDestroyFinish()
    {
        // Turns the panel off again, the reverse of Begin.
        EnableUIPanel(false);
    }

    /// <summary>
    /// 戻ってくる
    /// </summary>
    public override void BringInBack(int type)
    {
    }

    /// <summary>
    /// クラス破棄時に呼ばれる処理.
    /// </summary>
    protected override void OnDestroyInner()
    {
        // The window reference is dropped only when leak measuring is on.
        if (UIDebug.IsMeasuresMemoryLeak)
        {
            windowControl = null;
        }

        base.OnDestroyInner();
    }
}
