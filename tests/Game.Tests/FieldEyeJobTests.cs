using UnityEngine;
using Xunit;

/// <summary>
/// The button panel's eye (ButtonPanel's Eye, screen (60,490)) asks the camera's control for the first-person view
/// (camctrl.unityControlEye): a tap enters it (the eye camera at the hero's eyes, the pad hidden with the field's UI, the
/// controller's eye up) and a second tap leaves it, in the walk and in the topo. A long press on the screen's middle (the
/// panel's OnePersonViewPoint) asks the same.
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldEyeJobTests
{
    private static GameObject EyeButton { get { return FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Eye); } }

    private static bool PadShown { get { return FieldGUIManager.GUIVPad.gameObject.activeSelf; } }

    // The camera's horizontal distance from the hero: the eye camera stands at his eyes.
    private static float CameraOff
    {
        get
        {
            Vector3 off = dq_main.GetActiveScene().GetActiveCamera().GetPos() - dq_main.GetActiveScene().GetControlChara().GetPosition();
            return new Vector2(off.x, off.z).magnitude;
        }
    }

    [Fact]
    public void TheEyeEntersAndLeavesTheFirstPersonViewInTheWalk()
    {
        GameHost.Field();
        GameHost.Tap(EyeButton);
        GameHost.Step(30);
        Assert.Equal(MAINVIEW.MAINVIEW_EYE, dq_ctrl.DqGetViewMode());
        Assert.True(CameraOff < 1f, "the eye camera: " + CameraOff);
        Assert.False(PadShown);
        GameHost.Tap(EyeButton);
        GameHost.Step(5);
        Assert.Equal(MAINVIEW.MAINVIEW_WALK, dq_ctrl.DqGetViewMode());
        Assert.True(CameraOff > 10f, "the walk's camera: " + CameraOff);
        Assert.True(PadShown);
        GameHost.Hold(new Vector2(480f, 320f), 30);
        Assert.Equal(MAINVIEW.MAINVIEW_EYE, dq_ctrl.DqGetViewMode());
        Assert.Equal(0, GameHost.Exceptions);
    }

    // The topo (e01_topo0's program 1336, as FieldRideJobTests starts it): its panel (the eye among its buttons) takes taps.
    [Fact]
    public void TheEyeEntersAndLeavesTheFirstPersonViewInTheTopo()
    {
        GameHost.Field();
        GameHost.Hold(new Vector2(150f, 50f), 24);
        GameHost.Hold(new Vector2(250f, 150f), 20);
        GameHost.Tap(new Vector2(150f, 150f));
        GameHost.PlayEvent(() => dq_main.GetMainCtrlMode() == CM.CM_TOPO);
        GameHost.Tap(EyeButton);
        GameHost.Step(30);
        Assert.True(topo_ctrl.IsTopoSubjective());
        Assert.True(CameraOff < 1f, "the eye camera: " + CameraOff);
        Assert.False(PadShown);
        GameHost.Tap(EyeButton);
        GameHost.Step(5);
        Assert.False(topo_ctrl.IsTopoSubjective());
        Assert.True(PadShown);
        Assert.Equal(MAINVIEW.MAINVIEW_TOPO, dq_ctrl.DqGetViewMode());
        Assert.Equal(0, GameHost.Exceptions);
        Assert.Equal("MAIN (LM_WALK, CM_TOPO)", Program.LoopMode());
    }
}
