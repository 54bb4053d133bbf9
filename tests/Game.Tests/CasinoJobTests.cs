using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The casino games, each opened from the walk as a town's event script does (_GOTO_MENU: the mode and the machine's
/// kind into dq_menu.DQCmdArg, then the menu), played by taps on their screens until the player leaves and the walk
/// goes on; the coins a game charged and paid reach the save.
/// </summary>
[Collection(GameHostCollection.Name)]
public class CasinoJobTests
{
    // A button of the game's screen, once it is up.
    private static GameObject Button(string screen, string path)
    {
        for (int i = 0; i < 120 && GameObject.Find("UI Root (" + screen + ")") == null; i++) GameHost.Step();
        GameHost.Step(5);
        return GameObject.Find("UI Root (" + screen + ")").transform.Find(screen + "/" + path).gameObject;
    }

    // The game's screen opened as a town's script opens it (_GOTO_MENU), with 100 coins in the save.
    private static CASINO_SAVE_DATA OpenWith100Coins(DQ_CMD mode, int kind, int bingoKind)
    {
        CASINO_SAVE_DATA save = dq_main.SaveData.CasinoData;
        save.Coin = 100;
        GameHost.GotoMenu(mode, kind, bingoKind);
        return save;
    }

    // The ball runs in real time (some 3 s), and rests on its number until a tap.
    private static void SpinUntilTheBallRests(RouletteTable table)
    {
        for (int i = 0; i < 2000 && table.CurrentState != RouletteTable.State.BETTING; i++)
        {
            if (i % 50 == 49) GameHost.Tap(new Vector2(900f, 600f));
            else GameHost.Step();
            System.Threading.Thread.Sleep(5);
        }
    }

    private static void TapToTheWalk(GameObject exit)
    {
        GameHost.Tap(exit);
        for (int i = 0; i < 200 && dq_main.MainLoopMode != LM.LM_WALK; i++) GameHost.Step();
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
        Assert.False(casino.IsRunCasinoGame());
        GameHost.Step(30);
    }

    // The 10-coin machine (kind 1): bet up twice (20 coins), spin; three alike pay 20 times the symbol's multiple.
    [Fact]
    public void SlotSpinChargesTheBetAndPaysIntoTheSave()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CASINO_SAVE_DATA save = OpenWith100Coins(DQ_CMD.CASINO_SLOT, 1, 0);
        GameObject up = Button("Slot", "Up");
        GameHost.Tap(up);
        GameHost.Tap(up);
        GameHost.Tap(Button("Slot", "Start"));
        SlotController slot = SlotController.Instance;
        bool alike = slot.stops[0] == slot.stops[1] && slot.stops[1] == slot.stops[2];
        Assert.Equal(alike, slot.prize > 0);
        Assert.Equal(100 - 20 + slot.prize, save.Coin);
        TapToTheWalk(Button("Slot", "Exit"));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // 10 coins on number 14 (its cell's middle, odds 28), the wheel spun; the ball's number pays 280 or nothing.
    [Fact]
    public void RouletteBetIsPaidByTheBallsNumberIntoTheSave()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CASINO_SAVE_DATA save = OpenWith100Coins(DQ_CMD.CASINO_ROULETTE, 0, 0);
        GameObject start = Button("Roulette", "Start");
        GameHost.Tap(new Vector2(597f, 349f));
        GameHost.Tap(start);
        RouletteTable table = RouletteTable.Instance;
        Assert.Equal(RouletteTable.State.ROLLING, table.CurrentState);
        SpinUntilTheBallRests(table);
        Assert.InRange(table.winning_number, 0, 27);
        Assert.Equal(100 - 10 + (table.winning_number == 14 ? 280 : 0), save.Coin);
        TapToTheWalk(Button("Roulette", "Exit"));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // 10 coins on the zero cell (odds 28) and 10 on the odds column's top, the even numbers (13 cells: odds 2), the wheel
    // spun; zero pays 280, an even number 20.
    [Fact]
    public void RouletteZeroAndOutsideBetsArePaidByTheBallsNumber()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CASINO_SAVE_DATA save = OpenWith100Coins(DQ_CMD.CASINO_ROULETTE, 0, 0);
        GameObject start = Button("Roulette", "Start");
        GameHost.Tap(new Vector2(597f, 562f));
        GameHost.Tap(new Vector2(87f, 498f));
        RouletteTable table = RouletteTable.Instance;
        Assert.Equal(2, table._betManager.betTokenList.Count);
        Assert.Equal(80, CasinoCommon.Coin);
        GameHost.Tap(start);
        SpinUntilTheBallRests(table);
        int n = table.winning_number;
        Assert.InRange(n, 0, 27);
        Assert.Equal(80 + (n == 0 ? 280 : n % 2 == 0 ? 20 : 0), save.Coin);
        TapToTheWalk(Button("Roulette", "Exit"));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The coin dragged from its rest at the screen's right edge (944,512) and let go above the table lays nothing and is
    // back; dragged onto number 14 and let go, it lights 14 and shows the place-bet button below the table (878,80), whose
    // tap lays 10 coins on 14 (odds 28).
    [Fact]
    public void RouletteCoinDraggedOntoANumberIsLaidByThePlaceBetButton()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        OpenWith100Coins(DQ_CMD.CASINO_ROULETTE, 0, 0);
        GameObject exit = Button("Roulette", "Exit");
        RouletteTable table = RouletteTable.Instance;
        GameHost.Drag(new Vector2(944f, 512f), new Vector2(700f, 610f), 10);
        GameHost.Tap(new Vector2(878f, 80f));
        Assert.Empty(table._betManager.betTokenList);
        GameHost.Drag(new Vector2(944f, 512f), new Vector2(597f, 349f), 10);
        Assert.Single(table._betCoverage.coverageTiles);
        GameHost.Tap(new Vector2(878f, 80f));
        Assert.Equal(28, Assert.Single(table._betManager.betTokenList).betOdds);
        Assert.Equal(90, CasinoCommon.Coin);
        TapToTheWalk(exit);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The 10-coin bingo (kind 1): one bet, ten balls; the card's lamps light for the balls it holds, lines pay.
    [Fact]
    public void BingoGameLightsTheCardAndPaysItsLinesIntoTheSave()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CASINO_SAVE_DATA save = OpenWith100Coins(DQ_CMD.CASINO_BINGO, 0, 1);
        GameHost.Tap(Button("Bingo", "Up"));
        GameHost.Tap(Button("Bingo", "Start"));
        BingoController bingo = UnityEngine.Object.FindObjectOfType<BingoController>();
        int lit = Array.FindAll(bingo._lamps, lamp => lamp.activeSelf).Length;
        Assert.Equal(Array.FindAll(bingo.card, n => Array.IndexOf(bingo.balls, n) >= 0).Length, lit);
        Assert.Equal(bingo.lines > 0, bingo.prize > 0);
        Assert.Equal(100 - 10 + bingo.prize, save.Coin);
        TapToTheWalk(Button("Bingo", "Exit"));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The even numbers tapped twice (the second tap beside the coin laid, which a tap on presses): one token holds the 20
    // coins laid (its label 20), the wheel spun; an even number (not zero) pays 20 times the odds 2, 40.
    [Fact]
    public void RouletteTwoTapsOnOneAreaLayBothBetsOnOneToken()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CASINO_SAVE_DATA save = OpenWith100Coins(DQ_CMD.CASINO_ROULETTE, 0, 0);
        GameObject start = Button("Roulette", "Start");
        GameHost.Tap(new Vector2(87f, 498f));
        GameHost.Tap(new Vector2(130f, 498f));
        RouletteTable table = RouletteTable.Instance;
        BetToken token = Assert.Single(table._betManager.betTokenList);
        Assert.Equal(20, token.betValue);
        Assert.Equal("20", token.GetComponentInChildren<UILabel>().text);
        Assert.Equal(80, CasinoCommon.Coin);
        GameHost.Tap(start);
        SpinUntilTheBallRests(table);
        int n = table.winning_number;
        Assert.InRange(n, 0, 27);
        Assert.Equal(80 + (n != 0 && n % 2 == 0 ? 40 : 0), save.Coin);
        TapToTheWalk(Button("Roulette", "Exit"));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // 10 coins on zero, then on the even numbers: the coverage maps the table's base units onto the screen, so each coin is
    // drawn over the area tapped and a second tap there presses it (laying nothing): the delete button shows beside it on
    // the screen, and its tap gives the 10 coins back and takes the bet off. The evens laid again, the start turns the
    // wheel, a press on their coin while it turns shows no button; an even number (not zero) pays 20.
    [Fact]
    public void RouletteBetsOnZeroAndTheEvensAreTakenBackByTheirDeleteButton()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CASINO_SAVE_DATA save = OpenWith100Coins(DQ_CMD.CASINO_ROULETTE, 0, 0);
        GameObject start = Button("Roulette", "Start"), delete = Button("Roulette", "Delete");
        RouletteTable table = RouletteTable.Instance;
        Vector2 evens = new Vector2(87f, 498f);
        foreach (Vector2 area in new[] { new Vector2(597f, 562f), evens })
        {
            GameHost.Tap(area);
            GameHost.Tap(area);
            BetToken bet = Assert.Single(table._betManager.betTokenList);
            Assert.Equal(10, bet.betValue);
            Assert.True(delete.activeSelf);
            Assert.True(new Rect(0f, 0f, 960f, 640f).Contains(GameHost.ScreenPoint(delete)));
            GameHost.Tap(delete);
            Assert.True(bet == null);
            Assert.Equal(100, CasinoCommon.Coin);
        }
        GameHost.Tap(evens);
        GameHost.Tap(start);
        Assert.Equal(RouletteTable.State.ROLLING, table.CurrentState);
        GameHost.Tap(evens);
        Assert.False(delete.activeSelf);
        SpinUntilTheBallRests(table);
        int n = table.winning_number;
        Assert.Equal(90 + (n != 0 && n % 2 == 0 ? 20 : 0), save.Coin);
        TapToTheWalk(Button("Roulette", "Exit"));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
