using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The alchemy pot, both ways in: a town's pot (_GOTO_MENU(8): the legacy pot screen, CRENKIN) and the tactics
/// window's pot button (the touch pot: FieldAlchemyPot's AlchemyPotUI).
/// </summary>
[Collection(GameHostCollection.Name)]
public class PotJobTests
{
    // A town's pot (e01's program 1310, booted as its balloon's tap boots it: _SET_CNT(7, 3) raises the pot to level 3, so the
    // brew is made at once, then _GOTO_MENU(8, 0)) by the player's keys and the pad's centre (the pad's A, which pages its messages): Space pages
    // its first message; the bag (up from the hero), items 1 and 2 (right, past the new game's world map, decide, then
    // right, decide), mix (Space), yes (Return): item
    // 5 (renkin_recipe5_touch.bin) comes to the hero, and the pad's A leaves the pot for the walk.
    [Fact]
    public void TownPotMakesARecipeFromTheBagByItsKeys()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.PartyItemData.GetItemHukuro(1, 1);
        user.PartyItemData.GetItemHukuro(2, 1);
        dq_main.EvBoot.SetBootTask(1, 1310);
        Wait(80);
        foreach (KeyCode key in new[] { KeyCode.Space, KeyCode.UpArrow, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return, KeyCode.Space, KeyCode.Return })
        {
            GameHost.Key(key);
            Wait(80);
        }
        for (int i = 0; i < 30 && dq_renkin.gp_DQ_Renkin != null; i++)
        {
            GameHost.Tap(new Vector2(150f, 150f));
            Wait(60);
        }
        Assert.True(user.IsHaveItem(5) > 0 && user.IsHaveItem(1) == 0 && user.IsHaveItem(2) == 0);
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    private static void Wait(int frames)
    {
        for (int i = 0; i < frames; i++) { GameHost.Step(); System.Threading.Thread.Sleep(2); }
    }

    private static bool Walking()
    {
        return dq_main.IsWalkLoop() && dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_OFF;
    }

    private static bool InBag(int item)
    {
        return Array.Exists(dq_main.SaveData.UserData.PartyItemData.GetItemAdrHukuro(), held => held.item_no == item && held.num > 0);
    }

    // The message window's two-choice button (Buttons2/Left yes, Buttons2/Right no) when it is up.
    private static GameObject Choice(string button)
    {
        Transform found = MessageWindowManager.Instance._window.windowInstance.transform.Find("Buttons2/" + button);
        return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
    }

    // Taps the message window on (its choices: yes while until does not hold, then no) until done; the pot's
    // brewing waits in real time.
    private static void Play(Func<bool> done, Func<bool> until = null)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            if (i % 10 == 9 && MessageWindowManager.IsOpened())
            {
                GameObject choice = Choice(until != null && until() ? "Right" : "Left");
                GameHost.Tap(choice != null ? GameHost.ScreenPoint(choice) : GameHost.MessageWindowTapPoint());
            }
            else { GameHost.Step(); System.Threading.Thread.Sleep(5); }
        }
        Assert.True(done());
    }

    // The command button, tactics, the pot's button: the touch pot's top menu (recipe or free alchemy) is up.
    private static void OpenThePot()
    {
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));    // tactics
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 230));    // the alchemy pot
        Play(() => AlchemyPotUI.Get() != null && AlchemyPotUI.Get().topWindow.IsOpen && !MessageWindowManager.IsOpened());
        GameHost.Step(10);
    }

    // The tactics window's pot button opens the touch pot; free alchemy: items 1 and 2 from the bag (each tapped twice)
    // into the pot, the alchemy button, yes: item 5 (renkin_recipe5_touch.bin) comes into the bag for them; no more
    // alchemy: the pot closes to the walk, which takes taps again.
    [Fact]
    public void TouchPotMakesARecipeFromTheBag()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CPartyItemData items = dq_main.SaveData.UserData.PartyItemData;
        items.GetItemHukuro(1, 1);
        items.GetItemHukuro(2, 1);
        OpenThePot();
        GameHost.Tap(new Vector2(780, 360));    // free alchemy
        Play(() => AlchemyPotUI.Get().freeWindow.IsOpen && !MessageWindowManager.IsOpened());
        GameHost.Step(10);
        foreach (int row in new[] { 0, 1 })
        {
            GameHost.Tap(new Vector2(260, 460 - 60 * row));
            GameHost.Step(3);
            GameHost.Tap(new Vector2(260, 460 - 60 * row));
            GameHost.Step(10);
        }
        Assert.Equal(2, CtrlAlchemyPotFree.materialNum);
        GameHost.Tap(new Vector2(740, 240));    // alchemy
        Play(Walking, () => InBag(5));
        Assert.True(InBag(5) && !InBag(1) && !InBag(2));
        Assert.False(UICamera.IsBlockInput());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The pot's back button on its top menu closes the pot: the tactics window is back and takes taps (the press's lock
    // is freed under the flow's name).
    [Fact]
    public void TouchPotBackReturnsToTheTacticsWindow()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        OpenThePot();
        GameHost.Tap(new Vector2(900, 600));    // back
        Play(() => AlchemyPotUI.Get() == null);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        Assert.False(UICamera.IsBlockInput());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
