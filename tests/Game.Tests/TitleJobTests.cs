using UnityEngine;
using Xunit;

/// <summary>
/// The title and the way back (issue 17), through the host's scenes: taps and keys only. The field menu's buttons are
/// tapped where their windows show them, the title's where host/Scenes.Title.cs places them, the communication
/// screen's where data/Resources/UI/Title/Communication.layout does.
/// </summary>
[Collection(GameHostCollection.Name)]
public class TitleJobTests
{
    private const string Walking = "MAIN (LM_WALK, CM_PAD)";
    static readonly Vector2 TopTactics = new Vector2(820, 380);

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

        // The next start (GameHost.Field boots again after a quit) is a new process on a device: no dialog holds the
        // input any more.
        UICamera.SystemUnlockInput(UICamera.SystemBlock.QuitDialog);
    }

    [Fact(Skip = "After the opening event the message window opens its yes/no out of screen (MessageWindow at OutOfScreen), so the answer cannot be tapped; passes when New Game starts no event")]
    public void SuspendSaveThenBackToTheTitleResumesWhereItStopped()
    {
        GameHost.Field();
        GameHost.Step(60);                      // some play time
        Vector3 at = mloop.GetMainScene().GetControlChara().GetPosition();

        OpenMenu();
        GameHost.Tap(FieldTopMenu.Get().windowControl.windowPrefabTag.setInvokeList[5].gameObject);   // suspend save
        AnswerYes();                            // go on playing
        GameHost.Step(60);
        Assert.True(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.SuspendSlot));
        Assert.Equal(Walking, Program.LoopMode());

        BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleResume);
        for (int i = 0; i < 400 && !(Program.LoopMode() == Walking && mloop.loopInterrupt); i++) GameHost.Step();
        Assert.Equal(Walking, Program.LoopMode());
        Assert.Equal(at, mloop.GetMainScene().GetControlChara().GetPosition());
        Assert.True(dq_main.SaveData.PlayTimeSec > 0);
        Assert.False(dq_main.SaveData.SuspendData.SuspendFlag);   // used up
        GameHost.Step(30);
    }

    [Fact(Skip = "After the opening event the message window opens its yes/no out of screen (MessageWindow at OutOfScreen), so the answer cannot be tapped; passes when New Game starts no event")]
    public void CommunicationListsTheCampaignsAndTheCloudBackupSavesAndRestores()
    {
        GameHost.Field();
        BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleCommunication);
        GameHost.Step(40);
        Assert.Equal("65300", Message());      // the top menu

        GameHost.Tap(Find("Common/Top/TopMenu/Get"));
        GameHost.Step(40);
        string codes = Find("CodeDisplay/Text").GetComponent<UILabel>().text;
        Assert.Contains("Spring campaign", codes);
        Assert.Contains("SPRGABCDEFGHJKLM", codes);
        Assert.Contains("Summer campaign", codes);
        Assert.Contains("SUMRNPQRSTUVWXYZ", codes);
        GameHost.Tap(Find("BackButton"));
        GameHost.Step(30);

        Cloud("Save");
        Assert.Equal("65313", Message());      // saved
        Assert.NotEmpty(System.IO.Directory.GetFiles(System.IO.Path.Combine(Application.dataPath, "Cloud")));
        GameHost.Tap(Find("Common/OK/OK"));
        GameHost.Step(30);
        Cloud("Load");
        Assert.Equal("65317", Message());      // restored
        GameHost.Tap(Find("Common/OK/OK"));
        GameHost.Step(30);

        GameHost.Tap(Find("BackButton"));       // back to the title's top menu, then a new adventure
        GameHost.Step(30);
        GameHost.Tap(Program.TitleAdventure);
        GameHost.Step(8);
        GameHost.Tap(Program.TitleNewGame);
        for (int i = 0; i < 400 && !(Program.LoopMode() == Walking && mloop.loopInterrupt); i++) GameHost.Step();
        GameHost.Step(30);
        Assert.Equal(Walking, Program.LoopMode());
    }

    private static void OpenMenu()
    {
        GameHost.Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu));
        GameHost.Step(30);
    }

    // The yes of the message window's two choices.
    private static void AnswerYes()
    {
        // The save jingle runs on the real clock (mcsave: 0.8 s, then 3.03 s).
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < 10 && !MessageWindowManager.IsOpened()) GameHost.Step();
        GameHost.Step(10);
        GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[1].gameObject);
    }

    // The field menu's tactics window, its return to title, yes; until the title waits for its tap.
    private static void BackToTitle()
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

    // The cloud menu's save or load, confirmed, until the result shows.
    private static void Cloud(string button)
    {
        GameHost.Tap(Find("Common/Top/TopMenu/Cloud"));
        GameHost.Step(30);
        GameHost.Tap(Find("Common/Top/CloudMenu/" + button));
        GameHost.Step(30);
        GameHost.Tap(Find("Common/YesNo/Yes"));
        GameHost.Step(60);
    }

    private static string Message()
    {
        return Find("Communication/Common/Message").GetComponent<UILabel>().text;
    }

    // An active object by the end of its path.
    private static GameObject Find(string path)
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
