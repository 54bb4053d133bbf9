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

    /// <summary>
    /// The opening event (1000) ends as e01's start event 1101 does: story progress 1, the villagers of
    /// event/villager/disposition/e01.cfg (villager 10 at (20,0,0), talk program 1102), their loading on; the background
    /// load builds him there, near the hero (at 0,0,0).
    /// </summary>
    private static int VillagerPlaced()
    {
        GameHost.Field();
        CVillage_load_stateinfo vill = dq_main.GetActiveScene().VillagerMan.GetVillagerInfoUniqueID(10);
        Assert.Equal(1102, vill.spt_progno);
        int id = vill.vls_chara_id;
        for (int i = 0; i < 120 && !dq_main.GetActiveScene().IsActive(SCNID.CHARA, id); i++) GameHost.Step();
        Assert.Equal(20f, dq_main.GetActiveScene().GetCharacter(id).GetPosition().x);
        Assert.Equal(-1, dq_main.LastTalkNPCID);
        return id;
    }

    /// <summary>His talk (1102) booted: message 1003 shows in the field window until a tap pages it away.</summary>
    private static void HisTalk(int id)
    {
        for (int i = 0; i < 30 && Window.targetMessageArea.text != "1003"; i++) GameHost.Step();
        Assert.Equal(id, dq_main.LastTalkNPCID);
        Assert.Equal("1003", Window.targetMessageArea.text);
        GameHost.Step(10);
        Assert.True(MessageWindowManager.IsOpened());          // it waits for the tap
        Walk();
    }

    [Fact]
    public void WalkingToTheVillagerAndTappingHisBalloonRunsHisTalk()
    {
        int id = VillagerPlaced();
        // A step on the pad (a talk waits for a move since the last one; the hero starts on its fourth frame), then a tap on
        // the balloon over him.
        for (int i = 0; i < 6; i++) { Input.FeedMouse(new Vector3(150f, 200f, 0f), 0, true); EngineLoop.Step(); }
        GameHost.Step(5);
        TalkBalloonControl balloons = FieldGUIManager.GUIBalloon;
        Assert.True(balloons.IsDisplay(0));
        Vector3 at = balloons.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
        HisTalk(id);
    }

    [Fact]
    public void ThePadsCentreIsTheTalkButton()
    {
        int id = VillagerPlaced();
        GameHost.Tap(new Vector2(150f, 150f));                 // the pad's centre: the game pad's A, the nearest target
        HisTalk(id);
    }

    [Fact]
    public void TheTalkButtonWithNobodyInReachStartsThePartyChatBesideTheCompanion()
    {
        GameHost.Field();
        // The opening event's companion (_JOIN_PARTY_CHARA 1): the party is two.
        Assert.True(dq_main.SaveData.UserData.CheckCharaNowParty(1));
        // Left on the pad, away from the villager (between the services' row and his reach), then the pad's centre:
        // nobody in reach, the party chat.
        GameHost.Hold(new Vector2(50f, 150f), 24);
        GameHost.Tap(new Vector2(150f, 150f));
        for (int i = 0; i < 60 && dq_main.MainLoopMode != LM.LM_PARTYTALK; i++) GameHost.Step();
        Assert.Equal(LM.LM_PARTYTALK, dq_main.MainLoopMode);
        Assert.True(partytalk.IsPartyTalkMode());
        dqCScene scene = dq_main.GetActiveScene();
        Assert.Equal(CameraID.PARTY, scene.GetActiveCameraID());
        float apart = (scene.GetCharacter(1).GetPosition() - scene.GetControlChara().GetPosition()).magnitude;
        Assert.InRange(apart, 10f, 50f);                        // the companion stands beside the hero, facing him
        GameHost.Tap(new Vector2(150f, 150f));                 // the talk button again ends it
        GameHost.Step(5);
        Assert.False(partytalk.IsPartyTalkMode());
        Walk();
    }

    [Fact]
    public void TheAccompanyingNPCsButtonTalksToHim()
    {
        GameHost.Field();
        // The opening event's _SET_PARTY_NPCID 50: he goes with the party (his entry first among the villagers), and the
        // talk button that comes with the field controls shows for him.
        AccompaniedNPC flow = StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get();
        for (int i = 0; i < 60 && !flow.IsVisibleNPCTalkButton(); i++) GameHost.Step();
        Assert.True(flow.IsVisibleNPCTalkButton());
        GameHost.Step(20);                                     // moved in at the right
        GameHost.Tap(flow.currentWindow.windowInstance);
        for (int i = 0; i < 30 && dq_main.LastTalkNPCID == -1; i++) GameHost.Step();
        Assert.Equal(dq_main.GetActiveScene().VillagerMan.GetVillagerInfoUniqueID(50).vls_chara_id, dq_main.LastTalkNPCID);
        Walk();
    }

    // His talk program is e01.cfg's line for him (1103, on his entry: no second villager): a tap on his button (880,320)
    // shows his line, message 1004, until a tap pages it away.
    [Fact]
    public void TheAccompanyingNPCsButtonShowsHisLine()
    {
        GameHost.Field();
        Assert.Equal(2, dq_main.GetActiveScene().VillagerMan.GetVillagerNum());
        AccompaniedNPC flow = StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get();
        for (int i = 0; i < 60 && !flow.IsVisibleNPCTalkButton(); i++) GameHost.Step();
        GameHost.Step(20);                                     // moved in at the right
        GameHost.Tap(new Vector2(880f, 320f));
        for (int i = 0; i < 30 && !MessageWindowManager.IsOpened(); i++) GameHost.Step();
        GameHost.Step(5);
        Assert.Equal("1004", Window.targetMessageArea.text);
        GameHost.Tap(GameHost.MessageWindowTapPoint());
        for (int i = 0; i < 60 && MessageWindowManager.IsOpened(); i++) GameHost.Step();
        Assert.False(MessageWindowManager.IsOpened());
        Walk();
    }

    // The casino's point (e01.map's e01_slot0 at (35,0,40), e01.txt's program 1306: _GOTO_MENU(14, 0, 0)): up the pad to
    // z 40, then to x 35 (the game's axes by the camera's angle), a tap on its balloon: the slot's screen is up.
    [Fact]
    public void TheCasinosBalloonOpensTheSlot()
    {
        GameHost.Field();
        TapTheBalloonAt(35f, 40f);
        for (int i = 0; i < 120 && GameObject.Find("UI Root (Slot)") == null; i++) GameHost.Step();
        Assert.NotNull(GameObject.Find("UI Root (Slot)"));
        Assert.Equal(DQ_CMD.CASINO_SLOT, dq_menu.DQCmdArg.callmode);
    }

    // Back from the slot (the field's UI made anew), its balloon opens it again.
    [Fact]
    public void TheCasinosBalloonOpensTheSlotAgainAfterItsExit()
    {
        TheCasinosBalloonOpensTheSlot();
        GameHost.Tap(GameObject.Find("UI Root (Slot)").transform.Find("Slot/Exit").gameObject);
        for (int i = 0; i < 200 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        TapTheBalloonAt(35f, 40f);
        for (int i = 0; i < 120 && GameObject.Find("UI Root (Slot)") == null; i++) GameHost.Step();
        Assert.NotNull(GameObject.Find("UI Root (Slot)"));
    }

    // Back from the slot (the field's UI made anew), the accompanying NPC's button shows again and talks to him.
    [Fact]
    public void TheAccompanyingNPCsButtonShowsAgainAfterTheSlot()
    {
        TheCasinosBalloonOpensTheSlot();
        GameHost.Tap(GameObject.Find("UI Root (Slot)").transform.Find("Slot/Exit").gameObject);
        for (int i = 0; i < 200 && !dq_main.IsWalkLoop(); i++) GameHost.Step();
        AccompaniedNPC flow = StateFlowBaseTemplate<AccompaniedNPC, AccompaniedNPCStatus>.Get();
        for (int i = 0; i < 60 && !flow.IsVisibleNPCTalkButton(); i++) GameHost.Step();
        GameHost.Step(20);
        GameHost.Tap(flow.currentWindow.windowInstance);
        for (int i = 0; i < 30 && dq_main.LastTalkNPCID == -1; i++) GameHost.Step();
        Assert.Equal(dq_main.GetActiveScene().VillagerMan.GetVillagerInfoUniqueID(50).vls_chara_id, dq_main.LastTalkNPCID);
    }

    // Inn 3's point (65,0,-40), program 1302: its balloon, a night (40 G of the new game's 100), the inn closes; the
    // balloon, faded out with it, shows again and opens the inn again: a second night.
    [Fact]
    public void TheInnsBalloonOpensTheInnAgainAfterItClosed()
    {
        GameHost.Field();
        for (int night = 1; night <= 2; night++)
        {
            TapTheBalloonAt(65f, -40f);
            GameObject yes = MessageWindowManager.Instance._window.windowInstance.transform.Find("Buttons2/Left").gameObject;
            for (int i = 0; i < 120 && !yes.activeInHierarchy; i++) GameHost.Step();
            Assert.Equal(DQ_CMD.DQ_CMD_INN, dq_menu.menu_info.mode);
            GameHost.Step(5);
            GameHost.Tap(yes);
            GameHost.PlayEvent();
            Assert.Equal(100 - 40 * night, dq_main.SaveData.UserData.Money);
        }
    }

    /// <summary>Along z on the pad to the point at (x, 0, z), then up x (the game's axes by the camera's angle); a tap on its balloon.</summary>
    internal static void TapTheBalloonAt(float x, float z)
    {
        CCharacter2 hero = dq_main.GetActiveScene().GetControlChara();
        for (int i = 0; i < 400; i++)
        {
            float a = dq_main.GetActiveScene().GetActiveCamera().GetAngleY();
            bool alongZ = Mathf.Sign(z) * hero.GetPosition().z < Mathf.Abs(z) - 1f;
            if (!alongZ && hero.GetPosition().x >= x - 1f) break;
            Vector2 pad = alongZ ? Mathf.Sign(z) * new Vector2(-Mathf.Sin(a), -Mathf.Cos(a)) : new Vector2(Mathf.Cos(a), -Mathf.Sin(a));
            Input.FeedMouse(new Vector3(150f, 150f, 0f) + (Vector3)(pad * 100f), 0, true);
            EngineLoop.Step();
        }
        GameHost.Step(5);
        TalkBalloonControl balloons = FieldGUIManager.GUIBalloon;
        Assert.True(balloons.IsDisplay(0), "the balloon over the point, hero at " + hero.GetPosition());
        Vector3 at = balloons.GetPosition(0);
        GameHost.Tap(new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y));
    }
}
