/// <summary>
/// Drives the party-order screen as a state machine. Begin loads the window, and UpdateStatus walks
/// through Init and Begin to create and show it, then waits in WaitCommand for taps. Face taps
/// (PressIndexN) and restore taps (PressRestoreIdxN) queue one index and move to Rearrangement or
/// RestoreRearrangement, which apply it to the window and return to WaitCommand; the back button
/// moves to UndoRearrangement. Each request locks field input, and the state that handles it
/// unlocks input again. Once every slot has been picked, the new order is converted to unit IDs and
/// written into the save data's party line.
/// </summary>
public class StrategyRearrangement : StateFieldFlowBase<StrategyRearrangement, StrategyRearrangementStatus>
{
    /// <summary>
    /// Value meaning that no tap is pending in targetRestoreValue or targetDeleteValue.
    /// </summary>
    private const int INVALID_INDEX = -1;

    public StrategyRearrangementWindow windowControl;

    /// <summary>
    /// Order index queued by a restore tap; while it is not -1, further restore taps are ignored.
    /// </summary>
    private int targetRestoreValue = -1;

    /// <summary>
    /// Order index queued by a face tap for the Rearrangement state; -1 means nothing is pending.
    /// </summary>
    private int targetDeleteValue = -1;

    public float waitingTime = 0.5f;

    private void Awake()
    {
        base.InitInstance(this);
    }

    public override void StartMenu()
    {
        // Registers this flow with the field menu so its back, close and bring-back handlers are
        // called, then starts it.
        FieldGUIManager.GUIMenu.SetStateFlow(base.GetType().FullName, this, new BackMethod(this.BackButton), new CloseMethod(this.CloseButton), new BringBackMethod(this.BringInBack));
        this.Begin();
    }

    public override void Begin()
    {
        base.Begin();
        // Input stays locked until the Begin state has shown the window.
        base.LockInputFieldFlow();
        this.windowControl.Load();
        this.targetDeleteValue = -1;
        this.targetRestoreValue = -1;
        // Starting from Init with updateStatus true makes UpdateStatus run the setup states.
        this.oldStatus = StrategyRearrangementStatus.Idling;
        this.currentStatus = StrategyRearrangementStatus.Init;
        this.updateStatus = true;
        this.EnableUIPanel(true);
    }

    public override void End()
    {
        base.End();
        // Stops UpdateStatus from running any more states.
        this.updateStatus = false;
    }

    protected override void UpdateStatus()
    {
        switch (this.currentStatus)
        {
        case StrategyRearrangementStatus.Idling:
            break;
        case StrategyRearrangementStatus.Init:
            // Waits here on each update until Load has finished; the early return also skips
            // ChangeNextStatus.
            if (!this.windowControl.IsLoaded)
            {
                return;
            }
            // Creation is started only once, and the Begin state waits for it to finish.
            if (!this.windowControl.IsCreateWindow)
            {
                this.windowControl.CreateStart();
            }
            base.SetNextStatus(StrategyRearrangementStatus.Begin);
            break;
        case StrategyRearrangementStatus.Begin:
            if (this.windowControl.IsCreateWindow)
            {
                StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);
                StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ShowChar(false);
                // rearrangementNum must be set before windowControl.Init, which builds the panels
                // and order lists from it.
                this.windowControl.rearrangementNum = TouchGameUtility.GetCurrentPartyPlayerNum();
                this.windowControl.Init();
                this.windowControl.MoveWindow(true);
                StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().EnableCommonTitleBar(true);
                StateFlowBaseTemplate<CommonTitleBar, CommonTitleBarStatus>.Get().GetBar().SetCommonTitleBarText(61021);
                base.UnlockInputFieldFlow();
                base.SetNextStatus(StrategyRearrangementStatus.WaitCommand);
            }
            break;
        case StrategyRearrangementStatus.WaitCommand:
            break;
        case StrategyRearrangementStatus.Rearrangement:
            // Applies the queued face tap and clears it so the next tap is accepted.
            this.windowControl.DeleteListItem(this.targetDeleteValue);
            this.targetDeleteValue = -1;
            // IsEndRearrangement compares the picks with the window's valid count, so a party of 3
            // finishes after the third pick.
            if (this.windowControl.IsEndRearrangement())
            {
                // Slots past the number of picks get -1 because GetDecideOrder returns -1 for
                // them; with 3 picks, newParty is three unit IDs followed by -1.
                int[] newParty = new int[4];
                for (int i = 0; i < 4; i++)
                {
                    int num = this.windowControl.GetDecideOrder(i);
                    int unitID = -1;
                    if (num >= 0)
                    {
                        unitID = GUIUtility.GetUnitIDByOrder(num);
                    }
                    newParty[i] = unitID;
                }
                CUserData uSER_MAN = dq_main.SaveData.UserData;
                uSER_MAN.SetPartyLine_New(newParty);
                dq_menu.GetMenuDriver().Drive(5, true);
                StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().SetOutCloseOutBackClose();
                base.UnlockInputFieldFlow();
                base.SetNextStatus(StrategyRearrangementStatus.EndRearrangement);
            }
            else
            {
                base.UnlockInputFieldFlow();
                base.SetNextStatus(StrategyRearrangementStatus.WaitCommand);
            }
            break;
        case StrategyRearrangementStatus.EndRearrangement:
            break;
        case StrategyRearrangementStatus.UndoRearrangement:
            // Undo removes the last pick; when there is nothing left to undo, the screen closes
            // and goes back to the previous flow.
            if (!this.windowControl.UndoListItem())
            {
                this.windowControl.MoveWindowAndDisablePanel(false);
                StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);
                StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ShowChar(true);
                FieldGUIManager.GUIMenu.BackStateFlow();
                base.UnlockInputFieldFlow();
                base.SetNextStatus(StrategyRearrangementStatus.End);
            }
            else
            {
                base.UnlockInputFieldFlow();
                base.SetNextStatus(StrategyRearrangementStatus.WaitCommand);
            }
            break;
        case StrategyRearrangementStatus.RestoreRearrangement:
            // Restore removes a chosen pick rather than the last one, then returns to waiting.
            this.windowControl.RestoreListItem(this.targetRestoreValue);
            this.targetRestoreValue = -1;
            base.UnlockInputFieldFlow();
            base.SetNextStatus(StrategyRearrangementStatus.WaitCommand);
            break;
        case StrategyRearrangementStatus.End:
            break;
        case StrategyRearrangementStatus.Finish:
            // Shows the character again and moves the window out before Exit.
            StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ChangeTabKind(false, false);
            StateFlowBaseTemplate<FieldCharacterTab, FieldCharacterTabStatus>.Get().characterTab.ShowChar(true);
            this.windowControl.MoveWindow(false);
            base.SetNextStatus(StrategyRearrangementStatus.Exit);
            break;
        case StrategyRearrangementStatus.Exit:
            // The finish callback runs once, guarded by isRunFinishDelegate.
            if (!this.isRunFinishDelegate)
            {
                if (this.finishDelegate != null)
                {
                    this.finishDelegate();
                }
                this.isRunFinishDelegate = true;
            }
            break;
        }
        // Moves to the status requested by SetNextStatus; every case reaches this except Init
        // while the window is still loading.
        base.ChangeNextStatus();
    }

    public override void BackButton()
    {
        StrategyRearrangementStatus strategyRearrangementStatus = this.currentStatus;
        // Back acts only while waiting for a command and is ignored in every other state.
        if (strategyRearrangementStatus == StrategyRearrangementStatus.WaitCommand)
        {
            base.LockInputFieldFlow();
            base.SetNextStatus(StrategyRearrangementStatus.UndoRearrangement);
        }
    }

    protected override void Quit()
    {
        this.windowControl.MoveWindowAndDestroy();
    }

    public override void CloseButton()
    {
        base.CloseButton();
    }

    public override void BringInBack(int type)
    {
        // When the menu returns to this flow, the window is moved back in.
        this.windowControl.MoveWindow(true);
    }

    /// <summary>
    /// These handlers are called by name from the face buttons, whose invoke target
    /// StrategyRearrangementWindow sets to PressRestoreIdx followed by the order index.
    /// </summary>
    private void PressRestoreIdx0()
    {
        this.RestoreRearrangementTarget(0);
    }

    private void PressRestoreIdx1()
    {
        this.RestoreRearrangementTarget(1);
    }

    private void PressRestoreIdx2()
    {
        this.RestoreRearrangementTarget(2);
    }

    private void PressRestoreIdx3()
    {
        this.RestoreRearrangementTarget(3);
    }

    private void RestoreRearrangementTarget(int target)
    {
        // Only one restore can be pending, and only in WaitCommand; taps that arrive before
        // UpdateStatus handles it are dropped.
        if (this.currentStatus == StrategyRearrangementStatus.WaitCommand && this.targetRestoreValue == -1)
        {
            this.targetRestoreValue = target;
            base.LockInputFieldFlow();
            base.SetNextStatus(StrategyRearrangementStatus.RestoreRearrangement);
        }
    }

    /// <summary>
    /// The number passed here is used as an order index by DeleteListItem.
    /// </summary>
    private void PressIndex0()
    {
        this.SetRearrangementTarget(0);
    }

    private void PressIndex1()
    {
        this.SetRearrangementTarget(1);
    }

    private void PressIndex2()
    {
        this.SetRearrangementTarget(2);
    }

    private void PressIndex3()
    {
        this.SetRearrangementTarget(3);
    }

    private void SetRearrangementTarget(int target)
    {
        // Only one pick can be pending, and only in WaitCommand; taps that arrive before
        // UpdateStatus handles it are dropped.
        if (this.currentStatus == StrategyRearrangementStatus.WaitCommand && this.targetDeleteValue == -1)
        {
            this.targetDeleteValue = target;
            base.LockInputFieldFlow();
            base.SetNextStatus(StrategyRearrangementStatus.Rearrangement);
        }
    }
}
