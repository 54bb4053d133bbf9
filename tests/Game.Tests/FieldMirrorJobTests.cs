using UnityEngine;
using Xunit;

/// <summary>
/// The field's mirror button (ButtonPanel's Mirror, screen (60,590)) puts the field's controls on the other side: the
/// command button, the pad; a tap on it at its own mirrored place puts them back.
/// </summary>
[Collection(GameHostCollection.Name)]
public class FieldMirrorJobTests
{
    [Fact]
    public void MirrorFlipsTheControlsAndASecondTapFlipsThemBack()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        ButtonPanelWindow panel = FieldGUIManager.Controller.ButtonPanel;
        GameObject mirror = panel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Mirror);
        GameObject menu = panel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu);
        Vector2 menuAt = GameHost.ScreenPoint(menu), padAt = GameHost.ScreenPoint(FieldGUIManager.GUIPad.gameObject);
        GameHost.Tap(mirror);
        Assert.Equal(new Vector2(Screen.width - menuAt.x, menuAt.y), GameHost.ScreenPoint(menu));
        Assert.Equal(new Vector2(Screen.width - padAt.x, padAt.y), GameHost.ScreenPoint(FieldGUIManager.GUIPad.gameObject));

        // The pad at its mirrored place walks the hero; the command button at its mirrored place opens the menu.
        Vector3 start = dq_main.GetActiveScene().GetControlChara().GetPosition();
        GameHost.Hold(new Vector2(Screen.width - padAt.x, padAt.y + 100f), 15);
        Assert.True((dq_main.GetActiveScene().GetControlChara().GetPosition() - start).magnitude > 10f);
        GameHost.Tap(new Vector2(Screen.width - menuAt.x, menuAt.y));
        GameHost.Step(30);
        Assert.Equal("MAIN (LM_MENU, CM_PAD)", Program.LoopMode());
        GameHost.Tap(new Vector2(900f, 600f));  // the menu's close
        for (int i = 0; i < 100 && Program.LoopMode() != "MAIN (LM_WALK, CM_PAD)"; i++) GameHost.Step();

        // The mirror, now at the upper right, tapped below the map button's reach: the controls are back.
        GameHost.Tap(GameHost.ScreenPoint(mirror) + new Vector2(0f, -20f));
        Assert.Equal(padAt, GameHost.ScreenPoint(FieldGUIManager.GUIPad.gameObject));
        GameHost.Tap(menuAt);
        GameHost.Step(30);
        Assert.Equal("MAIN (LM_MENU, CM_PAD)", Program.LoopMode());
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The developers' mirror scene (ToggleReflection, from the host by name as DevJobTests start theirs): a finger held
    // on the screen for four frames flips the mirror's renderer once, as a tap does, not once a frame.
    [Fact]
    public void HeldTouchFlipsTheDevMirrorOnce()
    {
        Program.RegisterScenes();
        Application.LoadLevel("ToggleReflection");
        GameHost.Step();
        Renderer mirror = GameObject.Find("Mirror").renderer;
        Assert.True(mirror.enabled);
        for (int i = 0; i < 4; i++)
        {
            Input.FeedTouches(new Touch { position = new Vector2(480f, 320f), phase = i == 0 ? TouchPhase.Began : TouchPhase.Stationary });
            GameHost.Step();
        }
        Input.FeedTouches();
        GameHost.Step();
        Assert.False(mirror.enabled);
    }
}
