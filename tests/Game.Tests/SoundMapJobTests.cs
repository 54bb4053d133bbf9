using StandIns;
using UnityEngine;
using Xunit;

// A map change's music and cross-fade (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundMapJobTests
{
    // A map jump (e01's event 1100, _MAP_JUMP to e01, booted as the map's events are): the map's sound load fades the
    // playing BGM out on its stream (dq_sound.DqSoundLoad: 0.6 s) while its sound still plays, then the map's BGM
    // plays anew (a new bank).
    [Fact]
    public void MapJumpFadesTheBgmOutThenPlaysTheMapsBgm()
    {
        GameHost.Field();
        int bgm = Assert.Single(SdSoundLibrary.PlayingBanks());
        dq_main.EvBoot.SetBootTask(1, 1100);
        bool fading = false;
        for (int i = 0; i < 600 && !(dq_main.IsWalkLoop() && SdSoundLibrary.PlayingBanks().Exists(b => b > bgm)); i++)
        {
            GameHost.Step();
            CSndStream stream = snd_strm.GetStream(dq_main.GetActiveScene().GetActiveBGMStream().GetHandle());
            fading |= SdSoundLibrary.PlayingBanks().Contains(bgm) && stream != null && stream.m_NowFadeVol < 0.5f;
        }
        Assert.True(fading);
        Assert.True(Assert.Single(SdSoundLibrary.PlayingBanks()) > bgm);
    }

    // The door (e01.map's point e01_door0 at (0, 0, -40): its balloon's tap runs event 1100) cross-fades into the map
    // (_SET_CROSSFADE(30) before its _MAP_JUMP, as a town's script does): the captured screen (a half-screen render
    // texture, 480 x 320, held by the graphics driver while the cross-fade's image effect runs) is kept through the
    // map's reload and blended away on the new map in its 30 frames, then let go.
    [Fact]
    public void MapJumpCrossFadesFromTheCapturedScreenIntoTheNewMap()
    {
        GameHost.Field();
        long before = Profiler.GetAllocatedMemoryForGraphicsDriver();
        for (int i = 0; i < 21; i++)        // down on the pad to the door, then its balloon
        {
            Input.FeedMouse(new Vector2(150f, 50f), 0, true);
            EngineLoop.Step();
        }
        GameHost.Step(10);
        GameHost.Tap(new Vector2(480f, 324f));
        for (int i = 0; i < 600 && mloop.GetNowInitArg().EventNo != 1101; i++) GameHost.Step();
        long held = Profiler.GetAllocatedMemoryForGraphicsDriver();
        Assert.True(held >= before + 480 * 320 * 4);
        int frames = 0;
        for (; frames < 120 && Profiler.GetAllocatedMemoryForGraphicsDriver() == held; frames++) GameHost.Step();
        Assert.InRange(frames, 25, 40);
        Assert.Equal(held - 480 * 320 * 4, Profiler.GetAllocatedMemoryForGraphicsDriver());
    }
}
