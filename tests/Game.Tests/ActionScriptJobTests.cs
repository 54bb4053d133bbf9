using UnityEngine;
using Xunit;

// Actions by the first commit's numbers, their effects through the action scripts (README's start, in a process of
// its own).
[Collection(GameHostCollection.Name)]
public class ActionScriptJobTests
{
    static CUserData User { get { return dq_main.SaveData.UserData; } }

    static BattleTopMenu_V2 Top { get { return BattleTopMenu_V2.Get(); } }

    // The top menu waits for the party's command (its run button slid in), the battle's pages tapped on till then;
    // false when the battle is over.
    internal static bool UntilTheTopMenuWaits()
    {
        for (int i = 0; i < 600 && !dq_main.IsWalkLoop(); i++)
        {
            if (GameHost.BattleTopMenuWaits()) return true;
            if (MessageWindowManager.IsOpened()) { GameHost.Step(10); GameHost.Tap(GameHost.MessageWindowTapPoint()); }
            else GameHost.Step();
        }
        return false;
    }

    // The hero's command (the command menu's button: 0 item, 1 attack, 2 spell, 3 defend) on the list's first row and
    // its target (a member's face, or the monster's button); the others defend, then fight. The round's play is
    // watched: the hero's action's first target as its play holds it (a hit before his, the monster's, opens the
    // message window with its line as the plays go on).
    internal static BTL_ACTION_TARGETINFO HerosTurn(int button, int member)
    {
        GameHost.Tap(Top.windowControl.windowPrefabTag.prefabChildList[1].gameObject);     // the hero's button
        GameHost.Step(30);
        BattleCommandMenu_V2 cmd = BattleCommandMenu_V2.Get();
        GameHost.Tap(cmd.windowControl.windowPrefabTag.prefabChildList[0].setInvokeList[button].gameObject);
        GameHost.Step(30);
        if (button == 0 || button == 2)
        {
            GameObject row = cmd.listAndCharWindow.windowPrefabTag.areaItemPanelList[0].listItems[0].gameObject;
            GameHost.Tap(row);
            GameHost.Step(5);
            GameHost.Tap(row);
            GameHost.Step(30);
            GameHost.Tap(new Vector2(120 + 100 * member, 590));
            GameHost.Step(30);
        }
        else if (button == 1)
        {
            GameHost.Tap(BattleGUIMenu.Get().EnemySelectMngr.areaItemPanel.listItems[0].gameObject);
            GameHost.Step(30);
        }
        for (int m = 1; m < 4 && !GameHost.BattleTopMenuWaits(); m++)
        {
            GameHost.Tap(cmd.windowControl.windowPrefabTag.prefabChildList[0].setInvokeList[3].gameObject);   // defend
            GameHost.Step(30);
        }
        GameHost.Tap(Top.windowControl.windowPrefabTag.setInvokeList[0].gameObject);     // fight
        BTL_ACTION_TARGETINFO seen = null;
        for (int i = 0; i < 300 && (seen == null || !MessageWindowManager.IsOpened()); i++)
        {
            VIS_COMMAND_OBJ play = dq_battle.btlMainInfo.vis_com_obj;
            if (play != null && play.act_scene_id == 0 && play.target_idnum > 0) seen = play.target_info[0];
            GameHost.Step();
        }
        return seen;
    }

    // The chest's herb (item 1, to the hero), then the walk onto the encounter tile: a battle with monster 1. Each turn
    // the hero's command: while the monster has hurt no member, all defend; a hurt member takes HOIMI, the next one
    // the herb; then the hero attacks. Each result comes from the action's script (bin_ext/actinfo_2.txt) that the
    // analysis runs: HOIMI's and the herb's heal calls (their damage entries' 30-40) fill the few HP the monster
    // took, the attack's damage call takes the hero's power against the monster's defence off its HP.
    [Fact]
    public void TheAttackHoimiAndTheHerbWorkThroughTheirScripts()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Hold(new Vector2(150, 250), 20);      // to the chest (README's walk), its balloon
        GameHost.Hold(new Vector2(50, 150), 15);
        GameHost.Hold(new Vector2(65, 202), 24);
        GameHost.Tap(new Vector2(491, 320));
        GameHost.Step(60);
        Assert.Equal(1, User.PartyItemData.GetItemListNo(0, 0));
        GameHost.Hold(new Vector2(150, 50), 20);       // down, clear of the field monster (z 100 or -100), then to the tile
        for (int i = 0; i < 20 && !dq_main.IsBattleMode(); i++) GameHost.Hold(new Vector2(250, 150), 20);
        Assert.Equal(btl_cmn.ENCOUNT_TYPE.RANDOM, btl_cmn.GetEncountType());
        GameHost.Step(2);
        BTL_CHARA_INFO monster = dq_battle.btlChrMan.GetAliveMonsters()[0];
        bool hoimi = false, herb = false;
        for (int turn = 0; turn < 20 && !herb && UntilTheTopMenuWaits(); turn++)
        {
            int hurt = -1;
            for (int m = 1; m >= 0; m--)
                if (dq_battle.btlChrMan.GetCharaInfoPtrScene(m).GetHp() < dq_battle.btlChrMan.GetCharaInfoPtrScene(m).GetHpMax()) hurt = m;
            if (hurt < 0)
            {
                HerosTurn(3, 0);
                continue;
            }
            BTL_ACTION_TARGETINFO heal = HerosTurn(hoimi ? 0 : 2, hurt);
            Assert.Equal(hoimi ? ACTION_LIST_E.YAKUSOU : ACTION_LIST_E.HOIMI, dq_battle.btlChrMan.GetCharaInfoPtrScene(0).ai_params.action_id);
            Assert.Equal(BTL_DMG_REACT.HEAL, heal.reaction);    // from its HP then (result_point) to the full
            Assert.Equal(dq_battle.btlChrMan.GetCharaInfoPtrScene(hurt).GetHpMax(), heal.result_point + heal.add_point);
            if (hoimi) herb = true; else hoimi = true;
        }
        Assert.True(herb);
        Assert.Equal(0, User.PartyItemData.GetItemCount(0));
        Assert.True(UntilTheTopMenuWaits());
        BTL_CHARA_INFO hero = dq_battle.btlChrMan.GetCharaInfoPtrScene(0);
        float dmg = (hero.sts_param.power[1] - monster.sts_param.defence[1] * 0.5f) * 0.5f;
        int hp = monster.GetHp();
        HerosTurn(1, 0);
        Assert.Equal(ACTION_LIST_E.ATTACK, hero.ai_params.action_id);
        Assert.InRange(hp - monster.GetHp(), (int)(dmg - dmg / 16f - 1f), (int)(dmg + dmg / 16f + 2f));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The spell screen's row (the hero's field spells: HOIMI, TOHEROSU, RULA, WHITLE), tapped twice.
    static void CastTheHerosFieldSpell(int row)
    {
        GameHost.OpenMenu();
        GameHost.Tap(new Vector2(820, 500));    // spells
        GameHost.Step(30);
        GameHost.Tap(new Vector2(260, 460 - 60 * row));
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460 - 60 * row));
        GameHost.Step(30);
    }

    // RULA (learnt at level 1) from the spell screen, after the door (e01 entered again: the map table opens its RULA
    // destination c03): its destination list shows, the first row tapped twice decides it, and the spell is its
    // caster's (FieldMagic's check_rula_ability(258)): the hero pays its MP (1), the menu ends with the warp to c03.
    [Fact]
    public void RulaFromTheSpellScreenIsCastByItsCaster()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Hold(new Vector2(150, 50), 21);       // down on the pad to the door, then its balloon
        GameHost.Tap(new Vector2(480, 324));
        for (int i = 0; i < 600 && !(mloop.GetNowInitArg().EventNo == 1101 && dq_main.IsWalkLoop()); i++) GameHost.Step();
        GameHost.Step(30);
        CastTheHerosFieldSpell(2);
        GameHost.Tap(new Vector2(260, 460));    // the first destination
        GameHost.Step(10);
        GameHost.Tap(new Vector2(260, 460));
        for (int i = 0; i < 100 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.Equal(258, normal_cmd.spell_action_id);
        Assert.Equal(DQ_CMDENDACT.DQ_CMDENDACT_RULA, dq_menu.DQCmdArg.endact);
        Assert.Equal(dq_mapinfo.SearchMapNo("c03"), dq_menu.DQCmdArg.endvol[0]);
        Assert.Equal(User.GetMpMax(0) - 1, User.GetMp(0));
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // WHITLE (learnt at level 1) from the spell screen: e01 boots no battle (its map table entry), so the whistle
    // fails and says so (the nothing action's line on the hero), paged by taps on the pad under the spell list; the list
    // is back, and its close returns to the walk through the return's check of the whistle (normal_cmd's
    // spell_action_id == 257, which the whistle's action set).
    [Fact]
    public void TheWhistlesActionReachesItsCheck()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CastTheHerosFieldSpell(3);
        for (int k = 0; k < 3; k++)
        {
            GameHost.Step(40);
            GameHost.Tap(new Vector2(150, 127));
        }
        GameHost.Step(30);
        Assert.Equal("k_fld_spell_sel", dq_menu.GetMenuCtrlIF().GetDef().name);
        GameHost.Tap(new Vector2(900, 520));    // close
        for (int i = 0; i < 100 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.Equal(257, normal_cmd.spell_action_id);
        Assert.False(fldcmd_tactics.successACTION_WHITLE);
        Assert.True(dq_main.IsWalkLoop());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
