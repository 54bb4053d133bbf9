using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The town services, each opened from the walk as a town's event script does (_GOTO_MENU: the mode
/// and its values into dq_menu.DQCmdArg, then the menu for it, as dq_main.StepEvent opens it), and
/// driven by taps on their screens and the message window until the walk goes on.
/// </summary>
[Collection(GameHostCollection.Name)]
public class TownsJobTests
{
    // An object of the UI by its path under the screens' root or the message window (null until it is up).
    private static GameObject Ui(string path)
    {
        foreach (GameObject root in new[] { SubMenuPrefabs.Instance.innRoot, MessageWindowManager.Instance._window.windowInstance })
        {
            Transform found = root != null ? root.transform.Find(path) : null;
            if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
        }
        return null;
    }

    // Steps until the object is up, then taps it.
    private static void TapWhenUp(string path)
    {
        for (int i = 0; i < 120 && Ui(path) == null; i++) GameHost.Step();
        Assert.True(Ui(path) != null, path + " is not up");
        GameHost.Step(5);
        GameHost.Tap(Ui(path));
    }

    private static bool Closed()
    {
        return dq_main.MainLoopMode == LM.LM_WALK && dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_OFF;
    }

    // Taps the message window on until the service has closed and the field goes on.
    private static void ClickToTheWalk()
    {
        for (int i = 0; i < 400 && !Closed(); i++)
        {
            if (i % 10 == 9 && Ui("Collider") != null) GameHost.Tap(Ui("Collider"));
            else GameHost.Step();
        }
        Assert.True(Closed());
    }

    private const string Yes = "Buttons2/Left";

    // Inn 3 is listed at 40 G (innlist1.bin): with 30 G the night is refused, with 50 G it is taken
    // at 40 G.
    [Fact]
    public void InnChargesItsListedPrice()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 30;
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_INN, 3);
        TapWhenUp(Yes);
        ClickToTheWalk();
        Assert.Equal(30, user.Money);

        user.Money = 50;
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_INN, 3);
        TapWhenUp(Yes);
        ClickToTheWalk();
        Assert.Equal(10, user.Money);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The pad's centre (the talk button) beside the bank's point (left on the pad from the start) runs its program, which
    // opens the bank (the event's pick is no party chat).
    [Fact]
    public void PadCentreOpensTheServiceInReach()
    {
        GameHost.Field();
        for (int i = 0; i < 32; i++) { Input.FeedMouse(new Vector3(50f, 150f, 0f), 0, true); EngineLoop.Step(); }
        GameHost.Step(20);
        GameHost.Tap(new Vector2(150f, 150f));
        GameHost.Step(10);
        Assert.Equal(DQ_CMD.DQ_CMD_BANK, dq_menu.menu_info.mode);
        Drive(Closed, "Bank/Close/CloseButton(Clone)");
    }

    // An object by its path under the sub-menu screens' root (or the field menu's, under the field's UI root).
    private static GameObject Obj(string path)
    {
        Transform root = path.StartsWith("FieldMenu/") ? FieldGUIManager.Get().transform.root : SubMenuPrefabs.Instance.shopRoot.transform;
        Transform found = root.Find(path);
        return found != null ? found.gameObject : null;
    }

    // The object is on screen and takes taps.
    private static bool Up(string path)
    {
        GameObject o = Obj(path);
        return o != null && o.activeInHierarchy && o.transform.position.y > -500f && o.GetComponent<BoxCollider>().enabled;
    }

    // Runs the screen until done, tapping yes to a question, else the first of the objects that is up or the message window
    // by turns (the gold counts up in real time, so frames take a little of it).
    private static void Drive(Func<bool> done, params string[] taps)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            string tap = Array.Find(taps, Up);
            if (i % 10 != 9) { GameHost.Step(); System.Threading.Thread.Sleep(2); }
            else if (MessageWindowManager.IsOpened() && Ui(Yes) != null) GameHost.Tap(Ui(Yes));
            else if (tap != null && (i / 10 % 2 == 0 || !MessageWindowManager.IsOpened())) GameHost.Tap(Obj(tap));
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        Assert.True(done());
    }

    // Shop 1 (shoplist1.bin) sells items 1 (8 G) and 2 (10 G) ... and 11 (1500 G). With 100 G: item 11 tapped twice is
    // refused, items 1 and 2 are bought for the hero (one each), item 1 is sold back for 6 G.
    [Fact]
    public void ShopBuysTwoRefusesTheDearOneAndSells()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 100;
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_SHOP, 1);
        const string goods = "Shop/Buy/ShopBuy(Clone)/List/Page/Row";
        Drive(() => Up(goods + "5"), "Shop/TopMenu/ShopTopMenu(Clone)/Buy");
        GameHost.Tap(Obj(goods + "5"));
        GameHost.Tap(Obj(goods + "5"));
        GameHost.Step(30);
        Assert.False(Up("Shop/IncDec/ShopIncDec(Clone)/Decide"));
        foreach (int row in new[] { 0, 1 })
            Drive(() => user.Money == (row == 0 ? 92 : 82), goods + row, "Shop/IncDec/ShopIncDec(Clone)/Decide", "Shop/CharaSelect/ShopCharaSelect(Clone)/Faces/Face0");
        Drive(() => Up("Shop/TopMenu/ShopTopMenu(Clone)/Sell"), "Shop/BackClose/ShopBackClose(Clone)/Back");
        Drive(() => user.Money == 88, "Shop/TopMenu/ShopTopMenu(Clone)/Sell", "Shop/Sell/ShopSell(Clone)/List/Page0/Row0");
        Drive(Closed, "Shop/BackClose/ShopBackClose(Clone)/Close");
        USER_PERSON_ITEM_DATA[] held = user.PartyItemData.GetItemAdr(GUIUtility.GetUnitIDByOrder(0));
        Assert.True(Array.Exists(held, item => item.item_no == 2) && !Array.Exists(held, item => item.item_no == 1));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The bank with 100 G in hand and none banked: 30 deposited (one visit); 40 withdrawn is refused (the pad's fix stays
    // off), then 20 withdrawn (a second visit).
    [Fact]
    public void BankDepositsWithdrawsAndRefusesAnOverdraw()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 100;
        user.BankMoney = 0;
        const string pad = "Bank/Colculator/BankColculator(Clone)/";
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_BANK);
        Drive(() => Up(pad + "Fix"), "Bank/TopMenu/BankTopMenu(Clone)/Deposit");
        GameHost.Step(20);
        GameHost.Tap(Obj(pad + "Key3"));
        GameHost.Tap(Obj(pad + "Key0"));
        Drive(() => user.BankMoney == 30, pad + "Fix");
        Drive(Closed);

        GameHost.GotoMenu(DQ_CMD.DQ_CMD_BANK);
        Drive(() => Up(pad + "Fix"), "Bank/TopMenu/BankTopMenu(Clone)/Withdraw");
        GameHost.Step(20);
        GameHost.Tap(Obj(pad + "Key4"));
        GameHost.Tap(Obj(pad + "Key0"));
        Assert.False(Up(pad + "Fix"));
        GameHost.Tap(Obj(pad + "Clear"));
        GameHost.Tap(Obj(pad + "Key2"));
        GameHost.Tap(Obj(pad + "Key0"));
        Drive(() => user.BankMoney == 10, pad + "Fix");
        Drive(Closed);
        Assert.Equal(90, user.Money);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The church (priest 1): a prayer records adventure log 3; the poisoned hero (20 HP) cured for 10 G; the hero, down,
    // revived for 10 G a level.
    [Fact]
    public void ChurchSavesCuresAndRevives()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        DQ_PERSON_STATUS_PARAM hero = user.GetUnitParamCharaID(user.GetPartyOrder(0));
        user.Money = 100;
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot03);
        const string menu = "Church/TopMenu/ChurchTopMenu(Clone)/", who = "Church/Treat/ChurchTreat(Clone)/Char1";
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_CHURCH, 1);
        Drive(() => SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot03), menu + "Pray", "Church/Pray/ChurchPray(Clone)/Save3");
        var clock = System.Diagnostics.Stopwatch.StartNew();     // the save jingle runs on the real clock (mcsave: 0.8 s, then 3.03 s)
        while (clock.Elapsed.TotalSeconds < 10 && Ui(Yes) == null) GameHost.Step();

        hero.SetHpMax(20);
        hero.SetHp(20, 0);
        hero.SetStatusInfo(1L << (int)ACTION_STATUS_E.POISON, 1);
        Drive(() => user.Money == 90, menu + "Poison", who);
        Assert.Equal(0, hero.CheckStatusInfo(1L << (int)ACTION_STATUS_E.POISON));
        // The message, then back to the menu (the device's back key).
        for (int i = 0; i < 60 && !Up(menu + "Death"); i++)
        {
            if (i % 2 == 0) GameHost.Tap(GameHost.MessageWindowTapPoint()); else GameHost.Key(KeyCode.Escape);
            GameHost.Step(5);
        }

        hero.SetHp(0, 0);
        hero.SetStatusInfo(1L << (int)ACTION_STATUS_E.DEAD, 1);
        Drive(() => hero.GetHp() > 0, menu + "Death", who);
        Assert.Equal(90 - 10 * hero.GetLevel(), user.Money);
        Drive(Closed, "FieldMenu/FieldCharacterTab/FieldBackCloseButtonWindow/BackCloseButton(Clone)/Close");
        Assert.Equal(exceptions, GameHost.Exceptions);
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot03);    // the other tests' title finds no log of this one
    }

    // The poison cure's screen shows the back button, as the death and curse cures' screens do, and it goes back to the
    // church's menu.
    [Fact]
    public void ChurchPoisonCureGoesBackWithTheBackButton()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 100;
        user.GetUnitParamCharaID(user.GetPartyOrder(0)).SetStatusInfo(1L << (int)ACTION_STATUS_E.POISON, 1);
        const string menu = "Church/TopMenu/ChurchTopMenu(Clone)/", back = "FieldMenu/FieldCharacterTab/FieldBackCloseButtonWindow/BackCloseButton(Clone)";
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_CHURCH, 1);
        Drive(() => Up(back), menu + "Poison");
        Drive(() => Up(menu + "Death"), back);
        Assert.Equal(100, user.Money);
        Drive(Closed, "FieldMenu/FieldCharacterTab/FieldCloseButtonWindow/CloseButton(Clone)");
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The prize exchange reads the casino list (casinolist1.bin: item 3 for 10 coins, 50 for 100, 4 for 20): with 100
    // coins, item 3 is taken for the hero for 10 coins.
    [Fact]
    public void PrizeTakenForCoins()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dq_main.SaveData.CasinoData.Coin = 100;
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_CASINO_SHOP, 1);
        Drive(() => dq_main.SaveData.CasinoData.Coin == 90, "Shop/Buy/ShopBuy(Clone)/List/Page/Row0", "Shop/IncDec/ShopIncDec(Clone)/Decide",
            "Shop/CharaSelect/ShopCharaSelect(Clone)/Faces/Face0");
        Drive(Closed, "Shop/Close/CloseButton(Clone)");
        Assert.Contains(dq_main.SaveData.UserData.PartyItemData.GetItemAdr(GUIUtility.GetUnitIDByOrder(0)), item => item.item_no == 3);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The coin counter (20 G a coin) with 100 G: 3 coins bought for 60 G (the question's yes on its second page).
    [Fact]
    public void CoinsBought()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dq_main.SaveData.UserData.Money = 100;
        dq_main.SaveData.CasinoData.Coin = 0;
        const string pad = "Coin/Colculator/CoinColculator(Clone)/";
        GameHost.GotoMenu(DQ_CMD.DQ_CMD_CASINO_COIN);
        Drive(() => Up(pad + "Fix"));
        GameHost.Step(20);
        GameHost.Tap(Obj(pad + "Key3"));
        Drive(() => dq_main.SaveData.CasinoData.Coin == 3, pad + "Fix");
        Assert.Equal(40, dq_main.SaveData.UserData.Money);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
