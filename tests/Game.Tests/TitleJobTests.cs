using UnityEngine;
using Xunit;

/// <summary>
/// The title and the way back (issue 17), through the host's scenes: taps and keys only. The field menu's buttons are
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

    internal static void OpenMenu()
    {
        GameHost.Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu));
        GameHost.Step(30);
    }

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
        OpenMenu();
        GameHost.Tap(TopTactics);
        GameHost.Step(30);
        GameHost.Tap(FieldTopMenu.Get().strategyWindowControl.windowPrefabTag.setInvokeList[8].gameObject);
        AnswerYes();
        for (int i = 0; i < 600 && !(Program.LoopMode() == "TITLE" && Find("iTitleUI/TapToStart") != null); i++) GameHost.Step();
        Assert.Equal("TITLE", Program.LoopMode());
        GameHost.Step(10);
    }

    // An active object by the end of its path.
    internal static GameObject Find(string path)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.gameObject.activeInHierarchy && ("/" + PathOf(t)).EndsWith("/" + path)) return t.gameObject;
        return null;
    }

    private static string PathOf(Transform t)
    {
        return t.parent ? PathOf(t.parent) + "/" + t.name : t.name;
    }
}
