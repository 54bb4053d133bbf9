using UnityEngine;
using Xunit;

/// <summary>
/// After a battle: a level-up's skill points allotted in the results' skill window, a beaten field monster that joins
/// the monster team (then the arena with it), and a wipeout that takes the party to the priest.
/// </summary>
[Collection(GameHostCollection.Name)]
public class AfterBattleJobTests
{
    private static CCharacter2 Hero { get { return dq_main.GetActiveScene().GetControlChara(); } }

    /// <summary>Walks to the game's x, then z (the hero stops there or where something holds him).</summary>
    private static void WalkTo(float x, float z)
    {
        float dx = Mathf.Sign(x - Hero.GetPosition().x);
        GameHost.Walk(dx, 0f, () => dq_main.MainLoopMode == LM.LM_WALK && (x - Hero.GetPosition().x) * dx > 1f);
        float dz = Mathf.Sign(z - Hero.GetPosition().z);
        GameHost.Walk(0f, -dz, () => dq_main.MainLoopMode == LM.LM_WALK && (z - Hero.GetPosition().z) * dz > 1f);
    }

    /// <summary>A tap on the balloon over the point in reach.</summary>
    private static void TapBalloon()
    {
        Assert.True(FieldGUIManager.GUIBalloon.IsDisplay(0), "a balloon, hero at " + Hero.GetPosition());
        Vector3 at = FieldGUIManager.GUIBalloon.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        GameHost.Step(5);
    }

    /// <summary>
    /// Until done (else the walk is back; at most frames), every tenth frame: the battle's fight (the arena's: its team window's
    /// start), yes to a question, in the results' skill window plus once on the member's first skill kind and decide, the arena's
    /// rank fixed, else the message window.
    /// </summary>
    private static void PlayThrough(int frames, System.Func<bool> done = null)
    {
        for (int i = 0; i < frames && !(done != null ? done() : dq_main.IsWalkLoop()); i++)
        {
            BattleTopMenu_V2 top = BattleTopMenu_V2.Get();
            AfterBattle after = AfterBattle.Get();
            GameObject yes = GameHost.MessageButton("Buttons2/Left");
            GameObject setting = after != null && after._skillDivideUpWindow._settingWindow.IsCreateWindow
                ? GameHost.Shown(after._skillDivideUpWindow._settingWindow.windowPrefabTag.transform) : null;
            GameObject fix = GameHost.Shown(SubMenuPrefabs.Instance.battleLoadReceptionRoot.transform.Find("BattleLoadReception/RankList/RankList(Clone)/Fix"));
            GameObject start = top != null && top.battleLoadWindow.IsCreateWindow && !top.IsDecideCommand
                ? GameHost.Shown(top.battleLoadWindow.windowPrefabTag.setInvokeList[0].transform) : null;
            if (i % 10 != 9) GameHost.Step();
            else if (GameHost.BattleTopMenuWaits()) GameHost.Tap(top.windowControl.windowPrefabTag.setInvokeList[0].gameObject);
            else if (start != null && start.transform.localPosition.y == 200f) GameHost.Tap(start);
            else if (yes != null) GameHost.Tap(yes);
            else if (setting != null && setting.transform.localPosition.y == 0f)
            {
                GameHost.Tap(new Vector2(600, 400));    // plus
                GameHost.Step(5);
                GameHost.Tap(new Vector2(780, 120));    // decide
            }
            else if (fix != null) GameHost.Tap(fix);
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
            else GameHost.Step();
        }
    }

    // Battles on the encounter tile until the hero's level-up (p_paramlist6.bin: 4 skill points a level): its results
    // ask whether to allot them, yes; the skill window's setting panel, plus on his first skill kind, decide, yes; one
    // point in the kind, three left.
    [Fact]
    public void ALevelUpsSkillPointsAreAllotted()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        for (int battle = 0; battle < 10 && user.GetLevel(0) < 2; battle++)
        {
            ArenaRankJobTests.WalkOnTheTile();
            PlayThrough(3000);
        }
        Assert.Equal(2, user.GetLevel(0));
        Assert.Equal(1, user.GetSkillParam(0, 0));
        Assert.Equal(3, user.GetRemainSkillPoint(0));
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The monster team's story flag: the point at (0, 0, 40) (e01's program 1320). The field monster (monster 500, a
    // MONSTER_EX) beaten (its results' skill points allotted as above), it offers to join, yes: it is in the stock. The monster team screen puts it in team 0; the
    // arena's balloon, the greeting, yes, rank G fixed, yes to its fee (100 G): the arena's battle, fought by the team (monster
    // 500 on the party's side, its model built; the party out) against rank G's monster 1, and the rank's next while it wins,
    // to a loss, which takes no gold (or the third win: the prize, 50 G); then the walk, and an encounter after it is an ordinary battle again.
    [Fact]
    public void ABeatenMonsterJoinsAndTheArenaTakesItsTeam()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CMonsterTeamData team = dq_main.SaveData.MonsterTeam;
        float monster = dq_main.GetActiveScene().GetCharacter(dq_scene.SCN_EXT_CHARA_TOP).GetPosition().z;
        Vector3 start = Hero.GetPosition();
        WalkTo(0f, 40f);
        TapBalloon();
        GameHost.PlayEvent();
        Assert.Equal(user_monsteam.MONS_STORY_PROG.FLG1, user_monsteam.CheckMonsterTeamProgress());
        WalkTo(0f, monster);
        Assert.True(dq_main.IsBattleMode(true), "the field monster's battle: " + Program.LoopMode());
        PlayThrough(3000);
        Assert.True(team.CheckStock(500));

        ArenaJobTests.FirstStockIntoTeam0();
        GameHost.Tap(new Vector2(900, 600));    // back
        GameHost.Step(30);
        GameHost.Tap(new Vector2(900, 520));    // close
        GameHost.Step(60);
        int[] members = new int[3];
        Assert.Equal(1, team.GetPartyInfo(0, members));
        Assert.Equal(500, members[0]);

        int gold = dq_main.SaveData.UserData.Money;
        WalkTo(-40f, 40f);
        TapBalloon();
        PlayThrough(400, () => dq_main.IsBattleMode(true));
        Assert.Equal(gold - 100, dq_main.SaveData.UserData.Money);
        Assert.True(dq_battle_cond.btlConditionMan.IsInBattleLoad());
        PlayThrough(400, () => dq_main.MainLoopMode == LM.LM_DQ_BATTLE && dq_battle.btlMainInfo.round > 0);
        Assert.Equal(DQ_BATTLE_MODE.BATTLEROAD, dq_battle.btlMainInfo.btl_mode);
        Assert.Equal(500, dq_battle.btlChrMan.GetCharaInfoPtrScene(btl_monsterteam.SCN_ID_MONSTER_TEAM_TOP).unit_id);
        Assert.NotNull(dq_main.GetActiveScene().GetCharacter(btl_monsterteam.SCN_ID_MONSTER_TEAM_TOP));
        Assert.Null(dq_battle.btlChrMan.GetCharaInfoPtrScene(0));
        PlayThrough(9000);
        Assert.Contains(btl_ext_func.GetBattleResult(), new[] { BTL_ROUND_RESULT.WIN, BTL_ROUND_RESULT.LOSE });
        Assert.Equal(btl_ext_func.GetBattleResult() == BTL_ROUND_RESULT.WIN ? gold - 50 : gold - 100, dq_main.SaveData.UserData.Money);
        Assert.True(dq_main.IsWalkLoop());
        Assert.False(dq_battle_cond.btlConditionMan.IsInBattleLoad());

        // An encounter on the way back to the start (left of it) is an ordinary battle again: the party fights it.
        WalkTo(start.x, start.z);
        GameHost.Walk(-1f, 0f, () => dq_main.MainLoopMode == LM.LM_WALK);
        PlayThrough(400, () => dq_main.MainLoopMode == LM.LM_DQ_BATTLE && dq_battle.btlMainInfo.round > 0);
        Assert.Equal(DQ_BATTLE_MODE.NORMAL, dq_battle.btlMainInfo.btl_mode);
        Assert.Equal(1000, dq_battle.btlChrMan.GetCharaInfoPtrScene(0).unit_id);
        PlayThrough(3000);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // A wipeout (four of monster 3, as WipeoutJobTests fights it): back on the walk, e01's program 410 takes the hero to
    // the priest at (-40, 0, 0) and opens his church, which shows the after-wipeout lines 1105 (two pages) and 1106 and
    // closes; the walk goes on there.
    [Fact]
    public void AWipeoutTakesThePartyToThePriest()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        ENCOUNT_MONSTER_LIST list = new ENCOUNT_MONSTER_LIST();
        list.groupCount = 1;
        list.info[0].monsterID = 3;
        list.info[0].monsterCount = 4;
        Assert.True(btl_cmn.ScoutEncount(list));
        GameHost.Step(10);
        PlayThrough(3000);
        Assert.Equal(BTL_ROUND_RESULT.LOSE, btl_ext_func.GetBattleResult());
        GameHost.Step(5);
        Assert.NotNull(ChurchUI.Get());
        Assert.Equal(new Vector3(-25f, 0f, 0f), Hero.GetPosition());
        var lines = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 300 && !dq_main.IsWalkLoop(); i++)
        {
            string text = MessageWindowManager.IsOpened() ? MessageWindowManager.Instance.WindowControl.targetMessageArea.text.Trim() : null;
            if ((text == "1105" || text == "1106") && (lines.Count == 0 || lines[lines.Count - 1] != text)) lines.Add(text);   // a page drawn
            if (text != null && i % 10 == 9) GameHost.Tap(GameHost.MessageWindowTapPoint());
            else GameHost.Step();
        }
        Assert.Equal(new[] { "1105", "1106" }, lines.ToArray());
        Assert.Null(ChurchUI.Get());
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
