/// <summary>
/// Runs the field character tab screen through a status machine: a player status window, the
/// character tab, the party bag and two optional close buttons. Begin loads all five windows. Init
/// waits until they are loaded and creates them, skipping the two buttons when btnEnable is false.
/// The Begin status waits for creation, sets IsReady, optionally slides windows in, and settles in
/// WaitCommand. Quit moves each window out and destroys it, and MoveWindowAndDestroyFinish counts
/// those completions before disabling the UI panel. Other methods swap which close button is shown,
/// rebind the close button's action, and lock or restore input on the tab and bag.
/// </summary>
public class FieldCharacterTab : StateFieldFlowBase<FieldCharacterTab, FieldCharacterTabStatus> {

    /// <summary>
    /// Count of finish reports expected when buttons are enabled; MoveWindowAndDestroyFinish
    /// subtracts the two button windows otherwise.
    /// </summary>
    private const int FinishWindowCount = 5;

	public FieldCharacterTabPlayerStatusWindow characterTabStatus;
	public FieldCharacterTabWindow             characterTab;
	public FieldBackCloseButtonWindow          backCloseBtn;
	public FieldCloseButtonWindow              closeBtn;
    public FieldPartyBagWindow                 partyBag;
	/// <summary>
	/// Reset in Init, so each run counts only its own teardown.
	/// </summary>
	private int                                finishCallCount;
	private bool btnEnable;

    private bool moveStart = true;
    public bool canMoveStart
    {
        get { return moveStart; }
        set { moveStart = value; }
    }
	
	public bool IsReady { get; private set; }

	public void BeginNoBtn()
	{
		Begin();
		// Begin sets btnEnable to true, so it must be cleared after the call; the button windows
		// are still loaded but never created.
		btnEnable = false;
	}

	private void Awake()
	{
		InitInstance(this);
	}

	public override void Begin()
	{
		base.Begin();

		IsReady = false;

		characterTabStatus.Load();
		characterTab.Load();
		backCloseBtn.Load();
		closeBtn.Load();
        partyBag.Load();

		// ステート設定
		oldStatus			= FieldCharacterTabStatus.Idling;
		currentStatus		= FieldCharacterTabStatus.Init;
		updateStatus		= true;

		// UIパネルを有効にしておく
		EnableUIPanel(true);
		btnEnable = true;
	}

	public override void End()
	{
		base.End();

		updateStatus		= false;
	}

	protected override void UpdateStatus()
	{
        switch (currentStatus) {
        case FieldCharacterTabStatus.Idling:
            {
                break;
            }
        case FieldCharacterTabStatus.Init:
            {
                // Returning skips ChangeNextStatus, so the status stays Init and the check retries
                // next update.
                if (!characterTabStatus.IsLoaded
                    || !characterTab.IsLoaded
                    || !backCloseBtn.IsLoaded
                    || !closeBtn.IsLoaded
                    || !partyBag.IsLoaded)
                {
                    return;
                }

                finishCallCount = 0;

                characterTabStatus.CreateStart();
                characterTab.CreateStart();
                if (btnEnable)
                {
                    backCloseBtn.CreateStart();
                    closeBtn.CreateStart();
                }
                partyBag.CreateStart();

                // 次へ
                SetNextStatus(FieldCharacterTabStatus.Begin);
                break;
            }
        case FieldCharacterTabStatus.Begin:
            {
                // IsReady makes the ready work run once; each break leaves the status at Begin
                // until the next check passes.
                if (!IsReady)
                {
                    if (!characterTabStatus.IsCreateWindow)
                        break;
                    if (!characterTab.IsCreateWindow)
                        break;
                    if (btnEnable && !backCloseBtn.IsCreateWindow)
                        break;
                    if (btnEnable && !closeBtn.IsCreateWindow)
                        break;
                    if (!partyBag.IsCreateWindow)
                        break;
                    
                    IsReady = true;

                    // Only the close button slides in here; the back-close button stays out until
                    // SetOutCloseInBackClose swaps them.
                    if (canMoveStart)
                    {
                        characterTabStatus.MoveWindow(true);
                        characterTab.MoveWindow(true);
                        if (btnEnable)
                        {
                            closeBtn.MoveWindow(true);
                        }
                    }
                    SetNextStatus(FieldCharacterTabStatus.WaitCommand);
                }
                break;
            }
        case FieldCharacterTabStatus.WaitCommand:
            {
                break;
            }
        case FieldCharacterTabStatus.End:
            {
                break;
            }
        case FieldCharacterTabStatus.Finish:
            {
                SetNextStatus(FieldCharacterTabStatus.Exit);
                break;
            }
        case FieldCharacterTabStatus.Exit:
            {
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
		characterTabStatus.MoveWindowAndDestroy();
		characterTab.MoveWindowAndDestroy();
		// The button windows are created only when btnEnable is true, so only then are they torn
		// down.
		if(btnEnable)
		{
			backCloseBtn.MoveWindowAndDestroy();
			closeBtn.MoveWindowAndDestroy();
		}
		partyBag.MoveWindowAndDestroy();
	}

	protected override bool IsQuitEnd()
	{
		bool quit = false;
		// Quitting counts as complete once none of the five windows still reports a created
		// window.
		if(characterTabStatus.IsCreateWindow == false && 
		   characterTab.IsCreateWindow == false &&
		   backCloseBtn.IsCreateWindow == false &&
		   closeBtn.IsCreateWindow == false &&
		   partyBag.IsCreateWindow == false) {
			quit = true;
		}
		return(quit);
	}

	public override void CloseButton()
	{
		base.CloseButton();
	}

	public override void BringInBack(int type)
	{
	}


	protected override FieldCharacterTabStatus GetStatusReadyToUse()
	{
		return(FieldCharacterTabStatus.WaitCommand);
	}

	private void MoveWindowAndDestroyFinish()
	{
		finishCallCount++;

		UIDebug.Log("finishCallCount=" + finishCallCount);
		// Runs once per destroyed window; the UI panel is disabled once every destroyed window
		// has called, the two button windows counting only when btnEnable is true.
		if(finishCallCount >= (btnEnable ? FinishWindowCount : FinishWindowCount - 2)) {
			EnableUIPanel(false);
		}
	}

	/// <summary>
	/// Each swap method does nothing when buttons are disabled; MoveWindow(true) is the same call
	/// Begin uses to bring windows in.
	/// </summary>
	public void SetOutCloseInBackClose()
	{
		if(btnEnable) {
			closeBtn.MoveWindow(false);
			backCloseBtn.MoveWindow(true);
		}
	}

	public void SetInCloseOutBackClose()
	{
		if(btnEnable) {
			closeBtn.MoveWindow(true);
			backCloseBtn.MoveWindow(false);
		}
	}

	public void SetOutCloseOutBackClose()
	{
		if(btnEnable) {
			closeBtn.MoveWindow(false);
			backCloseBtn.MoveWindow(false);
		}
	}

	public bool IsThereCloseOrBackClose()
	{
		bool ret = false;
		float closeFactor = closeBtn.GetMoveWindowFactor();
		float backCloseFactor = backCloseBtn.GetMoveWindowFactor();
		// True as soon as either button's move factor reaches 1.0; e.g. factors 0.5 and 1.0 give
		// true.
		if (1.0f <= closeFactor || 1.0f <= backCloseFactor)
		{
			ret = true;
		}
		return ret;
	}

	public bool CanOpenQuitDialog()
	{
		bool ret = false;
		// Allowed when both button windows exist and neither move factor has reached 1.0, or when
		// neither exists at all; any mix of present and missing references gives false.
		if (closeBtn.windowInstance != null && closeBtn.windowPrefabTag != null &&
			backCloseBtn.windowInstance != null && backCloseBtn.windowPrefabTag != null)
		{
			float closeFactor = closeBtn.GetMoveWindowFactor();
			float backCloseFactor = backCloseBtn.GetMoveWindowFactor();
			if (closeFactor < 1.0f && backCloseFactor < 1.0f)
			{
				ret = true;
			}
		}
		else if (closeBtn.windowInstance == null && closeBtn.windowPrefabTag == null && 
				 backCloseBtn.windowInstance == null && backCloseBtn.windowPrefabTag == null)
		{
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// The default -1 restores colors and input without selecting a character.
	/// </summary>
	public void RevertCharacterTabStatus(int charIndex = -1)
	{
		UnityEngine.Debug.Log("RevertCharacterTabStatus");
		
		RevertOnlyCharacterTabStatus(charIndex);
		RevertOnlyBagTabStatus();
	}
	
	public void RevertOnlyCharacterTabStatus(int charIndex = -1)
	{
		if (null != characterTab)
		{
			characterTab.ResetCharacterTabDefaultColor();
			characterTab.InputEnabled(true);
			// Only slots 0 to 3 are selected; any other value is ignored.
			if (0 <= charIndex && charIndex < 4)
			{
				characterTab.Selected(charIndex);
			}
		}
	}
	
	public void RevertOnlyBagTabStatus()
	{
		if (null != partyBag)
		{
			partyBag.InputEnabled(true);
			partyBag.Enabled(true);
		}
	}
	
	/// <summary>
	/// Dims and locks the tab and disables the bag; RevertCharacterTabStatus undoes both.
	/// </summary>
	public void DisableAndDarknessCharacterTab()
	{
		UnityEngine.Debug.Log("DisableAndDarknessCharacterTab");
		
		DisableAndDarknessOnlyCharacterTab();
		DisableAndDarknessOnlyBagTab();
	}
	
	public void DisableAndDarknessOnlyCharacterTab()
	{
		if (null != characterTab)
		{
			characterTab.InputEnabled(false);
			characterTab.SetDisableColor();
		}
	}
	
	public void DisableAndDarknessOnlyBagTab()
	{
		if (null != partyBag)
		{
			partyBag.InputEnabled(false);
			partyBag.Enabled(false);
		}
	}

	public void SetCloseButtonIsBack()
	{
		// Acts on the instance returned by the static Get() rather than on this.
		FieldCharacterTab FieldCharacterTab = StateFieldFlowBase<FieldCharacterTab, FieldCharacterTabStatus>.Get();
		FieldBackCloseButtonWindow backClose = FieldCharacterTab.backCloseBtn;
		ButtonInvokeInf[] bkInf = backClose.invokeInf;
		FieldCloseButtonWindow closeWindow = FieldCharacterTab.closeBtn;
		UIButtonInvoke btn = closeWindow.windowInstance.GetComponent<UIButtonInvoke>();
		// Copies the back-close window's first invoke entry (target, method and delay) onto the
		// close button, so pressing close performs the back action.
		UIButtonInvoke.SetInvokeParameter(btn, bkInf[0].target, bkInf[0].invoke, bkInf[0].delaySecond);
		closeWindow.SetPrefabTagTweenWhinished(0, null, string.Empty);
	}
	
	public void SetCloseButtonIsClose()
	{
		FieldCloseButtonWindow closeWindow = StateFieldFlowBase<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn;
		UIButtonInvoke btn = closeWindow.windowInstance.GetComponent<UIButtonInvoke>();
		ButtonInvokeInf[] closeInf = closeWindow.invokeInf;
		// Restores the close window's own first invoke entry, undoing SetCloseButtonIsBack.
		UIButtonInvoke.SetInvokeParameter(btn, closeInf[0].target, closeInf[0].invoke, closeInf[0].delaySecond);
		closeWindow.SetPrefabTagTweenWhinished(0, null, string.Empty);
	}
}
