using UnityEngine;
using Xunit;

// The field menu's spell screen (README's start, in a process of its own).
[Collection(GameHostCollection.Name)]
public class FieldSpellJobTests
{
    // The spells button lists the hero's field spells (HOIMI, learnt at level 1): a tap on its row selects it, a second
    // tap casts it; the member choice's hero face tapped twice heals the hurt hero and pays its MP (3); its messages are
    // paged by taps on the pad's centre and the spell list's key comes back.
    [Fact]
    public void HoimiCastFromTheSpellScreenHealsTheHurtHeroAndPaysMp()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        user.AddHp(0, -10);
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 500));    // spells
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 460));    // HOIMI
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460));
        GameHost.Step(30);
        GameHost.Tap(new Vector2(120, 590));    // the hero's face
        GameHost.Step(5);
        GameHost.Tap(new Vector2(120, 590));
        for (int i = 0; i < 3; i++)
        {
            GameHost.Step(40);
            GameHost.Tap(new Vector2(150, 150));
        }
        GameHost.Step(30);
        Assert.Equal(user.GetHpMax(0), user.GetHp(0));
        Assert.Equal(user.GetMpMax(0) - 3, user.GetMp(0));
        Assert.Equal("k_fld_spell_sel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // HOIMI twice on member 1 in one visit: the member choice opens anew for the second cast (its face tapped twice
    // decides again), so both are cast and paid (the hero's 6 MP to 0), each line paged, and the spell list's key is back.
    [Fact]
    public void HoimiCastTwiceOnOneMemberInOneVisitCastsTwice()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        CastHoimiTwiceOnMember1();
        Assert.Equal(user.GetMpMax(0) - 6, user.GetMp(0));
        Assert.Equal("k_fld_spell_sel", dq_menu.GetMenuCtrlIF().GetDef().name);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // From the walk: the spells, HOIMI, then twice HOIMI decided on member 1's face and its two pages.
    private static void CastHoimiTwiceOnMember1()
    {
        OpenTheSpellsOnHoimi();
        for (int cast = 0; cast < 2; cast++)
        {
            CastHoimiOnMember1();
            GameHost.Tap(new Vector2(150, 150));    // the page
            GameHost.Step(40);
            GameHost.Tap(new Vector2(150, 150));    // the target's line's page
            GameHost.Step(40);
        }
    }

    // From the walk: the menu, the spells, HOIMI selected.
    private static void OpenTheSpellsOnHoimi()
    {
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 500));    // spells
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 460));    // HOIMI
        GameHost.Step(6);
    }

    // HOIMI decided (the list keeps it chosen), then member 1's face tapped twice: the cast's first line is up.
    private static void CastHoimiOnMember1()
    {
        GameHost.Tap(new Vector2(260, 460));
        GameHost.Step(34);
        GameHost.Tap(new Vector2(220, 590));    // member 1's face
        GameHost.Step(6);
        GameHost.Tap(new Vector2(220, 590));
        GameHost.Step(44);
    }

    // A third HOIMI at 0 MP: the spell list disables the rows its caster cannot pay, so a tap on HOIMI's row does nothing
    // (no member choice), nothing is paid, the hurt member is not healed, and back and close return to the walk.
    [Fact]
    public void HoimiWithNoMpLeftIsADisabledRowThatPaysNothing()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        CastHoimiTwiceOnMember1();
        user.AddHp(1, -10);
        int hp = user.GetHp(1);
        CastHoimiOnMember1();
        Assert.Equal("k_fld_spell_sel", dq_menu.GetMenuCtrlIF().GetDef().name);
        GameHost.Tap(new Vector2(900, 600));    // back
        GameHost.Step(40);
        GameHost.Tap(new Vector2(900, 600));    // close
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(0, user.GetMp(0));
        Assert.Equal(hp, user.GetHp(1));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // HOIMI cast on member 1 from the spell screen: its own line (actmsg_4.txt's 116, as it is done) comes first, then,
    // after a page, the target's line (10).
    [Fact]
    public void HoimiCastShowsItsLineThenTheTargets()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        OpenTheSpellsOnHoimi();
        CastHoimiOnMember1();
        Assert.Equal("116", MessageWindowManager.Instance.WindowControl.targetMessageArea.text);
        GameHost.Tap(new Vector2(150, 150));    // the page
        GameHost.Step(40);
        Assert.Equal("10", MessageWindowManager.Instance.WindowControl.targetMessageArea.text);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
