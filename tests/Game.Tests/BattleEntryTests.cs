using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles through the host's scenes (the battle UI scene loaded over the field) and the shipped
/// battle tables (data/StreamingAssets/Data/bin_ext, btl): started from the field through btl_cmn,
/// as the main loop starts one, run to their end, back to the walk.
/// </summary>
[Collection(GameHostCollection.Name)]
public class BattleEntryTests
{
    static CUserData User { get { return dq_main.SaveData.UserData; } }

    static void OnTheField()
    {
        GameHost.Field();
        // A new game's party (the shipped growth tables' level 1) at full strength.
        savedata.SaveDataCtrl(dq_main.SaveData, SVCTRL_PRESET.BEGIN);
        user_param.HealPartyAllParamAll(3);
    }

    // The main loop sees the battle flag on the walk and enters the battle; the UI scene is built
    // at the start of the next frame.
    static void IntoTheBattle()
    {
        for (int i = 0; i < 10 && !dq_main.IsBattleMode(); i++) GameHost.Step();
        Assert.True(dq_main.IsBattleMode());
    }

    static void TheBattleUIIsIn()
    {
        GameHost.Step();
        Assert.NotNull(BattleGUIMain.Instance);
        Assert.NotNull(AfterBattle.Get());
    }

    // Each turn the battle's command menu (DQ_CMD_BATTLE) opens its top menu and waits: the round
    // is fought once the fight button is tapped; the run button flees back to the field.
    [Fact]
    public void TheTopMenuWaitsForTheTappedFightOrRun()
    {
        OnTheField();
        Scout(2, 1);
        TheBattleUIIsIn();
        // The monsters' appearance (message 1) plays in the message window before the turn's commands.
        GameHost.Step(10);
        Assert.Equal("1", MessageWindowManager.Instance.WindowControl.targetMessageArea.text);
        Press(0);
        Assert.Equal(DQ_CMD.DQ_CMD_BATTLE, dq_menu.menu_info.mode);
        Assert.Equal(0, dq_battle.btlMainInfo.round);
        for (int i = 0; i < 100 && dq_battle.btlMainInfo.round == 0; i++) GameHost.Step();
        Assert.Equal(1, dq_battle.btlMainInfo.round);
        // The hero, on the new game's automatic tactic, took the party AI's choice: it attacked the monster (30 HP).
        Assert.Single(dq_battle.btlChrMan.GetAliveMonsters());
        Assert.True(dq_battle.btlChrMan.GetAliveMonsters()[0].GetHp() < 30);

        // Run, each turn until it gets away: a blocked run (the monster able to act) is let through by the dice, and
        // always from the fourth try (CMonsterAI._checkPlayerRunaway).
        Press(1);
        RunToTheField(1);
        Assert.InRange(dq_battle.btlMainInfo.round, 2, 5);
        Assert.Equal(DQ_CMD.DQ_CMD_OFF, dq_menu.menu_info.mode);
    }

    // A scout encounter (btl_cmn's entry for an ordered battle): count of the monster id.
    static void Scout(int monsterId, int count)
    {
        ENCOUNT_MONSTER_LIST list = new ENCOUNT_MONSTER_LIST();
        list.groupCount = 1;
        list.info[0].monsterID = monsterId;
        list.info[0].monsterCount = count;
        Assert.True(btl_cmn.ScoutEncount(list));
        IntoTheBattle();
    }

    static BattleTopMenu_V2 Top { get { return BattleTopMenu_V2.Get(); } }

    // The messages before the turn (the monsters' appearance, the last round's) are tapped on until the top menu waits.
    static void UntilTheTopMenuWaits()
    {
        for (int i = 0; i < 300 && !GameHost.BattleTopMenuWaits(); i++) {
            if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
            else GameHost.Step();
        }
        Assert.True(GameHost.BattleTopMenuWaits());
    }

    static void Press(int button)
    {
        UntilTheTopMenuWaits();
        GameHost.Tap(Top.windowControl.windowPrefabTag.setInvokeList[button].gameObject);
    }

    // Each turn the top menu's fight (or the given button) is tapped (each member acts by its tactics), and the message
    // window's pages (the battle's messages, the results) are tapped on until the field is back; the pages seen are kept.
    static readonly System.Collections.Generic.List<string> Pages = new System.Collections.Generic.List<string>();

    static void RunToTheField(int button = 0)
    {
        Pages.Clear();
        for (int i = 0; i < 1000 && !dq_main.IsWalkLoop(); i++) {
            GameObject no = GameHost.MessageButton("Buttons2/Right");
            if (GameHost.BattleTopMenuWaits()) GameHost.Tap(Top.windowControl.windowPrefabTag.setInvokeList[button].gameObject);
            else if (no != null) GameHost.Tap(no);     // a level-up's skill points: kept
            else if (MessageWindowManager.IsOpened()) {
                GameHost.Step(10);      // the page is typed out
                Pages.Add(MessageWindowManager.Instance.WindowControl.targetMessageArea.text);
                AfterBattleLevelUpWindow levelUp = AfterBattle.Get() != null ? AfterBattle.Get()._levelUpWindow : null;
                if (levelUp != null && levelUp.IsCreateWindow && levelUp.windowPrefabTag.transform.localPosition.x == 0f) Pages.Add("level-up window: " + levelUp.windowPrefabTag.prefabChildList[1].textList[0].text);
                GameHost.Tap(GameHost.MessageWindowTapPoint());
            }
            else GameHost.Step();
        }
        Assert.True(dq_main.IsWalkLoop());
        Assert.False(btl_cmn.IsRunBattle());
        GameHost.Step();
        Assert.Null(BattleGUIMain.Instance);
        // The field's input manager takes the input again (the battle UI's went with it).
        Assert.True(GameInputManager.Get());
        Assert.Same(GameInputManager.Get().gameObject, UICamera.genericEventHandler);
    }

    // The members' own commands: the hero's button on the top menu opens the command menu for the
    // hero and the members after it; for each, attack, then the monster: the target selection
    // starts with the first monster group's button marked, a tap on it decides it. Back on the top
    // menu, fight: the hero attacks that monster by the command (no tactic this turn).
    [Fact]
    public void TheHeroAttacksTheTappedMonster()
    {
        OnTheField();
        Scout(2, 1);
        TheBattleUIIsIn();
        UntilTheTopMenuWaits();
        GameHost.Tap(Top.windowControl.windowPrefabTag.prefabChildList[1].gameObject);     // the hero's button
        BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
        GameObject monster = BattleGUIMenu.Get().EnemySelectMngr.areaItemPanel.listItems[0].gameObject;
        for (int member = 0; member < 4 && !GameHost.BattleTopMenuWaits(); member++)
        {
            GameHost.Step(30);
            Assert.Equal(member, cmd.targetPlayerOrder);
            GameHost.Tap(cmd.windowControl.windowPrefabTag.prefabChildList[0].setInvokeList[1].gameObject);   // attack
            GameHost.Step(30);
            GameHost.Tap(monster);
            Assert.Equal(BattleCommand.Attack, BattleGUIMenu.Get().Process.GetPlayerMoves(member).command);
            Assert.Equal(GROUP_ID.ENEMY01, BattleGUIMenu.Get().Process.GetPlayerMoves(member).targetGroupId);
            GameHost.Step(30);
        }

        Press(0);
        for (int i = 0; i < 100 && dq_battle.btlMainInfo.round == 0; i++) GameHost.Step();
        Assert.Equal(PLAYER_AI_TYPE.NULL, dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params.playerAIType);
        Assert.True(dq_battle.btlChrMan.GetAliveMonsters()[0].GetHp() < 30);

        RunToTheField();
    }

    // The hero's button, then the command menu's button (setInvokeList: 0 item, 1 attack, 2 spell, 3 defend) for the hero.
    static BattleCommandMenu_V2 HeroCommand(int button)
    {
        UntilTheTopMenuWaits();
        GameHost.Tap(Top.windowControl.windowPrefabTag.prefabChildList[1].gameObject);
        GameHost.Step(30);
        BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
        GameHost.Tap(cmd.windowControl.windowPrefabTag.prefabChildList[0].setInvokeList[button].gameObject);
        GameHost.Step(30);
        return cmd;
    }

    // A row of the list (the first unless told) is tapped twice (selected, then used); its target comes next.
    static void UseTheFirstRow(BattleCommandMenu_V2 cmd, int index = 0)
    {
        GameObject row = cmd.listAndCharWindow.windowPrefabTag.areaItemPanelList[0].listItems[index].gameObject;
        GameHost.Tap(row);
        GameHost.Step(5);
        GameHost.Tap(row);
        GameHost.Step(30);
    }

    // The other members defend; then the fight is tapped and the round fought.
    static void TheOthersDefendAndTheRoundIsFought(BattleCommandMenu_V2 cmd)
    {
        for (int member = 1; member < 4 && !GameHost.BattleTopMenuWaits(); member++)
        {
            GameHost.Tap(cmd.windowControl.windowPrefabTag.prefabChildList[0].setInvokeList[3].gameObject);
            GameHost.Step(30);
        }
        Press(0);
        for (int i = 0; i < 100 && dq_battle.btlMainInfo.round == 0; i++) GameHost.Step();
        Assert.Equal(1, dq_battle.btlMainInfo.round);
    }

    // The hero's spell: the spell button opens the hero's battle spells (HOIMI, learnt at level 1, and MERA,
    // learnt here), MERA's row tapped twice casts it, the monster's button decides the target; the round casts it
    // on the monster.
    [Fact]
    public void TheHeroCastsTheTappedSpellOnTheTappedMonster()
    {
        OnTheField();
        User.LearnSpell(0, 1 << 2);
        Scout(2, 1);
        TheBattleUIIsIn();
        BattleCommandMenu_V2 cmd = HeroCommand(2);
        UseTheFirstRow(cmd, 1);
        GameHost.Tap(BattleGUIMenu.Get().EnemySelectMngr.areaItemPanel.listItems[0].gameObject);
        GameHost.Step(30);
        BattlePlayerCommand hero = BattleGUIMenu.Get().Process.GetPlayerMoves(0);
        Assert.Equal(BattleCommand.Spell, hero.command);
        Assert.Equal((int)ACTION_LIST_E.MERA, hero.subject);
        Assert.Equal(GROUP_ID.ENEMY01, hero.targetGroupId);

        TheOthersDefendAndTheRoundIsFought(cmd);
        Assert.Equal(ACTION_LIST_E.MERA, dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params.action_id);
        Assert.True(dq_battle.btlChrMan.GetAliveMonsters()[0].GetHp() < 30);
        RunToTheField();
    }

    // The round's play: each action of the round plays its sequence (the battle script's program 100 starts the
    // actor's control sequence from the default motion info: for the attack its hit, a wait of ten frames, then the
    // end), the round's messages stepped on at each hit (the hit's line opens the message window); the hero's tapped
    // attack plays its own, and its damage lands.
    [Fact]
    public void TheTappedAttackPlaysItsSequenceBeforeTheMessages()
    {
        OnTheField();
        Scout(2, 1);
        TheBattleUIIsIn();
        BattleCommandMenu_V2 cmd = HeroCommand(1);
        GameHost.Tap(BattleGUIMenu.Get().EnemySelectMngr.areaItemPanel.listItems[0].gameObject);
        GameHost.Step(30);
        TheOthersDefendAndTheRoundIsFought(cmd);
        int heroPlays = 0;
        for (int i = 0; i < 300 && !(heroPlays > 0 && btl_playseq.btlPlaySeq.IsExitTurn()); i++)
        {
            VIS_COMMAND_OBJ action = dq_battle.btlMainInfo.vis_com_obj;
            if (action != null && action.act_scene_id == 0 && action.action_tagid == ACTION_LIST_E.ATTACK
                && btl_playseq.btlPlaySeq.SearchSeq(BTL_PLAY_SEQ_ID.BPS_CTRL) == 1) heroPlays++;
            GameHost.Step();
        }
        Assert.True(heroPlays >= 9);
        Assert.True(btl_playseq.btlPlaySeq.IsExitTurn());
        Assert.True(MessageWindowManager.IsOpened());
        Assert.True(dq_battle.btlChrMan.GetAliveMonsters()[0].GetHp() < 30);
        RunToTheField();
    }

    // The hero's item: item 1 (its battle action YAKUSOU, a heal of one member) from the hero's items, used on
    // the second member (its face tapped); the round uses it up.
    [Fact]
    public void TheHeroUsesTheTappedItemOnTheTappedMember()
    {
        OnTheField();
        User.PartyItemData.GetItem(0, 1, 1);
        Scout(2, 1);
        TheBattleUIIsIn();
        BattleCommandMenu_V2 cmd = HeroCommand(0);
        UseTheFirstRow(cmd);
        GameHost.Tap(cmd.listAndCharWindow.windowPrefabTag.areaItemPanelList[2].listItems[1].gameObject);   // the second member's face
        GameHost.Step(30);
        BattlePlayerCommand hero = BattleGUIMenu.Get().Process.GetPlayerMoves(0);
        Assert.Equal(BattleCommand.Tools, hero.command);
        Assert.Equal(1, hero.subject);
        Assert.Equal(GROUP_ID.HEROES, hero.targetGroupId);
        Assert.Equal(1, hero.targetGroupListId);

        TheOthersDefendAndTheRoundIsFought(cmd);
        BTL_AI_PARAM used = dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params;
        Assert.Equal(ACTION_LIST_E.YAKUSOU, used.action_id);
        Assert.Equal(1, used.target_group_list_id);
        Assert.Equal(0, User.PartyItemData.GetItemCount(0));
        RunToTheField();
    }

    // The hero's tactics: the tactics button (setInvokeList 6) opens the tactics list, its third row (InochiDaijini)
    // tapped twice gives it to the hero; the round's hero chooses through the party AI under it (the AI file's
    // attack) and the save keeps the tactics.
    [Fact]
    public void TheHeroTakesTheTappedTacticsAndThePartyAIChooses()
    {
        OnTheField();
        Scout(2, 1);
        TheBattleUIIsIn();
        BattleCommandMenu_V2 cmd = HeroCommand(6);
        UseTheFirstRow(cmd, 2);
        Assert.Equal(BattleCommand.Strategy, BattleGUIMenu.Get().Process.GetPlayerMoves(0).command);

        TheOthersDefendAndTheRoundIsFought(cmd);
        BTL_AI_PARAM hero = dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params;
        Assert.Equal(PLAYER_AI_TYPE.LIFE, hero.playerAIType);
        Assert.Equal((int)PLAYER_AI_TYPE.LIFE, User.GetTactics(0));
        Assert.True(dq_battle.btlChrMan.GetAliveMonsters()[0].GetHp() < 30);
        RunToTheField();
    }

    // Monster 2 (unit 102: 30 HP, 300 exp, 10 gold): the members choose through the party AI
    // (bin/playerai02.bin), the party wins, each living member gets the
    // 300 exp (a level up or more by the shipped exp table), the gold is paid; the after-battle
    // results show them, then the field comes back.
    [Fact]
    public void VictoryGivesExpALevelUpAndGold()
    {
        OnTheField();
        Scout(2, 1);
        int money = User.Money;
        int level = User.GetLevel(0);
        uint exp = User.GetUnitParamCharaID(0).GetExp();
        Assert.Single(dq_battle.btlChrMan.GetAliveMonsters());
        TheBattleUIIsIn();
        Press(0);
        for (int i = 0; i < 100 && dq_battle.btlMainInfo.round == 0; i++) GameHost.Step();
        // The first round: the hero, on the new game's automatic tactic, took the party AI's choice (the attack).
        BTL_AI_PARAM hero = dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params;
        Assert.NotEqual(PLAYER_AI_TYPE.NULL, hero.playerAIType);
        Assert.True(dq_battle.btlChrMan.GetAliveMonsters()[0].GetHp() < 30);

        RunToTheField();
        // The rounds' lines (100: an attack, 101: its hurt), the victory line (311: the monster is dead), then the
        // results, page by page: the exp (130: to more than one member, 131: to one), the hero's levels (20: more than
        // one), its stats' message (30) with its level-up window slid in (max HP's label 62211), the spell it learnt
    // (17: MERA at level 2, bin_ext/magiclist3.bin), ... the gold (13).
        Assert.Contains("100", Pages);
        Assert.Contains("101", Pages);
        string[] results = Pages.SkipWhile(page => page != "311").ToArray();
        Assert.Equal("311", results[0]);
        Assert.Contains(results[1], new[] { "130", "131" });
        Assert.Equal(new[] { "20", "30", "level-up window: 62211", "17" }, results.Skip(2).Take(4));
        Assert.Equal("13", results.Last());

        Assert.Equal(BTL_ROUND_RESULT.WIN, dq_battle.BtlResult.GetResultCode());
        Assert.Equal(money + 10, User.Money);
        Assert.Equal(exp + 300, User.GetUnitParamCharaID(0).GetExp());
        Assert.True(User.GetLevel(0) > level);
        Assert.NotEqual(0, User.IsLearningSpell(0, 1 << 2));
    }

    // Four of monster 3 (unit 901: 60 HP, power 20) wipe the party out: the defeat step brings it
    // back to life and takes half its money, and the field resumes.
    [Fact]
    public void LossHealsThePartyAndTakesHalfItsMoney()
    {
        OnTheField();
        User.Money = 101;
        Scout(3, 4);

        RunToTheField();

        Assert.Equal(BTL_ROUND_RESULT.LOSE, dq_battle.BtlResult.GetResultCode());
        Assert.True(User.GetHp(0) > 0);
        Assert.Equal(51, User.Money);
    }

    // An event battle (the event's call RunDqEventBattle, then btl_cmn's event encounter) fights the
    // group the event battle table gives its tile: unit 901, then two of unit 101.
    [Fact]
    public void EventBattleFightsItsGroup()
    {
        OnTheField();
        user_param.HealPartyAllParamAll(3);
        dq_ctrl_ext.RunDqEventBattle(new EV_BTL_INFO_SET { tile_no = EV_BTL.EV_BTL_SRAIM });
        Assert.True(btl_cmn.EventEncount());
        IntoTheBattle();

        Assert.Equal(3, dq_battle.btlChrMan.GetAliveMonsters().Count);
        Assert.Equal(901, dq_battle.btlChrMan.GetCharaInfoPtrGroupList(GROUP_ID.MONSTER_A, 0).unit_id);
        Assert.Equal(101, dq_battle.btlChrMan.GetCharaInfoPtrGroupList(GROUP_ID.MONSTER_A + 1, 1).unit_id);
        TheBattleUIIsIn();

        RunToTheField();
    }
}
