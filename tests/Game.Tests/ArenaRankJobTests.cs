using UnityEngine;
using Xunit;

/// <summary>
/// The arena's rank from the walk (e01's program 1311 at its point (-40, 0, 40)): the rank's three battles, one after
/// another while the team wins, and the prize after the third. A member poisoned on e01's encounter tile (monster 4's
/// poison attack), cured at the church.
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

    // e01's villagers (its disposition: unique id 50 as scene character 64, unique id 10 as 65): an event script's
    // _GET_VILL_UNIQUE for scene character 64 writes unique id 50 to its variable, the reverse of _GET_VILL_CHARAID.
    [Fact]
    public void AVillagersUniqueIdIsFoundByItsSceneCharacter()
    {
        GameHost.Field();
        ScriptStack stack = new ScriptStack(8);
        stack.SetPos(1);
        stack.PushInt(64);
        stack.PushStackIdx(0);
        stack.SetPos(1);
        int retry = 0;
        new ScriptExtFunctionCode()._GET_VILL_UNIQUE(stack, 2, ref retry, null);
        Assert.Equal(50, stack.Ref(0).GetInt());
    }

    internal const long Poison = 1L << (int)ACTION_STATUS_E.POISON;

    /// <summary>The party order of the first member standing and poisoned (whom the church cures), else -1.</summary>
    internal static int PoisonedMember()
    {
        CUserData user = dq_main.SaveData.UserData;
        for (int n = 0; n < 4 && user.GetPartyOrder(n) >= 0; n++)
        {
            DQ_PERSON_STATUS_PARAM member = user.GetUnitParamCharaID(user.GetPartyOrder(n));
            if (member.GetHp() > 0 && member.CheckStatusInfo(Poison) != 0) return n;
        }
        return -1;
    }

    /// <summary>The church's screen until done: the first of the objects that is up, else the message window, every
    /// tenth frame; yes to a question.</summary>
    private static void Church(System.Func<bool> done, params string[] taps)
    {
        for (int i = 0; i < 600 && !done(); i++)
        {
            GameObject tap = null;
            foreach (string path in taps)
            {
                Transform t = SubMenuPrefabs.Instance.shopRoot.transform.Find(path);
                if (tap == null && GameHost.Shown(t) != null && t.GetComponent<BoxCollider>().enabled) tap = t.gameObject;
            }
            if (i % 10 != 9) GameHost.Step();
            else if (GameHost.MessageButton("Buttons2/Left") != null) GameHost.Tap(GameHost.MessageButton("Buttons2/Left"));
            else if (tap != null && (i / 10 % 2 == 0 || !MessageWindowManager.IsOpened())) GameHost.Tap(tap);
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        Assert.True(done());
    }

    /// <summary>A battle played to its end as a user plays it: fight, the message window's pages, no to a level-up's
    /// skill points.</summary>
    internal static void Fight()
    {
        for (int i = 0; i < 3000 && !dq_main.IsWalkLoop(); i++)
        {
            if (GameHost.MessageButton("Buttons2/Right") != null) GameHost.Tap(GameHost.MessageButton("Buttons2/Right"));
            else GameHost.FightOrPage();
        }
    }

    /// <summary>Walks to the game's x, then z, fighting the battles on the way.</summary>
    private static void WalkTo(float x, float z)
    {
        for (int i = 0; i < 10 && (Mathf.Abs(x - Hero.GetPosition().x) > 1f || Mathf.Abs(z - Hero.GetPosition().z) > 1f); i++)
        {
            float dx = Mathf.Sign(x - Hero.GetPosition().x);
            GameHost.Walk(dx, 0f, () => dq_main.MainLoopMode == LM.LM_WALK && (x - Hero.GetPosition().x) * dx > 1f);
            float dz = Mathf.Sign(z - Hero.GetPosition().z);
            GameHost.Walk(0f, -dz, () => dq_main.MainLoopMode == LM.LM_WALK && (z - Hero.GetPosition().z) * dz > 1f);
            Fight();
        }
    }

    /// <summary>On e01's encounter tile, to the game's -x and away from the nearer z wall, up to the next battle: along the
    /// -x wall, never into its corner, where the hero stops and no step brings a battle.</summary>
    internal static void WalkOnTheTile()
    {
        GameHost.Walk(-0.7f, 0.7f * Mathf.Sign(Hero.GetPosition().z), () => dq_main.MainLoopMode == LM.LM_WALK);
    }

    /// <summary>Battles on the tile (monster 1 and monster 4, whose every action is DOKU_ATTACK: a hit, then poison), a
    /// level-up's skill points kept, until a member is poisoned (30 battles at most).</summary>
    internal static void FightUntilAMemberIsPoisoned()
    {
        for (int battle = 0; battle < 30 && PoisonedMember() < 0; battle++)
        {
            WalkOnTheTile();
            Fight();
        }
    }

    // Battles on e01's encounter tile until a member is poisoned; then to the priest (-40, 0, 0), his balloon, the
    // greeting, cure (the top menu's Poison), each poisoned member: cured for 10 G. The cure of the hero again (nobody
    // poisoned) says he needs none and takes no gold.
    [Fact]
    public void AMemberPoisonedInBattleIsCuredAtTheChurch()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        FightUntilAMemberIsPoisoned();
        int member = PoisonedMember();
        Assert.True(member >= 0, "nobody poisoned");

        WalkTo(-40f, 0f);
        Assert.True(FieldGUIManager.GUIBalloon.IsDisplay(0), "a balloon, hero at " + Hero.GetPosition());
        Vector3 at = FieldGUIManager.GUIBalloon.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        int gold = user.Money;
        const string menu = "Church/TopMenu/ChurchTopMenu(Clone)/", treat = "Church/Treat/ChurchTreat(Clone)/Char";
        for (int cured = 0; cured < 4 && member >= 0; cured++, member = PoisonedMember())
        {
            int now = member;
            Church(() => user.GetUnitParamCharaID(user.GetPartyOrder(now)).CheckStatusInfo(Poison) == 0, menu + "Poison", treat + (now + 1));
            Assert.Equal(gold - 10 * (cured + 1), user.Money);
        }
        Assert.Equal(-1, PoisonedMember());
        gold = user.Money;
        string who = treat + "1";
        // The message, then the cure's screen again, the hero.
        for (int i = 0; i < 60 && GameHost.Shown(SubMenuPrefabs.Instance.shopRoot.transform.Find(who)) == null; i++)
        {
            if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
            GameHost.Step(5);
        }
        GameHost.Tap(SubMenuPrefabs.Instance.shopRoot.transform.Find(who).gameObject);
        GameHost.Step(30);
        Assert.True(MessageWindowManager.IsOpened());
        Assert.Null(GameHost.MessageButton("Buttons2/Left"));
        Assert.Equal(gold, user.Money);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
