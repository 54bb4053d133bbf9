/// <summary>
/// Runs the clock, battery and money windows as one overlay through a status machine stepped by
/// UpdateStatus. Begin loads all three and enters Init, which waits until each is loaded, creates
/// any not yet created, and sets the money display from the party's money. The Begin status waits
/// until all three exist, initialises them, then animates them in or hides them at once depending
/// on canMoveStart, and settles in WaitCommand. The Enable and EnableImmediate methods show or hide
/// each window animated or instantly, and Quit tears them down.
/// </summary>
public class CommonOther : StateFieldFlowBase<CommonOther, CommonOtherStatus>, IUICommonSpecification02
{
	public CommonCurrentTime currentTimeWindow;
	public CommonBattery batteryWindow;
	public iMoneyWindow    moneyWindow;

    /// <summary>
    /// Read only when the Begin status completes, so it must be set before creation finishes to
    /// take effect.
    /// </summary>
    private bool moveStart = true;
    public bool canMoveStart
    {
        get { return moveStart; }
        set { moveStart = value; }
    }

	private void Awake()
	{
		InitInstance(this);
	}

	public override void Begin()
	{
		base.Begin();

		currentTimeWindow.Load();
		batteryWindow.Load();
		moneyWindow.Load();

		// ステート設定
		oldStatus			= CommonOtherStatus.Idling;
		currentStatus		= CommonOtherStatus.Init;
		updateStatus		= true;

		// UIパネルを有効にしておく
		EnableUIPanel(true);
	}

	public override void End()
	{
		base.End();

		updateStatus		= false;
	}

	protected override void UpdateStatus()
	{
        switch (currentStatus) {
        case CommonOtherStatus.Idling:
            {
                break;
            }
        case CommonOtherStatus.Init:
            {
                if (!currentTimeWindow.IsLoaded || !batteryWindow.IsLoaded || !moneyWindow.IsLoaded)
                {
                    // Returning rather than breaking skips ChangeNextStatus, so the status stays
                    // Init and the check repeats next update.
                    return;
                }

                // The IsCreateWindow checks keep a window from being created twice.
                if (!currentTimeWindow.IsCreateWindow)
                {
                    currentTimeWindow.CreateStart();
                }
                if (!batteryWindow.IsCreateWindow)
                {
                    batteryWindow.CreateStart();
                }
                if (!moneyWindow.IsCreateWindow)
                {
                    moneyWindow.CreateStart();
                }
                // The auto flag is cleared and the displayed amount is set once from the party's
                // money here.
                moneyWindow.SetAutoFlg(false);
                moneyWindow.SetDispMoney(user_param.GetPartyMoney());

                // 次へ
                SetNextStatus(CommonOtherStatus.Begin);
                break;
            }
        case CommonOtherStatus.Begin:
            {
                // Stays in Begin, re-checking each update, until all three windows have finished
                // creating.
                if (currentTimeWindow.IsCreateWindow && batteryWindow.IsCreateWindow && moneyWindow.IsCreateWindow)
                {
                    // ステータスの初期化
                    currentTimeWindow.Init();
                    batteryWindow.Init();
                    moneyWindow.Init();

                    if (canMoveStart)
                    {
                        EnalbeAll(true);
                    }
                    else
                    {
                        // Without the animated start, all three are forced hidden at once instead
                        // of being left as created.
                        EnableImmediateAll(false);
                    }

                    SetNextStatus(CommonOtherStatus.WaitCommand);
                }
                break;
            }
        case CommonOtherStatus.WaitCommand:
            {
                break;
            }
        case CommonOtherStatus.End:
            {
                break;
            }
        case CommonOtherStatus.Finish:
            {
                SetNextStatus(CommonOtherStatus.Exit);
                break;
            }
        case CommonOtherStatus.Exit:
            {
                // isRunFinishDelegate lets the finish callback fire at most once however long the
                // status stays at Exit.
                if (isRunFinishDelegate == false)
                {
                    if (finishDelegate != null)
                    {
                        finishDelegate();
                    }

                    isRunFinishDelegate = true;
                }
                break;
            }
        }

        ChangeNextStatus();
	}

	public override void BackButton()
	{
	}

	protected override void Quit()
	{
		// Clock and battery are destroyed at once, while the money window moves out before it is
		// destroyed.
		currentTimeWindow.DestroyImmediateWindow();
		batteryWindow.DestroyImmediateWindow();

		moneyWindow.MoveWindowAndDestroy();
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
	}


	protected override CommonOtherStatus GetStatusReadyToUse()
	{
		return(CommonOtherStatus.WaitCommand);
	}

	private void MoveWindowAndDestroyFinish()
	{
	}

	// 公開
	public IUICommonSpecification02 GetOther()
	{
		return(this);
	}

	public void EnableCurrentTime(bool sw)
	{
		currentTimeWindow.Enable(sw);
	}

	public void EnableBattery(bool sw)
	{
		batteryWindow.Enable(sw);
	}

	public void EnableGoldInHand(bool sw)
	{
		if(sw) {
			// The money window is shown and hidden with Open and Close, using the argument 0.
			moneyWindow.Open(0);
		}
		else {
			moneyWindow.Close(0);
		}
	}

	/// <summary>
	/// Animated variant; the clock and battery windows ignore a request that matches their current
	/// dispInScreen.
	/// </summary>
	public void EnalbeAll(bool sw)
	{
		EnableCurrentTime(sw);
		EnableBattery(sw);
		EnableGoldInHand(sw);
	}

	public void EnableImmediateCurrentTime(bool sw)
	{
		currentTimeWindow.EnableImmediate(sw);
	}

	public void EnableImmediateBattery(bool sw)
	{
		batteryWindow.EnableImmediate(sw);
	}

	public void EnableImmediateGoldInHand(bool sw)
	{
		if(sw) {
			moneyWindow.OpenImmediate();
		}
		else {
			moneyWindow.CloseImmediate();
		}
	}

	public void EnableImmediateAll(bool sw)
	{
		EnableImmediateCurrentTime(sw);
		EnableImmediateBattery(sw);
		EnableImmediateGoldInHand(sw);
	}
}
