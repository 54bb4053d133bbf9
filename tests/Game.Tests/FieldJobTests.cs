using UnityEngine;
using Xunit;

/// <summary>
/// The field from the start's New Game on map e01 (data/.../map/e01: a floor, an encounter tile on
/// its +x side, walls round it): the map load, walking under the pad, an encounter.
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldJobTests
{
    /// <summary>
    /// A press on the pad held for the frames (while until holds), then released: its offset from
    /// the centre each frame sends the hero along the game's x axis (+1 or -1), as the walk turns
    /// the pad by the camera's angle (alongZ: +1 sends him to the game's -z).
    /// </summary>
    private static void Walk(float alongX, int frames, System.Func<bool> until = null, float alongZ = 0f)
    {
        GameHost.Walk(alongX, alongZ, until ?? (() => true), frames);
    }

    private static CCharacter2 Hero { get { return dq_main.GetActiveScene().GetControlChara(); } }

    // New Game enters e01: its scene's colliders stand under the map root, the main map is e01 and
    // the hero stands on the floor.
    [Fact]
    public void NewGameLoadsTheMap()
    {
        GameHost.Field();
        dqCScene scene = dq_main.GetActiveScene();
        Assert.Equal("e01", scene.GetMainMapName());
        Assert.NotNull(scene.GetMainMap());
        Transform map = App.unityMain.mapManager.mapRoot.GetChild(0);     // the map "map/e01/e01", its scene's objects under it
        Assert.NotNull(map.Find("floor").GetComponent<MeshCollider>());
        Assert.Equal(101, map.Find("tile").GetComponent<CollisionAttr>().data[0].encountNo);
        GameHost.Step(10);
        Assert.Equal(0f, Hero.GetPosition().y, 1);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // A drag on the pad walks the hero (to the game's +x, away from the tile), on the floor, until
    // the wall (at x 160) stops him; the camera follows; the clock runs on from 12:00; play time counts.
    [Fact]
    public void DragOnThePadWalksToTheWall()
    {
        GameHost.Field();
        dqCScene scene = dq_main.GetActiveScene();
        Vector3 start = Hero.GetPosition();
        ulong played = mloop.GetPlayTimeSec();
        Walk(1f, 200);
        Vector3 end = Hero.GetPosition();
        Assert.True(Vector3.Distance(start, end) > 40f, "the hero walked from " + start + " to " + end);
        Assert.Equal(0f, end.y, 1);                                     // on the floor
        Assert.InRange(end.x, 100f, 160f);                              // at the wall
        Walk(1f, 30);
        Assert.InRange(Hero.GetPosition().x, 100f, 160f);               // which holds him
        Vector3 follow = scene.GetActiveCamera().GetRef();
        Assert.Equal(Hero.GetPosition().x, follow.x, 0);                // the camera follows him
        Assert.Equal(Hero.GetPosition().z, follow.z, 0);
        Assert.InRange(scene.GetTime(), 12f, 13f);                      // 12:00, running on
        Assert.True(scene.GetTime() > 12f);
        Assert.True(mloop.GetPlayTimeSec() > played);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // A drag on the pad walks the hero (to the game's -x) onto the encounter tile (encounter 101 of
    // the table, x -80 to -160): the main loop leaves the walk for the battle.
    [Fact]
    public void WalkingOverTheEncounterTileStartsABattle()
    {
        GameHost.Field();
        Walk(-1f, 400, () => dq_main.MainLoopMode == LM.LM_WALK);
        Assert.True(dq_main.IsBattleMode(true), "the battle starts: " + Program.LoopMode());
        Assert.Equal(101, dq_ctrl.main_ctrl_info.GetEncountTileNo());
        // The battle runs (the battle's tables, fight tapped each round) and the walk resumes.
        BattleToTheField(0);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // e01's program 1200 plays the movie TOPO (_LOAD_MOVIE; mv/TOPO.ogv: 2 s): the event runs for the movie's length, then the walk resumes.
    [Fact]
    public void TheMoviePlaysForItsLength()
    {
        GameHost.Field();
        float start = Time.time;
        dq_main.EvBoot.SetBootTask(1, 1200);
        for (int i = 0; i < 5 && dq_main.IsWalkLoop(); i++) GameHost.Step();
        for (int i = 0; i < 600 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.InRange(Time.time - start, 2f, 2.5f);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // The chest (e01.map: at (100,0,60), its event point t_box: program 800, treasure e01_ibox0 = item 1): next
    // to it, a balloon stands over it; a tap on the balloon runs e01's program 800, which puts the item in the
    // bag and closes the chest (no balloon after, so it gives it once).
    [Fact]
    public void TappingTheChestsBalloonPutsItsItemInTheBag()
    {
        GameHost.Field();
        CUserData bag = dq_main.SaveData.UserData;
        int had = bag.IsHaveItem(1);
        Walk(1f, 300, () => Hero.GetPosition().x < 98f);
        Walk(0f, 300, () => Hero.GetPosition().z < 56f, -1f);
        TalkBalloonControl balloons = FieldGUIManager.GUIBalloon;
        Assert.True(balloons.IsDisplay(0), "the balloon over the chest, hero at " + Hero.GetPosition());
        Vector3 at = balloons.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        GameHost.PlayEvent();
        GameHost.Step(5);
        Assert.Equal(had + 1, bag.IsHaveItem(1));
        Assert.False(balloons.IsDisplay(0));
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // The battle's top menu: its button (0 fight, 1 run) tapped each time it waits (and the message window when it
    // shows), until the walk is back.
    private static void BattleToTheField(int button)
    {
        for (int i = 0; i < 1000 && !dq_main.IsWalkLoop(); i++) {
            BattleTopMenu_V2 top = BattleTopMenu_V2.Get();
            GameObject no = GameHost.MessageButton("Buttons2/Right");
            if (GameHost.BattleTopMenuWaits()) GameHost.Tap(top.windowControl.windowPrefabTag.setInvokeList[button].gameObject);
            else if (no != null) GameHost.Tap(no);    // a level-up's skill points: kept
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());   // the battle's messages
            else GameHost.Step();
        }
        GameHost.Step();
    }

    // The field monster placed on e01 (bin_ext/mos_place_4.bin: monster 500 at one of its two places, drawn
    // on entry: the game's z -100 or +100; its model chara/m500.chr by bin/btl_monster_id_6.bin) stands
    // there; the hero walks from the start (0,0,0) into it, wherever it was drawn, and its battle starts;
    // after it the walk resumes.
    [Fact]
    public void TouchingTheFieldMonsterStartsItsBattle()
    {
        GameHost.Field();
        GameHost.Step(5);
        CCharacter2 monster = dq_main.GetActiveScene().GetCharacter(dq_scene.SCN_EXT_CHARA_TOP);
        Assert.True(monster, "the placed monster is loaded");
        float at = monster.GetPosition().z;
        Assert.Equal(100f, Mathf.Abs(at), 0);
        Walk(0f, 400, () => dq_main.MainLoopMode == LM.LM_WALK, -Mathf.Sign(at));
        Assert.True(dq_main.IsBattleMode(true), "the battle starts: " + Program.LoopMode() + " at " + Hero.GetPosition());
        Assert.True(Mathf.Abs(Hero.GetPosition().z) > 40f, "at the monster: " + Hero.GetPosition());
        Assert.Equal(0, dq_ctrl.main_ctrl_info.GetEncountTileNo());
        BattleToTheField(0);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
        Walk(0f, 60, null, Mathf.Sign(at));                            // away from its place
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }
}
