using UnityEngine;
using Xunit;

// The field spell's screen effect (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundSpellJobTests
{
    // Toherosu cast from the field menu's spell screen (the hero's second field spell, learnt at level 1): a tap on its
    // row selects it, a second tap casts it; its decide key records the caster, the after-action (HEROHUE) and the
    // after-message, the spell screen closes the menu, and the return to the field drives the after-message, whose
    // steps run the screen effect (_toherosu_effect, enc_screen_info) to its end before the walk goes on.
    [Fact]
    public void ToherosuAfterMessageRunsItsScreenEffectToItsEnd()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 500));    // spells
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 400));    // TOHEROSU
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 400));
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
