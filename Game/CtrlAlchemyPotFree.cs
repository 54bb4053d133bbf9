/*
 * Runs free-form alchemy at the pot as a step machine that advances once per frame. InitCommand
 * must run first to hide the field windows, pick the material cap and enter the start message.
 * UpdateCommand then dispatches on freeStatus until it returns a non-None status. Most phases are
 * Init, Update and Term triples: Update stores the following phase in nextStatus and the matching
 * Term step copies it into freeStatus. The player fills a static material buffer, may browse
 * candidates, the recipe note or a bag sort, confirms, and watches a timed animation that trades
 * the materials for the result on success.
 */
using UnityEngine;

/// <summary>
/// Per-session state lives in instance fields. The material buffer, its count and its cap are
/// static so that the static queries below can reach them without an instance. Because the
/// constructor and Resetmaterial allocate a new static buffer, creating or resetting an instance
/// replaces the buffer that every static caller sees.
/// </summary>
public class CtrlAlchemyPotFree {
    /// <summary>
    /// Zero is the empty count. Two is both the minimum that enables the alchemy button and the cap
    /// before the level up. Three is the cap after it.
    /// </summary>
    public const int MATERIAL_NUM_MIN = 0, MATERIAL_NUM_PRE_LVUP = 2, MATERIAL_NUM_POST_LVUP = 3;
    /// <summary>
    /// The buffer is always sized for three slots, whatever the current cap. This keeps the
    /// unconditional reads of slot 2, when building the lookup tables, in range even while the cap
    /// is two.
    /// </summary>
    public const int MATERIAL_BUF_SIZE = MATERIAL_NUM_POST_LVUP;

    private AlchemyPotFreeWindow pFreeWindow = null;
    private AlchemyPotCandidateWindow pCandidateWindow = null;
    private CtrlAlchemyPotRecipe pCtrlRecipe = null;
    private AlchemyPotItem pAlchemyPotItem = null;
    private FieldBackCloseButtonWindow pBackCloseBtn = null;
    private AlchemyPot pAlchemyPot = null;
    private AlchemyPotBackGround pBackGround = null;
    private AlchemyPotEffectOpenSteam pOpenSteam = null;
    private AlchemyPotEffectRapSteam pRapSteam = null;
    private AlchemyPot3dCamera pAlchemyPot3dCamera = null;
    private FieldCharacterTabWindow pCharTab = null;
    private FieldPartyBagWindow pBagTab = null;

    /// <summary>
    /// The step that UpdateCommand dispatches this frame.
    /// </summary>
    public nsAlchemyPot.eAlchemyPotFreeStatus freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.None;
    /// <summary>
    /// The phase a Term step copies into freeStatus. Update steps set it together with moving
    /// freeStatus to their Term step.
    /// </summary>
    public nsAlchemyPot.eAlchemyPotFreeStatus nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.None;
    /// <summary>
    /// What Term returns to the caller: InitTop after backing out of an empty pot, or Close after
    /// declining to continue.
    /// </summary>
    public nsAlchemyPot.eAlchemyPotUIStatus termStatus = nsAlchemyPot.eAlchemyPotUIStatus.None;
    /// <summary>
    /// Set in InitAlchemyAnimationFunc only when at least two materials are in the pot. A null
    /// value selects the failure branch throughout the animation and the after messages.
    /// </summary>
    private DQ_RECIPE_INFO createRecipe = null;
    /// <summary>
    /// Holds up to 184 recipe numbers. After GetCandidateRecipe, valid entries are packed at the
    /// front and zero marks an empty slot.
    /// </summary>
    private int[] candidateRecipeNo;
    /// <summary>
    /// The number of valid entries at the front of candidateRecipeNo. SetCandidateRecipe ignores
    /// any index at or beyond this count.
    /// </summary>
    private int candidateNum = 0;
    /// <summary>
    /// Chosen by DecideMessage in the last animation step, and read by MessageAfterAlchemy to pick
    /// which message sequence to page through.
    /// </summary>
    private nsAlchemyPot.AlchemyAfterMessageType alchemyAfterMsgType = nsAlchemyPot.AlchemyAfterMessageType.None;
    /// <summary>
    /// Counts failures since the last success. Each miss shortens the loop wait by 0.5 s, and any
    /// nonzero count sends the flow back to the start message instead of the continue prompt. A
    /// success resets it to zero.
    /// </summary>
    private int missCnt = 0;
    /// <summary>
    /// The index into the UpdateAlchemyAnimationFunc switch. It only moves through StepNextAnim or
    /// ResetAnimStep, so the step timer restarts with it.
    /// </summary>
    private int alchemyAnimStep = 0;
    /// <summary>
    /// The page cursor shared by every message sequence. Each sequence sets it back to zero when it
    /// finishes, so the next sequence starts at page 0.
    /// </summary>
    private int msgCnt = 0;
    /// <summary>
    /// When true, the next call of a sequence opens the page for msgCnt. A click on the window sets
    /// it again after bumping msgCnt.
    /// </summary>
    private bool msgChanged = true;
    /// <summary>
    /// Slots fill from index 0 with no gaps, because RemoveMaterialAt shifts later materials
    /// forward. An item number of zero means an empty slot.
    /// </summary>
    public static short[] materialBuf;
    /// <summary>
    /// The number of filled slots, which is also the index where PutInMaterial writes next.
    /// </summary>
    public static int materialNum = 0;
    /// <summary>
    /// Set by InitCommand to two or three from the UI version. The pot's capacity checks and the
    /// static count query with no buffer argument stop at this many slots.
    /// </summary>
    private static int materialNumMax = MATERIAL_NUM_MIN;
    /// <summary>
    /// Display names parallel to materialBuf. An empty slot gets an empty string.
    /// </summary>
    private string[] materialNameBuf;
    private string alchemyItemName;

    /// <summary>
    /// The animation steps compare timeSecCur minus timeSecBeg against timeSec. Real time since
    /// startup is used, which Time.timeScale does not affect.
    /// </summary>
    private float timeSecBeg = 0f;
    private float timeSecCur = 0f;
    private float timeSec = 0f;

    /// <summary>
    /// Set when the player declines at the check step. InitMaterialSelectFunc then releases the
    /// "UpdateCheckAlchemy" input lock, while the accept path releases it in
    /// InitAlchemyAnimationFunc.
    /// </summary>
    private bool needUnlockInputForUpdateCheckAlchemy = false;

    /// <summary>
    /// Stores the windows, effects and camera that the steps drive, then empties the pot and
    /// rewinds the animation step so that a new session starts from a clean buffer.
    /// </summary>
    public CtrlAlchemyPotFree(
        AlchemyPotFreeWindow freeWindow,
        AlchemyPotCandidateWindow candidateWindow,
        CtrlAlchemyPotRecipe ctrlRecipe,
        AlchemyPotItem alchemyPotItem,
        AlchemyPot alchemyPot,
        AlchemyPotBackGround backGround,
        AlchemyPotEffectOpenSteam openSteam,
        AlchemyPotEffectRapSteam rapSteam,
        AlchemyPot3dCamera alchemy3dCamera,
        FieldBackCloseButtonWindow backCloseBtn,
        FieldCharacterTab ctrlCharTab,
        FieldCharacterTabWindow charTab,
        FieldPartyBagWindow bagTab) {
        this.pFreeWindow = freeWindow;
        this.pCandidateWindow = candidateWindow;
        this.pCtrlRecipe = ctrlRecipe;
        this.pAlchemyPotItem = alchemyPotItem;
        this.pBackCloseBtn = backCloseBtn;
        this.pAlchemyPot = alchemyPot;
        this.pBackGround = backGround;
        this.pOpenSteam = openSteam;
        this.pRapSteam = rapSteam;
        this.pAlchemyPot3dCamera = alchemy3dCamera;
        this.pCharTab = charTab;
        this.pBagTab = bagTab;

        Resetmaterial();
        ResetAnimStep();
    }

    /// <summary>
    /// Prepares a session. It hides the tabs, the free window and the back button, picks the
    /// material cap from the UI version, resets the message paging, and enters the start message
    /// step. UpdateCommand has no case for None, so it advances nothing until this has run.
    /// </summary>
    public void InitCommand() {
        pCharTab.MoveWindow(false);
        pBagTab.MoveWindow(false);
        pFreeWindow.Close();
        pBackCloseBtn.MoveWindow(false);

        // 2013/01/29 以下を追加 
        bool animFlg = (int)AlchemyPotUI.Version > 1;
        // For example, Version 2 gives the three-slot pot layout and a cap of 3, while Version 1
        // gives the two-slot layout and a cap of 2.
        if (animFlg) {
            pFreeWindow.SetAlchemyPotInWindow(true);
            materialNumMax = MATERIAL_NUM_POST_LVUP;
        }
        else {
            pFreeWindow.SetAlchemyPotInWindow(false);
            materialNumMax = MATERIAL_NUM_PRE_LVUP;
        }

        // Starts the paging fresh, so the first message sequence of the session begins at page 0
        // and opens on its first call.
        msgCnt = 0;
        msgChanged = true;

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitFreeStartMessage;
        nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.None;
    }

    /// <summary>
    /// Runs one step per frame and returns None while the mode continues. The common Close button
    /// is checked before the dispatch, so it ends the mode from any step: it clears the telop, sets
    /// the field as the exit and returns Close at once, skipping the icon update below.
    /// </summary>
    public nsAlchemyPot.eAlchemyPotUIStatus UpdateCommand() {
        nsAlchemyPot.eAlchemyPotUIStatus result = nsAlchemyPot.eAlchemyPotUIStatus.None;

        if (StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().PressBtn == PressCommonButton.Close) {
            pFreeWindow.SetTelop(string.Empty);

            AlchemyPotUI.SetAlchemyPotUIExit(AlchemyPotUIExit.Field);
            result = nsAlchemyPot.eAlchemyPotUIStatus.Close;

            return result;
        }

        // Init steps mostly switch to their Update step within the same call, so the Update step
        // first runs on the next frame.
        switch (freeStatus){
        case nsAlchemyPot.eAlchemyPotFreeStatus.InitFreeStartMessage:
            InitFreeStartMessageFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateFreeStartMessage:
            UpdateFreeStartMessageFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermFreeStartMessage:
            TermFreeStartMessageFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitMaterialSelect:
            InitMaterialSelectFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateMaterialSelect:
            UpdateMaterialSelectFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermMaterialSelect:
            TermMaterialSelectFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitUnfinishedRecipeNote:
            InitUnfinishedRecipeNoteFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateUnfinishedRecipeNote:
            UpdateUnfinishedRecipeNoteFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermUnfinishedRecipeNote:
            TermUnfinishedRecipeNoteFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitCandidateSelect:
            InitCandidateSelectFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateCandidateSelect:
            UpdateCandidateSelectFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermCandidateSelect:
            TermCandidateSelectFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitSort:
            InitSortFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateSort:
            UpdateSortFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermSort:
            TermSortFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitCheckAlchemy:
            InitCheckAlchemyFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateCheckAlchemy:
            UpadateCheckAlchemyFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermCheckAlchemy:
            TermCheckAlchemyFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitAlchemyAnimation:
            InitAlchemyAnimationFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateAlchemyAnimation:
            UpdateAlchemyAnimationFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermAlchemyAnimation:
            TermAlchemyAnimationFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitAfterMessage:
            InitAfterMessageFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateAfterMessage:
            UpdateAfterMessageFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermAfterMessage:
            TermAfterMessageFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitAlchemyCameraReverse:
            InitAlchemyCameraReverseFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateAlchemyCameraReverse:
            UpdateAlchemyCameraReverseFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermAlchemyCameraReverse:
            TermAlchemyCameraReverseFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.InitCheckContinue:
            InitCheckContinueFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.UpdateCheckContinue:
            UpdateCheckContinueFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.TermCheckContinue:
            TermCheckContinueFunc();
            break;

        case nsAlchemyPot.eAlchemyPotFreeStatus.Term:
            result = Term();
            break;
        }

        // アニメーション制御が入ったのでいったん
        Vector3 temp_pos = Vector3.zero;
        // The item sprite follows the pot's icon position every frame. This runs after the step
        // handler, so it also sees any animation the step just started.
        pAlchemyPot.GetIconPos(ref temp_pos);
        pAlchemyPotItem.UpdatePosition(temp_pos);

        return result;
    }

    /// <summary>
    /// Reached only through the Term step. The caller gets whatever termStatus the step that routed
    /// here set.
    /// </summary>
    public nsAlchemyPot.eAlchemyPotUIStatus Term() {
        pFreeWindow.SetTelop(string.Empty);

        return termStatus;
    }

    /// <summary>
    /// Opens the start message as a click-to-close window and waits for the click in the next step.
    /// </summary>
    private void InitFreeStartMessageFunc() {
        MessageWindowUtility.Open(810, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateFreeStartMessage;
    }

    /// <summary>
    /// Only a click on the window (InputResult.Window) moves on. Any other result leaves the step
    /// in place.
    /// </summary>
    private void UpdateFreeStartMessageFunc() {
        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        if (input == MessageWindowUtility.InputResult.Window) {
            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermFreeStartMessage;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitMaterialSelect;
        }
    }

    /// <summary>
    /// A plain hand-off. Like the other one-line Term steps, it just moves to the phase that Update
    /// stored.
    /// </summary>
    private void TermFreeStartMessageFunc() {
        freeStatus = nextStatus;
    }

    /// <summary>
    /// Every return path enters material selection through here: after the start message, a
    /// candidate choice, the recipe note, a sort or a declined check. For that reason it re-shows
    /// the tabs, window and back button, and closes the candidate windows each time.
    /// </summary>
    private void InitMaterialSelectFunc() {
        // Releases the lock that was taken when the player answered No at the check step, so it is
        // not left held when selection resumes.
        if (needUnlockInputForUpdateCheckAlchemy) {
            UICamera.UnlockInput("UpdateCheckAlchemy");
            needUnlockInputForUpdateCheckAlchemy = false;
        }


        pCharTab.MoveWindow(true);
        pBagTab.MoveWindow(true);
        pFreeWindow.Open();
        pFreeWindow.ChangeList(0);
        pBackCloseBtn.MoveWindow(true);
        pCandidateWindow.Close(3);
        pCandidateWindow.CloseDecideWindow();
        // The alchemy button needs at least two materials, even when the cap is three.
        pFreeWindow.SetEnableAlchemyBtn(materialNum >= MATERIAL_NUM_PRE_LVUP);
        SetLabelAlchemyPotInWindow();

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateMaterialSelect;
    }

    /// <summary>
    /// Handles one frame of selection. Every button test below runs in the same frame. The
    /// navigation buttons clear PressBtn after reading it so that a later test does not see it
    /// again.
    /// </summary>
    private void UpdateMaterialSelectFunc() {
        // Read up front because the radio-button press puts this item into the pot. PutInMaterial
        // ignores it when the pot is full or every owned copy is already in it.
        short selectedItem = pFreeWindow.GetItemCursorOn();

        // アイテム枠をクリック
        if (StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().PressBtn == PressCommonButton.Back) {
            // Back pops the last material first, and only leaves for the top screen once the pot
            // is empty. For example, with [A,B] three Back presses give [A], then [], then Term
            // with InitTop.
            if (materialNum > 0) {
                // Releases the lock the Back press took (under the flow's name).
                UICamera.UnlockInput(typeof(FieldAlchemyPot).FullName);

                // 素材をアイテムテーブルから削除
                RemoveMaterialAt(materialNum - 1);
                SetLabelAlchemyPotInWindow();
            }
            else {
                freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.Term;
                termStatus = nsAlchemyPot.eAlchemyPotUIStatus.InitTop;
            }
        }

        // 決定（仮）
        if (pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.ActivateRadioBtn) {
            // 化合ツボに素材投入
            PutInMaterial(selectedItem);

            SetLabelAlchemyPotInWindow();
        }

        // 化合ツボ
        if (pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.Material1
            || pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.Material2
            || pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.Material3) {
            // The offset from Material1 gives the slot index, so Material3 maps to slot 2. This
            // relies on the three values being consecutive in the enum. RemoveMaterialAt then
            // shifts later materials forward.
            int tmp_material_num = (int)pFreeWindow.PressBtn - (int)nsAlchemyPot.FreePressBtn.Material1;

            // 化合ツボから素材削除
            RemoveMaterialAt(tmp_material_num);

            SetLabelAlchemyPotInWindow();
        }

        // 錬成ツボの処方ボタン（候補処方ボタン）
        if (pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.Candidate) {
            // Cleared so that the later button tests in this same frame do not match.
            pFreeWindow.PressBtn = nsAlchemyPot.FreePressBtn.None;

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermMaterialSelect;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitCandidateSelect;

            pFreeWindow.Close();
        }

        // 未完成の処方ボタン
        if (pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.Unfinished) {
            pFreeWindow.PressBtn = nsAlchemyPot.FreePressBtn.None;

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermMaterialSelect;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitUnfinishedRecipeNote;

            pFreeWindow.Close();
        }

        // アイテム補填ボタン
        if (pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.Sort) {
            // Unlike the candidate and recipe-note paths, the free window stays open here.
            // InitSortFunc dims it instead.
            pFreeWindow.PressBtn = nsAlchemyPot.FreePressBtn.None;

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermMaterialSelect;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitSort;
        }

        // 錬成ボタン
        if (pFreeWindow.PressBtn == nsAlchemyPot.FreePressBtn.Alchemy) {
            // Leads to the yes/no confirmation. The pot contents are read again there, not here.
            pFreeWindow.PressBtn = nsAlchemyPot.FreePressBtn.None;

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermMaterialSelect;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitCheckAlchemy;
        }
    }

    private void TermMaterialSelectFunc() {
        // UnlockInput returns the lock count still held. Looping until it reaches 0 clears every
        // lock the free window's buttons took under its name during selection, however many there were.
        while (UICamera.UnlockInput(pFreeWindow.GetType().FullName) > 0) { ; }

        // The back button is hidden here. The next Init step shows it again where that step needs
        // it.
        pBackCloseBtn.MoveWindow(false);

        freeStatus = nextStatus;
    }

    private void InitCandidateSelectFunc() {
        // 仕掛中の処方ボタン
        candidateRecipeNo = new int[184];
        // A fresh 184-slot array is filled and compacted by GetCandidateRecipe. The returned count
        // sizes the draggable panel.
        candidateNum = GetCandidateRecipe(candidateRecipeNo);
        pCandidateWindow.SetDraggablePanel(candidateNum);

        pCandidateWindow.ResetRadioBtnInfo();
        pFreeWindow.SetListFlickAreaEnable(false);

        // Shows the current pot contents at the top of the candidate window.
        pCandidateWindow.SetAlchemyPotInWindow(materialNameBuf, materialNum);

        // 何回も処方を作成するとパフォーマンスに影響
        for (int i = 0; i < pCandidateWindow.DrawCandidateNum; i++) {
            // Only the first DrawCandidateNum rows are filled now; the scroll callbacks fill the
            // others as they come into view. When there are fewer candidates than rows,
            // SetCandidateRecipe skips the extra indexes.
            SetCandidateRecipe(i, i);
        }

        // The background follows the candidate window's transform while it is shown.
        BackGroundUI.BackGroundUITransformSync = pCandidateWindow.windowPrefabTag.gameObject.transform;
        BackGroundUI.MoveSyncFlg = true;
        BackGroundUI.MoveSync();
        BackGroundUI.DispStart(true, "NGUI/Texture/BackGround/outside_screen");

        pCandidateWindow.Open(3);

        pCharTab.MoveWindow(false);
        pBagTab.MoveWindow(false);
        pBackCloseBtn.MoveWindow(true);

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateCandidateSelect;
    }

    private void UpdateCandidateSelectFunc() {
        // Back jumps straight to InitMaterialSelect, which closes the candidate windows. The lock
        // the Back press took is released first. The rest of this method still runs in this frame.
        if (StateFlowBaseTemplate<FieldAlchemyPot, FieldAlchemyPotStatus>.Get().PressBtn == PressCommonButton.Back) {
            UICamera.UnlockInput(typeof(FieldAlchemyPot).FullName);

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitMaterialSelect;
            pFreeWindow.MoveWindow(true);
        }

        // Passes the callbacks that refill the row scrolled out of view.
        pCandidateWindow.UpdateItem(OnUpScrollCandidate, OnDownScrollCandidate);

        // Tapping a row opens the decide window. The Decide press is handled below, possibly on a
        // later frame.
        if (pCandidateWindow.IsPressedCandidate) {
            pCandidateWindow.OpenDecideWindow();
        }

        if (pCandidateWindow.PressBtn == nsAlchemyPot.CandidatePressBtn.Decide) {
            pCandidateWindow.PressBtn = nsAlchemyPot.CandidatePressBtn.None;

            int type_num = 0;
            int recipe_index = pCandidateWindow.SelectCandidateRecipeIndex;

            // An index of -1 means no row is selected, so the step stays in candidate selection.
            if (recipe_index != -1) {
                DQ_RECIPE_INFO result_recipe_info = dq_renkin.RenkinRecipeInfo.GetRecipeInfo(candidateRecipeNo[recipe_index], ref type_num);
                // A zero in the third material slot marks a two-material recipe. For example,
                // materials {A,B,0} lead to two puts and {A,B,C} lead to three.
                int recipe_material_num = (result_recipe_info.material[2] == 0) ? MATERIAL_NUM_PRE_LVUP : MATERIAL_NUM_POST_LVUP;
                // The pot is emptied first so that the recipe's materials fill slots from 0 in
                // order. PutInMaterial can still refuse one that the bag lacks or that exceeds the
                // cap, leaving fewer materials in the pot.
                Resetmaterial();

                for (int i = 0; i < recipe_material_num; i++) {
                    PutInMaterial(result_recipe_info.material[i]);
                }

                SetLabelAlchemyPotInWindow();

                freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermCandidateSelect;
                nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitMaterialSelect;
            }
        }
    }

    private void TermCandidateSelectFunc() {
        // Releases the input lock held under this class's own name before the free window takes
        // over again.
        UICamera.UnlockInput(GetType().FullName);

        pFreeWindow.SetListFlickAreaEnable(true);
        pBackCloseBtn.MoveWindow(false);

        freeStatus = nextStatus;
    }

    private void InitUnfinishedRecipeNoteFunc() {
        // Enters the recipe controller marked as coming from free mode. The controller then runs
        // its own flow, driven from the next step.
        pCtrlRecipe.SetEntrance(nsAlchemyPot.RecipeEntrance.Free);
        pCtrlRecipe.InitCommand();

        // Flicking is turned off so that the material list does not move under the recipe note.
        pFreeWindow.SetListFlickAreaEnable(false);

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateUnfinishedRecipeNote;
    }

    private void UpdateUnfinishedRecipeNoteFunc() {
        // Drives the recipe controller every frame until it reports that the visit from free mode
        // has ended.
        pCtrlRecipe.UpdateCommand();

        if (pCtrlRecipe.IsEndRecipeFromFree()) {
            pFreeWindow.MoveWindow(true);

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermUnfinishedRecipeNote;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitMaterialSelect;
        }
    }

    private void TermUnfinishedRecipeNoteFunc() {
        // Undoes the flick lock set when the recipe note was entered.
        pFreeWindow.SetListFlickAreaEnable(true);

        freeStatus = nextStatus;
    }

    private void InitSortFunc() {
        // The three message ids label the buttons of the three-choice window.
        int[] SELECT_MSG_ID_TABLE = { 60404, 60403, 60402 };

        MessageWindowUtility.Open(1260, MessageWindow.Style.MessageWithSelect3, MessageWindow.Position.Upper, false, true);
        MessageWindowUtility.SetButtonString(MessageWindow.Style.MessageWithSelect3, SELECT_MSG_ID_TABLE);

        pFreeWindow.SetTelop(string.Empty);

        pBackCloseBtn.MoveWindow(false);

        // Turns off the cursor lighting for the current number of filled slots while the pot and
        // bag are dimmed. TermSortFunc turns it back on.
        pFreeWindow.LightCursor(false, materialNum);

        pAlchemyPot.EnableObjectColor(pAlchemyPot.gameObject, false, nsAlchemyPot.ColorChangeType.Renderer);
        pBackGround.EnableObjectColor(pBackGround.gameObject, false, nsAlchemyPot.ColorChangeType.Renderer);
        pFreeWindow.EnableObject(pBagTab.gameObject, false);
        pFreeWindow.EnableObject(pFreeWindow.gameObject, false);

        pFreeWindow.SetListFlickAreaEnable(false);

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateSort;
    }

    private void UpdateSortFunc() {
        // Left sorts the whole bag and center sorts materials, each showing a click message. Right
        // acts as a dismissal. None waits.
        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        if (input == MessageWindowUtility.InputResult.LeftOfSelect3) {
            MessageWindowUtility.Open(1261, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
            // After a sort, the result is not Window, so this frame returns. Later frames read the
            // click message that just opened, and its click finishes the step.
            ItemUtility.HUKURO_SEIRI_EXE((int)RandomSortAllKind_Other.ID_4I.ID_ALL);
        }
        else if (input == MessageWindowUtility.InputResult.CenterOfSelect3) {
            MessageWindowUtility.Open(1262, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
            ItemUtility.HUKURO_SEIRI_EXE((int)RandomSortAllKind_Other.ID_4I.ID_MATERIAL);
        }
        else if (input == MessageWindowUtility.InputResult.RightOfSelect3) {
            // Rewritten to Window so that it falls through to the finish with no sort.
            input = MessageWindowUtility.InputResult.Window;
        }
        else if (input == MessageWindowUtility.InputResult.None) {
            return;
        }

        // Catches any other result, and a left or center pick, in the frame it happens.
        if (input != MessageWindowUtility.InputResult.Window) {
            return;
        }

        // Refreshes the list so that it shows the new bag order.
        pFreeWindow.SortedItem();

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermSort;
        nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitMaterialSelect;
    }

    /// <summary>
    /// Reverses everything InitSortFunc hid, dimmed or disabled, and puts back the telop it
    /// cleared.
    /// </summary>
    private void TermSortFunc() {
        pBackCloseBtn.MoveWindow(true);

        pFreeWindow.SetTelop(pFreeWindow.LastTelopString);

        pFreeWindow.LightCursor(true, materialNum);

        pAlchemyPot.EnableObjectColor(pAlchemyPot.gameObject, true, nsAlchemyPot.ColorChangeType.Renderer);
        pBackGround.EnableObjectColor(pBackGround.gameObject, true, nsAlchemyPot.ColorChangeType.Renderer);
        pFreeWindow.EnableObject(pBagTab.gameObject, true);
        pFreeWindow.EnableObject(pFreeWindow.gameObject, true);
        pFreeWindow.ChangeList(0);
        // Flicking is turned back on once the list is rebuilt here, undoing InitSortFunc.
        pFreeWindow.SetListFlickAreaEnable(true);

        freeStatus = nextStatus;
    }

    private void InitCheckAlchemyFunc() {
        pBackCloseBtn.MoveWindow(false);

        // メインテロップを消す
        pFreeWindow.PlayTelop(false);
        // Input is blocked in two ways until the answer: the free window is disabled, and the
        // NoColliderInput lock is held until TermCheckAlchemyFunc releases it.
        pFreeWindow.SetEnable(false);
        NoColliderInput.LockInput();

        pFreeWindow.LightCursor(false, materialNum);

        pAlchemyPot.EnableObjectColor(pAlchemyPot.gameObject, false, nsAlchemyPot.ColorChangeType.Renderer);
        pBackGround.EnableObjectColor(pBackGround.gameObject, false, nsAlchemyPot.ColorChangeType.Renderer);
        pFreeWindow.EnableObject(pBagTab.gameObject, false);

        // 錬成アイテムのメッセージ番号を取得
        int item_number = 0;
        // The alchemy button is enabled only at two or more materials, so the else branch covers
        // three. With two materials the id is 811 and tags 0 and 1 are set; with three it is 812
        // and tag 2 is also set.
        if (materialNum == MATERIAL_NUM_PRE_LVUP) {
            item_number = 11;
            // Each tag is the item number offset by 10000, the same form the other tag calls in
            // this mode use.
            MessageWindowUtility.SetTagItem(0, 10000 + materialBuf[0]);
            MessageWindowUtility.SetTagItem(1, 10000 + materialBuf[1]);
        }
        else {
            item_number = 12;
            MessageWindowUtility.SetTagItem(0, 10000 + materialBuf[0]);
            MessageWindowUtility.SetTagItem(1, 10000 + materialBuf[1]);
            MessageWindowUtility.SetTagItem(2, 10000 + materialBuf[2]);
        }


        MessageWindowUtility.Open(800 + item_number, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper, false, true);

        // needUnlockInputForUpdateCheckAlchemy を初期化
        needUnlockInputForUpdateCheckAlchemy = false;

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateCheckAlchemy;
    }

    private void UpadateCheckAlchemyFunc() {
        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        // Both answers take the "UpdateCheckAlchemy" input lock. Yes has it released in
        // InitAlchemyAnimationFunc; No sets the flag that makes InitMaterialSelectFunc release it.
        if (input == MessageWindowUtility.InputResult.Yes) {
            UICamera.LockInput("UpdateCheckAlchemy");
            pFreeWindow.SetEnable(true);

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermCheckAlchemy;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitAlchemyAnimation;
        }
        else if (input == MessageWindowUtility.InputResult.No) {

            UICamera.LockInput("UpdateCheckAlchemy");

            needUnlockInputForUpdateCheckAlchemy = true;
            // Only the No path turns the telop back on, since selection resumes with the pot
            // contents unchanged.
            pFreeWindow.PlayTelop(true);
            pFreeWindow.SetEnable(true);

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermCheckAlchemy;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitMaterialSelect;
        }
    }

    private void TermCheckAlchemyFunc() {
        // Undoes the dimming from InitCheckAlchemyFunc. The free window itself was not dimmed
        // there, so only the bag is restored.
        pFreeWindow.LightCursor(true, materialNum);

        pAlchemyPot.EnableObjectColor(pAlchemyPot.gameObject, true, nsAlchemyPot.ColorChangeType.Renderer);
        pBackGround.EnableObjectColor(pBackGround.gameObject, true, nsAlchemyPot.ColorChangeType.Renderer);
        pFreeWindow.EnableObject(pBagTab.gameObject, true);

        NoColliderInput.UnlockInput();

        freeStatus = nextStatus;
    }

    private void InitAlchemyAnimationFunc() {
        // Releases the lock taken when the player answered Yes.
        UICamera.UnlockInput("UpdateCheckAlchemy");

        // 素材が有効化どうかチェック
        int[] materialTable = { materialBuf[0], materialBuf[1], materialBuf[2] };
        // Unused slots are zero in the table. A null result from GetCreationItem starts the
        // failure animation.
        if (materialNum >= MATERIAL_NUM_PRE_LVUP) {
            createRecipe = dq_renkin.RenkinRecipeInfo.GetCreationItem(materialTable, materialNum);
        }

        pFreeWindow.Close();

        pCharTab.MoveWindow(false);
        pBagTab.MoveWindow(false);

        // Restarts the step timer, so the first wait counts from this frame.
        ResetAnimStep();
        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateAlchemyAnimation;
    }

    private void UpdateAlchemyAnimationFunc() {
        // Kept for the last step's bookkeeping. Step 5 reads it again from the same save data.
        CRenkinData renkinData = dq_main.SaveData.RenkinData;
        MessageWindowUtility.InputResult input = MessageWindowUtility.InputResult.None;
        bool isFailed = false;

        // Sampled once per frame. Each wait is the time since the last StepNextAnim, measured
        // against timeSec.
        timeSecCur = Time.realtimeSinceStartup;
        // On success the steps run 0 to 9; on failure they stop at 5. An advance past 9 lands on
        // the default case, which does nothing while the phase moves on.
        switch (alchemyAnimStep) {
        // 渦巻きアニメが立ち上がる
        case 0:
            // Starts camera clip 0 without looping, and swaps the item sprite to the result only
            // when a recipe matched.
            pAlchemyPot3dCamera.AnimPlayer.Play(0, false);

            if (createRecipe != null) {
                pAlchemyPotItem.ChangeSprite(createRecipe.item);
            }
            // After 0.667 s, step 1 sets a 0.167 s wait before step 2 plays the pot animation.
            timeSec = 0.6666666f;

            StepNextAnim();
            break;

        // キャラ登場待機
        case 1:
            if (timeSecCur - timeSecBeg > timeSec) {
                timeSec = 0.1666666f;

                StepNextAnim();
            }
            break;

        // キャラが大鍋の前に登場する
        case 2:

            if (timeSecCur - timeSecBeg < timeSec) {
                break;
            }

            // このタイミングでなくとも、音は完全再生終了が保障されたタイミングならOK
            pAlchemyPot.AnimPlayer.Play(4, false);
            // Plays sound effect index 2 with pot clip 4. A 0.667 s wait follows before the loop
            // starts.
            snd_mngr.sndSePlay(AlchemyPotUI.SndId, 2, 0);

            timeSec = 0.6666666f;
            StepNextAnim();
            break;

        // キャラがマジック（渦巻きではなく）を大鍋に入れる
        case 3:
            if (timeSecCur - timeSecBeg < timeSec) {
                break;
            }

            // pot animation start
            pAlchemyPot.AnimPlayer.Play(7, true);

            // steam and rap animation start
            pRapSteam.SetActivity(true);
            // The steam loop and sound effect 1 keep running until step 4 on failure, or step 7 on
            // success, stops them.
            pRapSteam.AnimPlayer.Play(0, true);

            // rap sound start
            snd_mngr.sndSePlay(AlchemyPotUI.SndId, 1, 0);

            // set time sec
            timeSec = 3f - (0.5f * missCnt);
            // The loop lasts 3 s minus 0.5 s per earlier miss, minus 0.6 s on success. For
            // example, a first success waits 2.4 s, and a failure after two misses waits 2.0 s. A
            // success also resets the miss count here.
            if (createRecipe != null) {
                missCnt = 0;
                timeSec -= 0.6f;
            }

            StepNextAnim();
            break;

        // ループ二週目 中央鍋固定アニメが始まる
        case 4:
            // The 0.5 s floor keeps the loop on screen however many misses there were. For
            // example, with six misses timeSec is 0 and the step still waits 0.5 s.
            if (timeSecCur - timeSecBeg < timeSec || timeSecCur - timeSecBeg < 0.5f) {
                break;
            }

            // Success keeps the pot looping on clip 1 until step 7. Failure stops the loop sound,
            // plays effect 0 and clip 3, and switches from the looping steam to the opening steam.
            if (createRecipe != null) {
                pAlchemyPot.AnimPlayer.Play(1, true);
            }
            else {
                // rap sound end
                snd_mngr.sndSeStop(AlchemyPotUI.SndId, 1, 0);

                snd_mngr.sndSePlay(AlchemyPotUI.SndId, 0, 0);
                pAlchemyPot.AnimPlayer.Play(3, false);

                // steam effect のopenをstartさせる（in to out）
                pOpenSteam.SetActivity(true);
                pOpenSteam.AnimPlayer.Play(0, false);
                pRapSteam.AnimPlayer.Stop(0);
                pRapSteam.SetActivity(false);
            }

            // Both branches wait 1 s before step 5 shows the result message.
            timeSec = 1f;
            StepNextAnim();
            break;

        // 蓋が閉まる、もしくは蓋が半開きの状態
        case 5:
            if (timeSecCur - timeSecBeg < timeSec) {
                break;
            }
            // Success plays the win sound and opens one of two click messages, chosen by whether
            // the recipe was made before, then advances to wait for the click.
            if (createRecipe != null) {
                dq_sound.SystemSePlay(SEID.SE_BASE_WIN);

                // 錬成処理
                renkinData = dq_main.SaveData.RenkinData;

                // Read before step 9 marks the recipe complete, so it reflects the state before
                // this creation.
                bool isMaked = renkinData.IsMaked(createRecipe.no);

                if (isMaked == false) {
                    MessageWindowUtility.Open(831, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
                }
                else {
                    MessageWindowUtility.Open(830, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);
                }
                StepNextAnim();
            }
            else {
                // Failure never advances the step. Step 5 runs every frame and pages the failure
                // messages until they return true.
                isFailed = MessageOnAlchemyFailed();
                if (isFailed) {
                    // The extra miss shortens the next loop, and makes the camera-reverse step
                    // route back to the start message. The after messages are skipped.
                    missCnt++;
                    freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermAlchemyAnimation;
                    nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitAlchemyCameraReverse;
                    return;
                }
            }
            break;

        // メッセージをタッチしたら、、、
        case 6:
            // Waits for a click on the result message before stopping the looping steam.
            input = MessageWindowUtility.GetInputResult();
            if (input == MessageWindowUtility.InputResult.Window) {
                pRapSteam.AnimPlayer.Stop(0);
                pRapSteam.SetActivity(false);

                StepNextAnim();
            }
            break;

        // 精錬完了アニメーション開始
        case 7:
            if (@file.ReadBGSync()) {
                @file.BreakReadBG();
            }

            // The streaming sound is opened here without starting. Step 8 starts it once
            // IsOpenStreamingMe reports it is ready.
            dq_sound.OpenStreamingMe((int)STRM_FILE_ID.STRM_SCN1_0052, false);

            snd_mngr.sndSeStop(AlchemyPotUI.SndId, 1, 0);

            snd_mngr.sndSePlay(AlchemyPotUI.SndId, 0, 0);
            // Plays pot clip 8 and the opening steam, stops the loop clip, and reveals the result
            // sprite.
            pAlchemyPot.AnimPlayer.Play(8, false);
            pOpenSteam.SetActivity(true);
            pOpenSteam.AnimPlayer.Play(0, false);
            pAlchemyPot.AnimPlayer.Stop(1);
            pAlchemyPotItem.SetActivity(true);
            pRapSteam.AnimPlayer.Stop(0);
            pRapSteam.SetActivity(false);

            // Handle 5 is faded out and its read timing set to 0.1. Step 8 sets 0.5 before
            // stopping it, and step 9 sets 0.6 when restarting it.
            snd_strm.VolFadeOut(mloop.GetStrmManager().GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_5), 0.5f, 0.0f, 0.0f, -1.0f);
            mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.1f);

            timeSec = 1f;

            StepNextAnim();
            break;

        case 8:
            if (timeSecCur - timeSecBeg < timeSec) {
                break;
            }

            // Proceeds only when the streaming sound is open and handle 5's free buffer fraction
            // is at most 0.15. Otherwise the step polls again next frame.
            bool animFlag = false;
            pOpenSteam.SetActivity(true);

            if (dq_sound.IsOpenStreamingMe()) {
                animFlag = true;
            }

            // BGの再生状態が15%を切るまで待つ
            STRM_CHKINFO streamInfo = new STRM_CHKINFO();
            mloop.GetStrmManager().GetStreamInfo(eSTRMHDL_ID.STRM_HDL_ID_5, ref streamInfo);

            // For example, 100 free of 1000 gives 0.1, so the step proceeds. 300 of 1000 gives
            // 0.3, so it keeps waiting.
            float remainPer = (float)streamInfo.m_strm_info.free_size / (float)streamInfo.m_strm_info.buff_size;
            if (0.15f < remainPer)
                animFlag = false;

            // Stops every sound effect and handle 5, plays the streaming sound, shows the result
            // message with the item tag, and waits 2.667 s.
            if (animFlag == true) {
                // ビッグバン出現シーンになったらサウンドをストップ
                snd_mngr.sndSeAllStop(SND_PORT.SP);
                mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.5f);
                mloop.GetStrmManager().StopStrm(eSTRMHDL_ID.STRM_HDL_ID_5);

                dq_sound.PlayStreamingMe(true);

                MessageWindowUtility.SetTagItem(0, 10000 + createRecipe.item);
                MessageWindowUtility.Open(832, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, false, true);

                timeSec = 2.6666665f;

                StepNextAnim();
            }
            break;

        case 9:

            if (timeSecCur - timeSecBeg < timeSec) {
                break;
            }
            // Closes the streaming sound and restores handle 5 at full volume before the
            // bookkeeping below.
            dq_sound.CloseStreamingMe();
            snd_strm.VolFadeReset(mloop.GetStrmManager().GetStrmHdl(eSTRMHDL_ID.STRM_HDL_ID_5));
            mloop.GetStrmManager().PlayStrm(eSTRMHDL_ID.STRM_HDL_ID_5, 1f, -1);
            mloop.GetStrmManager().SetReadTiming(eSTRMHDL_ID.STRM_HDL_ID_5, 0.6f);

            StepNextAnim();

            // Runs before the item is granted and the recipe is marked complete and known, so its
            // checks see the save data as it was before this creation.
            DecideMessage();

            // Removes one of each material slot of the recipe from the bag and adds one result
            // item. It then refreshes the list.
            IncDecItemByAlchemy(createRecipe, 1);

            renkinData.CompleteRenkin(createRecipe.no, true);
            renkinData.KnowRecipe(createRecipe.no, true);

            // 連続錬金で使用する初回専用のメッセージフラグを立てる
            CScenario scenario = dq_main.SaveData.Scenario;

            scenario.SetBitFlag(237, true);

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermAlchemyAnimation;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitAfterMessage;

            break;

        default:
            break;
        }
    }

    private void TermAlchemyAnimationFunc() {
        freeStatus = nextStatus;
    }

    private void InitAfterMessageFunc() {
        // Needs no setup because every message sequence leaves the paging at page 0, ready to
        // open.
        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateAfterMessage;
    }

    private void UpdateAfterMessageFunc() {
        // Pages through the sequence that DecideMessage chose. Once it ends, it hides the result
        // sprite and empties the pot, so the labels show an empty pot.
        bool isEnd = MessageAfterAlchemy();
        if (isEnd) {
            pAlchemyPotItem.SetActivity(false);

            Resetmaterial();
            SetLabelAlchemyPotInWindow();

            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermAfterMessage;
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitAlchemyCameraReverse;
        }
    }

    private void TermAfterMessageFunc() {
        freeStatus = nextStatus;
    }

    private void InitAlchemyCameraReverseFunc() {
        // Plays camera clip 1, which UpdateAlchemyCameraReverseFunc polls until it stops.
        pAlchemyPot3dCamera.AnimPlayer.Play(1, false);

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateAlchemyCameraReverse;
    }

    private void UpdateAlchemyCameraReverseFunc() {
        // The failure path arrives here with its materials still in the pot, so the pot is emptied
        // again in either case. The list is refreshed as well.
        bool isPlay = pAlchemyPot3dCamera.AnimPlayer.IsPlay(1);
        if (!isPlay) {
            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermAlchemyCameraReverse;

            Resetmaterial();
            pFreeWindow.ChangeList(0);
            // For example, after a success missCnt is 0, so the continue prompt follows. After any
            // failure the flow returns to the start message.
            nextStatus = (missCnt == 0) ? nsAlchemyPot.eAlchemyPotFreeStatus.InitCheckContinue : nsAlchemyPot.eAlchemyPotFreeStatus.InitFreeStartMessage;
        }
    }

    private void TermAlchemyCameraReverseFunc() {
        freeStatus = nextStatus;
    }

    private void InitCheckContinueFunc() {
        // A yes/no prompt. Its answer is read in the next step.
        MessageWindowUtility.Open(861, MessageWindow.Style.MessageWithSelect2, MessageWindow.Position.Upper, false, true);

        freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.UpdateCheckContinue;
    }

    private void UpdateCheckContinueFunc() {
        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        // Yes starts a new round at the start message. No sets the field as the exit and has Term
        // return Close.
        if (input == MessageWindowUtility.InputResult.Yes) {
            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.InitFreeStartMessage;
            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermCheckContinue;
        }
        else if (input == MessageWindowUtility.InputResult.No) {
            AlchemyPotUI.SetAlchemyPotUIExit(AlchemyPotUIExit.Field);

            nextStatus = nsAlchemyPot.eAlchemyPotFreeStatus.Term;
            freeStatus = nsAlchemyPot.eAlchemyPotFreeStatus.TermCheckContinue;
            termStatus = nsAlchemyPot.eAlchemyPotUIStatus.Close;
        }
    }

    private void TermCheckContinueFunc() {
        freeStatus = nextStatus;
    }

    private void Resetmaterial() {
        // New arrays come zero-filled, so every slot reads as empty. The count returns to zero
        // too.
        materialBuf = new short[MATERIAL_BUF_SIZE];
        materialNameBuf = new string[MATERIAL_BUF_SIZE];
        materialNum = MATERIAL_NUM_MIN;
    }

    public static bool IsExistItemInAlchemyPot(short item_no) {
        // True when the item fills at least one slot of the current pot.
        return GetExistItemNumInAlchemyPot(item_no) != MATERIAL_NUM_MIN;
    }

    /// <summary>
    /// With no buffer, it counts in the static pot up to the current cap. With a buffer, it scans
    /// all three slots. For example, with {5,5,0} and a cap of 3, item 5 gives 2 and item 0 gives
    /// 1, since empty slots count as item 0.
    /// </summary>
    public static int GetExistItemNumInAlchemyPot(short item_no, short[] material_buf = null) {
        int count = MATERIAL_NUM_MIN;
        int max_num = MATERIAL_NUM_POST_LVUP;
        if (material_buf == null) {
            material_buf = materialBuf;
            max_num = materialNumMax;
        }

        for (int i = 0; i < max_num; i++) {
            if (material_buf[i] == item_no) {
                count++;
            }
        }

        return count;
    }

    private bool IsExistFreeSpaceInAlchemyPot() {
        // Item 0 marks an empty slot, so this is true while any slot within the cap is free.
        return IsExistItemInAlchemyPot(0);
    }

    private bool IsEmptyInAlchemyPot() {
        // The pot is empty when every slot up to the cap reads zero.
        return GetExistItemNumInAlchemyPot(0) == materialNumMax;
    }

    private void PutInMaterial(short selected_item) {
        // Appends at the first free slot, after CanPutIn checks both room and how many copies the
        // bag holds.
        bool canPutIn = CanPutIn(selected_item);
        if (canPutIn == false) { return; }

        materialBuf[materialNum++] = selected_item;
        // Keeps the count at or below the cap.
        if (materialNum >= materialNumMax) {
            materialNum = materialNumMax;
        }

        pFreeWindow.ChangeList(0);
    }

    /// <summary>
    /// Allows an item only while the pot has room and the bag holds more copies than the pot
    /// already uses. For example, owning two of an item with both already in the pot refuses a
    /// third.
    /// </summary>
    private bool CanPutIn(short selected_item) {
        bool canPutIn = true;
        int total_item_num = dq_main.SaveData.UserData.CountNumItemNo((int)STORE_ID.ALC_HUKURORO, selected_item);
        int use_item_num = GetExistItemNumInAlchemyPot(selected_item, materialBuf);

        canPutIn &= (materialNum < materialNumMax);
        canPutIn &= (use_item_num < total_item_num);

        return canPutIn;
    }

    private void RemoveMaterial(short selected_item) {
        for (int i = 0; i < materialNumMax; i++) {
            if (materialBuf[i] == selected_item) {
                materialBuf[i] = 0;
                RemoveMaterialAt(i);

                break;
            }
        }
    }

    /// <summary>
    /// Empties one slot and shifts the following materials forward, keeping the pot packed from
    /// slot 0. For example, removing slot 0 from [A,B,C] gives [B,C,0] and the count drops from 3
    /// to 2.
    /// </summary>
    private void RemoveMaterialAt(int selected_index) {
        bool canRemoveAt = CanRemoveAt(selected_index);
        // An already empty slot is left alone, so the count does not drop.
        if (canRemoveAt == false) { return; }

        materialBuf[selected_index] = 0;
        // Each pass swaps the zero one slot toward the end, stopping at the cap.
        for (int i = selected_index; i + 1 < materialNumMax; i++) {
            // An XOR swap exchanges the two neighbours without a temporary. It is sound here
            // because the two indexes always differ.
            materialBuf[i] ^= materialBuf[i + 1];
            materialBuf[i + 1] ^= materialBuf[i];
            materialBuf[i] ^= materialBuf[i + 1];
        }
        // Clamped so that the count never goes below zero.
        materialNum--;
        if (materialNum < 0) {
            materialNum = 0;
        }

        pFreeWindow.ChangeList(0);
    }

    private bool CanRemoveAt(int selected_index) {
        bool canRemoveAt = true;

        // Only a filled slot can be removed.
        canRemoveAt &= (materialBuf[selected_index] != 0);

        return canRemoveAt;
    }

    private void GetMaterialBufString(short [] material_no, string[] material_name) {
        // Covers all three slots whatever the cap, so an unused third slot gets an empty name.
        for (int i = 0; i < MATERIAL_BUF_SIZE; i++) {
            short item_no = material_no[i];
            if (item_no == 0) {
                material_name[i] = string.Empty;
            }
            else {
                material_name[i] = MsgUtility.GetNameStringForItem(item_no);
            }
        }
    }

    /// <summary>
    /// Refreshes everything the pot affects: the material names, the predicted result label and its
    /// placement, the alchemy and candidate buttons, and the candidate count. It recomputes the
    /// candidate list on every call.
    /// </summary>
    private void SetLabelAlchemyPotInWindow() {
        GetMaterialBufString(materialBuf, materialNameBuf);
        // True when a recipe matched. The label position then switches to the form that shows a
        // result name.
        if (GetAlchemyItemString(ref alchemyItemName)) {
            pFreeWindow.SetLabelAlchemyPotInWindowPos(true);
        }
        else {
            pFreeWindow.SetLabelAlchemyPotInWindowPos(false);
        }
        pFreeWindow.SetLabelAlchemyPotInWindow(materialNameBuf, alchemyItemName, materialNum);

        pFreeWindow.SetEnableAlchemyBtn(materialNum >= MATERIAL_NUM_PRE_LVUP);

        pFreeWindow.SetCandidateBtn(materialNum, materialNumMax);
        // Allocated here because this can run before candidate selection has ever created the
        // array.
        if (candidateRecipeNo == null) {
            candidateRecipeNo = new int[184];
        }
        candidateNum = GetCandidateRecipe(candidateRecipeNo);
        if (candidateNum == 0) {
            // With no candidates left, the candidate button is disabled.
            pFreeWindow.SetEnableCandidateBtn(false);
        }
    }

    private void StepNextAnim() {
        // Every animation wait is measured from the time taken here.
        alchemyAnimStep++;
        timeSecBeg = Time.realtimeSinceStartup;
    }

    private void ResetAnimStep() {
        alchemyAnimStep = 0;
        // Rewinds to step 0 and restarts the timer. It is used by the constructor and before each
        // animation.
        timeSecBeg = Time.realtimeSinceStartup;
    }

    private void IncDecItemByAlchemy(DQ_RECIPE_INFO recipe_info, int alchemy_num) {
        CUserData user_data = dq_main.SaveData.UserData;
        CPartyItemData party_item_data = user_data.PartyItemData;
        for (int i = 0; i < 3; i++) {
            // One deletion per material slot of the recipe, each by the number of items created.
            party_item_data.DeleteItem((int)STORE_ID.ALC_HUKURORO, recipe_info.material[i], (short)alchemy_num);
        }
        user_data.GetItem((int)STORE_ID.ALC_HUKURORO, recipe_info.item, alchemy_num);

        pFreeWindow.ChangeList(0);
    }

    private bool MessageOnAlchemyFailed() {
        // The first failure shows two pages; later failures show one.
        int[] TERM_FIRST =  { 815, 816};
        int[] TERM_SECOND = { 817 };

        // The paging works like this: one call opens page msgCnt and returns false; a click
        // advances msgCnt; the call after the last page resets the paging and returns true. For
        // example, the first miss opens 815, then 816, and returns true after the second click.
        if (msgChanged) {
            msgChanged = false;

            if (missCnt == 0) {
                switch (msgCnt) {
                case 0:
                case 1:
                    MessageWindowUtility.Open(TERM_FIRST[msgCnt], MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                    break;

                case 2:
                    msgCnt = 0;
                    msgChanged = true;
                    return true;
                }
            }
            else {
                switch (msgCnt) {
                case 0:
                    MessageWindowUtility.Open(TERM_SECOND[msgCnt], MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                    break;

                case 1:
                    msgCnt = 0;
                    msgChanged = true;
                    return true;
                }
            }
        }

        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        // Any click on the window advances the page, and the next call opens it.
        if (input == MessageWindowUtility.InputResult.Window) {
            msgCnt++;
            msgChanged = true;
        }

        return false;
    }

    private bool MessageAfterAlchemy() {
        bool isEnd = false;

        // 錬成処理
        switch (alchemyAfterMsgType) {
        case nsAlchemyPot.AlchemyAfterMessageType.FirstGetAndMake:
            isEnd = MessageFirstGetAndFirstMake();
            break;

        case nsAlchemyPot.AlchemyAfterMessageType.FirstGet:
            isEnd = MessageFirstGet();
            break;

        case nsAlchemyPot.AlchemyAfterMessageType.FirstMake:
            isEnd = MessageFirstMake();
            break;

        case nsAlchemyPot.AlchemyAfterMessageType.Else:
            isEnd = MessageDefaultMake();
            break;
        }

        return isEnd;
    }

    /// <summary>
    /// Pages 834, 835, 836, then 858 with the player name and the item, and returns true on the
    /// call after the fourth click.
    /// </summary>
    private bool MessageFirstGetAndFirstMake() {
        if (msgChanged) {
            msgChanged = false;

            switch (msgCnt) {
            case 0:
                MessageWindowUtility.SetTagItem(0, 10000 + createRecipe.item);
                MessageWindowUtility.Open(834, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 1:
                MessageWindowUtility.Open(835, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 2:
                MessageWindowUtility.Open(836, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 3:
                string player_name = dq_main.SaveData.UserData.PlayerName;
                MessageWindowUtility.SetTagString(0, player_name);
                MessageWindowUtility.SetTagItem(1, 10000 + createRecipe.item);
                MessageWindowUtility.Open(858, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 4:
                msgCnt = 0;
                msgChanged = true;
                return true;
            }
        }

        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        if (input == MessageWindowUtility.InputResult.Window) {
            msgCnt++;
            msgChanged = true;
        }

        return false;
    }

    /// <summary>
    /// Two pages: 837, then 858 with the player name and the item.
    /// </summary>
    private bool MessageFirstGet() {
        if (msgChanged) {
            msgChanged = false;

            switch (msgCnt) {
            case 0:
                MessageWindowUtility.Open(837, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 1:
                string player_name = dq_main.SaveData.UserData.PlayerName;
                MessageWindowUtility.SetTagString(0, player_name);
                MessageWindowUtility.SetTagItem(1, 10000 + createRecipe.item);
                MessageWindowUtility.Open(858, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 2:
                msgCnt = 0;
                msgChanged = true;
                return true;
            }
        }

        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        if (input == MessageWindowUtility.InputResult.Window) {
            msgCnt++;
            msgChanged = true;
        }

        return false;
    }

    /// <summary>
    /// Two pages: 838 tagged with the item, then 858 with the player name and the item.
    /// </summary>
    private bool MessageFirstMake() {
        if (msgChanged) {
            msgChanged = false;

            switch (msgCnt) {
            case 0:
                MessageWindowUtility.SetTagItem(0, 10000 + createRecipe.item);
                MessageWindowUtility.Open(838, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 1:
                string player_name = dq_main.SaveData.UserData.PlayerName;
                MessageWindowUtility.SetTagString(0, player_name);
                MessageWindowUtility.SetTagItem(1, 10000 + createRecipe.item);
                MessageWindowUtility.Open(858, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 2:
                msgCnt = 0;
                msgChanged = true;
                return true;
            }
        }

        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        if (input == MessageWindowUtility.InputResult.Window) {
            msgCnt++;
            msgChanged = true;
        }

        return false;
    }

    /// <summary>
    /// One page, 858 with the player name and the item, then it ends after the click.
    /// </summary>
    private bool MessageDefaultMake() {
        if (msgChanged) {
            msgChanged = false;

            switch (msgCnt) {
            case 0:
                string player_name = dq_main.SaveData.UserData.PlayerName;
                MessageWindowUtility.SetTagString(0, player_name);
                MessageWindowUtility.SetTagItem(1, 10000 + createRecipe.item);
                MessageWindowUtility.Open(858, MessageWindow.Style.MessageClick, MessageWindow.Position.Upper, true, true);
                break;

            case 1:
                msgCnt = 0;
                msgChanged = true;
                return true;
            }
        }

        MessageWindowUtility.InputResult input = MessageWindowUtility.GetInputResult();
        if (input == MessageWindowUtility.InputResult.Window) {
            msgCnt++;
            msgChanged = true;
        }

        return false;
    }

    private void DecideMessage() {
        // Both checks come from the save data before this creation is recorded, since step 9 calls
        // this first.
        bool getItem = (dq_main.SaveData.UserData.CheckBitGotItem(createRecipe.item) == 1);
        bool isMaked = dq_main.SaveData.RenkinData.IsMaked(createRecipe.no);
        bool talkedPierrot = false;
        if (dq_main.SaveData != null) {
            talkedPierrot = dq_main.SaveData.GetBitFlag((int)eBitFlag.SF_CHAT_PIERROT_PL);
        }

        // Nothing obtained, made or talked yet selects the longest sequence and sets the talk
        // flag, so the next such case gets FirstGet.
        if (talkedPierrot == false && getItem == false && isMaked == false) {
            alchemyAfterMsgType = nsAlchemyPot.AlchemyAfterMessageType.FirstGetAndMake;

            if (dq_main.SaveData) {
                dq_main.SaveData.SetBitFlag((int)eBitFlag.SF_CHAT_PIERROT_PL, true);
            }
        }
        else if (talkedPierrot == true && getItem == false && isMaked == false) {
            alchemyAfterMsgType = nsAlchemyPot.AlchemyAfterMessageType.FirstGet;
        }
        else if (getItem == true && isMaked == false) {
            alchemyAfterMsgType = nsAlchemyPot.AlchemyAfterMessageType.FirstMake;
        }
        else {
            alchemyAfterMsgType = nsAlchemyPot.AlchemyAfterMessageType.Else;
        }
    }

    /// <summary>
    /// Returns true only when at least two materials match a recipe. It then fills the result name
    /// in the form the player's progress allows.
    /// </summary>
    private bool GetAlchemyItemString(ref string item_name) {
        item_name = string.Empty;

        int[] materialTable = { materialBuf[0], materialBuf[1], materialBuf[2] };
        if (materialNum >= MATERIAL_NUM_PRE_LVUP) {
            DQ_RECIPE_INFO recipe_info = dq_renkin.RenkinRecipeInfo.GetCreationItem(materialTable, materialNum);
            if (recipe_info != null) {
                GetAlchemyItemString(recipe_info, ref item_name);
                return true;
            }
        }

        return false;
    }

    private void GetAlchemyItemString(DQ_RECIPE_INFO recipe, ref string item_name) {
        // A completed recipe shows the real item name. A known one shows the hint string built
        // from its first hint id and level. Otherwise the invalid-item text is shown.
        if (dq_main.SaveData.RenkinData.IsCompleteRenkin(recipe.no)) {
            item_name = MsgUtility.GetNameStringForItem(recipe.item);
        }
        else {
            bool is_know = dq_main.SaveData.RenkinData.CheckKnowRecipe(recipe.no);
            if (is_know) {
                dq_renkin.GetRenkinRecipeString(ref item_name, recipe.hint_id[0], recipe.item, recipe.hint_level[0]);
            }
            else {
                item_name = MsgUtility.GetInvalidListItemString();
            }
        }
    }

    private int GetCandidateRecipe(int[] candidate) {
        int[] materialTable = { materialBuf[0], materialBuf[1], materialBuf[2] };
        // The library fills the array and returns the count. The loop below then drops entries and
        // packs the remaining ones to the front.
        int candidateNum = dq_renkin.RenkinRecipeInfo.GetCandidateRecipe(candidate, materialTable, materialNum);

        int deleteNum = 0;
        for (int i = 0; i < candidateNum; i++) {
            int type_num = 0;
            int recipe_index = candidate[i];
            DQ_RECIPE_INFO recipe_info = dq_renkin.RenkinRecipeInfo.GetRecipeInfo(recipe_index, ref type_num);
            // A recipe is dropped when all four knowledge levels are No, or when a pot material
            // matches one of its materials that is not fully known.
            bool isUnkown = true, containerItem = false;

            for (int j = 0; j < 4; j++) {

                // Entry j is compared with material j-1, so the materials are checked only for j
                // from 1 to 3.
                nsAlchemyPot.RecipeKnowledge knowledge = AlchemyPotUI.IsKnowRecipeInfo(recipe_info, j);
                isUnkown &= (knowledge == nsAlchemyPot.RecipeKnowledge.No);

                for (int m = 0; m < materialBuf.Length; m++) {
                    if ( j > 0 && materialBuf[m] != 0
                        && materialBuf[m] == recipe_info.material[j-1] 
                        && knowledge != nsAlchemyPot.RecipeKnowledge.Full) {
                        containerItem = true;
                        break;
                    }
                }
            }

            // Zero marks a dropped entry for the compaction below.
            if (isUnkown || containerItem) {
                candidate[i] = 0;
                deleteNum++;
            }
        }

        // Scans all 184 slots and moves the next nonzero entry into each zero slot. For example,
        // [4,0,9,0,7] becomes [4,9,7,0,0].
        for (int i = 0; i < 184; i++) {
            if (candidate[i] != 0) { continue; }
            for (int j = i; j < 184; j++) {
                if (candidate[j] == 0) { continue; }

                // The two slots differ here, one zero and one nonzero, so the XOR swap is sound.
                candidate[i] ^= candidate[j];
                candidate[j] ^= candidate[i];
                candidate[i] ^= candidate[j];
                break;
            }
        }

        // After packing, the valid entries are the first candidateNum slots.
        candidateNum -= deleteNum;

        return candidateNum;
    }

    /// <summary>
    /// The row that went out at the bottom is refilled with the recipe at ScrollItemNum - 1. An
    /// index outside the list is ignored by SetCandidateRecipe.
    /// </summary>
    private void OnUpScrollCandidate() {
        int downItemIndex = pCandidateWindow.DownItemIndex;
        int lastItemIndex = pCandidateWindow.ScrollItemNum - 1;

        SetCandidateRecipe(downItemIndex, lastItemIndex);
    }

    /// <summary>
    /// The row that went out at the top is refilled with the recipe five past ScrollItemNum.
    /// </summary>
    private void OnDownScrollCandidate() {
        int upItemIndex = pCandidateWindow.UpItemIndex;
        int drawNum = 5;
        int firstItemIndex = pCandidateWindow.ScrollItemNum + drawNum;

        SetCandidateRecipe(upItemIndex, firstItemIndex);
    }

    private void SetCandidateRecipe(int set_index, int recipe_index) {
        // An index out of range leaves the row as it is.
        if (recipe_index < 0 || recipe_index >= candidateNum) { return; }

        pCandidateWindow.SetCandidateRecipeEnable(set_index, true);

        int type_num = 0;
        string result_name = string.Empty;
        Color result_color = new Color();
        string[] material_name = new string[3];
        Color[] material_color = new Color[3];

        int candidate_no = candidateRecipeNo[recipe_index];
        DQ_RECIPE_INFO result_recipe_info = dq_renkin.RenkinRecipeInfo.GetRecipeInfo(candidate_no, ref type_num);
        short[] candidate_recipe = { result_recipe_info.material[0], result_recipe_info.material[1], result_recipe_info.material[2] };

        AlchemyPotUI.GetRecipeMaterialName(material_name, result_recipe_info);
        AlchemyPotUI.GetRecipeMaterialColor(material_color, result_recipe_info);
        AlchemyPotUI.GetRecipeResultName(ref result_name, result_recipe_info);
        AlchemyPotUI.GetRecipeResultColor(ref result_color, result_recipe_info);
        // A row is enabled only when the version check passes and every non-empty material is
        // white. For example, a gray third material disables the row, while a zero third slot is
        // skipped.
        bool result_enable = AlchemyPotUI.GetAlchemyEnableBelowVersion1(result_recipe_info);

        for (int i = 0; i < candidate_recipe.Length; i++) {
            if (candidate_recipe[i] == 0) { continue; }

            result_enable &= (material_color[i] == Color.white);
        }

        pCandidateWindow.SetCandidateRecipe(set_index, materialNum, materialBuf, 
            candidate_recipe, material_name, material_color, result_name, result_color);
        pCandidateWindow.SetCandidateRecipeEnable(set_index, result_enable);
    }
}
