using UnityEngine;
using Xunit;

/// <summary>
/// The alchemy pot, both ways in: a town's pot (_GOTO_MENU(8): the legacy pot screen, CRENKIN) and the tactics
/// window's pot button (the touch pot: FieldAlchemyPot's AlchemyPotUI).
/// </summary>
[Collection(GameHostCollection.Name)]
public class PotJobTests
{
    // A town's pot (mode 8, as a town's _GOTO_MENU opens it) loads its models (menu/kama.chr, effect/renkin_*.chr),
    // its recipe book and its message, and its screen runs.
    [Fact]
    public void TownPotOpensOnItsModels()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dq_menu.DQCmdArg.callmode = DQ_CMD.DQ_CMD_RENKIN_GAMA;
        dq_menu.DQCmdArg.initvol[0] = 0;
        dq_main.OpenMenu(dq_menu.DQCmdArg.callmode, LM.LM_MENU_EVENT);
        GameHost.Step(60);
        Assert.NotNull(dq_renkin.gp_DQ_Renkin);
        Assert.Equal(DQ_CMD.DQ_CMD_RENKIN_GAMA, dq_menu.menu_info.mode);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
