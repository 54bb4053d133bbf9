using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>A save into an adventure log, then Continue from the title with that log (issue 17; see TitleJobTests).</summary>
[Collection(GameHostCollection.Name)]
public class TitleSaveJobTests
{
    // The ending's save screen, opened as the ending event's _GOTO_MENU opens it: adventure log 1 (overwritten when
    // used), written; play goes on and spends; back to the title, Continue with log 1: its map, money and play time.
    [Fact]
    public void EndingSaveIntoLog1ThenContinueWithIt()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Step(60);
        dq_main.SaveData.UserData.Money = 1234;
        EndingSaveIntoLog1();
        ulong played = dq_main.SaveData.PlayTimeSec;
        Assert.True(played > 0);
        dq_main.SaveData.UserData.Money = 5;

        BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleAdventure);
        GameHost.Step(8);
        GameHost.Tap(Program.TitleSlots[0]);
        for (int i = 0; i < 400 && !(Program.LoopMode() == TitleJobTests.Walking && mloop.loopInterrupt); i++) GameHost.Step();
        Assert.Equal(TitleJobTests.Walking, Program.LoopMode());
        Assert.Equal(dq_mapinfo.SearchMapNo("c03i02"), dq_mapjump.GetMainMapNo());
        Assert.Equal(1234, dq_main.SaveData.UserData.Money);
        Assert.Equal(played, dq_main.SaveData.PlayTimeSec);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
