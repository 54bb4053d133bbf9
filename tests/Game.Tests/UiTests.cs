using UnityEngine;
using Xunit;

public class UiTests
{
    private static DQ_RECIPE_INFO Recipe(int no, short item, short m0, short m1, short m2 = 0)
    {
        DQ_RECIPE_INFO r = new DQ_RECIPE_INFO();
        r.no = no;
        r.item = item;
        r.material[0] = m0;
        r.material[1] = m1;
        r.material[2] = m2;
        return r;
    }

    private static CRenkinRecipeInfo Recipes(params DQ_RECIPE_INFO[] dat)
    {
        CRenkinRecipeInfo info = new CRenkinRecipeInfo();
        info.m_header = new DQ_RECIPE_INFO_HEADER();
        info.m_header.dat = dat;
        info.m_header.num = dat.Length;
        return info;
    }

    [Fact]
    public void AlchemyPotCombinesTwoItemsIntoTheRecipeResult()
    {
        CRenkinRecipeInfo info = Recipes(Recipe(1, 50, 10, 11, 12), Recipe(2, 60, 10, 11));
        // Order of the materials in the pot does not matter.
        DQ_RECIPE_INFO made = info.GetCreationItem(new int[] { 11, 10, 0 }, 2);
        Assert.NotNull(made);
        Assert.Equal(60, made.item);
    }

    [Fact]
    public void AlchemyPotNeedsTwoOfAMaterialThatIsListedTwice()
    {
        CRenkinRecipeInfo info = Recipes(Recipe(1, 70, 20, 20));
        Assert.Null(info.GetCreationItem(new int[] { 20, 21, 0 }, 2));
        Assert.Equal(70, info.GetCreationItem(new int[] { 20, 20, 0 }, 2).item);
    }

    private static BetToken Token(int value, int odds)
    {
        GameObject go = new GameObject("bet");
        GameObject coin = new GameObject("coin");
        coin.transform.parent = go.transform;
        coin.AddComponent<UISprite>();
        BetToken token = go.AddComponent<BetToken>();
        token.betValue = value;
        token.betOdds = odds;
        return token;
    }

    [Fact]
    public void RouletteBetIsPaidValueTimesOdds()
    {
        BetManager manager = new GameObject("bets").AddComponent<BetManager>();
        manager.betTokenList.Add(Token(10, 36));
        manager.betTokenList.Add(Token(5, 2));
        Assert.Equal(10 * 36 + 5 * 2, manager.GetWinCoins());
    }

    [Fact]
    public void RouletteLosingBetIsNotPaid()
    {
        BetManager manager = new GameObject("bets").AddComponent<BetManager>();
        BetToken lost = Token(100, 36);
        lost.Flip();
        manager.betTokenList.Add(lost);
        manager.betTokenList.Add(Token(3, 2));
        Assert.Equal(6, manager.GetWinCoins());
    }
}
