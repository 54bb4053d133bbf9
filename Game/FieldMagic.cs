/*
 * Runs the field spell menu as a state machine. Each UpdateStatus call acts on currentStatus and
 * finishes with ChangeNextStatus, while buttons, window delegates and SendMessage calls request
 * the next status through SetNextStatus. StartMenu registers the back, close and bring-back
 * handlers and calls Begin, which loads the top spell panel and the party target window; once both
 * are built the menu rests in WaitCommand. A cast passes through WaitSyncFlow, which waits for a
 * menu-control key chosen from latestAction and then lets BranchFlow pick the next step, so
 * latestAction is the shared record of where to resume. Results come back through normal_cmd and
 * the battle message box, and the flow ends through End, Finish and Exit, which calls
 * finishDelegate once.
 */
using UnityEngine;

public class FieldMagic : StateFieldFlowBase<FieldMagic, FieldMagicStatus> {

    /// <summary>
    /// Location list for RULA, loaded lazily by ToMagicRula; its windowInstance is checked for null
    /// before any teardown because it may never have been created.
    /// </summary>
    public FieldMagcLuraWindow magicRulaWindow;

    public FieldMagicTopWindow panelTop;

    /// <summary>
    /// Loaded in Begin, but only created the first time a spell that needs a party target reaches
    /// the UseMagic status.
    /// </summary>
    public FieldMenuPartySelectWindow partySelect;

    // Abilities View 
    public int selectedTab;

    /// <summary>
    /// Defaults to true. When true, Init resets selectedTab to 0 and the Begin status slides the
    /// top panel in; when false, the menu reopens on the previous character with no slide.
    /// </summary>
    private bool moveStart = true;

    public bool canMoveStart {
        get {
            return moveStart;
        }
        set {
            moveStart = value;
        }
    }

    /// <summary>
    /// Records which step the flow resumes with. GetTargetActiveKey picks the key to wait for from
    /// it, BranchFlow maps it to the next status, and BackToPrevious picks the command to send. It
    /// is overwritten at most transitions, so its value at a given moment is the latest intent.
    /// </summary>
    private FieldMagicStatus latestAction;
    // use status params
    // use magic id
    public int playerUsingMagic;
    /// <summary>
    /// Spell chosen for casting. ToUseMagic, the UseMagic status and BranchFlow read it, and it is
    /// cast to int as the command's objectIndex.
    /// </summary>
    public ACTION_LIST_E useMagicId;

    /// <summary>
    /// Set to -1 when RULA opens its location list.
    /// </summary>
    public int playerMagicUsed;
    // Rula Location
    public int optionUsingMagic;

    /// <summary>
    /// When true, the next ready key in the DispMessage status runs afterDispMessageProcess instead
    /// of ending the message flow, and the flag clears itself, so EndMessageFlow runs on the
    /// following ready key.
    /// </summary>
    private bool continueDispMessage;

    /// <summary>
    /// One-shot callback that the DispMessage status runs and then sets to null.
    /// </summary>
    private AfterDispMessageProcess afterDispMessageProcess;

    /// <summary>
    /// True only while the status is PreMagicRula; once the window setup finishes and the status
    /// becomes MagicRula, it reads false. The setter does nothing.
    /// </summary>
    public bool isOpenMagicRula {
        get {
            if (currentStatus == FieldMagicStatus.PreMagicRula) {
                return true;
            }
            return false;
        }
        private set {
            
        }
    }

    /// <summary>
    /// Cleared by Begin() and set once the Begin status has initialised the panel; that status
    /// checks it so the setup runs one time per opening.
    /// </summary>
    public bool IsReady {
        get;
        private set;
    }

    /// <summary>
    /// Passes this component to the base class's InitInstance; elsewhere the code reaches the
    /// running menu through FieldMagic.Get().
    /// </summary>
    private void Awake() {
        InitInstance(this);
    }

    /// <summary>
    /// Registers the back, close and bring-back handlers under this type's full name before Begin
    /// starts the state machine.
    /// </summary>
    public override void StartMenu() {
        FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName ,this, new StateFieldFlowBase<FieldMagic, FieldMagicStatus>.BackMethod(BackButton), new StateFieldFlowBase<FieldMagic, FieldMagicStatus>.CloseMethod(CloseButton), new StateFieldFlowBase<FieldMagic, FieldMagicStatus>.BringBackMethod(BringInBack));
        Begin();
    }

    /// <summary>
    /// Locks input until the Begin status finishes setup, starts loading both windows, and puts the
    /// machine into Init with updateStatus on.
    /// </summary>
    public override void Begin() {
        base.Begin();
        LockInputFieldFlow();
        IsReady = false;
        panelTop.Load();
        partySelect.Load();
        oldStatus = FieldMagicStatus.Idling;
        currentStatus = FieldMagicStatus.Init;
        updateStatus = true;
        EnableUIPanel(true);
    }
    /// <summary>
    /// Clears updateStatus, the flag Begin sets together with the Init status; the windows are left
    /// for Quit to destroy.
    /// </summary>
    public override void End() {
        base.End();
        updateStatus = false;
    }

    /// <summary>
    /// Runs one step for currentStatus. Branches only request a status, and ChangeNextStatus at the
    /// end applies it. Polling statuses such as Begin, WaitSyncFlow and LoadMagicRula request
    /// nothing until their condition holds, so they repeat on later calls.
    /// </summary>
    protected override void UpdateStatus() {
        switch (currentStatus) {
            case FieldMagicStatus.Idling: {
                break;
            }
            case FieldMagicStatus.Init: {
                // Both windows must finish loading first. Returning here also skips
                // ChangeNextStatus, so Init simply runs again on the next call.
                if (!panelTop.IsLoaded || !partySelect.IsLoaded) {
                    return;
                }
                if(!panelTop.IsCreateWindow) {
                    panelTop.CreateStart();
                }
                
                // With canMoveStart false, the previously selected character is kept.
                if(canMoveStart) {
                    selectedTab = 0;
                }
              
                latestAction = FieldMagicStatus.WaitCommand;
                // Tab
                FieldCharacterTab.Get().characterTab.ChangeTabKind(false, true);
                FieldCharacterTab.Get().characterTab.Selected(selectedTab);
                FieldCharacterTab.Get().partyBag.ShowBag(false);
                SetNextStatus(FieldMagicStatus.Begin);
                break;
            }
            case FieldMagicStatus.Begin: {
                // Waits for the top window to exist; the IsReady check keeps this setup from
                // repeating.
                if(panelTop.IsCreateWindow && !IsReady) {
                    panelTop.Init();
                    panelTop.ChangeList(selectedTab);
                    FieldCharacterTab.Get().characterTab.InputEnabled(true);
                    // Character taps now go to TapCharacterTab, which only reacts during
                    // WaitCommand.
                    FieldCharacterTab.Get().characterTab.SetTapCharacterTabDelegate(new TapCharacterTab(TapCharacterTab));
                    SettingWaitCommandDefault();
                    CommonTitleBar.Get().GetBar().EnableCommonTitleBar(true);
                    CommonTitleBar.Get().GetBar().SetCommonTitleBarText(61002);
                    // Input locked by Begin() is released only after the panel, tabs and title bar
                    // are ready.
                    UnlockInputFieldFlow();
                    IsReady = true;
                    if(canMoveStart) {
                        panelTop.MoveWindow(true);
                    }
                    SetNextStatus(FieldMagicStatus.WaitCommand);
                }
                break;
            }
            // Leaving this status is driven by calls from outside this switch, such as ToUseMagic,
            // TapCharacterTab and BackButton.
            case FieldMagicStatus.WaitCommand: {
                // Select to Ability and region top buttons
                break;
            }
            case FieldMagicStatus.WaitSyncFlow: {
                // Waits until the menu controller reports the key for latestAction ready:
                // k_field_spell_target after target selection, k_fld_spell_sel otherwise.
                // BranchFlow then picks the next status.
                if(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse(GetTargetActiveKey())) {
                    BranchFlow();
                }
                break;                
            }
            // Entered from BranchFlow after the spell command has already gone out with target
            // index 0. This step decides how the cast continues: party target selection, the RULA
            // location list, a spell whose result is awaited in SyncDeside, or a plain message.
            case FieldMagicStatus.UseMagic : {
                // If Target AllPerson, or Me.
                latestAction = FieldMagicStatus.UseMagic;
                // Hard coding, special use for ruler 
                bool result = GUIUtility.IsNeedTargetPartyPlayer(useMagicId);
                // Spells that need a party target swap the top panel for the party selector;
                // picking a member calls ToUseMagicWithSide.
                if(result) {
                    // Created the first time a targeted spell is used and reused afterwards.
                    if(!partySelect.IsCreateWindow) {
                        partySelect.CreateStart();
                        partySelect.Init();
                    }
                    
                    latestAction = FieldMagicStatus.UseMagicTargetSelect;
                    // Hidden at once rather than animated, so that only the party selector slides
                    // in.
                    panelTop.MoveWindowImmediate(false);
                    panelTop.ShowWhat(false);
                    panelTop.ShowHow(false);
                    panelTop.ShowWho(false);
                    ACTION_LIST_E actionId = useMagicId;
                    partySelect.SetDecidePartyMemberMethod(new DecideTargetPartyCharacter(ToUseMagicWithSide));
                    partySelect.SetAction(BattleCommand.Spell, actionId, 0);
                    partySelect.MoveWindow(true);
                    SetNextStatus(FieldMagicStatus.UseMagicTargetSelect);
                } else {
                    switch(useMagicId) {
                        // SendMessage calls ToMagicRula by name on this component's GameObject.
                        // ToMagicRula then requests LoadMagicRula or PreMagicRula.
                        case ACTION_LIST_E.RULA: {
                            // Select Rula
                            playerMagicUsed = -1;
                            FieldMagic.Get().SendMessage("ToMagicRula");
                            break;
                        }
                        // These four spells report their outcome through normal_cmd, so the screen
                        // is darkened and the flow waits for the decide key in SyncDeside instead
                        // of going through the message step.
                        case ACTION_LIST_E.SINOBIBASIRI:
                        case ACTION_LIST_E.TOHEROSU: 
                        case ACTION_LIST_E.WHITLE: 
                        case ACTION_LIST_E.RILEMITO: {
                            FieldCharacterTab.Get().SetOutCloseOutBackClose();
                            DownScreenBrightness();
                            panelTop.StopAnimation(false);
                            SetNextStatus(FieldMagicStatus.SyncDeside);
                            break;
                        }
                        default: {
                            // Use magic
                            latestAction = FieldMagicStatus.DispMessage;
                            panelTop.ShowWhat(false);
                            panelTop.ShowHow(false);
                            panelTop.ShowWho(false);
                            FieldCharacterTab.Get().SetOutCloseOutBackClose();
                            DownScreenBrightness();
                            panelTop.StopAnimation(false);
                            SetNextStatus(FieldMagicStatus.WaitSyncFlow);
                            break;
                        }
                    }              
                }
                break;
            }           
            // Stays here while the party selector is open, until its decide delegate or BackButton
            // moves the flow on.
            case FieldMagicStatus.UseMagicTargetSelect : {
                break;
            }
            case FieldMagicStatus.LoadMagicRula: {
                // Waits for the load started by ToMagicRula, then starts creating the window.
                if(magicRulaWindow.IsLoaded) {
                    magicRulaWindow.CreateStart();
                    SetNextStatus(FieldMagicStatus.PreMagicRula);
                }
                break;
            }
            case FieldMagicStatus.PreMagicRula : {
                // Polled until the window exists. It then disables the character tabs, wires
                // DecideLura, shows only the list part, and unlocks the input that ToMagicRula
                // locked.
                if(magicRulaWindow.IsCreateWindow) {
                    // Disable Bottom Tab
                    FieldCharacterTab.Get().DisableAndDarknessCharacterTab();
                    // Show Panel
                    magicRulaWindow.SetEnable(true);
                    magicRulaWindow.SetDecideLuraDelegate(new FieldMagcLuraWindow.DecideLuraDelegate(DecideLura));
                    magicRulaWindow.ShowWhat(true);
                    magicRulaWindow.ShowHow(false);
                    magicRulaWindow.ShowWho(false);
                    magicRulaWindow.ShowDescriptionWindow(false);
                    magicRulaWindow.ShowButtonsWindow(false);
                    magicRulaWindow.TwichInfoClear();
                    magicRulaWindow.Init();
                    // Because starting by lura windows.
                    magicRulaWindow.ChangeList(selectedTab);
                    magicRulaWindow.MoveWindow(true);
                    // Open the window
                    UnlockInputFieldFlow();
                    // With MagicRula recorded, BackToPrevious sends the chosen list index when
                    // DecideLura fires.
                    latestAction = FieldMagicStatus.MagicRula;
                    SetNextStatus(FieldMagicStatus.MagicRula);
                }
                break;
            }
            case FieldMagicStatus.MagicRula: {
                // Select to Lura Location
                break;
            }
            // Message disp , reday to back magic menu
            case FieldMagicStatus.SyncDeside : {
                // Once the decide key is ready, this branches on the spell id the command system
                // wrote back to normal_cmd, which can differ from useMagicId: a RULA cast may
                // report RULA_FAILURE. In that case latestAction becomes BackMagicRula, and
                // WaitSyncFlow passes it through BranchFlow's default case into the BackMagicRula
                // status.
                if (dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse("k_fld_spell_decide")) {
                    switch ((ACTION_LIST_E)normal_cmd.spell_action_id) {
                        case ACTION_LIST_E.RULA: {
                            // end process
                            SetNextStatus(FieldMagicStatus.End);
                            break;
                        }
                        case ACTION_LIST_E.RULA_FAILURE :
                        case ACTION_LIST_E.RULA_FAILURE_DEMO : {
                            // fall into same process as rula culcel. disable menu, it cancled by item bag or change tab
                            latestAction = FieldMagicStatus.BackMagicRula;
                            SetNextStatus(FieldMagicStatus.WaitSyncFlow);
                            break;
                        }
                        case ACTION_LIST_E.WHITLE: {
                            // Success closes the menu after its message; failure shows the message
                            // and returns to command selection.
                            switch (normal_cmd.spell_action_result) {
                                case dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_SUCCESS: {
                                    latestAction = FieldMagicStatus.End;
                                    SetNextStatus(FieldMagicStatus.SyncDesideMessage);
                                    break;
                                }
                                case dq_dat_def.RESERVED_RESULT_E.RESERVED_RESULT_FAILURE: {
                                    // Heal all , disp message and return to wait status.
                                    latestAction = FieldMagicStatus.DispMessage;
                                    SetNextStatus(FieldMagicStatus.WaitSyncFlow);
                                    break;
                                }
                            }
                        break;
                        }
                        case ACTION_LIST_E.RILEMITO :
                        case ACTION_LIST_E.TOHEROSU: 
                        case ACTION_LIST_E.SINOBIBASIRI :
                        {
                            // These spells show their result message and then close the menu.
                            latestAction = FieldMagicStatus.End;
                            SetNextStatus(FieldMagicStatus.SyncDesideMessage);
                            break;
                        }
                        // Failure flow
                        case ACTION_LIST_E.RILEMITO_FAILURE: 
                        // Failure ids go through DispMessage and back to WaitCommand instead of
                        // closing the menu.
                        case ACTION_LIST_E.RILEMITO_FAILURE_2: {
                            latestAction = FieldMagicStatus.DispMessage;
                            SetNextStatus(FieldMagicStatus.WaitSyncFlow);
                            break;
                        }
                    }
                    
                }
                break;
            }
            case FieldMagicStatus.SyncDesideMessage : {
                // All three flags must be true. Without a pending message they are set together,
                // so the step passes at once. With a message, KeyInput feeds this frame's input to
                // the battle message box and CheckAllEnd decides whether it is done.
                bool isTopCmdEnd = false;
                bool keyInput = false;
                bool isMessageEnd = false;
                if (normal_cmd._msg_exists) {
                    dq_battle.BtlMess.KeyInput();
                    keyInput = dq_battle.BtlMess.IsKeyInput();
                    if (dq_battle.BtlMess.CheckAllEnd()) {
                        isTopCmdEnd = true;
                        isMessageEnd = true;
                    }
                } else {
                    isTopCmdEnd = true;
                    keyInput = true;
                    isMessageEnd = true;
                }

                if (isTopCmdEnd && isMessageEnd && keyInput) {
                    // The listed ids move to End; any other id keeps the flow in this status.
                    switch ((ACTION_LIST_E)normal_cmd.spell_action_id) {
                        case ACTION_LIST_E.TOHEROSU: 
                        case ACTION_LIST_E.SINOBIBASIRI: 
                        case ACTION_LIST_E.WHITLE: 
                        case ACTION_LIST_E.RULA:
                        case ACTION_LIST_E.RILEMITO:
                        case ACTION_LIST_E.RULA_FAILURE: 
                        case ACTION_LIST_E.RULA_FAILURE_DEMO: {
                            SetNextStatus(FieldMagicStatus.End);
                            break;
                        }
                    }
                }
                break;
            }
            case FieldMagicStatus.BackMagicRula: {
                // End Message flow
                EndMessageFlow();
                // Cool down and back to command
                SettingRulaToUse();
                // The written-back id is a failure id here, not RULA, so EndMessageFlow has also
                // asked for WaitCommand.
                SetNextStatus(FieldMagicStatus.WaitCommand);
                break;
            }
            case FieldMagicStatus.DispMessage: {
                // End Message flow
                if(dq_menu.GetMenuCtrlIF().IsActiveKeyReadyToUse(GetTargetActiveKey())) {
                    if(!continueDispMessage) {
                        EndMessageFlow();
                    } else {
                        continueDispMessage = false;
                        if(afterDispMessageProcess != null) {
                            afterDispMessageProcess();
                            afterDispMessageProcess = null;
                        }
                    }                    
                }
                break;
            }
            case FieldMagicStatus.End: {
                SetNextStatus(FieldMagicStatus.Finish);
                break;
            }
            case FieldMagicStatus.Finish: {
                // Asks the menu command system to remove the command, if the command object
                // exists.
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.Get().SendRemoveCommand(0);
                }
                SetNextStatus(FieldMagicStatus.Exit);
                break;
            }
            case FieldMagicStatus.Exit : {
                // Exit is the last status and is re-entered on every later update;
                // isRunFinishDelegate makes finishDelegate fire once.
                if(!isRunFinishDelegate) {
                    if(finishDelegate != null) {
                        finishDelegate();
                    }
                    isRunFinishDelegate = true;
                }
                break;
            }
        }
        ChangeNextStatus();
    }

    /// <summary>
    /// Undoes one step for the current status; statuses not listed here ignore Back.
    /// </summary>
    public override void BackButton() {
        UIDebug.Log("PressBack:" + currentStatus);
        switch (currentStatus) {
            case FieldMagicStatus.WaitCommand: {
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.Get().SendBtnCmdCancel2();
                }
                if(magicRulaWindow.windowInstance != null) {
                    // The delegate is cleared before the window is torn down, so it no longer
                    // holds DecideLura.
                    magicRulaWindow.SetDecideLuraDelegate(null);
                    magicRulaWindow.MoveWindowAndDestroy();
                }
                panelTop.MoveWindowAndDisablePanel(false);
                FieldCharacterTab.Get().characterTab.ChangeTabKind(false, false);


                // Pops this flow off the GUI menu after the panel starts sliding out.
                FieldGUIManager.GUIMenu.BackStateFlow();
                break;
            }
            case FieldMagicStatus.UseMagic: {
                // Returns the panel to its how-view with buttons and reverts the tabs.
                SettingUseToHow();
                SetNextStatus(FieldMagicStatus.WaitCommand);
                break;
            }
            case FieldMagicStatus.UseMagicTargetSelect : {
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.Get().SendBtnCmdCancel2();
                }
                // Cancels the target choice: the top panel snaps back and the party selector
                // slides out.
                SettingWhoeToUse();
                SetNextStatus(FieldMagicStatus.WaitCommand);
                break;
            }
            case FieldMagicStatus.MagicRula: {
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.Get().SendBtnCmdCancel2();
                }
                SettingRulaToUse();
                SetNextStatus(FieldMagicStatus.WaitCommand);
                break;
            }     
           
            case FieldMagicStatus.DispMessage: {
                // Only the tabs are restored; the status stays DispMessage until the key-ready
                // step ends the message.
                FieldCharacterTab.Get().RevertCharacterTabStatus(selectedTab);
                FieldCharacterTab.Get().SetOutCloseInBackClose();
                break;
            }
        }
    }

    protected override void Quit() {
        
        // Brightness is reset forcibly because a cast may have dimmed it with
        // DownScreenBrightness. The rula and party windows are destroyed only if they were
        // created.
        ForceResetScreenBrightness();
        panelTop.MoveWindowAndDestroy();
        if(magicRulaWindow.windowInstance != null) {
            magicRulaWindow.SetDecideLuraDelegate(null);
            magicRulaWindow.MoveWindowAndDestroy();
        }

        if (partySelect.IsCreateWindow) {
            partySelect.MoveWindowAndDestroy();
        }
    }
    // When finish the menu unload window
    public override void CloseButton() {
        base.CloseButton();
    }

    public override void BringInBack(int type) {
        // Ignores type and slides the top panel back in.
        panelTop.MoveWindow(true);
    }

    private void BackToPrevious() {
        // Sends the confirmation command for the step recorded in latestAction.
        // ToUseMagicImmediate, ToUseMagicWithSide and ToDecideMagicRulaLocation call it, and each
        // of them overwrites latestAction right after.
        switch(latestAction) {
            case FieldMagicStatus.UseMagic: {
                // use magic end message            
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.Get().SendBtnCmdOK2();
                }
                SettingUseToWaitCommand();
                break;
            }
            case FieldMagicStatus.UseMagicTargetSelect : {

                // Use magic
                // For all Need target selecte magic.
                BattleListResult result = partySelect.GetResult();
                int tabcharacter = selectedTab;
                int toTarget = result.TargetGroupListId;
                int useMagicIndex = (int)useMagicId;
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.MCParam param;
                    param = new FieldMenuCommand.MCParam();
                    param.type = FieldMenuCommand.MCType.Action;
                    param.actionCmd.mainCmd = FieldMenuCommand.Main.Magic;
                    param.actionCmd.subCmd = FieldMenuCommand.Sub.Use;
                    param.actionCmd.objectIndex = useMagicIndex;
                    param.actionCmd.fromOrderIndex = tabcharacter;
                    param.actionCmd.toOrderIndex = toTarget;
                    FieldMenuCommand.Get().SendBtnCmdOK2(ref param);
                }
                // End
                afterDispMessageProcess = new AfterDispMessageProcess( SettingUseMagicTargetSelectToWaitCommand );
                continueDispMessage = true;
                break;
            }
            case FieldMagicStatus.MagicRula : {
                int tabcharacter = selectedTab;
                // For RULA, objectIndex carries the chosen location's list index rather than a
                // spell id, and toOrderIndex stays at its default.
                int toTarget = magicRulaWindow.GetListIndex();
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.MCParam param;
                    param = new FieldMenuCommand.MCParam();
                    param.type = FieldMenuCommand.MCType.Action;
                    param.actionCmd.mainCmd = FieldMenuCommand.Main.Magic;
                    param.actionCmd.subCmd = FieldMenuCommand.Sub.Use;
                    param.actionCmd.objectIndex = toTarget;
                    param.actionCmd.fromOrderIndex = tabcharacter;
                    FieldMenuCommand.Get().SendBtnCmdOK2(ref param);
                }
                break;
            }
            case FieldMagicStatus.DispMessage : {
                // this ignore and process is placed on SyncDecide, If flow is not branch.
                break;
            }

        }
    }

    public void TapCharacterTab(UIRadioButton obj) {
        // Taps count only in WaitCommand. selectedTab takes the tapped id even when it is not a
        // player index, but the list change and the change-character command follow only for
        // player indexes.
        int id = obj.Data;
        switch (currentStatus) {
            case FieldMagicStatus.WaitCommand: {
                selectedTab = id;
                if (GUIUtility.IsPlayerIndex(selectedTab)) {
                    panelTop.ChangeList(selectedTab);
                    if(FieldMenuCommand.Get() != null) {
                        FieldMenuCommand.MCParam param;
                        param = new FieldMenuCommand.MCParam();
                        param.type = FieldMenuCommand.MCType.Command;
                        param.command.mainCmd = FieldMenuCommand.Main.Magic;
                        param.command.fromOrderIndex = selectedTab;
                        FieldMenuCommand.Get().SendChangeCharacter(ref param);
                    }
                }
                break;
            }
        }
    }

    protected override string GetTargetActiveKey() {
        UIDebug.Log("latestAction=" + latestAction);
        // Chooses the menu-control key that WaitSyncFlow and the DispMessage status wait on.
        switch(latestAction) {
            case FieldMagicStatus.UseMagicTargetSelect: {
                // Target Select Panel for all person
                return "k_field_spell_target";
            }
            default: {
                return "k_fld_spell_sel";
            }
        }
    }

    // Dispatch accept command 
    protected override void BranchFlow() {

        // Called from WaitSyncFlow once the key is ready; maps latestAction to the next status.
        // For UseMagic it first sends the spell command with target 0. Any action without its own
        // case, such as BackMagicRula or End, becomes the next status as it is.
        switch(latestAction) {
            case FieldMagicStatus.UseMagic: {
                // Select Target 
                int tabcharacter = selectedTab;
                int toTarget = 0;
                int useMagicIndex = (int)useMagicId;
        
                if(FieldMenuCommand.Get() != null) {
                    FieldMenuCommand.MCParam param;
                    param = new FieldMenuCommand.MCParam();
                    param.type = FieldMenuCommand.MCType.Action;
                    param.actionCmd.mainCmd = FieldMenuCommand.Main.Magic;
                    param.actionCmd.subCmd = FieldMenuCommand.Sub.Use;
                    param.actionCmd.objectIndex = useMagicIndex;
                    param.actionCmd.fromOrderIndex = tabcharacter;
                    param.actionCmd.toOrderIndex = toTarget;
    
                    FieldMenuCommand.Get().SendBtnCmdOK2(ref param);
                }
                SetNextStatus(FieldMagicStatus.UseMagic);
                break;
            }
            case FieldMagicStatus.UseMagicTargetSelect : {
                SetNextStatus(FieldMagicStatus.UseMagicTargetSelect);
                break;
            }
            case FieldMagicStatus.DispMessage : {
                SetNextStatus(FieldMagicStatus.DispMessage);
                break;
            }
            case FieldMagicStatus.PreMagicRula: {
                SetNextStatus(FieldMagicStatus.PreMagicRula);
                break;
            }
            case FieldMagicStatus.MagicRula: {
                SetNextStatus(FieldMagicStatus.MagicRula);
                break;
            }

            case FieldMagicStatus.DisableRula: {
                // Reached when ToUseMagic found RULA unusable; the panel disabled there is
                // re-enabled and the menu goes back to waiting.
                panelTop.TwichInfoClear();
                panelTop.SetEnable(true, true);
                SetNextStatus(FieldMagicStatus.WaitCommand);
                break;
            }

            default: {
                SetNextStatus(latestAction);
                break;
            }
        }
    }

    public void DecideLura(int opt) {
        // Registered on the location window. It stores the chosen option for
        // GetNextStatusAfterMagic and reaches ToDecideMagicRulaLocation through SendMessage.
        FieldMagic.Get().optionUsingMagic = opt;
        FieldMagic.Get().SendMessage("ToDecideMagicRulaLocation");
    }   

    private void ToUseMagic() { 
        // RULA is checked first with check_rula_ability(258, 0). A result of zero or less disables
        // the panel and goes through DisableRula back to WaitCommand. Otherwise the panel and tabs
        // are disabled, and WaitSyncFlow leads BranchFlow to send the command and enter UseMagic.
        if(useMagicId == ACTION_LIST_E.RULA) {
            int result = fldcmd_tactics.check_rula_ability(258, 0);
            if(result <= 0) {
                panelTop.SetEnable(false, true);
                latestAction = FieldMagicStatus.DisableRula;
                SetNextStatus(FieldMagicStatus.WaitSyncFlow); 
                return;
            }
        }
        // when dropdown overlay infomation, it will no response
        panelTop.SetEnable(false, false);
        // The decide sound plays here only for spells that cast straight away. Targeted spells
        // play it in ToUseMagicWithSide, RULA in ToDecideMagicRulaLocation, and WHITLE plays none
        // here.
        if (GUIUtility.IsNeedTargetPartyPlayer(useMagicId) == false && useMagicId != ACTION_LIST_E.WHITLE && useMagicId != ACTION_LIST_E.RULA ) {
            snd_mngr.sndSePlay(dq_menu.GetCmdEnvInfo().GetScene().GetSeBattleID(), 8, 0);
        }

        FieldCharacterTab.Get().DisableAndDarknessCharacterTab();
        latestAction = FieldMagicStatus.UseMagic;
        SetNextStatus(FieldMagicStatus.WaitSyncFlow);
    }

    // call from solio or cursed, triggered by syncmessage
    private void ToUseMagicImmediate() {
        // Same steps as ToUseMagicWithSide, without the decide sound.
        BackToPrevious();
        FieldCharacterTab.Get().SetOutCloseOutBackClose();
        DownScreenBrightness();
        panelTop.StopAnimation(false);
        latestAction = FieldMagicStatus.DispMessage;
        SetNextStatus(FieldMagicStatus.WaitSyncFlow);
    }

    // call from back magic after select party member
    private void ToUseMagicWithSide() {
        // Decide callback of the party selector. latestAction is UseMagicTargetSelect here, so
        // BackToPrevious sends the targeted command and sets continueDispMessage before the
        // message flow starts.
        snd_mngr.sndSePlay(dq_menu.GetCmdEnvInfo().GetScene().GetSeBattleID(), 8, 0);
        BackToPrevious();
        FieldCharacterTab.Get().SetOutCloseOutBackClose();
        DownScreenBrightness();
        panelTop.StopAnimation(false);
        latestAction = FieldMagicStatus.DispMessage;
        SetNextStatus(FieldMagicStatus.WaitSyncFlow);
    }

    private void ToMagicRula() {
        // Locks input until PreMagicRula finishes. The window is loaded on first use; otherwise it
        // is created if needed and LoadMagicRula is skipped.
        LockInputFieldFlow();
        if(!magicRulaWindow.IsLoaded) {
            // Load Status
            magicRulaWindow.Load();
            SetNextStatus(FieldMagicStatus.LoadMagicRula);
        } else {
            // Create Status
            if(!magicRulaWindow.IsCreateWindow) {
                magicRulaWindow.CreateStart();
            }
            SetNextStatus(FieldMagicStatus.PreMagicRula);
        }
    }

    private void ToDecideMagicRulaLocation() {
        // latestAction is MagicRula here, so BackToPrevious sends the location index. Setting End
        // afterwards leaves SyncDeside to act on the spell id that comes back.
        snd_mngr.sndSePlay(dq_menu.GetCmdEnvInfo().GetScene().GetSeBattleID(), 8, 0);
        // End set length command id
        BackToPrevious();
        FieldCharacterTab.Get().characterTab.InputEnabled(false);
        FieldCharacterTab.Get().SetOutCloseOutBackClose();
        DownScreenBrightness();
        magicRulaWindow.SetEnable(false);
        magicRulaWindow.StopAnimation(false);
        latestAction = FieldMagicStatus.End;
        SetNextStatus(FieldMagicStatus.SyncDeside);
    }


    public void SettingActiveListTouch() {
        // Switches the panel to its how-view with description and buttons and returns to
        // WaitCommand; the tabs are reverted only when this is called during UseMagic.
        panelTop.ShowDescriptionWindow(true);
        panelTop.ShowCharacterWindow(false);
        panelTop.ShowButtonsWindow(true);
        panelTop.ShowWhat(false);
        panelTop.ShowWho(false);
        panelTop.ShowHow(true);
        switch (currentStatus) {
            case FieldMagicStatus.UseMagic : {
                FieldCharacterTab.Get().RevertCharacterTabStatus(selectedTab);
                break;
            }
        }
        SetNextStatus(FieldMagicStatus.WaitCommand);
    }

    private void SettingWaitCommandDefault() {
        panelTop.SettingItemPanelDefault();
    }

    private void SettingUseToHow() {
        panelTop.ShowWhat(false);
        panelTop.ShowHow(true);
        panelTop.ShowWho(false);
        panelTop.ShowCharacterWindow(false);
        panelTop.ShowButtonsWindow(true);
        FieldCharacterTab.Get().RevertCharacterTabStatus(selectedTab);
        panelTop.TwichInfoClear();
    }

    private void SettingWhoeToUse() {
        // Undoes the target selection layout: the top panel snaps back in, the party selector
        // slides out, and the panel and its buttons are enabled again.
        panelTop.MoveWindowImmediate(true);
        partySelect.MoveWindow(false);
        panelTop.ShowWhat(false);
        panelTop.ShowHow(true);
        panelTop.ShowWho(false);
        panelTop.ShowCharacterWindow(false);
        panelTop.ShowButtonsWindow(true);
        FieldCharacterTab.Get().RevertCharacterTabStatus(selectedTab);
        panelTop.TwichInfoClear();
        panelTop.SetEnable(true, false);
        panelTop.EnableButton();
    }

    private void SettingRulaToUse() {
        // Used by Back in MagicRula and by the BackMagicRula status; the location window is moved
        // out only if it was created.
        panelTop.MoveWindowImmediate(true);
        if (magicRulaWindow.windowInstance != null) {
            magicRulaWindow.MoveWindow(false);
        }
        panelTop.ShowHow(true);
        FieldCharacterTab.Get().RevertCharacterTabStatus(selectedTab);
        panelTop.TwichInfoClear();
        panelTop.SetEnable(true, false);
        panelTop.EnableButton();
    }

    private void SettingUseToWaitCommand() {
        // Used by BackToPrevious for UseMagic: back to the what-view with the description,
        // character and button parts hidden.
        panelTop.ShowWhat(true);
        panelTop.ShowHow(false);
        panelTop.ShowWho(false);
        panelTop.ShowDescriptionWindow(false);
        panelTop.ShowCharacterWindow(false);
        panelTop.ShowButtonsWindow(false);
        FieldCharacterTab.Get().RevertCharacterTabStatus(selectedTab);
    }

    private void SettingUseMagicTargetSelectToWaitCommand() {
        // Runs as the afterDispMessageProcess callback: the top panel snaps back, the party
        // selector slides out, and the what-view is shown.
        panelTop.MoveWindowImmediate(true);
        partySelect.MoveWindow(false);
        panelTop.ShowWhat(true);
        panelTop.ShowHow(false);
        panelTop.ShowWho(false);
        panelTop.ShowDescriptionWindow(false);
        panelTop.ShowCharacterWindow(false);
        panelTop.ShowButtonsWindow(false);
    }

    private void EndMessageFlow() {
        // resume tab 
        ResetScreenBrightness();
        FieldCharacterTab.Get().RevertCharacterTabStatus(selectedTab);
        FieldCharacterTab.Get().SetOutCloseInBackClose();
        if ( GUIUtility.IsPlayerIndex(selectedTab) ) {
            panelTop.RestartAnimation();
        }
        
        // The list index is saved before SetItemList rebuilds the list and restored afterwards, so
        // the cursor stays on the same entry.
        int index = panelTop.GetLastIndex();
        // Save Seed or Dead resolve the data from server and resume play animation
        panelTop.SetEnable(true, false);
        panelTop.SetItemList(selectedTab);
        panelTop.RestoreLastIndex(index);
        latestAction = FieldMagicStatus.WaitCommand;
        // For process after message flow by magic result
        FieldMagicStatus next = GetNextStatusAfterMagic((ACTION_LIST_E)normal_cmd.spell_action_id);
        SetNextStatus(next);
    }
    private FieldMagicStatus GetNextStatusAfterMagic(ACTION_LIST_E magicId) {
        FieldMagicStatus nextStatus = FieldMagicStatus.WaitCommand;
        switch(magicId) {
            // For RULA, StartCloseByMagic is called and optionUsingMagic is cast to LocationID.
            // None, or any value at or past End, falls back to RizasVillage, and the result is
            // written to the debug log.
            case ACTION_LIST_E.RULA: {
                // If Rula Use, Disabled External Menu, and disable setting button for world map.
                FieldGUIManager.GUIMenu.StartCloseByMagic();
                LocationID location = (LocationID)optionUsingMagic;
                // Default, 
                if(location == LocationID.None || location >= LocationID.End ) {
                    location = LocationID.RizasVillage;
                }
                UIDebug.Log("roola:" + location);
                nextStatus = FieldMagicStatus.End;
                break;
            }
        }
        return nextStatus;
    }

    /// <summary>
    /// Signature of the one-shot callback held in afterDispMessageProcess.
    /// </summary>
    private delegate void AfterDispMessageProcess();
}
