using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's hit, from the encounter tile of e01 (README's Battle: a drag to the right of the pad's centre, then
/// fight and the message window, a tap a page): the party's battle places, the defence's cut of a hit, the hit's
/// effect and its damage pop-up, a heal's pop-up, a poisoning carried into the next battle, a guard's line, a member's
/// threaten, a cowering monster's lost turn, a face tapped before the member choice is shown.
/// </summary>
[Collection(GameHostCollection.Name)]
public class BattleHitJobTests
{
    // Where the battle's start puts the monsters it puts the party at its places on the battle map's angle (two
    // members: 20 either side of its middle, 100 before its origin), not where they stood on the field, and shows them
    // there (a member's death motion plays only on a shown one); the field's controls are hidden meanwhile (a tap at the
    // fight's place is not the minimap's); the walk after the battle goes on from the hero's field place.
    [Fact]
    public void ThePartyStandsAtItsBattlePlaces()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dqCScene scene = dq_main.GetActiveScene();
        BattleShowJobTests.WalkOntoTheTile();
        Vector3 walked = scene.GetCharacter(user_param.GetPartyCharaID(0)).GetPosition();
        GameHost.Tap(new Vector2(810f, 520f));      // README's fight, early: on the walk the minimap's panel, hidden in the battle
        for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits(); i++) GameHost.FightOrPage();
        Assert.True(GameHost.BattleTopMenuWaits());
        Assert.Equal(new Vector3(-20f, 0f, -100f), scene.GetCharacter(user_param.GetPartyCharaID(0)).GetPosition());
        Assert.Equal(new Vector3(20f, 0f, -100f), scene.GetCharacter(user_param.GetPartyCharaID(1)).GetPosition());
        Assert.True(scene.IsActive(SCNID.CHARA, user_param.GetPartyCharaID(1)));     // shown before his first action
        for (int i = 0; i < 1500 && !dq_main.IsWalkLoop(); i++) GameHost.FightOrPage();
        Assert.True(dq_main.IsWalkLoop());
        GameHost.Step(5);
        Assert.Equal(walked, scene.GetCharacter(user_param.GetPartyCharaID(0)).GetPosition());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The hero's attack (fight tapped): at its hit (the play's BPS_IMPACT) the hit's effect (a copy of effect/ts_hit.chr)
    // plays its motion on the monster's side, and the damage's pop-up shows over the monster the damage the action's
    // script computed (the damage in the action's target info).
    [Fact]
    public void TheHitShowsItsEffectAndItsDamage()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dqCScene scene = dq_main.GetActiveScene();
        BattleShowJobTests.WalkOntoTheTile();
        System.Func<BattleDamagePop.DamageScore> pop = () => dq_btleffect.dmgPopManager == null || BattleShowJobTests.HeroAttack() == null ? null
            : dq_btleffect.dmgPopManager.damageScores.Find(s => s.chr_id == BattleShowJobTests.HeroAttack().target_info[0].target_scene_id);
        for (int i = 0; i < 1500 && !dq_main.IsWalkLoop() && BattleShowJobTests.HeroAttack() == null; i++) GameHost.FightOrPage();
        BattleDamagePop.DamageScore before = pop();     // a member's hit on the same monster may still show
        for (int i = 0; i < 300 && BattleShowJobTests.HeroAttack() != null && pop() == before; i++) GameHost.FightOrPage();
        BattleDamagePop.DamageScore shown = pop();
        Assert.NotNull(shown);
        Assert.NotSame(before, shown);
        BTL_ACTION_TARGETINFO target = BattleShowJobTests.HeroAttack().target_info[0];
        Assert.True(target.add_point > 0);
        Assert.Equal(-target.add_point, shown.vol);
        Assert.Equal(HITSCORE.DMG, shown.attr);
        Vector3 at = scene.GetCharacter(target.target_scene_id).GetPosition();
        CCharacter2 effect = System.Array.Find(dq_battle.btlMainInfo.chr_hiteffect, c => c != null && c.IsEnable() && c.GetPosition() == at);
        Assert.NotNull(effect);
        Assert.Equal("ダメージ", effect.unityCharacter.GetMotionName());
        for (int i = 0; i < 60 && effect.IsEnable(); i++) GameHost.Step();
        Assert.False(effect.IsEnable());                // its motion played through
        for (int i = 0; i < 1500 && !dq_main.IsWalkLoop(); i++) GameHost.FightOrPage();
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // A heal's amount pops up as a hit's damage does: the members defend until a monster has hurt one, then the hero
    // casts HOIMI on him (his button, spell, the row tapped twice, the member's face); at the heal's hit (its play's
    // BPS_IMPACT) the pop-up over the member shows what the heal's script gave him.
    [Fact]
    public void AHealShowsItsAmount()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        BattleShowJobTests.WalkOntoTheTile();
        int hurt = -1;
        for (int turn = 0; turn < 20 && hurt < 0 && ActionScriptJobTests.UntilTheTopMenuWaits(); turn++)
        {
            for (int m = 1; m >= 0; m--)
                if (dq_battle.btlChrMan.GetCharaInfoPtrScene(m).GetHp() < dq_battle.btlChrMan.GetCharaInfoPtrScene(m).GetHpMax()) hurt = m;
            if (hurt < 0) ActionScriptJobTests.HerosTurn(3, 0);
        }
        Assert.True(hurt >= 0);
        BTL_ACTION_TARGETINFO heal = ActionScriptJobTests.HerosTurn(2, hurt);
        Assert.Equal(ACTION_LIST_E.HOIMI, dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params.action_id);
        Assert.Equal(BTL_DMG_REACT.HEAL, heal.reaction);
        System.Func<BattleDamagePop.DamageScore> pop = () => dq_btleffect.dmgPopManager.damageScores.Find(s => s.chr_id == hurt && s.attr == HITSCORE.HEAL);
        for (int i = 0; i < 300 && pop() == null && !GameHost.BattleTopMenuWaits(); i++)
        {
            if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint()); else GameHost.Step();
        }
        Assert.NotNull(pop());
        Assert.True(heal.add_point > 0);
        Assert.Equal(heal.add_point, pop().vol);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // After a round's HOIMI on member 1, the next round's spell list waits for its row: a face tapped then (the hero's,
    // one not chosen before) decides nothing, as the member choice is not shown: the hero has no command yet. HOIMI's
    // row tapped twice shows the member choice, and the same face then decides.
    [Fact]
    public void AFaceTappedWhileTheSpellListWaitsSetsNoCommand()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        BattleShowJobTests.WalkOntoTheTile();
        Assert.True(ActionScriptJobTests.UntilTheTopMenuWaits());
        ActionScriptJobTests.HerosTurn(2, 1);
        Assert.Equal(ACTION_LIST_E.HOIMI, dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params.action_id);
        Assert.True(ActionScriptJobTests.UntilTheTopMenuWaits());
        GameHost.Tap(new Vector2(150, 170));    // the hero's button, spell, the hero's face
        GameHost.Step(30);
        GameHost.Tap(new Vector2(620, 280));
        GameHost.Step(30);
        GameHost.Tap(new Vector2(120, 590));
        GameHost.Step(30);
        Assert.False(BattleGUIMenu.Get().Process.GetPlayerMoves(0).isSetted);
        GameHost.Tap(new Vector2(140, 310));
        GameHost.Step(5);
        GameHost.Tap(new Vector2(140, 310));
        GameHost.Step(30);
        GameHost.Tap(new Vector2(120, 590));
        GameHost.Step(30);
        Assert.Equal(BattleCommand.Spell, BattleGUIMenu.Get().Process.GetPlayerMoves(0).command);
        Assert.Equal(0, BattleGUIMenu.Get().Process.GetPlayerMoves(0).targetGroupListId);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // HOIMI's row tapped twice shows the member choice; back (900,600) returns to the list, whose same row tapped twice
    // shows the member choice again, and member 1's face then gives the hero the spell on him.
    [Fact]
    public void TheSameSpellRowChosenAgainAfterTheBackSetsTheSpellOnTheMember()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        BattleShowJobTests.WalkOntoTheTile();
        Assert.True(ActionScriptJobTests.UntilTheTopMenuWaits());
        GameHost.Tap(new Vector2(150, 170));    // the hero's button, spell, the row twice, back
        GameHost.Step(30);
        GameHost.Tap(new Vector2(620, 280));
        GameHost.Step(30);
        System.Action twice = () => { GameHost.Tap(new Vector2(140, 310)); GameHost.Step(5); GameHost.Tap(new Vector2(140, 310)); GameHost.Step(30); };
        twice();
        GameHost.Tap(new Vector2(900, 600));
        GameHost.Step(30);
        twice();                                // the row again, then member 1's face
        GameHost.Tap(new Vector2(220, 590));
        GameHost.Step(30);
        Assert.Equal(BattleCommand.Spell, BattleGUIMenu.Get().Process.GetPlayerMoves(0).command);
        Assert.Equal(1, BattleGUIMenu.Get().Process.GetPlayerMoves(0).targetGroupListId);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The open message window's page, once typed out, into the pages (a line each); a tap pages on.
    private static void ReadThePage(System.Collections.Generic.List<string> pages)
    {
        GameHost.Step(10);
        pages.AddRange(MessageWindowManager.Instance.WindowControl.targetMessageArea.text.Split('\n'));
        GameHost.Tap(GameHost.MessageWindowTapPoint());
    }

    // The damage pop-ups over the party's members not yet counted (the monsters' hits), each with whether its member
    // defends this round, into the lists.
    private static void CountHits(System.Collections.Generic.HashSet<BattleDamagePop.DamageScore> seen,
        System.Collections.Generic.List<int> defended, System.Collections.Generic.List<int> not)
    {
        if (dq_btleffect.dmgPopManager == null) return;
        foreach (BattleDamagePop.DamageScore s in dq_btleffect.dmgPopManager.damageScores)
        {
            if (s.chr_id >= 4 || !seen.Add(s)) continue;
            (btl_chrinfo.is_defence_now(dq_battle.btlChrMan.GetCharaInfoPtrScene(s.chr_id)) ? defended : not).Add(-s.vol);
        }
    }

    // The monsters (all of one power) hit the two members (of one defence). In the first four rounds both members
    // defend (the hero's button, defend for him, then for member 1, then fight); then they fight it out (fight: their
    // tactics attack). A defending member takes the guard's cut (half, at tension level 0): the same hit does less on
    // the defending members than on the members who are not: in full 1 to 3 from the monsters' power, mostly 2 (the
    // fought rounds' hits are counted too, but the battle may end before a monster hits in them), defended 1.
    [Fact]
    public void ADefendingMemberTakesLessFromTheSameHit()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        BattleShowJobTests.WalkOntoTheTile();
        var seen = new System.Collections.Generic.HashSet<BattleDamagePop.DamageScore>();
        var defended = new System.Collections.Generic.List<int>();
        var not = new System.Collections.Generic.List<int>();
        for (int round = 0; round < 4; round++)
        {
            for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits(); i++)
            {
                if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint()); else GameHost.Step();
                CountHits(seen, defended, not);
            }
            BattleTopMenu_V2 top = BattleTopMenu_V2.Get();
            GameHost.Tap(top.windowControl.windowPrefabTag.prefabChildList[1].gameObject);     // the hero's button
            GameHost.Step(30);
            for (int m = 0; m < 2; m++)
            {
                GameHost.Tap(BattleCommandMenu_V2.Get().windowControl.windowPrefabTag.prefabChildList[0].setInvokeList[3].gameObject);   // defend
                GameHost.Step(30);
            }
            Assert.True(GameHost.BattleTopMenuWaits());
            GameHost.Tap(top.windowControl.windowPrefabTag.setInvokeList[0].gameObject);     // fight
        }
        for (int i = 0; i < 3000 && !dq_main.IsWalkLoop(); i++) { GameHost.FightOrPage(); CountHits(seen, defended, not); }
        Assert.True(dq_main.IsWalkLoop());
        Assert.True(defended.Count >= 4);
        Assert.True(defended.Average() < 1.5);       // cut to half: 1 (a critical hit's 2 at most once in a while)
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Battles on the tile (ArenaRankJobTests') until a member is poisoned (monster 4's DOKU_ATTACK; the save keeps it):
    // in the next battle his unit is poisoned from its start.
    [Fact]
    public void APoisonedMemberStartsTheNextBattlePoisoned()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        ArenaRankJobTests.FightUntilAMemberIsPoisoned();
        int member = ArenaRankJobTests.PoisonedMember();
        Assert.True(member >= 0, "nobody poisoned");
        ArenaRankJobTests.WalkOnTheTile();
        for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits(); i++) GameHost.FightOrPage();
        Assert.True(GameHost.BattleTopMenuWaits());
        BTL_CHARA_INFO unit = dq_battle.btlChrMan.GetCharaInfoPtrScene(dq_main.SaveData.UserData.GetPartyOrder(member));
        Assert.NotEqual(0L, unit.ai_params.status_flag & ArenaRankJobTests.Poison);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Battles on the tile (ArenaRankJobTests') until monster 4 has played its DOKU_ATTACK: the message window's pages of
    // that battle show its lines, 104 as it is done (actmsg_4.txt), then its target's (105 hurt, 107 missed), also for a
    // round's first action, and 115 for the member it poisons (acteffmsg_2.txt, the effect DOKU).
    [Fact]
    public void AMonster4sAttackShowsItsLines()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        var pages = new System.Collections.Generic.List<string>();
        bool played = false;
        for (int battle = 0; battle < 30 && !played; battle++)
        {
            pages.Clear();
            ArenaRankJobTests.WalkOnTheTile();
            for (int i = 0; i < 3000 && !dq_main.IsWalkLoop(); i++)
            {
                VIS_COMMAND_OBJ playing = dq_battle.btlMainInfo.vis_com_obj;
                played |= playing != null && playing.action_tagid == ACTION_LIST_E.DOKU_ATTACK;
                if (GameHost.MessageButton("Buttons2/Right") != null) GameHost.Tap(GameHost.MessageButton("Buttons2/Right"));
                else if (!GameHost.BattleTopMenuWaits() && MessageWindowManager.IsOpened()) ReadThePage(pages);
                else GameHost.FightOrPage();
            }
        }
        Assert.True(played, "no DOKU_ATTACK");
        Assert.Contains("104", pages);
        Assert.Contains("115", pages);
        Assert.All(pages.Select((p, k) => k).Where(k => pages[k] == "104"), k => Assert.Contains(pages.Skip(k).FirstOrDefault(p => p != "104"), new[] { "105", "107" }));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // A round in which both members defend (the hero's button, defend for him, then for member 1, then fight): GUARD's
    // script only ends it (行動終了), and its line, 108 as it is done (actmsg_4.txt), shows among the round's pages.
    [Fact]
    public void ADefendingMembersRoundShowsTheGuardsLine()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        BattleShowJobTests.WalkOntoTheTile();
        for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits(); i++) GameHost.FightOrPage();
        ActionScriptJobTests.HerosTurn(3, 0);
        var pages = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 1500 && !GameHost.BattleTopMenuWaits() && !dq_main.IsWalkLoop(); i++)
        {
            if (MessageWindowManager.IsOpened()) ReadThePage(pages); else GameHost.Step();
        }
        Assert.Contains("108", pages);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The top menu's threaten (its third button): the hero takes the party's threaten (THREATEN_P, battle_cmd), the
    // round's AI judges it (CMonsterAI._checkPlayerThreaten: the monsters answer by the threat table's row of their
    // frighten, the first threatening member keeps his turn) and the round plays; the battle is then fought to its end.
    [Fact]
    public void AMembersThreatenPlaysItsRound()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        BattleShowJobTests.WalkOntoTheTile();
        for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits(); i++) GameHost.FightOrPage();
        Assert.True(GameHost.BattleTopMenuWaits());
        GameHost.Tap(BattleTopMenu_V2.Get().windowControl.windowPrefabTag.setInvokeList[2].gameObject);     // threaten
        BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrScene(0);
        for (int i = 0; i < 60 && hero.ai_params.action_id != ACTION_LIST_E.THREATEN_P; i++) GameHost.Step();
        Assert.Equal(ACTION_LIST_E.THREATEN_P, hero.ai_params.action_id);
        for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits() && !dq_main.IsWalkLoop(); i++)
        {
            if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint()); else GameHost.Step();
        }
        Assert.Equal(exceptions, GameHost.Exceptions);
        for (int i = 0; i < 1500 && !dq_main.IsWalkLoop(); i++) GameHost.FightOrPage();
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // Battles on the tile (ArenaRankJobTests'), each opened by the threaten, until a monster cowers (its answer SURPRISED:
    // the end status SUKUMI, its line 724, in a quarter of the answers): in the threaten's round no action of that
    // monster plays (the battle's playing command read each frame), and the save's battle data counts the cower.
    [Fact]
    public void ACoweringMonsterDoesNotActInTheThreatensRound()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        int sukumi = dq_main.SaveData.BattleData.odokasu_sukumi_num;
        var pages = new System.Collections.Generic.List<string>();
        var cowered = new System.Collections.Generic.HashSet<int>();
        var acted = new System.Collections.Generic.HashSet<int>();
        for (int battle = 0; battle < 20 && cowered.Count == 0; battle++)
        {
            pages.Clear();
            acted.Clear();
            ArenaRankJobTests.WalkOnTheTile();
            for (int i = 0; i < 600 && !GameHost.BattleTopMenuWaits(); i++) GameHost.FightOrPage();
            GameHost.Tap(BattleTopMenu_V2.Get().windowControl.windowPrefabTag.setInvokeList[2].gameObject);     // threaten
            for (int i = 0; i < 1500 && !GameHost.BattleTopMenuWaits() && !dq_main.IsWalkLoop(); i++)
            {
                VIS_COMMAND_OBJ playing = dq_battle.btlMainInfo.vis_com_obj;
                if (playing != null && playing.act_scene_id >= 4 && playing.end_status == BTL_END_STAT.SUKUMI) cowered.Add(playing.act_scene_id);
                else if (playing != null && playing.act_scene_id >= 4 && playing.end_status == BTL_END_STAT.NONE) acted.Add(playing.act_scene_id);
                if (MessageWindowManager.IsOpened()) ReadThePage(pages); else GameHost.Step();
            }
            ArenaRankJobTests.Fight();
        }
        Assert.NotEmpty(cowered);
        Assert.Contains("724", pages);
        Assert.Empty(cowered.Intersect(acted));
        Assert.True(dq_main.SaveData.BattleData.odokasu_sukumi_num > sukumi);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
