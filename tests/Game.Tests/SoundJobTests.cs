using StandIns;
using UnityEngine;
using Xunit;

// The sound jobs, each from a developer start of the host's (--scene), in a process of its own (tests/run): the
// game's sound streams and the sound library keep their state across a second boot in one process.
[Collection(GameHostCollection.Name)]
public class SoundJobTests
{
    /// <summary>Starts the host's scene by name and steps until the main loop runs in mode.</summary>
    internal static void Start(string scene, string mode)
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

    // The title opens its opening BGM (2) and plays it: its bank's sound plays in the library while the title waits.
    [Fact]
    public void TitlePlaysItsOpeningBgm()
    {
        Start("DQTitle", "TITLE");
        for (int i = 0; i < 100 && SdSoundLibrary.PlayingBanks().Count == 0; i++) GameHost.Step();
        Assert.Equal(dq_title.TITLE_OPNENING_BGM, mloop.GetMainScene().GetBgmNo());
        Assert.Single(SdSoundLibrary.PlayingBanks());
    }
}
