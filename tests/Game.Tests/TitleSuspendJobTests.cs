using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>The suspend save and its resume from the title (see TitleJobTests).</summary>
[Collection(GameHostCollection.Name)]
public class TitleSuspendJobTests
{
    // The field menu's suspend save, yes to go on playing.
    private static void SuspendSave()
    {
        GameHost.OpenMenu();
        GameHost.Tap(FieldTopMenu.Get().windowControl.windowPrefabTag.setInvokeList[5].gameObject);   // suspend save
        AnswerYes();                            // go on playing
        GameHost.Step(60);
    }

    // Back to the title, its tap, resume; until the walk goes on.
    private static void ResumeFromTheTitle()
    {
        BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleResume);
        for (int i = 0; i < 400 && !(Program.LoopMode() == TitleJobTests.Walking && mloop.loopInterrupt); i++) GameHost.Step();
    }

    [Fact]
    public void SuspendSaveThenBackToTheTitleResumesWhereItStopped()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        GameHost.Step(60);                      // some play time
        Vector3 at = mloop.GetMainScene().GetControlChara().GetPosition();

        SuspendSave();
        Assert.True(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.SuspendSlot));
        Assert.Equal(TitleJobTests.Walking, Program.LoopMode());

        ResumeFromTheTitle();
        Assert.Equal(TitleJobTests.Walking, Program.LoopMode());
        Assert.Equal(at, mloop.GetMainScene().GetControlChara().GetPosition());
        Assert.True(dq_main.SaveData.PlayTimeSec > 0);
        Assert.False(dq_main.SaveData.SuspendData.SuspendFlag);   // used up
        Assert.False(SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.SuspendSlot));

        BackToTitle();                          // the title offers no resume any more
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        Assert.Null(Find("BeginInterrupt"));
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The resume boots the map's start event 99: e01's places the villagers for the saved progress, as 1101 does,
    // so the pad's centre beside him (where the opening left the hero) runs his talk, 1102: message 1003.
    [Fact]
    public void AfterAResumeTheVillagerBesideTheHeroTalks()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        SuspendSave();
        ResumeFromTheTitle();
        GameHost.Tap(GameHost.Pad);
        MessageWindow window = MessageWindowManager.Instance.WindowControl;
        for (int i = 0; i < 30 && window.targetMessageArea.text != "1003"; i++) GameHost.Step();
        Assert.Equal("1003", window.targetMessageArea.text);
        Assert.Equal(dq_main.GetActiveScene().VillagerMan.GetVillagerInfoUniqueID(10).vls_chara_id, dq_main.LastTalkNPCID);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }

    // The resume puts the log's party NPC back into the scene (the title's init had emptied it): his button
    // shows again and its tap runs his talk program 1103, message 1004.
    [Fact]
    public void AfterAResumeTheAccompanyingNPCsButtonShowsHisLine()
    {
        GameHost.Field();
        SuspendSave();
        ResumeFromTheTitle();
        AccompaniedNPC flow = StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get();
        for (int i = 0; i < 60 && !flow.IsVisibleNPCTalkButton(); i++) GameHost.Step();
        GameHost.Step(20);                      // moved in at the right
        GameHost.Tap(new Vector2(880f, 320f));
        MessageWindow window = MessageWindowManager.Instance.WindowControl;
        for (int i = 0; i < 30 && window.targetMessageArea.text != "1004"; i++) GameHost.Step();
        Assert.Equal("1004", window.targetMessageArea.text);
    }

    // After a resume the field's message window, not opened since, waits off screen: a drag across the middle of
    // the camera's upper area (x 160-480, y 340-620) turns the camera, as in a new game.
    [Fact]
    public void AfterAResumeADragAcrossTheCameraAreasMiddleTurnsTheCamera()
    {
        GameHost.Field();
        SuspendSave();
        ResumeFromTheTitle();
        float angle = dq_main.GetActiveScene().GetActiveCamera().GetAngleY();
        GameHost.Drag(new Vector2(200f, 380f), new Vector2(450f, 380f), 20);
        GameHost.Step(5);
        float turned = Mathf.DeltaAngle(angle * Mathf.Rad2Deg, dq_main.GetActiveScene().GetActiveCamera().GetAngleY() * Mathf.Rad2Deg);
        Assert.InRange(Mathf.Abs(turned), 30f, 90f);
    }
}
