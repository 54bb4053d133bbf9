using UnityEngine;
using Xunit;
using static TitleTaps;

/// <summary>A save into an adventure log, then Continue from the title with that log (see TitleJobTests).</summary>
[Collection(GameHostCollection.Name)]
public class TitleSaveJobTests
{
    private const string Close = "FieldMenu/FieldCharacterTab/FieldCloseButtonWindow/CloseButton(Clone)";

    // The church's sub-menu object, or the field menu's (under the field's UI root), while it is on screen and takes taps.
    private static GameObject Up(string path)
    {
        Transform root = path.StartsWith("FieldMenu/") ? FieldGUIManager.Get().transform.root : SubMenuPrefabs.Instance.shopRoot.transform;
        Transform t = root.Find(path);
        return t != null && t.gameObject.activeInHierarchy && t.position.y > -500f && t.GetComponent<BoxCollider>().enabled ? t.gameObject : null;
    }

    // Taps the object while it is up, else the message window (its yes when it asks), until done.
    private static void TapUntil(System.Func<bool> done, string path)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            GameHost.Step(10);
            if (Up(path) != null) GameHost.Tap(Up(path));
            else if (MessageWindowManager.IsOpened() && MessageWindowManager.Instance.WindowControl.WindowStyle == MessageWindow.Style.MessageWithSelect2)
                GameHost.Tap(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[1].gameObject);
            else if (MessageWindowManager.IsOpened()) GameHost.Tap(GameHost.MessageWindowTapPoint());
        }
        Assert.True(done(), path);
    }

    // The priest on e01 (e01.map's point e01_church0 at (-40,0,0), e01.txt's program 1300: _GOTO_MENU of the church,
    // priest 1): right on the pad (the game's -x) to him, a tap on his balloon, pray into adventure log 1, leave; play
    // goes on and spends; back to the title, Continue with log 1: its map, money and play time.
    [Fact]
    public void ChurchPrayIntoLog1ThenContinueWithIt()
    {
        GameHost.Field();
        int exceptions = GameHost.Exceptions;
        dq_main.SaveData.UserData.Money = 1234;
        SaveDataAccessor.ForNormal.delete(eSaveCommonProcess.Slot01);
        for (int i = 0; i < 200 && dq_main.GetActiveScene().GetControlChara().GetPosition().x > -30f; i++)
        {
            Input.FeedMouse(new Vector3(250f, 150f, 0f), 0, true);
            EngineLoop.Step();
        }
        GameHost.Step(5);
        TalkBalloonControl balloons = FieldGUIManager.GUIBalloon;
        Assert.True(balloons.IsDisplay(0), "the balloon over the priest");
        Vector3 at = balloons.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        TapUntil(() => Up("Church/Pray/ChurchPray(Clone)/Save1") != null, "Church/TopMenu/ChurchTopMenu(Clone)/Pray");
        TapUntil(() => SaveDataAccessor.ForNormal.exist(eSaveCommonProcess.Slot01), "Church/Pray/ChurchPray(Clone)/Save1");
        var clock = System.Diagnostics.Stopwatch.StartNew();     // the save jingle runs on the real clock (mcsave: 0.8 s, then 3.03 s)
        while (clock.Elapsed.TotalSeconds < 10 && !(MessageWindowManager.IsOpened() && MessageWindowManager.Instance.WindowControl.WindowStyle == MessageWindow.Style.MessageWithSelect2)) GameHost.Step();
        TapUntil(() => Program.LoopMode() == TitleJobTests.Walking && dq_menu.menu_info.mode == DQ_CMD.DQ_CMD_OFF, Close);
        ulong played = dq_main.SaveData.PlayTimeSec;
        Assert.True(played > 0);
        dq_main.SaveData.UserData.Money = 5;

        BackToTitle();
        GameHost.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        GameHost.Step(8);
        GameHost.Tap(Program.TitleAdventure);
        GameHost.Step(8);
        GameHost.Tap(Program.TitleSlots[0]);
        for (int i = 0; i < 400 && !(Program.LoopMode() == TitleJobTests.Walking && mloop.loopInterrupt); i++) GameHost.Step();
        Assert.Equal(TitleJobTests.Walking, Program.LoopMode());
        Assert.Equal(dq_mapinfo.SearchMapNo("e01"), dq_mapjump.GetMainMapNo());
        Assert.Equal(1234, dq_main.SaveData.UserData.Money);
        Assert.Equal(played, dq_main.SaveData.PlayTimeSec);
        Assert.Equal(exceptions, GameHost.Exceptions);
    }
}
