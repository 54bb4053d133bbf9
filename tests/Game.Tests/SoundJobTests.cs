using System.Collections.Generic;
using StandIns;
using UnityEngine;
using Xunit;

// The developer starts and the sound, through the host's scenes started by name (--scene); it starts its own game,
// before the tests that share GameHost's.
public class SoundJobTests
{
    private static void Start(string scene, string mode)
    {
        Program.RegisterScenes();
        Application.LoadLevel(scene);
        GameHost.Step();                     // the scene wakes: the main loop boots (its first mode's init follows)
        for (int i = 0; i < 200 && (mloop.boot || Program.LoopMode() != mode); i++) GameHost.Step();
        Assert.Equal(mode, Program.LoopMode());
    }

    // The debug start (main's dbgStartMap) reaches the field at its map, whose sound set's BGM
    // plays in the sound library: its bank registered, its sound playing.
    [Fact]
    public void DebugStartWalksItsMapWithTheMapsBgm()
    {
        Start("DebugStart", "MAIN (LM_WALK, CM_PAD)");
        for (int i = 0; i < 100 && SdSoundLibrary.PlayingBanks().Count == 0; i++) GameHost.Step();
        dqCScene scene = dq_main.GetActiveScene();
        Assert.Equal(dq_mapinfo.SearchMapNo("e01"), scene.GetNowMapNo());
        Assert.Equal(dq_sound.GetSoundSetBgmNo(dq_mapinfo.GetMapSndDataID(scene.GetNowMapNo())), scene.GetBgmNo());
        Assert.Single(SdSoundLibrary.PlayingBanks());
    }

    // The save jingle as the save screens run it (mcsave: play, then step until its end check, then end), with
    // the field menu open: the map's BGM pauses while the jingle's ME plays alone, then plays again. The jingle
    // waits on the real clock, as the library's sounds play in real time.
    [Fact]
    public void SaveJinglePausesTheBgmPlaysItsMeAndRestoresTheBgm()
    {
        Start("DebugStart", "MAIN (LM_WALK, CM_PAD)");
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
        GameHost.Step(5);
        Assert.True(meAlone);
        Assert.Equal(new[] { bgm }, SdSoundLibrary.PlayingBanks());
    }

    // The message window's button at path, when it is up (else null).
    private static GameObject WindowButton(string path)
    {
        Transform found = MessageWindowManager.Instance._window.windowInstance.transform.Find(path);
        return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
    }

    // A choice opening in the message window (the inn's question, the inn opened as a town's event opens it)
    // plays the selector's system sound (SY_OPEN_SELECT): a sound of the system bank starts beside the BGM.
    [Fact]
    public void ChoiceOpeningPlaysItsSystemSound()
    {
        Start("DebugStart", "MAIN (LM_WALK, CM_PAD)");
        for (int i = 0; i < 100 && SdSoundLibrary.PlayingBanks().Count == 0; i++) GameHost.Step();
        int bgm = Assert.Single(SdSoundLibrary.PlayingBanks());
        dq_menu.DQCmdArg.callmode = DQ_CMD.DQ_CMD_INN;
        dq_menu.DQCmdArg.initvol[0] = 3;
        dq_main.OpenMenu(DQ_CMD.DQ_CMD_INN, LM.LM_MENU_EVENT);
        for (int i = 0; i < 120 && WindowButton("Buttons2/Left") == null; i++) GameHost.Step();
        Assert.NotNull(WindowButton("Buttons2/Left"));
        Assert.Equal(2, SdSoundLibrary.PlayingBanks().Count);
    }
}
