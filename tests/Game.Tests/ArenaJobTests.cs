using UnityEngine;
using Xunit;

/// <summary>
/// The arena, opened from the walk as its town's event script does (_GOTO_MENU 29: the reception), and driven by taps.
/// </summary>
[Collection(GameHostCollection.Name)]
public class ArenaJobTests
{
    private static GameObject Ui(string path)
    {
        Transform root = path.StartsWith("Buttons") ? MessageWindowManager.Instance._window.windowInstance?.transform : SubMenuPrefabs.Instance.battleLoadReceptionRoot.transform;
        Transform found = root != null ? root.Find(path) : null;
        return found != null && found.gameObject.activeInHierarchy && found.position.y > -500f ? found.gameObject : null;
    }

    // Runs the screen until the walk goes on, tapping every tenth frame yes to a question, else the first of the objects
    // that is up, else the message window.
    private static void ToTheWalk(params string[] taps)
    {
        for (int i = 0; i < 600 && !(dq_main.MainLoopMode == LM.LM_WALK && dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_OFF); i++)
        {
            string tap = System.Array.Find(taps, path => Ui(path) != null);
            if (i % 10 != 9) GameHost.Step();
            else if (Ui("Buttons2/Left") != null) GameHost.Tap(Ui("Buttons2/Left"));
            else if (tap != null) GameHost.Tap(Ui(tap));
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
    }

    // Team 0 holds monster 1; with 500 G, before rank F is won: the greeting, yes to rank F, the rank list (G, the only rank
    // open, 100 G) fixed, yes to its fee. The choice ends with the arena's battle (rank G: its prize 50 from btlload1.bin, its
    // encounter 9100), which the town's script then starts (_RUN_EVENT_BATTLE) into the battle loop.
    [Fact]
    public void ArenaBattleEnteredForItsFee()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dq_main.SaveData.UserData.Money = 500;
        dq_main.SaveData.MonsterTeam.AddStock(1);
        dq_main.SaveData.MonsterTeam.SetPartyMember(0, 0, 1);
        dq_menu.DQCmdArg.callmode = DQ_CMD.DQ_CMD_KAKUTOUJYO;
        dq_main.OpenMenu(dq_menu.DQCmdArg.callmode, LM.LM_MENU_EVENT);
        ToTheWalk("BattleLoadReception/RankList/RankList(Clone)/Fix");
        Assert.Equal(400, dq_main.SaveData.UserData.Money);
        Assert.Equal(DQ_CMDENDACT.DQ_CMDENDACT_BTLLOAD_ENEMY, dq_menu.DQCmdArg.endact);
        Assert.Equal(new[] { 0, 0, 50, 9100 }, dq_menu.DQCmdArg.endvol[..4]);

        dq_ctrl_ext.RunDqEventBattle(new EV_BTL_INFO_SET { tile_no = EV_BTL.EV_BTL_BTLLOAD_G_1, btl_type = EVBTL.EVBTL_BTLLOAD_ENEMY });
        Assert.True(btl_cmn.EventEncount());
        GameHost.Step(5);
        Assert.Equal(LM.LM_DQ_BATTLE, dq_main.MainLoopMode);
        Assert.True(dq_battle_cond.btlConditionMan.IsInBattleLoad());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
