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
        dq_main.OpenMenu(DQ_CMD.DQ_CMD_ENDING_SAVE, LM.LM_MENU_EVENT);
        AnswerWith(3);                          // the three-way choice's left: log 1
        if (MessageWindowManager.Instance.WindowControl.WindowStyle == MessageWindow.Style.MessageWithSelect2)
            AnswerWith(1);                      // overwrite it
        AnswerWith(0);                          // written
        for (int i = 0; i < 300 && Program.LoopMode() != TitleJobTests.Walking; i++) GameHost.Step();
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

    // Waits for the message window to ask, then taps one of its buttons (setInvokeList: window, 2 buttons, 3 buttons).
    private static void AnswerWith(int button)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();     // the save jingle runs on the real clock
        while (clock.Elapsed.TotalSeconds < 10 && !MessageWindowManager.IsOpened()) GameHost.Step();
        GameHost.Step(10);
        GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[button].gameObject);
        GameHost.Step(3);
    }
}
