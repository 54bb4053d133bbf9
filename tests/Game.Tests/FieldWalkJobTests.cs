using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The field's walk, from the start's New Game on e01: the camera's drag on the upper screen, the movie's point, and the
/// distance walked (the record's, and a level-1 pot's brew that waits on it).
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldWalkJobTests
{
    private static readonly Vector2 Pad = new Vector2(150f, 150f);

    private static CCharacter2 Hero { get { return dq_main.GetActiveScene().GetControlChara(); } }

    // The pad held toward a point of the game's floor (turned by the camera's angle each frame) until the hero is within reach of it.
    private static void WalkTo(float x, float z, float reach)
    {
        for (int i = 0; i < 600; i++)
        {
            Vector3 d = new Vector3(x, 0f, z) - Hero.GetPosition();
            d.y = 0f;
            if (d.magnitude < reach) break;
            d.Normalize();
            float a = dq_main.GetActiveScene().GetActiveCamera().GetAngleY();
            Input.FeedMouse(Pad + new Vector2(Mathf.Cos(a), -Mathf.Sin(a)) * (100f * d.x) - new Vector2(Mathf.Sin(a), Mathf.Cos(a)) * (100f * d.z), 0, true);
            EngineLoop.Step();
        }
        GameHost.Step(10);
    }

    // Frames, each taking some real time (the shop's gold count runs at the game's frame rate on the clock).
    private static void Wait(int frames, int ms = 2)
    {
        for (int i = 0; i < frames; i++) { GameHost.Step(); System.Threading.Thread.Sleep(ms); }
    }

    // A drag across the upper screen (the camera control's upper area, shown with the field's controls) turns the camera; the
    // pad's up then walks the hero along the turned view.
    [Fact]
    public void DragOnTheUpperScreenTurnsTheCamera()
    {
        GameHost.Field();
        float angle = dq_main.GetActiveScene().GetActiveCamera().GetAngleY();
        GameHost.Drag(new Vector2(200f, 450f), new Vector2(450f, 450f), 20);
        GameHost.Step(5);
        float turned = Mathf.DeltaAngle(angle * Mathf.Rad2Deg, dq_main.GetActiveScene().GetActiveCamera().GetAngleY() * Mathf.Rad2Deg);
        Assert.InRange(Mathf.Abs(turned), 30f, 90f);
        Vector3 start = Hero.GetPosition();
        GameHost.Drag(Pad + new Vector2(0f, 100f), Pad + new Vector2(0f, 100f), 20);
        Assert.True(Hero.GetPosition().x < start.x - 20f, "up the pad after the turn walks to the game's -x: " + Hero.GetPosition());
    }

    // e01's movie point (0, 0, 70), up the pad from the start: a tap on its balloon runs event 1200, which plays the movie TOPO
    // (mv/TOPO.ogv, 2 s) before the walk goes on.
    [Fact]
    public void TheMoviesPointPlaysTheMovie()
    {
        GameHost.Field();
        WalkTo(0f, 70f, 10f);
        TalkBalloonControl balloons = FieldGUIManager.GUIBalloon;
        Assert.True(balloons.IsDisplay(0), "the movie point's balloon, hero at " + Hero.GetPosition());
        Vector3 at = balloons.GetPosition(0);
        float start = Time.time;
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        for (int i = 0; i < 10 && dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());
        for (int i = 0; i < 600 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.InRange(Time.time - start, 2f, 2.5f);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // Items 1 and 2 bought at the shop (README's taps), then e01's level-1 pot (its point at (-40, 0, -40), program 1340) by its
    // keys: the brew of item 5 (walk 10 in renkin_recipe5_touch.bin) waits for 200 units walked. Each step of the walk adds to
    // the record's distance what it takes off the brew; walked out, the pot opened again gives item 5 to the hero.
    [Fact]
    public void ALevelOneBrewIsReadyAfterItsDistance()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        CUserData user = dq_main.SaveData.UserData;
        CRenkinData pot = dq_main.SaveData.RenkinData;
        CSaveBattleData record = dq_main.SaveData.BattleData;
        float walked = record.GetFieldWalkDistance(0);
        WalkTo(38f, -46f, 5f);      // by the shop's point, out of the villager's reach (the pad's centre talks to him first)
        Assert.True(record.GetFieldWalkDistance(0) > walked + 40f, "the walk to the shop counts");
        GameHost.Tap(Pad);
        // README's shop taps, each after its frames: buy, item 1 (twice), the count's decide, yes, the bag's face (twice), the
        // messages; item 2 the same way; close.
        foreach (string tap in ("37:780,420 9:680,320 13:280,470 9:280,470 9:680,220 9:380,190 9:680,320 9:660,120 9:660,120 9:680,320 "
            + "18:680,320 9:280,420 9:280,420 9:680,220 9:380,190 9:680,320 9:660,120 9:660,120 9:680,320 18:680,320 9:900,600 9:680,320").Split(' '))
        {
            string[] at = tap.Split(':', ',');
            Wait(int.Parse(at[0]), 33);
            GameHost.Tap(new Vector2(float.Parse(at[1]), float.Parse(at[2])));
        }
        Wait(20, 33);
        Assert.True(user.IsHaveItem(1) > 0 && user.IsHaveItem(2) > 0);
        WalkTo(-40f, -40f, 10f);
        GameHost.Tap(Pad);
        Wait(80);
        Assert.Equal(1, dq_main.SaveData.GetShortFlag(7));
        foreach (KeyCode key in new[] { KeyCode.Space, KeyCode.UpArrow, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return, KeyCode.Return, KeyCode.RightArrow, KeyCode.Return, KeyCode.Space, KeyCode.Return })
        {
            GameHost.Key(key);
            Wait(80);
        }
        for (int i = 0; i < 30 && dq_renkin.gp_DQ_Renkin != null; i++) { GameHost.Tap(Pad); Wait(60); }
        Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, pot.CheckRenkinState());
        Assert.Equal(200f, pot.GetRemainDist());
        Assert.True(user.IsHaveItem(1) == 0 && user.IsHaveItem(2) == 0);

        walked = record.GetFieldWalkDistance(0);
        WalkTo(-60f, 80f, 10f);
        Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKING, pot.CheckRenkinState());
        Assert.Equal(record.GetFieldWalkDistance(0) - walked, 200f - pot.GetRemainDist(), 1);
        Assert.InRange(pot.GetRemainDist(), 1f, 150f);
        WalkTo(-40f, -40f, 10f);
        Assert.Equal(CRenkinData.RENKIN_MIX_ST.MAKED, pot.CheckRenkinState());
        GameHost.Tap(Pad);
        Wait(80);
        for (int i = 0; i < 30 && dq_renkin.gp_DQ_Renkin != null; i++) { GameHost.Tap(Pad); Wait(60); }
        Assert.Contains(user.PartyItemData.GetItemAdr(0), held => held.item_no == 5);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
