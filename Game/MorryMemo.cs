/// <summary>
/// Runs the memo screen as a state machine that advances one status per tick. StartMenu registers
/// the back, close and bring-in handlers with the field menu, and Begin locks input, loads the
/// window and sets Init. UpdateStatus then waits for the load, creates the window, slides the memo
/// and close button in, unlocks input and idles in WaitCommand. BackButton slides both out and
/// moves to End, which waits for two UIMoveFinished callbacks; Finish then destroys the window,
/// restores the close button and FieldTool, pops the menu flow and moves to Exit. MorryMemoLoop
/// polls IsStatusExit to know when to tear down.
/// </summary>
public class MorryMemo : StateFieldFlowBase<MorryMemo, MorryMemoStatus>
{
    public MorryMemoWindow memoWindow;

    /// <summary>
    /// Counts completed slide-out tweens. BackButton resets it to 0, and End waits for two: one
    /// from the memo window and one from the close button.
    /// </summary>
    private int UIMoveEndCount;

    private void Awake()
    {
        InitInstance(this);
    }

    public override void StartMenu()
    {
        FieldGUIManager.GUIMenu.SetStateFlow(this.gameObject.name, this, BackButton, CloseButton, BringInBack);
        Begin();
    }

    public override void Begin()
    {
        base.Begin();
        LockInputFieldFlow();
        memoWindow.Load();
        // Init is assigned directly rather than through SetNextStatus, so the very next tick
        // starts window creation.
        oldStatus = MorryMemoStatus.Idling;
        currentStatus = MorryMemoStatus.Init;
        updateStatus = true;
        EnableUIPanel(true);
    }

    public override void End()
    {
        updateStatus = false;
        UIDebug.LogWarning("End():MoryMemoFlow");
    }

    protected override void UpdateStatus()
    {
        switch (currentStatus)
        {
            //-------------------
            case MorryMemoStatus.Idling:
                break;

            //-------------------
            case MorryMemoStatus.Init:
                // Init repeats every tick until loading finishes. CreateStart runs only when no
                // window exists yet, and Begin then waits for creation.
                if (!memoWindow.IsLoaded)
                {
                    break;
                }
                if (!memoWindow.IsCreateWindow)
                {
                    memoWindow.CreateStart();
                }
                SetNextStatus(MorryMemoStatus.Begin);
                break;

            //-------------------
            case MorryMemoStatus.Begin:
                if (memoWindow.IsCreateWindow)
                {
                    // FieldTool may not be running when the memo opens, so its hook is called only
                    // if that flow exists.
                    if (StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null)
                    {
                        StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SetStartMenuEventDrivenEnd();
                    }

                    // The save value picks which of the three memos is shown; MorryMemoWindow.Init
                    // maps 1 and 2 and treats any other value as the first memo.
                    memoWindow.Init(field_use_item.morimemo);
                    memoWindow.MoveWindow(true);

                    StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetCloseButtonIsBack();
                    FieldCloseButtonWindow closeBtn = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn;
                    closeBtn.MoveWindow(true);

                    // Input is unlocked only once the slide-in has started and the status is about
                    // to become WaitCommand.
                    UnlockInputFieldFlow();
                    SetNextStatus(MorryMemoStatus.WaitCommand);
                }
                break;

            //-------------------
            case MorryMemoStatus.WaitCommand:
                break;

            //-------------------
            case MorryMemoStatus.End:
                // End is re-entered every tick, and EndProc advances only after both tweens have
                // reported back.
                EndProc();
                break;

            //-------------------
            case MorryMemoStatus.Finish:
                FinishProc();
                SetNextStatus(MorryMemoStatus.Exit);
                break;

            //-------------------
            case MorryMemoStatus.Exit:
                // Exit is also re-entered every tick; the flag keeps finishDelegate from running
                // more than once.
                if (!isRunFinishDelegate)
                {
                    if (finishDelegate != null)
                    {
                        finishDelegate.Invoke();
                    }
                    isRunFinishDelegate = true;
                }
                break;
        }

        // A status requested during this tick is applied here, so the new case runs on the next
        // tick.
        ChangeNextStatus();
    }

    public override void BackButton()
    {
        UIDebug.Log("PressBack:" + currentStatus);
        // Only WaitCommand reacts, so a back press during the slide-out, or before the window is
        // ready, is ignored.
        switch (currentStatus)
        {
            case MorryMemoStatus.WaitCommand:
                LockInputFieldFlow();
                UIMoveEndCount = 0;
                // UIMoveFinished is passed by name and is called on this object when each tween
                // completes.
                memoWindow.MoveWindowAndFinished(false, this.gameObject, "UIMoveFinished");

                FieldCloseButtonWindow closeBtn;
                closeBtn = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn;
                closeBtn.MoveWindowAndFinished(false, this.gameObject, "UIMoveFinished");

                if (StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null)
                {
                    StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SetEndMenuEventDrivenBegin();
                }

                SetNextStatus(MorryMemoStatus.End);
                break;
        }
    }

    protected override void Quit()
    {
    }

    public override void CloseButton()
    {
        base.CloseButton();
    }

    public override void BringInBack(int type)
    {
    }

    /// <summary>
    /// Replays a full press, click and release on the close button's window object, so tapping the
    /// memo acts like pressing that button, which Begin switched with SetCloseButtonIsBack.
    /// </summary>
    public void PressMorryMemoWindow()
    {
        UIDebug.Log("PressMorryMemoWindow()");

        FieldCloseButtonWindow closeBtn;
        closeBtn = StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().closeBtn;
        UnityEngine.GameObject skillBtn = closeBtn.windowInstance;
        skillBtn.SendMessage("OnPress", true);
        skillBtn.SendMessage("OnClick");
        skillBtn.SendMessage("OnPress", false);
    }

    private void UIMoveFinished()
    {
        UIDebug.Log("Call UIMoveFinished.");
        ++UIMoveEndCount;
    }

    private void EndProc()
    {
        // Two is the number of tweens that BackButton starts.
        if (UIMoveEndCount >= 2)
        {
            SetNextStatus(MorryMemoStatus.Finish);
        }
    }

    private void FinishProc()
    {
        if (memoWindow.IsCreateWindow)
        {
            memoWindow.DestroyWindow();
        }

        // Undoes the SetCloseButtonIsBack switch made in Begin.
        StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetCloseButtonIsClose();

        if (StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get() != null)
        {
            StateFlowBaseTemplate<FieldTool, FieldToolStatus>.Get().SetEndMenuEventDrivenEnd();
        }

        FieldGUIManager.GUIMenu.BackStateFlow(); //backHierarchy = 0

        UnlockInputFieldFlow();
        End();
    }

    /// <summary>
    /// True only after Exit has been reached and the window instance is gone.
    /// </summary>
    public bool IsStatusExit()
    {
        bool ret = false;
        if (currentStatus == MorryMemoStatus.Exit &&
            memoWindow.windowInstance == null)
        {
            ret = true;
        }
        return ret;
    }
}
