using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests : IDisposable
{
    // The shipped data files a test wrote over, with their bytes, put back after it (the tests that drive the game read them).
    private readonly System.Collections.Generic.Dictionary<string, byte[]> m_Shipped = new System.Collections.Generic.Dictionary<string, byte[]>();

    public void Dispose()
    {
        foreach (var file in m_Shipped)
            if (file.Value != null) File.WriteAllBytes(file.Key, file.Value); else File.Delete(file.Key);
    }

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

    // A game data file where the game reads it (Data/bin_ext in the streaming assets).
    private void DataFile(string name, Action<BinaryWriter> write)
    {
        string dir = Path.Combine(Application.streamingAssetsPath, "Data", "bin_ext");
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, name);
        if (!m_Shipped.ContainsKey(path)) m_Shipped[path] = File.Exists(path) ? File.ReadAllBytes(path) : null;
        using (BinaryWriter w = new BinaryWriter(File.Create(path))) write(w);
    }

    // The item list (itemdat2.bin) with ordinary items: number, price, number in the record of battle, place in reading order; loaded by the game.
    private void ItemData(params (short no, int price, short record, short reading)[] items)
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

    // An item listed in itemstr1.lst with a NAME and no MES line: its description (as the shop's window asks it) is
    // empty, and asking it throws nothing.
    [Fact]
    public void ItemWithoutCommentHasAnEmptyDescription()
    {
        ItemData((7, 10, 7, 7));
        string lst = "itemstr1.lst";
        lang_func.ConvertLanguageFilePath(ref lst, lang_func.GetLanguageCode());
        DataFile(lst, w => w.Write(System.Text.Encoding.UTF8.GetBytes("MDL_NUM 0\nNAME 7, \"7\"\n")));
        itemdata.LoadAnalyzeItemString(new FileBytePtr(new byte[1 << 16]));
        Assert.Equal("7", MsgUtility.GetNameStringForItem(7));
        Assert.True(string.IsNullOrEmpty(MsgUtility.GetItemDescriptionLine(7)));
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
    private void Shop()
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

    // The circular list's panel counter (physical panels step one at a time): dropping pages under the current one
    // puts it on the new last page, as the logical counter does.
    [Fact]
    public void PhysicalPageCounterStaysOnAPageWhenPagesAreRemoved()
    {
        CircularPhysicalPageManager pages = new CircularPhysicalPageManager(5);
        pages.MoveBack();                       // page 4, the last
        pages.RemovePage(2);
        Assert.Equal(2, pages.currentPage);
        pages.RemovePage(2);
        Assert.Equal(0, pages.currentPage);
    }

    // The sound configuration's window: under its title a row each for the BGM, SE and voice volumes, its cursor glyph
    // at the value's step of the six.
    [Fact]
    public void SoundConfigWindowShowsEachVolumeRowWithItsValueMarked()
    {
        TempMessageControl shown = new TempMessageControl();
        dq_menu_sub.make_sound_config_mes(new CDQMes(shown), 2, 4, 5, 0, null, 0);
        string cursor = string.Empty;
        font.StrCatControlCode(ref cursor, font.CONTROL.GAIJI28);
        string[] rows = string.Join("\n", shown.Text).Split('\n');
        Assert.Equal(4, rows.Length);
        Assert.Equal(new[] { 2, 4, 5 }, rows.Skip(1).Select(row => row.IndexOf(cursor) - 2));
    }
}
