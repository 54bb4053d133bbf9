using System;
using System.IO;
using System.Linq;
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

    [Fact]
    public void AlchemyPotTurnsTwoMaterialsIntoTheirRecipesItem()
    {
        // Recipes (renkin_recipe5_touch.bin, read by the game): 30 from 11+12+13, 40 from 12+11, 50 from 14+14.
        ItemData(new short[] { 11, 12, 13, 14, 15 }.Select(n => (n, 10, n, n)).ToArray());
        (short item, short[] materials)[] recipes = { (30, new short[] { 11, 12, 13 }), (40, new short[] { 12, 11, 0 }), (50, new short[] { 14, 14, 0 }) };
        DataFile(dq_renkin.DQ_RenkinDataPath, w =>
        {
            w.Write(new byte[32]);
            w.Write(recipes.Length);
            for (int r = 0; r < recipes.Length; r++)
            {
                w.Write(recipes[r].item);
                foreach (short m in recipes[r].materials) w.Write(m);
                w.Write(0); w.Write(r + 1); w.Write(new byte[8 + 8 + 8]);
            }
        });
        dq_renkin.LoadRenkinRecipeInfo(new FileBytePtr(new byte[1 << 16]), null);
        dq_main.SaveData.SetShortFlag(7, 0);

        // Before the pot grows, only materials of two-material recipes go in.
        Assert.Equal(new[] { 1, 1, 0, 1, 0 }, new[] { 11, 12, 13, 14, 15 }.Select(dq_renkin.GetRenkinItemUseLicense));
        // The pot hands its packed material slots and their count, in the order they were put in.
        Assert.Equal(40, dq_renkin.RenkinRecipeInfo.GetCreationItem(new[] { 11, 12, 0 }, 2).item);
        // A material asked twice needs two of it in the pot.
        Assert.Null(dq_renkin.RenkinRecipeInfo.GetCreationItem(new[] { 14, 11, 0 }, 2));
        Assert.Equal(50, dq_renkin.RenkinRecipeInfo.GetCreationItem(new[] { 14, 14, 0 }, 2).item);
    }

    // ---- screens built as the game builds them: prefabs loaded through the Resources stand-in (every part an asset) ----
    private const float Frame = 1f / 30f;
    private static int s_Part;

    private static GameObject Part(string name, GameObject parent, out string path)
    {
        path = "UiTests/" + name + (++s_Part);
        GameObject go = Resources.Load<GameObject>(path);
        go.name = name;
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    private static GameObject Part(string name, GameObject parent) { return Part(name, parent, out _); }

    private static UILabel[] Labels(GameObject parent, int n)
    {
        return Enumerable.Range(0, n).Select(i =>
        {
            UILabel label = Part("Label" + i, parent).AddComponent<UILabel>();
            label.font = Part("Font", label.gameObject).AddComponent<UIFont>();
            label.font.size = 20;
            label.lineWidth = 400;
            return label;
        }).ToArray();
    }

    // A window prefab: tween 0 slides it in, `buttons` sounding invoke buttons, labels, and child parts holding `childTexts` labels each.
    private static string WindowPrefab(string name, int buttons, params int[] childTexts)
    {
        GameObject root = Part(name, null, out string path);
        PrefabTag tag = root.AddComponent<PrefabTag>();
        TweenPosition slide = root.AddComponent<TweenPosition>();
        slide.from = new Vector3(0f, -300f, 0f);
        slide.duration = 0.1f;
        slide.enabled = false;
        tag.tweenList = new UITweener[] { slide };
        tag.textList = Labels(root, 4);
        tag.setInvokeList = Enumerable.Range(0, buttons).Select(i =>
        {
            GameObject b = Part("Button" + i, root);
            b.AddComponent<BoxCollider>();
            b.AddComponent<UIButtonSound>();
            return b.AddComponent<UIButtonInvoke>();
        }).ToArray();
        tag.prefabChildList = childTexts.Select(n =>
        {
            GameObject c = Part("Child", root);
            PrefabChildTag child = c.AddComponent<PrefabChildTag>();
            child.textList = Labels(c, n);
            return child;
        }).ToArray();
        return path;
    }

    private static T Window<T>(GameObject screen, string prefab) where T : GUIWindow
    {
        T window = Part(typeof(T).Name, screen).AddComponent<T>();
        window.windowPrefabFilename = prefab;
        window.linkParentPoint = window.gameObject;
        return window;
    }

    private static MessageWindow s_Messages;

    // The field's GUI: its manager, sub-menu prefabs, NGUI resources, cameras, the shared message window and the shop talk / common message tables.
    private static SubMenuPrefabs Field()
    {
        EngineLoop.Reset();
        new GameObject("FieldGUIManager").AddComponent<FieldGUIManager>();
        new GameObject("NGUIResource").AddComponent<NGUIResource>()._managerForResource = new NGUIResourceManagerForResource();
        App.cameraManager = new GameObject("Cameras").AddComponent<CameraManager>();
        GameObject capture = new GameObject("CapturedBGNGUI");
        capture.SetActive(false);
        App.captureNGUI = capture.AddComponent<CapturedBgNGUI>();
        App.captureNGUI.capturedTexObj = new GameObject("Tex", typeof(Camera), typeof(UITexture));
        App.captureNGUI.capturedTexObj.GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
        App.captureNGUI.cloneCamera = new GameObject("Clone").AddComponent<Camera>();
        capture.SetActive(true);
        if (MessageWindowManager.Instance != null) UnityEngine.Object.DestroyImmediate(MessageWindowManager.Instance.gameObject);
        GameObject mw = new GameObject("MessageWindowManager");
        mw.SetActive(false);
        MessageWindowManager manager = mw.AddComponent<MessageWindowManager>();
        manager._controller = mw.AddComponent<MessageWindowControl>();
        manager._window = s_Messages = Window<MessageWindow>(mw, WindowPrefab("MessageWindow", 4));
        mw.SetActive(true);
        EngineLoop.Step(Frame);
        s_Messages.Load();
        s_Messages.CreateStart();
        MessageWindowUtility.GetCMessage().SetControl(manager._controller);
        dq_menu.cmd_shoptalk_message_data = dq_menu.mc_talk_message_data = new menu_mes.MES_TEXT_INFO { buff = new BytePtr(MessageTable(5000, 9000)) };
        TalkMsgManager.SetMsgBuff();
        MessageManager.SetCommonMsgBuff(MessageTable(60000, 5000));
        return new GameObject("SubMenuPrefabs").AddComponent<SubMenuPrefabs>();
    }

    // A message table in the game's format: count, start of the strings, (number, length) per message,
    // then the strings (UTF-8, each ended by 0). Message n is two pages of lines "n" (a question's
    // yes/no buttons show on its last page).
    private static byte[] MessageTable(int first, int count)
    {
        string[] texts = Enumerable.Range(first, count).Select(n => string.Join("\n", Enumerable.Repeat(n.ToString(), message.DQ_FIXWIN_GYOU + 1)) + "\0").ToArray();
        MemoryStream table = new MemoryStream();
        BinaryWriter w = new BinaryWriter(table);
        w.Write((ushort)count);
        w.Write((ushort)(4 + 4 * count));
        for (int i = 0; i < count; i++)
        {
            w.Write((ushort)(first + i));
            w.Write((ushort)System.Text.Encoding.UTF8.GetByteCount(texts[i]));
        }
        foreach (string text in texts) w.Write(System.Text.Encoding.UTF8.GetBytes(text));
        return table.ToArray();
    }

    // Steps frames until the flow gets there (or a second passes), clicking through any message on the way.
    private static void StepUntil(Func<bool> done)
    {
        for (int i = 0; i < 90 && !done(); i++)
        {
            EngineLoop.Step(Frame);
            // A yes/no question is answered yes (the left button).
            if (s_Messages.WindowStyle == MessageWindow.Style.MessageWithSelect2) s_Messages.PressButtonLeft();
            else s_Messages.PressWindow();
        }
        Assert.True(done());
    }

    // The bank as the field opens it: a prefab holding iBankUI and its windows, each window from its own prefab.
    private static void BankPrefab(SubMenuPrefabs menus)
    {
        GameObject bank = Part("Bank", null, out menus.bankPrefabPath);
        iBankUI ui = bank.AddComponent<iBankUI>();
        ui.topMenu = Window<iBankTopMenuWindow>(bank, WindowPrefab("BankTop", 2));
        ui.moneyWindow = Window<iMoneyWindow>(bank, WindowPrefab("Money", 0));
        ui.closeBtn = Window<iCloseBtnWindow>(bank, WindowPrefab("Close", 1));
        ui.colculatorWindow = Window<iBankColculatorWindow>(bank, WindowPrefab("BankCalc", 14, 2, 3));
        ui.backCloseBtn = Window<iBackCloseBtnWindow>(bank, WindowPrefab("BackClose", 2));
    }

    // Opens the bank from the menu driver, chooses deposit or withdraw on its top menu and keys the amount on its pad.
    private static iBankColculatorWindow BankPad(bool deposit, int amount)
    {
        dq_shop.shop_menu_info.now_mode = 0;
        Assert.Equal(0, dq_shop.DQBankKey(0, 0));
        iBankUI bank = StateFlowBaseTemplate<iBankUI, eBankUIStatus>.Get();
        StepUntil(() => bank.topMenu.IsOpen && !bank.topMenu.IsMove);
        if (deposit) bank.topMenu.PressDepositBtn();
        else bank.topMenu.PressWithdrawBtn();
        StepUntil(() => bank.colculatorWindow.IsOpen && !bank.colculatorWindow.IsMove);
        // Pad buttons 2..11 key the digits 0..9.
        foreach (char digit in amount.ToString()) bank.colculatorWindow.GetInvoke(2 + digit - '0').PlayInvoke();
        return bank.colculatorWindow;
    }

    // Presses the pad's Fix button and runs the bank to its goodbye, until the menu driver sees it closed.
    private static void FixAndLeave(iBankColculatorWindow pad)
    {
        pad.GetInvoke(13).PlayInvoke();
        StepUntil(() => dq_shop.DQBankKey(0, 0) == 1);
    }

    [Fact]
    public void BankDepositsAndWithdraws()
    {
        BankPrefab(Field());
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 5000;
        user.BankMoney = 1000;

        FixAndLeave(BankPad(true, 200));
        Assert.Equal((4800, 1200), (user.Money, user.BankMoney));
        FixAndLeave(BankPad(false, 700));
        Assert.Equal((5500, 500), (user.Money, user.BankMoney));
    }

    [Fact]
    public void BankWithdrawalOverTheBalanceCannotBeFixed()
    {
        BankPrefab(Field());
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 100;
        user.BankMoney = 1200;

        iBankColculatorWindow pad = BankPad(false, 5000);
        Assert.False(pad.GetInvoke(13).GetComponent<BoxCollider>().enabled);
        // "All" takes the whole balance instead.
        pad.GetInvoke(12).PlayInvoke();
        Assert.Equal(1200, pad.GetDispMoney());
        Assert.True(pad.GetInvoke(13).GetComponent<BoxCollider>().enabled);
        FixAndLeave(pad);
        Assert.Equal((1300, 0), (user.Money, user.BankMoney));
    }

    [Fact]
    public void BankDepositOfAllStopsAtTheCap()
    {
        BankPrefab(Field());
        CUserData user = dq_main.SaveData.UserData;
        user.Money = 5000;
        user.BankMoney = 99999000;

        iBankColculatorWindow pad = BankPad(true, 0);
        pad.GetInvoke(12).PlayInvoke();
        Assert.Equal(999, pad.GetDispMoney());
        FixAndLeave(pad);
        Assert.Equal((4001, 99999999), (user.Money, user.BankMoney));
    }

    [Fact]
    public void CoinCounterSellsCoinsAtTheCoinPrice()
    {
        SubMenuPrefabs menus = Field();
        GameObject counter = Part("Coin", null, out menus.coinPrefabPath);
        iCoinUI ui = counter.AddComponent<iCoinUI>();
        ui.mMsgNoList = new System.Collections.Generic.List<int>();
        ui.moneyWindow = Window<iMoneyWindow>(counter, WindowPrefab("Money", 0));
        ui.closeBtn = Window<iCloseBtnWindow>(counter, WindowPrefab("Close", 1));
        ui.colculatorWindow = Window<iCoinColculatorWindow>(counter, WindowPrefab("CoinCalc", 14, 1, 1, 1));
        dq_main.SaveData.UserData.Money = 1000;
        dq_main.SaveData.CasinoData.Coin = 5;

        dq_shop.shop_menu_info.now_mode = 0;
        Assert.Equal(0, dq_shop.CasinoCoinSellKey(0, 0));
        iCoinUI coin = StateFlowBaseTemplate<iCoinUI, eCoinUIStatus>.Get();
        StepUntil(() => coin.colculatorWindow.IsOpen && !coin.colculatorWindow.IsMove);
        coin.colculatorWindow.GetInvoke(2 + 3).PlayInvoke();
        coin.colculatorWindow.GetInvoke(2 + 0).PlayInvoke();
        Assert.Equal(30 * iCoinUI.COIN_PRICE, coin.colculatorWindow.GetDispPayMoney());
        coin.colculatorWindow.GetInvoke(13).PlayInvoke();
        StepUntil(() => dq_shop.CasinoCoinSellKey(0, 0) == 1);
        Assert.Equal(35, dq_main.SaveData.CasinoData.Coin);
        Assert.Equal(1000 - 30 * iCoinUI.COIN_PRICE, dq_main.SaveData.UserData.Money);
    }

    // A game data file where the game reads it (Data/bin_ext in the streaming assets).
    private static void DataFile(string name, Action<BinaryWriter> write)
    {
        string dir = Path.Combine(Application.streamingAssetsPath, "Data", "bin_ext");
        Directory.CreateDirectory(dir);
        using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, name)))) write(w);
    }

    // The item list (itemdat2.bin) with ordinary items: number, price, number in the record of battle, place in reading order; loaded by the game.
    private static void ItemData(params (short no, int price, short record, short reading)[] items)
    {
        DataFile("itemdat2.bin", w =>
        {
            w.Write(items.Length);
            w.Write(new byte[60]);
            foreach (var item in items)
            {
                w.Write(item.no); w.Write((byte)ITEMTYPE.ITEMTYPE_ITEM); w.Write((byte)0); w.Write(item.price);
                w.Write(item.record); w.Write(new byte[2 + 4 + 6 + 6 + 6]);
                w.Write(item.reading); w.Write(new byte[2 + 2 + 2 + 2]); w.Write(item.price / 2);
            }
        });
        itemdata.LoadItemListFile(new FileBytePtr(new byte[1 << 16]));
    }

    [Fact]
    public void RecordOfBattleItemsSortByNumberOrReadingAndPageByTwelve()
    {
        // Items 1..14 are numbered in the record as they are, read in the reverse order; item 14 is not got.
        ItemData(Enumerable.Range(1, 14).Select(n => ((short)n, 10, (short)n, (short)(15 - n))).ToArray());
        CUserData user = dq_main.SaveData.UserData;
        for (int n = 1; n <= 14; n++) user.SetBitGotItem(n, n < 14 ? 1 : 0);

        int[] byNumber = new int[13], byReading = new int[13];
        int total = 0;
        Assert.Equal(13, item_collection.get_collectred_list(0, byNumber, ref total, C_LISTMENU.MSORT.ID));
        Assert.Equal(14, total);
        item_collection.get_collectred_list(0, byReading, ref total, C_LISTMENU.MSORT.READ);
        Assert.Equal(Enumerable.Range(1, 13), byNumber);
        Assert.Equal(Enumerable.Range(1, 13).Reverse(), byReading);

        // The item list window pages them by twelve: 13 items make a full page and one of one.
        ListPageData pages = ListPageData.Create(2, 12, RecordOfBattleItemListData.Create);
        new RecordOfBattleGetSetItemListPage().SetListPageData(pages, i => new RecordOfBattleItemListData { item_no = byReading[i] }, byReading.Length);
        Assert.Equal((12, 1), (pages.GetPage(0).totalDataNum, pages.GetPage(1).totalDataNum));
        Assert.Equal(1, ((RecordOfBattleItemListData)pages.GetPage(1).GetData(0)).item_no);
    }

    // Item 5, an ordinary item at 8 gold; shop 1 sells it at 75% (the game's data files, read by its loaders).
    private static void Shop()
    {
        ItemData((5, 8, 1, 1));
        DataFile("shoplist1.bin", w =>
        {
            w.Write(1); w.Write(new byte[12]); w.Write(new byte[32]);
            w.Write((short)1); w.Write((sbyte)0); w.Write((sbyte)0); w.Write((short)75); w.Write(new byte[6]);
            for (int i = 0; i < 10; i++) w.Write((short)(i == 0 ? 5 : 0));
        });
        dq_shop.LoadShopDataFile(new FileBytePtr(new byte[1 << 16]), null);
        dq_menu.menu_info.mode = DQ_CMD.DQ_CMD_SHOP;
        dq_shop.shop_menu_info.id = 1;
        shop_cmd_func.ShopSettingModeInit();
    }

    [Fact]
    public void ShopChargesTheBargainPriceTimesTheCountWithinThePurse()
    {
        Shop();
        dq_main.SaveData.UserData.Money = 20;

        // The count window asks CtrlBuy for the price and whether one more fits.
        CtrlBuy buy = new CtrlBuy(null, null, null, null, null, null, null, null);
        Assert.Equal(3 * 6, buy.GetItemMoney(5, 3));
        Assert.True(buy.CheckIncEnable(5, 2, 9));
        Assert.False(buy.CheckIncEnable(5, 3, 9));
        Assert.False(buy.CheckDecEnable(5, 1));
    }

    // CtrlBuy as iShopUI builds it, with the windows the hand-over step uses: the receiver picker
    // (its name/arrow/explanation/item-list parts), the purse and the back buttons. It stands where
    // the flow is once `count` of item `item` are chosen and confirmed and the picker is up (its
    // private state, set as the earlier steps leave it).
    private static (CtrlBuy buy, iCharaSelectWindow who) ShopAtTheReceiverPicker(int item, int count)
    {
        GameObject shop = Part("Shop", null);
        iCharaSelectWindow who = Window<iCharaSelectWindow>(shop, WindowPrefab("CharaSelect", 0, 1, 0, 0, 1, 13));
        iMoneyWindow purse = Window<iMoneyWindow>(shop, WindowPrefab("Money", 0));
        iBackBtnWindow back = Window<iBackBtnWindow>(shop, WindowPrefab("Back", 1));
        iBackCloseBtnWindow backClose = Window<iBackCloseBtnWindow>(shop, WindowPrefab("BackClose", 2));
        foreach (GUIDelayWindow w in new GUIDelayWindow[] { who, purse, back, backClose }) { w.Load(); w.CreateStart(); }
        PrefabChildTag arrow = who.GetPrefabChild(2), list = who.GetPrefabChild(4);
        arrow.positionList = Enumerable.Range(0, 5).Select(i => Part("At", arrow.gameObject).transform).ToArray();
        arrow.otherGameObjectList = new[] { Part("Arrow", arrow.gameObject) };
        list.spriteList = Enumerable.Range(0, 12).Select(i => Part("Icon", list.gameObject).AddComponent<UISprite>()).ToArray();

        TalkMsgManager.Init(TalkMsgManager.PlaceID.Shop);
        CtrlBuy buy = new CtrlBuy(null, null, purse, who, null, back, null, backClose);
        who.Init(null);
        purse.SetDispMoney();
        foreach (var (field, value) in new (string, object)[] { ("selectItem", item), ("selectNum", count), ("buyStatus", 12/*eBuyStatus_UpdateSelectWhom*/) })
        {
            System.Reflection.FieldInfo f = typeof(CtrlBuy).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            f.SetValue(buy, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
        }
        return (buy, who);
    }

    // Picks the receiver (party order 0..3, 4 the bag), presses hand-over and runs CtrlBuy's frames
    // (clicking through its messages) until it has taken the gold.
    private static void HandOver(int receiver, int item, int count)
    {
        var (buy, who) = ShopAtTheReceiverPicker(item, count);
        who.ResetCurCharIndex(receiver);
        who.PressHandBtn();
        int before = dq_main.SaveData.UserData.Money;
        StepUntil(() => { buy.Update(); return dq_main.SaveData.UserData.Money != before; });
    }

    // A live first party member with 100 gold and `free` empty slots (the rest hold item 7).
    private static int Buyer(int free)
    {
        Field();
        Shop();
        CUserData user = dq_main.SaveData.UserData;
        user.Initialize();
        user.Money = 100;
        int member = user.GetPartyOrder(0);
        user.GetUnitParamCharaID(member).SetHpMax(20);
        user.GetUnitParamCharaID(member).SetHp(20, 0);
        USER_PERSON_ITEM_DATA[] slots = user.PartyItemData.GetItemAdr(member);
        for (int i = 0; i < slots.Length; i++) slots[i].item_no = (short)(i < slots.Length - free ? 7 : 0);
        return member;
    }

    [Fact]
    public void ShopTakesThePriceTimesTheCountAndHandsTheItemsToTheChosenMember()
    {
        int member = Buyer(4);
        HandOver(0, 5, 3);
        Assert.Equal(100 - 3 * 6, dq_main.SaveData.UserData.Money);
        Assert.Equal(3, dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(member, 5));
        Assert.Equal(0, dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(4/*bag*/, 5));
    }

    [Fact]
    public void ShopPutsWhatTheMemberCannotHoldInTheBagAndStillChargesForAll()
    {
        int member = Buyer(1);
        HandOver(0, 5, 3);
        Assert.Equal(100 - 3 * 6, dq_main.SaveData.UserData.Money);
        Assert.Equal(1, dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(member, 5));
        Assert.Equal(2, dq_main.SaveData.UserData.PartyItemData.CountNumItemNo(4/*bag*/, 5));
    }

}
