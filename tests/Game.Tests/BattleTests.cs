using Xunit;

public class BattleTests
{
    // The battle's dice (bcalcRand) is a seeded generator: the same seed gives the same rolls,
    // which is what lets a simulated action (the AI's trial runs) repeat a real one.
    [Fact]
    public void SameSeedGivesTheSameRolls()
    {
        bcalcRand a = new bcalcRand(1234);
        bcalcRand b = new bcalcRand(1234);
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(a.fGet(), b.fGet());
        }
    }

    // A roll of 0..n-1 never reaches n, a range roll stays inside its bounds, and a count of
    // zero or less always rolls 0.
    [Fact]
    public void RollsStayInsideTheirRange()
    {
        bcalcRand rnd = new bcalcRand(99);
        for (int i = 0; i < 200; i++)
        {
            int v = rnd.iGet(6);
            Assert.InRange(v, 0, 5);
            float f = rnd.Range(-2f, 3f);
            Assert.InRange(f, -2f, 3f);
        }
        Assert.Equal(0, rnd.iGet(0));
    }

    // The average dice used for AI trials always answers the middle and never a critical hit.
    [Fact]
    public void AverageDiceTakesTheMiddle()
    {
        bcalcRandAvg avg = new bcalcRandAvg(7);

        Assert.Equal(5f, avg.Range(0f, 10f), 3);
        Assert.False(avg.KaishinProb(1f));
        Assert.True(avg.Prob(0f));
    }

    // The battle's turn count stops at 10000 however long the fight goes on.
    [Fact]
    public void TurnCountStopsAtTenThousand()
    {
        CDQCmdBattleDataMan man = new CDQCmdBattleDataMan();
        for (int i = 0; i < 10005; i++)
        {
            man.CountTurn();
        }

        Assert.Equal(10000, man.GetNowTurn());
    }

    // Calling a monster team marks the team as called for the rest of the battle; reserving a
    // call and cancelling it clears the reservation, the called team stays.
    [Fact]
    public void CallingATeamIsRemembered()
    {
        CDQCmdBattleDataMan man = new CDQCmdBattleDataMan();
        man.Initialize();
        man.NowCallingTeam(1);
        Assert.True(man.now_monsteam_reserve);

        man.CallTeam(1);
        man.CancelCallTeam();

        Assert.True(man.CheckCalledTeam(1));
        Assert.False(man.CheckCalledTeam(0));
        Assert.Equal(1, man.IsNowTeamCallingID());
        Assert.Equal(-1, man.NowCallTeam());
        Assert.False(man.now_monsteam_reserve);
    }
}
