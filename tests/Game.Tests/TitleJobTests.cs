using UnityEngine;
using Xunit;

/// <summary>
/// The title and the way back, through the host's scenes: taps and keys only. The field menu's buttons are
/// tapped where their windows show them, the title's where host/Scenes.Title.cs places them, the communication
/// screen's where data/Resources/UI/Title/Communication.layout does. Each job's test is a class of its own (Title*JobTests),
/// so that tests/run starts it in a process of its own: the game binds its resident parts to statics once (the message
/// window's CMessage, the quit dialog's instance), as a device process does, so they cannot follow GameHost's reboot.
/// </summary>
[Collection(GameHostCollection.Name)]
public class TitleJobTests
{
    internal const string Walking = "MAIN (LM_WALK, CM_PAD)";

    [Fact]
    public void EscapeOnTheFieldOpensTheQuitDialogNoClosesItYesQuits()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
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
        Assert.Equal(exceptions, GameHost.Exceptions);

        // The next start (GameHost.Field boots again after a quit) is a new process on a device: no dialog holds the
        // input any more.
        UICamera.SystemUnlockInput(UICamera.SystemBlock.QuitDialog);
    }
}

/// <summary>The taps the title jobs share.</summary>
internal static class TitleTaps
{
    static readonly Vector2 TopTactics = new Vector2(820, 380);

    // The yes of the message window's two choices.
    internal static void AnswerYes()
    {
        // Waits on the real clock, as a save with its jingle (mcsave: 0.8 s, then 3.03 s) takes.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 10 && !MessageWindowManager.IsOpened()) GameHost.Step();
        GameHost.Step(10);
        GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[1].gameObject);
    }

    // The field menu's tactics window, its return to title, yes; until the title waits for its tap.
    internal static void BackToTitle()
    {
        GameHost.OpenMenu();
        GameHost.Tap(TopTactics);
        GameHost.Step(30);
        GameHost.Tap(FieldTopMenu.Get().strategyWindowControl.windowPrefabTag.setInvokeList[8].gameObject);
        AnswerYes();
        for (int i = 0; i < 600 && !(Program.LoopMode() == "TITLE" && Find("iTitleUI/TapToStart") != null); i++) GameHost.Step();
        Assert.Equal("TITLE", Program.LoopMode());
        GameHost.Step(10);
    }

    // The ending's save screen, opened by its point's balloon on e01 (35,0,-65; program 1350: _GOTO_MENU(30), as the
    // ending event opens it): adventure log 1 (overwritten when used), written; until the walk goes on.
    internal static void EndingSaveIntoLog1()
    {
        EventsJobTests.TapTheBalloonAt(35f, -65f);
        AnswerWith(3);                          // the three-way choice's left: log 1
        if (MessageWindowManager.Instance.WindowControl.WindowStyle == MessageWindow.Style.MessageWithSelect2)
            AnswerWith(1);                      // overwrite it
        AnswerWith(0);                          // written
        for (int i = 0; i < 300 && Program.LoopMode() != TitleJobTests.Walking; i++) GameHost.Step();
    }

    // Waits for the message window to ask, then taps one of its buttons (setInvokeList: window, 2 buttons, 3 buttons).
    private static void AnswerWith(int button)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();     // the save jingle runs on the real clock
        while (clock.Elapsed.TotalSeconds < 10 && !MessageWindowManager.IsOpened()) GameHost.Step();
        GameHost.Step(10);
        GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[button].gameObject);
        GameHost.Step(3);
    }

    // An active object by the end of its path (a window's instance keeps the engine's "(Clone)" in its name).
    internal static GameObject Find(string path)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.gameObject.activeInHierarchy && ("/" + PathOf(t)).EndsWith("/" + path)) return t.gameObject;
        return null;
    }

    private static string PathOf(Transform t)
    {
        return (t.parent ? PathOf(t.parent) + "/" : "") + t.name.Replace("(Clone)", "");
    }
}
