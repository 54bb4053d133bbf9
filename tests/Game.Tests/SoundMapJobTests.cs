using StandIns;
using Xunit;

// A map change's music (README's start, in a process of its own).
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
}
