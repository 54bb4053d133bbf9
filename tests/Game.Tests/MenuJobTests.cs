using UnityEngine;
using Xunit;

/// <summary>
/// The field menu through the host's scenes: the command button's handler opens the field command
/// menu with the touch menu on its top screen; the top screen's buttons, the back and the close
/// buttons are tapped where the layouts under data/Resources/UI/Field place them.
/// </summary>
public class MenuJobTests
{
    // Screen positions (pixels, origin bottom left).
    static readonly Vector2 TopTactics = new Vector2(820, 380);
    static readonly Vector2 BackOrClose = new Vector2(900, 600);

    [Fact]
    public void TopMenuOpensTheTacticsWindowBackReturnsAndCloseWalks()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu));   // the command button
        GameHost.Step(30);
        Assert.True(dq_main.IsMenuMode(0));
        Assert.Equal(DQ_CMD.DQ_CMD_FIELD, dq_menu.menu_info.mode);
        Assert.True(dq_menu.GetMenuDriver().IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_MAIN));   // loaded: the command keys
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());

        GameHost.Tap(TopTactics);
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(BackOrClose);           // back to the top
        GameHost.Step(30);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.True(dq_main.IsMenuMode(0));

        GameHost.Tap(BackOrClose);           // close: the command keys cancel, the menu ends
        Assert.False(TouchGameUtility.fieldMenuOpened);
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
