using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared fixture: the host's scenes and the shipped data, started as README's start command
/// starts them (startup screen, title, the taps on the adventure logs and New Game) up to the field loop. A job's test
/// drives the game from there with taps and keys through EngineLoop.Step, and leaves it walking.
/// </summary>
public static class GameHost
{
    private static GameObject s_Resident, s_FieldRoot;

    /// <summary>The game on the field, walking under the pad: started anew for each test, so no test finds the hero where another left him.</summary>
    public static void Field()
    {
        if (s_Errors == null) Console.SetError(s_Errors = new Program.ExceptionCounter(Console.Error));
        // What the last boot made (another test may have reset the engine under it) is destroyed, as the player
        // destroys its objects when it quits, so the game's objects let go of them; the resident UI, which the game
        // loads once, is loaded again.
        foreach (GameObject old in new[] { s_Resident, s_FieldRoot })
            if (old != null) UnityEngine.Object.DestroyImmediate(old);
        // The expansion file the downloader leaves on the device (the host's data holds it): the startup screen then goes on to the title.
        string obb = GooglePlayDownloader.GetExpansionFilePath();
        System.IO.Directory.CreateDirectory(obb);
        System.IO.File.WriteAllBytes(obb + "/main.1." + System.IO.Path.GetFileName(obb) + ".obb", new byte[] { 1 });
        Program.RegisterScenes();
        Application.LoadLevel("Startup");
        // A reboot: the game holds its resident UI as loaded for good (App.isLoadedResidentUI), the fresh engine has not.
        if (App.isLoadedResidentUI) Application.LoadLevelAdditive("ResidentUI");
        for (int frame = 0; frame < Program.TitleTapFrame; frame++) Step();
        Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
        Step(8);
        Tap(Program.TitleAdventure);
        Step(8);
        Tap(Program.TitleNewGame);
        for (int i = 0; i < 300 && Program.LoopMode() != "MAIN (LM_WALK, CM_PAD)"; i++) Step();
        // New Game's opening event (the map's event 1000), played through as a user taps it.
        for (int i = 0; i < 30 && dq_main.GetMainCtrlMode() != CM.CM_EVENT; i++) Step();
        PlayEvent();
        // Walking: the main mode's init is done and its loop runs (it yields a frame at a time).
        for (int i = 0; i < 300 && !(Program.LoopMode() == "MAIN (LM_WALK, CM_PAD)" && mloop.loopInterrupt); i++) Step();
        if (Program.LoopMode() != "MAIN (LM_WALK, CM_PAD)") throw new InvalidOperationException("the start did not reach the field: " + Program.LoopMode());
        System.IO.File.Delete(obb + "/main.1." + System.IO.Path.GetFileName(obb) + ".obb");
        // The shared message (MessageWindowUtility's, bound to the window the game's first boot loaded) to this boot's window.
        MessageWindowUtility.GetCMessage().SetControl(MessageWindowManager.Instance.Controller);
        s_Resident = MessageWindowManager.Instance.transform.root.gameObject;
        s_FieldRoot = FieldGUIManager.Get().transform.root.gameObject;
    }

    /// <summary>
    /// Plays the running event through as a user does, until the field walks under the pad (or until holds): taps its
    /// message window (pages, closes), takes a choice window's marked choice (its decide button), closes the map screen.
    /// </summary>
    public static void PlayEvent(Func<bool> until = null)
    {
        for (int i = 0; i < 3000 && !(until != null ? until() : dq_main.IsWalkLoop()); i++)
        {
            GUIMap map = UnityEngine.Object.FindObjectOfType<GUIMap>();
            iSelect3overUI choice = StateFlowBaseTemplate<iSelect3overUI, eSelect3overUIStatus>.Get();
            if (MessageWindowManager.IsOpened()) Tap(MessageWindowTapPoint());
            else if (choice != null && choice.GetComponentInChildren<DescriptionTag>() != null) Tap(choice.GetComponentInChildren<DescriptionTag>().setInvokeList[0].gameObject);
            else if (map != null && map.mapCommon.IsThereCloseButton()) Tap(map.closeBtn.gameObject);
            else Step();
        }
    }

    /// <summary>Where a user taps the open message window: its right half (the field's map lies under the screen's middle).</summary>
    public static Vector2 MessageWindowTapPoint()
    {
        return ScreenPoint(MessageWindowManager.Instance.WindowControl.windowPrefabTag.setInvokeList[0].gameObject) + new Vector2(200f, 0f);
    }

    /// <summary>Exceptions thrown by the game's behaviours (the engine logs them and goes on), counted since the first boot.</summary>
    public static int Exceptions { get { return s_Errors != null ? s_Errors.Exceptions : 0; } }

    /// <summary>Failed asserts the game logged (Debug.Assert), counted since the first boot.</summary>
    public static int Assertions { get { return s_Errors != null ? s_Errors.Assertions : 0; } }

    private static Program.ExceptionCounter s_Errors;

    /// <summary>The screen point (pixels, origin bottom left) of a UI object: the UI roots' cameras look at the z = 0 plane one unit to a pixel from the screen's middle.</summary>
    public static Vector2 ScreenPoint(GameObject ui)
    {
        Vector3 at = ui.transform.position;
        return new Vector2(Screen.width / 2f + at.x, Screen.height / 2f + at.y);
    }

    /// <summary>Opens a menu as a town's event script does (_GOTO_MENU: the mode and its values into
    /// dq_menu.DQCmdArg, then the menu for it, as dq_main.StepEvent opens it).</summary>
    public static void GotoMenu(DQ_CMD mode, params int[] values)
    {
        dq_menu.DQCmdArg.callmode = mode;
        for (int i = 0; i < values.Length; i++) dq_menu.DQCmdArg.initvol[i] = values[i];
        dq_main.OpenMenu(dq_menu.DQCmdArg.callmode, LM.LM_MENU_EVENT);
    }

    /// <summary>The field's command button: the field menu's top screen comes in.</summary>
    public static void OpenMenu()
    {
        Tap(FieldGUIManager.Controller.ButtonPanel.GetOtherGameObjectList((int)ButtonPanelWindow.BtnIndex.Menu));
        Step(30);
    }

    /// <summary>A tap on a UI object (its collider's middle).</summary>
    public static void Tap(GameObject ui)
    {
        Tap(ScreenPoint(ui));
    }

    /// <summary>The object while it is up: active and on the screen (a window slid out of view sits below -500), else null.</summary>
    public static GameObject Shown(Transform t)
    {
        return t != null && t.gameObject.activeInHierarchy && t.position.y > -500f ? t.gameObject : null;
    }

    /// <summary>The message window's button at path (Buttons2/Left yes, Buttons2/Right no) while it is up, else null.</summary>
    public static GameObject MessageButton(string path)
    {
        return Shown(MessageWindowManager.Instance._window.windowInstance?.transform.Find(path));
    }

    /// <summary>The pad's centre on the screen (the host's field scene puts it at the lower left).</summary>
    public static readonly Vector2 Pad = new Vector2(150f, 150f);

    /// <summary>
    /// A press on the pad held while until holds (at most frames), then let go: its offset from the centre sends the hero
    /// along the game's x (alongX +1: +x) and z (alongZ +1: -z), as the walk turns the pad by the camera's angle.
    /// </summary>
    public static void Walk(float alongX, float alongZ, Func<bool> until, int frames = 400)
    {
        for (int i = 0; i < frames && until(); i++)
        {
            float a = dq_main.GetActiveScene().GetActiveCamera().GetAngleY();
            Input.FeedMouse(Pad + new Vector2(Mathf.Cos(a), -Mathf.Sin(a)) * (100f * alongX) + new Vector2(Mathf.Sin(a), Mathf.Cos(a)) * (100f * alongZ), 0, true);
            Frame();
        }
        Step();
    }

    /// <summary>A press held at a screen point for the frames, then let go (and ten frames run).</summary>
    public static void Hold(Vector2 at, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.FeedMouse(new Vector3(at.x, at.y, 0f), 0, true);
            Frame();
        }
        Step(10);
    }

    /// <summary>A press held from one screen point to another over the frames, then released.</summary>
    public static void Drag(Vector2 from, Vector2 to, int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.FeedMouse(Vector2.Lerp(from, to, i / (frames - 1f)), 0, true);
            Frame();
        }
        Step();
    }

    /// <summary>The battle's top menu waits for the party's command: its run button has slid in (fight: setInvokeList 0, run: 1).</summary>
    public static bool BattleTopMenuWaits()
    {
        BattleTopMenu_V2 top = BattleTopMenu_V2.Get();
        return top != null && top.windowControl.IsCreateWindow && !top.IsDecideCommand
            && top.windowControl.windowPrefabTag.setInvokeList[1].transform.localPosition.y == 120f;
    }

    /// <summary>A battle's frame as a user plays it: fight when the top menu waits, else a tap on the open message window, else a frame.</summary>
    public static void FightOrPage()
    {
        if (BattleTopMenuWaits()) Tap(BattleTopMenu_V2.Get().windowControl.windowPrefabTag.setInvokeList[0].gameObject);
        else if (MessageWindowManager.IsOpened()) Tap(MessageWindowTapPoint());
        else Step();
    }

    /// <summary>Runs frames with no input.</summary>
    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            Input.FeedMouse(Input.mousePosition, 0, false);
            Frame();
        }
    }

    /// <summary>A tap at a screen point (pixels, origin bottom left): down for one frame, up the next.</summary>
    public static void Tap(Vector2 at)
    {
        Input.FeedMouse(new Vector3(at.x, at.y, 0f), 0, true);
        Frame();
        Step();
    }

    /// <summary>A key pressed for one frame and released the next.</summary>
    public static void Key(KeyCode key)
    {
        Input.FeedKey(key, true);
        Frame();
        Input.FeedKey(key, false);
        Step();
    }

    /// <summary>One frame of the engine loop; the host watches the main loop's boot as it runs.</summary>
    private static void Frame()
    {
        EngineLoop.Step();
        Program.LoopMode();
    }
}

/// <summary>
/// The tests that drive the game through GameHost share its one running game: they run together, one class in a
/// process of its own (tests/run finds them by this collection).
/// </summary>
[CollectionDefinition(Name)]
public class GameHostCollection
{
    public const string Name = "GameHost";
}
