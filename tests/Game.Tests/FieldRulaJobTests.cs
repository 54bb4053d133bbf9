using UnityEngine;
using Xunit;

// RULA's warp from the field menu's spell screen (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class FieldRulaJobTests
{
    static CUserData User { get { return dq_main.SaveData.UserData; } }

    static CCharacter2 Hero { get { return dq_main.GetActiveScene().GetControlChara(); } }

    // The spell screen's RULA (its third row), tapped twice.
    static void CastRula()
    {
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 500));    // spells
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 340));
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 340));
        GameHost.Step(30);
    }

    // RULA on the destination list's first row, c03, tapped twice (the cast ends the menu with the warp).
    static void CastRulaToC03()
    {
        CastRula();
        GameHost.Tap(new Vector2(260, 460));
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460));
    }

    // Through the door (e01 entered again: the map table opens c03's RULA flag), then RULA to c03, on to its walk.
    static void WarpToC03()
    {
        GameHost.Hold(new Vector2(150, 50), 21);       // down on the pad to the door, then its balloon
        GameHost.Tap(new Vector2(480, 324));
        for (int i = 0; i < 600 && !(mloop.GetNowInitArg().EventNo == 1101 && dq_main.IsWalkLoop()); i++) GameHost.Step();
        GameHost.Step(30);
        CastRulaToC03();
        for (int i = 0; i < 900 && !(mloop.GetNowInitArg().MapName == "c03" && dq_main.IsWalkLoop()); i++) GameHost.Step();
        GameHost.Step(30);
    }

    // After the door (e01 entered again: the map table opens c03's RULA flag), RULA on the destination list's c03: the
    // menu ends with the warp, dq_main runs e01's program 400 (SPT_DEF.PROG_RULA), whose map jump loads c03, and the
    // hero walks on its floor under the pad.
    [Fact]
    public void RulaLoadsTheChosenDestinationAndTheHeroWalksThere()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        WarpToC03();
        Assert.Equal("c03", mloop.GetNowInitArg().MapName);
        Assert.Equal(dq_mapinfo.SearchMapNo("c03"), dq_mapjump.GetNowMapNo());
        Assert.Equal(User.GetMpMax(0) - 1, User.GetMp(0));
        Assert.True(dq_main.IsWalkLoop());
        Vector3 from = Hero.GetPosition();
        GameHost.Walk(1f, 0f, () => Hero.GetPosition().x < from.x + 30f, 120);
        Assert.True(Hero.GetPosition().x >= from.x + 30f, "the hero walked from " + from + " to " + Hero.GetPosition());
        Assert.Equal(from.y, Hero.GetPosition().y, 1);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // RULA cast on c03 to c03: c03's program 400 (as e01's) jumps to c03 again, which loads it with the hero at the
    // place the first warp gave him, not where he walked to.
    [Fact]
    public void RulaOnTheDestinationWarpsThereAgain()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        WarpToC03();
        Vector3 place = Hero.GetPosition();
        GameHost.Walk(1f, 0f, () => Hero.GetPosition().x < place.x + 30f, 120);
        CastRulaToC03();
        for (int i = 0; i < 900 && !(Hero.GetPosition() == place && dq_main.IsWalkLoop()); i++) GameHost.Step();
        GameHost.Step(30);
        Assert.Equal("c03", mloop.GetNowInitArg().MapName);
        Assert.Equal(place, Hero.GetPosition());
        Assert.Equal(User.GetMpMax(0) - 2, User.GetMp(0));
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // With no destination open (a new game's map table opens none), RULA is refused: FieldMagic's
    // check_rula_ability finds none, the list stays with the spells (no destination list, no MP paid), and its close
    // returns to the walk on e01 with no warp.
    [Fact]
    public void RulaWithNoDestinationOpenIsRefused()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CastRula();
        Assert.Equal("k_fld_spell_sel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(User.GetMpMax(0), User.GetMp(0));
        GameHost.Tap(new Vector2(900, 520));    // close
        for (int i = 0; i < 100 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        GameHost.Step(60);
        Assert.Equal(DQ_CMDENDACT.DQ_CMDENDACT_NONE, dq_menu.DQCmdArg.endact);
        Assert.Equal("e01", mloop.GetNowInitArg().MapName);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
