using UnityEngine;
using Xunit;

public class UiTests
{
    // The shop's "how many" picker as IncDecWindow wires it: the counter's value goes to the
    // display part, which reports count x price.
    private static IncDecButton Picker(int price, int[] total)
    {
        IncDecButton counter = new IncDecButton();
        IncDecDisplayValue display = new IncDecDisplayValue();
        display.SetValueParam(31, 1, price);
        display.SetDisplayIncDecValueDelegate(p => total[0] = p.totalValue);
        counter.AddChangeIncDecValueDelegate(display.ChangeIncDecDisplayValue);
        counter.SetMinMaxInsideCounter(1, 9);
        return counter;
    }

    [Fact]
    public void ShopCountPickerShowsCountTimesPrice()
    {
        int[] total = { -1 };
        IncDecButton counter = Picker(150, total);
        counter.ResetIncDecWindowCouner(2);
        counter.PressIncrease();
        Assert.Equal(3 * 150, total[0]);
    }

    [Fact]
    public void ShopCountPickerStaysWithinItsLimits()
    {
        int[] total = { -1 };
        IncDecButton counter = Picker(150, total);
        counter.ResetIncDecWindowCouner(8);
        counter.PressIncreaseLong();
        Assert.Equal(9, counter.valueCounter);
        Assert.Equal(9 * 150, total[0]);
        counter.ResetIncDecWindowCouner(1);
        counter.PressDecrease();
        Assert.Equal(1, counter.valueCounter);
        Assert.Equal(150, total[0]);
    }

    // A roulette table with its coverage grid and a bet token prefab (a coin sprite and its value label).
    private static BetManager RouletteBets()
    {
        EngineLoop.Reset();
        RouletteTable table = new GameObject("Table").AddComponent<RouletteTable>();
        table._betCoverage = new GameObject("Coverage").AddComponent<BetCoverage>();
        table._betCoverage.coveragePrefab = new GameObject("Tile");
        GameObject token = new GameObject("BetToken");
        new GameObject("Coin").transform.parent = token.transform;
        token.transform.Find("Coin").gameObject.AddComponent<UISprite>();
        new GameObject("Value").AddComponent<UILabel>().transform.parent = token.transform;
        token.AddComponent<BetToken>();
        BetManager bets = new GameObject("Bets").AddComponent<BetManager>();
        bets.betPrefab = token;
        return bets;
    }

    [Fact]
    public void RouletteBetOnTheWinningNumberPaysValueTimesOdds()
    {
        BetManager bets = RouletteBets();
        BetCoverage cover = RouletteTable.Instance._betCoverage;
        // The middle of number 14's cell (one number), and the left column strip (1, 4, ... 25).
        foreach (Vector2 at in new[] { new Vector2(398f, 524f), new Vector2(251f, 202f) })
        {
            cover.UpdateCoverage(at, true);
            bets.SetBet(at, 10, cover.betOdds);
        }
        Assert.Equal(new[] { 28, 3 }, bets.betTokenList.ConvertAll(t => t.betOdds).ToArray());
        Assert.True(bets.CheckBestsToken(14));

        bets.TestBestsForWin(14);
        Assert.False(bets.betTokenList[0].flipping);
        Assert.True(bets.betTokenList[1].flipping);
        Assert.Equal(10 * 28, bets.GetWinCoins());
    }
}
