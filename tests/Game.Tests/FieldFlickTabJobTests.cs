using UnityEngine;
using Xunit;

/// <summary>
/// The field's minimap panel (ButtonPanel's DirectMap) opens the map screen, and the flick tab (FlickTab on the
/// button panel's tab) opens and closes by its tab button; with RULA learnt and a destination open its Loula icon
/// opens the spell screen on the caster with RULA chosen.
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldFlickTabJobTests
{
    // The minimap's panel (screen (850,570), off its centre's map-all button) opens the map screen as the map command
    // does; its close (880,580) ends the command and the walk is back, its input free.
    [Fact]
    public void MiniMapPanelOpensTheMapScreenAndItsCloseReturns()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Tap(new Vector2(850f, 570f));
        GUIMap map = null;
        for (int i = 0; i < 200 && (map == null || !map.mapCommon.IsThereCloseButton()); i++)
        {
            GameHost.Step();
            map = Object.FindObjectOfType<GUIMap>();
        }
        Assert.NotNull(map);
        Assert.Equal("MAIN (LM_MENU, CM_PAD)", Program.LoopMode());
        GameHost.Tap(map.closeBtn.gameObject);
        for (int i = 0; i < 200 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.Null(Object.FindObjectOfType<GUIMap>());
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
        Assert.False(UICamera.IsBlockInput());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    /// <summary>After the door (e01 entered again: the map table opens the RULA destination c03), walking: the flick tab shows its Loula icon.</summary>
    private static void ThroughTheDoor()
    {
        GameHost.Field();
        GameHost.Hold(new Vector2(150, 50), 21);       // down on the pad to the door, then its balloon
        GameHost.Tap(new Vector2(480, 324));
        for (int i = 0; i < 600 && !(mloop.GetNowInitArg().EventNo == 1101 && dq_main.IsWalkLoop()); i++) GameHost.Step();
        GameHost.Step(30);
    }

    /// <summary>The flick tab's icon while it is on the screen (not beyond its right edge, nor in the hidden place below it), else null.</summary>
    private static GameObject Icon(ButtonPanelWindow.BtnIndex icon)
    {
        GameObject shown = GameHost.Shown(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)icon).transform);
        return shown != null && GameHost.ScreenPoint(shown).x < Screen.width ? shown : null;
    }

    // After the door the tab (screen (940,210)) slides in with the Loula icon at (910,210); the tab, now at (840,210),
    // slides it out again.
    [Fact]
    public void FlickTabOpensAndClosesByItsTab()
    {
        ThroughTheDoor();
        int exceptions = GameHost.Exceptions;
        int assertions = GameHost.Assertions;
        Assert.Null(Icon(ButtonPanelWindow.BtnIndex.Loula));
        GameHost.Tap(new Vector2(940f, 210f));         // the tab
        GameHost.Step(20);
        GameObject loula = Icon(ButtonPanelWindow.BtnIndex.Loula);
        Assert.NotNull(loula);
        Assert.Equal(new Vector2(910f, 210f), GameHost.ScreenPoint(loula));
        Assert.Null(Icon(ButtonPanelWindow.BtnIndex.Shincho));        // no item: its place is below the screen
        GameHost.Tap(new Vector2(840f, 210f));         // the tab, slid in with the icon
        GameHost.Step(20);
        Assert.Null(Icon(ButtonPanelWindow.BtnIndex.Loula));
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
        Assert.Equal(assertions, GameHost.Assertions);
    }

    // The tab, then its Loula icon.
    static void OpenTheLoulaList()
    {
        GameHost.Tap(new Vector2(940f, 210f));         // the tab
        GameHost.Step(20);
        GameHost.Tap(new Vector2(910f, 210f));         // its Loula icon
        GameHost.Step(60);
    }

    // The Loula icon opens the touch menu and drives it (ShortcutLoura, a step a frame) to the spell screen on the hero
    // with RULA chosen: its destination list is up and the input is free, and its row tapped twice casts it.
    [Fact]
    public void LoulaIconOpensTheSpellScreenWithRulaChosen()
    {
        ThroughTheDoor();
        int exceptions = GameHost.Exceptions;
        OpenTheLoulaList();
        FieldMagic magic = StateFlowBaseTemplate<FieldMagic, FieldMagicStatus>.Get();
        Assert.Equal("MAIN (LM_MENU, CM_PAD)", Program.LoopMode());
        Assert.Equal(ACTION_LIST_E.RULA, magic.useMagicId);
        Assert.Equal(0, magic.selectedTab);           // the hero, its caster
        Assert.True(magic.magicRulaWindow.IsCreateWindow);     // its destinations
        Assert.False(UICamera.IsBlockInput());
        GameHost.Tap(new Vector2(260f, 460f));         // c03's row, tapped twice: the cast warps there
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260f, 460f));
        for (int i = 0; i < 900 && !(mloop.GetNowInitArg().MapName == "c03" && dq_main.IsWalkLoop()); i++) GameHost.Step();
        Assert.Equal("c03", mloop.GetNowInitArg().MapName);
        Assert.Equal(dq_main.SaveData.UserData.GetMpMax(0) - 1, dq_main.SaveData.UserData.GetMp(0));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // In the Loula icon's destination list, as in the menu's, the close under the back (screen (900,520), where the
    // top window's spells button is while that window is in) ends the menu with no cast: no MP paid, still on e01.
    [Fact]
    public void LoulaListsCloseLeavesWithNoCast()
    {
        ThroughTheDoor();
        int exceptions = GameHost.Exceptions;
        OpenTheLoulaList();
        GameHost.Tap(new Vector2(900f, 520f));         // the close
        for (int i = 0; i < 100 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        GameHost.Step(60);
        Assert.Equal(DQ_CMDENDACT.DQ_CMDENDACT_NONE, dq_menu.DQCmdArg.endact);
        Assert.Equal(dq_main.SaveData.UserData.GetMpMax(0), dq_main.SaveData.UserData.GetMp(0));
        Assert.Equal("e01", mloop.GetNowInitArg().MapName);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
