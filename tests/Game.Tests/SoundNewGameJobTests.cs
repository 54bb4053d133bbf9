using StandIns;
using Xunit;

// New Game's music (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class SoundNewGameJobTests
{
    // New Game enters its map with the BGM load cancelled (the title's), so the scene keeps the map's BGM unplayed for
    // the opening event; the event's _LOAD_BGM and _PLAY_BGM of it (as its program calls them) play it in the library.
    [Fact]
    public void NewGameMapBgmPlaysAsTheEventLoadsAndPlaysIt()
    {
        GameHost.Field();
        dqCScene scene = dq_main.GetActiveScene();
        int bgm = dq_sound.GetSoundSetBgmNo(dq_mapinfo.GetMapSndDataID(scene.GetNowMapNo()));
        Assert.Equal(bgm, scene.GetBgmNo());
        Assert.Empty(SdSoundLibrary.PlayingBanks());
        foreach (int func in new[] { ScriptExtFunctionTable.LOAD_BGM, ScriptExtFunctionTable.PLAY_BGM })
        {
            ScriptStack arg = new ScriptStack(1);
            arg.PushInt(bgm);
            arg.SetPos(0);
            int retry = 0;
            Assert.True(App.mainEvent.mScriptData.mExtFunc.Function(func, arg, 1, ref retry, null));
        }
        for (int i = 0; i < 100 && SdSoundLibrary.PlayingBanks().Count == 0; i++) GameHost.Step();
        Assert.Single(SdSoundLibrary.PlayingBanks());
    }
}
