using UnityEngine;
using Xunit;

// The field spell's screen effect (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundSpellJobTests
{
    // Toherosu cast from the field menu: its decide key records the caster, the after-action (HEROHUE) and the
    // after-message (as fldcmd_tactics' spell key does; the spell screen's list does not cast yet), then the menu's
    // close: the return to the field drives the after-message, whose steps run the screen effect (_toherosu_effect,
    // enc_screen_info) to its end before the walk goes on.
    [Fact]
    public void ToherosuAfterMessageRunsItsScreenEffectToItsEnd()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu));
        GameHost.Step(30);
        normal_cmd.gDrawCommandAfterMesUnitId = (char)0;
        normal_cmd.SetDrawCommandAfterActionID((int)ACTION_LIST_E.HEROHUE);
        normal_cmd.SetDrawCommandAfterActionMessage(normal_cmd.eCMDAFTER_ACTIONMES.TOHEROSU);
        GameHost.Tap(new Vector2(900, 600));
        bool effect = false;
        for (int i = 0; i < 600 && !(effect && dq_main.IsWalkLoop()); i++)
        {
            GameHost.Step();
            effect |= dq_draw.enc_screen_info.IsExe();
        }
        Assert.True(effect);
        Assert.False(dq_draw.enc_screen_info.IsExe());
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
