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
}
