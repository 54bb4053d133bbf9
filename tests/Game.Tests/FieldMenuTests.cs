using UnityEngine;
using Xunit;

[Collection(GameHostCollection.Name)]
public class FieldMenuTests
{
    // The command button, tapped where the field's button panel shows it, opens the field command
    // menu and the touch menu on its top screen, which runs without an exception; the touch menu's
    // close returns to the walk.
    [Fact]
    public void CommandButtonOpensTheTouchMenusTopScreen()
    {
        GameHost.Field();
        GameObject command = FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu);
        Assert.True(command.activeInHierarchy);
        int exceptions = GameHost.Exceptions;

        GameHost.Tap(command);
        Assert.True(dq_main.IsMenuMode(0));
        Assert.True(TouchGameUtility.fieldMenuOpened);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Step(100);
        Assert.True(StateFlowBaseTemplate<FieldTopMenu, FieldTopMenuStatus>.Get().IsReady);
        Assert.True(dq_main.IsMenuMode(0));                 // the menu stays while the touch menu is open
        Assert.Equal(exceptions, GameHost.Exceptions);

        FieldGUIManager.GUIMenu.CallCloseButton();
        GameHost.Step(10);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
