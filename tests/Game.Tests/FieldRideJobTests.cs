using UnityEngine;
using Xunit;

/// <summary>
/// What the hero handles and rides on e01 from the start's New Game: the pot he lifts, throws and breaks; the topo; the ship;
/// the bird.
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldRideJobTests
{
    private static CCharacter2 Hero { get { return dq_main.GetActiveScene().GetControlChara(); } }

    // e01's pot (p_tsubo at (100,0,-60), its contents e01_tsubo0: item 2): left on the pad, the hero walks round it (its
    // collision turns him aside) and stops below it; the pad's centre lifts it (its balloon), he throws it, it breaks on the
    // floor and the pot's program (155) puts its item in the party's hands.
    [Fact]
    public void ThePotIsLiftedThrownAndBrokenAndItsContentsTaken()
    {
        GameHost.Field();
        CMapParts pot = dq_main.GetActiveScene().GetMainMap().GetPlaceParts("p_tsubo");
        int had = dq_main.SaveData.UserData.IsHaveItem(2);
        GameHost.Hold(new Vector2(50f, 150f), 47);
        Assert.True(Hero.GetPosition().z < -68f && (Hero.GetPosition() - pot.GetPosition()).magnitude < 30f, "beside the pot: " + Hero.GetPosition());
        Assert.True(FieldGUIManager.GUIBalloon.IsDisplay(0));
        GameHost.Tap(new Vector2(150f, 150f));
        for (int i = 0; i < 60 && dq_main.g_taru_obj.GetStatus() != CTaru.BRL.BRL_HOLD; i++) GameHost.Step();
        Assert.True(dq_ctrl.IsTaruHold(), "lifted");
        for (int i = 0; i < 120 && pot.IsEnable(); i++) GameHost.Step();
        Assert.False(pot.IsEnable(), "broken");
        GameHost.PlayEvent();
        GameHost.Step(30);
        Assert.Equal(had + 1, dq_main.SaveData.UserData.IsHaveItem(2));
        Assert.False(dq_ctrl.IsTaruHold());
        Assert.Equal(0, GameHost.Exceptions);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // e01's topo points (e01_topo0 at (-60,0,-60): program 1336 ends with the topo's start, end code 20; e01_topo1 at
    // (-40,0,-85): program 1337, 21): down and right on the pad, the pad's centre beside the first starts the small
    // figure's control (CM_TOPO, the topo view); down on the pad he walks at its pace to the second, whose program ends it.
    [Fact]
    public void TheTopoStartsAndEnds()
    {
        GameHost.Field();
        GameHost.Hold(new Vector2(150f, 50f), 24);
        GameHost.Hold(new Vector2(250f, 150f), 20);
        GameHost.Tap(new Vector2(150f, 150f));
        GameHost.PlayEvent(() => dq_main.GetMainCtrlMode() == CM.CM_TOPO);
        Assert.Equal(MAINVIEW.MAINVIEW_TOPO, dq_ctrl.DqGetViewMode());
        Vector3 from = Hero.GetPosition();
        GameHost.Hold(new Vector2(150f, 50f), 35);
        Assert.InRange((Hero.GetPosition() - from).magnitude, 15f, 25f);      // the small figure's pace
        GameHost.Tap(new Vector2(150f, 150f));
        GameHost.PlayEvent();
        GameHost.Step(5);
        Assert.Equal(MAINVIEW.MAINVIEW_WALK, dq_ctrl.DqGetViewMode());
        Assert.Equal(0, GameHost.Exceptions);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // e01's ship point (e01_ship0 at (115,0,90): program 1330, _GOTO_SHIP to the sea point ship_map_e01, end code 22): up,
    // left and up on the pad, the pad's centre boards the ship on the sea (field/sea/b0000) at that point, heading west;
    // up on the pad it sails to e01's shore (where a ship may land) and stops there; the landing button lands it at
    // ship_land_e01 (140,0,0) on e01, where the party walks on.
    [Fact]
    public void TheShipIsBoardedSailedAndLeftAtItsLandingPoint()
    {
        GameHost.Field();
        GameHost.Hold(new Vector2(150f, 250f), 17);
        GameHost.Hold(new Vector2(50f, 150f), 27);
        GameHost.Hold(new Vector2(150f, 250f), 27);
        GameHost.Tap(new Vector2(150f, 150f));
        GameHost.PlayEvent(() => dq_main.GetMainCtrlMode() == CM.CM_SHIP);
        GameHost.Step(10);
        Assert.Equal(new Vector3(1200f, 0f, 0f), new Vector3(Hero.GetPosition().x, 0f, Hero.GetPosition().z));
        GameHost.Hold(new Vector2(150f, 250f), 45);
        GameHost.Step(30);
        Assert.InRange(Hero.GetPosition().x, 340f, 360f);      // stopped at the shore (x 190), the ship's width off it
        GameHost.Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Landing));
        for (int i = 0; i < 120 && dq_main.GetMainCtrlMode() != CM.CM_PAD; i++) GameHost.Step();
        Assert.Equal(new Vector3(140f, 0f, 0f), Hero.GetPosition());
        GameHost.Step(40);
        GameHost.Hold(new Vector2(150f, 250f), 20);
        Assert.True(Hero.GetPosition().x < 100f, "walks on: " + Hero.GetPosition());
        Assert.Equal(0, GameHost.Exceptions);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }

    // e01's bird point (e01_bird0 at (75,0,22): program 1331, end code 23): up and left on the pad, the pad's centre turns
    // the hero into the bird over the sky's block (field/bird/b0505; a new game has no map before, which the first commit
    // reads as x05's, so it starts at x05's place, (-3100,4600,7528), heading north); left on the pad turns it south
    // towards e01 and it flies on by itself; over e01 the landing button lights (bird_land_e01 in reach of the ground's
    // mark) and opens the landing's question; its yes lands the party at bird_land_e01 (100,0,-120), where it walks on.
    [Fact]
    public void TheBirdFliesToItsLandingPoint()
    {
        GameHost.Field();
        GameHost.Hold(new Vector2(150f, 250f), 17);
        GameHost.Hold(new Vector2(50f, 150f), 27);
        GameHost.Tap(new Vector2(150f, 150f));
        GameHost.PlayEvent(() => dq_main.GetMainCtrlMode() == CM.CM_TAKA);
        Assert.Equal(4600f, Hero.GetPosition().y);
        GameHost.Step(45);
        GameHost.Hold(new Vector2(50f, 150f), 69);
        GameObject landing = FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Landing);
        for (int i = 0; i < 300 && !landing.GetComponent<BoxCollider>().enabled; i++) GameHost.Step();
        Assert.True(landing.GetComponent<BoxCollider>().enabled, "the landing button lights over e01: " + Hero.GetPosition());
        Assert.InRange(new Vector2(Hero.GetPosition().x, Hero.GetPosition().z).magnitude, 1000f, 4500f);     // nearing e01
        GameHost.Tap(landing);
        GameHost.Step(10);
        Assert.True(ShinchoLandingMsgWindow.IsOpened());
        Assert.Equal(1, worldview_2.IsBirdJumpProg());
        GameHost.Tap(MessageWindowManager.Instance._window.windowInstance.transform.Find("Buttons2/Left").gameObject);
        for (int i = 0; i < 150 && dq_main.GetMainCtrlMode() != CM.CM_PAD; i++) GameHost.Step();
        Assert.Equal(new Vector3(100f, 0f, -120f), Hero.GetPosition());
        Assert.False(npcload.GetVillScriptPause());      // the villagers' scripts its landing paused go on
        GameHost.Step(40);
        GameHost.Hold(new Vector2(150f, 250f), 20);
        Assert.True((Hero.GetPosition() - new Vector3(100f, 0f, -120f)).magnitude > 20f, "walks on: " + Hero.GetPosition());
        Assert.Equal(0, GameHost.Exceptions);
        Assert.Equal("MAIN (LM_WALK, CM_PAD)", Program.LoopMode());
    }
}
