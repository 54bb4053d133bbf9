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
        GameHost.Hold(GameHost.Pad + new Vector2(0f, 100f), 20);   // short of the field monster, if drawn at +100
        Vector3 walked = dq_main.GetActiveScene().GetControlChara().GetPosition();
        Assert.True(walked.z > start.z + 10f, "up the pad walks the hero from " + start + ": " + walked);
    }

    // The debug start gives the main scene its read buffer, as the title does, into which the field character loader reads
    // the field monster placed on e01 (the game's z -100 or +100): walking into it starts its battle, as on New Game.
    [Fact]
    public void DebugStartsFieldMonsterBattle()
    {
        SoundJobTests.Start("DebugStart", "MAIN (LM_WALK, CM_PAD)");
        GameHost.Step(5);
        CCharacter2 monster = dq_main.GetActiveScene().GetCharacter(dq_scene.SCN_EXT_CHARA_TOP);
        Assert.True(monster, "the placed monster is loaded");
        float at = monster.GetPosition().z;
        GameHost.Walk(0f, -Mathf.Sign(at), () => dq_main.MainLoopMode == LM.LM_WALK);
        Vector3 hero = dq_main.GetActiveScene().GetControlChara().GetPosition();
        Assert.True(dq_main.IsBattleMode(true), "the battle starts: " + Program.LoopMode() + " at " + hero);
        Assert.True(Mathf.Abs(hero.z) > 40f, "at the monster (" + at + "): " + hero);
        Assert.Equal(0, dq_ctrl.main_ctrl_info.GetEncountTileNo());
    }
}
