using System.Collections.Generic;
using StandIns;
using Xunit;

// The save jingle (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundJingleJobTests
{
    // The ending's save screen, opened as the ending event's _GOTO_MENU opens it, writing adventure log 1 (the left of
    // its three-way choice; yes to overwrite): the screen's init closes the map's BGM (the ending's music is over), the
    // jingle's ME plays while no BGM does and ends with the save; no BGM comes back. The jingle waits on the real
    // clock, as the library's sounds play in real time. Banks added after the BGM's have higher ids (the ME's).
    [Fact]
    public void EndingSaveJinglePlaysItsMeWhileTheBgmIsStoppedUntilTheSaveEnds()
    {
        GameHost.Field();
        int bgm = Assert.Single(SdSoundLibrary.PlayingBanks());
        dq_main.OpenMenu(DQ_CMD.DQ_CMD_ENDING_SAVE, LM.LM_MENU_EVENT);
        bool meWithoutBgm = false;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; clock.Elapsed.TotalSeconds < 15 && (i < 10 || !dq_main.IsWalkLoop()); i++)
        {
            GameHost.Step();
            System.Threading.Thread.Sleep(5);
            List<int> playing = SdSoundLibrary.PlayingBanks();
            meWithoutBgm |= !playing.Contains(bgm) && playing.Exists(b => b > bgm);
            if (i % 10 != 9 || !MessageWindowManager.IsOpened()) continue;
            MessageWindow.Style style = MessageWindowManager.Instance.WindowControl.WindowStyle;
            int button = style == MessageWindow.Style.MessageWithSelect3 ? 3 : style == MessageWindow.Style.MessageWithSelect2 ? 1 : 0;
            GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[button].gameObject);
        }
        GameHost.Step(30);
        Assert.True(meWithoutBgm);
        Assert.DoesNotContain(SdSoundLibrary.PlayingBanks(), b => b >= bgm);
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot01);    // the other tests' title finds no log of this one
    }
}
