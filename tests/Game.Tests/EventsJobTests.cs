using UnityEngine;
using Xunit;

/// <summary>
/// Events through the host's scenes: New Game runs the map e01's event program (data/.../map/script/e01.txt), event
/// 1000: a message with tags in the field's message window, a three-way choice, a message with the chosen index, the map
/// screen. The fixture's start has played it through as a user taps it; each test boots it once more from the walk (as
/// New Game boots it) and leaves the field walking.
/// </summary>
[Collection(GameHostCollection.Name)]
public class EventsJobTests
{
    private static MessageWindow Window { get { return MessageWindowManager.Instance.WindowControl; } }


    /// <summary>New Game's opening event (e01's program is loaded), up to its first message.</summary>
    private static void Opening()
    {
        GameHost.Field();
        Assert.True(App.mainEvent.CheckEventProgram(1000));
        dq_main.EvBoot.SetBootTask(1, 1000);
        for (int i = 0; i < 60 && string.IsNullOrEmpty(Window.targetMessageArea.text); i++) GameHost.Step();
        Assert.Equal(CM.CM_EVENT, dq_main.GetMainCtrlMode());
    }

    /// <summary>Steps until the choice window takes taps; the window's three choices.</summary>
    private static iSelect3overWindow ChoiceWindow()
    {
        iSelect3overUI ui = null;
        for (int i = 0; i < 120 && !(ui != null && ui.mSelect3overWindow.IsOpen && !ui.mSelect3overWindow.IsMove); i++)
        {
            GameHost.Step();
            ui = StateFlowBaseTemplate<iSelect3overUI, eSelect3overUIStatus>.Get();
        }
        Assert.NotNull(ui);
        return ui.mSelect3overWindow;
    }

    private static void Walk()
    {
        GameHost.PlayEvent();
        Assert.True(dq_main.IsWalkLoop());
        GameHost.Step(30);
    }

    [Fact]
    public void OpeningMessageShowsItsTagsInTheFieldWindowAndPagesOnTaps()
    {
        Opening();
        // Message 1000 with its string and value tags filled by the event (Alice, 30): three lines a page.
        Assert.Equal("1000 Alice 30\n1000\n1000", Window.targetMessageArea.text);
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        Assert.Equal("1000", Window.targetMessageArea.text);
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        for (int i = 0; i < 30 && MessageWindowManager.IsOpened(); i++) GameHost.Step();
        Assert.False(MessageWindowManager.IsOpened());        // the event closed it after the last page
        Walk();
    }

    [Fact]
    public void ChoiceReturnsTheTappedIndexToTheScript()
    {
        Opening();
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        iSelect3overWindow choice = ChoiceWindow();
        ListItemTag third = choice.windowPrefabTag.areaItemPanelList[0].listItems[2].GetComponent<ListItemTag>();
        Assert.Equal("1001-3", third.textList[0].text);
        GameHost.Tap(third.gameObject);
        GameHost.Tap(choice.GetComponentInChildren<DescriptionTag>().setInvokeList[0].gameObject);
        // The script reads the index and shows it in message 1002.
        for (int i = 0; i < 300 && Window.targetMessageArea.text != "1002 2"; i++) GameHost.Step();
        Assert.Equal("1002 2", Window.targetMessageArea.text);
        Walk();
    }

    [Fact]
    public void MapScreenOpensFromTheEventAndClosesOnItsButton()
    {
        Opening();
        GameHost.PlayEvent(() => Object.FindObjectOfType<GUIMap>() != null);
        GUIMap map = Object.FindObjectOfType<GUIMap>();
        Assert.NotNull(map);
        Assert.Equal(LM.LM_MENU_EVENT, dq_main.MainLoopMode);
        Assert.Equal(DQ_CMD.DQ_CMD_AREA_MAP, dq_menu.menu_info.mode);
        for (int i = 0; i < 120 && !map.mapCommon.IsThereCloseButton(); i++) GameHost.Step();
        GameHost.Tap(map.closeBtn.gameObject);
        for (int i = 0; i < 120 && Object.FindObjectOfType<GUIMap>() != null; i++) GameHost.Step();
        Assert.Null(Object.FindObjectOfType<GUIMap>());
        // The menu mode ends with the map screen and the event goes on to its end: walking under the pad.
        for (int i = 0; i < 30 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.True(dq_main.IsWalkLoop());
        GameHost.Step(30);
    }

    [Fact]
    public void MapJumpStartsTheMainModeAgainOnTheNamedMapWithItsStartEvent()
    {
        GameHost.Field();
        int errors = GameHost.Exceptions;
        // e01's event 1100 jumps to e01 (_MAP_JUMP), start event 1101.
        dq_main.EvBoot.SetBootTask(1, 1100);
        for (int i = 0; i < 600 && mloop.GetNowInitArg().EventNo != 1101; i++) GameHost.Step();
        Assert.Equal(1101, mloop.GetNowInitArg().EventNo);
        Assert.Equal("e01", mloop.GetNowInitArg().MapName);
        for (int i = 0; i < 600 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        Assert.True(dq_main.IsWalkLoop());
        Assert.True(App.mainEvent.CheckEventProgram(1101));     // the map's program loaded again
        Assert.Equal(errors, GameHost.Exceptions);
        GameHost.Step(30);
    }

    [Fact]
    public void StartEventPlacesTheVillagerFromTheMapsDisposition()
    {
        GameHost.Field();
        // e01's start event 1101: story progress 1, the villagers of event/villager/disposition/e01.cfg, their loading on.
        dq_main.EvBoot.SetBootTask(1, 1101);
        for (int i = 0; i < 120 && !(dq_main.IsWalkLoop() && npcload.NpcLoadInfo.exeflag); i++) GameHost.Step();
        dqCScene scene = dq_main.GetActiveScene();
        Assert.Equal(1, scene.VillagerMan.GetVillagerNum());
        CVillage_load_stateinfo vill = scene.VillagerMan.GetVillagerInfo(0);
        Assert.Equal(10, vill.vls_unique_id);
        Assert.Equal(1102, vill.spt_progno);                  // his talk: e01's program 1102
        Assert.True(App.mainEvent.CheckEventProgram(vill.spt_progno));
        GameHost.Step(30);                                     // the villagers' scripts step with the walk
        Assert.True(dq_main.IsWalkLoop());
    }

    /// <summary>e01's start event 1101 places villager 10 at (20,0,0): the background load builds him there, near the hero (at 0,0,0).</summary>
    private static void VillagerPlaced()
    {
        GameHost.Field();
        dq_main.EvBoot.SetBootTask(1, 1101);
        for (int i = 0; i < 120 && !(dq_main.IsWalkLoop() && dq_main.GetActiveScene().IsActive(SCNID.CHARA, 64)); i++) GameHost.Step();
        Assert.Equal(20f, dq_main.GetActiveScene().GetCharacter(64).GetPosition().x);
        Assert.Equal(-1, dq_main.LastTalkNPCID);
    }

    [Fact(Skip = "Passes after another test in the same process, not in a process of its own (the hero does not take the pad's step); being traced")]
    public void WalkingToTheVillagerAndTappingHisBalloonRunsHisTalk()
    {
        VillagerPlaced();
        // A step on the pad (a talk waits for a move since the last one), then a tap on the balloon over him.
        for (int i = 0; i < 3; i++) { Input.FeedMouse(new Vector3(150f, 200f, 0f), 0, true); EngineLoop.Step(); }
        GameHost.Step(5);
        TalkBalloonControl balloons = FieldGUIManager.GUIBalloon;
        Assert.True(balloons.IsDisplay(0));
        Vector3 at = balloons.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        for (int i = 0; i < 30 && dq_main.LastTalkNPCID != 64; i++) GameHost.Step();
        Assert.Equal(64, dq_main.LastTalkNPCID);              // his talk program (1102) booted
        Walk();
    }

    [Fact]
    public void ThePadsCentreIsTheTalkButton()
    {
        VillagerPlaced();
        GameHost.Tap(new Vector2(150f, 150f));                 // the pad's centre: the game pad's A, the nearest target
        for (int i = 0; i < 30 && dq_main.LastTalkNPCID != 64; i++) GameHost.Step();
        Assert.Equal(64, dq_main.LastTalkNPCID);
        Walk();
    }
}
