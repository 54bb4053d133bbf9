using UnityEngine;
using Xunit;

/// <summary>
/// Field controls on e01 from the start's New Game: the ship's camera follows the ship.
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldNpcShipJobTests
{
    private static CCharacter2 Hero { get { return dq_main.GetActiveScene().GetControlChara(); } }

    // Aboard at e01_ship0's sea point (1200,0,0), up on the pad sails the ship west towards e01's shore: the camera's
    // reference goes with it (ship_ctrl2.ShipCameraCtrl, by the field camera's step).
    [Fact]
    public void TheShipsCameraFollowsTheShip()
    {
        GameHost.Field();
        GameHost.Hold(new Vector2(150f, 250f), 17);
        GameHost.Hold(new Vector2(50f, 150f), 27);
        GameHost.Hold(new Vector2(150f, 250f), 27);
        GameHost.Tap(new Vector2(150f, 150f));
        GameHost.PlayEvent(() => dq_main.GetMainCtrlMode() == CM.CM_SHIP);
        GameHost.Step(10);
        GameHost.Hold(new Vector2(150f, 250f), 45);
        GameHost.Step(30);
        Assert.InRange(Hero.GetPosition().x, 340f, 360f);      // sailed to the shore
        Vector3 cam = dq_main.GetActiveScene().GetActiveCamera().GetRef();
        Assert.InRange(cam.x, Hero.GetPosition().x - 20f, Hero.GetPosition().x + 20f);
        Assert.InRange(cam.z, Hero.GetPosition().z - 20f, Hero.GetPosition().z + 20f);
        Assert.Equal(0, GameHost.Exceptions);
        Assert.Equal("MAIN (LM_WALK, CM_SHIP)", Program.LoopMode());
    }
}
