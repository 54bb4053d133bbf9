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
        return GameHost.Shown(root != null ? root.Find(path) : null);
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
        dq_main.SaveData.MonsterTeam.AddStock(101);
        dq_main.SaveData.MonsterTeam.SetPartyMember(0, 0, 101);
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

    // Team 0 holds monster 1, before rank F is won: the greeting, no to rank F; the farewell is the one for before rank F
    // (17011, CANCEL_RANK_F_B; 17021 is the one after it), and the walk goes on.
    [Fact]
    public void DecliningRankFBeforeItIsWonSaysTheBeforeFFarewell()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dq_main.SaveData.MonsterTeam.AddStock(101);
        dq_main.SaveData.MonsterTeam.SetPartyMember(0, 0, 101);
        dq_menu.DQCmdArg.callmode = DQ_CMD.DQ_CMD_KAKUTOUJYO;
        dq_main.OpenMenu(dq_menu.DQCmdArg.callmode, LM.LM_MENU_EVENT);
        for (int i = 0; i < 300 && GameHost.MessageButton("Buttons2/Right") == null; i++)
        {
            if (i % 10 != 9) GameHost.Step();
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        GameHost.Tap(GameHost.MessageButton("Buttons2/Right"));
        MessageWindow window = MessageWindowManager.Instance.WindowControl;
        for (int i = 0; i < 60 && window.targetMessageArea.text != "17011"; i++) GameHost.Step();
        Assert.Equal("17011", window.targetMessageArea.text);
        ToTheWalk();
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    /// <summary>From the walk: the command button, tactics, monster team; the team's edit: stock row 0 into the team, the
    /// edit's end writes it to the save. The team screen's details window is returned.</summary>
    internal static Transform FirstStockIntoTeam0()
    {
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 380));    // tactics
        GameHost.Step(30);
        GameHost.Tap(new Vector2(580, 175));    // monster team
        GameHost.Step(30);
        Transform details = FieldTeamOrganize.Get().detailsWindow.windowPrefabTag.transform;
        GameHost.Tap(details.Find("EditStart").gameObject);
        GameHost.Step(30);
        GameHost.Tap(FieldTeamOrganize.Get().monsterWindow.windowPrefabTag.transform.Find("Page/Stock0").gameObject);
        GameHost.Tap(details.Find("Organize/EditEnd").gameObject);
        GameHost.Step(30);
        return details;
    }

    // Monsters 101 and 102 in stock, no team yet: the command button, tactics, monster team; the team's edit: stock row 0
    // (101, the first by number) into the team, the edit's end writes it to the save; a second edit takes it out again
    // by its panel; back returns to the tactics window, close walks on.
    [Fact]
    public void MonsterTeamArranged()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CMonsterTeamData team = dq_main.SaveData.MonsterTeam;
        team.AddStock(101);
        team.AddStock(102);
        int[] members = new int[3];
        Transform details = FirstStockIntoTeam0();
        Assert.Equal(1, team.GetPartyInfo(0, members));
        Assert.Equal(101, members[0]);

        GameHost.Tap(details.Find("EditStart").gameObject);
        GameHost.Step(30);
        GameHost.Tap(details.Find("Organize/Mini0").gameObject);
        GameHost.Tap(details.Find("Organize/EditEnd").gameObject);
        GameHost.Step(30);
        Assert.Equal(0, team.GetPartyInfo(0, members));
        GameHost.Tap(new Vector2(900, 600));    // back to the tactics window
        GameHost.Step(30);
        Assert.Equal(typeof(StrategyTopMenuWindow).FullName, FieldGUIManager.GUIMenu.GetCurrentMenuName());
        GameHost.Tap(new Vector2(900, 520));    // close
        GameHost.Step(60);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
