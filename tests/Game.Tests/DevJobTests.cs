using UnityEngine;
using Xunit;

// The developer scenes, started from the host by name (--scene) as SoundJobTests starts them; in a process of
// its own (tests/run), as the title the debug menu goes on to leaves the game's statics as a title leaves them.
[Collection(GameHostCollection.Name)]
public class DevJobTests
{
    // The developers' downloader scene loads the debug scene, whose boot starts the main loop in the debug menu
    // mode, which opens its command menu (DQ_CMD_DEBUGMENU) and keeps it open; a tap decides, the menu ends and
    // the loop goes on to the title.
    [Fact]
    public void DebugMenuOpensAndATapExitsToTheTitle()
    {
        Program.RegisterScenes();
        Application.LoadLevel("TestGPDownload");
        for (int i = 0; i < 100 && dq_menu.menu_info.mode != DQ_CMD.DQ_CMD_DEBUGMENU; i++) GameHost.Step();
        GameHost.Step(10);
        Assert.Equal(DQLOOP.DBG_MENU, mloop.GetNowLoopNo());
        Assert.Equal(DQ_CMD.DQ_CMD_DEBUGMENU, dq_menu.menu_info.mode);

        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        for (int i = 0; i < 100 && mloop.GetNowLoopNo() != DQLOOP.TITLE; i++) GameHost.Step();
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
        Assert.Equal(DQLOOP.TITLE, mloop.GetNowLoopNo());
    }

    // The debug start (main's dbgStartMap) walks e01 under the pad as a resumed save does: its boot sets the frame rate
    // the title sets, by which the walk's step is scaled. Up the pad walks the hero up the map (+z), as on New Game.
    [Fact]
    public void DebugStartsPadWalksTheHero()
    {
        SoundJobTests.Start("DebugStart", "MAIN (LM_WALK, CM_PAD)");
        Vector3 start = dq_main.GetActiveScene().GetControlChara().GetPosition();
        GameHost.Hold(GameHost.Pad + new Vector2(0f, 100f), 30);
        Vector3 walked = dq_main.GetActiveScene().GetControlChara().GetPosition();
        Assert.True(walked.z > start.z + 10f, "up the pad walks the hero from " + start + ": " + walked);
    }
}
