using UnityEngine;
using Xunit;

/// <summary>
/// The button panel's eye (ButtonPanel's Eye, screen (60,490)): a tap enters the first-person view (the eye camera, the
/// field's UI hidden, the upper drag area over the whole screen) and a second tap leaves it; in the walk and in the topo.
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldEyeJobTests
{
    private static readonly Vector2 Eye = new Vector2(60f, 490f);

    [Fact]
    public void TheEyeEntersAndLeavesTheFirstPersonViewInTheWalk()
    {
        GameHost.Field();
        GameHost.Tap(Eye);
        GameHost.Step(2);
        System.Console.WriteLine("view " + dq_ctrl.DqGetViewMode() + " hide " + FieldGUIManager.Get().IsHide(FieldGUIManager.HideRequestPatturn.FirstPersonView));
        Assert.Equal(MAINVIEW.MAINVIEW_EYE, dq_ctrl.DqGetViewMode());
        GameHost.Step(30);
        GameHost.Tap(Eye);
        GameHost.Step(2);
        Assert.Equal(MAINVIEW.MAINVIEW_WALK, dq_ctrl.DqGetViewMode());
    }
}
