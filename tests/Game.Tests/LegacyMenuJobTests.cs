using UnityEngine;
using Xunit;

/// <summary>
/// The legacy command menu's keys behind the field menu: the main commands of normal_cmd.field_main_jump_table open
/// their keys, a screen's back returns to the main commands.
/// </summary>
[Collection(GameHostCollection.Name)]
public class LegacyMenuJobTests
{
    // The command button opens the field command; the status and the tactics (misc) main commands, sent as the top
    // screen's buttons send theirs, open the legacy status and misc keys; a screen's back (cancel) returns to the main
    // commands' key.
    [Fact]
    public void StatusAndMiscCommandsOpenTheirKeysAndBackReturns()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu));
        GameHost.Step(30);
        foreach (FieldMenuCommand.Main main in new[] { FieldMenuCommand.Main.Strength, FieldMenuCommand.Main.Strategy })
        {
            FieldMenuCommand.MCParam param = new FieldMenuCommand.MCParam();
            param.command.mainCmd = main;
            FieldMenuCommand.Get().SendChangeCharacter(ref param);
            GameHost.Step(5);
            Assert.Equal(main == FieldMenuCommand.Main.Strength ? "k_fld_sts_main" : "k_fld_misc_main", dq_menu.GetMenuCtrlIF().GetActiveKeyName());
            FieldMenuCommand.Get().SendBtnCmdCancel2();
            GameHost.Step(5);
            Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetActiveKeyName());
        }
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
