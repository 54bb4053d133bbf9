using StandIns;
using Xunit;

// New Game's music (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundNewGameJobTests
{
    // New Game enters its map with the BGM load cancelled (the title's), so the scene keeps the map's BGM unplayed for
    // the opening event; the event's _LOAD_BGM and _PLAY_BGM of it (at its end, e01.txt's event 1000) play it in the library.
    [Fact]
    public void NewGameMapBgmPlaysAsTheEventLoadsAndPlaysIt()
    {
        GameHost.Field();
        dqCScene scene = dq_main.GetActiveScene();
        Assert.Equal(dq_sound.GetSoundSetBgmNo(dq_mapinfo.GetMapSndDataID(scene.GetNowMapNo())), scene.GetBgmNo());
        for (int i = 0; i < 100 && SdSoundLibrary.PlayingBanks().Count == 0; i++) GameHost.Step();
        Assert.Single(SdSoundLibrary.PlayingBanks());
    }
}
