using System.Collections.Generic;
using StandIns;
using Xunit;

// The save jingle (SoundJobTests' start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundJingleJobTests
{
    // The save jingle as the save screens run it (mcsave: play, then step until its end check, then end), with
    // the field menu open: the map's BGM pauses while the jingle's ME plays alone, then plays again. The jingle
    // waits on the real clock, as the library's sounds play in real time.
    [Fact]
    public void SaveJinglePausesTheBgmPlaysItsMeAndRestoresTheBgm()
    {
        SoundJobTests.Start("DebugStart", "MAIN (LM_WALK, CM_PAD)");
        for (int i = 0; i < 100 && SdSoundLibrary.PlayingBanks().Count == 0; i++) GameHost.Step();
        int bgm = Assert.Single(SdSoundLibrary.PlayingBanks());
        GameHost.Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu));
        Assert.True(dq_main.IsMenuMode(0));
        mcsave.MCSoundPlay(0);
        bool meAlone = false;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (mcsave.MCSoundStep() == 0 && !mcsave.MCSoundEndCheck() && clock.Elapsed.TotalSeconds < 10)
        {
            GameHost.Step();
            System.Threading.Thread.Sleep(5);
            List<int> playing = SdSoundLibrary.PlayingBanks();
            meAlone |= playing.Count == 1 && playing[0] != bgm;
        }
        mcsave.MCSoundEnd();
        GameHost.Step(30);
        Assert.True(meAlone);
        Assert.Equal(new[] { bgm }, SdSoundLibrary.PlayingBanks());
    }
}
