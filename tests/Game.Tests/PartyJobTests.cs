using Xunit;

/// <summary>
/// The party after New Game: the hero's level-1 growth comes from the shipped table
/// (bin_ext/p_paramlist6.bin: HP 30, MP 6 at level 1).
/// </summary>
[Collection(GameHostCollection.Name)]
public class PartyJobTests
{
    [Fact]
    public void NewGameHeroHasHisLevelOneMaximumHpAndMp()
    {
        GameHost.Field();
        CUserData user = dq_main.SaveData.UserData;
        Assert.Equal(1, user.GetLevel(0));
        Assert.Equal(30, user.GetHpMax(0));
        Assert.Equal(6, user.GetMpMax(0));
    }
}
