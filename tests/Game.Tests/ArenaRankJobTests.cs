using UnityEngine;
using Xunit;

/// <summary>
/// The arena's rank from the walk (e01's program 1311 at its point (-40, 0, 40)): the rank's three battles, one after
/// another while the team wins, and the prize after the third.
/// </summary>
[Collection(GameHostCollection.Name)]
public class ArenaRankJobTests
{
    private static CCharacter2 Hero { get { return dq_main.GetActiveScene().GetControlChara(); } }

    /// <summary>Until done (at most frames), every tenth frame: the arena's battle's start (its team window), yes to a
    /// question, the rank list's fix, else the message window.</summary>
    private static void PlayThrough(int frames, System.Func<bool> done)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            BattleTopMenu_V2 top = BattleTopMenu_V2.Get();
            GameObject yes = GameHost.MessageButton("Buttons2/Left");
            GameObject fix = GameHost.Shown(SubMenuPrefabs.Instance.battleLoadReceptionRoot.transform.Find("BattleLoadReception/RankList/RankList(Clone)/Fix"));
            GameObject start = top != null && top.battleLoadWindow.IsCreateWindow && !top.IsDecideCommand
                ? GameHost.Shown(top.battleLoadWindow.windowPrefabTag.setInvokeList[0].transform) : null;
            if (i % 10 != 9) GameHost.Step();
            else if (start != null && start.transform.localPosition.y == 200f) GameHost.Tap(start);
            else if (yes != null) GameHost.Tap(yes);
            else if (fix != null) GameHost.Tap(fix);
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
            else GameHost.Step();
        }
    }

    /// <summary>Team 0 from the stock (the monster team screen), then up and right on the pad to the arena's point, its
    /// balloon; the greeting, yes, rank G fixed, yes to its fee (100 G): the first battle.</summary>
    private static void EnterRankG(int monster)
    {
        dq_main.SaveData.MonsterTeam.AddStock(monster);
        ArenaJobTests.FirstStockIntoTeam0();
        GameHost.Tap(new Vector2(900, 600));    // back
        GameHost.Step(30);
        GameHost.Tap(new Vector2(900, 520));    // close
        GameHost.Step(60);
        GameHost.Hold(new Vector2(150, 250), 17);
        GameHost.Hold(new Vector2(250, 150), 17);
        Assert.True(FieldGUIManager.GUIBalloon.IsDisplay(0), "a balloon, hero at " + Hero.GetPosition());
        Vector3 at = FieldGUIManager.GUIBalloon.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        PlayThrough(600, () => dq_main.IsBattleMode(true));
        Assert.Equal(EV_BTL.EV_BTL_BTLLOAD_G_1, dq_ctrl_ext.GetEventBattleMonsterGroupID());
    }

    // Monster 2 (unit 102, HP 30 to monster 1's 12) in team 0, rank G (its fee 100 G of the new game's 100): battles 9100, 9101 and 9102 (the third the
    // final), each won; then the walk, and the prize of rank G (btlload1.bin: 50) in the gold.
    [Fact]
    public void ARankIsThreeBattlesAndTheThirdWinPaysThePrize()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        EnterRankG(102);
        Assert.Equal(0, dq_main.SaveData.UserData.Money);
        System.Collections.Generic.List<EV_BTL> battles = new System.Collections.Generic.List<EV_BTL>();
        for (int i = 0; i < 1000 && !dq_main.IsWalkLoop(); i++)
        {
            if (dq_main.IsBattleMode(true) && !battles.Contains(dq_ctrl_ext.GetEventBattleMonsterGroupID()))
                battles.Add(dq_ctrl_ext.GetEventBattleMonsterGroupID());
            PlayThrough(10, () => dq_main.IsWalkLoop());
        }
        Assert.Equal(new[] { EV_BTL.EV_BTL_BTLLOAD_G_1, EV_BTL.EV_BTL_BTLLOAD_G_2, EV_BTL.EV_BTL_BTLLOAD_G_3 }, battles);
        Assert.Equal(BTL_ROUND_RESULT.WIN, btl_ext_func.GetBattleResult());
        Assert.Equal(50, dq_main.SaveData.UserData.Money);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
