using System.Collections;
using UnityEngine;
using Xunit;

public class FieldMenuTests : System.IDisposable
{
    // The menu's one-time setup loads the shop/church talk and common message tables once per run
    // (as the title does); they are put back as they were, for tests that load their own tables.
    private static readonly System.Reflection.FieldInfo[] s_OnceLoaded =
    {
        typeof(TalkMsgManager).GetField("_setMsgBuff", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static),
        typeof(MessageManager).GetField("commonMsgTable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static),
    };
    private readonly object[] m_OnceLoaded = System.Array.ConvertAll(s_OnceLoaded, f => f.GetValue(null));

    public void Dispose()
    {
        for (int i = 0; i < s_OnceLoaded.Length; i++) s_OnceLoaded[i].SetValue(null, m_OnceLoaded[i]);
    }

    // The main mode with no map or party loaded (as CoreTests boots it), the field UI root holding
    // a controller with its button panel; the menu's one-time setup is done by the title mode.
    private static IEnumerator BootMainMode(ButtonPanelWindow panel)
    {
        return CoreTests.BootMainMode(boot =>
        {
            FieldGUIManager.Controller = boot.AddComponent<FieldController>();
            FieldGUIManager.Controller._buttonPanelWindow = panel;
            boot.GetComponent<FieldGUIManager>().InitControl();
            App.cameraManager.Init(true);                   // as the title does
            FieldGUIManager.GUIMenu = boot.AddComponent<FieldGUIMenu>();
            boot.AddComponent<FieldTopMenu>().windowControl = boot.AddComponent<FieldTopMenuWindow>();
        });
    }

    // The command button (wired to PressMenu as the panel's PostCreate does) opens the field
    // command menu from the walk: menu mode, DQ_CMD_FIELD, its data-load event, then the command
    // keys, the touch menu on its top screen; the touch menu marked open keeps it from being
    // cancelled until the touch menu's close button closes it.
    [Fact]
    public void CommandButtonOpensTheFieldCommandMenu()
    {
        ButtonPanelWindow panel = new GameObject("ButtonPanel").AddComponent<ButtonPanelWindow>();
        UIButtonInvoke button = new GameObject("Command").AddComponent<UIButtonInvoke>();
        UIButtonInvoke.SetInvokeParameter(button, panel, "PressMenu", 0.0f);
        IEnumerator it = BootMainMode(panel);
        for (int i = 0; i < 4; i++) it.MoveNext();
        Assert.True(dq_main.IsWalkLoop());
        // The menu's one-time setup, as the title mode does it.
        dq_menu.DQCommandLoad(dq_main.GetActiveScene().GetStack(1), (int)DQ_TEXTURE2D.MENU, DQMES_BANK.CMD_MENU, DQ_PALETTE2D.MENU);
        dq_battle.BtlMess.AllocWork(null);                  // as the battle data load does

        button.PlayInvoke();
        Assert.True(dq_main.IsMenuMode(0));
        Assert.True(TouchGameUtility.fieldMenuOpened);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());   // the touch menu's top screen
        it.MoveNext();
        Assert.Equal(DQ_CMD.DQ_CMD_FIELD, dq_menu.menu_info.mode);
        CMenuEventDriven driver = dq_menu.GetMenuDriver();
        Assert.True(driver.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_DATALOAD));
        for (int i = 0; i < 6 && !driver.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_MAIN); i++) it.MoveNext();
        Assert.True(driver.IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_MAIN));   // loaded: the command keys
        it.MoveNext();
        Assert.True(dq_main.IsMenuMode(0));                 // the menu stays while the touch menu is open

        // The touch menu's close button: the command keys cancel, the return-to-field event ends the menu.
        FieldGUIManager.GUIMenu.CallCloseButton();
        Assert.False(TouchGameUtility.fieldMenuOpened);
        Assert.True(FieldGUIMenu.IsEndMenu);
        for (int i = 0; i < 6 && !dq_main.IsWalkLoop(); i++) it.MoveNext();
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
    }
}
