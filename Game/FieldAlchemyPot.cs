/*
 * Runs the field menu's alchemy-pot entry as a status-driven flow. StartMenu hands this flow's
 * back, close and bring-in handlers to the menu, then calls Begin, which sets the status to Init
 * and turns updates on. UpdateStatus goes from Init, which creates the pot UI prefab and sets its
 * entrance to the field top menu, to Begin and then WaitCommand, where it stays. From Finish it
 * goes to Exit, which runs the finish delegate once. BackButton and CloseButton only lock input
 * and record `pressBtn`. BackToMenu and CloseToField do the actual navigation.
 */
using UnityEngine;

public class FieldAlchemyPot :
        StateFieldFlowBase<FieldAlchemyPot,
            FieldAlchemyPotStatus>
{
    #region SerializeField
    private PressCommonButton pressBtn;
    public PressCommonButton PressBtn
    {
        get { return pressBtn; }
        set { pressBtn = value; }
    }

    #endregion

    private void Awake()
    {
        InitInstance(this);
    }

    /// <summary>
    /// Fieldからの呼び出し            </summary>
    public override void StartMenu()
    {
        FieldGUIManager.GUIMenu.SetStateFlow(GetType().FullName, this,
                                             BackButton, CloseButton, BringInBack);
        Begin();
    }

    public override void Begin()
    {
        base.Begin();

        // `oldStatus` is set apart from `currentStatus` so that the next update starts in the Init
        // case.
        oldStatus = FieldAlchemyPotStatus.Idling;
        currentStatus = FieldAlchemyPotStatus.Init;
        updateStatus = true;

        //最初は表示
        EnableUIPanel(true);
    }

    #region States

    public override void End()
    {
        base.End();
        // Clears the flag that Begin set.
        updateStatus = false;
    }

    protected override void UpdateStatus()
    {
        switch (currentStatus)
        {
            case FieldAlchemyPotStatus.Idling:
                break;

            case FieldAlchemyPotStatus.Init:
               // Init builds the UI on one pass only, since it moves straight on to Begin.
               GUIUtility.CreatePrefabUI(SubMenuPrefabs.Instance.alchemyPotRoot,
                   SubMenuPrefabs.Instance.alchemyPotPrefabPath, null, true);
               AlchemyPotUI.SetAlchemyPotUIEntrance(AlchemyPotUIEntrance.FieldTopMenu);
               SetNextStatus(FieldAlchemyPotStatus.Begin);
                break;

            case FieldAlchemyPotStatus.Begin:
                    SetNextStatus(FieldAlchemyPotStatus.WaitCommand);
                break;

            case FieldAlchemyPotStatus.WaitCommand:
                break;

            case FieldAlchemyPotStatus.End:
                break;

            case FieldAlchemyPotStatus.Finish:
                SetNextStatus(FieldAlchemyPotStatus.Exit);
                break;

            case FieldAlchemyPotStatus.Exit:
                // Exit stays current on later updates, and this guard keeps the finish delegate to
                // a single call.
                if (!isRunFinishDelegate)
                {
                    if (finishDelegate != null)
                        finishDelegate();
                    isRunFinishDelegate = true;
                }
                break;

        }

        // Called after every case, including the idle ones.
        ChangeNextStatus();
    }
    #endregion
    #region AnytimeMethod

    /// <summary>
    /// このRootを終了(戻る)
    /// </summary>
    public override void BackButton()
    {
        // The lock is keyed by this type's full name, which CloseToField uses again to unlock.
        UICamera.LockInput(GetType().FullName);
        pressBtn = PressCommonButton.Back;
    }

    public void BackToMenu()
    {
        UIDebug.Log("PressBack:" + currentStatus);
        // The status is captured before the menu flow steps back.
        FieldAlchemyPotStatus panelType = currentStatus;

        //Playsoundは外で
        FieldGUIManager.GUIMenu.BackStateFlow(10, false);
        switch (panelType)
        {
            default:
                break;
        }
    }

    /// <summary>
    /// このRoot以下を閉じてフィールド画面に戻る
    /// </summary>
    public override void CloseButton()
    {
        UICamera.LockInput(GetType().FullName);
        pressBtn = PressCommonButton.Close;
    }

    public void CloseToField()
    {
        base.CloseButton();
        FieldGUIManager.GUIMenu.EventCloseDelegate();
        // The menu's close calls this flow's CloseButton again; every lock this flow's buttons took goes with it.
        while (UICamera.UnlockInput(GetType().FullName) > 0) { }
    }

    protected override void Quit()
    {
    }

    public override void BringInBack(int type)
    {
    }

    #endregion AnytimeMethod

}
