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
    private static void GotoMenu(DQ_CMD mode, params int[] values)
    {
        dq_menu.DQCmdArg.callmode = mode;
        for (int i = 0; i < values.Length; i++) dq_menu.DQCmdArg.initvol[i] = values[i];
        dq_main.OpenMenu(dq_menu.DQCmdArg.callmode, LM.LM_MENU_EVENT);
    }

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
        GotoMenu(DQ_CMD.DQ_CMD_INN, 3);
        TapWhenUp(Yes);
        ClickToTheWalk();
        Assert.Equal(30, user.Money);

        user.Money = 50;
        GotoMenu(DQ_CMD.DQ_CMD_INN, 3);
        TapWhenUp(Yes);
        ClickToTheWalk();
        Assert.Equal(10, user.Money);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // A screen's object by its path under the sub-menu screens' root, on screen and taking taps.
    private static bool Up(string path)
    {
        Transform t = SubMenuPrefabs.Instance.shopRoot.transform.Find(path);
        return t != null && t.gameObject.activeInHierarchy && t.position.y > -500f && t.GetComponent<BoxCollider>().enabled;
    }

    private static GameObject Obj(string path)
    {
        return SubMenuPrefabs.Instance.shopRoot.transform.Find(path).gameObject;
    }

    // Runs the screen until done, tapping yes to a question, else the first of the objects that is up, else the message
    // window (the gold counts up in real time, so frames take a little of it).
    private static void Drive(Func<bool> done, params string[] taps)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            string tap = Array.Find(taps, Up);
            if (i % 10 != 9) { GameHost.Step(); System.Threading.Thread.Sleep(2); }
            else if (MessageWindowManager.IsOpened() && Ui(Yes) != null) GameHost.Tap(Ui(Yes));
            else if (tap != null) GameHost.Tap(Obj(tap));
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
        GotoMenu(DQ_CMD.DQ_CMD_SHOP, 1);
        const string goods = "Shop/Buy/ShopBuy/List/Page/Row";
        Drive(() => Up(goods + "5"), "Shop/TopMenu/ShopTopMenu/Buy");
        GameHost.Tap(Obj(goods + "5"));
        GameHost.Tap(Obj(goods + "5"));
        GameHost.Step(30);
        Assert.False(Up("Shop/IncDec/ShopIncDec/Decide"));
        foreach (int row in new[] { 0, 1 })
            Drive(() => user.Money == (row == 0 ? 92 : 82), goods + row, "Shop/IncDec/ShopIncDec/Decide", "Shop/CharaSelect/ShopCharaSelect/Faces/Face0");
        Drive(() => Up("Shop/TopMenu/ShopTopMenu/Sell"), "Shop/BackClose/ShopBackClose/Back");
        Drive(() => user.Money == 88, "Shop/TopMenu/ShopTopMenu/Sell", "Shop/Sell/ShopSell/List/Page0/Row0");
        Drive(Closed, "Shop/BackClose/ShopBackClose/Close");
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
        const string pad = "Bank/Colculator/BankColculator/";
        GotoMenu(DQ_CMD.DQ_CMD_BANK);
        Drive(() => Up(pad + "Fix"), "Bank/TopMenu/BankTopMenu/Deposit");
        GameHost.Step(20);
        GameHost.Tap(Obj(pad + "Key3"));
        GameHost.Tap(Obj(pad + "Key0"));
        Drive(() => user.BankMoney == 30, pad + "Fix");
        Drive(Closed);

        GotoMenu(DQ_CMD.DQ_CMD_BANK);
        Drive(() => Up(pad + "Fix"), "Bank/TopMenu/BankTopMenu/Withdraw");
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
}
