using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The field menu on a member: the item screen's faces and a member's own tab, spells and HP full after a battle
/// (README's start; the items from the shop or the chest, the hurt members from the encounter tile's battles).
/// </summary>
[Collection(GameHostCollection.Name)]
public class MenuMemberJobTests
{
    static readonly Vector2 BackOrClose = new Vector2(900, 600);
    static CUserData User { get { return dq_main.SaveData.UserData; } }
    static string Key { get { return dq_menu.GetMenuCtrlIF().GetDef().name; } }

    // README's host inputs (--touch F:x,y, --drag F:x,y-x2,y2:n) from their first frame on, a frame at least a thirtieth
    // of a second as --realtime gives it (the shop counts its gold on the real clock), until the walk is back.
    internal static void Play(string inputs)
    {
        var touches = new Dictionary<int, Vector2>();
        string[] args = inputs.Split(' ');
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string[] at = args[i + 1].Split(':');
            float[] xy = Array.ConvertAll(at[1].Split(',', '-'), float.Parse);
            int from = int.Parse(at[0]), count = args[i] == "--drag" ? int.Parse(at[2]) : 1;
            for (int k = 0; k < count; k++) touches[from + k] = new Vector2(xy[0], xy[1]);
        }
        int first = int.MaxValue, last = 0;
        foreach (int f in touches.Keys) { first = Math.Min(first, f); last = Math.Max(last, f); }
        Vector2 pointer = Vector2.zero;
        for (int f = first; f <= last + 1 || (f < last + 300 && !dq_main.IsWalkLoop()); f++)
        {
            bool touched = touches.TryGetValue(f, out Vector2 at);
            if (touched) pointer = at;
            Input.FeedMouse(pointer, 0, touched);
            EngineLoop.Step();
            System.Threading.Thread.Sleep(33);
        }
    }

    // Battles on the encounter tile (the game's -x of the start; back and on again for the next), fight and the
    // message window tapped to each one's end, until hurt holds (the rolls come from the clock).
    private static void FightUntil(Func<bool> hurt)
    {
        for (int battle = 0; battle < 5 && !hurt(); battle++)
        {
            GameHost.Walk(1f, 0f, () => dq_main.GetActiveScene().GetControlChara().GetPosition().x < -60f);
            GameHost.Walk(-1f, 0f, () => dq_main.MainLoopMode == LM.LM_WALK);
            for (int i = 0; i < 1000 && !dq_main.IsWalkLoop(); i++) GameHost.FightOrPage();
            GameHost.Step(10);
        }
        Assert.True(hurt());
    }

    static bool Hurt(int order) { int unit = User.GetPartyOrder(order); return User.GetHp(unit) < User.GetHpMax(unit); }

    private static void TapTwice(Vector2 at)
    {
        GameHost.Tap(at);
        GameHost.Step(5);
        GameHost.Tap(at);
    }

    // A message paged at the pad's centre each 40 frames.
    private static void Page(int pages)
    {
        for (int i = 0; i < pages; i++)
        {
            GameHost.Step(40);
            GameHost.Tap(GameHost.Pad);
        }
        GameHost.Step(30);
    }

    // Items 1 and 2 bought at the shop for the bag (README's taps): the herb used on the second member's face (640, 70)
    // is spent, item 2 passed to him lands in his places.
    [Fact]
    public void TheSecondMembersFaceTakesTheUseAndThePass()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        Play("--drag 600:150,50-150,50:17 --drag 627:50,150-50,150:15 --touch 670:490,321 --touch 709:780,420 --touch 720:680,320"
            + " --touch 735:280,470 --touch 746:280,470 --touch 757:680,220 --touch 768:380,190 --touch 779:680,320 --touch 790:660,120"
            + " --touch 801:660,120 --touch 812:680,320 --touch 832:680,320 --touch 843:280,420 --touch 854:280,420 --touch 865:680,220"
            + " --touch 876:380,190 --touch 887:680,320 --touch 898:660,120 --touch 909:660,120 --touch 920:680,320 --touch 940:680,320"
            + " --touch 951:900,600 --touch 962:680,320");
        Assert.Equal(1, User.CountNumItemNo(GameConst.HUKURO_ID, 1));
        Assert.Equal(1, User.CountNumItemNo(GameConst.HUKURO_ID, 2));
        int second = User.GetPartyOrder(1);
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 560));     // items: the bag
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 460));     // the herb, use, his face
        GameHost.Step(10);
        GameHost.Tap(new Vector2(600, 220));
        GameHost.Step(10);
        TapTwice(new Vector2(640, 70));
        Page(2);
        Assert.Equal(0, User.CountNumItemNo(GameConst.HUKURO_ID, 1));
        GameHost.Tap(new Vector2(260, 460));     // item 2, pass, his face
        GameHost.Step(10);
        GameHost.Tap(new Vector2(680, 220));
        GameHost.Step(10);
        TapTwice(new Vector2(640, 70));
        GameHost.Step(30);
        GameHost.Tap(GameHost.MessageWindowTapPoint());     // the hand-over's message
        GameHost.Step(30);
        Assert.Equal(1, User.CountNumItemNo(second, 2));
        Assert.Equal(0, User.CountNumItemNo(GameConst.HUKURO_ID, 2));
        Assert.Equal("k_fld_itemsel", Key);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The chest's herb (the hero's), used from his own tab on him: its message is paged at the pad's centre (the
    // list leaves while it plays) and the item screen comes back on its board.
    [Fact]
    public void AHerbUsedFromTheHerosTabPagesItsMessageAndTheScreenComesBack()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Walk(1f, 0f, () => dq_main.GetActiveScene().GetControlChara().GetPosition().x < 98f);
        GameHost.Walk(0f, -1f, () => dq_main.GetActiveScene().GetControlChara().GetPosition().z < 56f);
        Vector3 balloon = FieldGUIManager.GUIBalloon.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + balloon.x, Screen.height / 2f + balloon.y));
        GameHost.Step(10);
        GameHost.PlayEvent();
        Assert.Equal(1, User.CountNumItemNo(User.GetPartyOrder(0), 1));
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 560));     // items, the hero's tab, his herb, use, his face
        GameHost.Step(30);
        GameHost.Tap(new Vector2(150, 50));
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460));
        GameHost.Step(10);
        GameHost.Tap(new Vector2(600, 300));
        GameHost.Step(10);
        TapTwice(new Vector2(560, 70));
        Page(2);
        Assert.Equal(0, User.CountNumItemNo(User.GetPartyOrder(0), 1));
        Assert.Equal("k_fld_itemsel", Key);
        Assert.Equal(typeof(FieldTool).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.Equal(Screen.height / 2f, GameHost.ScreenPoint(FieldTool.Get().panelTop.windowPrefabTag.gameObject).y);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // After a battle that hurt member 1: HOIMI from the spell screen on his face (220, 590) heals him, not the hero,
    // its message is paged and the spell list's key comes back.
    [Fact]
    public void HoimiOnMemberOneAfterABattleHealsHimAndTheListComesBack()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        FightUntil(() => Hurt(1));
        int hero = User.GetPartyOrder(0), second = User.GetPartyOrder(1), heroHp = User.GetHp(hero), hp = User.GetHp(second);
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 500));     // spells, HOIMI twice, his face
        GameHost.Step(30);
        TapTwice(new Vector2(260, 460));
        GameHost.Step(30);
        TapTwice(new Vector2(220, 590));
        Page(3);
        Assert.True(User.GetHp(second) > hp);
        Assert.Equal(heroHp, User.GetHp(hero));
        Assert.Equal("k_fld_spell_sel", Key);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // After a battle that hurt both: HP full heals them, its messages are paged and the menu goes on (the main keys;
    // back and close walk again).
    [Fact]
    public void HpFullAfterABattleHealsBothAndTheMenuGoesOn()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        FightUntil(() => Hurt(0) && Hurt(1));
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));     // tactics, HP full
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 395));
        Page(4);
        Assert.False(Hurt(0) || Hurt(1));
        Assert.Equal("k_fld_main", Key);
        GameHost.Tap(BackOrClose);
        GameHost.Step(30);
        GameHost.Tap(BackOrClose);
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
