using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The item screen's discard (the bag's third button) and the field menu's messages in the field's message window
/// (README's start; the bag's items from the shop, the chest's herb, a battle on the encounter tile).
/// </summary>
[Collection(GameHostCollection.Name)]
public class MenuDiscardJobTests
{
    static readonly Vector2 Items = new Vector2(820, 560);
    static readonly Vector2 FirstRow = new Vector2(260, 460);
    static readonly Vector2 Discard = new Vector2(760, 220);
    static CUserData User { get { return dq_main.SaveData.UserData; } }
    static string Key { get { return dq_menu.GetMenuCtrlIF().GetDef().name; } }

    // The field's message window (under FieldNGUI's MessageWindowRoot) while it is up, with its text.
    static string Shown()
    {
        GameObject window = MessageWindowManager.Instance._window.windowInstance;
        Assert.Equal("FieldNGUI", window.transform.root.name);
        return GameHost.Shown(window.transform) != null ? window.transform.Find("Frame/Message").GetComponent<UILabel>().text : null;
    }

    // The menu, items, the bag's tab (the ordinary items' (80, 520), the important items' (440, 520)), its first row.
    private static void OpenBagOnFirstRow(Vector2 tab)
    {
        GameHost.OpenMenu();
        GameHost.Tap(Items);
        GameHost.Step(30);
        GameHost.Tap(tab);
        GameHost.Step(10);
        GameHost.Tap(FirstRow);
        GameHost.Step(10);
    }

    // The world map (343, an important item in the new game's bag) is refused: the window says so, a tap closes it
    // and the map stays.
    [Fact]
    public void TheMapIsRefused()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        OpenBagOnFirstRow(new Vector2(440, 520));
        GameHost.Tap(Discard);
        GameHost.Step(20);
        Assert.Equal("1205", Shown());
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        GameHost.Step(20);
        Assert.Null(Shown());
        Assert.Equal(1, User.CountNumItemNo(GameConst.HUKURO_ID, 343));
        Assert.Equal("k_fld_itemsel", Key);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Items 1 and 2 bought at the shop for the bag (README's taps): item 1, thrown away (yes to the question), leaves
    // the bag, the window saying so until a tap; item 2 stays.
    [Fact]
    public void AnItemThrownAwayLeavesTheBag()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        MenuMemberJobTests.Play("--drag 600:150,50-150,50:17 --drag 627:50,150-50,150:15 --touch 670:490,321 --touch 709:780,420 --touch 720:680,320"
            + " --touch 735:280,470 --touch 746:280,470 --touch 757:680,220 --touch 768:380,190 --touch 779:680,320 --touch 790:660,120"
            + " --touch 801:660,120 --touch 812:680,320 --touch 832:680,320 --touch 843:280,420 --touch 854:280,420 --touch 865:680,220"
            + " --touch 876:380,190 --touch 887:680,320 --touch 898:660,120 --touch 909:660,120 --touch 920:680,320 --touch 940:680,320"
            + " --touch 951:900,600 --touch 962:680,320");
        Assert.Equal(1, User.CountNumItemNo(GameConst.HUKURO_ID, 1));
        OpenBagOnFirstRow(new Vector2(80, 520));
        Assert.Equal(1, FieldTool.Get().panelTop.GetSelectedCarryItemID());
        GameHost.Tap(Discard);
        GameHost.Step(20);
        Assert.Equal("1203", Shown());
        GameHost.Tap(GameHost.MessageButton("Buttons2/Left"));     // yes
        GameHost.Step(20);
        Assert.Equal("1204", Shown());
        Assert.Equal(0, User.CountNumItemNo(GameConst.HUKURO_ID, 1));
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        GameHost.Step(20);
        Assert.Null(Shown());
        Assert.Equal(1, User.CountNumItemNo(GameConst.HUKURO_ID, 2));
        Assert.Equal("k_fld_itemsel", Key);
        Assert.Equal(Screen.height / 2f, GameHost.ScreenPoint(FieldTool.Get().panelTop.windowPrefabTag.gameObject).y);   // the list is back
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The message window's text as each of its lines is paged at the pad's centre, until it has closed.
    private static List<string> PageAtThePad()
    {
        var lines = new List<string>();
        for (int i = 0; i < 10 && Shown() != null; i++)
        {
            lines.Add(Shown());
            Assert.False(string.IsNullOrWhiteSpace(lines[i]));     // its text: the message's number
            GameHost.Tap(GameHost.Pad);
            GameHost.Step(30);
        }
        Assert.Null(Shown());
        return lines;
    }

    private static void TapTwice(Vector2 at)
    {
        GameHost.Tap(at);
        GameHost.Step(5);
        GameHost.Tap(at);
        GameHost.Step(30);
    }

    // The chest's herb, then in the menu: the map's discard refused, the map passed to the hero, the herb used from his
    // tab on him, HOIMI on member 1, HP full: each shows its text in the field's message window.
    private static void TheMenusMessagesShow()
    {
        GameHost.Walk(1f, 0f, () => dq_main.GetActiveScene().GetControlChara().GetPosition().x < 98f);
        GameHost.Walk(0f, -1f, () => dq_main.GetActiveScene().GetControlChara().GetPosition().z < 56f);
        Vector3 balloon = FieldGUIManager.GUIBalloon.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + balloon.x, Screen.height / 2f + balloon.y));
        GameHost.Step(10);
        GameHost.PlayEvent();
        Assert.Equal(1, User.CountNumItemNo(User.GetPartyOrder(0), 1));
        OpenBagOnFirstRow(new Vector2(440, 520));
        GameHost.Tap(Discard);                   // the map thrown away: refused
        GameHost.Step(20);
        Assert.Equal("1205", Shown());
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        GameHost.Step(30);
        GameHost.Tap(FirstRow);                  // the map passed to the hero
        GameHost.Step(10);
        GameHost.Tap(new Vector2(680, 220));
        GameHost.Step(10);
        TapTwice(new Vector2(560, 70));
        Assert.Equal("1201", Shown());
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        GameHost.Step(30);
        Assert.Equal(1, User.CountNumItemNo(User.GetPartyOrder(0), 343));
        GameHost.Tap(new Vector2(150, 50));      // the hero's tab, his herb, use, his face
        GameHost.Step(10);
        GameHost.Tap(new Vector2(80, 520));
        GameHost.Step(10);
        GameHost.Tap(FirstRow);
        GameHost.Step(10);
        GameHost.Tap(new Vector2(600, 300));
        GameHost.Step(10);
        TapTwice(new Vector2(560, 70));
        Assert.NotEmpty(PageAtThePad());
        Assert.Equal(0, User.CountNumItemNo(User.GetPartyOrder(0), 1));
        GameHost.Tap(new Vector2(900, 600));     // back; spells, HOIMI, member 1's face
        GameHost.Step(30);
        GameHost.Tap(new Vector2(820, 500));
        GameHost.Step(30);
        TapTwice(FirstRow);
        TapTwice(new Vector2(220, 590));
        Assert.NotEmpty(PageAtThePad());
        Assert.Equal("k_fld_spell_sel", Key);
        GameHost.Tap(new Vector2(900, 600));     // back, the tactics window, HP full
        GameHost.Step(30);
        GameHost.Tap(new Vector2(820, 380));
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 395));
        GameHost.Step(30);
        Assert.NotEmpty(PageAtThePad());
        Assert.Equal("k_fld_main", Key);
    }

    [Fact]
    public void TheMenusMessagesShowInTheFieldsWindowBeforeABattle()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        TheMenusMessagesShow();
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // After a battle on the encounter tile (the game's -x of the start), fought and paged to its end.
    [Fact]
    public void TheMenusMessagesShowInTheFieldsWindowAfterABattle()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Walk(-1f, 0f, () => dq_main.MainLoopMode == LM.LM_WALK);
        Assert.False(dq_main.IsWalkLoop());
        // Fought and paged to its end; off the tile (x -80 .. -160), each encounter on the way fought too.
        for (int walks = 0; walks < 5 && !(dq_main.IsWalkLoop() && dq_main.GetActiveScene().GetControlChara().GetPosition().x > -75f); walks++)
        {
            for (int i = 0; i < 1000 && !dq_main.IsWalkLoop(); i++) GameHost.FightOrPage();
            GameHost.Step(10);
            GameHost.Walk(1f, 0f, () => dq_main.MainLoopMode == LM.LM_WALK && dq_main.GetActiveScene().GetControlChara().GetPosition().x < -75f);
        }
        Assert.True(dq_main.IsWalkLoop());
        TheMenusMessagesShow();
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
