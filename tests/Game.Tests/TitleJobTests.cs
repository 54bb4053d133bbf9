using UnityEngine;
using Xunit;

/// <summary>
/// The title and the way back (issue 17), through the host's scenes: taps and keys only.
/// </summary>
public class TitleJobTests
{
    private const string Walking = "MAIN (LM_WALK, CM_PAD)";

    [Fact]
    public void EscapeOnTheFieldOpensTheQuitDialogNoClosesItYesQuits()
    {
        GameHost.Field();
        GameHost.Key(KeyCode.Escape);
        GameHost.Step(3);
        Assert.Single(QuitDialogAPI.windowIDHash);
        Assert.True(UICamera.IsBlockInput());

        GameHost.Key(KeyCode.N);
        GameHost.Step(3);
        Assert.Empty(QuitDialogAPI.windowIDHash);
        Assert.False(UICamera.IsBlockInput());
        Assert.Equal(Walking, Program.LoopMode());

        GameHost.Key(KeyCode.Escape);
        GameHost.Step(3);
        GameHost.Key(KeyCode.Y);
        GameHost.Step(3);
        Assert.True(Application.QuitRequested);

        // The next start is a new process on a device: no dialog holds the input any more.
        UICamera.SystemUnlockInput(UICamera.SystemBlock.QuitDialog);
        GameHost.Field();
    }
}
