using UnityEngine;
using Xunit;

/// <summary>
/// The field menu through the host's scenes: the command button's handler opens the field command
/// menu with the touch menu on its top screen; the top screen's buttons, the back and the close
/// buttons are tapped where the layouts under data/Resources/UI/Field place them.
/// </summary>
[Collection(GameHostCollection.Name)]
public class MenuJobTests
{
    // Screen positions (pixels, origin bottom left).
    static readonly Vector2 TopItems = new Vector2(820, 560);
    static readonly Vector2 TopSpells = new Vector2(820, 500);
    static readonly Vector2 TopStatus = new Vector2(820, 440);
    static readonly Vector2 TopTactics = new Vector2(820, 380);
    static readonly Vector2 ItemSort = new Vector2(260, 70);
    static readonly Vector2 OrdinaryItemsTab = new Vector2(80, 520);   // the tab is kept from an earlier opening
    static readonly Vector2 ItemPass = new Vector2(680, 220);      // the bag's use, pass, throw away: (600, 220), (680, 220), (760, 220)
    static readonly Vector2 HeroFace = new Vector2(560, 70);
    static readonly Vector2 TacticsChange = new Vector2(580, 560);
    static readonly Vector2 TacticsOrder = new Vector2(580, 505);
    static readonly Vector2 BackOrClose = new Vector2(900, 600);

    [Fact]
    public void TopMenuOpensTheTacticsWindowBackReturnsAndCloseWalks()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();   // the command button
        Assert.True(dq_main.IsMenuMode(0));
        Assert.Equal(DQ_CMD.DQ_CMD_FIELD, dq_menu.menu_info.mode);
        Assert.True(dq_menu.GetMenuDriver().IsCheckDriveEvent(menu_drive_id.eMENU_EV_ID.MENUEVID_NMLCMD_MAIN));   // loaded: the command keys
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());

        GameHost.Tap(TopTactics);
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        ReturnToTitleAnsweredNo(new Vector2(580, 120), typeof(StrategyTopMenuWindow));     // the tactics window's
        GameHost.Tap(BackOrClose);           // back to the top
        GameHost.Step(30);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        ReturnToTitleAnsweredNo(new Vector2(820, 200), typeof(FieldTopMenu));              // the top window's
        Assert.True(dq_main.IsMenuMode(0));

        GameHost.Tap(BackOrClose);           // close: the command keys cancel, the menu ends
        Assert.False(TouchGameUtility.fieldMenuOpened);
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // A return to title button, its question answered no: the screen it was pressed on is back.
    private static void ReturnToTitleAnsweredNo(Vector2 button, System.Type back)
    {
        GameHost.Tap(button);
        for (int i = 0; i < 60 && !MessageWindowManager.IsOpened(); i++) GameHost.Step();
        GameHost.Step(10);
        Assert.Equal("FieldReturnTitle", FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[2].gameObject);
        GameHost.Step(30);
        Assert.Equal(back.FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
    }

    // The items button opens the bag's list on the legacy item board; the sort button sorts the bag
    // through the board's sort keys (item 3 then 1: sorted, 1 comes first), the pass button hands
    // the selected item to the member whose face is tapped; back returns to the top menu and its
    // keys, close to the walk.
    [Fact]
    public void ItemsButtonOpensTheBagWhoseSortAndPassWorkAndBackReturns()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CPartyItemData items = dq_main.SaveData.UserData.PartyItemData;
        items.GetItem(GameConst.HUKURO_ID, 3, 1);
        items.GetItem(GameConst.HUKURO_ID, 1, 1);
        GameHost.OpenMenu();
        GameHost.Tap(TopItems);
        GameHost.Step(30);
        Assert.Equal(typeof(FieldTool).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal("k_fld_itemsel", dq_menu.GetMenuCtrlIF().GetDef().name);
        GameHost.Tap(OrdinaryItemsTab);
        GameHost.Step(10);

        GameHost.Tap(ItemSort);
        GameHost.Step(30);
        Assert.Equal(1, items.CountNumItemNo(GameConst.HUKURO_ID, 1));
        Assert.Equal(3, items.GetItemAdrHukuro()[1].item_no);

        GameHost.Tap(new Vector2(260, 460));     // item 1, pass, to the hero's face (tapped twice)
        GameHost.Step(10);
        GameHost.Tap(ItemPass);
        GameHost.Step(10);
        GameHost.Tap(HeroFace);
        GameHost.Step(5);
        GameHost.Tap(HeroFace);
        GameHost.Step(30);
        GameHost.Tap(GameHost.MessageWindowTapPoint());     // the hand-over's message
        GameHost.Step(30);
        Assert.Equal(3, items.GetItemAdrHukuro()[0].item_no);
        Assert.Equal(1, items.GetItemCount(0));

        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetDef().name);
        GameHost.Tap(BackOrClose);
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The field's controls are locked under the open menu: the bag's ordinary items tab, over the button panel's eye,
    // leaves the field as it was (no first-person view once back and close return to the walk).
    [Fact]
    public void TheBagsTabOverTheEyeLeavesTheWalkInTheThirdPerson()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Tap(TopItems);
        GameHost.Step(30);
        GameHost.Tap(OrdinaryItemsTab);
        GameHost.Step(30);
        BackAndCloseToTheThirdPersonWalk(exceptions);
    }

    // Back and close: the walk comes back in the third person, the pad shown, with no exception.
    private static void BackAndCloseToTheThirdPersonWalk(int exceptions)
    {
        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        GameHost.Tap(BackOrClose);
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(MAINVIEW.MAINVIEW_WALK, dq_ctrl.DqGetViewMode());
        Assert.True(FieldGUIManager.GUIVPad.gameObject.activeSelf);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // A finger held still on the open menu's middle, where the button panel's one-person view point reads touches
    // without its collider, leaves the field as it was once back and close return to the walk.
    [Fact]
    public void AHoldOnTheOpenMenuLeavesTheWalkInTheThirdPerson()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Hold(new Vector2(480, 320), 60);
        BackAndCloseToTheThirdPersonWalk(exceptions);
    }

    // The spells button opens the spell screen on the legacy spell keys, the status button the
    // status screen on the legacy status keys; back from each returns to the top menu and its keys.
    [Fact]
    public void SpellsAndStatusOpenAndBackReturns()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Tap(TopSpells);
        GameHost.Step(30);
        Assert.Equal(typeof(FieldMagic).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal("k_fld_spell_sel", dq_menu.GetMenuCtrlIF().GetDef().name);
        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetDef().name);

        GameHost.Tap(TopStatus);
        GameHost.Step(30);
        Assert.Equal(typeof(FieldStrength).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal("k_fld_sts_main", dq_menu.GetMenuCtrlIF().GetDef().name);
        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Tactics: the hero's row, then a second tap on the list's second tactics (61602) writes it to
    // the save's tactics; back returns to the tactics window. The marching order's back returns
    // there too, and back again to the top menu.
    [Fact]
    public void TacticsChangeReachesTheSaveAndMarchingOrderBackReturns()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        int before = user.GetTactics(0);
        GameHost.OpenMenu();
        GameHost.Tap(TopTactics);
        GameHost.Step(30);
        GameHost.Tap(TacticsChange);
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyChange).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(new Vector2(380, 500));    // the hero's row
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 400));    // the second tactics, tapped twice
        GameHost.Step(5);
        GameHost.Tap(new Vector2(260, 400));
        GameHost.Step(30);
        Assert.NotEqual(before, user.GetTactics(0));
        Assert.Equal((int)GUIUtility.GetTacticsByOrder(0), user.GetTactics(0));
        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());

        GameHost.Tap(TacticsOrder);
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyRearrangement).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Talk (the top window's fifth row): the party chat starts under the menu (the main loop's party talk, the member
    // touch flow waiting for a member's tap); its close ends it and the top menu and its keys are back.
    [Fact]
    public void TalkStartsThePartyChatAndCloseReturnsToTheTopMenu()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 320));
        GameHost.Step(60);
        Assert.Equal(typeof(TalkPartyMember).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(LM.LM_PARTYTALK, dq_main.MainLoopMode);
        Assert.NotNull(TalkPartyMember.talkPMGameObject);     // the members' touch areas wait
        GameHost.Tap(BackOrClose);
        GameHost.Step(60);
        Assert.False(partytalk.IsPartyTalkMode());
        Assert.Null(TalkPartyMember.talkPMGameObject);
        Assert.Equal(typeof(FieldTopMenu).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.True(dq_main.IsMenuMode(0));
        Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Pad size: the tactics window's settings button opens the pad size screen, whose back returns to the
    // tactics window; small, then decide, keeps the size in the save's UI options and gives it to the pad; the menu ends.
    [Fact]
    public void SettingsSetsThePadSizeAndKeepsIt()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.OpenMenu();
        GameHost.Tap(TopTactics);
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 65));     // settings
        GameHost.Step(30);
        Assert.Equal(typeof(SettingVirtualPad).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(BackOrClose);              // back to the tactics window, and settings again
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(new Vector2(580, 65));
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 400));    // small
        GameHost.Step(5);
        GameHost.Tap(new Vector2(680, 220));    // decide
        GameHost.Step(60);
        Assert.Equal((int)VirtualPadWindow.VirtualPadSize.Small, dq_main.SaveData.UiOption.PadSize);
        Assert.Equal(VirtualPadWindow.VirtualPadSize.Small, FieldGUIManager.GUIVPad.PadSize);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // A pass to a member whose twelve slots are full goes to the exchange step (the slot to swap).
    [Fact]
    public void PassToAFullMemberGoesToTheExchangeStep()
    {
        GameHost.Field();
        CPartyItemData items = dq_main.SaveData.UserData.PartyItemData;
        for (int i = 0; items.CheckItemSpace(0) >= 0 && i < 12; i++)
        {
            items.GetItem(0, 3, 1);
        }
        items.GetItem(GameConst.HUKURO_ID, 1, 1);
        GameHost.OpenMenu();
        GameHost.Tap(TopItems);
        GameHost.Step(30);
        GameHost.Tap(OrdinaryItemsTab);
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460));     // item 1, pass, to the hero's face (tapped twice)
        GameHost.Step(10);
        GameHost.Tap(ItemPass);
        GameHost.Step(10);
        GameHost.Tap(HeroFace);
        GameHost.Step(5);
        GameHost.Tap(HeroFace);
        GameHost.Step(30);
        Assert.Equal("k_field_itemcmd_transfer_possel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(1, items.CountNumItemNo(GameConst.HUKURO_ID, 1));
    }

    // The memo (item 369) put in the bag, the menu's items, the important items' tab, the memo used on the hero.
    private static void UseTheMemoOnTheHero()
    {
        dq_main.SaveData.UserData.PartyItemData.GetItem(GameConst.HUKURO_ID, 369, 1);
        UseAnImportantItemOnTheHero(400);
    }

    // The menu's items, the important items' tab, the item of the row at y used on the hero.
    private static void UseAnImportantItemOnTheHero(float y)
    {
        GameHost.OpenMenu();
        GameHost.Tap(TopItems);
        GameHost.Step(30);
        GameHost.Tap(new Vector2(440, 520));     // the important items' tab: the new game's world map (343), the memo
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, y));
        GameHost.Step(10);
        GameHost.Tap(new Vector2(600, 220));     // use, on the hero (his face tapped twice)
        GameHost.Step(10);
        GameHost.Tap(HeroFace);
        GameHost.Step(5);
        GameHost.Tap(HeroFace);
        GameHost.Step(60);
    }

    // The memo: item 369 (the important items' tab), used on the hero, shows the memo's page; a tap
    // on it closes it and the item screen comes back.
    [Fact]
    public void UsingTheMemoShowsItsPage()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        UseTheMemoOnTheHero();
        Assert.Equal("MorryMemo", FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(new Vector2(480, 320));     // the page closes
        GameHost.Step(60);
        Assert.Equal(typeof(FieldTool).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal("k_fld_itemsel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The memo's page closed by its close button: the menu goes on with the item list (the memo's event hands back to
    // the board's key); back and close return to the walk.
    [Fact]
    public void ClosingTheMemoReturnsToTheItemListThenToTheWalk()
    {
        GameHost.Field();
        UseTheMemoOnTheHero();
        GameHost.Tap(BackOrClose);               // the page's close
        GameHost.Step(60);
        Assert.Equal("MAIN (LM_MENU, CM_PAD)", Program.LoopMode());
        Assert.Equal(typeof(FieldTool).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(BackOrClose);
        GameHost.Step(40);
        GameHost.Tap(BackOrClose);
        GameHost.Step(40);
        Assert.Equal(TitleJobTests.Walking, Program.LoopMode());
    }

    // The world map (item 343, the first row) used on the hero opens the world map screen, the menu out of the way; its
    // close (880,580) brings back the item list, the menu going on (the map's event hands back to the board's key).
    [Fact]
    public void UsingTheWorldMapOpensItAndItsCloseReturnsToTheItemList()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        UseAnImportantItemOnTheHero(460);
        Assert.NotNull(Object.FindObjectOfType<GUIMap>());
        GameHost.Tap(new Vector2(880, 580));     // the map's close
        GameHost.Step(120);
        Assert.Null(Object.FindObjectOfType<GUIMap>());
        Assert.Equal("MAIN (LM_MENU, CM_PAD)", Program.LoopMode());
        Assert.Equal("k_fld_itemsel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(typeof(FieldTool).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
    // HP full: after the opening event (the new game's preset and heal) the level-1 hero knows
    // his field heal spell (HOIMI, learned at level 1 from the tables) at full MP; hurt, the
    // tactics window's HP full heals him with it and pays its MP (3). Its messages are paged by
    // taps on the pad's centre.
    [Fact]
    public void HpFullHealsAHurtMemberWithASpell()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        Assert.Equal(user.GetMpMax(0), user.GetMp(0));
        user.AddHp(0, -10);
        GameHost.OpenMenu();
        GameHost.Tap(TopTactics);
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 395));    // HP full
        for (int i = 0; i < 3; i++)
        {
            GameHost.Step(40);
            GameHost.Tap(new Vector2(150, 150));
        }
        GameHost.Step(30);
        Assert.Equal(user.GetHpMax(0), user.GetHp(0));
        Assert.Equal(user.GetMpMax(0) - 3, user.GetMp(0));
        Assert.Equal("k_fld_main", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
    // Using an ordinary item: a herb (item 1, its field action YAKUSOU) from the bag, used on the
    // hurt hero (his face tapped twice): he is healed and the herb is spent; its messages are
    // paged by taps on the pad's centre and the item screen's board comes back.
    [Fact]
    public void UsingAHerbHealsTheHeroAndSpendsIt()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.PartyItemData.GetItem(GameConst.HUKURO_ID, 1, 1);
        user.AddHp(0, -10);
        GameHost.OpenMenu();
        GameHost.Tap(TopItems);
        GameHost.Step(30);
        GameHost.Tap(OrdinaryItemsTab);
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460));
        GameHost.Step(10);
        GameHost.Tap(new Vector2(600, 220));     // use
        GameHost.Step(10);
        GameHost.Tap(HeroFace);
        GameHost.Step(5);
        GameHost.Tap(HeroFace);
        GameHost.Step(40);
        GameHost.Tap(new Vector2(150, 150));
        GameHost.Step(40);
        GameHost.Tap(new Vector2(150, 150));
        GameHost.Step(30);
        Assert.Equal(user.GetHpMax(0), user.GetHp(0));
        Assert.Equal(0, user.CountNumItemNo(GameConst.HUKURO_ID, 1));
        Assert.Equal("k_fld_itemsel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
    // Equip: the hero's tab shows his own items; his weapon (item 10), then equip (his item's
    // buttons: use, equip, pass): it is equipped in the save and its row shows the equip icon.
    [Fact]
    public void TheHerosTabListsHisItemsAndEquipEquipsAWeapon()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.GetItem(0, 10, 1);
        GameHost.OpenMenu();
        GameHost.Tap(TopItems);
        GameHost.Step(30);
        GameHost.Tap(new Vector2(150, 50));      // the hero's tab
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460));     // his weapon
        GameHost.Step(10);
        GameHost.Tap(new Vector2(680, 220));     // equip
        GameHost.Step(30);
        Assert.Equal(user_param.EquipStatus.EQUIP, user.CheckEquipListNo(0, 0));
        UIAreaItemPanelRadioButton rows = FieldTool.Get().panelTop.windowPrefabTag.areaItemPanelList[0];
        Assert.Equal(ItemUtility.GetEquipIconName(), rows.listItems[0].GetComponent<ListItemTag>().spriteList[0].spriteName);
        Assert.Equal("k_fld_itemsel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
