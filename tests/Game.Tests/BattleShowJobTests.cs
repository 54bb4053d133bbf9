using StandIns;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's presentation, from the encounter tile of e01 (README's Battle: a drag to the right of the pad's
/// centre, then fight and the message window, a tap a page): its battle map's music, and the attack's play.
/// </summary>
[Collection(GameHostCollection.Name)]
public class BattleShowJobTests
{
    /// <summary>A press held right of the pad's centre until the battle starts (README's drag).</summary>
    internal static void WalkOntoTheTile()
    {
        for (int i = 0; i < 400 && dq_main.MainLoopMode == LM.LM_WALK; i++)
        {
            Input.FeedMouse(new Vector2(250f, 150f), 0, true);
            EngineLoop.Step();
        }
        GameHost.Step();
    }

    /// <summary>The hero's attack while it is the battle's action playing, else null.</summary>
    internal static VIS_COMMAND_OBJ HeroAttack()
    {
        VIS_COMMAND_OBJ a = dq_battle.btlMainInfo.vis_com_obj;
        return a != null && a.act_scene_id == 0 && a.action_tagid == ACTION_LIST_E.ATTACK ? a : null;
    }

    /// <summary>Fight (the top menu's first button) or the message window, a tap each time one waits, while go holds.</summary>
    private static void Fight(System.Func<bool> go)
    {
        for (int i = 0; i < 1500 && !dq_main.IsWalkLoop() && go(); i++) GameHost.FightOrPage();
    }

    // The encounter tile names battle map 1: the battle's map is b01n01 (found, where its lookup asserted), whose sound
    // set's BGM (21) plays in the field's place (a bank of its own) through the battle; once it is decided the field's
    // BGM (5, e01's) plays anew.
    [Fact]
    public void AnEncounterBattlePlaysItsOwnMusicAndTheFieldsAfter()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dqCScene scene = dq_main.GetActiveScene();
        int field = Assert.Single(SdSoundLibrary.PlayingBanks());
        Assert.Equal(5, scene.GetBgmNo());
        WalkOntoTheTile();
        Assert.Equal(101, dq_ctrl.main_ctrl_info.GetEncountTileNo());
        Assert.True(btl_cmn.GetBattleMapNo() >= 0);
        Assert.Equal(dq_mapinfo.SearchMapNo("b01n01"), btl_cmn.GetBattleMapNo());
        Assert.Equal(21, scene.GetBgmNo());
        for (int i = 0; i < 60 && !SdSoundLibrary.PlayingBanks().Exists(b => b > field); i++) GameHost.Step();     // the field's fades out first
        int battle = Assert.Single(SdSoundLibrary.PlayingBanks());
        Assert.True(battle > field);
        Fight(() => true);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
        Assert.Equal(5, scene.GetBgmNo());
        for (int i = 0; i < 120 && !SdSoundLibrary.PlayingBanks().Exists(b => b > battle); i++) GameHost.Step();  // the battle's fades out first
        Assert.DoesNotContain(battle, SdSoundLibrary.PlayingBanks());
        Assert.Contains(SdSoundLibrary.PlayingBanks(), b => b > battle);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The hero's attack (fight tapped): its play (def_motinfo's ATTACK) requests the monsters' placing and runs the
    // camera script's program 1000 (the camera at its place); the monsters stand where CPutMonster puts them (a row at
    // z 100); the hero plays his attack motion; the effect its load command names (effect/ts_hit.chr, scene slot 166)
    // stands on the monster and plays (the models' objects, UnityCharacter, show the motions). After the battle the
    // monsters' models are gone.
    [Fact]
    public void AnAttackPlacesTheMonstersPlaysItsMotionAndStartsItsEffect()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dqCScene scene = dq_main.GetActiveScene();
        WalkOntoTheTile();
        Fight(() => HeroAttack() == null || scene.GetCharacter(166) == null || scene.GetCharacter(166).unityCharacter.GetMotionName() == null);
        VIS_COMMAND_OBJ attack = HeroAttack();
        Assert.NotNull(attack);
        Assert.Equal(new Vector3(0f, 60f, -200f), scene.GetActiveCamera().GetPos());
        Assert.Equal("攻撃２", scene.GetCharacter(0).unityCharacter.GetMotionName());
        int[] monsters = new int[32];
        int n = 0;
        foreach (BTL_CHARA_INFO info in dq_battle.btlChrMan.GetCharaInfoPtr())
        {
            if (!info.IsEnable() || info.IsSide() != GROUP_ABSID.MONSTER) continue;
            CCharacter2 model = scene.GetCharacter(info.scene_id);
            Assert.Equal(info.pos_info.base_pos, model.GetPosition());
            Assert.Equal(100f, model.GetPosition().z);
            monsters[n++] = info.scene_id;
        }
        Assert.True(n > 0);
        CCharacter2 effect = scene.GetCharacter(166);
        Assert.Equal(scene.GetCharacter(attack.target_info[0].target_scene_id).GetPosition(), effect.GetPosition());
        Assert.Equal("ダメージ", effect.unityCharacter.GetMotionName());
        Assert.Equal(SCN_TYPE.EFFECT, scene.GetType(SCNID.CHARA, 166));
        Fight(() => true);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
        for (int i = 0; i < n; i++) Assert.Null(scene.GetCharacter(monsters[i]));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
